/*
 * Converts between the library's Rectangle and RectangleF types and System.Drawing rectangles.
 * ToRectangle truncates coordinates toward zero. TransformRectangle maps only the top-left and
 * bottom-right corners through the matrix and spans the result between those two points.
 */
using SelneNo;

internal static class RectangleConversions
{
    public static Rectangle ToRectangle(RectangleF rectangle)
    {
        return Rectangle.FromLeftTopRightBottom((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Right, (int)rectangle.Bottom);
    }

    public static System.Drawing.RectangleF TransformRectangle(Rectangle rectangle, TransformMatrix matrix)
    {
        var pts = new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(rectangle.X, rectangle.Y), new System.Drawing.PointF(rectangle.Right, rectangle.Bottom)
        };

        matrix.TransformPoints(pts);
        return System.Drawing.RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
    }

    public static Rectangle FromDrawingRectangle(System.Drawing.Rectangle rectangle)
    {
        return new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
    }
}
