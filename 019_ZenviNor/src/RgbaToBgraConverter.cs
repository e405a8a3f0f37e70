/// <summary>
/// 8 bits per channel, RGB color space.
/// </summary>
internal sealed class RgbaToBgraConverter : PixelRowWriter
{
    /// <summary>
    /// Each pixel reads only three source bytes and writes four: the three in reverse order, then
    /// 0xFF. Any alpha in the source is not read, and the next pixel starts three bytes later.
    /// </summary>
    protected override void ConvertRows15(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        int dstPtr = 0;

        for (int y = 0; y < height; y++)
        {
            int currPtr = offset + TargetStride * y;

            int dstY = y * dstW + dstX;

            dstPtr = dstY;

            for (int x = 0; x < width; x++)
            {
                // Get input pixel
                byte r = src[currPtr++];
                byte g = src[currPtr++];
                byte b = src[currPtr++];
                
                // Set output pixel
                dst[dstPtr++] = b;
                dst[dstPtr++] = g;
                dst[dstPtr++] = r;
                // The alpha written is always opaque.
                dst[dstPtr++] = 0xFF;
            }
        }
    }
}
