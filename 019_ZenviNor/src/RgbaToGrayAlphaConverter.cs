/// <summary>
/// Converts 4-channel pixels to grayscale with alpha.
/// </summary>
internal sealed class RgbaToGrayAlphaConverter : PixelRowWriter
{
    /// <summary>
    /// The input is read as B, G, R, A, and the output is one luminance byte followed by the
    /// original alpha.
    /// </summary>
    protected override void ConvertRows10(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        int dstPtr = 0;

        for (int y = 0; y < height; y++)
        {
            int currPtr = offset + TargetStride * y;

            // This is the pointer to a pixel into the destination array
            int dstY = y * dstW + dstX;

            // Set ptr to the new row
            dstPtr = dstY;

            for (int x = 0; x < width; x++)
            {
                //Copying a pixel   
                byte b = src[currPtr++];
                byte g = src[currPtr++];
                byte r = src[currPtr++];
                byte a = src[currPtr++];

                // Set output pixel
                dst[dstPtr++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                dst[dstPtr++] = a;
            }
        }
    }
}
