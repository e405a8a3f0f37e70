internal sealed partial class YccToRgbConverter : FloatConverterBase
{
    public YccToRgbConverter()
    {
    }

    /// <summary>
    /// Fills eight 256-entry segments with 16.16 fixed-point products, one segment per weight, so
    /// that ConvertRows needs only lookups, additions and a shift. Segment 512 carries the
    /// half-unit rounding term. Segment 1280 adds 128 in 16.16 plus that rounding term less one,
    /// and it is shared by the second and third outputs.
    /// </summary>
    protected override void Initialize()
    {
        yccTable = new int[2048];
        for (int value = 0; value <= 255; value++)
        {
            yccTable[value] = ToFixedPoint(0.299) * value;
            yccTable[value + 256] = ToFixedPoint(0.587) * value;
            yccTable[value + 512] = ToFixedPoint(0.114) * value + 32768;
            yccTable[value + 768] = -ToFixedPoint(0.16874) * value;
            yccTable[value + 1024] = -ToFixedPoint(0.33126) * value;
            yccTable[value + 1280] = ToFixedPoint(0.5) * value + 8388608 + 32768 - 1;
            yccTable[value + 1536] = -ToFixedPoint(0.41869) * value;
            yccTable[value + 1792] = -ToFixedPoint(0.08131) * value;
        }
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // The first output weights the bytes by 0.299, 0.587 and 0.114; the other two
                // outputs are weighted sums centred on 128. For example, bytes (255, 255, 255)
                // give 255, 128 and 128, because each set of fixed-point weights sums to 65536 or
                // to 0.
                destination[destinationIndex++] = (byte)((yccTable[first] + yccTable[second + 256] + yccTable[third + 512]) >> 16);
                destination[destinationIndex++] = (byte)((yccTable[first + 768] + yccTable[second + 1024] + yccTable[third + 1280]) >> 16);
                destination[destinationIndex++] = (byte)((yccTable[first + 1280] + yccTable[second + 1536] + yccTable[third + 1792]) >> 16);
            }
        }
    }

    private static int ToFixedPoint(double value)
    {
        // Rounds to the nearest value, so 0.299 gives 19595.
        return (int)(value * 65536.0 + 0.5);
    }
}
