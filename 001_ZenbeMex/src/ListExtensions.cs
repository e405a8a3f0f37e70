/*
 * List helpers: one raises capacity only when it is below the requested count, and one sorts
 * strings.
 */
using System.Collections.Generic;

internal static class ListExtensions
{
    public static void EnsureCapacity<T>(List<T> list, int count)
    {
        if (list.Capacity < count)
            list.Capacity = count;
    }

    public static void SortStrings(List<string> o)
    {
        o.Sort();
    }
}
