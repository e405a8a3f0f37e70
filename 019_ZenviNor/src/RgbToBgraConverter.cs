/// <summary>
/// Converts 24bpp RGB pixel rows to 32bpp BGRA with an opaque alpha.
/// </summary>
internal sealed class RgbToBgraConverter : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RgbToBgraConverter"/> class.
    /// </summary>
    public RgbToBgraConverter()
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
    protected override void ConvertRgbToBgra(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        // Source rows step by BPP from pos, and destination rows by strideOut from position;
        // stride is not read.
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            var point = start;
            for (var x = 0; x < w; x++, point += 3)
            {
                // The three source bytes are read as r, g, b and written back reversed, so byte
                // order flips from RGB to BGR.
                var r = buffer[point];
                var g = buffer[point + 1];
                var b = buffer[point + 2];

                data[dest++] = b;
                data[dest++] = g;
                data[dest++] = r;
                // Alpha is always 255, so every output pixel is fully opaque.
                data[dest++] = 255;
            }
        }
    }
}
