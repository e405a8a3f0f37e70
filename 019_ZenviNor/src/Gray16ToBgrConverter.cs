/// <summary>
/// Expands the first byte of each 2-byte grayscale sample to three equal channels.
/// </summary>
internal sealed class Gray16ToBgrConverter : PixelRowWriter
{
    /// <summary>
    /// Only the first byte of each 2-byte sample is used, and the second byte is skipped by the
    /// 2-byte step. The copy is right only if the first byte holds the high-order part of the
    /// sample.
    /// </summary>
    protected override void ConvertRows13(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            int currPtr;

            int dstY = y * dstW + dstX;

            currPtr = offset + TargetStride * y;

            for (int x = 0; x < width; x++)
            {
                // Get input pixel
                byte v = src[currPtr];

                dst[dstY++] = v;
                dst[dstY++] = v;
                dst[dstY++] = v;

                currPtr += 2;
            }
        }
    }
}
