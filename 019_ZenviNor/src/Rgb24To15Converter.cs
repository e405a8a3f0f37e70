/// <summary>
/// Converts 24-bit BGR directly to BGR555 with no palette
/// </summary>
internal sealed class Rgb24To15Converter : PixelConverter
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
    protected override void ConvertRgb24Pixels(byte[] imageData, int startIndex, int imagePixelSize, int width, int height, byte[] resultData, int resultStartIndex, int resultBytesPerLine)
    {
        // Each row restarts from its own offset in both buffers, so padding at the end of source
        // or result lines is skipped, never read or written.
        for (int h = 0; h < height; ++h)
        {
            int i, j;
            int thisLine = startIndex + ImageBytesPerLine * h;
            j = h * resultBytesPerLine + resultStartIndex;
            for (int w = 0; w < width; w++)
            {
                // Three bytes per pixel, stored blue, green, red.
                i = w * 3 + thisLine;
                byte b = imageData[i++];
                byte g = imageData[i++];
                byte r = imageData[i];

                // The divisor is 255/31, so 0..255 rounds to 0..31, e.g. 128 gives 15.56+0.5,
                // which truncates to 16, and 255 gives 31. Blue fills bits 0-4, green 5-9, red
                // 10-14, and bit 15 stays zero.
                int result = (31 & (int)((double)b / (double)8.225806451612904d + 0.5))
                    | ((31 & (int)((double)g / (double)8.225806451612904d + 0.5)) << 5)
                    | ((31 & (int)((double)r / (double)8.225806451612904d + 0.5)) << 10);

                // Low byte first, so each pixel is written as a little-endian 16-bit value.
                resultData[j++] = (byte)result;
                resultData[j++] = (byte)((result & 0xFF00) >> 8);
            }
        }
    }
}
