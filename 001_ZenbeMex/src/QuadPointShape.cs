/// <summary>
/// Cubic Bézier path segment stored as four points: start, first control, second control, end. It
/// can be built from four points, a segment list entry, a copy, or three quadratic points raised to
/// cubic form. Transforms move all four points. Point, curvature-named and length evaluation go
/// through GeometryHelper2, and ToCurve approximates the segment as a TriangleList. Normalize
/// reverses the point order in place.
/// </summary>
internal sealed class QuadPointShape : PathElement
{
    private System.Drawing.PointF firstPoint;
    private System.Drawing.PointF secondPoint;
    private System.Drawing.PointF thirdPoint;
    private System.Drawing.PointF fourthPoint;
    public QuadPointShape(QuadPointShape other) : this(other.GetFirstPoint(), other.GetSecondPoint(), other.GetThirdPoint(), other.GetFourthPoint())
    {
    }
    public QuadPointShape(SegmentPointList segments, int index)
    {
        SetFromSegment(segments, index);
    }
    public QuadPointShape(TriangleList curve, int index)
    {
        SetFromCurve(curve, index);
    }
    public QuadPointShape(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third, System.Drawing.PointF fourth)
    {
        SetFromFourPoints(first, second, third, fourth);
    }
    /// <summary>
    /// The array must hold at least four points; only indexes 0 to 3 are read.
    /// </summary>
    public QuadPointShape(System.Drawing.PointF[] points) : this(points[0], points[1], points[2], points[3])
    {
    }
    public QuadPointShape(System.Drawing.PointF start, System.Drawing.PointF control, System.Drawing.PointF end)
    {
        SetFromThreePoints(start, control, end);
    }
    public void SetFromThreePoints(System.Drawing.PointF start, System.Drawing.PointF control, System.Drawing.PointF end)
    {
        SetFirstPoint(start);
        // Each cubic control lies two thirds of the way from its endpoint toward the quadratic
        // control. For example, start (0,0), control (3,3) and end (6,0) give controls (2,2) and
        // (4,2).
        SetSecondPoint(new System.Drawing.PointF(ControlCoordinate(start.X, control.X), ControlCoordinate(start.Y, control.Y)));
        SetThirdPoint(new System.Drawing.PointF(ControlCoordinate(end.X, control.X), ControlCoordinate(end.Y, control.Y)));
        SetFourthPoint(end);
    }
    public void SetFromFourPoints(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third, System.Drawing.PointF fourth)
    {
        SetFirstPoint(first);
        SetSecondPoint(second);
        SetThirdPoint(third);
        SetFourthPoint(fourth);
    }
    public void SetFromSegment(SegmentPointList segments, int index)
    {
        // The segment entry supplies start, both controls and end in storage order.
        SetFromFourPoints(segments.GetStartPoint(index), segments.GetFirstControlPoint(index), segments.GetSecondControlPoint(index), segments.GetEndPoint(index));
    }
    public void SetFromCurve(TriangleList curve, int index)
    {
        SetFromThreePoints(curve.GetFirstPoint(index), curve.GetSecondPoint(index), curve.GetThirdPoint(index));
    }
    /// <summary>
    /// Returns (end + 2·control) / 3. For example, end 0 and control 3 give 2.
    /// </summary>
    private static float ControlCoordinate(float end, float control)
    {
        return (end + 2f * control) / 3f;
    }
    public override bool Intersects(IAccessChecker checker)
    {
        // Delegates to the checker, passing this segment.
        return checker.MarkBreak(this);
    }
    public override void ApplyTransform(AffineMatrix matrix)
    {
        // The control points are mapped too, so the curve's shape follows an affine transform
        // exactly.
        SetFirstPoint(matrix.TransformPoint(GetFirstPoint()));
        SetSecondPoint(matrix.TransformPoint(GetSecondPoint()));
        SetThirdPoint(matrix.TransformPoint(GetThirdPoint()));
        SetFourthPoint(matrix.TransformPoint(GetFourthPoint()));
    }
    public override System.Drawing.PointF GetStartPoint()
    {
        return this.GetFirstPoint();
    }
    public override System.Drawing.PointF GetEndPoint()
    {
        return this.GetFourthPoint();
    }
    /// <summary>
    /// The approximation is built from the current four points; later changes to this segment do
    /// not reach the returned list.
    /// </summary>
    public TriangleList ToCurve()
    {
        return BezierMath.ApproximateCurve(this.GetFirstPoint(), this.GetSecondPoint(), this.GetThirdPoint(), this.GetFourthPoint());
    }
    public System.Drawing.PointF GetPointAt(float t)
    {
        return GeometryHelper2.EvaluateCubicBezier(this.GetFirstPoint(), this.GetSecondPoint(), this.GetThirdPoint(), this.GetFourthPoint(), t);
    }
    public double GetLengthAt(float t)
    {
        return GeometryHelper2.CubicBezierCurvature(this.GetFirstPoint(), this.GetSecondPoint(), this.GetThirdPoint(), this.GetFourthPoint(), t);
    }
    public double ComputeLength()
    {
        return GeometryHelper2.CubicBezierLength(this.GetFirstPoint(), this.GetSecondPoint(), this.GetThirdPoint(), this.GetFourthPoint());
    }
    /// <summary>
    /// Swaps first with fourth and second with third, so the same curve runs from the old end back
    /// to the old start.
    /// </summary>
    public override void Normalize()
    {
        System.Drawing.PointF point = this.GetFirstPoint();
        SetFirstPoint(this.GetFourthPoint());
        SetFourthPoint(point);
        point = this.GetSecondPoint();
        SetSecondPoint(this.GetThirdPoint());
        SetThirdPoint(point);
    }
    public override PathElement CreateReversed()
    {
        // Builds a copy through the copy constructor; the copy keeps the same point order.
        return new QuadPointShape(this);
    }
    public override bool ConnectsTo(PathElement other)
    {
        // The same instance always connects.
        if (this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        if (!((object)other as QuadPointShape is QuadPointShape shape))
        {
            return false;
        }
        // Otherwise all four points must match pairwise under GeometryHelper2's equality test.
        return GeometryHelper2.PointsAreEqual(shape.GetFirstPoint(), this.GetFirstPoint()) && GeometryHelper2.PointsAreEqual(shape.GetFourthPoint(), this.GetFourthPoint()) && GeometryHelper2.PointsAreEqual(shape.GetSecondPoint(), this.GetSecondPoint()) && GeometryHelper2.PointsAreEqual(shape.GetThirdPoint(), this.GetThirdPoint());
    }
    public System.Drawing.PointF GetFirstPoint()
    {
        return this.firstPoint;
    }
    public void SetFirstPoint(System.Drawing.PointF point)
    {
        this.firstPoint = point;
    }
    public System.Drawing.PointF GetSecondPoint()
    {
        return this.secondPoint;
    }
    public void SetSecondPoint(System.Drawing.PointF point)
    {
        this.secondPoint = point;
    }
    public System.Drawing.PointF GetThirdPoint()
    {
        return this.thirdPoint;
    }
    public void SetThirdPoint(System.Drawing.PointF point)
    {
        this.thirdPoint = point;
    }
    public System.Drawing.PointF GetFourthPoint()
    {
        return this.fourthPoint;
    }
    public void SetFourthPoint(System.Drawing.PointF point)
    {
        this.fourthPoint = point;
    }
}
