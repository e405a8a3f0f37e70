/// <summary>
/// Writes values to a stream through a BinaryWriter, putting each int, uint, ushort and short
/// through a BitOperations swap before the write; bytes and byte ranges pass through unchanged.
/// </summary>
internal sealed class BigEndianWriter2
{
    private readonly System.IO.BinaryWriter writer;

    public BigEndianWriter2(System.IO.Stream stream)
    {
        writer = new System.IO.BinaryWriter(stream);
    }

    public System.IO.Stream GetStream()
    {
        return writer.BaseStream;
    }

    public void Write(int value)
    {
        writer.Write(BitOperations.SwapInt(value));
    }

    [System.CLSCompliant(false)]
    public void Write(uint value)
    {
        writer.Write((int)BitOperations.SwapUInt(value));
    }

    [System.CLSCompliant(false)]
    public void Write(ushort value)
    {
        writer.Write((ushort)BitOperations.SwapUShort(value));
    }

    /// <summary>
    /// Takes an int but keeps only its low 16 bits, so 0x12345 is written as 0x2345.
    /// </summary>
    public void WriteInt16(int value)
    {
        writer.Write(BitOperations.SwapShort((short)value));
    }

    public void Write(byte value)
    {
        writer.Write(value);
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        writer.Write(buffer, offset, count);
    }

    /// <summary>
    /// Flushes the writer, which also flushes the underlying stream.
    /// </summary>
    public void Flush()
    {
        writer.Flush();
    }
}
