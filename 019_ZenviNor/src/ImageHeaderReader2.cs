/*
 * Detects a resource block from two big-endian 32-bit values in its first eight bytes, then
 * extracts its payload. Probe reports a match only when all eight bytes can be read and both
 * values equal the expected constants. Open does not depend on the current position: it seeks to
 * byte 8, reads a big-endian length and returns that many bytes wrapped in an EmptyChunk.
 */
using System.IO;

/// <summary>
/// Recognizes an image resource block by its eight byte header and reads its payload.
/// </summary>
[StringValue]
internal sealed class ImageHeaderReader2 : IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer container, int options)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (container.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int blockType = BigEndianConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && blockType == 1853256308;
        }
        return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer container, int options)
    {
        container.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(container, 4L), 0);
        // A negative length, or one larger than the bytes left after the length field, is rejected
        // as invalid data before any bytes are read.
        if (length < 0 || length > container.Length - container.Position)
        {
            throw new InvalidDataException();
        }
        return new EmptyChunk(PsdStreamHelper.ReadExactBytes(container, length));
    }
}
