/*
 * Adapts any IEnumerable<T> to the base collection serializer: it counts and lists items when
 * writing and gathers them into a List<T> when reading. A null sequence counts as zero and yields
 * nothing.
 */
using System.Collections.Generic;

internal sealed class SequenceCollector<T> : CollectionSerializer2<T, IEnumerable<T>>
{
    protected override int GetCount(IEnumerable<T> items)
    {
        if (items == null)
        {
            return 0;
        }

        if (items is ICollection<T> collection)
        {
            return collection.Count;
        }

        if (items is IReadOnlyCollection<T> readOnlyCollection)
        {
            return readOnlyCollection.Count;
        }

        // A sequence that exposes no count is walked once here just to count its items.
        int count = 0;
        foreach (T item in items)
        {
            count++;
        }

        return count;
    }

    protected override IEnumerable<object> GetItems(IEnumerable<T> items)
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
        return new List<T>(capacity);
    }

    /// <summary>
    /// The collection must come from CreateCollection, because it is cast straight to
    /// List&lt;T&gt;.
    /// </summary>
    protected override void AddItem(object collection, T item)
    {
        ((List<T>)collection).Add(item);
    }

    /// <summary>
    /// The list itself is returned, not a copy.
    /// </summary>
    protected override IEnumerable<T> FinishCollection(object collection)
    {
        return (List<T>)collection;
    }
}
