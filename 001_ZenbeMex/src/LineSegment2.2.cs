/*
 * Models a bounded segment between two stored points on top of LineSegment3's line operations. The
 * length is computed lazily. Containment adds range and direction checks to the on-line test. Each
 * Intersect overload accepts a line intersection only if the point lies on the segment argument or
 * arguments.
 */
using System.Drawing;

internal sealed class LineSegment2 : LineSegment3
{
    private readonly PointF startPoint;
    private readonly PointF endPoint;
    private float length;

    public LineSegment2(PointF p1, PointF p2) : base(p1, p2)
    {
        startPoint = p1;
        endPoint = p2;
        // -1 marks the length as not yet computed; any real distance is at least 0, so it is
        // computed only once.
        length = -1f;
    }

    public float GetLength()
    {
        if (length < 0f)
            length = GeometryHelper3.Distance(startPoint, endPoint);

        return length;
    }

    public PointF StartPoint()
    {
        return startPoint;
    }

    public PointF EndPoint()
    {
        return endPoint;
    }

    public bool ContainsPoint(PointF d)
    {
        if (GeometryHelper3.PointsEqual(startPoint, d) || GeometryHelper3.PointsEqual(endPoint, d))
            return true;

        if (!IsOnLine(d))
            return false;

        if (GeometryHelper3.Distance(startPoint, d) > GetLength())
            return false;

        // Distance alone admits points behind the start, so the point's offset from the start must
        // have the same sign as the end's. With start (0,0), end (4,0) and d (-2,0), d passes the
        // distance check but fails here.
        if (IsVertical())
            return (endPoint.Y - startPoint.Y > 0) == (d.Y - startPoint.Y > 0);

        return (endPoint.X - startPoint.X > 0) == (d.X - startPoint.X > 0);
    }

    public PointF GetPointAt(float d)
    {
        if (d < 0 || d > GetLength())
            return PointF.Empty;

        if (d == 0)
            return StartPoint();

        if (GeometryHelper3.FloatsEqual(d, GetLength()))
            return EndPoint();

        // d is negated for these orientations before PointAtDistance measures from the start, and
        // the result comes back through a one-element array.
        if ((GetSlope() >= 0 && StartPoint().X > EndPoint().X) ||
            (GetSlope() < 0 && StartPoint().X < EndPoint().X) ||
            (IsVertical() && StartPoint().Y > EndPoint().Y))
        {
            d *= -1;
        }

        PointF[] result = new PointF[] { PointF.Empty };
        PointAtDistance(StartPoint(), d, result);
        return result[0];
    }

    public static bool Intersect(LineSegment2 l1, LineSegment2 l2, PointF[] p, bool nil)
    {
        if (!LineSegment3.IntersectLines(l1, l2, p, nil))
            return false;

        if (l1.ContainsPoint(p[0]) && l2.ContainsPoint(p[0]))
            return true;

        return false;
    }

    public static bool Intersect(LineSegment2 l1, LineSegment3 l2, PointF[] p, bool nil)
    {
        if (!LineSegment3.IntersectLines(l1, l2, p, nil))
            return false;

        if (l1.ContainsPoint(p[0]))
            return true;

        return false;
    }

    public static bool Intersect(LineSegment2 l1, LineSegment2 l2, PointF[] p)
    {
        if (!LineSegment3.IntersectSegments(l1, l2, p))
            return false;

        if (l1.ContainsPoint(p[0]) && l2.ContainsPoint(p[0]))
            return true;

        return false;
    }

    public static bool Intersect(LineSegment2 l1, LineSegment2 l2)
    {
        return Intersect(l1, l2, new PointF[] { PointF.Empty });
    }
}
