/// <summary>
/// Converts rows of 3-byte pixels into 4-byte pixels, writing each pixel's three bytes in reverse
/// order followed by an opaque alpha of 255.
/// </summary>
internal sealed class BgrToRgbaConverter : PixelConverter2
{
    public BgrToRgbaConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, destinationIndex, sourceIndex;
        byte first, second, third;
        for (row = 0; row < rows; row++)
        {
            // Source rows are found with the inherited sourceStride, while destination rows use
            // the stride passed in, so the two buffers may be padded differently.
            int rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                first = source[sourceIndex++];
                second = source[sourceIndex++];
                third = source[sourceIndex++];
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = 255;
            }
        }
    }
}
