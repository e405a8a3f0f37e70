/*
 * Draws a cylinder at the current position, sized from the bounds in its settings, onto a shared
 * canvas. It also supplies a text band and a set of points for that shape. Draw saves the canvas
 * state and fills, then strokes, a body made of two ellipses each a third of the height. It then
 * draws the base content, restores the state and disposes its drawing objects.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

internal sealed class CylinderGlyph : ShapeBase3
{
    internal override void Draw()
    {
        float _x = (float)currentX;
        float _y = (float)currentY;
        float _w;
        float _h;

        RectangleF _r = ShapeSettings.GetBounds();
        _w = _r.Width;
        _r = ShapeSettings.GetBounds();
        _h = _r.Height;

        GraphicsState state = GraphicsCanvas.Save();
        GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);

        RectangleF _rt = new RectangleF(_x, _y, _w, _h);
        GraphicsPath path0 = new GraphicsPath();
        path0.AddRectangle(_rt);
        // The brush is built against the full bounding rectangle rather than the cylinder path, so
        // both fill calls share one brush over the same area.
        Brush _brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), path0);

        OutlinePen _pen = BrushTransforms.CreatePen(ShapeSettings.GetBorder());

        GraphicsPath path;

        if (ShapeSettings.GetFill().IsNone() == false)
        {
            // Fills the top ellipse; the path below only adds the lower half of that ellipse.
            using (GraphicsPath cap = new GraphicsPath())
            {
                cap.AddEllipse(_x, _y, _w, _h / 3);
                GraphicsCanvas.FillPath(_brush, cap);
            }

            path = new GraphicsPath();
            // The top ellipse spans y to y+h/3 and the bottom one spans y+2h/3 to y+h, so the
            // sides run between their centers; for h = 90 the sides span y+15 to y+75.
            path.AddArc(_x, _y, _w, _h / 3, 0, 180);
            path.AddLine(_x, _y + _h / 6, _x, _y + 5 * _h / 6);
            // A negative sweep starting at 180 degrees walks the lower half of the bottom ellipse
            // from left to right, keeping the figure continuous.
            path.AddArc(_x, _y + 2 * _h / 3, _w, _h / 3, 180, -180);
            path.AddLine(_x + _w, _y + 5 * _h / 6, _x + _w, _y + _h / 6);
            path.CloseFigure();

            GraphicsCanvas.FillPath(_brush, path);
            path.Dispose();
        }

        if (ShapeSettings.GetBorder().IsNone() == false)
        {
            // Outline traces the upper half of the top ellipse, matching the fill above, then
            // the body edges.
            GraphicsCanvas.DrawArc(_pen, _x, _y, _w, _h / 3, 180, 180);

            GraphicsCanvas.DrawArc(_pen, _x, _y, _w, _h / 3, 0, 180);
            GraphicsCanvas.DrawLine(_pen, _x, _y + _h / 6, _x, _y + 5 * _h / 6);
            GraphicsCanvas.DrawArc(_pen, _x, _y + 2 * _h / 3, _w, _h / 3, 180, -180);
            GraphicsCanvas.DrawLine(_pen, _x + _w, _y + 5 * _h / 6, _x + _w, _y + _h / 6);
        }


        base.DrawContent();

        GraphicsCanvas.Restore(state);

        _brush.Dispose();
        path0.Dispose();
        _pen.Dispose();
    }

    internal override void DrawText(RectangleF _Rect)
    {
        _Rect = GetTextBounds(_Rect);
        base.DrawText(_Rect);
    }

    private RectangleF GetTextBounds(RectangleF r)
    {
        float x = r.X;
        // The text band starts a third of the way down and is half the height tall; for a height
        // of 60 it covers 20 to 50, below the top cap.
        float y = r.Y + 2.0f * r.Height / 6.0f;
        return new RectangleF(x, y, r.Width, r.Height * 3.0f / 6.0f);
    }

    internal static PointF[] ComputeArrowPoints(RectangleF r, CopyableItem shape)
    {
        float l, t, r2, b;
        float cx, cy;
        float w;
        float h;
        float hfloatDis;

        l = r.X;
        t = r.Y;
        r2 = r.X + r.Width;
        b = r.Y + r.Height;
        cx = l + r.Width / 2.0f;
        cy = t + r.Height / 2.0f;
        w = r.Width;
        h = r.Height;
        hfloatDis = h / 3.0f;

        if (shape != null)
        {
            if (shape.GetOrCreateItems().Count > 0)
            {
                // The first point's offset defaults to a third of the height; when the shape has
                // items, the first item's adjust value scales the smaller side, so w=100, h=60,
                // adjust 0.25 gives 15.
                hfloatDis = (float)(Math.Min(w, h) * shape.GetOrCreateItems()[0].GetAdjustValue());
            }
        }

        return new PointF[] { 
            new PointF(cx, t + hfloatDis), 
            new PointF(cx, t), 
            new PointF(l, cy), 
            new PointF(cx, b),
            new PointF(r2, cy) };
    }
}
