/*
 * Models a finite segment on top of the base line type, with a lazily cached length, a
 * point-on-segment test, point lookup by distance from start, and intersection tests. The
 * intersection tests accept a meeting point of the underlying lines only if Contains2 places it on
 * the segment, or on both segments when both sides are segments.
 */
using System;
using System.Drawing;

internal sealed class LineSegment : Line2
{
    public LineSegment(PointF firstPoint, PointF secondPoint) : base(firstPoint, secondPoint)
    {
        this.start = firstPoint;
        this.end = secondPoint;
        // -1 marks the length as not yet computed; GetLength fills it on the first call.
        this.length = -1f;
    }

    public float GetLength()
    {
        if (this.length < 0f)
        {
            this.length = GeometryHelpers.GetDistance(this.start, this.end);
        }
        return this.length;
    }

    public PointF GetStart()
    {
        return this.start;
    }

    public PointF GetEnd()
    {
        return this.end;
    }

    /// <summary>
    /// Endpoints that match within tolerance count at once. Any other point must lie on the line,
    /// be no farther from start than the length, and be on the same side of start as end, checked
    /// along Y for vertical segments and along X otherwise. For start (0,0), end (4,0) and point
    /// (-2,0), the distance 2 fits, but the X offset is negative while end's is positive, so the
    /// result is false.
    /// </summary>
    public bool Contains2(PointF point)
    {
        if (GeometryHelpers.AreApproximatelyEqual(this.start, point) || GeometryHelpers.AreApproximatelyEqual(this.end, point))
        {
            return true;
        }
        if (!this.Contains(point))
        {
            return false;
        }
        if (GeometryHelpers.GetDistance(this.start, point) > this.GetLength())
        {
            return false;
        }
        if (this.IsVertical())
        {
            return (this.end.Y - this.start.Y > 0f) == (point.Y - this.start.Y > 0f);
        }
        return (this.end.X - this.start.X > 0f) == (point.X - this.start.X > 0f);
    }

    public PointF GetPointAtDistance(float distance)
    {
        // Out-of-range distances return PointF.Empty rather than throwing.
        if (distance < 0f || distance > this.GetLength())
        {
            return PointF.Empty;
        }
        if (distance == 0f)
        {
            return this.GetStart();
        }
        if (GeometryHelpers.AreApproximatelyEqual(distance, this.GetLength()))
        {
            return this.GetEnd();
        }
        // flag is true when the segment runs toward smaller X, or toward smaller Y if vertical, so
        // the offset from start is negated. For start (4,0) and end (0,0), slope 0 with 4 > 0
        // gives a negative offset.
        bool flag;
        if (this.GetSlope() >= 0f && this.GetStart().X > this.GetEnd().X)
        {
            flag = true;
        }
        else if (this.GetSlope() < 0f && this.GetStart().X < this.GetEnd().X)
        {
            flag = true;
        }
        else if (this.IsVertical())
        {
            flag = (this.GetStart().Y > this.GetEnd().Y);
        }
        else
        {
            flag = false;
        }
        PointF[] array = new PointF[]
        {
            PointF.Empty
        };
        this.OffsetPoint(this.GetStart(), distance * (flag ? -1 : 1), array);
        return array[0];
    }

    public static bool IntersectsWithOutputFlag(LineSegment firstLine, LineSegment secondLine, PointF[] intersectPoint, bool includeEdge)
    {
        return Line2.TryIntersect(firstLine, secondLine, intersectPoint, includeEdge) && (firstLine.Contains2(intersectPoint[0]) && secondLine.Contains2(intersectPoint[0]));
    }

    public static bool IntersectsSegmentWithOutput(LineSegment firstLine, Line2 secondLine, PointF[] intersectPoint, bool includeEdge)
    {
        return Line2.TryIntersect(firstLine, secondLine, intersectPoint, includeEdge) && firstLine.Contains2(intersectPoint[0]);
    }

    public static bool IntersectsWithOutput(LineSegment firstLine, LineSegment secondLine, PointF[] intersectPoint)
    {
        return Line2.CanIntersect(firstLine, secondLine, intersectPoint) && (firstLine.Contains2(intersectPoint[0]) && secondLine.Contains2(intersectPoint[0]));
    }

    public static bool Intersects(LineSegment firstLine, LineSegment secondLine)
    {
        return LineSegment.IntersectsWithOutput(firstLine, secondLine, new PointF[]
        {
            PointF.Empty
        });
    }

    private readonly PointF start;

    private readonly PointF end;

    private float length;
}
