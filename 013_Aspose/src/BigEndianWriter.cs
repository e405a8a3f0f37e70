/*
 * Writes unsigned 16-bit values to a stream most significant byte first, over the DataSource base
 * built from a Stream.
 */
using System.IO;

internal sealed class BigEndianWriter : DataSource
{
    internal BigEndianWriter(Stream stream) : base(stream)
    {
    }

    internal BigEndianWriter(Stream stream, bool leaveOpen) : base(stream, leaveOpen)
    {
    }

    public void WriteUInt16BigEndian(ushort value)
    {
        base.G();
        // The high byte goes out first, so 0x1234 writes 0x12 then 0x34.
        this.lj().WriteByte((byte) (value >> 8));
        this.lj().WriteByte((byte) (0x00FF & value));
    }
}
