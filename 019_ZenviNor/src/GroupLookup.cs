/*
 * Read-only lookup from keys to item groups, built from a dictionary of lists plus an optional
 * collection for the null key. That collection is kept apart because Dictionary cannot hold null
 * keys. Count, indexing, ContainsKey, Select and enumeration all treat the null group as one extra
 * group listed first. A missing key yields an empty array rather than an exception.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
using System.Collections;
internal sealed class GroupLookup<T0, T1> : IEnumerable<IItemSequence<T0, T1>>, IEnumerable, ILookupTable<T0, T1>
{
    private IItemSequence<T0, T1> nullKeyGroup;

    private Dictionary<T0, IItemSequence<T0, T1>> groups;

    internal GroupLookup(Dictionary<T0, List<T1>> groupedItems, IEnumerable<T1> nullKeyItems)
    {
        // Reuses the source comparer so that lookups match keys the same way the grouping did.
        groups = new Dictionary<T0, IItemSequence<T0, T1>>(groupedItems.Comparer);
        foreach (KeyValuePair<T0, List<T1>> item in groupedItems)
        {
            groups.Add(item.Key, new KeyedGroupImpl<T0, T1>(item.Key, item.Value));
        }

        // A null nullKeyItems means there is no null group. An empty but non-null collection still
        // creates a group, which GetCount includes.
        if (nullKeyItems != null)
        {
            nullKeyGroup = new KeyedGroupImpl<T0, T1>(default(T0), nullKeyItems);
        }
    }

    [SpecialName]
    public int GetCount()
    {
        if (nullKeyGroup != null)
        {
            return groups.Count + 1;
        }

        return groups.Count;
    }

    public IEnumerable<T1> this[T0 key]
    {
        get
        {
            // A null key with no null group falls through, and the (object)key check then skips
            // TryGetValue, which would throw on null.
            if (key == null && nullKeyGroup != null)
            {
                return nullKeyGroup;
            }

            IItemSequence<T0, T1> value;
            if ((object)key != null && groups.TryGetValue(key, out value))
            {
                return value;
            }

            return new T1[0];
        }
    }

    /// <summary>
    /// Runs lazily, so the selector is invoked only as the result is enumerated, null group first.
    /// </summary>
    internal IEnumerable<TResult> Select<TResult>(Func<T0, IEnumerable<T1>, TResult> selector)
    {
        if (nullKeyGroup != null)
        {
            yield return selector(nullKeyGroup.GetContainer(), (IEnumerable<T1>)nullKeyGroup);
        }

        foreach (IItemSequence<T0, T1> group in groups.Values)
        {
            yield return selector(group.GetContainer(), (IEnumerable<T1>)group);
        }
    }

    public bool ContainsKey(T0 key)
    {
        if (key == null)
        {
            return nullKeyGroup != null;
        }

        return groups.ContainsKey(key);
    }

    public IEnumerator<IItemSequence<T0, T1>> GetEnumerator()
    {
        if (nullKeyGroup != null)
        {
            yield return nullKeyGroup;
        }

        foreach (IItemSequence<T0, T1> group in groups.Values)
        {
            yield return group;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
