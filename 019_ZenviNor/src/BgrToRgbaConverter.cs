/// <summary>
/// Converts 3-channel pixels to 4-channel pixels with swapped channel order and an opaque alpha.
/// </summary>
internal sealed class BgrToRgbaConverter : PixelFormatConverter
{
    /// <summary>
    /// Each row starts at offset plus DestStride times the row index, and reads 3 bytes per pixel.
    /// Each output pixel is 4 bytes written from dstW times the row plus dstX, so dstW acts as the
    /// destination row stride in bytes.
    /// </summary>
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
       
        int dstPtr = 0;

        for (int y = 0; y < height; y++)
        {
            int srcPtr = offset + DestStride * y;

            int dstY = y * dstW + dstX;

            dstPtr = dstY;

            int currPtr = srcPtr;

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
                dst[dstPtr++] = 0xFF;
            }
        }
    }
}
