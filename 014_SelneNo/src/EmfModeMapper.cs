/*
 * Translates EMF polygon fill modes and region combine modes into their System.Drawing.Drawing2D
 * counterparts.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using System;
using System.Drawing.Drawing2D;

internal static class EmfModeMapper
{
    public static FillMode MapFillMode(EmfPolygonFillMode fillMode)
    {
        switch (fillMode)
        {
            case EmfPolygonFillMode.ALTERNATE:
                return FillMode.Alternate;

            case EmfPolygonFillMode.WINDING:
                return FillMode.Winding;
        }
        // Unrecognized fill modes fall back to Alternate instead of failing.
        return FillMode.Alternate;
    }

    public static CombineMode MapCombineMode(EmfRegionMode regionMode)
    {
        switch (regionMode)
        {
            case EmfRegionMode.RGN_AND:
                return CombineMode.Intersect;

            case EmfRegionMode.RGN_OR:
                return CombineMode.Union;

            case EmfRegionMode.RGN_XOR:
                return CombineMode.Xor;

            case EmfRegionMode.RGN_DIFF:
                return CombineMode.Exclude;

            // RGN_COPY takes the new region as it is, which is what Replace does.
            case EmfRegionMode.RGN_COPY:
                return CombineMode.Replace;
        }
        // Unlike fill modes, an unrecognized region mode has no fallback and throws
        // NotSupportedException.
        throw new NotSupportedException();
    }
}
