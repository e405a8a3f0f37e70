internal sealed partial class PackedDataSource : NodeBase2
{
    private readonly ByteSource2 data;

    private readonly int variant;

    public PackedDataSource(byte[] bytes, int variant)
    {
        // variant is stored as given; Zip reads it to choose whether a header is attached.
        data = ByteSequence.FromBytes(bytes);
        this.variant = variant;
    }

    /// <summary>
    /// null gives null, and an existing instance comes back as is; any other value goes through
    /// ArgumentList.FromObject and is wrapped.
    /// </summary>
    public static PackedDataSource FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        PackedDataSource source = value as PackedDataSource;
        if (source != null)
        {
            return source;
        }

        return new PackedDataSource(ArgumentList.FromObject(value));
    }

    public static PackedDataSource FromStream(SourceStream stream, bool explicitTagging)
    {
        return new PackedDataSource(ArgumentList.FromStream(stream, explicitTagging));
    }

    public static PackedDataSource FromReader(SourceStream stream, bool explicitTagging)
    {
        return new PackedDataSource(ArgumentList.ReadFromStream(stream, explicitTagging));
    }

    public byte[] ToBytes()
    {
        // Passes data.cqyw() through ByteArrayHelper.achy and returns the result.
        return ByteArrayHelper.achy(data.cqyw());
    }

    public int GetVariant()
    {
        return variant;
    }

    public override AsnObject Zip()
    {
        // Variant 12 produces a ValueCollection2 without a HeaderBlock; every other variant passes
        // a HeaderBlock built from its number.
        if (variant != 12)
        {
            return new ValueCollection2(data, new HeaderBlock(variant));
        }

        return new ValueCollection2(data);
    }
}
