/// <summary>
/// Converts three-byte pixels to gray pixels with full alpha.
/// </summary>
internal sealed class LuminanceConverter : PixelRowWriter
{
    /// <summary>
    /// Reads three bytes per pixel in blue, green, red order and writes two bytes per pixel: a
    /// weighted gray value followed by 255 for alpha.
    /// </summary>
    protected override void ConvertRows2(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.TargetStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                // The weights sum to 1 and the cast truncates. For example, red 100 alone gives
                // 21.26, which becomes 21.
                destination[targetIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[targetIndex++] = 255;
            }
        }
    }
}
