/// <summary>
/// Takes a snapshot of a typed collection as an array.
/// </summary>
internal sealed class CollectionCopier<I, T>
{
    /// <summary>
    /// Wraps the contents of any .NET typed collection.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="collection" /> is null.
    /// </exception>
    public CollectionCopier(System.Collections.Generic.ICollection<T> collection)
    {
        mCollection = collection ?? throw new System.ArgumentNullException("collection");
    }

    /// <summary>
    /// Obtains a typed array from the wrapped typed collection and returns it.
    /// </summary>
    public T[] ToArray()
    {
        // Sized from Count at call time. The collection must not change before CopyTo. An empty
        // collection gives an empty array.
        T[] array = new T[mCollection.Count];
        mCollection.CopyTo(array, 0);
        return array;
    }

    private readonly System.Collections.Generic.ICollection<T> mCollection;
}
