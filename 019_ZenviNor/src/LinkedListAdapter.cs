/*
 * Adapts LinkedList<T> to the collection serializer. A null list counts as zero and yields no
 * items, and the list is rebuilt in order by appending each item to the end.
 */
using System.Collections.Generic;

internal sealed class LinkedListAdapter<T> : CollectionSerializer2<T, LinkedList<T>>
{
    protected override int GetCount(LinkedList<T> list)
    {
        if (list == null)
        {
            return 0;
        }

        return list.Count;
    }

    protected override IEnumerable<object> GetItems(LinkedList<T> list)
    {
        if (list == null)
        {
            yield break;
        }

        foreach (T item in list)
        {
            yield return item;
        }
    }

    protected override object CreateCollection(int capacity)
    {
        // The capacity hint is ignored because LinkedList<T> has no capacity constructor.
        return new LinkedList<T>();
    }

    protected override void AddItem(object collection, T item)
    {
        ((LinkedList<T>)collection).AddLast(item);
    }

    protected override LinkedList<T> FinishCollection(object collection)
    {
        return (LinkedList<T>)collection;
    }
}
