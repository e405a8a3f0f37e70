/// <summary>
/// Base for CAD records that keep a DimensionData context, set by either constructor, plus an
/// optional extra index, a flags value, a name and a description. ReadFlags decodes a compact short
/// at the current offset, moves the shared offset to where the codec stopped and caches the value
/// in the flags field. WriteFlags encodes through a codec built on the owner writer and leaves the
/// field unchanged. GetDataLength returning 0 and the empty Flush are defaults that subclasses can
/// override.
/// </summary>
internal class ExtendedRecord4 : CadObjectBase2
{
    private DimensionData context;
    private int? extraIndex;
    private short flags;
    private string name;
    private string description;

    public ExtendedRecord4(BitBuffer buffer, long offset, DimensionData context) : base(buffer, offset)
    {
        SetContext(context);
    }

    public ExtendedRecord4(BitBuffer buffer, long offset, BitWriter5 writer, DimensionData context) : base(buffer, offset, writer)
    {
        SetContext(context);
    }

    protected DimensionData GetContext()
    {
        return this.context;
    }

    protected void SetContext(DimensionData value)
    {
        this.context = value;
    }

    internal int? GetExtraIndex()
    {
        return this.extraIndex;
    }

    internal void SetExtraIndex(int? value)
    {
        this.extraIndex = value;
    }

    internal short GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(short value)
    {
        this.flags = value;
    }

    internal string GetName()
    {
        return this.name;
    }

    internal void SetName(string value)
    {
        this.name = value;
    }

    internal string GetDescription()
    {
        return this.description;
    }

    internal void SetDescription(string value)
    {
        this.description = value;
    }

    public virtual int GetDataLength()
    {
        return 0;
    }

    public virtual short ReadFlags()
    {
        CompactShortCodec codec = new CompactShortCodec(buffer, GetOffset());
        short value = codec.ReadCompactShort();
        offset = codec.GetOffset();
        SetFlags(value);
        return value;
    }

    public virtual void WriteFlags(short value)
    {
        CompactShortCodec codec = new CompactShortCodec(GetOwner());
        codec.WriteCompactShort(value);
    }

    public virtual void Flush()
    {
    }
}
