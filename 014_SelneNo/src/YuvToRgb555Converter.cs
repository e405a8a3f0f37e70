/// <summary>
/// Converts 3-byte YCbCr pixels into 2-byte RGB555 values. It uses a fixed-point lookup table built
/// once in the constructor from the luma weights 0.299, 0.587 and 0.114. Each channel sums table
/// entries in 16.16 fixed point, shifts right by 16, clamps to 0..255 and scales to 0..31.
/// </summary>
internal sealed class YuvToRgb555Converter : CmykConverterBase
{
    private double lumaRed;

    private double lumaGreen;

    private double lumaBlue;

    /// <summary>
    /// The table has seven 256-entry blocks. Luma for red, green and blue starts at 0, 256 and 512.
    /// Cr to red starts at 768, Cb to green at 1024, Cr to green at 1280 and Cb to blue at 1536.
    /// </summary>
    private int[] conversionTable;

    public YuvToRgb555Converter()
    {
        lumaRed = 0.299;
        lumaGreen = 0.587;
        lumaBlue = 0.114;
        BuildTable();
    }

    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        for (int row = 0; row < scanLinesCount; row++)
        {
            int rowStart = offset + sourceStride * row;
            int destinationPosition = row * rowStride + unpackedOffset;
            for (int x = 0; x < width; x++)
            {
                int position = x * 3 + rowStart;
                byte luma = data[position++];
                byte cb = data[position++];
                byte cr = data[position];
                // Luma 100 with Cr 128 gives (6553600 + 0) >> 16 = 100 for red.
                int red = (conversionTable[luma] + conversionTable[cr + 768]) >> 16;
                int green = (conversionTable[luma + 256] + conversionTable[cb + 1024] + conversionTable[cr + 1280]) >> 16;
                int blue = (conversionTable[luma + 512] + conversionTable[cb + 1536]) >> 16;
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
                // Dividing by 255/31 with rounding maps 0..255 onto 0..31, so 255 gives 31 and 128
                // gives 16. Blue takes bits 0–4, green bits 5–9 and red bits 10–14.
                int pixel = (31 & (int)(blue / 8.225806451612904 + 0.5))
                    | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                unpackedData[destinationPosition++] = (byte)pixel;
                // The low byte is written first, so each 16-bit pixel is stored little-endian.
                unpackedData[destinationPosition++] = (byte)((pixel & 0xFF00) >> 8);
            }
        }
    }

    private static int ToFixedPoint(double value)
    {
        return (int)(value * 65536d + 0.5);
    }

    private void BuildTable()
    {
        // With these weights the four factors come to 1.402, about 0.344, about 0.714 and 1.772.
        double crToRed = 2d - 2d * lumaRed;
        double cbToGreen = lumaBlue * (2d - 2d * lumaBlue) / lumaGreen;
        double crToGreen = lumaRed * (2d - 2d * lumaRed) / lumaGreen;
        double cbToBlue = 2d - 2d * lumaBlue;
        conversionTable = new int[1792];
        for (int i = 0; i < 256; i++)
        {
            conversionTable[i] = 65536 * i;
            conversionTable[i + 256] = 65536 * i;
            conversionTable[i + 512] = 65536 * i;
            // Chroma entries are centered on 128, so Cr 128 adds nothing and Cr 255 adds
            // ToFixedPoint(1.402) × 127 to red. The green entries are negated, so higher chroma
            // lowers green.
            conversionTable[i + 768] = ToFixedPoint(crToRed) * (i - 128);
            conversionTable[i + 1024] = -ToFixedPoint(cbToGreen) * (i - 128);
            conversionTable[i + 1280] = -ToFixedPoint(crToGreen) * (i - 128);
            conversionTable[i + 1536] = ToFixedPoint(cbToBlue) * (i - 128);
        }
    }
}
