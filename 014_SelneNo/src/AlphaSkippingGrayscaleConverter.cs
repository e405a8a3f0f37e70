/// <summary>
/// Converts 4-byte pixels stored blue, green, red, then an unread fourth byte, into one gray byte
/// each, weighting red 0.2126, green 0.7152 and blue 0.0722; pure red 255 gives 54.2, truncated to
/// 54.
/// </summary>
internal sealed class AlphaSkippingGrayscaleConverter : PixelConverterBase
{
    protected override void ConvertRowsToGrayscaleSkippingAlpha(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // Source rows start amwt bytes apart.
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                sourceIndex++;
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
