/*
 * Wraps a point array as a path segment that counts as degenerate when the array is null or has
 * fewer than three points.
 */
using System.Drawing;

internal sealed class PointPath3 : IPathSegment
{
    private PointF[] points;

    public PointPath3(PointF[] value)
    {
        SetPoints(value);
    }

    internal PointF[] GetPoints()
    {
        return points;
    }

    internal void SetPoints(PointF[] value)
    {
        points = value;
    }

    internal override bool IsDegenerate()
    {
        if (GetPoints() == null)
        {
            return true;
        }
        return GetPoints().Length < 3;
    }
}
