/*
 * Yields a list's items sorted by a selected key, with equal keys kept in input order. The
 * constructor builds a factory that takes a snapshot array, computes every key once and returns an
 * index comparer that orders by key and then by original index. GetEnumerator copies the list,
 * sorts position numbers with the items carried along, and enumerates the sorted copy.
 */
using System;
using System.Collections.Generic;
using System.Collections;

#pragma warning disable 1591
/// <summary>
/// Enumerates the items sorted by a key; items with equal keys keep their original order.
/// </summary>
internal sealed class KeySortedEnumerable<T, TKey> : IEnumerable<T>
{
    private readonly IList<T> m_Input;
    private readonly Combiner<T[], IComparer<int>, IComparer<int>> m_SortGetOrgIndexComparer;

    /// <summary>
    /// The public constructor passes a selector that returns the key-and-index comparer unchanged.
    /// </summary>
    public KeySortedEnumerable(IList<T> input, Selector<T, TKey> keySelector, IComparer<TKey> keyComparer)
        : this(input, delegate (T[] b, IComparer<int> org) { return org; }, keySelector, keyComparer)
    {
    }

    private KeySortedEnumerable(
        IList<T> input,
        Combiner<T[], IComparer<int>, IComparer<int>> comparerSelector,
        Selector<T, TKey> keySelector,
        IComparer<TKey> keyComparer)
    {
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522793744));
        }
        if (keySelector == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522793733));
        }
        this.m_Input = input;
        // A null key comparer falls back to the default comparer for TKey.
        if (keyComparer == null)
        {
            keyComparer = Comparer<TKey>.Default;
        }

        // Create a comparer based upon the data from the keys and the 
        // original key comparer
        this.m_SortGetOrgIndexComparer = delegate (T[] b, IComparer<int> org)
        {
            TKey[] keys = new TKey[b.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = keySelector(b[i]);
            }
            DelegateComparer<int> keyIndexComparer = new DelegateComparer<int>(
                delegate (int x, int y)
                {
                    int diff = keyComparer.Compare(keys[x], keys[y]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                    // Ties fall back to the original positions, which makes the result stable even
                    // though Array.Sort alone is not.
                    return org.Compare(x, y);
                });
            return comparerSelector(b, keyIndexComparer);
        };
    }

    public IEnumerator<T> GetEnumerator()
    {
        T[] array = new T[m_Input.Count];
        m_Input.CopyTo(array, 0);
        DelegateComparer<int> indexComparer =
            new DelegateComparer<int>(delegate (int a, int b) { return a.CompareTo(b); });
        IComparer<int> sorter = m_SortGetOrgIndexComparer(array, indexComparer);
        int[] keys = new int[array.Length];
        for (int index = 0; index < keys.Length; index++)
        {
            keys[index] = index;
        }
        // The comparer looks up keys by the original index held in keys, not by current position,
        // so it stays correct while Array.Sort moves items. Example: b1, a, b2 with keys b, a, b
        // sort to a, b1, b2.
        Array.Sort<int, T>(keys, array, sorter);
        return ((IEnumerable<T>)array).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
#pragma warning restore 1591
