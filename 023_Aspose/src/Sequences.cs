/*
 * Factory helpers that wrap any enumerable, or a RangeSequence built from start and limit, in a
 * Sequence.
 */
using System.Collections.Generic;

internal static class Sequences
{
    public static Sequence<T> From<T>(IEnumerable<T> items)
    {
        return new Sequence<T>(items);
    }

    public static Sequence<int> Range(int start, int limit)
    {
        return new Sequence<int>(new RangeSequence(start, limit));
    }
}
