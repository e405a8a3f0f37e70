/// <summary>
/// Copies the first byte of every 24bpp pixel.
/// </summary>
internal sealed class FirstChannelExtractor : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FirstChannelExtractor"/> class.
    /// </summary>
    public FirstChannelExtractor()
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
    protected override void ExtractFirstChannel(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        for (var y = 0; y < h; y++)
        {
            // Three bytes are read per pixel, and the source row step is BPP.
            var point = pos + (BPP * y);
            var dest = position + (strideOut * y);
            for (var x = 0; x < w; x++)
            {
                var first = buffer[point++];
                // The second and third bytes are only skipped, but they are still indexed, so they
                // must lie within the buffer.
                _ = buffer[point++];
                _ = buffer[point++];
                data[dest++] = first;
            }
        }
    }
}
