/// <summary>
/// Represents collection of parsed data.
/// </summary>
internal sealed partial class ItemCollection8 : RecordBase
{
    private System.Collections.Generic.List<LookupTable> items = new System.Collections.Generic.List<LookupTable>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemCollection8"/> class.
    /// </summary>
    internal ItemCollection8(long dataChunkOffset)
        : base(dataChunkOffset)
    {
    }

    /// <summary>
    /// Gets the item count.
    /// </summary>
    /// <value>
    /// The item count.
    /// </value>
    public int GetItemCount()
    {
        return this.items.Count;
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The item.</returns>
    public LookupTable this[int index]
    {
        get
        {
            return this.items[index];
        }
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>The items.</returns>
    public LookupTable[] GetItems()
    {
        return this.items.ToArray();
    }
}
