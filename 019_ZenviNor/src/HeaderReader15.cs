/*
 * Probe reads 8 bytes from the current position and matches them as two big-endian integers
 * against fixed constants; a short read fails. Open seeks to offset 8, reads a 4-byte big-endian
 * length and wraps exactly that many following bytes.
 */
using ZenviNor;

[StringValue]
internal sealed class HeaderReader15 : IStreamProbe
{
    public bool Probe(StreamContainer stream, int version) { bool result = false; byte[] header = new byte[8]; if (stream.Read(header) == 8) { int signature = BigEndianConverter.ReadInt32BigEndian(header, 0); int kind = BigEndianConverter.ReadInt32BigEndian(header, 4); result = signature == 943868237 && kind == 1719169648; } return result; }
    public ChunkDescriptor Open(StreamContainer stream, int version) { stream.Seek(8L, SeekOrigin.Begin); int size = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0); return new CoordinatePoint2(PsdStreamHelper.ReadExactBytes(stream, size)); }
}
