/*
 * Draws a box at the current position with the size of the shape's bounds. The fill and the
 * outline are each drawn only when their setting isn't empty. The outline adds a vertical line one
 * eighth in from the left and a horizontal line one eighth down from the top, and text is placed
 * to the right of the vertical line.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShadowBoxPainter : ShapeBase3
{
    internal override void Draw()
    {
        float x = this.currentX;
        float y = this.currentY;
        float width = ShapeSettings.GetBounds().Width;
        float height = ShapeSettings.GetBounds().Height;
        RectangleF rect = new RectangleF(x, y, width, height);
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddRectangle(rect);
        Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), graphicsPath);
        // State is saved before antialiasing is switched on and restored after the content is
        // drawn, so the smoothing setting ends with this shape.
        GraphicsState graphicsState = GraphicsCanvas.SaveState();
        GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetLine());
        if (!ShapeSettings.GetFill().IsEmpty())
        {
            GraphicsCanvas.FillRectangle(brush, rect);
        }

        if (!ShapeSettings.GetLine().IsEmpty())
        {
            GraphicsCanvas.DrawRectangle(pen, x, y, width, height);
            GraphicsCanvas.DrawLine(pen, x + width / 8f, y, x + width / 8f, y + height);
            GraphicsCanvas.DrawLine(pen, x, y + height / 8f, x + width, y + height / 8f);
        }

        DrawContent();
        GraphicsCanvas.RestoreState(graphicsState);
        pen?.Dispose();
        brush?.Dispose();
        graphicsPath.Dispose();
    }

    internal override void DrawText(RectangleF bounds)
    {
        bounds = GetTextBounds(bounds);
        base.DrawText(bounds);
    }

    /// <summary>
    /// Starts one eighth of the width in and keeps the remaining seven eighths at full height; for
    /// X 0 and width 80 this gives X 10 and width 70.
    /// </summary>
    private RectangleF GetTextBounds(RectangleF bounds)
    {
        float x = bounds.X + bounds.Width / 8f;
        float y = bounds.Y;
        return new RectangleF(x, y, 7f * bounds.Width / 8f, bounds.Height);
    }
}
