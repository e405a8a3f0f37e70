/*
 * Recognizes a stream by two big-endian 32-bit values in its first eight bytes, and opens it as a
 * MorphHeader built from a length-prefixed payload.
 */
using ZenviNor;

/// <summary>
/// Recognizes and opens a resource stream by its eight-byte signature.
/// </summary>
[StringValue]
internal sealed class MagicHeaderReader : IStreamProbe
{
    public bool Probe(StreamContainer stream, int index)
    {
        bool result = false;
        byte[] header = new byte[8];
        // A short read leaves the result false. The header is read from the current position,
        // while Open always seeks to byte 8.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && key == 1651273315;
        }

        return result;
    }

    public ChunkDescriptor Open(StreamContainer stream, int index)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        // This check runs after the 4-byte length is read, at position 12; in a 100-byte stream,
        // for example, the length may be at most 88.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }

        return new MorphHeader(PsdStreamHelper.ReadExactBytes(stream, length));
    }
}
