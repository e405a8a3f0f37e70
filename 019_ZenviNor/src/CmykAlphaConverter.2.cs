using System;

/// <summary>
/// Converts CMYK pixel rows, with or without alpha, to four bytes per pixel.
/// </summary>
internal sealed class CmykAlphaConverter : FloatConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykAlphaConverter"/> class.
    /// </summary>
    public CmykAlphaConverter()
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
    protected override void ConvertCmykToCmykAlpha(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        // Five channels mean the fifth byte is alpha; otherwise output alpha is 255.
        var hasAlpha = ChannelCount.GetChannelCount() == 5;
        for (var y = 0; y < h; y++)
        {
            var start = pos + (BPP * y);
            var dest = (y * strideOut) + position;
            var point = start;
            for (var x = 0; x < w; x++)
            {
                // Source bytes are inverted, so a byte of 255 means no ink.
                var cyan = 1d - (buffer[point++] / 255d);
                var magenta = 1d - (buffer[point++] / 255d);
                var yellow = 1d - (buffer[point++] / 255d);
                var black = 1d - (buffer[point++] / 255d);

                // Output order is yellow, magenta, cyan, with each one's complement multiplied by
                // the black complement. For example C=255, M=255, Y=255, K=0 gives 0, 0, 0.
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                data[dest++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                // The alpha byte is consumed only when present, so the input pixel step is 4 or 5
                // bytes.
                data[dest++] = hasAlpha ? buffer[point++] : (byte)255;
            }
        }
    }
}
