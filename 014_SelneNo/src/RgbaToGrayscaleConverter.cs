/// <summary>
/// Represents BGRA conversion to 8bit grayscale pixels.
/// </summary>
internal sealed class RgbaToGrayscaleConverter : RowConverterBase
{
    /// <summary>
    /// Applies pixel processing.
    /// </summary>
    /// <param name="data">Pixel to convert</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination processed pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ConvertRgbaToGray(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = p;
            for (int j = 0; j < width; j++)
            {
                // The source order is B, G, R, A, and the alpha byte is skipped.
                byte b = data[i++];
                byte g = data[i++];
                byte r = data[i++];
                i++;
                // The result is truncated, not rounded. Since the weights sum to 1, white stays at
                // 255.
                dest[x++] = (byte)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
            }
        }
    }
}
