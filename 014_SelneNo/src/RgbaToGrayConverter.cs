/// <summary>
/// Converts 4-byte pixels into gray-and-alpha pairs. Gray weights the third byte by 0.2126, the
/// second by 0.7152 and the first by 0.0722, and the output alpha is always 255.
/// </summary>
internal sealed class RgbaToGrayConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // The fourth source byte is stepped over without being read, so it has no effect
                // on the output.
                sourceIndex++;
                destination[destinationIndex++] = (byte) (0.2126*third + 0.7152*second + 0.0722*first);
                destination[destinationIndex++] = 255;
            }
        }
    }
}
