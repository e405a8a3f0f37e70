/// <summary>
/// Keeps the nearest crossing of a target curve by a line through an origin, built from a curve
/// sample, along with that crossing's solver value and a validity flag. Reset empties the state,
/// UpdateFromCurve fills it, and CopyFrom copies all of it.
/// </summary>
internal sealed class IntersectionTracker
{
    private double lastDistance;
    private bool hasPoint;
    private PointEquality point = new PointEquality();

    public IntersectionTracker()
    {
        this.Reset();
    }

    public PointEquality GetPoint()
    {
        return this.point;
    }

    public double GetLastDistance()
    {
        return this.lastDistance;
    }

    public bool HasPoint()
    {
        return this.hasPoint;
    }

    public void Reset()
    {
        // -1 together with NaN coordinates means no crossing is held.
        this.lastDistance = -1;
        this.hasPoint = false;
        this.point.v(System.Double.NaN);
        this.point.d(System.Double.NaN);
    }

    public void CopyFrom(IntersectionTracker other)
    {
        this.lastDistance = other.lastDistance;
        this.hasPoint = other.hasPoint;
        this.point.d(other.point.d());
        this.point.v(other.point.v());
    }

    public void MarkValid()
    {
        // On first becoming valid, the stored distance is cleared to -1.
        if (!this.hasPoint)
        {
            this.lastDistance = -1;
        }
        this.hasPoint = true;
    }

    public void UpdateFromCurve(CurveSegment curve, double parameter, PointEquality origin, CurveSegment target)
    {
        CurveSamples tangent = curve.TUjiFd(parameter);
        // The second point is the origin offset by the sample's two components swapped with one
        // negated, which is a vector at right angles to the sample.
        BoundingBox normalLine = new BoundingBox(origin, new PointEquality(origin.d() + tangent.v(), origin.v() - tangent.d()));
        IntersectionSolver solver = new IntersectionSolver();
        int count = solver.d(target, normalLine);

        // Both zero and three solutions clear the state.
        if (count == 0 || count == 3)
        {
            this.Reset();
            return;
        }

        this.lastDistance = solver[0][0];
        PointEquality first = solver.mnt(0);
        this.point.d(first.d());
        this.point.v(first.v());

        // With two solutions, the one with the smaller (p - origin).t() is kept together with its
        // solver[0] entry.
        if (count == 2)
        {
            double firstDistance = (this.point - origin).t();

            if ((solver.mnt(1) - origin).t() < firstDistance)
            {
                this.lastDistance = solver[0][1];
                PointEquality second = solver.mnt(1);
                this.point.d(second.d());
                this.point.v(second.v());
            }
        }
        // The flag comes from origin.v(point), not from the solution count.
        this.hasPoint = origin.v(this.point);
    }
}
