/*
 * Maps each three-byte pixel, read as blue, green, red, to a gray byte followed by alpha 255.
 */
#pragma warning disable


/// <summary>
/// Converts 24-bit BGR rows to gray with opaque alpha.
/// </summary>
internal sealed class RgbToGrayAlphaConverter2 : FloatConverterBase
{
    public RgbToGrayAlphaConverter2()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int sourceIndex = sourceOffset + SourceStride * y;
            int destinationIndex = y * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                // The weights sum to 1 and the cast truncates, so pure red 255 gives 54 and pure
                // blue 255 gives 18.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[destinationIndex++] = 255;
            }
        }
    }
}
