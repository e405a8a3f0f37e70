using System;

#pragma warning disable 169, 649
internal sealed class LineSegment2
{
    /// <summary>Points of the segment</summary>
    public DoublePoint2[] points;

    /// <summary>Creates default segment</summary>
    public LineSegment2()
    {
        points =
        new DoublePoint2[]{new DoublePoint2(), new DoublePoint2()};
    }

    /// <summary>Creates segment with specified edge points</summary>
    /// <param name="p1">First edge point</param>
    /// <param name="p2">Second edge point</param>
    public LineSegment2(DoublePoint2 p1, DoublePoint2 p2) => points = new DoublePoint2[]{p1, p2};

    /// <summary>
    /// Creates segment with specified edge points
    /// </summary>
    public LineSegment2(DoublePoint2[] edgePoints) => points = edgePoints;

    public DoublePoint2[] GetPoints()
    {
        return points;
    }

    public DoublePoint2 this[int index]
    {
        get
        {
            return points[index];
        }
        set
        {
            points[index] = value;
        }
    }

    /// <summary>
    /// Returns the stored endpoints themselves at exactly 0 and 1, so no rounding touches them;
    /// other values of t give a new point and may lie outside the segment.
    /// </summary>
    public DoublePoint2 Lerp(double t)
    {
        if (t == 0d)
        {
            return points[0];
        }
        else if (t == 1d)
        {
            return points[1];
        }

        double s = 1d - t;
        return new DoublePoint2(s * points[0].GetX() + t * points[1].GetX(), s * points[0].GetY() + t * points[1].GetY());
    }

    /// <summary>Sets segment points</summary>
    /// <param name="source">The points of the segment</param>
    public LineSegment2 Transform(Vector22[] source)
    {
        points[0].CopyFrom(source[0]);
        points[1].CopyFrom(source[1]);
        return this;
    }

    /// <summary>Sets segment points</summary>
    /// <param name="source">The first point is set to the first point of the segment, the second to the second</param>
    public LineSegment2 Transform(DoublePoint2[] source)
    {
        points[0].CopyFrom(source[0]);
        points[1].CopyFrom(source[1]);
        return this;
    }

    /// <summary>Returns ratio</summary>
    /// <param name="p">Point</param>
    public double SideOf(DoublePoint2 p)
    {
        if (p == points[0])
        {
            return 0d;
        }

        if (p == points[1])
        {
            return 1d;
        }

        return -1d;
    }

    /// <summary>Returns ratio</summary>
    /// <param name="p">Point</param>
    /// <param name="left">X coordinate of the left point</param>
    /// <param name="right">X coordinate of the right point</param>
    /// <param name="y">Y coordinate of both points</param>
    public static double ClassifyByY(DoublePoint2 p, double left, double right, double y)
    {
        if (p.GetY() != y)
        {
            return -1d;
        }

        if (p.GetX() == left)
        {
            return 0d;
        }
        else if (p.GetX() == right)
        {
            return 1d;
        }

        return -1d;
    }

    /// <summary>Returns ratio</summary>
    /// <param name="p">Point</param>
    /// <param name="up">Y coordinate of the up point</param>
    /// <param name="down">Y coordinate of the down point</param>
    /// <param name="x">X coordinate of both points</param>
    public static double ClassifyByX(DoublePoint2 p, double up, double down, double x)
    {
        if (p.GetX() != x)
        {
            return -1d;
        }

        if (p.GetY() == up)
        {
            return 0d;
        }
        else if (p.GetY() == down)
        {
            return 1d;
        }

        return -1d;
    }

    /// <summary>Determines if point belongs to segment within tolerance value eps</summary>
    /// <param name="p">Point to test</param>
    /// <param name="inexact">Set to whether the point is off the segment by more than rounding</param>
    public double DistanceTo(DoublePoint2 p, ref bool inexact)
    {
        if (!NumericComparer.IsOrderedWithinUlps(points[0].GetX(), p.GetX(), points[1].GetX()) || !NumericComparer.IsOrderedWithinUlps(points[0].GetY(), p.GetY(), points[1].GetY()))
        {
            return -1d;
        }

        Vector2D direction = points[1] - points[0];

        double maxValue, ratio;

        double lengthSquared = direction.GetX() * direction.GetX() + direction.GetY() * direction.GetY();
        Vector2D offset = p - points[0];
        double projection = direction.GetX() * offset.GetX() + offset.GetY() * direction.GetY();
        // Rejects points whose projection falls before the start or past the end.
        if (!NumericComparer.IsOppositeSide(0d, projection, lengthSquared))
        {
            return -1d;
        }

        // A zero-length segment has no direction, so a point that got this far counts as lying at
        // its start.
        if (lengthSquared == 0d)
        {
            return 0d;
        }

        ratio = projection / lengthSquared;
        double distance = Lerp(ratio).EuclideanDistance(p);
        // The scale is the largest absolute coordinate; for endpoints (-8, 2) and (3, 5) it is 8.
        double minValue = System.Math.Min(System.Math.Min(System.Math.Min(points[0].GetX(), points[0].GetY()), points[1].GetX()), points[1].GetY());
        maxValue = System.Math.Max(System.Math.Max(System.Math.Max(points[0].GetX(), points[0].GetY()), points[1].GetX()), points[1].GetY());
        maxValue = System.Math.Max(maxValue, -minValue);
        // Distance is judged against that scale, so the allowed tolerance grows with coordinate
        // size.
        if (!NumericComparer.AreOverlapping(maxValue, maxValue + distance))
        {
            return -1d;
        }

        // Flags points that would still change the scale at single precision.
        inexact = !((float)maxValue == (float)(maxValue + distance));
        ratio = NumericComparer.SnapToUnit(ratio);
        return ratio;
    }

    public double DistanceTo(DoublePoint2 p)
    {
        bool inexact = false;

        return DistanceTo(p, ref inexact);
    }

    /// <summary>Determines if point lies on given chord and within the eps value</summary>
    /// <param name="pt">Point to test</param>
    /// <param name="x1">X coordinate of first edge of the chord</param>
    /// <param name="x2">X coordinate of second edge of the chord</param>
    /// <param name="chordY">Y coordinate of the horizontal chord</param>
    public static double DistanceAlongX(DoublePoint2 pt, double x1, double x2, double chordY)
    {
        if (!NumericComparer.AreNearlyEqualTight(pt.GetY(), chordY))
        {
            return -1d;
        }

        if (!NumericComparer.IsOrderedWithinUlps(x1, pt.GetX(), x2))
        {
            return -1d;
        }

        // x2 equal to x1 gives a zero or NaN ratio here, which SnapToUnit then receives.
        double ratio = (pt.GetX() - x1) / (x2 - x1);
        ratio = NumericComparer.SnapToUnit(ratio);
        double x = (1d - ratio) * x1 + ratio * x2;
        // Components are stored y-then-x; only the length is used, so the order does not matter.
        Vector2D offset = new Vector2D(pt.GetY() - chordY, pt.GetX() - x);
        double distance = System.Math.Sqrt(offset.GetX() * offset.GetX() + offset.GetY() * offset.GetY());
        double minValue = System.Math.Min(System.Math.Min(chordY, x1), x2);
        double maxValue = System.Math.Max(System.Math.Max(System.Math.Max(chordY, x1), x2), -minValue);
        if (!NumericComparer.AreNearlyEqualSingle(maxValue, maxValue + distance))
        {
            return -1d;
        }

        return ratio;
    }

    /// <summary>Determines if point lies on given row and within the eps value</summary>
    /// <param name="pt">Point to test</param>
    /// <param name="y1">Y coordinate of first edge of the row</param>
    /// <param name="y2">Y coordinate of second edge of the row</param>
    /// <param name="rowX">X coordinate of the vertical row</param>
    public static double DistanceAlongY(DoublePoint2 pt, double y1, double y2, double rowX)
    {
        if (!NumericComparer.AreNearlyEqualTight(pt.GetX(), rowX))
        {
            return -1d;
        }

        if (!NumericComparer.IsOrderedWithinUlps(y1, pt.GetY(), y2))
        {
            return -1d;
        }

        double ratio = (pt.GetY() - y1) / (y2 - y1);
        ratio = NumericComparer.SnapToUnit(ratio);
        double y = (1d - ratio) * y1 + ratio * y2;
        Vector2D offset = new Vector2D(pt.GetX() - rowX, pt.GetY() - y);
        double distance = System.Math.Sqrt(offset.GetX() * offset.GetX() + offset.GetY() * offset.GetY());
        double minValue = System.Math.Min(System.Math.Min(rowX, y1), y2);
        double maxValue = System.Math.Max(System.Math.Max(System.Math.Max(rowX, y1), y2), -minValue);
        if (!NumericComparer.AreNearlyEqualSingle(maxValue, maxValue + distance))
        {
            return -1d;
        }

        return ratio;
    }

    /// <summary>Checks if point lies on segment with overlap</summary>
    public bool Contains(DoublePoint2 p)
    {
        Vector2D direction = points[1] - points[0];
        double lengthSquared = direction.GetX() * direction.GetX() + direction.GetY() * direction.GetY();
        Vector2D offset = p - points[0];
        double ratio = (direction.GetX() * offset.GetX() + offset.GetY() * direction.GetY()) / lengthSquared;
        double distance = Lerp(ratio).EuclideanDistance(p);
        double minValue = System.Math.Min(System.Math.Min(System.Math.Min(points[0].GetX(), points[0].GetY()), points[1].GetX()), points[1].GetY());
        double maxValue = System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(points[0].GetX(), points[0].GetY()), points[1].GetX()), points[1].GetY()), -minValue);
        return NumericComparer.AreNearlyEqualWide(maxValue, maxValue + distance);
    }
}
