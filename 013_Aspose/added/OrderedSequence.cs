using System;
using System.Collections;
using System.Collections.Generic;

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
        List<T> items = new List<T>(this.source);
        TKey[] keys = new TKey[items.Count];
        int[] order = new int[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            keys[i] = this.keySelector(items[i]);
            order[i] = i;
        }

        Array.Sort(order, (a, b) =>
        {
            int result = this.comparer.Compare(keys[a], keys[b]);
            return result != 0 ? result : a.CompareTo(b);
        });
        foreach (int index in order)
        {
            yield return items[index];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
