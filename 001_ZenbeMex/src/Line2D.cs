/// <summary>
/// Models a straight line as y = slope * x + intercept, or, when isVertical is set, as x =
/// intercept; ValueAt, IsBelow and Contains then ignore slope. Lines are built from two points or
/// from a point and an orientation, or derived from another line as a parallel or a perpendicular.
/// Point tests use GeometryHelper2.FloatsAreEqual, except Contains on a non-vertical line, which
/// allows a fixed 0.01 difference in y. Point results go into element 0 of an array the caller
/// supplies, so that array needs at least one element.
/// </summary>
internal class Line2D
{
    private float slope;
    private float intercept;
    private bool isVertical;

    public Line2D()
    {
    }

    /// <summary>
    /// Equal x values (by FloatsAreEqual) give a vertical line x = first.X, which also covers two
    /// identical points. Otherwise, for example, (0,1) and (2,5) give slope (1-5)/(0-2) = 2 and
    /// intercept 1 - 2*0 = 1.
    /// </summary>
    public Line2D(System.Drawing.PointF first, System.Drawing.PointF second)
    {
        if (GeometryHelper2.FloatsAreEqual(first.X, second.X))
        {
            isVertical = true;
            SetIntercept(first.X);
            return;
        }
        SetSlope((first.Y - second.Y) / (first.X - second.X));
        SetIntercept(first.Y - GetSlope() * first.X);
    }

    /// <summary>
    /// For a vertical line, x is ignored and the line's x position is returned, not a y value.
    /// </summary>
    public float ValueAt(float x)
    {
        if (IsVerticalLine()) return GetIntercept();
        return GetSlope() * x + GetIntercept();
    }

    /// <summary>
    /// For a vertical line, the result is true when the point has a greater x. Otherwise it is true
    /// when the point's y exceeds the line's y at that x: for y = 2x+1 and (1,4), 3 &lt; 4 gives
    /// true.
    /// </summary>
    public bool IsBelow(System.Drawing.PointF point)
    {
        if (IsVerticalLine()) return GetIntercept() < point.X;
        return ValueAt(point.X) < point.Y;
    }

    /// <summary>
    /// Divides by |cos(atan(slope))| so the perpendicular gap equals distance. For slope 1, cos is
    /// about 0.7071, so a distance of 1 shifts the intercept by about 1.414. A slope of 0 shifts by
    /// distance unchanged, which for a vertical line moves its x position.
    /// </summary>
    public Line2D ParallelAtDistance(float distance)
    {
        float shift = distance;
        if (GetSlope() != 0f)
        {
            float cosine = (float)System.Math.Abs(System.Math.Cos(System.Math.Atan((double)GetSlope())));
            shift = distance / cosine;
        }
        Line2D parallel = new Line2D { isVertical = IsVerticalLine() };
        parallel.SetSlope(GetSlope());
        parallel.SetIntercept(GetIntercept() + shift);
        return parallel;
    }

    public Line2D PerpendicularThrough(System.Drawing.PointF point)
    {
        return PerpendicularThrough(point, false);
    }

    /// <summary>
    /// With requireOnLine set, returns null unless point lies on this line; otherwise any point is
    /// accepted.
    /// </summary>
    public Line2D PerpendicularThrough(System.Drawing.PointF point, bool requireOnLine)
    {
        Line2D perpendicular = new Line2D();
        if (IsVerticalLine())
        {
            if (requireOnLine && !GeometryHelper2.FloatsAreEqual(point.X, GetIntercept())) return null;
            // The perpendicular of a vertical line is horizontal: the two points share a y value,
            // giving slope 0 and intercept point.Y.
            return new Line2D(point, new System.Drawing.PointF(point.X + 1f, point.Y));
        }
        if (GetSlope() == 0f)
        {
            if (requireOnLine && !GeometryHelper2.FloatsAreEqual(point.Y, GetIntercept())) return null;
            // The perpendicular of a horizontal line is vertical, at x = point.X.
            perpendicular.isVertical = true;
            perpendicular.SetIntercept(point.X);
            return perpendicular;
        }
        if (requireOnLine && !GeometryHelper2.FloatsAreEqual(ValueAt(point.X), point.Y)) return null;
        perpendicular.SetSlope(-1f / GetSlope());
        // This intercept makes the result pass through point. For example, slope 2, intercept 1
        // and point (1,3) give slope -0.5 and intercept 3 + 0.5 * 1 = 3.5.
        perpendicular.SetIntercept(point.Y - perpendicular.GetSlope() * point.X);
        return perpendicular;
    }

    /// <summary>
    /// Keeps the slope and solves the intercept from the point. For example, slope 2 through (1,5)
    /// gives intercept 3.
    /// </summary>
    public Line2D ParallelThrough(System.Drawing.PointF point)
    {
        Line2D parallel = new Line2D();
        if (IsVerticalLine())
        {
            parallel.isVertical = true;
            parallel.SetIntercept(point.X);
            return parallel;
        }
        parallel.SetSlope(GetSlope());
        parallel.SetIntercept(point.Y - GetSlope() * point.X);
        return parallel;
    }

    public bool Contains(System.Drawing.PointF point)
    {
        if (IsVerticalLine()) return GeometryHelper2.FloatsAreEqual(point.X, GetIntercept());
        // This is an absolute tolerance on y that does not scale with the size of the coordinates.
        return System.Math.Abs(point.Y - ValueAt(point.X)) < 0.01;
    }

    /// <summary>
    /// Skips the on-line check and discards the result flag.
    /// </summary>
    public void FillPointAlong(System.Drawing.PointF start, float distance, System.Drawing.PointF[] result)
    {
        TryGetPointAlong(start, distance, result, false);
    }

    /// <summary>
    /// A vertical line moves by distance along y. Otherwise distance is negated for negative
    /// slopes, so a positive distance always raises y. For example, slope 1 from (0,0) with
    /// distance √2 gives (1,1), and slope -1 gives (-1,1). With a slope of 0 the point moves along
    /// x.
    /// </summary>
    public bool TryGetPointAlong(System.Drawing.PointF start, float distance, System.Drawing.PointF[] result, bool requireOnLine)
    {
        if (requireOnLine && !Contains(start)) return false;
        if (IsVerticalLine())
        {
            result[0] = new System.Drawing.PointF(start.X, start.Y + distance);
            return true;
        }
        if (GetSlope() < 0f) distance = -distance;
        double angle = System.Math.Atan((double)GetSlope());
        float x = (float)(System.Math.Cos(angle) * distance + start.X);
        float y = (float)(System.Math.Sin(angle) * distance + start.Y);
        result[0] = new System.Drawing.PointF(x, y);
        return true;
    }

    /// <summary>
    /// Lines are parallel when both are vertical, or when neither is vertical and their slopes are
    /// equal under FloatsAreEqual. One vertical line and one sloped line give false.
    /// </summary>
    public static bool AreParallel(Line2D first, Line2D second)
    {
        if (first.IsVerticalLine() && second.IsVerticalLine()) return true;
        return GeometryHelper2.FloatsAreEqual(first.GetSlope(), second.GetSlope()) && !first.IsVerticalLine() && !second.IsVerticalLine();
    }

    public static void FindIntersection(Line2D first, Line2D second, System.Drawing.PointF[] result)
    {
        TryFindIntersection(first, second, result, false);
    }

    /// <summary>
    /// For example, y = 2x+1 and y = -x+4 give x = (4-1)/(2+1) = 1 and y = 3. With rejectParallel
    /// false, equal slopes make the float division by zero produce infinite or NaN coordinates
    /// rather than throwing.
    /// </summary>
    public static bool TryFindIntersection(Line2D first, Line2D second, System.Drawing.PointF[] result, bool rejectParallel)
    {
        if (rejectParallel && AreParallel(first, second)) return false;
        float x;
        float y;
        if (first.IsVerticalLine())
        {
            x = first.GetIntercept();
            y = second.ValueAt(x);
        }
        else if (second.IsVerticalLine())
        {
            x = second.GetIntercept();
            y = first.ValueAt(x);
        }
        else
        {
            x = (second.GetIntercept() - first.GetIntercept()) / (first.GetSlope() - second.GetSlope());
            y = first.GetSlope() * x + first.GetIntercept();
        }
        result[0] = new System.Drawing.PointF(x, y);
        return true;
    }

    /// <summary>
    /// Compares slopes exactly, unlike AreParallel's FloatsAreEqual, so nearly equal slopes still
    /// go on to an intersection far away.
    /// </summary>
    public static bool TryIntersectNonParallel(Line2D first, Line2D second, System.Drawing.PointF[] result)
    {
        if (first.IsVerticalLine() && second.IsVerticalLine()) return false;
        if (!first.IsVerticalLine() && !second.IsVerticalLine() && first.GetSlope() == second.GetSlope()) return false;
        return TryFindIntersection(first, second, result, false);
    }

    /// <summary>
    /// With horizontal true, the second point is offset by (1,0), giving slope 0 through point.
    /// With false, it is offset by (0,1), giving a vertical line at point.X.
    /// </summary>
    public static Line2D FromPointAndOrientation(System.Drawing.PointF point, bool horizontal)
    {
        return new Line2D(point, new System.Drawing.PointF(point.X + (horizontal ? 1 : 0), point.Y + (horizontal ? 0 : 1)));
    }

    public float GetSlope()
    {
        return slope;
    }

    public void SetSlope(float value)
    {
        slope = value;
    }

    public float GetIntercept()
    {
        return intercept;
    }

    public void SetIntercept(float value)
    {
        intercept = value;
    }

    public bool IsVerticalLine()
    {
        return isVertical;
    }
}
