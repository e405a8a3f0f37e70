/// <summary>
/// Converts 32bpp pixel rows to 24bpp by dropping the fourth byte.
/// </summary>
internal sealed class RgbaToRgbConverter : PixelConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RgbaToRgbConverter"/> class.
    /// </summary>
    public RgbaToRgbConverter()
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
    protected override void CopyRgbDroppingAlpha(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        // Source rows are addressed as pos plus BPP times y, so BPP serves as the source row step
        // here; the stride argument is not read.
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            var point = start;
            // Each source pixel takes four bytes; only the first three are copied, in their
            // original order, so a destination pixel takes three bytes.
            for (var x = 0; x < w; x++, point += 4)
            {
                var b = buffer[point];
                var g = buffer[point + 1];
                var r = buffer[point + 2];
                data[dest++] = b;
                data[dest++] = g;
                data[dest++] = r;
            }
        }
    }
}
