/// <summary>
/// Expands 8bpp gray pixel rows to 24bpp.
/// </summary>
internal sealed class GrayToRgbConverter : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GrayToRgbConverter"/> class.
    /// </summary>
    public GrayToRgbConverter()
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
    protected override void ExpandGrayToRgb(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        // Each gray byte becomes three equal bytes; a destination row needs at least three times w
        // bytes.
        for (var y = 0; y < h; y++)
        {
            // The source row offset uses BPP, not stride.
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            for (var x = 0; x < w; x++)
            {
                var gray = buffer[x + start];
                data[dest++] = gray;
                data[dest++] = gray;
                data[dest++] = gray;
            }
        }
    }
}
