/*
 * Wraps a collection that may not be null and copies its items into a new array sized from its
 * Count at the time of the call, using the collection's own CopyTo.
 */
using System;
using System.Collections.Generic;

internal sealed class CollectionCopier<T>
{
    private readonly ICollection<T> collection;

    public CollectionCopier(ICollection<T> collection)
    {
        this.collection = collection ?? throw new ArgumentNullException(ResourceStrings2.GetString(-923350895));
    }

    public T[] ToArray()
    {
        T[] result = new T[collection.Count];
        collection.CopyTo(result, 0);
        return result;
    }
}
