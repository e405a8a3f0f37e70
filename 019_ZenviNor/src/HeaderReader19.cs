/*
 * Recognizes a stream by two big-endian 32-bit words in its first eight bytes. It then reads the
 * length-prefixed payload that follows them. Open seeks from the start by itself and does not
 * check the signature again.
 */
using System.IO;
using ZenviNor;

[StringValue]
internal sealed class HeaderReader19 : IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer stream, int options)
    {
        bool matches = false;
        byte[] signature = new byte[8];
        // A stream shorter than eight bytes yields false instead of an exception.
        if (stream.Read(signature) == 8)
        {
            int first = BigEndianConverter.ReadInt32BigEndian(signature, 0);
            int second = BigEndianConverter.ReadInt32BigEndian(signature, 4);
            if (first == 943868237 && 1835628658 == second)
            {
                matches = true;
            }
        }
        return matches;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options)
    {
        int offset = 8;
        stream.Seek(offset, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4), 0);
        // The length must fit in what remains after the 12 header bytes. For a 100-byte stream, 88
        // is the largest accepted value, and a negative length is rejected.
        if (length < 0 || length > stream.Length - (offset + 4))
        {
            throw new InvalidDataException();
        }
        stream.Seek(offset + 4, ZenviNor.SeekOrigin.Begin);
        return new ChannelTable(PsdStreamHelper.ReadExactBytes(stream, length));
    }
}
