/*
 * Converts both sides of a size from points to pixels and rounds each with Math.Round's default
 * round-half-to-even rule, so a pixel value of 2.5 becomes 2.
 */
using System;
using System.Drawing;

internal static class SizeRounding
{
    public static SizeF RoundSize(SizeF size)
    {
        return new SizeF(RoundLength(size.Width), RoundLength(size.Height));
    }

    private static float RoundLength(float value)
    {
        return (float)Math.Round(UnitConverter2.PointsToPixels(value));
    }
}
