/*
 * Wraps either an enumerable or an IntRange2 built from start and end in a DeferredSequence.
 */
using System.Collections.Generic;

internal static class SequenceFactory
{
    public static DeferredSequence<T> WrapSequence<T>(IEnumerable<T> items)
    {
        return new DeferredSequence<T>(items);
    }

    public static DeferredSequence<int> CreateRange(int start, int end)
    {
        return new DeferredSequence<int>(new IntRange2(start, end));
    }
}
