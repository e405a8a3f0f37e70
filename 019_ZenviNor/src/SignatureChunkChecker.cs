/*
 * Probe reads 8 bytes and accepts the stream only if both big-endian integers equal fixed
 * constants, so a short read returns false. Open then seeks past those 8 bytes regardless of the
 * current position. It reads a big-endian length and wraps that many following bytes.
 */
using ZenviNor;

[StringValue]
internal sealed class SignatureChunkChecker : IStreamProbe
{
    public bool Probe(StreamContainer container, int options)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (container.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int version = BigEndianConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && version == 1702391873;
        }
        return result;
    }

    public ChunkDescriptor Open(StreamContainer container, int options)
    {
        container.Seek(8L, SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(container, 4L), 0);
        return new PackedPoint3(PsdStreamHelper.ReadExactBytes(container, length));
    }
}
