/// <summary>
/// Converts grayscale bytes to grayscale with an opaque alpha.
/// </summary>
internal sealed class GrayToGrayAlphaConverter : PixelFormatConverter
{
    /// <summary>
    /// This ignores the row, width and offset arguments and walks every byte of src. dst must hold
    /// at least twice src.Length bytes.
    /// </summary>
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {

        int dstPtr = 0;

        for (int i = 0; i < src.Length;)
        {
            dst[dstPtr] = src[i];
            dst[dstPtr + 1] = 0xFF;

            dstPtr += 2;

            i += 1;
        }
    }
}
