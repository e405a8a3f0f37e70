/*
 * Maps internal fill and cap enums to native ones. EvenOdd maps to Alternate and NonZero to
 * Winding, and any other fill kind falls back to Alternate. The four named caps map one to one and
 * Unspecified maps to Default; any other cap value throws NotSupportedException.
 */
using System;

internal static class NativeEnumMapper
{
    public static PolygonFillMode ToFillRule(OptionKind2 kind)
    {
        switch (kind)
        {
            case OptionKind2.EvenOdd:
                return PolygonFillMode.Alternate;
            case OptionKind2.NonZero:
                return PolygonFillMode.Winding;
            default:
                return PolygonFillMode.Alternate;
        }
    }

    public static Brushes ToCapStyle(ClipHandle cap)
    {
        switch (cap)
        {
            case ClipHandle.Flat:
                return Brushes.Flat;
            case ClipHandle.Round:
                return Brushes.Round;
            case ClipHandle.Square:
                return Brushes.Square;
            case ClipHandle.Triangle:
                return Brushes.Triangle;
            case ClipHandle.Unspecified:
                return Brushes.Default;
            default:
                throw new NotSupportedException();
        }
    }
}
