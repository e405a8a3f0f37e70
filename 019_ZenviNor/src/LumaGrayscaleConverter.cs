/// <summary>
/// Reduces three-byte pixels to one byte, weighting the first, second and third bytes by 0.0722,
/// 0.7152 and 0.2126.
/// </summary>
internal sealed class LumaGrayscaleConverter : PixelConverterBase
{
    public LumaGrayscaleConverter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                // The sum is truncated, so bytes (0, 0, 255) give 54.213, stored as 54.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
