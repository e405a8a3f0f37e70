/*
 * Translates GDI+ fill, cap and join enums into the project's own style enums. It also tests
 * ShapeKind3 values, where Both counts as both primary and secondary.
 */
using System.Drawing.Drawing2D;

#nullable disable

internal static class GdiEnumMapper
{
    /// <summary>
    /// Only Alternate maps to EvenOdd; Winding and any other value become NonZero.
    /// </summary>
    public static FillRule2 ToFillRule(FillMode fillMode)
    {
        if (fillMode == FillMode.Alternate)
        {
            return FillRule2.EvenOdd;
        }

        return FillRule2.NonZero;
    }

    /// <summary>
    /// Flat, Triangle, the anchor caps and Custom all fall through to Butt.
    /// </summary>
    public static LineCapStyle ToCapStyle(LineCap lineCap)
    {
        if (lineCap == LineCap.Square)
        {
            return LineCapStyle.Square;
        }

        if (lineCap == LineCap.Round)
        {
            return LineCapStyle.Round;
        }

        return LineCapStyle.Butt;
    }

    /// <summary>
    /// MiterClipped, and any join other than Bevel or Round, becomes Miter.
    /// </summary>
    public static JoinStyle ToJoinStyle(LineJoin lineJoin)
    {
        if (lineJoin == LineJoin.Bevel)
        {
            return JoinStyle.Bevel;
        }

        if (lineJoin == LineJoin.Round)
        {
            return JoinStyle.Round;
        }

        return JoinStyle.Miter;
    }

    public static bool IsPrimaryKind(ShapeKind3 kind)
    {
        if (kind == ShapeKind3.Primary)
        {
            return true;
        }

        return kind == ShapeKind3.Both;
    }

    public static bool IsSecondaryKind(ShapeKind3 kind)
    {
        if (kind == ShapeKind3.Secondary)
        {
            return true;
        }

        return kind == ShapeKind3.Both;
    }
}
