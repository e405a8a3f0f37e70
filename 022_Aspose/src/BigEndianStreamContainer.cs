/*
 * Adds big-endian 16-bit writes on top of the StreamContainer wrapper.
 */
using Aspose.PSD;
using System.IO;

internal sealed class BigEndianStreamContainer : StreamContainer
{
    internal BigEndianStreamContainer(Stream stream) : base(stream)
    {
    }

    internal BigEndianStreamContainer(Stream stream, bool disposeStream) : base(stream, disposeStream)
    {
    }

    public void WriteUInt16BigEndian(ushort value)
    {
        // Fails after disposal before any byte is written; 0x1234 goes out as 0x12 then 0x34.
        VerifyNotDisposed();
        Stream.WriteByte((byte)(value >> 8));
        Stream.WriteByte((byte)(value & 255));
    }
}
