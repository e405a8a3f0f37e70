/// <summary>
/// Binary structure whose two factory methods pass either range options or raw bytes straight to
/// the matching base constructor.
/// </summary>
internal sealed class EncodedBlob : BinaryStructure
{
    protected internal EncodedBlob(RangeOptions options) : base(options)
    {
    }

    protected internal EncodedBlob(byte[] data) : base(data)
    {
    }

    public static EncodedBlob FromSource(RangeOptions options)
    {
        return new EncodedBlob(options);
    }

    public static EncodedBlob FromBytes(byte[] data)
    {
        return new EncodedBlob(data);
    }
}
