/*
 * Adapts List<T> to the generic collection serializer. A null list counts as zero items and yields
 * none. Reading creates a list presized to the count, adds items one at a time, and returns that
 * same list.
 */
using System.Collections.Generic;

internal sealed class ListConverter2<T> : CollectionSerializer2<T, List<T>>
{
    protected override int GetCount(List<T> collection)
    {
        return collection == null ? 0 : collection.Count;
    }

    protected override IEnumerable<object> GetItems(List<T> collection)
    {
        if (collection != null)
        {
            foreach (var item in collection)
                yield return item;
        }
    }

    protected override object CreateCollection(int count)
    {
        return new List<T>(count);
    }

    protected override void AddItem(object list, T item)
    {
        ((List<T>)list).Add(item);
    }

    protected override List<T> FinishCollection(object list)
    {
        return (List<T>)list;
    }
}
