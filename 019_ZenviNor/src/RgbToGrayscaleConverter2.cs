/// <summary>
/// Converts 24bpp pixel rows to 8bpp luminance.
/// </summary>
internal sealed class RgbToGrayscaleConverter2 : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RgbToGrayscaleConverter2"/> class.
    /// </summary>
    public RgbToGrayscaleConverter2()
        : base()
    {
    }

    /// <summary>
    /// Writes the data to the buffer.
    /// </summary>
    /// <param name="buffer">The buffer data.</param>
    /// <param name="pos">The buffer start position.</param>
    /// <param name="stride">The buffer row length.</param>
    /// <param name="w">The image row length.</param>
    /// <param name="h">The image rows count.</param>
    /// <param name="data">The destination buffer.</param>
    /// <param name="position">The destination buffer start position.</param>
    /// <param name="strideOut">The destination buffer row length.</param>
    protected override void ConvertRgbToGrayscale(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            var point = start;
            for (var x = 0; x < w; x++)
            {
                // Source bytes are taken as b, g, r; each pixel takes three bytes.
                var b = buffer[point++];
                var g = buffer[point++];
                var r = buffer[point++];
                // The weights sum to 1, so the result stays within 0..255; the cast truncates. For
                // example r=255, g=0, b=0 gives 54.
                data[dest++] = (byte)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
            }
        }
    }
}
