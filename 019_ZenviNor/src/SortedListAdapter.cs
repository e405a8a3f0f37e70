/*
 * Adapts SortedList<TKey, TValue> to the dictionary serializer. A null list counts as zero and
 * yields no entries, and entries come back in key order whatever order they were added in.
 */
using System.Collections.Generic;

internal sealed class SortedListAdapter<TKey, TValue> : DictionarySerializer<TKey, TValue, SortedList<TKey, TValue>>
{
    protected override int GetCount(SortedList<TKey, TValue> list)
    {
        if (list == null)
        {
            return 0;
        }

        return list.Count;
    }

    protected override IEnumerable<KeyValuePair<TKey, TValue>> GetEntries(SortedList<TKey, TValue> list)
    {
        if (list == null)
        {
            yield break;
        }

        foreach (KeyValuePair<TKey, TValue> entry in list)
        {
            yield return entry;
        }
    }

    protected override object CreateContainer(int capacity)
    {
        return new SortedList<TKey, TValue>(capacity);
    }

    /// <summary>
    /// SortedList.Add throws on a duplicate or null key, so such input stops the rebuild.
    /// </summary>
    protected override void AddEntry(object container, TKey key, TValue value)
    {
        ((SortedList<TKey, TValue>)container).Add(key, value);
    }

    protected override SortedList<TKey, TValue> FinishContainer(object container)
    {
        return (SortedList<TKey, TValue>)container;
    }
}
