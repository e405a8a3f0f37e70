/// <summary>
/// Expands single-byte gray pixels into four bytes each: three copies of the gray value followed by
/// 255, so a source byte of 80 becomes 80, 80, 80, 255.
/// </summary>
internal sealed class GrayscaleRowExpander : PixelConverterBase
{
    public GrayscaleRowExpander()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex, row = 0;
        for (; row < height; row++)
        {
            int column;
            // Source rows advance by the inherited rowStride and destination rows by
            // destinationStride, so either side may carry padding at row ends.
            int rowStart = sourceOffset + rowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            for (column = 0; column < width; column++)
            {
                int sourceIndex = column + rowStart;
                byte gray = source[sourceIndex];
                destination[destinationIndex] = gray;
                destination[destinationIndex + 1] = gray;
                destination[destinationIndex + 2] = gray;
                destination[destinationIndex + 3] = 255;
                destinationIndex += 4;
            }
        }
    }
}
