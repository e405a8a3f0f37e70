/// <summary>
/// Represents a collection of IDisposable items
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class DisposableList
{
    /// <summary>
    /// The list holds references only; nothing in this class ever disposes the items.
    /// </summary>
    public readonly System.Collections.Generic.List<System.IDisposable> Items = new System.Collections.Generic.List<System.IDisposable>();

    /// <summary>
    ///
    /// Constructor. Constructs a new instance of this collection.
    ///
    /// </summary>
    public DisposableList()
    {
    }

    /// <summary>
    ///
    /// Removes the items from this collection without disposing them.
    ///
    /// </summary>
    public void Clear()
    {
        // Items are dropped without being disposed, so any other holder keeps ownership of them.
        this.Items.Clear();
    }

    /// <summary>
    /// Duplicates the Collection
    /// </summary>
    /// <returns>The duplicated collection</returns>
    public DisposableList Clone()
    {
        // The copy is shallow: both lists refer to the same item instances.
        var dup = new DisposableList();
        dup.Items.AddRange(Items);
        return dup;
    }

    /// <summary>
    /// Duplicates the Items and clears this collection
    /// </summary>
    /// <returns>A new Collection containing this collections Items</returns>
    public DisposableList TakeAll()
    {
        // Cloning must come before clearing; the other order would hand back an empty list.
        var dup = Clone();
        Clear();
        return dup;
    }
}
