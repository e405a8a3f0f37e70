/*
 * Two list helpers: one raises a list's capacity only when it is below the requested value, the
 * other sorts strings with the default comparer.
 */
using System.Collections.Generic;

internal static class CollectionHelpers2
{
    public static void EnsureCapacity<T>(List<T> list, int capacity)
    {
        if (list.Capacity < capacity)
            list.Capacity = capacity;
    }

    public static void SortStrings(List<string> list)
    {
        list.Sort();
    }
}
