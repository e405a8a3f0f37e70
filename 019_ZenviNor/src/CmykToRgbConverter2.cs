/// <summary>
/// Converts CMYK pixel rows to RGB or BGR through the cached color transform.
/// </summary>
internal sealed class CmykToRgbConverter2 : CachedTransformConverter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CmykToRgbConverter2"/> class.
    /// </summary>
    public CmykToRgbConverter2()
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
    protected override void ConvertRows(byte[] buffer, int pos, int stride, int w, int h, byte[] data, int position, int strideOut)
    {
        var cmyk = new double[4];
        var rgb = new double[3];
        // Input and output pixel sizes come from the channel counts, so the same loop handles 4 or
        // 5 input bytes and 3 or 4 output bytes.
        var inputStep = ChannelCount.GetChannelCount();
        var outputStep = OutputChannelCount.GetChannelCount();
        var rowStart = pos;
        var destRowStart = position;
        // The BGR test is made once, before the loops, not per pixel.
        var isBgr = OutputChannelCount.GetColorSpace() == ColorSpace.Bgr;

        for (var y = 0; y < h; y++)
        {
            var point = rowStart;
            var dest = destRowStart;
            for (var x = 0; x < w; x++)
            {
                // Each CMYK byte is inverted into 0..1 before the transform; 0 becomes 1.0 and 255
                // becomes 0.0.
                cmyk[0] = (255 - buffer[point]) / 255d;
                cmyk[1] = (255 - buffer[point + 1]) / 255d;
                cmyk[2] = (255 - buffer[point + 2]) / 255d;
                cmyk[3] = (255 - buffer[point + 3]) / 255d;

                // The transform fills rgb in place; cmyk and rgb are reused for every pixel to
                // avoid allocations.
                GetTransformDelegate().Invoke(cmyk, rgb);

                if (isBgr)
                {
                    // The rgb values are multiplied by 255 and cast without clamping or rounding.
                    data[dest] = (byte)(rgb[2] * 255d);
                    data[dest + 1] = (byte)(rgb[1] * 255d);
                    data[dest + 2] = (byte)(rgb[0] * 255d);
                }
                else
                {
                    data[dest] = (byte)(rgb[0] * 255d);
                    data[dest + 1] = (byte)(rgb[1] * 255d);
                    data[dest + 2] = (byte)(rgb[2] * 255d);
                }

                // Only three bytes are written per pixel; any further output byte within
                // outputStep is left untouched.
                point += inputStep;
                dest += outputStep;
            }

            // Source rows step by BPP, while destination rows step by strideOut.
            rowStart += BPP;
            destRowStart += strideOut;
        }
    }
}
