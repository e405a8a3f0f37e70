/// <summary>
/// Turns 4-byte source pixels into 3-byte output pixels through precomputed ConversionTable sums,
/// row by row using SourceStride and destinationStride.
/// </summary>
internal sealed class YccTableConverter : LookupConverterBase
{
    public YccTableConverter()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sourceIndex, destIndex;
        int row = 0;
        while (row < rowCount)
        {
            int rowStart = sourceOffset + SourceStride * row;
            destIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // The fourth source byte of each pixel is skipped.
                sourceIndex++;
                // Each output byte sums three table entries, one per source byte, taken from
                // blocks at multiples of 256 so that the byte value picks the entry within its
                // block, and shifts the sum right by 16. This first output byte uses the blocks at
                // 0, 256 and 512.
                destination[destIndex++] = (byte)((ConversionTable[third] + ConversionTable[second + 256] + ConversionTable[first + 512]) >> 16);
                destination[destIndex++] = (byte)((ConversionTable[third + 768] + ConversionTable[second + 1024] + ConversionTable[first + 1280]) >> 16);
                destination[destIndex++] = (byte)((ConversionTable[third + 1280] + ConversionTable[second + 1536] + ConversionTable[first + 1792]) >> 16);
            }
            ++row;
        }
    }
}
