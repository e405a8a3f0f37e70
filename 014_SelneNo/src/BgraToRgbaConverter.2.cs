/// <summary>
/// 32bpp bgra format converter.
/// </summary>
internal sealed class BgraToRgbaConverter : RowConverterBase
{
    /// <summary>
    /// Applies 32bpp bgra pixel processing.
    /// </summary>
    /// <param name="data">The pixel.</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination (processing) pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void SwapRedBlueChannels(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = p;
            for (int j = 0; j < width; j++)
            {
                // The first and third bytes change places and alpha is kept, so the same swap also
                // works from RGBA to BGRA.
                byte r = data[i++];
                byte g = data[i++];
                byte b = data[i++];
                byte a = data[i++];
                dest[x++] = b;
                dest[x++] = g;
                dest[x++] = r;
                dest[x++] = a;
            }
        }
    }
}
