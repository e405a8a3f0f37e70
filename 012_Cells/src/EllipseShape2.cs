/*
 * Gives a shape an elliptical outline that fills its bounds, and draws the shape's content inside
 * the smaller rectangle returned by ItemPainter.InsetForEllipse.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class EllipseShape2 : ShapeBase2
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        GraphicsPath path = new GraphicsPath();
        path.AddEllipse(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        return path;
    }

    internal override void DrawContent(RectangleF bounds)
    {
        bounds = ItemPainter.InsetForEllipse(bounds);
        base.DrawContent(bounds);
    }
}
