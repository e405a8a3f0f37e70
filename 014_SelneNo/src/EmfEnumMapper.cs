/*
 * Maps EMF polygon fill modes and region combine modes onto their System.Drawing.Drawing2D
 * equivalents.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf.Emf.Consts;

internal static class EmfEnumMapper
{
    public static FillMode ToFillMode(EmfPolygonFillMode mode)
    {
        if (mode == EmfPolygonFillMode.ALTERNATE)
            return FillMode.Alternate;

        if (mode == EmfPolygonFillMode.WINDING)
            return FillMode.Winding;

        // Any fill mode other than the two named ones falls back to Alternate rather than
        // throwing.
        return FillMode.Alternate;
    }

    public static CombineMode ToCombineMode(EmfRegionMode mode)
    {
        switch (mode)
        {
            case EmfRegionMode.RGN_AND:
                return CombineMode.Intersect;
            case EmfRegionMode.RGN_OR:
                return CombineMode.Union;
            case EmfRegionMode.RGN_XOR:
                return CombineMode.Xor;
            case EmfRegionMode.RGN_DIFF:
                return CombineMode.Exclude;
            case EmfRegionMode.RGN_COPY:
                return CombineMode.Replace;
            // Unlike the fill-mode mapping, an unrecognised region mode throws
            // NotSupportedException.
            default:
                throw new NotSupportedException();
        }
    }
}
