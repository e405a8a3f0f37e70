using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The items of a source in the order of their keys; items with equal keys keep their source order.
/// </summary>
internal sealed class OrderedSequence<T, TKey> : IEnumerable<T>
{
    private readonly IEnumerable<T> source;

    private readonly Func<T, TKey> keySelector;

    private readonly IComparer<TKey> comparer;

    public OrderedSequence(IEnumerable<T> source, Func<T, TKey> keySelector, IComparer<TKey> comparer)
    {
        this.source = source;
        this.keySelector = keySelector;
        this.comparer = comparer;
    }

    public IEnumerator<T> GetEnumerator()
    {
        // OrderBy is a stable sort.
        return Enumerable.OrderBy(this.source, this.keySelector, this.comparer).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
