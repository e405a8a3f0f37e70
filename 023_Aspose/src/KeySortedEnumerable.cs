/*
 * Enumerates a list in key order with a stable sort. Each enumeration snapshots the items and
 * computes every key once. It then sorts an array of positions with a comparer that orders by key
 * and breaks ties by original position, moving the snapshot along with it. Adding or removing list
 * items shows up only in later enumerations, never in one already handed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class KeySortedEnumerable<T0, T1> : IEnumerable<T0>, IEnumerable
{
    private readonly IList<T0> items;

    /// <summary>
    /// Given the snapshot and a tie-breaker, builds the index comparer used by Array.Sort; the
    /// public constructor's sort function returns that comparer unchanged.
    /// </summary>
    private readonly BinaryFunc<T0[], IComparer<int>, IComparer<int>> comparerFactory;

    public KeySortedEnumerable(IList<T0> items, Converter2<T0, T1> keySelector, IComparer<T1> keyComparer)
        : this(items, new BinaryFunc<T0[], IComparer<int>, IComparer<int>>(static (T0[] _, IComparer<int> comparer) => comparer), keySelector, keyComparer)
    {
    }

    private KeySortedEnumerable(IList<T0> items, BinaryFunc<T0[], IComparer<int>, IComparer<int>> sortFunction, Converter2<T0, T1> keySelector, IComparer<T1> keyComparer)
    {
        if (items == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596790667));
        }
        if (keySelector == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596790782));
        }
        this.items = items;
        if (keyComparer == null)
        {
            keyComparer = Comparer<T1>.Default;
        }
        comparerFactory = new BinaryFunc<T0[], IComparer<int>, IComparer<int>>((T0[] values, IComparer<int> tieBreaker) =>
        {
            // Keys are cached by position, so the key selector runs once per element per
            // enumeration rather than on every comparison.
            T1[] keyValues = new T1[values.Length];
            for (int index = 0; index < values.Length; ++index)
            {
                keyValues[index] = keySelector(values[index]);
            }
            return sortFunction(values, Comparer<int>.Create((int left, int right) =>
            {
                int result = keyComparer.Compare(keyValues[left], keyValues[right]);
                if (result != 0)
                {
                    return result;
                }
                return tieBreaker.Compare(left, right);
            }));
        });
    }

    public IEnumerator<T0> GetEnumerator()
    {
        T0[] sorted = new T0[items.Count];
        items.CopyTo(sorted, 0);
        IComparer<int> indexComparer = Comparer<int>.Create(static (int left, int right) => left.CompareTo(right));
        IComparer<int> comparer = comparerFactory(sorted, indexComparer);
        int[] indices = new int[sorted.Length];
        int index;
        for (index = 0; index < indices.Length; ++index)
        {
            indices[index] = index;
        }
        // Array.Sort reorders indices and applies the same moves to sorted. Each index still names
        // its original slot, so keys compare correctly: items [b1, a, b2] with keys b, a, b come
        // out as a, b1, b2.
        Array.Sort(indices, sorted, comparer);
        return ((IEnumerable<T0>)sorted).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
