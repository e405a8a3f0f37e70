/// <summary>
/// Expands grayscale bytes to three equal channels.
/// </summary>
internal sealed class GrayToBgrConverter : PixelRowWriter
{
    /// <summary>
    /// Each source byte is written three times. Source rows start TargetStride bytes apart from
    /// offset, and destination rows dstW bytes apart from dstX, so dstW needs at least 3 * width.
    /// </summary>
    protected override void ConvertRows12(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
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
            }
        }
    }
}
