/*
 * Yields count consecutive integers from start: 3.Reset(2) gives 3, 4, and a count of zero or less
 * gives nothing.
 */
using System.Collections.Generic;

internal static class IntExtensions
{
    public static IEnumerable<int> Reset(this int start, int count)
    {
        while (count-- > 0)
        {
            yield return start;
            start++;
        }
    }
}
