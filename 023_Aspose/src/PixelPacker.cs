internal sealed class PixelPacker : PixelConverter4
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PixelPacker"/> class.
    /// </summary>
    public PixelPacker()
    {
    }

    /// <summary>
    /// Fills the image data into the provided buffer.
    /// </summary>
    /// <param name="source">The image pixels in uncompressed form.</param>
    /// <param name="sourceOffset">The offset in image data.</param>
    /// <param name="dataSize">The data size.</param>
    /// <param name="width">The line length in pixels.</param>
    /// <param name="height">The line count.</param>
    /// <param name="destination">The destination buffer.</param>
    /// <param name="destinationOffset">The offset in the destination buffer.</param>
    /// <param name="destinationStride">The line length of the destination buffer.</param>
    protected override void ConvertPixels(
        byte[] source,
        int sourceOffset,
        int dataSize,
        int width,
        int height,
        byte[] destination,
        int destinationOffset,
        int destinationStride)
    {
        for (int j = 0; j < height; j++)
        {
            int i, m;
            byte r;
            int l;
            int k = sourceOffset + this.SourceStride * j;
            i = j * destinationStride + destinationOffset;

            for (m = 0; m < width; m++)
            {
                int q = (m * 2) + k;
                r = source[q];
                l = 31 & (int)((r / 8.225806451612904D) + .5) |
                    (31 & (int)((r / 8.225806451612904D) + .5)) << 5 |
                    (31 & (int)((r / 8.225806451612904D) + .5)) << 10;
                destination[i++] = (byte)l;
                destination[i++] = (byte)((l & 0XFF00) >> 8);
            }
        }
    }
}
