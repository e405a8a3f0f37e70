/*
 * Matches pixels against one RGB colour, allowing a per-channel tolerance, for a fill pixel
 * processor. The constructor splits the colour into red, green and blue bytes and ignores its top
 * byte. It precomputes a clamped [min, max] range per channel, so TryGetReplacement only needs
 * cheap comparisons for each pixel.
 */
using System;
using SelneNo;

/// <summary>
/// Defines <see cref="ColorToleranceMatcher" />
/// </summary>
internal sealed class ColorToleranceMatcher : FillPixelProcessor
{
    private readonly byte red;
    private readonly byte redMin;
    private readonly byte redMax;
    private readonly byte green;
    private readonly byte greenMin;
    private readonly byte greenMax;
    private readonly byte blue;
    private readonly byte blueMin;
    private readonly byte blueMax;
    private readonly byte tolerance;

    internal ColorToleranceMatcher(int color, byte tolerance, int fillColor, RasterImage image, bool flag)
        : base(fillColor, image, flag)
    {
        this.tolerance = tolerance;
        this.red = (byte)(color >> 16);
        this.green = (byte)(color >> 8);
        this.blue = (byte)color;
        if (tolerance != 0)
        {
            // The subtraction and addition are done in int, so they cannot wrap around before
            // clamping. With red 250 and tolerance 10, the range is 240 to 255.
            this.redMin = (byte)Math.Max(0, this.red - this.tolerance);
            this.redMax = (byte)Math.Min(255, this.red + this.tolerance);
            this.greenMin = (byte)Math.Max(0, this.green - this.tolerance);
            this.greenMax = (byte)Math.Min(255, this.green + this.tolerance);
            this.blueMin = (byte)Math.Max(0, this.blue - this.tolerance);
            this.blueMax = (byte)Math.Min(255, this.blue + this.tolerance);
            return;
        }

        // With zero tolerance each range collapses to the exact channel value.
        this.redMin = this.red;
        this.redMax = this.red;
        this.greenMin = this.green;
        this.greenMax = this.green;
        this.blueMin = this.blue;
        this.blueMax = this.blue;
    }

    protected override bool CanProcessDirectly()
    {
        return false;
    }

    protected sealed override bool TryGetReplacement(int pixel, out byte alpha)
    {
        // Alpha is taken from the pixel's top byte and is output even when the method returns
        // false.
        alpha = (byte)(pixel >> 24);
        byte r = (byte)(pixel >> 16);
        // An exact channel match passes at once. Otherwise zero tolerance fails, and a non-zero
        // tolerance checks the range: red 245 against 250±10 passes, while 239 fails.
        if (r != this.red)
        {
            if (this.tolerance == 0)
            {
                return false;
            }

            if (r < this.redMin || r > this.redMax)
            {
                return false;
            }
        }

        byte g = (byte)(pixel >> 8);
        if (g != this.green)
        {
            if (this.tolerance == 0)
            {
                return false;
            }

            if (g < this.greenMin || g > this.greenMax)
            {
                return false;
            }
        }

        byte b = (byte)pixel;
        if (b != this.blue)
        {
            if (this.tolerance == 0)
            {
                return false;
            }

            if (b < this.blueMin || b > this.blueMax)
            {
                return false;
            }
        }

        // The pixel is reported as a match only after all three channels pass.
        return true;
    }
}
