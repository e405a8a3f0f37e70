/// <summary>
/// Builds a 12-byte big-endian payload: a fixed 32-bit constant, then the data offset and the data
/// length as unsigned 32-bit values. Negative ints wrap when cast, so −1 is written as FF FF FF FF.
/// </summary>
internal sealed class MetadataChunk : ChecksummedBlock
{
    private int dataOffset;

    private int dataLength;

    public int GetDataOffset()
    {
        return this.dataOffset;
    }

    public void SetDataOffset(int dataOffset)
    {
        this.dataOffset = dataOffset;
    }

    public int GetDataLength()
    {
        return this.dataLength;
    }

    public void SetDataLength(int dataLength)
    {
        this.dataLength = dataLength;
    }

    protected override byte[] GetPayload()
    {
        byte[] payload = new byte[12];
        BigEndianConverter.WriteBytesBigEndianUInt32(1633899596u, payload, 0);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this.GetDataOffset(), payload, 4);
        BigEndianConverter.WriteBytesBigEndianUInt32((uint)this.GetDataLength(), payload, 8);
        return payload;
    }
}
