/*
 * Paints a rectangular box in three steps: an optional fill, then an outline plus a horizontal and
 * a vertical segment through the centre, then the shape content. The graphics state is captured
 * with GraphicsCanvas.lpx first and passed back to GraphicsCanvas.lpn at the end. Text is placed
 * in bounds shrunk by ItemPainter2.ShrinkToEllipse.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BoxPainter : ShapeBase3
{
    internal override void Draw()
    {
        GraphicsState state = GraphicsCanvas.lpx();
        GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
        RectangleF bounds = new RectangleF(originX, originY, ShapeSettings.bfma(), ShapeSettings.bfmb());
        if (!ShapeSettings.bfmj().xgr())
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(bounds);
            Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path);
            GraphicsCanvas.lpn(brush, bounds);
            // The brush and path are created on every call, so they are disposed right after the
            // fill.
            brush.Dispose();
            path.Dispose();
        }
        if (!ShapeSettings.bfmk().bcjx())
        {
            // These are the midpoints of the four sides. For bounds (0, 0, 100, 50) they are (0,
            // 25), (50, 0), (100, 25) and (50, 50), so the two segments are the centre lines.
            PointF[] points = new PointF[4];
            points[0] = new PointF(bounds.X, bounds.Y + bounds.Height / 2f);
            points[1] = new PointF(bounds.X + bounds.Width / 2f, bounds.Y);
            points[2] = new PointF(bounds.Right, bounds.Y + bounds.Height / 2f);
            points[3] = new PointF(bounds.X + bounds.Width / 2f, bounds.Bottom);
            GraphicsCanvas.lpn(pen, bounds);
            GraphicsCanvas.lpn(pen, points[0], points[2]);
            GraphicsCanvas.lpn(pen, points[1], points[3]);
        }
        base.DrawContent();
        GraphicsCanvas.lpn(state);
    }

    internal override void DrawText(RectangleF bounds)
    {
        bounds = ItemPainter2.ShrinkToEllipse(bounds);
        base.DrawText(bounds);
    }
}
