/// <summary>
/// Converts rows of 4-byte pixels by swapping the first and third byte of each pixel, turning
/// R,G,B,A into B,G,R,A; running the same swap again restores the input.
/// </summary>
internal sealed class RgbaToBgraConverter : PixelConverter2
{
    public RgbaToBgraConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, destinationIndex, sourceIndex;
        byte first, second, third, fourth;
        for (row = 0; row < rows; row++)
        {
            // Source rows advance by the inherited sourceStride and destination rows by
            // destinationStride; bytes past width pixels in a destination row are not written.
            int rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                first = source[sourceIndex++];
                second = source[sourceIndex++];
                third = source[sourceIndex++];
                fourth = source[sourceIndex++];
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
                destination[destinationIndex++] = fourth;
            }
        }
    }
}
