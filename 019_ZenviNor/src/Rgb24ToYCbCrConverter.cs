internal sealed partial class Rgb24ToYCbCrConverter : RowPixelConverter
{
    /// <summary>
    /// Fills eight 256-entry tables of 16.16 fixed-point products, one per channel and coefficient,
    /// so ConvertRows needs only additions and shifts. Adding 32768 (one half) rounds the results.
    /// 8388608 (128 in this scale) centres Cb and Cr. The red+1280 table serves both Cb's blue term
    /// and Cr's red term, since both use 0.5.
    /// </summary>
    protected override void Initialize()
    {
        colorTable = new int[2048];
        for (int value = 0; value <= 255; value++)
        {
            colorTable[value] = ToFixedPoint(0.299) * value;
            colorTable[value + 256] = ToFixedPoint(0.587) * value;
            colorTable[value + 512] = ToFixedPoint(0.114) * value + 32768;
            colorTable[value + 768] = -ToFixedPoint(0.16874) * value;
            colorTable[value + 1024] = -ToFixedPoint(0.33126) * value;
            colorTable[value + 1280] = ToFixedPoint(0.5) * value + 8388608 + 32768 - 1;
            colorTable[value + 1536] = -ToFixedPoint(0.41869) * value;
            colorTable[value + 1792] = -ToFixedPoint(0.08131) * value;
        }
    }

    /// <summary>
    /// Each output byte is a sum of three table entries shifted right by 16, so Initialize must run
    /// first.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                // For white (255, 255, 255) the Y weights 19595 + 38470 + 7471 sum to 65536,
                // giving 255. Cb's three weights cancel, leaving 8388608 + 32767, which is 128.
                destination[destinationIndex++] = (byte)((colorTable[red] + colorTable[green + 256] + colorTable[blue + 512]) >> 16);
                destination[destinationIndex++] = (byte)((colorTable[red + 768] + colorTable[green + 1024] + colorTable[blue + 1280]) >> 16);
                destination[destinationIndex++] = (byte)((colorTable[red + 1280] + colorTable[green + 1536] + colorTable[blue + 1792]) >> 16);
            }
        }
    }

    /// <summary>
    /// Rounds to the nearest 1/65536, e.g. 0.299 becomes 19595.
    /// </summary>
    private static int ToFixedPoint(double value)
    {
        return (int)(value * 65536d + 0.5);
    }
}
