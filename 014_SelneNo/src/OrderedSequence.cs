/*
 * Builds a stable multi-key ordering over a source sequence. Each constructor call adds one
 * comparison, for one key selector and direction, to a copy of the comparison list. ThenBy chains
 * can therefore add secondary keys without changing the earlier sequence. CompareIndexed tries the
 * keys in order and breaks any remaining tie by each item's original position, which ToIndexed
 * attaches to the item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class OrderedSequence<T0, T1> : OrderedEnumerable<T0>, IEnumerable<T0>, IEnumerable
{
    private readonly IEnumerable<T0> source;
    private readonly List<Comparison<T0>> comparisons;

    public OrderedSequence(IEnumerable<T0> source, EntryConverterFunc<T0, T1> keySelector, IComparer<T1> comparer, bool descending)
        : this(source, null, keySelector, comparer, descending)
    {
    }

    private OrderedSequence(IEnumerable<T0> source, List<Comparison<T0>> comparisons, EntryConverterFunc<T0, T1> keySelector, IComparer<T1> comparer, bool descending)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523325622));
        }

        if (keySelector == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523325627));
        }

        this.source = source;
        // A null comparer falls back to the default comparer for the key type.
        comparer = comparer ?? Comparer<T1>.Default;
        comparisons = comparisons == null
            ? new List<Comparison<T0>>(4)
            : new List<Comparison<T0>>(comparisons);

        comparisons.Add(
            (a, b) => (descending ? -1 : 1) * comparer.Compare(keySelector(a), keySelector(b)));
        this.comparisons = comparisons;
    }

    public OrderedEnumerable<T0> ThenBy<KK>(EntryConverterFunc<T0, KK> keySelector, IComparer<KK> comparer, bool descending)
    {
        // ThenBy passes this instance's comparison list, so the new key is appended to a copy of
        // that list after the existing keys.
        return new OrderedSequence<T0, KK>(source, comparisons, keySelector, comparer, descending);
    }

    private static Newtonsoft.Json.Utilities.LinqBridge.Tuple<T0, int> ToIndexed(T0 item, int index)
    {
        return new Newtonsoft.Json.Utilities.LinqBridge.Tuple<T0, int>(item, index);
    }

    private static T0 GetElement(Newtonsoft.Json.Utilities.LinqBridge.Tuple<T0, int> pair)
    {
        return pair.GetFirst();
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private int CompareIndexed(Newtonsoft.Json.Utilities.LinqBridge.Tuple<T0, int> first, Newtonsoft.Json.Utilities.LinqBridge.Tuple<T0, int> second)
    {
        List<Comparison<T0>> list = comparisons;
        for (int i = 0; i < list.Count; i++)
        {
            int result = list[i](first.GetFirst(), second.GetFirst());
            if (result != 0)
            {
                return result;
            }
        }

        // When every key ties, the original index decides, which keeps the sort stable. For
        // example, A (key 3), B (key 1) and C (key 3) at indices 0, 1 and 2 sort ascending as B,
        // A, C.
        return first.GetSecond().CompareTo(second.GetSecond());
    }
}
