/// <summary>
/// Packs 24bpp pixel rows into 16bpp 5-5-5 values.
/// </summary>
internal sealed class Rgb555Packer : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb555Packer"/> class.
    /// </summary>
    public Rgb555Packer()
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
    protected override void PackRgb555(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            for (var x = 0; x < w; x++)
            {
                // Source pixels take three bytes; the row start comes from BPP, not stride.
                var point = (x * 3) + start;
                var first = buffer[point++];
                var second = buffer[point++];
                var third = buffer[point];

                // Dividing by 8.2258 (255/31) and adding 0.5 rounds each byte to 0..31. For
                // example 255 gives 31 and 128 gives 16. The third byte goes to bits 0..4, the
                // second to 5..9, and the first to 10..14. Bit 15 is always 0.
                var packed = (31 & (int)((third / 8.225806451612904) + 0.5))
                    | ((31 & (int)((second / 8.225806451612904) + 0.5)) << 5)
                    | ((31 & (int)((first / 8.225806451612904) + 0.5)) << 10);

                // The 16-bit value is written low byte first.
                data[dest++] = (byte)packed;
                data[dest++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}
