/// <summary>
/// Reduces four-byte blue, green, red pixels to one gray byte, with weights 0.2126 red, 0.7152
/// green and 0.0722 blue. The fourth byte is skipped. The sum is truncated, so blue 255 alone gives
/// 18.41, written as 18.
/// </summary>
internal sealed class RgbToGrayscale : PixelConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int pixel = 0; pixel < width; pixel++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                sourceIndex++;
                destination[targetIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
