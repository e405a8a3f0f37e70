/// <summary>
/// Converts packed 15-bit RGB pixels to grayscale with an opaque alpha.
/// </summary>
internal sealed class Rgb555ToGrayConverter2 : PixelRowWriter
{
    const double Div31 = (double)byte.MaxValue / 31;

    protected override void ConvertRows9(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            int dstY = y * dstW + dstX;

            int currPtr = offset + TargetStride * y;

            for (int x = 0, currPxl = 0; x < width; x++, currPxl += 2)
            {
                // Get pixel
                short pixel = (short)(src[currPtr + currPxl] | (src[currPtr + currPxl + 1] << 8));

                // Get color components
                byte r = (byte)(((pixel & 0x7C00) >> 10) * Div31 + 0.5f);
                byte g = (byte)(((pixel & 0x3E0) >> 5) * Div31 + 0.5f);
                byte b = (byte)((pixel & 0x1F) * Div31 + 0.5f);

                // Set monochrome component
                dst[dstY++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                dst[dstY++] = 0xFF;
            }
        }
    }
}
