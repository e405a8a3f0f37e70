/*
 * Detects a stream by comparing its next eight bytes, read as two big-endian 32-bit integers, with
 * two fixed constants. It then loads the payload: a big-endian length at offset 8, followed by
 * that many bytes, which become a ColorPalette4.
 */
using SelneNo;

[Label]
internal sealed class ChunkedImageLoader2 : ImageLoaderBase
{
    public ChunkedImageLoader2()
    {
    }
    public bool MatchesSignature(StreamContainer stream, int index)
    {
        bool result = false;
        byte[] array = new byte[8];
        // A short read, with fewer than eight bytes left, counts as no match.
        if (stream.Read(array) == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(array, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(array, 4);
            result = (first == 943868237 && 1835628658 == second);
        }
        return result;
    }
    public ImageHeaderBase Load(StreamContainer stream, int index)
    {
        long offset = 8L;
        stream.Seek(offset, SeekOrigin.Begin);
        int count = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        // Rejects a negative length or one that runs past the end of the stream. For example, a
        // 100-byte stream allows at most 100 - 12 = 88 payload bytes.
        if (count < 0 || (long)count > stream.Length - (offset + 4L))
        {
            throw new System.IO.InvalidDataException();
        }
        stream.Seek(offset + 4L, SeekOrigin.Begin);
        return new ColorPalette4(PsdStrings.ReadBytes(stream, count));
    }
}
