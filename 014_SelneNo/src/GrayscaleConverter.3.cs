/// <summary>
/// Converts 3-byte pixels stored blue, green, red into one gray byte each, weighting red, green and
/// blue by 0.2126, 0.7152 and 0.0722, with rows amwt source bytes and destinationStride destination
/// bytes apart.
/// </summary>
internal sealed class GrayscaleConverter : PixelConverterBase
{
    protected override void ConvertRowsToGrayscale(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
