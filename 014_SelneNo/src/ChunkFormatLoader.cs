/*
 * Recognizes a stream by two fixed big-endian words in its first eight bytes, then reads the
 * length-prefixed chunk that follows into a ColorRecord2.
 */
using SelneNo;

[Tag]
internal sealed class ChunkFormatLoader : IStreamProbe
{
    public bool IsValidHeader(
        StreamContainer dataStream,
        int dataLength)
    {
        bool flag = false;
        byte[] header = new byte[8];
        // A short read leaves flag false, and both words must equal their constants.
        if (dataStream.Read(header) == 8)
        {
            int num = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int size = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            flag = num == 943868237 && 1818455154 == size;
        }

        return flag;
    }

    public ResourceBase ReadHeader(
        StreamContainer dataStream,
        int dataLength)
    {
        dataStream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(dataStream, 4L), 0);
        // Twelve bytes come before the chunk (the eight checked bytes plus the length field), so
        // with dataLength 100 the length can be at most 88. The long arithmetic keeps the
        // subtraction from overflowing.
        if (length < 0 || (long)length > (long)dataLength - 12L)
        {
            throw new System.IO.InvalidDataException("The chunk length exceeds the available data.");
        }

        return new ColorRecord2(PsdIoHelpers.ReadBytes(dataStream, length));
    }
}
