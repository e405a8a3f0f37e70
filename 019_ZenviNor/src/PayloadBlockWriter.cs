/*
 * Wraps a byte array as a chunk and writes it as a big-endian header followed by the data and
 * alignment padding. The header holds GetId, then GetSize, then GetCrc, which here is the data
 * length and is widened to eight bytes. Padding is measured from the position where the data
 * begins.
 */
using ZenviNor;

[StringValue]
internal sealed class PayloadBlockWriter : ChunkDescriptor
{
    private readonly byte[] _data;

    public PayloadBlockWriter(byte[] data)
    {
        _data = data;
    }

    public override int GetSize()
    {
        return 1668115571;
    }

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetCrc()
    {
        // This returns the data length, which WriteBody emits as the 64-bit length field.
        return _data.Length;
    }

    public override int GetFlags()
    {
        return 6;
    }

    public override void WriteBody(StreamContainer stream, int alignment)
    {
        byte[] id = BigEndianConverter.Int32ToBigEndianBytes(GetId());
        byte[] size = BigEndianConverter.Int32ToBigEndianBytes(GetSize());
        byte[] length = BigEndianConverter.Int64ToBigEndianBytes(GetCrc());
        stream.Write(id);
        stream.Write(size);
        stream.Write(length);
        // The start is captured after the 16 header bytes, so padding depends only on the data
        // length.
        long start = stream.Position;
        stream.Write(_data);
        StreamPaddingHelper.PadStream(stream, start);
    }
}
