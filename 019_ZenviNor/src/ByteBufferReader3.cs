/// <summary>
/// Returns the stored byte at Offset shifted into an int's top eight bits, e.g. 0x12 becomes
/// 0x12000000.
/// </summary>
internal class ByteBufferReader3 : DataReaderFactory
{
    protected byte[] data;

    public ByteBufferReader3(byte[] data)
    {
        this.data = data;
    }

    public override int __nbeab1e83c8c6cafd1ce05aec(int RegionId, int ClipperCount, int Offset)
    {
        return this.data[Offset] << 24;
    }
}
