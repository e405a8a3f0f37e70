/*
 * Adapts HashSet<T> to the serializer base. Counting and enumeration treat a null set as empty, so
 * it writes as zero items. Reading fills an object-typed set one item at a time and then casts it
 * back.
 */
using System.Collections.Generic;

internal sealed class HashSetConverter<T> : CollectionSerializer2<T, HashSet<T>>
{
    protected override int GetCount(HashSet<T> items)
    {
        if (items == null)
        {
            return 0;
        }

        return items.Count;
    }

    protected override IEnumerable<object> GetItems(HashSet<T> items)
    {
        if (items == null)
        {
            yield break;
        }

        foreach (T item in items)
        {
            yield return item;
        }
    }

    protected override object CreateCollection(int capacity)
    {
        return new HashSet<T>();
    }

    protected override void AddItem(object collection, T item)
    {
        HashSet<T> set = (HashSet<T>)collection;
        // Add's false result for an item already present is ignored, so duplicate input leaves the
        // set smaller than the stored count.
        set.Add(item);
    }

    protected override HashSet<T> FinishCollection(object collection)
    {
        return (HashSet<T>)collection;
    }
}
