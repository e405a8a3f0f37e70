/// <summary>
/// Converts grayscale bytes to grayscale with an opaque alpha.
/// </summary>
internal sealed class GrayToGrayAlphaConverter : PixelFormatConverter
{
    /// <summary>
    /// Source rows start DestStride bytes apart from offset (the source row length, as the base
    /// uses it), dst rows dstW bytes apart from dstX; each row has width pixels.
    /// </summary>
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            int dstPtr = dstX + y * dstW;
            int i = offset + DestStride * y;

            for (int x = 0; x < width; x++)
            {
                dst[dstPtr] = src[i];
                dst[dstPtr + 1] = 0xFF;

                dstPtr += 2;

                i += 1;
            }
        }
    }
}
