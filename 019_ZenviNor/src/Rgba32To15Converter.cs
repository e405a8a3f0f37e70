/// <summary>
/// Converts 32-bit RGBA directly to BGR555 with no palette
/// </summary>
internal sealed class Rgba32To15Converter : PixelConverter
{
    /// <summary>
    /// Converts the pixels of the source image into the result buffer.
    /// </summary>
    /// <param name="imageData">The image data.</param>
    /// <param name="startIndex">Start index.</param>
    /// <param name="imagePixelSize">Bits per pixel</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="resultData">The result data.</param>
    /// <param name="resultStartIndex">Start index in the result data.</param>
    /// <param name="resultBytesPerLine">Bytes per line in the result data.</param>
    protected override void ConvertRgba32Pixels(byte[] imageData, int startIndex, int imagePixelSize, int width, int height, byte[] resultData, int resultStartIndex, int resultBytesPerLine)
    {
        // Source rows advance by ImageBytesPerLine, and result rows advance by resultBytesPerLine
        // plus the start offset.
        for (int h = 0; h < height; ++h)
        {
            int i, j;
            int thisLine = startIndex + ImageBytesPerLine * h;
            j = h * resultBytesPerLine + resultStartIndex;
            for (int w = 0; w < width; w++)
            {
                // Four bytes per pixel, read as red, green, blue. The fourth byte is never read,
                // so alpha is dropped.
                i = w * 4 + thisLine;
                byte r = imageData[i++];
                byte g = imageData[i++];
                byte b = imageData[i];

                // Each channel is scaled by 31/255 and rounded, e.g. 200 gives 24.31+0.5, which
                // becomes 24. The fields are packed as blue in the low bits, then green, then red,
                // so the read order above swaps the red and blue sources.
                int result = (31 & (int)((double)b / (double)8.225806451612904d + 0.5))
                             | ((31 & (int)((double)g / (double)8.225806451612904d + 0.5)) << 5)
                             | ((31 & (int)((double)r / (double)8.225806451612904d + 0.5)) << 10);

                // The two bytes are stored low then high, and the top bit is always zero.
                resultData[j++] = (byte) result;
                resultData[j++] = (byte)((result & 0xFF00) >> 8);
            }
        }
    }
}
