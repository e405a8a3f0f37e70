/*
 * Small StringBuilder helpers that accept null. IsBlank treats null, empty and whitespace-only
 * content as blank, and TrimEnd returns its input unchanged for null, empty or a zero count.
 */
using System;
using System.Text;

internal static class StringBuilderHelpers
{
    internal static bool IsBlank(StringBuilder sb)
    {
        if (sb is null || sb.Length < 1)
        {
            return true;
        }

        for (int i = 0; i < sb.Length; i++)
        {
            if (!char.IsWhiteSpace(sb[i]))
            {
                return false;
            }
        }
        return true;
    }

    internal static StringBuilder TrimEnd(StringBuilder sb, int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678646266), count, StringTable.Lookup(678646263));
        }

        if (count == 0 || sb is null || sb.Length < 1)
        {
            return sb;
        }
        else
        {
            // A count at or beyond the length empties the builder; otherwise the last count
            // characters are removed, so "hello" with 2 becomes "hel".
            if (count >= sb.Length)
            {
                return Clear(sb);
            }

            sb.Remove(sb.Length - count, count);
            return sb;
        }
    }

    /// <summary>
    /// Mutates and returns the same builder; a null argument throws NullReferenceException.
    /// </summary>
    internal static StringBuilder Clear(StringBuilder sb)
    {
        sb.Length = 0;
        return sb;
    }
}
