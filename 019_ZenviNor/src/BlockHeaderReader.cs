/*
 * Recognizes a stream by its first eight bytes and, once recognized, reads the length-prefixed
 * block that follows them.
 */
using ZenviNor;

[StringValue]
internal sealed class BlockHeaderReader : IStreamProbe
{
    /// <summary>
    /// Reads from the stream's current position. A short read, or a first big-endian word other
    /// than the expected constant, returns false; otherwise the result is whether the second word
    /// matches its own constant.
    /// </summary>
    public bool Probe(StreamContainer a, int b)
    {
        int num = default(int);
        bool result = false;
        byte[] array = new byte[8];
        if (a.Read(array) == 8)
        {
            int num2 = BigEndianConverter.ReadInt32BigEndian(array, 0);
            int num3 = BigEndianConverter.ReadInt32BigEndian(array, 4);
            if (num2 == 943868237)
            {
                num = num3;
                result = (1819177842 == num);
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    public ChunkDescriptor Open(StreamContainer a, int b)
    {
        // Seeks to offset 8 wherever Probe left the stream, then reads a four-byte big-endian
        // count and exactly that many bytes.
        a.Seek(8L, SeekOrigin.Begin);
        int count = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0);
        return new FormatSignature2(PsdStreamHelper.ReadExactBytes(a, count));
    }
}
