/// <summary>
/// Converts 8 bits per channel RGB pixels to packed 15-bit RGB.
/// </summary>
internal sealed class RgbToRgb555Converter : PixelRowWriter
{
    /// <summary>
    /// 255/31, so dividing a channel by it and rounding gives five bits: 255 gives 31, 128 gives 16
    /// and 0 gives 0.
    /// </summary>
    const double Div31 = (double)byte.MaxValue / 31;

    protected override void ConvertRows8(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            int dstY = y * dstW + dstX;

            int currPtr = offset + TargetStride * y;

            for (int x = 0; x < width; x++)
            {
                int currPxl;
                // Source pixels are three bytes wide, taken in the order r, g, b.
                currPxl = x * 3 + currPtr;

                byte r = src[currPxl++];
                byte g = src[currPxl++];
                byte b = src[currPxl];

                // Blue goes into bits 0–4, green into 5–9 and red into 10–14, so bit 15 stays
                // zero.
                int newPxl = (0x1F & (int)(b / Div31 + 0.5)) | ((0x1F & (int)(g / Div31 + 0.5)) << 5) | ((0x1F & (int)(r / Div31 + 0.5)) << 10);

                dst[dstY++] = (byte)newPxl;
                // The low byte is written first, which makes the output little-endian.
                dst[dstY++] = (byte)((newPxl & 0xFF00) >> 8);
            }
        }
    }
}
