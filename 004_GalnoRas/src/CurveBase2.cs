/// <summary>
/// Base for curve entries that keep their metadata node and raw tag entry.
/// </summary>
internal abstract class CurveBase2 : CurvePointBase
{
    private readonly MetadataNode metadataNode;
    private readonly RawTagEntry rawEntry;

    /// <summary>
    /// Both references are stored as passed, possibly null, and returned unchanged by the two
    /// getters.
    /// </summary>
    public abstract void Encode(BinaryCodec codec);

    protected CurveBase2(uint tagId, uint dataType, MetadataNode metadataNode, RawTagEntry rawEntry) : base(tagId, dataType)
    {
        this.metadataNode = metadataNode;
        this.rawEntry = rawEntry;
    }

    public MetadataNode GetCurveParams()
    {
        return this.metadataNode;
    }

    public RawTagEntry GetPointFormat()
    {
        return this.rawEntry;
    }
}
