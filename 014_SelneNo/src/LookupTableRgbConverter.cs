/// <summary>
/// Maps 4-byte pixels to 3-byte pixels through a precomputed integer table. Each output byte is the
/// sum of three table entries, one per source byte, each found at that byte's value plus a block
/// offset that is a multiple of 256; the sum is then shifted right 16 bits. The fourth source byte
/// is skipped, and rows advance by sourceStride and destinationStride.
/// </summary>
internal sealed class LookupTableRgbConverter : RgbConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int position = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                position++;
                destination[target++] = (byte)((lookupTable[first] + lookupTable[second + 256] + lookupTable[third + 512]) >> 16);
                destination[target++] = (byte)((lookupTable[first + 768] + lookupTable[second + 1024] + lookupTable[third + 1280]) >> 16);
                destination[target++] = (byte)((lookupTable[first + 1280] + lookupTable[second + 1536] + lookupTable[third + 1792]) >> 16);
            }
        }
    }
}
