/*
 * Checks whether two colours are close by requiring each channel's absolute difference to be
 * strictly below i, in RGB or YUV, with one YUV variant doubling the allowance for Y.
 */
using System;
using SelneNo;
using SelneNo.MagicWand;

static class ColorMatcher
{
    internal static bool IsWithinTolerance(Color first, Color second, int i)
    {
        // Because the test is strict, i of 1 passes only identical channels, and i of 0 or less
        // never passes.
        return Math.Abs(first.R - second.R) < i && Math.Abs(first.G - second.G) < i && Math.Abs(first.B - second.B) < i;
    }

    internal static bool IsYuvWithinTolerance(ColorYUV a, ColorYUV b, int i)
    {
        return Math.Abs(a.Y - b.Y) < i && Math.Abs(a.U - b.U) < i && Math.Abs(a.V - b.V) < i;
    }

    internal static bool IsYuvWithinWeightedYTolerance(ColorYUV a, ColorYUV b, int i)
    {
        return Math.Abs(a.Y - b.Y) < (i * 2) && Math.Abs(a.U - b.U) < i && Math.Abs(a.V - b.V) < i;
    }
}
