/// <summary>
/// Converts rows of 3-byte pixels through the base class's precomputed colorTable. Each output byte
/// sums three table entries, one per input byte, taken from 256-entry sections at offsets 0 to
/// 1792. Because addition binds tighter than the shift, the sum is shifted right 16 as a whole,
/// keeping its high bits. Rows start rowStride bytes apart in the source and destinationStride
/// bytes apart in the destination.
/// </summary>
internal sealed class PixelConverter2 : YCbCrLookupBase
{
    public PixelConverter2()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int offset = sourceIndex + rowStride * row;
            int target = row * destinationStride + destinationIndex;
            for (int column = 0; column < width; column++)
            {
                byte first = source[offset++];
                byte second = source[offset++];
                byte third = source[offset++];
                destination[target++] = (byte)(colorTable[(int)third] + colorTable[second + 256] + colorTable[first + 512] >> 16);
                destination[target++] = (byte)(colorTable[third + 768] + colorTable[second + 1024] + colorTable[first + 1280] >> 16);
                destination[target++] = (byte)(colorTable[third + 1280] + colorTable[second + 1536] + colorTable[first + 1792] >> 16);
            }
        }
    }
}
