/// <summary>
/// Holds the result of intersecting a model line with a line through a start point: a parameter, a
/// point and a hit flag. The second line runs perpendicular to the first line's direction at the
/// given spacing. Reset marks "no result" with parameter -1, hit false and a NaN point. Intersect
/// either resets or stores the chosen intersection. It sets the hit flag only when that point lies
/// within tolerance of the start.
/// </summary>
internal sealed class IntersectionState
{
    #region fields
    private double intersectSpacing = -1;
    private bool intersectSpacingSpecified = false;
    private DoublePoint2 intersectionPoint = new DoublePoint2();
    #endregion // fields

    #region ctor
    public IntersectionState()
    {
        Reset();
    }
    #endregion // ctor

    #region properties
    public DoublePoint2 GetPoint()
    {
        return intersectionPoint;
    }

    public double GetParameter()
    {
        return intersectSpacing;
    }

    public bool IsHit()
    {
        return intersectSpacingSpecified;
    }
    #endregion // properties

    #region methods
    public void Reset()
    {
        intersectSpacing = -1;
        intersectSpacingSpecified = false;
        intersectionPoint.SetX(double.NaN);
        intersectionPoint.SetY(double.NaN);
    }

    public void CopyFrom(IntersectionState point)
    {
        this.intersectSpacing = point.intersectSpacing;
        this.intersectSpacingSpecified = point.intersectSpacingSpecified;
        this.intersectionPoint.SetY(point.intersectionPoint.GetY());
        this.intersectionPoint.SetX(point.intersectionPoint.GetX());
    }

    public void MarkHit()
    {
        // A state that is already a hit keeps its parameter. Otherwise the parameter is set to -1
        // before the flag turns on.
        if (!intersectSpacingSpecified)
        {
            intersectSpacing = -1;
        }

        intersectSpacingSpecified = true;
    }

    /// <summary>
    /// Gets the two-dimensional intersection of two lines in the same plane    
    /// </summary>
    public void Intersect(NodeBase2 line, double spacing, DoublePoint2 start, NodeBase2 model_line)
    {
        Vector2D dir = line.Interpolate(spacing);
        // The second point is start plus (dy, -dx), the direction rotated a quarter turn, which
        // gives a line perpendicular to the curve's direction.
        LineSegment2 pline = new LineSegment2(start, new DoublePoint2(start.GetX() + dir.GetY(), start.GetY() - dir.GetX()));
        IntersectionList lines = new IntersectionList();
        int numintersections = lines.FindIntersections(model_line, pline);
        switch (numintersections)
        {
            // Zero or three intersections both count as no usable result and clear the state.
            case 0:
            case 3:
                Reset();
                return;

            default:
                // The parameter comes from the first index of the first entry, and the point from
                // entry 0.
                intersectSpacing = lines[0][0];
                DoublePoint2 ip = lines.GetPointAt(0);
                this.intersectionPoint.SetX(ip.GetX());
                this.intersectionPoint.SetY(ip.GetY());

                // Take the point closer to the start point
                if (numintersections == 2)
                {
                    // Compares squared distances, so no square root is needed to pick the nearer
                    // of two hits.
                    double mindist = (intersectionPoint - start).LengthSquared();
                    if ((lines.GetPointAt(1) - start).LengthSquared() < mindist)
                    {
                        intersectSpacing = lines[0][1];
                        DoublePoint2 ip2 = lines.GetPointAt(1);
                        this.intersectionPoint.SetX(ip2.GetX());
                        this.intersectionPoint.SetY(ip2.GetY());
                    }
                }

                intersectSpacingSpecified = start.IsWithinTolerance(intersectionPoint);

                return;
        }
    }
    #endregion // methods
}
