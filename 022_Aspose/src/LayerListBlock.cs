using System.Collections.Generic;

/// <summary>
/// Block holding a color table and a list of records.
/// </summary>
internal sealed class LayerListBlock : ChannelTypeBase
{
    /// <summary>
    /// The color table
    /// </summary>
    private ColorIndexTable colorTable;

    /// <summary>
    /// The records
    /// </summary>
    private List<ShortArrayRecord> layers;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerListBlock"/> class.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    internal LayerListBlock(long offset, int count) : base(offset, count)
    {
    }

    /// <summary>
    /// Gets the color table.
    /// </summary>
    public ColorIndexTable GetColorTable() => this.colorTable;

    /// <summary>
    /// Gets the records count.
    /// </summary>
    public int GetLayerCount() => this.layers.Count;

    /// <summary>
    /// Gets the records.
    /// </summary>
    public ShortArrayRecord[] GetLayers() => this.layers.ToArray();

    /// <summary>
    /// Gets the name of the element.
    /// </summary>
    internal override string GetChannelName() => StringTable.DecodeString(2109589584);
}
