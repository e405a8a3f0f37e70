using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enumerates the source ordered by key, keeping equal keys in their original order.
/// </summary>
internal sealed class KeyOrderedSequence<T0, T1> : IEnumerable<T0>
{
    private readonly IList<T0> sequence;
    private readonly ConvertFunc<T0[], IComparer<int>, IComparer<int>> comparerFactory;

    private KeyOrderedSequence(IList<T0> source,
        ConvertFunc<T0[], IComparer<int>, IComparer<int>> sort,
        ValueConverter5<T0, T1> key,
    System.Collections.Generic.IComparer<T1> comparer)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }

        if (key == null)
        {
            throw new ArgumentNullException("key");
        }

        this.sequence = source;
        if (null == comparer)
        {
            comparer = Comparer<T1>.Default;
        }
        // Keys are computed once per element up front, so the key function runs once per item per
        // enumeration.
        this.comparerFactory =
            (items, tiebreaker) =>
            {
                T1[] keys = new T1[items.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    keys[i] = key(items[i]);
                }

                IComparer<int> indexComparer = new DelegateComparer<int>(
                    (xIndex, yIndex) =>
                    {
                        int primary = comparer.Compare(keys[xIndex], keys[yIndex]);

                        if (primary != 0)
                        {
                            return primary;
                        }

                        // Ties on the key fall back to the index comparer, which preserves source
                        // position.
                        return tiebreaker.Compare(xIndex, yIndex);
                    });

                return sort(items, indexComparer);
            };
    }

    public IEnumerator<T0> GetEnumerator()
    {
        // Sorts a snapshot copy, so the source list is never reordered and later changes show on
        // the next enumeration.
        var elements = new T0[this.sequence.Count];
        this.sequence.CopyTo(elements, 0);

        var comparer = this.comparerFactory(elements, new DelegateComparer<int>((xIndex, yIndex) => xIndex.CompareTo(yIndex)));

        // All the items are equal from the perspective of the sort, so returning
        // them in the order they started in is ordinal.
        var indices = new int[elements.Length];
        for (var index = 0; index < indices.Length; index++)
        {
            indices[index] = index;
        }

        // Apply the sort method to the indices. Because the indices are always 
        // unique and cannot be swapped by the sort method, the sort is stable
        // even if it is unstable. 
        System.Array.Sort(indices, elements, comparer);

        return ((System.Collections.Generic.IEnumerable<T0>)elements).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
