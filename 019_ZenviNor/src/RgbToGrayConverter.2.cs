/*
 * Maps each four-byte pixel, read as blue, green, red, to a single gray byte and discards the
 * fourth byte.
 */
#pragma warning disable


/// <summary>
/// Converts 32-bit BGR rows to gray.
/// </summary>
internal sealed class RgbToGrayConverter : FloatConverterBase
{
    public RgbToGrayConverter()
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
                // The fourth byte of every pixel is skipped without being read.
                sourceIndex++;
                // The cast truncates, so pure green 255 gives 182.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
