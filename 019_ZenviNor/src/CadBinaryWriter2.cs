/// <summary>
/// Wraps a BinaryWriter around the given stream. Every 16- and 32-bit integer is passed through the
/// matching BitHelpers swap routine before it is written, so those values reach the stream in the
/// byte order the helpers produce. Single bytes and byte ranges are written unchanged, and
/// GetStream and Flush forward to the underlying writer.
/// </summary>
internal sealed class CadBinaryWriter2
{
    private readonly System.IO.BinaryWriter writer;

    public CadBinaryWriter2(System.IO.Stream stream)
    {
        writer = new System.IO.BinaryWriter(stream);
    }

    public System.IO.Stream GetStream()
    {
        return writer.BaseStream;
    }

    public void WriteInt32(int value)
    {
        writer.Write(BitHelpers.SwapInt32Bytes(value));
    }

    [System.CLSCompliantAttribute(false)]
    public void WriteUInt32(uint value)
    {
        writer.Write((int)BitHelpers.SwapUInt32Bytes(value));
    }

    [System.CLSCompliantAttribute(false)]
    public void WriteUInt16(ushort value)
    {
        writer.Write((ushort)BitHelpers.SwapUInt16Bytes(value));
    }

    public void WriteInt16(int value)
    {
        writer.Write(BitHelpers.SwapInt16Bytes((short)value));
    }

    public void WriteByte(byte value)
    {
        writer.Write(value);
    }

    public void WriteBytes(byte[] buffer, int index, int count)
    {
        writer.Write(buffer, index, count);
    }

    public void Flush()
    {
        writer.Flush();
    }
}
