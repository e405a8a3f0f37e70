/// <summary>
/// Turns a quadratic curve, given as start, control and end, into an equivalent cubic and flattens
/// it into quadratic segments. The constructor raises the degree by deriving two handles from the
/// control point. ToSegments then halves the curve recursively with de Casteljau splitting into
/// four cubic pieces, ordered from start to end. Each piece becomes a three-point CoordinateSet
/// whose middle point is the midpoint of the piece's two handles. Only X and Y take part in any of
/// this arithmetic.
/// </summary>
internal struct CubicCurve {
    private Vector3D2 startPoint;
    private Vector3D2 startHandle;
    private Vector3D2 endHandle;
    private Vector3D2 endPoint;

    public CubicCurve(Vector3D2 start, Vector3D2 control, Vector3D2 end) {
        startPoint = start;
        startHandle = new Vector3D2(ElevateHandle(start.GetX(), control.GetX()), ElevateHandle(start.GetY(), control.GetY()));
        endHandle = new Vector3D2(ElevateHandle(end.GetX(), control.GetX()), ElevateHandle(end.GetY(), control.GetY()));
        endPoint = end;
    }

    /// <summary>
    /// Places the handle two thirds of the way from the endpoint toward the quadratic control; for
    /// example, endpoint x 0 and control x 3 give (0 + 6) / 3 = 2.
    /// </summary>
    private static double ElevateHandle(double endValue, double controlValue) {
        return (endValue + 2d * controlValue) / 3d;
    }

    public Vector3D2 GetStartPoint() {
        return startPoint;
    }

    public void SetStartPoint(Vector3D2 value) {
        startPoint = value;
    }

    public Vector3D2 GetStartHandle() {
        return startHandle;
    }

    public void SetStartHandle(Vector3D2 value) {
        startHandle = value;
    }

    public Vector3D2 GetEndHandle() {
        return endHandle;
    }

    public void SetEndHandle(Vector3D2 value) {
        endHandle = value;
    }

    public Vector3D2 GetEndPoint() {
        return endPoint;
    }

    public void SetEndPoint(Vector3D2 value) {
        endPoint = value;
    }

    public CoordinateSet[] ToSegments() {
        return Subdivide(this);
    }

    private static CoordinateSet[] Subdivide(CubicCurve curve) {
        System.Collections.Generic.List<CubicCurve> pieces = new System.Collections.Generic.List<CubicCurve>();
        // A depth of 4 yields four pieces, because each recursion level halves the count and
        // splits each curve once.
        CollectPieces(curve, 4, pieces);

        CoordinateSet[] result = new CoordinateSet[pieces.Count];
        for (int index = 0; index < pieces.Count; index++) {
            result[index] = ToCoordinateSet(pieces[index]);
        }

        return result;
    }

    private static CoordinateSet ToCoordinateSet(CubicCurve curve) {
        CoordinateSet set;
        set = default(CoordinateSet);

        set.SetFirst(curve.GetStartPoint());
        // Averaging the handles approximates the cubic piece with a single quadratic control
        // point.
        set.SetSecond(Midpoint(curve.GetStartHandle(), curve.GetEndHandle()));
        set.SetThird(curve.GetEndPoint());

        return set;
    }

    /// <summary>
    /// Recursion continues while count exceeds 2 and adds both halves at the last level, so count 4
    /// runs two levels and gives 2 × 2 = 4 pieces in curve order.
    /// </summary>
    private static void CollectPieces(CubicCurve curve, int count, System.Collections.Generic.List<CubicCurve> pieces) {
        CubicCurve[] halves = SplitInHalf(curve);
        if (count > 2) {
            int half = count / 2;
            foreach (CubicCurve piece in halves) {
                CollectPieces(piece, half, pieces);
            }

            return;
        }

        foreach (CubicCurve piece in halves) {
            pieces.Add(piece);
        }
    }

    /// <summary>
    /// Splits at t = 0.5 by averaging the control polygon three times; center lies on the curve and
    /// is shared by both halves, so the pieces join without gaps.
    /// </summary>
    private static CubicCurve[] SplitInHalf(CubicCurve curve) {
        CubicCurve[] halves = new CubicCurve[2];
        Vector3D2 first = Midpoint(curve.GetStartPoint(), curve.GetStartHandle());
        Vector3D2 middle = Midpoint(curve.GetStartHandle(), curve.GetEndHandle());
        Vector3D2 last = Midpoint(curve.GetEndHandle(), curve.GetEndPoint());
        Vector3D2 leftHandle = Midpoint(first, middle);
        Vector3D2 rightHandle = Midpoint(middle, last);
        Vector3D2 center = Midpoint(leftHandle, rightHandle);

        halves[0] = default(CubicCurve);
        halves[0].SetStartPoint(curve.GetStartPoint());
        halves[0].SetStartHandle(first);
        halves[0].SetEndHandle(leftHandle);
        halves[0].SetEndPoint(center);
        halves[1] = default(CubicCurve);
        halves[1].SetStartPoint(center);
        halves[1].SetStartHandle(rightHandle);
        halves[1].SetEndHandle(last);
        halves[1].SetEndPoint(curve.GetEndPoint());

        return halves;
    }

    private static Vector3D2 Midpoint(Vector3D2 a, Vector3D2 b) {
        return new Vector3D2((a.GetX() + b.GetX()) / 2d, (a.GetY() + b.GetY()) / 2d);
    }
}
