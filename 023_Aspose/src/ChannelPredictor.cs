/*
 * Undoes byte-wise horizontal differencing for four-sample pixels by adding each stored byte,
 * modulo 256, to the running total of its channel. The totals live in the four fields between
 * calls, so chunks must arrive in pixel order, with ResetSums wherever the chain restarts.
 * ConvertToArgb also emits packed ARGB pixels with color rescaled by alpha. AccumulateSums
 * advances the same totals without writing output.
 */
using System.Collections.Generic;

internal sealed class ChannelPredictor : ChannelPredictorBase
{
    private byte lastRed;

    private byte lastGreen;

    private byte lastBlue;

    private byte lastAlpha;

    public ChannelPredictor(int width, int bitsPerSample, int samplesPerPixel, ImageRegion region)
        : base(width, bitsPerSample, samplesPerPixel, region)
    {
    }

    protected override void ConvertToArgb(object destination, ref int index, IList<byte> data, int offset, int length, int pixelCount)
    {
        int[] pixels = (int[])destination;
        int red = this.lastRed;
        int green = this.lastGreen;
        int blue = this.lastBlue;
        int alpha = this.lastAlpha;
        for (int i = 0; i < pixelCount; i++)
        {
            // The byte casts wrap each sum modulo 256, so a total of 250 plus a stored 10 gives 4.
            // Alpha comes from the fourth sample and red, green and blue from the first three.
            alpha = (byte)(data[offset + 3] + alpha);
            red = (byte)(data[offset] + red);
            green = (byte)(data[offset + 1] + green);
            blue = (byte)(data[offset + 2] + blue);
            // Color is multiplied by 255/alpha and rounded, so alpha 128 with red 64 gives
            // 64*255/128+0.5 = 128. Zero alpha keeps scale at 0, so transparent pixels come out
            // black and nothing divides by zero.
            double scale = 0.0;
            if (alpha != 0)
            {
                scale = 255.0 / alpha;
            }

            int scaledRed = (int)(red * scale + 0.5);
            int scaledGreen = (int)(green * scale + 0.5);
            int scaledBlue = (int)(blue * scale + 0.5);
            // A color total above alpha overshoots (red 200 at alpha 100 gives 510), so each
            // channel is clamped to 255.
            if (scaledRed > 255)
            {
                scaledRed = 255;
            }

            if (scaledGreen > 255)
            {
                scaledGreen = 255;
            }

            if (scaledBlue > 255)
            {
                scaledBlue = 255;
            }

            pixels[index++] = (alpha << 24) | (scaledRed << 16) | (scaledGreen << 8) | scaledBlue;
            offset += ckp;
        }

        this.lastRed = (byte)red;
        this.lastGreen = (byte)green;
        this.lastBlue = (byte)blue;
        this.lastAlpha = (byte)alpha;
    }

    /// <summary>
    /// Skipped pixels still pass through this method, so later pixels keep the correct predictor
    /// base.
    /// </summary>
    protected override void AccumulateSums(IList<byte> data, int offset, int length, int pixelCount)
    {
        int red = this.lastRed;
        int green = this.lastGreen;
        int blue = this.lastBlue;
        int alpha = this.lastAlpha;
        for (int i = 0; i < pixelCount; i++)
        {
            alpha = (byte)(data[offset + 3] + alpha);
            red = (byte)(data[offset] + red);
            green = (byte)(data[offset + 1] + green);
            blue = (byte)(data[offset + 2] + blue);
            offset += ckp;
        }

        this.lastRed = (byte)red;
        this.lastGreen = (byte)green;
        this.lastBlue = (byte)blue;
        this.lastAlpha = (byte)alpha;
    }

    protected override void ResetSums()
    {
        lastAlpha = 0;
        lastRed = 0;
        lastGreen = 0;
        lastBlue = 0;
    }
}
