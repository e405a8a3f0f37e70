/*
 * Recognizes a stream by two big-endian integers in its first eight bytes, then loads the
 * length-prefixed payload that follows into a PayloadBlockWriter.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PsdHeaderReader : IStreamProbe
{
    /// <summary>
    /// Advances the stream by the bytes it reads; Open seeks absolutely, so it does not depend on
    /// where Probe left off.
    /// </summary>
    public bool Probe(StreamContainer stream, int chunkSize)
    {
        bool flag = false;
        byte[] buffer = new byte[8];
        if (stream.Read(buffer) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
            flag = signature == 943868237 && 1668115571 == key;
        }

        return flag;
    }

    public ChunkDescriptor Open(StreamContainer stream, int chunkSize)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        // Skips the first eight bytes and takes the big-endian payload length from bytes 12 to 15;
        // the payload starts right after them.
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 4);
        long position = stream.Position;
        byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, length);
        stream.Seek(position, SeekOrigin.Begin);
        int version = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        // The version is the first four bytes of the payload, read again after seeking back.
        // Version 16 is accepted at any length, and version 1 only when the payload is 16 bytes
        // long.
        if (version != 16 && (version != 1 || buffer.Length != 16))
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923786168));
        }

        PayloadBlockWriter result = new PayloadBlockWriter(buffer);
        // Leaves the stream just past the payload.
        stream.Seek(position + buffer.Length, SeekOrigin.Begin);
        return result;
    }
}
