/*
 * Stores a segment between two points, with its length computed once and, for each end, the sides
 * of a given rectangle that the point lies on. A side is recorded when the point's matching
 * coordinate and that edge pass MathUtil.adye. A corner point therefore gets two sides, and a
 * point on no edge gets an empty list.
 */
using System.Drawing;
using System.Collections.Generic;

using ZenbeMex.Drawing;

/// <summary>
/// Represents a line segment and the sides of the bounds its ends lie on.
/// </summary>
internal sealed class LineSegment2
{
    private readonly PointF pt1;
    private readonly PointF pt2;
    private readonly float length;
    private readonly IEnumerable<Direction2> startSides;
    private readonly IEnumerable<Direction2> endSides;

    public LineSegment2(PointF pt1, PointF pt2, RectangleF shapeBounds1, RectangleF shapeBounds2)
    {
        this.pt1 = pt1;
        this.pt2 = pt2;

        length = GeometryHelper2.PointDistance(this.pt1, this.pt2);

        startSides = GetSides(pt1, shapeBounds1);
        endSides = GetSides(pt2, shapeBounds2);
    }

    private static IEnumerable<Direction2> GetSides(PointF point, RectangleF shapeBounds)
    {
        List<Direction2> flightPositions = new List<Direction2>();
        if (MathUtil.adye(point.Y, shapeBounds.Top))
            flightPositions.Add(Direction2.Top);
        if (MathUtil.adye(point.Y, shapeBounds.Bottom))
            flightPositions.Add(Direction2.Bottom);
        if (MathUtil.adye(point.X, shapeBounds.Left))
            flightPositions.Add(Direction2.Left);
        if (MathUtil.adye(point.X, shapeBounds.Right))
            flightPositions.Add(Direction2.Right);
        return flightPositions;
    }

    public PointF Start()
    {
        return pt1;
    }
    public PointF End()
    {
        return pt2;
    }
    public float Length()
    {
        return length;
    }
    /// <summary>
    /// Direction from Start to End in radians, in the range -π to π; for example, (0,0) to (1,1)
    /// gives π/4.
    /// </summary>
    public double Angle()
    {
        return System.Math.Atan2(End().Y - Start().Y, End().X - Start().X);
    }
    public IEnumerable<Direction2> StartSides()
    {
        return startSides;
    }
    public IEnumerable<Direction2> EndSides()
    {
        return endSides;
    }
}
