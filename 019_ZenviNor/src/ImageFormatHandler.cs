/*
 * Recognizes a stream by its first eight bytes, read as two big-endian 32-bit integers that must
 * both equal fixed constants. A read shorter than eight bytes counts as no match. Open hands the
 * stream to the inherited image-data reader.
 */
using ZenviNor;

[StringValue]
sealed class ImageFormatHandler : PsdLayerReader2, IStreamProbe
{
    public bool Probe(StreamContainer stream, int index)
    {
        bool matches = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int version = BigEndianConverter.ReadInt32BigEndian(header, 4);
            matches = signature == 943868237 && version == 1282552626;
        }
        return matches;
    }
    public ChunkDescriptor Open(StreamContainer stream, int index) { ChunkDescriptor descriptor = ReadImageData(stream, index); return descriptor; }
}
