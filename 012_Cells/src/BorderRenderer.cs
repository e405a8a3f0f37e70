/*
 * Draws a shape whose fill is a rectangle with rounded corners and whose outline strokes only its
 * two rounded sides, then draws the shape's content on top. The fill pass and the outline pass
 * each build their own path from the same bounds and corner radius. The radius comes from the
 * first adjustment value when there is one, and otherwise is a fixed share of the height. Canvas
 * state is saved first and restored last, so the anti-aliasing set here does not leak to later
 * drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BorderRenderer : ShapeBase3
{
    internal override void Draw()
    {
        // The saved state is restored only after DrawContent, so the smoothing mode set on the
        // next line also applies to the content.
        GraphicsState state = GraphicsCanvas.Save();
        GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetLine());

        if (!ShapeSettings.GetFill().IsNone())
        {
            RectangleF bounds = ShapeSettings.GetBounds();
            GraphicsPath fillPath = new GraphicsPath();
            PointF[] points = new PointF[4];
            float radius;
            // The radius is the first adjustment value times the height over 100000: height 80
            // with value 25000 gives 20. With no adjustment values it is 0.24 of the height, so
            // height 80 gives 19.2.
            if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 0)
            {
                radius = bounds.Height * Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f;
            }
            else
            {
                radius = bounds.Height * 0.24f;
            }

            // With no positive radius the path is just the left and right edges. StartFigure keeps
            // these as two separate figures, so they enclose no area to fill.
            if (radius <= 0f)
            {
                points[0] = new PointF(currentX, currentY);
                points[1] = new PointF(currentX, bounds.Height + currentY);
                points[2] = new PointF(bounds.Width + currentX, currentY);
                points[3] = new PointF(bounds.Width + currentX, bounds.Height + currentY);
                fillPath.AddLine(points[0], points[1]);
                fillPath.StartFigure();
                fillPath.AddLine(points[2], points[3]);
            }
            else
            {
                float diameter = radius * 2f;
                // One diameter-sized square is moved from corner to corner: top-right (270 to 360
                // degrees), bottom-right, bottom-left, then top-left. AddArc joins each arc to the
                // one before with a straight line, which gives the right, bottom and left edges,
                // and CloseFigure adds the top edge.
                RectangleF arc = new RectangleF(new PointF(currentX, currentY), new SizeF(diameter, diameter));
                arc.X = bounds.Width - diameter + currentX;
                fillPath.AddArc(arc, 270f, 90f);
                arc.Y = bounds.Height - diameter + currentY;
                fillPath.AddArc(arc, 0f, 90f);
                arc.X = currentX;
                fillPath.AddArc(arc, 90f, 90f);
                arc.Y = currentY;
                fillPath.AddArc(arc, 180f, 90f);
                fillPath.CloseFigure();
            }
            Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), fillPath);
            GraphicsCanvas.FillPath(brush, fillPath);
            brush.Dispose();
            fillPath.Dispose();
        }

        if (!ShapeSettings.GetLine().IsNone())
        {
            RectangleF bounds = ShapeSettings.GetBounds();
            GraphicsPath linePath = new GraphicsPath();
            PointF[] points = new PointF[4];
            float radius;
            if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 0)
            {
                radius = bounds.Height * Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f;
            }
            else
            {
                radius = bounds.Height * 0.24f;
            }

            if (radius <= 0f)
            {
                points[0] = new PointF(currentX, currentY);
                points[1] = new PointF(currentX, bounds.Height + currentY);
                points[2] = new PointF(bounds.Width + currentX, currentY);
                points[3] = new PointF(bounds.Width + currentX, bounds.Height + currentY);
                linePath.AddLine(points[0], points[1]);
                linePath.StartFigure();
                linePath.AddLine(points[2], points[3]);
            }
            else
            {
                float diameter = radius * 2f;
                RectangleF arc = new RectangleF(new PointF(currentX, currentY), new SizeF(diameter, diameter));
                arc.X = bounds.Width - diameter + currentX;
                linePath.AddArc(arc, 270f, 90f);
                arc.Y = bounds.Height - diameter + currentY;
                linePath.AddArc(arc, 0f, 90f);
                // Unlike the fill, StartFigure is called between the two right arcs and the two
                // left arcs, so the bottom and top edges are never stroked. Only the right side
                // and the left side, each rounded at both ends, are drawn.
                linePath.StartFigure();
                arc.X = currentX;
                linePath.AddArc(arc, 90f, 90f);
                arc.Y = currentY;
                linePath.AddArc(arc, 180f, 90f);
                linePath.StartFigure();
            }
            GraphicsCanvas.DrawPath(pen, linePath);
            linePath.Dispose();
        }

        // Content is drawn after the fill and outline so it appears on top of them, and before
        // Restore so it still uses anti-aliasing.
        base.DrawContent();
        GraphicsCanvas.Restore(state);
    }
}
