/*
 * Static helpers that copy coordinates between System.Drawing points and rectangles and the
 * PointValue, BoundingBox and BoundsValue types, one value at a time with no scaling.
 */
using System.Drawing;

internal static class GeometryConverter
{
    public static PointValue[] ToPointValues(PointF[] points)
    {
        PointValue[] values = new PointValue[points.Length];
        for (int counter = 0; counter < points.Length; counter++)
        {
            values[counter].X = points[counter].X;
            values[counter].Y = points[counter].Y;
        }
        return values;
    }

    public static PointValue ToPointValue(PointF point)
    {
        return new PointValue(point.X, point.Y);
    }

    public static PointValue ToPointValueFromInt(Point point)
    {
        return new PointValue(point.X, point.Y);
    }

    public static PointF ToPointF(PointValue point)
    {
        return new PointF(point.X, point.Y);
    }

    public static BoundingBox ToRectValue(RectangleF rect)
    {
        // BoundingBox is built from the four edges rather than from origin and size, so a
        // RectangleF at (2, 3) sized 4 by 5 becomes edges 2, 3, 6, 8.
        return new BoundingBox(rect.Left, rect.Top, rect.Right, rect.Bottom);
    }

    public static RectangleF ToRectangleF(BoundsValue bounds)
    {
        // Converts back from edges to origin and size, taking X, Y, GetWidth and GetHeight and
        // narrowing each to float.
        return new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.GetWidth(), (float)bounds.GetHeight());
    }
}
