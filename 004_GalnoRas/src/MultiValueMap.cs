/*
 * Groups values under keys, each key owning its own list that is created on first insert. AddValue
 * and AddRange append, AddKeepBest keeps one winner per key, and ForEachEntry hands each key an
 * array copy of its values.
 */
using System.Collections.Generic;

internal sealed class MultiValueMap<TKey, TValue>
{
    public void AddValue(TKey key, TValue item)
    {
        if (!map.TryGetValue(key, out List<TValue> list))
        {
            list = new List<TValue>();
            map.Add(key, list);
        }
        list.Add(item);
    }

    /// <summary>
    /// The first stored item is replaced only when comparer(first, item) is below zero, so ties
    /// keep the earlier item. On a list filled by AddValue, say [a, b], a winning item removes a
    /// and is appended, giving [b, item].
    /// </summary>
    public void AddKeepBest(TKey key, TValue item, MultiValueMap<TKey, TValue>.ItemComparison comparer)
    {
        List<TValue> list;
        if (!map.TryGetValue(key, out list))
        {
            list = new List<TValue>();
            map.Add(key, list);
            list.Add(item);
            return;
        }
        if (list.Count == 0)
        {
            list.Add(item);
            return;
        }
        TValue first = list[0];
        if (comparer(first, item) < 0)
        {
            list.RemoveAt(0);
            list.Add(item);
        }
    }

    public void AddRange(TKey key, TValue[] items)
    {
        if (!map.TryGetValue(key, out List<TValue> list))
        {
            list = new List<TValue>();
            map.Add(key, list);
        }
        // An empty array still creates the key with an empty list, which AddKeepBest then fills
        // directly.
        list.AddRange(items);
    }

    public void ClearAll()
    {
        map.Clear();
    }

    public void ForEachEntry(MultiValueMap<TKey, TValue>.KeyValuesAction<TKey, TValue[]> action)
    {
        foreach (KeyValuePair<TKey, List<TValue>> keyValuePair in map)
        {
            // The action gets a copy of each list, so changing that array does not change the map;
            // the map itself must not be modified during the loop, since Dictionary enumeration
            // throws when it is.
            action(keyValuePair.Key, keyValuePair.Value.ToArray());
        }
    }

    private readonly Dictionary<TKey, List<TValue>> map = new Dictionary<TKey, List<TValue>>();

    public delegate void KeyValuesAction<in TFirst, in TSecond>(TFirst key, TSecond values);

    public delegate int ItemComparison(TValue x, TValue y);
}
