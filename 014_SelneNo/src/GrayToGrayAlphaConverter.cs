/// <summary>
/// Converts single channel grayscale pixels to grayscale with an opaque alpha channel.
/// </summary>
internal sealed class GrayToGrayAlphaConverter : RowConverterBase
{
    /// <summary>
    /// Applies grayscale to grayscale with alpha pixel processing.
    /// </summary>
    /// <param name="data">Pixel to convert</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination (processing) pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ExpandToGrayAlpha(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int j = destOffset + y * destStride;
            int i = sourceOffset + ckbn * y;
            for (int x = 0; x < width; x++, i++)
            {
                // Two bytes are written per source byte, with alpha always 255. Each row is read
                // at the source offset and stride and written at the destination offset and stride.
                dest[j] = data[i];
                dest[j + 1] = 255;
                j += 2;
            }
        }
    }
}
