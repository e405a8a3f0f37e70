/*
 * Recognizes a format by its first eight bytes, then reads the length-prefixed block that follows
 * them. Both methods ignore their offset argument and work from the start of the stream.
 */
using SelneNo;

[LabelAttribute]
internal sealed class ImageHeaderHandler : ImageLoaderBase
{
    public ImageHeaderHandler()
    {
    }

    public bool CheckHeader(StreamContainer src, int offset)
    {
        bool res = false;            
        byte[] buffer = new byte[8];
        if (src.Read(buffer) == buffer.Length)
        {
            int d1 = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
            int d2 = BigEndianConverter.ReadBigEndianInt32(buffer, 4);
            // Both big-endian words must equal fixed constants; a short read of fewer than eight
            // bytes returns false.
            res = (d1 == 943868237 && 1986884459 == d2);
        }
        
        return res;
    }

    public ImageHeaderBase ReadContent(StreamContainer src, int offset)
    {
        src.Seek(8L, SeekOrigin.Begin);

        int itemsCount = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(src, 4L), 0);
        // A negative count, or one larger than the bytes left in the stream, throws before the
        // block is read.
        if (itemsCount < 0 || itemsCount > src.Length - src.Position)
        {
            throw new System.IO.InvalidDataException("Invalid data length.");
        }

        return new MagicRecord(PsdStrings.ReadBytes(src, itemsCount));
    }
}
