/// <summary>
/// Converts rows of 4-byte pixels, read as blue, green, red with the fourth byte skipped, into one
/// gray byte per pixel.
/// </summary>
internal sealed class RgbToGrayConverter : PixelConverter2
{
    public RgbToGrayConverter() : base()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, destinationIndex, sourceIndex;
        byte blue, green, red;
        for (row = 0; row < rows; row++)
        {
            int rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                blue = source[sourceIndex++];
                green = source[sourceIndex++];
                red = source[sourceIndex++];
                sourceIndex++;
                // The weighted sum is truncated, not rounded: green 255 alone gives 182.376,
                // stored as 182.
                destination[destinationIndex++] = (byte) (0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
