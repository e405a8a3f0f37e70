/*
 * Converts between SelneNo and System.Drawing point types.
 */
using Point = SelneNo.Point;
using PointF = SelneNo.PointF;

static class PointSequenceHelper
{
    public static System.Drawing.PointF ToDrawingPointF(Point point)
    {
        return new System.Drawing.PointF(point.X, point.Y);
    }

    public static PointF[] PrependPoint(Point[] points, PointF first)
    {
        // One slot more than the input: first goes at index 0 and each point shifts up one, so
        // three points give four.
        var result = new PointF[points.Length + 1];
        result[0] = first;
        for (int index = 0; index < points.Length; index++)
        {
            result[index + 1] = new PointF(points[index].X, points[index].Y);
        }

        return result;
    }
}
