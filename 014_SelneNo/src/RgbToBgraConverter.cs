/// <summary>
/// 24bpp rgb to 32bpp bgra format converter.
/// </summary>
internal sealed class RgbToBgraConverter : RowConverterBase
{
    /// <summary>
    /// Applies 24bpp rgb pixel processing.
    /// </summary>
    /// <param name="data">Pixel to convert.</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination (processing) pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ConvertToBgra(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = p;
            for (int j = 0; j < width; j++)
            {
                // Three source bytes become four, and alpha is always opaque.
                byte r = data[i++];
                byte g = data[i++];
                byte b = data[i++];
                dest[x++] = b;
                dest[x++] = g;
                dest[x++] = r;
                dest[x++] = 255;
            }
        }
    }
}
