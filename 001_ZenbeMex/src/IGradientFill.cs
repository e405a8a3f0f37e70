/*
 * Declares a gradient fill that can copy itself and build a FillResult for a RectangleF and a
 * bounds source. It also sets line style and paint, reports whether it has stops and its style,
 * and picks a GradientVariant from a list of GradientStop values.
 */
using System.Collections.Generic;

internal interface IGradientFill
{
    IGradientFill Copy();
    FillResult CreateFill(System.Drawing.RectangleF bounds, IBoundsSource source, bool flag);
    void SetLineStyle(AttributeWriter2 writer, bool flag);
    void SetPaint(IBoundsSource source);
    ZenbeMex.Drawing.GradientVariant ResolveVariant(IList<GradientStop> stops);
    bool HasStops();
    ZenbeMex.Drawing.GradientStyle GetStyle();
}
