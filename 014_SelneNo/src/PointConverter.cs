using SelneNo;

internal static class PointConverter
{
    /// <summary>
    /// Convert Point to PointF.
    /// </summary>
    /// <param name="point">input point.</param>
    /// <returns>converted to PointF point.</returns>
    public static System.Drawing.PointF ToPointF(Point point)
    {
        return new System.Drawing.PointF(point.X, point.Y);
    }

    /// <summary>
    /// Converts point array to pointf array adding new point into beginning of points array.
    /// </summary>
    /// <param name="originalPoints">The original points.</param>
    /// <param name="point">Custom point.</param>
    /// <returns>Array of points.</returns>
    public static PointF[] PrependPoint(Point[] originalPoints, PointF point)
    {
        var points = new PointF[originalPoints.Length + 1];
        points[0] = point;

        for (var i = 0; i < originalPoints.Length; i++)
        {
            points[i + 1] = new PointF(originalPoints[i].X, originalPoints[i].Y);
        }

        return points;
    }
}
