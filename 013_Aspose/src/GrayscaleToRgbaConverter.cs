/// <summary>
/// Converts luma to four-channel pixels.
/// </summary>
internal sealed class GrayscaleToRgbaConverter : Codec
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GrayscaleToRgbaConverter"/> class.
    /// </summary>
    public GrayscaleToRgbaConverter()
    {
    }

    /// <summary>
    /// Each gray byte becomes four destination bytes, so a row of width 10 needs 40 bytes from its
    /// destination offset onward.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLine, int width, int height, byte[] destination, int destOffset, int destLine)
    {
        /*Luma(Black and white) to four-channel convert.
        * Duplicate luma in 3 channels and append an opaque alpha channel.*/
        for (int y = 0; y < height; y++)
        {
            // Source rows advance by the component count rather than by the source line stride, so
            // the source line argument is not used for row stepping.
            var srcOffset = sourceOffset + (base.componentCount * y);
            var dstOffset = y * destLine + destOffset;
            for (var x = 0; x < width; x++)
            {
                var n = x + srcOffset;
                var c = source[n];
                destination[dstOffset++] = c;
                destination[dstOffset++] = c;
                destination[dstOffset++] = c;
                // Alpha is always 255, making every output pixel opaque.
                destination[dstOffset++] = 255;
            }
        }
    }
}
