/*
 * Builds a tab outline with half-ellipse ends joined by straight top and bottom edges. Its text is
 * narrowed to the area between those rounded ends.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArcTabShape : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;
        GraphicsPath path = new GraphicsPath();
        // Each end is half of an ellipse 0.3 of the width wide. The right half sweeps from the top
        // and the left half from the bottom. The straight lines run between the ellipse centres at
        // 0.15 and 0.85 of the width, so the figure closes.
        path.AddArc(x + (0.7f * width), y, 0.3f * width, height, 270f, 180f);
        path.AddLine(x + (0.85f * width), y + height, x + (0.15f * width), y + height);
        path.AddArc(x, y, 0.3f * width, height, 90f, 180f);
        path.AddLine(x + (0.15f * width), y, x + (0.85f * width), y);
        return path;
    }

    internal override void DrawText(RectangleF bounds)
    {
        bounds = GetTextBounds(bounds);
        base.DrawText(bounds);
    }

    private RectangleF GetTextBounds(RectangleF bounds)
    {
        float x;
        float y;
        float left;
        float top;
        // The inset that fits text inside the left end's ellipse is applied to both sides, so text
        // keeps clear of each rounded end.
        RectangleF inner = ItemPainter2.ShrinkToEllipse(new RectangleF(bounds.X, bounds.Y, bounds.Width * 0.3f, bounds.Height));
        x = inner.X - bounds.X;
        y = inner.Y - bounds.Y;
        left = inner.X;
        top = inner.Y;
        return new RectangleF(left, top, bounds.Width - (2f * x), bounds.Height - (2f * y));
    }
}
