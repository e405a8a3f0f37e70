/*
 * Builds a path made of the bounds rectangle plus one separate line segment. The line's endpoints
 * come from four adjust values scaled by bfma() horizontally and bfmb() vertically, or from fixed
 * fractions when fewer are given, and are mirrored about the centre when bfnk or bfnj is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


internal sealed class ShadowPathBuilder : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        float left, top, adjustY1, adjustX1, adjustY2, adjustX2, lineX1, lineY1, lineX2, lineY2;
        left = bounds.X;
        top = bounds.Y;
        var path = new GraphicsPath();
        float width = bounds.Width;
        float height = bounds.Height;
        adjustY1 = adjustX1 = adjustY2 = adjustX2 = 0f;
        if (ShapeSettings.bfno() != null)
        {
            // The values are read in the order Y1, X1, Y2, X2. For example, a stored 18750 gives
            // 18750 / 100000 = 0.1875 of bfmb(), the same as the default Y1 below.
            if (ShapeSettings.bfno().avsr.Count > 3)
            {
                // The adjust values mean 1/1000 %  
                adjustY1 = Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f * ShapeSettings.bfmb();
                adjustX1 = Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000f * ShapeSettings.bfma();
                adjustY2 = Convert.ToSingle(ShapeSettings.bfno().avsr[2]) / 100000f * ShapeSettings.bfmb();
                adjustX2 = Convert.ToSingle(ShapeSettings.bfno().avsr[3]) / 100000f * ShapeSettings.bfma();
            }
            else
            {
                // The defaults place X1 and X2 at negative fractions of bfma() and place Y2 past
                // bfmb() at 1.125 of it.
                adjustY1 = 0.1875f * ShapeSettings.bfmb();
                adjustX1 = -0.08333f * ShapeSettings.bfma();
                adjustY2 = 1.125f * ShapeSettings.bfmb();
                adjustX2 = -0.38333f * ShapeSettings.bfma();
            }
        }
        else
        {
            adjustY1 = 0.1875f * ShapeSettings.bfmb();
            adjustX1 = -0.08333f * ShapeSettings.bfma();
            adjustY2 = 1.125f * ShapeSettings.bfmb();
            adjustX2 = -0.38333f * ShapeSettings.bfma();
        }
        lineX1 = adjustX1;
        lineY1 = adjustY1;
        lineX2 = adjustX2;
        lineY2 = adjustY2;
        float offsetX = 0f, offsetY = 0f;
        // The centre comes from bfma() and bfmb(), not from the bounds. Mirroring maps each x to
        // 2·center.X − x; for example, bfma() 100 and X1 −8.333 give 108.333.
        var center = new PointF(ShapeSettings.bfma() / 2.0f, ShapeSettings.bfmb() / 2.0f);
        if (ShapeSettings.bfnk())
        {
            float dx1 = center.X - lineX1;
            float dx2 = center.X - lineX2;
            lineX1 = center.X + dx1;
            lineX2 = center.X + dx2;
        }

        if (ShapeSettings.bfnj())
        {
            float dy1 = center.Y - lineY1;
            float dy2 = center.Y - lineY2;
            lineY1 = center.Y + dy1;
            lineY2 = center.Y + dy2;
        }

        if (ShapeSettings.bfkc)
        {
            var rect = new RectangleF(left, top, width, height);
            path.AddRectangle(rect);
            // StartFigure begins a new figure, so the line is not joined to the rectangle's
            // outline.
            path.StartFigure();
            path.AddLine(left + lineX1, top + lineY1, left + lineX2, top + lineY2);
        }
        else
        {
            var rect = new RectangleF(left + offsetX, top + offsetY, width, height);
            path.AddRectangle(rect);
            path.StartFigure();
            path.AddLine(left + lineX1 + offsetX, top + lineY1 + offsetY, left + lineX2 + offsetX, top + lineY2 + offsetY);
        }

        return path;
    }
}
