/*
 * Builds a matrix that turns a rectangle a quarter turn while it keeps its own bounds, and picks
 * gradient end colours from the sign of a rectangle's height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Turns a rectangle by a quarter turn within its own bounds.
/// </summary>
internal sealed class RectangleTransform : ConnectorBuilder
{
    public RectangleTransform()
    {
    }

    protected override TransformMatrix GetBounds(RectangleF pageRect)
    {
        var mtx = new TransformMatrix();
        // The steps are appended in order. The corner moves to the origin, the rectangle rotates
        // 90 degrees, it shifts right by the height, it is scaled back to size, and then it moves
        // back. For a 200×100 rectangle, the rotated 100×200 box is scaled by 2 and 0.5, which
        // gives 200×100 again.
        mtx.Translate(- pageRect.Location.X, - pageRect.Location.Y, MatrixOrder.Append);
        mtx.Rotate(90f, MatrixOrder.Append);
        mtx.Translate(pageRect.Height, 0f, MatrixOrder.Append);
        mtx.Scale(pageRect.Width / pageRect.Height, pageRect.Height / pageRect.Width, MatrixOrder.Append);
        mtx.Translate(pageRect.Location.X, pageRect.Location.Y, MatrixOrder.Append);

        return mtx;
    }

    protected override GradientSource GetConnector(PointF point1, PointF point2, ColorValue2 color1, ColorValue2 color2)
    {
        var rect = RectangleF.FromLTRB(point1.X, point1.Y, point2.X, point2.Y);
        // When the height is zero or negative, color2 becomes the origin colour and color1 the
        // other.
        ColorValue2 orig = (rect.Height > 0f) ? color1 : color2;
        ColorValue2 angl = (rect.Height > 0f) ? color2 : color1;

        return new GradientSource(MathUtil.Normalize(rect), orig, angl);
    }
}
