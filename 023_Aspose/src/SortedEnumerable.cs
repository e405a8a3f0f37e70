using System;
using System.Collections.Generic;

/// <summary>
///     <para>Indirectly sorts input sequence by supplied key selector.
/// Sort is not guranteed to be stable as original Sort by selector
/// extension from Linq.</para>
/// </summary>
/// <typeparam name="TSource">Arbitrary type.</typeparam>
/// <typeparam name="TKey">Arbitrary type.</typeparam>
internal sealed class SortedEnumerable<TSource, TKey> : IEnumerable<TSource>
{
    private readonly IList<TSource> source;
    private readonly SortFunction<TSource[], IComparer<int>, IComparer<int>> comparerCreator;

    /// <summary>Creates an indirectly sorted view for input sequence. Uses
    /// the supplied key comparer, or the default one when it is null.</summary>
    /// <param name="source">Source sequence.</param>
    /// <param name="keySelector">A function to extract a key from an element.</param>
    /// <param name="comparer">An IComparer to compare keys.</param>
    /// <exception cref ="ArgumentNullException"><c>source</c> or
    /// <c>keySelector</c> is null.</exception>
    public SortedEnumerable(IList<TSource> source, Selector<TSource, TKey> keySelector, IComparer<TKey> comparer)
        : this(source, (TSource[] items, IComparer<int> next) => next, keySelector, comparer)
    {
    }

    /// <summary>Creates an indirectly sorted view for input sequence.
    /// Uses custom comparer that accepts the element array as input and
    /// produces element's number comparer. This is internal
    /// constructor to be used internally for indirect sorts
    /// chaining.</summary>
    /// <param name="source">Source sequence.</param>
    /// <param name="comparerCreator">Comparer creator &amp;
    /// supplier.</param>
    /// <param name="keySelector">A function to extract a key from an element.</param>
    /// <param name="comparer">An IComparer to compare keys.</param>
    /// <exception cref ="ArgumentNullException"><c>source</c> or
    /// <c>keySelector</c> is null.</exception>
    private SortedEnumerable(IList<TSource> source, SortFunction<TSource[], IComparer<int>, IComparer<int>> comparerCreator, Selector<TSource, TKey> keySelector, IComparer<TKey> comparer)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405830230));
        }

        if (keySelector == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405830223));
        }

        this.source = source;
        if (comparer == null)
        {
            comparer = Comparer<TKey>.Default;
        }

        // Each creator builds a key comparer that falls back to the next comparer on ties, so
        // chained creators compare by primary key first, then later keys.
        this.comparerCreator = (TSource[] items, IComparer<int> next) =>
        {
            // Keys are extracted once per element, so keySelector runs n times, not once per
            // comparison.
            TKey[] keys = new TKey[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                keys[i] = keySelector(items[i]);
            }

            SortComparison<int> byKey = new SortComparison<int>((int n, int B) =>
            {
                var b = comparer.Compare(keys[n], keys[B]);
                if (b != 0)
                {
                    return b;
                }

                // The innermost fallback compares original indices, so equal keys keep their input
                // order.
                return next.Compare(n, B);
            });
            return comparerCreator(items, byKey);
        };
    }

    public IEnumerator<TSource> GetEnumerator()
    {
        // The source is copied so sorting never reorders the caller's list; an empty list yields
        // an empty sequence.
        TSource[] w = new TSource[this.source.Count];
        this.source.CopyTo(w, 0);

        IComparer<int> comparer = this.comparerCreator(w, new SortComparison<int>((int x, int y) => x.CompareTo(y)));
        var indices = new int[w.Length];
        for (var i = 0; i < indices.Length; i++)
        {
            indices[i] = i;
        }

        // Indices are sorted as keys with the element copy moved alongside, so the comparer sees
        // original positions while elements follow.
        Array.Sort(indices, w, comparer);

        return ((IEnumerable<TSource>)w).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
