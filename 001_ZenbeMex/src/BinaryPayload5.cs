/// <summary>
/// Stores bytes run through ByteUtil.bxfv at construction, and runs them through it again on each
/// GetData read.
/// </summary>
internal sealed class BinaryPayload5 : ScopedOptionsBase
{
    internal readonly byte[] data;

    public BinaryPayload5(BlockInfo2 info, byte[] bytes)
        : base(false, info)
    {
        data = ByteUtil.bxfv(bytes);
    }

    public byte[] GetData()
    {
        return ByteUtil.bxfv(data);
    }
}
