/*
 * Straight line segment between two mutable points, used as a BoundsNode. It reports its extents
 * and bounding box, evaluates points by linear interpolation, cuts itself at a horizontal line and
 * produces sub-segments. In every interpolating method, parameter t runs from 0 at StartPoint to 1
 * at EndPoint. The Split overloads allocate nothing and overwrite the point coordinates of
 * segments the caller passes in. CreateSubSegment, TrimStart, TrimEnd and ToSegmentCopy return new
 * segments instead.
 */
using System;

internal sealed class LineSegment : BoundsNode
{
    public Offset2D StartPoint;
    public Offset2D EndPoint;

    public LineSegment(float startX, float startY, float endX, float endY)
    {
        StartPoint = new Offset2D(startX, startY);
        EndPoint = new Offset2D(endX, endY);
    }

    public LineSegment(Offset2D startPoint, Offset2D endPoint)
    {
        StartPoint = startPoint;
        EndPoint = endPoint;
    }

    /// <summary>
    /// Returns the segment reversed, built from fresh Offset2D objects so the copy shares no point
    /// instances with this one.
    /// </summary>
    public BoundsNode ToSegmentCopy()
    {
        var start = new Offset2D(EndPoint.GetX(), EndPoint.GetY());
        return new LineSegment(start, new Offset2D(StartPoint.GetX(), StartPoint.GetY()));
    }

    public float GetMinX()
    {
        if (StartPoint.GetX() < EndPoint.GetX())
            return StartPoint.GetX();

        return EndPoint.GetX();
    }

    public float GetMaxX()
    {
        if (StartPoint.GetX() > EndPoint.GetX())
            return StartPoint.GetX();

        return EndPoint.GetX();
    }

    public float GetMinY()
    {
        if (StartPoint.GetY() < EndPoint.GetY())
            return StartPoint.GetY();

        return EndPoint.GetY();
    }

    public float GetMaxY()
    {
        if (StartPoint.GetY() > EndPoint.GetY())
            return StartPoint.GetY();

        return EndPoint.GetY();
    }

    /// <summary>
    /// A straight segment has the same direction at every t, so t is not used; the vector is end
    /// minus start and is not normalised.
    /// </summary>
    public Offset2D GetDirection(float t)
    {
        float dx = EndPoint.GetX() - StartPoint.GetX();
        float dy = EndPoint.GetY() - StartPoint.GetY();
        return new Offset2D(dx, dy);
    }

    public Offset2D GetPointAt(float t)
    {
        // Linear interpolation, and t outside 0..1 extrapolates past the ends; for example start
        // (0,0), end (10,20) and t 0.5 give (5,10).
        float x = StartPoint.GetX() + t * (EndPoint.GetX() - StartPoint.GetX());
        float y = StartPoint.GetY() + t * (EndPoint.GetY() - StartPoint.GetY());
        return new Offset2D(x, y);
    }

    public float GetScaledLength(float scale)
    {
        return GetLength();
    }

    public override BoundsNode.SplitResult SplitAt(float y)
    {
        // Returns null when the cut line touches an endpoint or misses the segment's open y range.
        // This also covers horizontal segments, so the division below never has a zero
        // denominator.
        if (y == StartPoint.GetY() || y == EndPoint.GetY())
            return null;

        if (y <= StartPoint.GetY() && y <= EndPoint.GetY())
            return null;

        if (y >= StartPoint.GetY() && y >= EndPoint.GetY())
            return null;

        // For example start y 0, end y 10 and cut y 4 give t 0.4.
        float t = (y - StartPoint.GetY()) / (EndPoint.GetY() - StartPoint.GetY());
        BoundsNode first = CreateSubSegment(0f, t);
        BoundsNode second = CreateSubSegment(t, 1f);

        // The first piece of the result is always the one above the cut (smaller y): the start
        // side when the segment runs downward, otherwise the end side.
        if (StartPoint.GetY() < y)
            return new BoundsNode.SplitResult(first, second);

        return new BoundsNode.SplitResult(second, first);
    }

    public BoundsNode CreateSubSegment(float from, float to)
    {
        Offset2D start = GetPointAt(from);
        Offset2D end = GetPointAt(to);
        return new LineSegment(start, end);
    }

    public BoundsNode TrimStart(float t)
    {
        return new LineSegment(StartPoint, GetPointAt(t));
    }

    public BoundsNode TrimEnd(float t)
    {
        return new LineSegment(GetPointAt(t), EndPoint);
    }

    /// <summary>
    /// Arguments that are not LineSegment become null through the cast and are left untouched.
    /// </summary>
    public void Split(BoundsNode first, BoundsNode second)
    {
        Split(first as LineSegment, second as LineSegment);
    }

    public void Split(float t, BoundsNode first, BoundsNode second)
    {
        Split(t, first as LineSegment, second as LineSegment);
    }

    public void Split(LineSegment first, LineSegment second)
    {
        if (first == null && second == null)
            return;

        // Midpoint split, giving the same result as Split(0.5f, first, second).
        float midX = (StartPoint.GetX() + EndPoint.GetX()) * 0.5f;
        float midY = (StartPoint.GetY() + EndPoint.GetY()) * 0.5f;

        if (first != null)
        {
            first.StartPoint.SetX(StartPoint.GetX());
            first.StartPoint.SetY(StartPoint.GetY());
            first.EndPoint.SetX(midX);
            first.EndPoint.SetY(midY);
        }

        if (second != null)
        {
            second.StartPoint.SetX(midX);
            second.StartPoint.SetY(midY);
            second.EndPoint.SetX(EndPoint.GetX());
            second.EndPoint.SetY(EndPoint.GetY());
        }
    }

    public void Split(float t, LineSegment first, LineSegment second)
    {
        if (first == null && second == null)
            return;

        float x = StartPoint.GetX() + t * (EndPoint.GetX() - StartPoint.GetX());
        float y = StartPoint.GetY() + t * (EndPoint.GetY() - StartPoint.GetY());

        if (first != null)
        {
            first.StartPoint.SetX(StartPoint.GetX());
            first.StartPoint.SetY(StartPoint.GetY());
            first.EndPoint.SetX(x);
            first.EndPoint.SetY(y);
        }

        if (second != null)
        {
            second.StartPoint.SetX(x);
            second.StartPoint.SetY(y);
            second.EndPoint.SetX(EndPoint.GetX());
            second.EndPoint.SetY(EndPoint.GetY());
        }
    }

    /// <summary>
    /// Width and height are always non-negative because the smaller coordinate on each axis becomes
    /// the origin.
    /// </summary>
    public FloatRect GetBounds()
    {
        float x, width;
        if (StartPoint.GetX() < EndPoint.GetX())
        {
            x = StartPoint.GetX();
            width = EndPoint.GetX() - StartPoint.GetX();
        }
        else
        {
            x = EndPoint.GetX();
            width = StartPoint.GetX() - EndPoint.GetX();
        }

        float y, height;
        if (StartPoint.GetY() < EndPoint.GetY())
        {
            y = StartPoint.GetY();
            height = EndPoint.GetY() - StartPoint.GetY();
        }
        else
        {
            y = EndPoint.GetY();
            height = StartPoint.GetY() - EndPoint.GetY();
        }

        return new FloatRect(x, y, width, height);
    }

    public float GetLength()
    {
        float dx = EndPoint.GetX() - StartPoint.GetX();
        float dy = EndPoint.GetY() - StartPoint.GetY();
        // Euclidean length; for example (0,0) to (3,4) gives 5.
        return (float)Math.Sqrt(dx * dx + dy * dy);
    }
}
