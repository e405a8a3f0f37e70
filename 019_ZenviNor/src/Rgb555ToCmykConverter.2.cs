using System;

/// <summary>
/// Converts 16bpp 5-5-5 pixel rows to four bytes per pixel through a CMYK step.
/// </summary>
internal sealed class Rgb555ToCmykConverter : PixelConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb555ToCmykConverter"/> class.
    /// </summary>
    public Rgb555ToCmykConverter()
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
    protected override void ConvertRgb555ToCmyk(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            var offset = 0;
            for (var x = 0; x < w; x++, offset += 2)
            {
                // Each pixel takes two source bytes, low byte first.
                var packed = buffer[start + offset] | (buffer[start + offset + 1] << 8);
                // Multiplying by 8.2258 (255/31) and adding 0.5 scales 0..31 back to 0..255; 31
                // gives 255 and 16 gives 132.
                var high = (byte)((8.225806451612904 * ((packed & 31744) >> 10)) + 0.5);
                var middle = (byte)((8.225806451612904 * ((packed & 992) >> 5)) + 0.5);
                var low = (byte)((8.225806451612904 * (packed & 31)) + 0.5);

                // All-zero input is written as four zero bytes rather than going through the
                // conversion.
                if (low == 0 && middle == 0 && high == 0)
                {
                    data[dest++] = 0;
                    data[dest++] = 0;
                    data[dest++] = 0;
                    data[dest++] = 0;
                }
                else if (low == 255 && middle == 255 && high == 255)
                {
                    data[dest++] = 255;
                    data[dest++] = 255;
                    data[dest++] = 255;
                    data[dest++] = 255;
                }
                else
                {
                    var lowInverse = 1d - (low / 255d);
                    var middleInverse = 1d - (middle / 255d);
                    var highInverse = 1d - (high / 255d);
                    // Black is the smallest inverted channel, always below 1 here, because all-255
                    // input is handled above.
                    var black = Math.Min(Math.Min(Math.Min(1d, highInverse), middleInverse), lowInverse);

                    highInverse = (highInverse - black) / (1d - black);
                    middleInverse = (middleInverse - black) / (1d - black);
                    lowInverse = (lowInverse - black) / (1d - black);

                    // The output bytes are high, middle, low, then 255 times (1 − black); each is
                    // clamped and truncated.
                    data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - highInverse) * (1d - black)));
                    data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - middleInverse) * (1d - black)));
                    data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - lowInverse) * (1d - black)));
                    data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - black)));
                }
            }
        }
    }
}
