/*
 * Recognizes a stream by two fixed big-endian 32-bit values in its first eight bytes. It opens the
 * stream by reading a big-endian length at offset 8, then that many following bytes into a
 * ClassIdSource.
 */
using ZenviNor;

[StringValue]
internal sealed class SignatureDetector2 : IStreamProbe
{
    public bool Probe(StreamContainer sniffBufferStream, int size)
    {
        bool result = false;
        byte[] array = new byte[8];
        // A read of fewer than eight bytes returns false without comparing.
        if (sniffBufferStream.Read(array) == 8)
        {
            int magic = BigEndianConverter.ReadInt32BigEndian(array, 0);
            int signature = BigEndianConverter.ReadInt32BigEndian(array, 4);
            result = magic == 943868237 && signature == 1986884459;
        }
        return result;
    }

    public ChunkDescriptor Open(StreamContainer stream, int size)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        return new ClassIdSource(PsdStreamHelper.ReadExactBytes(stream, length));
    }
}
