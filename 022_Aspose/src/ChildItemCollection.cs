/// <summary>
///     Node that collects the values of its child items.
/// </summary>
internal sealed class ChildItemCollection : BaseNode
{
    private EntryList _vectorData;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ChildItemCollection" /> class.
    /// </summary>
    /// <param name="psdReader">The options.</param>
    public ChildItemCollection(PixelBufferOptions psdReader) : base(psdReader, null)
    {
        // A single child validator reads and collects the items.
        FilterNode[] byteBlocks = new BaseNode[] { new ChildItem2(psdReader, this, true, true) };
        this.SetValidators(byteBlocks);
        //Sets the offsets array
        this.BlockOffsets = new byte[0][];
        //Sets the data array
        this.BlockData = new byte[0][];
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    public EntryList GetItems()
    {
        return this._vectorData;
    }

    /// <summary>
    /// Sets the items.
    /// </summary>
    public void SetItems(EntryList value)
    {
        this._vectorData = value;
    }

    public override void ResetItems()
    {
        // The item list must be reset before the base reset so new items go into the fresh list.
        this.SetItems(new EntryList());
        base.ResetItems();
    }

    public override void AddItem(object msg)
    {
        if (msg is ChildItem2 tuple)
        {
            // Only child items add their value; every message still goes to the base.
            this.GetItems().Add(tuple.GetValue());
        }

        base.AddItem(msg);
    }

    protected override void ResetFromIndex(int remaining)
    {
        base.ResetFromIndex(remaining);
    }
}
