/*
 * Converts between integer Point and floating PointF, singly, as flat arrays and as jagged arrays,
 * always keeping the length and order of the elements. Going from float to int rounds each
 * coordinate with Math.Round, whose default mode sends halves to the even neighbour. So 2.5
 * becomes 2, 3.5 becomes 4 and -1.5 becomes -2. Going from int to float copies the coordinates as
 * they are.
 */
using ZenviNor;

internal static class PointConverter2
{
    public static Point ToPoint(PointF point)
    {
        return new Point((int)System.Math.Round(point.X), (int)System.Math.Round(point.Y));
    }

    /// <summary>
    /// The index i runs beside the foreach so that each output slot matches its input position.
    /// </summary>
    public static Point[] ToPoint(PointF[] points)
    {
        var convertedPoints = new Point[points.Length];
        int i = 0;
        foreach (var point in points)
        {
            convertedPoints[i++] = new Point((int)System.Math.Round(point.X), (int)System.Math.Round(point.Y));
        }
        return convertedPoints;
    }
    public static PointF ToPointF(Point point)
    {
        return new PointF(point.X, point.Y);
    }
    public static PointF[] ToPointF(Point[] points)
    {
        var convertedPoints = new PointF[points.Length];
        int i = 0;
        foreach (var point in points)
        {
            convertedPoints[i++] = new PointF(point.X, point.Y);
        }
        return convertedPoints;
    }
    /// <summary>
    /// Each inner array goes through the flat overload, so rows of different lengths keep their own
    /// lengths.
    /// </summary>
    public static PointF[][] ToPointF(Point[][] points)
    {
        var convertedPoints = new PointF[points.Length][];
        int i = 0;
        foreach (var point in points)
        {
            convertedPoints[i++] = ToPointF(point);
        }
        return convertedPoints;
    }
}
