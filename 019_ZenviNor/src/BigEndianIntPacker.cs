/*
 * Encodes integer pixels as CMYK bytes, writing each int's four bytes most significant first, and
 * accepts a stream only when StreamFormatDetector2 finds its first signature in it.
 */
using System.IO;

internal sealed class BigEndianIntPacker : RasterImageCodec
{
    protected override ColorValue GetColorFormat()
    {
        return ColorValue.GetCmykDefault();
    }

    protected override byte[] EncodePixels(int[] a)
    {
        byte[] numArray = new byte[a.Length * GetColorFormat().GetComponentCount()];
        for (int index = 0; index < a.Length; ++index)
        {
            // Bytes for element i start at 4*i, so 0x11223344 becomes 0x11, 0x22, 0x33, 0x44.
            numArray[4 * index] = (byte) (a[index] >> 24);
            numArray[4 * index + 1] = (byte) (a[index] >> 16);
            numArray[4 * index + 2] = (byte) (a[index] >> 8);
            numArray[4 * index + 3] = (byte) a[index];
        }
        return numArray;
    }

    protected override bool IsValidStream(Stream a)
    {
        return StreamFormatDetector2.HasFirstSignature(a);
    }
}
