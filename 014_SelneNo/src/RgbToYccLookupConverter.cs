internal sealed partial class RgbToYccLookupConverter : PixelConverterBase
{
    /// <summary>
    /// Converts 3-byte pixels with 16.16 fixed-point lookup tables. Initialize fills amxo with
    /// eight 256-entry tables of coefficient × value products, using the JFIF RGB-to-YCbCr
    /// coefficients. ConvertPixels sums three entries for each output byte and keeps the bits above
    /// 16. Initialize must run before ConvertPixels, which indexes amxo.
    /// </summary>
    protected override void Initialize()
    {
        amxo = new int[256*8];
        for (int value = 0; value <= 255; value++)
        {
            amxo[value] = ToFixedPoint(0.299) * value;
            amxo[value + 256] = ToFixedPoint(0.587) * value;
            // 32768 is one half in 16.16, so the luma sum rounds rather than truncates.
            amxo[value + 512] = ToFixedPoint(0.114) * value + 32768;
            amxo[value + 768] = -ToFixedPoint(0.16874) * value;
            amxo[value + 1024] = -ToFixedPoint(0.33126) * value;
            // The section at 1280 is shared: it is Cb's blue term and Cr's red term, since both
            // use 0.5. 8388608 is 128 in 16.16, and 32768 − 1 rounds just under one half.
            amxo[value + 1280] = ToFixedPoint(0.5) * value + 8388608 + 32768 - 1;
            amxo[value + 1536] = -ToFixedPoint(0.41869) * value;
            amxo[value + 1792] = -ToFixedPoint(0.08131) * value;
        }
    }

    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                // White gives (65536 × 255 + 32768) >> 16 = 255, because the three luma
                // coefficients round to 19595 + 38470 + 7471 = 65536.
                destination[destinationIndex++] = (byte) (amxo[red] + amxo[green + 256] + amxo[blue + 512] >> 16);
                destination[destinationIndex++] =
                    (byte) (amxo[red + 768] + amxo[green + 1024] + amxo[blue + 1280] >> 16);
                destination[destinationIndex++] =
                    (byte) (amxo[red + 1280] + amxo[green + 1536] + amxo[blue + 1792] >> 16);
            }
        }
    }

    private static int ToFixedPoint(double value)
    {
        // Rounds to the nearest 1/65536; for example, 0.5 gives 32768.
        int result = (int) (value*65536 + 0.5);
        return result;
    }
}
