/// <summary>
/// Reduces 4-byte pixels, read as blue, green, red and an ignored fourth byte, to one gray byte
/// each. It uses the weights 0.2126, 0.7152 and 0.0722 with truncation, so pure red gives 54.
/// Source rows advance by sourceStride and output rows by destinationStride.
/// </summary>
internal sealed class GrayscaleConverter2 : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int position = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[position++];
                byte green = source[position++];
                byte red = source[position++];
                position++;
                destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
