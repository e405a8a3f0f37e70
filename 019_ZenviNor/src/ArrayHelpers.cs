/*
 * Static helpers for lists and arrays: an index search that matches by reference identity, and one
 * shared zero-length array per element type, created once by a nested static holder.
 */
using System.Collections.Generic;

internal static class ArrayHelpers
{
    public static int IndexOfReference<T>(this List<T> list, T item)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if ((object)item == (object)list[i])
            {
                return i;
            }
        }
        return -1;
    }

    public static T[] GetEmptyArray<T>()
    {
        return EmptyArrayHolder<T>.Empty;
    }

    private static class EmptyArrayHolder<T>
    {
        public static readonly T[] Empty = new T[0];
    }
}
