/*
 * Builds a matrix that maps content into the same bounds rotated by 90 degrees. Also builds a
 * connector whose two colors swap when its end does not lie below its start.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RotatedPageTransform : LinkedShapeBuilder
{
    protected override TransformMatrix CreateBounds(RectangleF bounds)
    {
        TransformMatrix matrix = new TransformMatrix();
        // The steps run in this order: move the bounds origin to 0,0; rotate 90 degrees, which
        // puts x in -Height..0; shift right by Height; scale by Width/Height and Height/Width so
        // the box fills Width by Height again; then move back.
        matrix.Translate(-bounds.Location.X, -bounds.Location.Y, MatrixOrder.Append);
        matrix.Rotate(90f, MatrixOrder.Append);
        matrix.Translate(bounds.Height, 0f, MatrixOrder.Append);
        matrix.Scale(bounds.Width / bounds.Height, bounds.Height / bounds.Width, MatrixOrder.Append);
        matrix.Translate(bounds.Location.X, bounds.Location.Y, MatrixOrder.Append);
        return matrix;
    }

    protected override BoundedElement2 CreateConnector(PointF start, PointF end, ArgbColor3 firstColor, ArgbColor3 secondColor)
    {
        RectangleF rectangleF = RectangleF.FromLTRB(start.X, start.Y, end.X, end.Y);
        // FromLTRB with end above start gives a negative Height, and so does zero height. Either
        // case swaps the colors.
        ArgbColor3 first = ((rectangleF.Height > 0f) ? firstColor : secondColor);
        ArgbColor3 second = ((rectangleF.Height > 0f) ? secondColor : firstColor);
        return new BoundedElement2(FloatComparer.ToRectangle(rectangleF), first, second);
    }
}
