/// <summary>
/// Expands grayscale bytes to four equal channels.
/// </summary>
internal sealed class GrayToBgraConverter2 : PixelRowWriter
{
    /// <summary>
    /// Each source byte is written four times, and the fourth byte also gets the gray value rather
    /// than a fixed 0xFF. Rows start TargetStride bytes apart in src and dstW bytes apart in dst.
    /// </summary>
    protected override void ConvertRows11(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            int currPtr = y * TargetStride + offset;
            int dstY = y * dstW + dstX;

            for (int x = 0; x < width; x++)
            {
                int currByte = x + currPtr;

                byte v = src[currByte];

                dst[dstY++] = v;
                dst[dstY++] = v;
                dst[dstY++] = v;
                dst[dstY++] = v;
            }
        }
    }
}
