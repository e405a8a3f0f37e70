/*
 * Reverses a list in place by swapping mirrored pairs from both ends inward and returns the same
 * instance; empty or one-item lists come back unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// Defines the <see cref="ListReverser" />
/// </summary>
internal static class ListReverser
{
    internal static IList<T> ReverseInPlace<T>(IList<T> list)
    {
        int left = 0;
        for (int right = list.Count - 1; left < right; left++, right--)
        {
            T temp = list[left];
            list[left] = list[right];
            list[right] = temp;
        }

        return list;
    }
}
