/// <summary>
/// Presents a QuadraticBezier through the Polygon interface. Indexing, sampling, derivatives,
/// degeneracy and convexity checks, sub-point copies and event queue handling are all forwarded to
/// the wrapped Source curve. The Matches and Compare overloads pass Source to the other party's own
/// method, so the partner type selects the routine. Clone builds a new view over new
/// QuadraticBezier(Source). Resample stores the sub-curve between the two positions in the view
/// passed in, which must be a ForwardingView or the cast throws. Kind 4, channel count 3, depth 2
/// and nonlinearity are fixed values.
/// </summary>
internal sealed class ForwardingView : Polygon
{
    public QuadraticBezier Source;

    public ForwardingView(QuadraticBezier itr)
    {
        Source = itr;
    }

    public override SUB this[int index]
    {
        get
        {
            return Source.GetPoints()[index];
        }

        set
        {
            Source.GetPoints()[index] = value;
        }
    }

    public override bool IsDegenerate()
    {
        return Source.IsDegenerate();
    }

    public override bool IsConvexPolygon()
    {
        return Source.IsConvexPolygon();
    }

    public override Bounds DerivativeAt(double position)
    {
        return Source.DerivativeAt(position);
    }

    public override bool Matches(QuadraticBezier itr, ref bool isMulticompensationRequested)
    {
        return itr.IntersectsCurve(Source, ref isMulticompensationRequested);
    }

    public override bool Matches(BezierCurve2 itr, ref bool isMulticompensationRequested)
    {
        return itr.d(Source, ref isMulticompensationRequested);
    }

    public override bool Matches(Polygon itr, ref bool isMulticompensationRequested)
    {
        return itr.Matches(Source, ref isMulticompensationRequested);
    }

    public override int Compare(Comparer itr, LineSegment method)
    {
        return itr.d(Source, method);
    }

    public override bool IsLinear()
    {
        return false;
    }

    public override Polygon Clone()
    {
        return new ForwardingView(new QuadraticBezier(Source));
    }

    public override int GetKind()
    {
        return 4;
    }

    public override void CopyPixels(int index, SUB[] points)
    {
        Source.GetSubControlPoints(index, points);
    }

    public override int GetChannelCount()
    {
        return 3;
    }

    public override int GetDepth()
    {
        return 2;
    }

    public override SUB GetSample(double position)
    {
        return Source.PointAt(position);
    }

    public override void Apply(EventQueue itr)
    {
        itr.d(Source);
    }

    public override void Resample(double startPosition, double endPosition, Polygon itr)
    {
        ((ForwardingView)itr).Source = Source.SubCurve(startPosition, endPosition);
    }
}
