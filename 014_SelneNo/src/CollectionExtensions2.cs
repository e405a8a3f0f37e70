/*
 * Static helpers over stacks, lists and sequences. Each throws ArgumentNullException on a null
 * input, except ReverseStack, which has no check.
 */
using System;
using System.Collections.Generic;

internal static class CollectionExtensions2
{
    /// <summary>
    /// Returns a new stack with the same top-to-bottom order. For pushes 1, 2, 3, ToArray gives [3,
    /// 2, 1]; the reversed [1, 2, 3] is pushed in order, so 3 is on top again.
    /// </summary>
    [MethodMarkerAttribute]
    public static Stack<T> ReverseStack<T>(Stack<T> stack)
    {
        T[] items = stack.ToArray();
        Array.Reverse(items);
        return new Stack<T>(items);
    }

    /// <summary>
    /// Moves the last item to the front count times, so [a, b, c] with count 1 becomes [c, a, b]. A
    /// count of zero or less changes nothing, and an empty list with a positive count throws on
    /// index -1.
    /// </summary>
    public static void RotateRight<T>(List<T> list, int count)
    {
        if (list == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694728));
        }
        int lastIndex = list.Count - 1;
        for (int step = 0; step < count; step++)
        {
            T item = list[lastIndex];
            list.RemoveAt(lastIndex);
            list.Insert(0, item);
        }
    }

    public static void RotateLeft<T>(List<T> list, int count)
    {
        if (list == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694717));
        }
        // lastIndex is taken before the removal, so inserting there appends: [a, b, c] becomes [b,
        // c, a].
        int lastIndex = list.Count - 1;
        for (int step = 0; step < count; step++)
        {
            T item = list[0];
            list.RemoveAt(0);
            list.Insert(lastIndex, item);
        }
    }

    /// <summary>
    /// An object[] input is returned as is, not copied, and an IList is copied once. Any other
    /// sequence is enumerated twice, first to count and then to fill, so it must yield the same
    /// items both times.
    /// </summary>
    public static object[] ToObjectArray(IEnumerable<object> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694694));
        }
        object[] result;
        if ((result = (source as object[])) != null)
        {
            return result;
        }
        System.Collections.IList list;
        if ((list = (source as System.Collections.IList)) != null)
        {
            result = new object[list.Count];
            list.CopyTo(result, 0);
            return result;
        }
        int count = 0;
        foreach (object item in source)
        {
            count++;
        }
        result = new object[count];
        count = 0;
        foreach (object item in source)
        {
            result[count++] = item;
        }
        return result;
    }

    /// <summary>
    /// Stops at the first match; with no match, found is default(T) and the result is false.
    /// </summary>
    public static bool TryFindFirst<T>(IEnumerable<T> source, Selector<T, bool> predicate, out T found)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694699));
        }
        if (predicate == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694684));
        }
        foreach (T item in source)
        {
            if (predicate(item))
            {
                found = item;
                return true;
            }
        }
        found = default(T);
        return false;
    }

    public static bool Any<T>(IEnumerable<T> source, Selector<T, bool> predicate)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694657));
        }
        if (predicate == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694666));
        }
        foreach (T item in source)
        {
            if (predicate(item))
            {
                return true;
            }
        }
        return false;
    }

    public static void ForEachItem<T>(IEnumerable<T> source, Action<T> action)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694911));
        }
        if (action == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694880));
        }
        foreach (T item in source)
        {
            action(item);
        }
    }
}
