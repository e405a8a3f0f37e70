using SelneNo.MagicWand;
using System;

/// <summary>
/// Color tolerance checks used by the magic wand.
/// </summary>
internal static class ColorMatcher
{
    /// <summary>
    /// Determines whether colors are nearest. Suitable only for related color spaces like RGB and RGB-A.
    /// </summary>
    /// <param name="a">The color a.</param>
    /// <param name="b">The color b.</param>
    /// <param name="threshold">The threshold.</param>
    /// <returns>
    ///   <c>true</c> if colors are nearest; otherwise, <c>false</c>.
    /// </returns>
    internal static bool IsRgbWithinTolerance(
        SelneNo.Color a,
        SelneNo.Color b,
        int threshold)
    {
        // Each channel must differ by strictly less than the threshold, so a threshold of 0 never
        // matches and 1 matches only identical RGB. Alpha is not compared.
        if (Math.Abs(a.R - b.R) < threshold && Math.Abs(a.G - b.G) < threshold && Math.Abs(a.B - b.B) < threshold) return true;
        return false;
    }

    internal static bool IsYuvWithinTolerance(
        SelneNo.MagicWand.ColorYUV a,
        SelneNo.MagicWand.ColorYUV b,
        int threshold)
    {
        if (Math.Abs(a.Y - b.Y) < threshold && Math.Abs(a.U - b.U) < threshold && Math.Abs(a.V - b.V) < threshold) return true;
        return false;
    }

    /// <summary>
    /// Luma may differ by up to twice the threshold. For example, threshold 10 accepts a Y
    /// difference of 19 but U and V differences of at most 9.
    /// </summary>
    internal static bool IsYuvWithinWideLumaTolerance(
        SelneNo.MagicWand.ColorYUV a,
        SelneNo.MagicWand.ColorYUV b,
        int threshold)
    {
        if (Math.Abs(a.Y - b.Y) < threshold * 2 && Math.Abs(a.U - b.U) < threshold && Math.Abs(a.V - b.V) < threshold) return true;
        return false;
    }
}
