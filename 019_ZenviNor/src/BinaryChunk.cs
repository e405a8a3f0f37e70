/*
 * Writes a chunk made of a big-endian signature word, a big-endian byte count and the raw data
 * bytes. GetPayloadSize reports the signature constant.
 */
using ZenviNor;

[StringValue]
internal sealed class BinaryChunk : ContainerSegment
{
    private const int Signature = 1952740449;

    private byte[] data;

    public override int GetPayloadSize()
    {
        return Signature;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }

    public override int GetRecordCount()
    {
        // Adds four bytes to the base size plus the data length, so 10 data bytes give GetSize() +
        // 14.
        int size = GetSize() + 4;
        if (GetData() != null)
        {
            size += GetData().Length;
        }

        return size;
    }

    protected override void WriteContent(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(Signature));
        if (GetData() == null)
        {
            // With no data, a zero length word is written and nothing follows it.
            stream.Write(new byte[4]);
            return;
        }

        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetData().Length));
        stream.Write(GetData());
    }
}
