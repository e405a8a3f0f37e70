/*
 * Small static helpers for lists, arrays, byte arrays and a StringBuilder. Every list or array
 * helper throws ArgumentNullException on a null argument rather than treating null as empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class CollectionHelpers
{
    /// <summary>
    /// Appends the tail of value from startIndex to its end. A startIndex equal to value.Length
    /// appends nothing, and a larger one gives a negative count that Append rejects with
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static StringBuilder AppendFrom(StringBuilder builder, string value, int startIndex)
    {
        return builder.Append(value, startIndex, value.Length - startIndex);
    }

    internal static bool HasItems<T>(List<T> list)
    {
        if (list == null)
        {
            throw new ArgumentNullException();
        }
        return list.Count != 0;
    }

    /// <summary>
    /// Returns default(T) for an empty list, so a list whose first item is null or zero gives the
    /// same result as an empty one.
    /// </summary>
    internal static T GetFirstItem<T>(List<T> list)
    {
        if (list == null)
        {
            throw new ArgumentNullException();
        }
        if (list.Count > 0)
        {
            return list[0];
        }
        return default(T);
    }

    /// <summary>
    /// Null arrays throw before any comparison. The same reference returns true at once, then the
    /// lengths are compared before the byte-by-byte loop, which stops at the first difference.
    /// </summary>
    internal static bool BytesEqual(byte[] first, byte[] second)
    {
        if (first == null || second == null)
        {
            throw new ArgumentNullException();
        }
        if (first == second)
        {
            return true;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// As with GetFirstItem, an empty array yields default(T), which cannot be told apart from a
    /// stored default first element.
    /// </summary>
    internal static T GetFirstElement<T>(T[] array)
    {
        if (array == null)
        {
            throw new ArgumentNullException();
        }
        if (array.Length != 0)
        {
            return array[0];
        }
        return default(T);
    }

    internal static bool HasElements<T>(T[] array)
    {
        if (array == null)
        {
            throw new ArgumentNullException();
        }
        return array.Length != 0;
    }
}
