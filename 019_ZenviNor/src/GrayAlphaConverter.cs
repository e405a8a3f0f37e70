/*
 * Reduces each four-byte pixel to two bytes: a weighted gray value and the untouched fourth byte.
 */
#pragma warning disable


/// <summary>
/// Converts 32-bit BGRA rows to gray with alpha.
/// </summary>
internal sealed class GrayAlphaConverter : FloatConverterBase
{
    public GrayAlphaConverter()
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
                byte alpha = source[sourceIndex++];
                // The weights sum to 1, so the result stays within 0..255. The cast truncates, so
                // pure red 255 gives 54.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[destinationIndex++] = alpha;
            }
        }
    }
}
