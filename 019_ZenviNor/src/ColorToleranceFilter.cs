/*
 * Tests whether an ARGB pixel matches one target RGB color, either exactly or within a per-channel
 * tolerance. The constructor splits the packed color into channels and precomputes a clamped
 * inclusive range for each channel. TryMapIndex checks red, then green, then blue against those
 * ranges and always hands back the pixel's alpha byte.
 */
using System;

internal sealed class ColorToleranceFilter : ScanlineFillBase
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

    internal ColorToleranceFilter(int color, byte tolerance, int mode, RasterCanvas canvas, bool option)
        : base(mode, canvas, option)
    {
        this.tolerance = tolerance;
        // The target is read from the low 24 bits as 0xRRGGBB, and the top byte is ignored; for
        // example, 0x00FF8000 gives red 255, green 128 and blue 0.
        red = (byte)(color >> 16);
        green = (byte)(color >> 8);
        blue = (byte)color;
        if (tolerance != 0)
        {
            // The limits are clamped to 0..255 before the cast so the byte does not wrap; for
            // example, red 250 with tolerance 10 gives a max of 255, not 4.
            redMin = (byte)Math.Max(0, red - this.tolerance);
            redMax = (byte)Math.Min(255, red + this.tolerance);
            greenMin = (byte)Math.Max(0, green - this.tolerance);
            greenMax = (byte)Math.Min(255, green + this.tolerance);
            blueMin = (byte)Math.Max(0, blue - this.tolerance);
            blueMax = (byte)Math.Min(255, blue + this.tolerance);
        }
        else
        {
            redMin = red;
            redMax = red;
            greenMin = green;
            greenMax = green;
            blueMin = blue;
            blueMax = blue;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool TryFillDirect()
    {
        return false;
    }

    /// <summary>
    /// Returns true only if each channel equals the target, or, with a nonzero tolerance, lies
    /// inside its inclusive range; with target red 100 and tolerance 5, a pixel red of 104 passes
    /// and 106 fails. Alpha is set before any check, so it is filled in even when the result is
    /// false.
    /// </summary>
    protected sealed override bool TryMapIndex(int argb, out byte alpha)
    {
        alpha = (byte)(argb >> 24);
        byte r = (byte)(argb >> 16);
        if (r != red)
        {
            if (tolerance == 0)
            {
                return false;
            }
            if (r < redMin || r > redMax)
            {
                return false;
            }
        }
        byte g = (byte)(argb >> 8);
        if (g != green)
        {
            if (tolerance == 0)
            {
                return false;
            }
            if (g < greenMin || g > greenMax)
            {
                return false;
            }
        }
        byte b = (byte)argb;
        if (b != blue)
        {
            if (tolerance == 0)
            {
                return false;
            }
            if (b < blueMin || b > blueMax)
            {
                return false;
            }
        }
        return true;
    }
}
