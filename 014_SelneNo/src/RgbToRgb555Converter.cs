/// <summary>
/// Converts YCbCr pixels to 15-bit RGB pixels.
/// </summary>
internal sealed class RgbToRgb555Converter : YCbCrConverter2
{
    /// <summary>
    /// The red luma coefficient.
    /// </summary>
    private double lumaRed;

    /// <summary>
    /// The green luma coefficient.
    /// </summary>
    private double lumaGreen;

    /// <summary>
    /// The blue luma coefficient.
    /// </summary>
    private double lumaBlue;

    /// <summary>
    /// The fixed point conversion table.
    /// </summary>
    private int[] lookupTable;

    /// <summary>
    /// The coefficients must be set before the table is built, because BuildLookupTable reads them.
    /// </summary>
    public RgbToRgb555Converter()
    {
        this.lumaRed = 0.299;
        this.lumaGreen = 0.587;
        this.lumaBlue = 0.114;
        this.BuildLookupTable();
    }

    /// <summary>
    /// Reads three bytes per pixel (luma, blue difference, red difference), converts them to RGB
    /// through the lookup table, clamps each channel to 0–255 and packs the result into a two-byte
    /// 5-5-5 pixel.
    /// </summary>
    protected override void ConvertRow20(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + this.sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int position = x * 3 + rowStart;
                byte luma = source[position++];
                byte blueDifference = source[position++];
                byte redDifference = source[position];
                // Addition binds tighter than >>, so the fixed-point terms are summed before the
                // 16 fraction bits are dropped; luma 100 and red difference 200 give 100 + 1.402 ×
                // 72 ≈ 200.94, so red is 200.
                int red = this.lookupTable[(int)luma] + this.lookupTable[redDifference + 768] >> 16;
                int green = this.lookupTable[luma + 256] + this.lookupTable[blueDifference + 1024] + this.lookupTable[redDifference + 1280] >> 16;
                int blue = this.lookupTable[luma + 512] + this.lookupTable[blueDifference + 1536] >> 16;
                if (red < 0)
                {
                    red = 0;
                }
                else if (red > 255)
                {
                    red = 255;
                }

                if (green < 0)
                {
                    green = 0;
                }
                else if (green > 255)
                {
                    green = 255;
                }

                if (blue < 0)
                {
                    blue = 0;
                }
                else if (blue > 255)
                {
                    blue = 255;
                }

                // Each channel is divided by 255/31 and rounded to five bits, with blue in bits
                // 0–4, green in 5–9 and red in 10–14; 128 on all three channels gives 16 each and
                // pixel 0x4210.
                int pixel = 31 & (int)(blue / 8.225806451612904 + 0.5)
                    | (31 & (int)(green / 8.225806451612904 + 0.5)) << 5
                    | (31 & (int)(red / 8.225806451612904 + 0.5)) << 10;
                // The pixel is written low byte first, then the high byte.
                destination[target++] = (byte)pixel;
                destination[target++] = (byte)((pixel & 65280) >> 8);
            }
        }
    }

    /// <summary>
    /// Scales a value to 16.16 fixed point, rounding for non-negative values: 1.402 becomes 91881.
    /// </summary>
    private static int ToFixedPoint(double value)
    {
        return (int)(value * 65536d + 0.5);
    }

    private void BuildLookupTable()
    {
        double redFactor = 2d - 2d * this.lumaRed;
        double greenBlueFactor = this.lumaBlue * (2d - 2d * this.lumaBlue) / this.lumaGreen;
        double greenRedFactor = this.lumaRed * (2d - 2d * this.lumaRed) / this.lumaGreen;
        double blueFactor = 2d - 2d * this.lumaBlue;
        // The table has seven 256-entry segments: three identity luma copies for red, green and
        // blue, then red difference to red (1.402), blue and red difference to green (−0.344 and
        // −0.714) and blue difference to blue (1.772), each centred at 128.
        this.lookupTable = new int[1792];
        for (int i = 0; i < 256; i++)
        {
            this.lookupTable[i] = 65536 * i;
            this.lookupTable[i + 256] = 65536 * i;
            this.lookupTable[i + 512] = 65536 * i;
            this.lookupTable[i + 768] = ToFixedPoint(redFactor) * (i - 128);
            this.lookupTable[i + 1024] = -ToFixedPoint(greenBlueFactor) * (i - 128);
            this.lookupTable[i + 1280] = -ToFixedPoint(greenRedFactor) * (i - 128);
            this.lookupTable[i + 1536] = ToFixedPoint(blueFactor) * (i - 128);
        }
    }
}
