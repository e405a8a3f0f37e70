/*
 * Converts TIFF pixels of three 16-bit samples into 64-bit values, reading each sample in the
 * file's byte order and storing the results one after another in a long array.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class SixteenBitPixelDecoder : BitPackedPixelWriter
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    public SixteenBitPixelDecoder(int a, int b, int c, Rectangle g, TiffByteOrder l)
        : base(a, b, c, g)
    {
        // Bits per pixel become bytes: 48 gives 6, the stride between pixels in the input.
        bytesPerPixel = a / 8;
        isLittleEndian = l == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object a, ref int b, byte[] c, int g, int l, int n)
    {
        long[] array = (long[])a;
        bool flag = isLittleEndian;
        for (int i = 0; i < n; i++)
        {
            int num;
            int num2;
            int num3;
            if (flag)
            {
                num = (c[g + 1] << 8) | c[g];
                num2 = (c[g + 3] << 8) | c[g + 2];
                num3 = (c[g + 5] << 8) | c[g + 4];
            }
            else
            {
                num = (c[g] << 8) | c[g + 1];
                num2 = (c[g + 2] << 8) | c[g + 3];
                num3 = (c[g + 4] << 8) | c[g + 5];
            }
            // The mask sets the top 16 bits and the samples fill bits 47-32, 31-16 and 15-0, so
            // samples 0x1234, 0 and 0xFFFF give 0xFFFF12340000FFFF.
            long num4 = -281474976710656L | ((long)num << 32) | ((long)num2 << 16) | num3;
            array[b++] = num4;
            g += bytesPerPixel;
        }
    }
}
