/// <summary>
/// Holds a byte array passed through ByteUtil.bxfv when built and again on every read; GetData and
/// GetDataCopy do the same thing.
/// </summary>
internal sealed class CopiedByteBuffer : BinaryPartBase
{
    private readonly byte[] data;

    public CopiedByteBuffer(PartContainer2 container, byte[] bytes)
        : base(true, container)
    {
        data = ByteUtil.bxfv(bytes);
    }

    public byte[] GetData()
    {
        return ByteUtil.bxfv(data);
    }

    public byte[] GetDataCopy()
    {
        return ByteUtil.bxfv(data);
    }
}
