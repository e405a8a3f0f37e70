/*
 * Draws a marker as an ellipse with an X through it. It fills the ellipse only when the fill
 * format is not none, and outlines it and draws the X only when the line format is not none. It
 * then draws the shape's content and restores the graphics state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RadialMarkerShape : ShapeBase3
{
    internal override void Draw()
    {
        float width;
        float height;
        float x;
        float y;
        OutlinePen pen;
        GraphicsPath path;
        GraphicsState state = GraphicsCanvas.SaveState();
        GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        // The ellipse is placed at the current drawing position; only its size comes from the
        // settings' bounds.
        x = currentX;
        y = currentY;
        RectangleF bounds = ShapeSettings.GetBounds();
        width = bounds.Width;
        bounds = ShapeSettings.GetBounds();
        height = bounds.Height;
        RectangleF rect = new RectangleF(x, y, width, height);
        pen = BrushTransforms.CreatePen(ShapeSettings.GetLineFormat());
        path = new GraphicsPath();
        path.AddRectangle(rect);
        Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFillFormat(), path);
        if (!ShapeSettings.GetFillFormat().IsNone())
        {
            GraphicsCanvas.FillEllipse(brush, rect);
        }
        if (!ShapeSettings.GetLineFormat().IsNone())
        {
            GraphicsCanvas.DrawEllipse(pen, x, y, width, height);
            // Each diagonal joins opposite points on the ellipse, 45° to 225° and then 135° to
            // 315°. The y offset is subtracted because screen y grows downward. For a 20 by 10
            // ellipse at the origin, this first line runs from about (17.07, 1.46) to (2.93,
            // 8.54).
            GraphicsCanvas.DrawLine(pen, x + width / 2f + (float)(width / 2f * Math.Cos(AngleMath2.ToRadians(45d))), y + height / 2f - (float)(height / 2f * Math.Sin(AngleMath2.ToRadians(45d))), x + width / 2f + (float)(width / 2f * Math.Cos(AngleMath2.ToRadians(225d))), y + height / 2f - (float)(height / 2f * Math.Sin(AngleMath2.ToRadians(225d))));
            GraphicsCanvas.DrawLine(pen, x + width / 2f + (float)(width / 2f * Math.Cos(AngleMath2.ToRadians(135d))), y + height / 2f - (float)(height / 2f * Math.Sin(AngleMath2.ToRadians(135d))), x + width / 2f + (float)(width / 2f * Math.Cos(AngleMath2.ToRadians(315d))), y + height / 2f - (float)(height / 2f * Math.Sin(AngleMath2.ToRadians(315d))));
        }
        brush.Dispose();
        path.Dispose();
        pen?.Dispose();
        // Content is drawn before RestoreState, so it is still drawn with antialiasing.
        base.DrawContent();
        GraphicsCanvas.RestoreState(state);
    }

    internal override void DrawText(RectangleF bounds)
    {
        bounds = ItemPainter2.ShrinkToEllipse(bounds);
        base.DrawText(bounds);
    }
}
