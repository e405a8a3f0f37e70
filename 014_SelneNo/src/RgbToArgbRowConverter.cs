/*
 * Turns the first three bytes of each pixel into an opaque packed ARGB int. It combines the bytes
 * through lookups in ConversionTable and clamps each channel to 0..255.
 */
using SelneNo;

///<summary>
///Converts rows of three-byte samples into ARGB pixels.
///</summary>
internal sealed class RgbToArgbRowConverter : YCbCrConverter2
{
    private readonly int bytesPerPixel;

    public RgbToArgbRowConverter(int bitsPerPixel, int width, int height, Rectangle rectangle, TiffOptionsSnapshot options)
        : base(bitsPerPixel, width, height, rectangle, options)
    {
        // This is the byte step between pixels: 24 bits gives 3 and 32 bits gives 4, so any bytes
        // past the third are skipped.
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void CopyPixels(
        object buffer, ref int location, byte[] tileBytes, int offset, int numberOfSamples, int count)
    {
        var intBuffer = (int[])buffer;

        for (int i = 0; i < count; i++)
        {
            var rByte = tileBytes[offset];
            var gByte = tileBytes[offset + 1];
            var bByte = tileBytes[offset + 2];

            // ConversionTable is indexed in 256-entry slices. Red sums slices 0 and 3, green sums
            // slices 1, 4 and 5, and blue sums slices 2 and 6; the >> 16 drops sixteen fractional
            // bits.
            int r = (ConversionTable[rByte] + ConversionTable[bByte + 3 * 256]) >> 16;
            int g = (ConversionTable[rByte + 256] + ConversionTable[gByte + 4 * 256] + ConversionTable[bByte + 5 * 256]) >> 16;
            int b = (ConversionTable[rByte + 2 * 256] + ConversionTable[gByte + 6 * 256]) >> 16;

            if (r < 0)
            {
                r = 0;
            }
            else if (r > 255)
            {
                r = 255;
            }

            if (g < 0)
            {
                g = 0;
            }
            else if (g > 255)
            {
                g = 255;
            }

            if (b < 0)
            {
                b = 0;
            }
            else if (b > 255)
            {
                b = 255;
            }

            r = r << 16;
            g = g << 8;

            // Alpha is fixed at 0xff, with red in bits 16-23, green in bits 8-15 and blue in bits
            // 0-7.
            intBuffer[location++] = unchecked((int)0xff000000) | r | g | b;

            offset += this.bytesPerPixel;
        }
    }
}
