/*
 * Enumerates a list in key order while keeping elements with equal keys in their original order.
 * The constructor captures a comparer factory that extracts each element's key once, compares keys
 * first and falls back to a tie-breaker, then hands the result to the caller's sorter factory.
 * Each enumeration takes a snapshot of the list, sorts index and element pairs with that comparer
 * and an ascending-index tie-breaker, and returns the sorted snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;

sealed class StableSortedSequence<TElement, TKey> : IEnumerable<TElement>, IEnumerable
{
    private readonly IList<TElement> sequence;
    private readonly CombineFunc<TElement[], IComparer<int>, IComparer<int>> comparerFactory;


    private StableSortedSequence(IList<TElement> source, CombineFunc<TElement[], IComparer<int>, IComparer<int>> sorterFactory, ItemPredicate<TElement, TKey> keySelector, IComparer<TKey> keyComparer)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907378));
        }
        else if (keySelector == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312907273));
        }
        else
        {
            sequence = source;

            if (keyComparer == null)
            {
                keyComparer = Comparer<TKey>.Default;
            }

            comparerFactory = (TElement[] items, IComparer<int> tieBreaker) =>
            {
                // Keys are computed once per element on each enumeration and stored by original
                // position.
                TKey[] keys = new TKey[items.Length];

                for (int index = 0; index < items.Length; index++)
                {
                    keys[index] = keySelector(items[index]);
                }

                Comparison<int> comparison = (int left, int right) => {
                    int result = keyComparer.Compare(keys[left], keys[right]);

                    if (result != 0)
                    {
                        return result;
                    }

                    return tieBreaker.Compare(left, right);
                };

                ComparisonComparer<int> comparer = new ComparisonComparer<int>(comparison);
                return sorterFactory(items, comparer);
            };
        }
    }

    public IEnumerator<TElement> GetEnumerator ()
    {
        TElement[] items = new TElement[sequence.Count];
        sequence.CopyTo(items, 0);
        // Ordering equal keys by original index is what makes Array.Sort, which is not stable on
        // its own, produce a stable order.
        Comparison<int> orderComparison = (int left, int right) => left.CompareTo(right);
        ComparisonComparer<int> tieBreaker = new ComparisonComparer<int>(orderComparison);
        IComparer<int> comparer = comparerFactory(items, tieBreaker);
        int[] indices = new int[items.Length];

        for (int index = 0; index < indices.Length; index++)
        {
            indices[index] = index;
        }

        // Indices and items move together, and the comparer looks up keys by the original index
        // each slot carries, so lookups stay correct while the array is rearranged. For example,
        // keys b, a, b sort to order 1, 0, 2.
        Array.Sort<int, TElement>(indices, items, comparer);
        return ((IEnumerable<TElement>)items).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator ()
    {
        return GetEnumerator();
    }
}
