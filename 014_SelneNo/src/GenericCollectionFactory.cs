/*
 * Wraps an existing sequence in a DeferredSequence, or wraps an integer range that
 * IntRangeEnumerator builds from a start and a count.
 */
using System.Collections.Generic;

internal static class GenericCollectionFactory
{
    public static DeferredSequence<T> WrapEnumerable<T>(IEnumerable<T> source)
    {
        return new DeferredSequence<T>(source);
    }

    public static DeferredSequence<int> CreateIntRange(int start, int count)
    {
        return new DeferredSequence<int>(new IntRangeEnumerator(start, count));
    }
}
