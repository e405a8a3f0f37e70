/// <summary>
/// Paints a rectangle at the shape's left/top position, sized from the render context's bounds. It
/// fills the rectangle, and when a line style is set it outlines it and adds a vertical and a
/// horizontal divider one eighth of the way across and down. ApplyBounds trims the left eighth off
/// incoming bounds before passing them to the base, so the content sits right of the vertical
/// divider.
/// </summary>
internal sealed class EdgePainter : ShapeBase2
{
    internal override void Paint()
    {
        float x = this.left;
        float y = this.top;
        float width, height;
        OutlinePen pen;
        System.Drawing.Drawing2D.GraphicsPath path;
        System.Drawing.RectangleF bounds = RenderContext.GetBounds();
        width = bounds.Width;
        bounds = RenderContext.GetBounds();
        height = bounds.Height;
        System.Drawing.RectangleF rect = new System.Drawing.RectangleF(x, y, width, height);
        path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddRectangle(rect);
        System.Drawing.Brush brush = CanvasPainter.CreateFillBrush(RenderContext.GetFill(), path);
        // The canvas state is saved before anti-aliasing is turned on, so Restore can undo it
        // after the base content has painted.
        System.Drawing.Drawing2D.GraphicsState state = Canvas3.Save();
        Canvas3.SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
        pen = CanvasPainter.CreateOutlinePen(RenderContext.GetLine());
        if (!RenderContext.GetFill().IsEmpty())
        {
            Canvas3.FillRectangle(brush, rect);
        }

        if (!RenderContext.GetLine().IsEmpty())
        {
            Canvas3.DrawRectangle(pen, x, y, width, height);
            Canvas3.DrawLine(pen, x + width / 8f, y, x + width / 8f, y + height);
            Canvas3.DrawLine(pen, x, y + height / 8f, x + width, y + height / 8f);
        }

        base.PaintContent();
        Canvas3.Restore(state);
        if (brush != null)
        {
            brush.Dispose();
        }
        path.Dispose();
        pen.Dispose();
    }

    internal override void ApplyBounds(System.Drawing.RectangleF bounds)
    {
        bounds = this.AdjustBounds(bounds);
        base.ApplyBounds(bounds);
    }

    private System.Drawing.RectangleF AdjustBounds(System.Drawing.RectangleF bounds)
    {
        // For example, bounds at X 0 with width 80 give X 10 and width 70. Y and height are kept
        // unchanged.
        float x = bounds.X + bounds.Width / 8f;
        float y = bounds.Y;
        return new System.Drawing.RectangleF(x, y, 7f * bounds.Width / 8f, bounds.Height);
    }
}
