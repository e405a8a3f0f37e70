using System;

/// <summary>
/// Converts 32bpp RGB pixel rows to CMYK, ignoring the fourth source byte.
/// </summary>
internal sealed class RgbToCmykConverter2 : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RgbToCmykConverter2"/> class.
    /// </summary>
    public RgbToCmykConverter2()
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
    protected override void ConvertRgbToCmyk(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        // Source pixels take four bytes and destination pixels four bytes; the source row step is
        // BPP.
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            var point = start;
            for (var x = 0; x < w; x++)
            {
                var first = buffer[point++];
                var second = buffer[point++];
                var third = buffer[point++];
                // The fourth source byte is skipped and takes no part in the result.
                point++;

                var cyan = 1d - (first / 255d);
                var magenta = 1d - (second / 255d);
                var yellow = 1d - (third / 255d);
                // Black is the smallest of the three inverted channels. For example 255, 128, 0
                // gives cyan 0, magenta about 0.498, yellow 1, so black is 0.
                var black = Math.Min(Math.Min(Math.Min(1d, cyan), magenta), yellow);

                // When black is about 1, the division below would be by near zero, so pure black
                // yields C, M, Y of 0 and K of 255.
                if (Math.Abs(black - 1d) < 0.001)
                {
                    cyan = 0d;
                    magenta = 0d;
                    yellow = 0d;
                }
                else
                {
                    // The remaining channels are scaled into 0..1 after black is taken out; for
                    // 255, 128, 0 this leaves 0, about 0.498, 1.
                    cyan = (cyan - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    yellow = (yellow - black) / (1d - black);
                }

                // Values are clamped to 0..255 before the cast; the cast drops the fraction rather
                // than rounding.
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * cyan));
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * magenta));
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * yellow));
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * black));
            }
        }
    }
}
