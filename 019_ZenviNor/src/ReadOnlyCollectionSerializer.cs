using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Serializes a ReadOnlyCollection&lt;T&gt;, treating null as zero items, and rebuilds one by
/// filling a List&lt;T&gt; of the given capacity and wrapping it at the end.
/// </summary>
internal sealed class ReadOnlyCollectionSerializer<T> : CollectionSerializer2<T, ReadOnlyCollection<T>>
{
    protected override int GetCount(ReadOnlyCollection<T> collection)
    {
        return collection == null ? 0 : collection.Count;
    }

    protected override IEnumerable<object> GetItems(ReadOnlyCollection<T> collection)
    {
        if (collection == null)
        {
            yield break;
        }

        foreach (T item in collection)
        {
            yield return item;
        }
    }

    protected override object CreateCollection(int capacity)
    {
        return new List<T>(capacity);
    }

    /// <summary>
    /// Because of the cast, only the object returned by CreateCollection may be passed here and to
    /// FinishCollection.
    /// </summary>
    protected override void AddItem(object collection, T item)
    {
        ((List<T>)collection).Add(item);
    }

    protected override ReadOnlyCollection<T> FinishCollection(object collection)
    {
        return new ReadOnlyCollection<T>((List<T>)collection);
    }
}
