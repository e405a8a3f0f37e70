/*
 * Adapts IReadOnlyCollection<T> to the collection serializer: a null collection counts as 0 with
 * no items, and reading fills a List<T> returned as the read-only interface.
 */
using System.Collections.Generic;

internal sealed class ReadOnlyCollectionAdapter<T> : CollectionSerializer2<T, IReadOnlyCollection<T>>
{
    /// <inheritdoc />
    protected override int GetCount(IReadOnlyCollection<T> entity)
    {
        return entity?.Count ?? 0;
    }

    /// <inheritdoc />
    protected override IEnumerable<object> GetItems(IReadOnlyCollection<T> collection)
    {
        if (collection == null)
            yield break;

        foreach (var value in collection)
            yield return value;
    }

    /// <inheritdoc />
    protected override object CreateCollection(int count)
    {
        // AddItem and FinishCollection cast the container to List<T>, so they need the object made
        // here; count only presets capacity.
        return new List<T>(count);
    }

    /// <inheritdoc />
    protected override void AddItem(object container, T value)
    {
        ((List<T>)container).Add(value);
    }

    /// <inheritdoc />
    protected override IReadOnlyCollection<T> FinishCollection(object container)
    {
        return (List<T>)container;
    }
}
