using System.Collections;

/// <summary>
/// Represents the object item list.
/// </summary>
internal sealed class ObjectCollection2 : CollectionBase
{
    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void AddItem(ObjectItem item)
    {
        // The list is untyped underneath, so only AddItem keeps every entry an ObjectItem for the
        // indexer cast.
        List.Add(item);
    }

    /// <summary>
    /// Gets the <see cref="ObjectItem"/> at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Found <see cref="ObjectItem"/></returns>
    public ObjectItem this[int index]
    {
        get
        {
            // A negative or too-large index throws ArgumentOutOfRangeException.
            return (ObjectItem)List[index];
        }
    }
}
