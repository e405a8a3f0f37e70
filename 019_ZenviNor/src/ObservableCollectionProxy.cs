/*
 * Adapts ReadOnlyObservableCollection to the collection serializer. A null source counts as zero
 * items and yields nothing, and on read the items go into a new ObservableCollection that is
 * wrapped read-only at the end.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class ObservableCollectionProxy<T> : CollectionSerializer2<T, ReadOnlyObservableCollection<T>>
{
    protected override int GetCount(ReadOnlyObservableCollection<T> source)
    {
        if (source == null) return 0;
        return source.Count;
    }

    protected override IEnumerable<object> GetItems(ReadOnlyObservableCollection<T> source)
    {
        if (source == null) yield break;
        foreach (var item in source)
        {
            yield return item;
        }
    }

    protected override object CreateCollection(int capacity)
    {
        // ObservableCollection has no capacity constructor, so the capacity hint goes unused.
        return new ObservableCollection<T>();
    }

    protected override void AddItem(object collection, T item)
    {
        ((ObservableCollection<T>)collection).Add(item);
    }

    protected override ReadOnlyObservableCollection<T> FinishCollection(object collection)
    {
        // The wrapper is a read-only view over the same collection that was filled, not a copy of
        // it.
        return new ReadOnlyObservableCollection<T>((ObservableCollection<T>)collection);
    }
}
