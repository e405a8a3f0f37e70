/// <summary>
/// Holds one Bezier segment of up to four points, with line, curve and polygon views each built
/// over the same point array. A kind field decides which view the indexer and TranslatePoints use.
/// The setters record the kind and pass points to the matching view, and CopyFrom takes the four
/// points from the other model's polygon view. HitTestDistance checks a point against the control
/// points' bounding box, intersects a perpendicular line through it with the segment and returns a
/// snapped value from the nearest hit, or -1.
/// </summary>
internal sealed class BezierCurveModel {
    public DoublePoint2[] points;
    public LineSegment2 lineView;
    public Curve3 curveView;
    public BilinearPatch polygonView;
    public SegmentKind kind;

    public BezierCurveModel() {
        // The default model has four fresh points and kind None, so the indexer returns null until
        // a kind is set.
        points = new DoublePoint2[] { new(), new(), new(), new() };
        lineView = new(points);
        curveView = new(points);
        polygonView = new(points);
        kind = SegmentKind.None;
    }

    public BezierCurveModel(Curve3 curve) {
        // Only three of the curve's points are taken; the fourth slot gets a new default point.
        points = new[] { curve[0], curve[1], curve[2], new() };
        lineView = new(points);
        curveView = new(points);
        polygonView = new(points);
        kind = SegmentKind.Curve;
    }

    public LineSegment2 GetLineView() {
        return lineView;
    }

    public void SetLineView(LineSegment2 line) {
        kind = SegmentKind.Line;
        lineView.Transform(line.GetPoints());
    }

    public Curve3 GetCurveView() {
        return curveView;
    }

    public void SetCurveView(Curve3 curve) {
        kind = SegmentKind.Curve;
        curveView.SetPoints(curve.GetPoints());
    }

    public BilinearPatch GetPolygonView() {
        return polygonView;
    }

    public void SetPolygonView(BilinearPatch polygon) {
        kind = SegmentKind.Polygon;
        polygonView.SetPoints(polygon.GetPoints());
    }

    public SegmentKind GetKind() {
        return kind;
    }

    public void SetKind(SegmentKind value) {
        kind = value;
    }

    public DoublePoint2 this[int index] {
        // Any kind other than Line, Curve or Polygon reads as null, and writes for such a kind are
        // dropped.
        get => kind == SegmentKind.Line ? lineView[index] : kind == SegmentKind.Curve ? curveView[index] : kind == SegmentKind.Polygon ? polygonView[index] : null;
        set {
            if (kind == SegmentKind.Line) {
                lineView[index] = value;
            } else if (kind == SegmentKind.Curve) {
                curveView[index] = value;
            } else if (kind == SegmentKind.Polygon) {
                polygonView[index] = value;
            }
        }
    }

    public void CopyFrom(BezierCurveModel other) {
        // Builds four new DoublePoint2 objects from the other model's polygon-view points,
        // whatever its kind, then rebuilds the three views over them.
        points = new DoublePoint2[] { new(other.polygonView[0]), new(other.polygonView[1]), new(other.polygonView[2]), new(other.polygonView[3]) };
        lineView = new(points);
        curveView = new(points);
        polygonView = new(points);
        kind = other.kind;
    }

    public double HitTestDistance(SegmentKind segmentKind, DoublePoint2 point, DoublePoint2 direction) {
        // The degree from segmentKind sets which control points, 0 through degree, bound the box.
        int degree = CurveMath.GetDegree(segmentKind);
        double minX = polygonView.GetPoints()[0].GetX();
        double maxX = minX;
        for (int i = 1; i <= degree; i++) {
            minX = System.Math.Min(minX, polygonView.GetPoints()[i].GetX());
            maxX = System.Math.Max(maxX, polygonView.GetPoints()[i].GetX());
        }

        // A point outside the box in x, allowing for the comparer's ULP tolerance, is a miss.
        if (!NumericComparer.IsOrderedWithinUlps(minX, point.GetX(), maxX)) {
            return -1;
        }

        double minY = polygonView.GetPoints()[0].GetY();
        double maxY = minY;
        for (int j = 1; j <= degree; j++) {
            minY = System.Math.Min(minY, polygonView.GetPoints()[j].GetY());
            maxY = System.Math.Max(maxY, polygonView.GetPoints()[j].GetY());
        }

        if (!NumericComparer.IsOrderedWithinUlps(minY, point.GetY(), maxY)) {
            return -1;
        }

        IntersectionList intersections = new();
        // The second end is the point plus (dirY − pointY, pointX − dirX), a vector perpendicular
        // to direction minus point. Example: point (0,0) and direction (1,0) give the end (0,-1).
        LineSegment2 ray = new(new DoublePoint2(point), new DoublePoint2(point.GetX() + direction.GetY() - point.GetY(), point.GetY() + point.GetX() - direction.GetX()));
        // The intersector is chosen by segmentKind's integer value and is passed this model and
        // the line.
        CurveMath.Intersectors[(int)segmentKind](this, ray, intersections);
        int nearestIndex = -1;
        // Starts at float.MaxValue, so any finite distance replaces it.
        double nearestDistance = float.MaxValue;
        for (int k = 0; k < intersections.GetCount(); k++) {
            double distance = point.EuclideanDistance(intersections.GetPoint(k));
            if (nearestDistance > distance) {
                nearestDistance = distance;
                nearestIndex = k;
            }
        }

        if (nearestIndex < 0) {
            return -1;
        }

        // extent is the largest absolute coordinate of the box; for example, x in [-3,5] and y in
        // [1,2] gives 5, and the distance test is made against it.
        double extent = System.Math.Max(System.Math.Max(maxX, maxY), -System.Math.Min(minX, minY));
        if (!NumericComparer.AreOverlapping(extent, extent + nearestDistance)) {
            return -1;
        }

        // The result is the entry of intersections row 0 at the nearest index, passed through
        // SnapToUnit.
        return NumericComparer.SnapToUnit(intersections[0][nearestIndex]);
    }

    public void TranslatePoints(SegmentKind segmentKind, Vector2D offset) {
        // The count of points moved comes from segmentKind's degree, while the view edited comes
        // from the stored kind; kind None moves nothing.
        int degree = CurveMath.GetDegree(segmentKind);
        for (int i = 0; i <= degree; i++) {
            switch (kind) {
                case SegmentKind.Line:
                    lineView[i].SetX(lineView[i].GetX() + offset.GetX());
                    lineView[i].SetY(lineView[i].GetY() + offset.GetY());
                    break;
                case SegmentKind.Curve:
                    curveView[i].SetX(curveView[i].GetX() + offset.GetX());
                    curveView[i].SetY(curveView[i].GetY() + offset.GetY());
                    break;
                case SegmentKind.Polygon:
                    polygonView[i].SetX(polygonView[i].GetX() + offset.GetX());
                    polygonView[i].SetY(polygonView[i].GetY() + offset.GetY());
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The bounds of a patch built from vectors, taken over start to end together with the polygon
    /// view, are narrowed to float and written into bounds.
    /// </summary>
    public void RenderPolygon(Vector22[] vectors, float lineWidth, double start, double end, ref BoundingBox3 bounds) {
        BilinearPatch patch = new();
        patch.SetPoints(vectors);
        BoundingBox5 box = new();
        box.AddCurve(patch, GetPolygonView(), start, end);
        bounds.SetAll((float)box.MinX(), (float)box.MinY(), (float)box.MaxX(), (float)box.MaxY());
    }

    /// <summary>
    /// Same as RenderPolygon, but with a Curve3 and the curve view.
    /// </summary>
    public void RenderCurve(Vector22[] vectors, float lineWidth, double start, double end, ref BoundingBox3 bounds) {
        Curve3 curve = new();
        curve.SetPoints(vectors);
        BoundingBox5 box = new();
        box.AddCurve(curve, GetCurveView(), start, end);
        bounds.SetAll((float)box.MinX(), (float)box.MinY(), (float)box.MaxX(), (float)box.MaxY());
    }
}
