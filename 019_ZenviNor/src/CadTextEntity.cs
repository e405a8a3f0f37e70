internal sealed partial class CadTextEntity : EntryEventArgs
{
    private int layer;
    /// <summary>
    /// The primary flag selects the Primary or Secondary data type for the base entry. Stage and
    /// header go through the base setters before the layer is stored.
    /// </summary>
    internal CadTextEntity(string name, bool primary, int stage, int layer, DataValue header) : base(name, primary ? DataType2.Primary : DataType2.Secondary)
    {
        this.SetStage(stage);
        this.SetHeader(header);
        this.layer = layer;
    }
    /// <summary>
    /// Builds a Detailed entry that also records where its data lies, as an offset and a length,
    /// along with its name and header.
    /// </summary>
    internal static CadTextEntity CreateDetailed(string name, DataValue header, long dataOffset, long dataLength)
    {
        CadTextEntity entry = new CadTextEntity(name, DataType2.Detailed);
        entry.SetName(name);
        entry.SetHeader(header);
        entry.SetDataOffset(dataOffset);
        entry.SetDataLength(dataLength);
        return entry;
    }
    internal static CadTextEntity CreateNamed(string name)
    {
        return new CadTextEntity(name, DataType2.Named);
    }
    internal static CadTextEntity CreateVariant(string name)
    {
        return new CadTextEntity(name, DataType2.Variant);
    }
    /// <summary>
    /// Returns the layer given to the public constructor.
    /// </summary>
    public int GetLayer()
    {
        return this.layer;
    }
}
