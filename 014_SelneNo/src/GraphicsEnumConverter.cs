/*
 * Maps System.Drawing.Drawing2D fill, cap and join values to the renderer's enums, and classifies
 * text rendering modes. Alternate fill becomes even-odd and every other mode becomes non-zero.
 * Caps other than Square and Round become Butt. Joins other than Bevel and Round, MiterClipped
 * included, become Miter. FillStrokeText counts as both a fill mode and a stroke mode.
 */
using System.Drawing.Drawing2D;
using Aspose.Rendering.Garmenix;

internal static class GraphicsEnumConverter
{
    public static PathFillMode ToFillRule(FillMode mode)
    {
        if (mode == FillMode.Alternate)
        {
            return PathFillMode.EvenOdd;
        }

        return PathFillMode.NonZero;
    }

    public static LineCap2 ToLineCap(LineCap cap)
    {
        switch (cap)
        {
            case LineCap.Square:
                return LineCap2.Square;
            case LineCap.Round:
                return LineCap2.Round;
            default:
                return LineCap2.Butt;
        }
    }

    public static LineJoin2 ToLineJoin(LineJoin join)
    {
        switch (join)
        {
            case LineJoin.Bevel:
                return LineJoin2.Bevel;
            case LineJoin.Round:
                return LineJoin2.Round;
            default:
                return LineJoin2.Miter;
        }
    }

    public static bool IsFillTextMode(TextRenderingMode mode)
    {
        return mode == TextRenderingMode.FillText || mode == TextRenderingMode.FillStrokeText;
    }

    public static bool IsStrokeTextMode(TextRenderingMode mode)
    {
        return mode == TextRenderingMode.StrokeText || mode == TextRenderingMode.FillStrokeText;
    }
}
