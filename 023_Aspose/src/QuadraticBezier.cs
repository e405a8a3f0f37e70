/*
 * Models a quadratic Bezier curve as three control points and supplies the numeric pieces used
 * around it: de Casteljau evaluation, half-derivatives, sub-curves rebuilt from three sampled
 * points and conversion to a four-point curve. Static helpers solve a t^2 + b t + c = 0, fall back
 * to a linear solve when a is zero or tiny, and filter roots to the unit range with snapping and
 * de-duplication. Geometric tests such as triangle separation, barycentric containment and
 * convexity work directly on the control polygon. Tolerances come from ApproxMath throughout, so
 * results near boundaries depend on those helpers.
 */
using System;

internal sealed class QuadraticBezier
{
    /// <summary>
    /// Index 0 is the start point, 1 the off-curve control point and 2 the end point; most members
    /// assume exactly three entries.
    /// </summary>
    public PointD[] Points;

    public QuadraticBezier()
    {
        Points = new PointD[3] { new PointD(), new PointD(), new PointD() };
    }

    public QuadraticBezier(PointD[] points)
    {
        // Keeps the caller's array itself, so later changes to either side are shared.
        Points = points;
    }

    public QuadraticBezier(QuadraticBezier other)
    {
        // Deep copy: each point is rebuilt from the other curve's points.
        Points = new PointD[3] { new PointD(other[0]), new PointD(other[1]), new PointD(other[2]) };
    }

    public PointD[] GetPoints()
    {
        return Points;
    }

    public PointD this[int index]
    {
        get { return Points[index]; }
        set { Points[index] = value; }
    }

    /// <summary>
    /// Degree elevation: the result has points P0, (P0 + 2*P1)/3, (P2 + 2*P1)/3 and P2, which trace
    /// the same curve. Slot 2 first holds a copy of P1 so slots 1 and 2 can both be derived from
    /// it; slot 1 must be computed before slot 2 is overwritten.
    /// </summary>
    public BezierCurve2 Subdivide()
    {
        BezierCurve2 bezierb = new BezierCurve2();
        bezierb[0] = new PointD(this[0]);
        bezierb[2] = new PointD(this[1]);
        bezierb[3] = new PointD(this[2]);
        bezierb[1].SetX((bezierb[0].GetX() + bezierb[2].GetX() * 2) / 3);
        bezierb[1].SetY((bezierb[0].GetY() + bezierb[2].GetY() * 2) / 3);
        bezierb[2].SetX((bezierb[3].GetX() + bezierb[2].GetX() * 2) / 3);
        bezierb[2].SetY((bezierb[3].GetY() + bezierb[2].GetY() * 2) / 3);

        return bezierb;
    }

    /// <summary>
    /// Solves the quadratic, then keeps only roots in the unit range; roots needs room for two
    /// values.
    /// </summary>
    public static int QuadraticRootsInRange(double a, double b, double c, double[] roots)
    {
        double[] array = new double[2];

        int firkorder = QuadraticBezier.QuadraticRoots(a, b, c, array);

        return QuadraticBezier.UniqueUnitRoots(array, firkorder, roots);
    }

    /// <summary>
    /// Normalises to t^2 + 2*Ak*t + Bk = 0 and returns the count written into roots. Example: a=1,
    /// b=-3, c=2 gives Ak=-1.5, Bk=2, Ak^2=2.25, sqrt(0.25)=0.5, roots 2 and 1, so it returns 2.
    /// </summary>
    public static int QuadraticRoots(double a, double b, double c, double[] roots)
    {
        if (a == 0)
        {
            return QuadraticBezier.LinearRoot(b, c, roots);
        }

        double sequenceAk = b / (2 * a);

        double sequenceBk = c / a;

        // A tiny but nonzero a that makes the normalised coefficients huge is treated as linear,
        // avoiding roots blown up by the division.
        if (ApproxMath.IsNearZeroSingle(a))
        {
            if (ApproxMath.IsLargeMagnitude(sequenceAk) || ApproxMath.IsLargeMagnitude(sequenceBk))
                return QuadraticBezier.LinearRoot(b, c, roots);
        }

        double sequenceAk2 = sequenceAk * sequenceAk;

        // A negative discriminant gives no real roots unless it is within relative tolerance of
        // zero, in which case it is treated as a double root.
        if (!ApproxMath.AreEqualRelative(sequenceAk2, sequenceBk))
        {
            if (sequenceAk2 < sequenceBk)
                return 0;
        }

        double zerot = 0;
        // When Ak^2 does not exceed Bk the square root stays 0, so both roots equal -Ak.
        if (sequenceAk2 > sequenceBk)
            zerot = System.Math.Sqrt(sequenceAk2 - sequenceBk);


        roots[0] = zerot - sequenceAk;
        roots[1] = -zerot - sequenceAk;

        // Two roots that are relatively equal collapse to one, with roots[0] being the kept value.
        if (!ApproxMath.AreEqualRelative(roots[0], roots[1]))
            return 2;

        return 1;
    }

    /// <summary>
    /// Copies into result, at most count entries, those roots ApproxMath accepts as within the unit
    /// range, snapping values near 0 to 0 and values above 1 to 1, and skipping any approximately
    /// equal to a root already kept.
    /// </summary>
    public static int UniqueUnitRoots(double[] roots, int count, double[] result)
    {
        int len = 0;

        for (int i = 0; i < count; i++)
        {
            double p = roots[i];

            if (!ApproxMath.IsNotNegativeSingle(p))
                continue;

            if (!ApproxMath.IsBelowOneSingle(p))
                continue;

            if (ApproxMath.IsBelowEpsilonSingle(p))
                p = 0;
            else if (ApproxMath.IsAboveOneSingle(p))
                p = 1;

            bool duplicate = false;
            for (int j = 0; j < len; j++)
            {
                if (ApproxMath.AreEqualSingle(result[j], p))
                {
                    duplicate = true;
                    break;
                }
            }
            if (!duplicate)
                result[len++] = p;
        }
        return len;
    }

    public QuadraticBezier AssignPoints(Arc[] arcs)
    {
        Points[0].Assign(arcs[0]);
        Points[1].Assign(arcs[1]);
        Points[2].Assign(arcs[2]);

        return this;
    }

    public QuadraticBezier AssignPointsFromArray(PointD[] points)
    {
        Points[0].Assign(points[0]);
        Points[1].Assign(points[1]);
        Points[2].Assign(points[2]);

        return this;
    }

    /// <summary>
    /// Bernstein form (1-t)^2*P0 + 2t(1-t)*P1 + t^2*P2; at t=0.5 the weights are 0.25, 0.5, 0.25.
    /// At exactly 0 or 1 the stored point object itself is returned, not a copy.
    /// </summary>
    public PointD PointAt(double position)
    {
        if (position == 0)
            return Points[0];
        else if (position == 1)
            return Points[2];
        double t = 1 - position;
        double tt = t * t;
        double tdobl2 = 2 * t * position;
        double dd = position * position;
        return new PointD(tt * Points[0].GetX() + tdobl2 * Points[1].GetX() + dd * Points[2].GetX(),
                  tt * Points[0].GetY() + tdobl2 * Points[1].GetY() + dd * Points[2].GetY());
    }

    /// <summary>
    /// Asks ApproxMath whether the three x coordinates, in control-point order, satisfy its between
    /// test.
    /// </summary>
    public bool IsMonotoneX()
    {
        return ApproxMath.IsBetweenDouble(this[0].GetX(), this[1].GetX(), this[2].GetX());
    }

    public bool IsMonotoneY()
    {
        return ApproxMath.IsBetweenDouble(this[0].GetY(), this[1].GetY(), this[2].GetY());
    }

    /// <summary>
    /// The x derivative 2[(P1-P0) + t(P0-2P1+P2)] vanishes at t = (P0-P1)/(P0-2P1+P2). Example: x
    /// values 0, 2, 1 give 2/3; root is written only when 1 is returned.
    /// </summary>
    public int RootsX(ref double root)
    {
        double sa = Points[0].GetX();
        double sb = Points[1].GetX();
        double sc = Points[2].GetX();
        return QuadraticBezier.UnitDivide(sa - sb, sa - sb - sb + sc, ref root);
    }

    public int RootsY(ref double root)
    {
        double sa = Points[0].GetY();
        double sb = Points[1].GetY();
        double sc = Points[2].GetY();
        return QuadraticBezier.UnitDivide(sa - sb, sa - sb - sb + sc, ref root);
    }

    /// <summary>
    /// The result is judged by ApproxMath.IsZeroOrTiny against a scale equal to the largest
    /// absolute coordinate among all six control values.
    /// </summary>
    public bool OverlapsRect(int width, int height)
    {
        BoundsSolver wi = new BoundsSolver();
        wi.Initialize(this, width, height);
        wi.Solve();

        double tpromax = wi.Evaluate(this);

        double mix = Math.Min(Math.Min(Math.Min(Math.Min(Math.Min(this[0].GetX(), this[0].GetY()), this[1].GetX()), this[1].GetY()), this[2].GetX()), this[2].GetY());
        double max = Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(this[0].GetX(), this[0].GetY()), this[1].GetX()), this[1].GetY()), this[2].GetX()), this[2].GetY());

        max = Math.Max(max, -mix);

        return ApproxMath.IsZeroOrTiny(tpromax, max);
    }

    /// <summary>
    /// Returns half of the true derivative, from the coefficients (t-1), (1-2t) and t applied to
    /// P0, P1 and P2.
    /// </summary>
    public Bounds DerivativeAt(double t)
    {
        double vector1 = t - 1;
        double vector2 = 1 - 2 * t;
        double vector3 = t;

        Bounds result = new Bounds(
            vector1 * Points[0].GetX() + vector2 * Points[1].GetX() + vector3 * Points[2].GetX(),
            vector1 * Points[0].GetY() + vector2 * Points[1].GetY() + vector3 * Points[2].GetY()
            );

        if (result.GetX() == 0 && result.GetY() == 0 && ApproxMath.IsZeroOrOne(t)) // the curve has a turn and we are in the end point
            result = Points[2] - Points[0];


        return result;
    }

    /// <summary>
    /// True when both other points lie near the start point.
    /// </summary>
    public bool IsDegenerate()
    {
        return this[0].IsNear(this[1]) && this[0].IsNear(this[2]);
    }

    /// <summary>
    /// Both dot products positive means the angles at P0 and P2 are acute, so P1 projects strictly
    /// inside the chord. Example: (0,0), (1,1), (2,0) passes, while (0,0), (3,1), (2,0) fails.
    /// </summary>
    public bool IsConvexPolygon()
    {
        Bounds v01 = this[0] - this[1];
        Bounds v02 = this[0] - this[2];
        Bounds v12 = this[1] - this[2];
        return v02.Dot(v01) > 0 && v02.Dot(v12) > 0;
    }

    /// <summary>
    /// Each edge of this control triangle is a candidate separating line: if this curve's opposite
    /// corner lies off the line and none of the other curve's points lies strictly on the same
    /// side, the method returns false at once and leaves intersects untouched. Otherwise it sets
    /// intersects and returns true.
    /// </summary>
    public bool IntersectsCurve(QuadraticBezier other, ref bool intersects)
    {
        bool ret = true;
        for (int i = 0; i < 3; ++i) //description's three range lines, every iteration have to find out whether the rib surrounded by lines have the points inside.
        {
            PointD[] line = new PointD[2];
            this.GetSubControlPoints(i, line);
            double lx1 = line[0].GetX();
            double ly1 = line[0].GetY();
            double lx2 = line[1].GetX();
            double ly2 = line[1].GetY();

            double a1 = lx2 - lx1;
            double b1 = ly2 - ly1;

            double result1 = (Points[i].GetY() - ly1) * a1 - (Points[i].GetX() - lx1) * b1;
            if (!ApproxMath.IsNearZeroSingle(result1))
            {
                ret = false;
                //intersect
                bool haveInterscet = false;
                for (int j = 0; j < 3; ++j)///whether the rib surrounded by two line(contains origin line) have the points inside.
                {
                    double result2 = (other[j].GetY() - ly1) * a1 - (other[j].GetX() - lx1) * b1;
                    if (result2 * result1 > 0 && !ApproxMath.IsNearZeroDouble(result2))
                    {
                        haveInterscet = true;
                        break;
                    }
                }
                if (!haveInterscet)
                    return false;
            }
        }

        // ret is still true only when every corner lay near its opposite edge, meaning this
        // control polygon is flat. It then becomes false if neither of the other curve's endpoints
        // is shared and either lies in the triangle.
        if (ret)
        {
            if (!QuadraticBezier.HasEndpoint(Points, other.Points[0]))
            {
                if (!QuadraticBezier.HasEndpoint(Points, other.Points[2]))
                {
                    if (QuadraticBezier.IsPointInTriangle(Points, other.Points[0]) || QuadraticBezier.IsPointInTriangle(Points, other.Points[2]))
                        ret = false;
                }
            }
        }
        intersects = ret;
        return true;
    }

    public bool IntersectsBezier(BezierCurve2 curve, ref bool intersects)
    {
        return curve.IntersectsQuadratic(this, ref intersects);
    }

    public static bool HasEndpoint(PointD[] points, PointD point)
    {
        // Uses PointD's == operator on the start and end points only.
        return points[0] == point || points[2] == point;
    }

    /// <summary>
    /// Barycentric test with P0 as origin, u along P2-P0 and v along P1-P0. The inequalities are
    /// scaled by the determinant instead of dividing, with the branch keeping their direction for
    /// either sign; a zero determinant always yields false.
    /// </summary>
    public static bool IsPointInTriangle(PointD[] points, PointD point)
    {
        Bounds side12 = points[2] - points[0];
        Bounds side1p = points[1] - points[0];
        double _dot, _dot12p, dotu, dotv;
        Bounds sidep = point - points[0];

        double dot12 = side12.Dot(side12);
        _dot = side12.Dot(side1p);
        double dot = side12.Dot(sidep);
        double dot1p = side1p.Dot(side1p);
        double dotp2 = side1p.Dot(sidep);
        _dot12p = dot12 * dot1p - _dot * _dot;
        dotu = dot1p * dot - _dot * dotp2;
        dotv = dot12 * dotp2 - _dot * dot;


        if (_dot12p >= 0)
            return dotu >= 0 && dotv >= 0 && (dotu + dotv) < _dot12p;
        else
            return dotu <= 0 && dotv <= 0 && (dotu + dotv) > _dot12p;
    }

    /// <summary>
    /// Fills line with the two indices other than corner, using bit tricks. Traced: corner 0 gives
    /// 1,2; corner 1 gives 0,2; corner 2 gives 1,0.
    /// </summary>
    public void GetSubControlPoints(int corner, PointD[] line)
    {
        for (int i = 1; i < 3; i++)
        {
            int index = i ^ corner;
            index -= corner;
            index &= ~(index >> 2);
            line[i - 1] = Points[index];
        }
    }

    /// <summary>
    /// Samples the curve at from, the midpoint and to. Because B(0.5) = P0/4 + P1/2 + P2/4, the
    /// control point is 2*mid - (start+end)/2. Example: (0,0), (1,2), (2,0) gives mid (1,1) and
    /// control (1,2). The full range returns this instance itself.
    /// </summary>
    public QuadraticBezier SubCurve(double from, double to)
    {
        if (0 == from && 1 == to)
            return this;

        QuadraticBezier ret = new QuadraticBezier();
        double xtemp = 0;

        ret[0].SetX(xtemp = QuadraticBezier.EvaluateX(Points, from));
        double ax = xtemp;
        ret[0].SetY(xtemp = QuadraticBezier.EvaluateY(Points, from));
        double ay = xtemp;

        double bx = QuadraticBezier.EvaluateX(Points, (from + to) / 2);
        double by = QuadraticBezier.EvaluateY(Points, (from + to) / 2);

        ret[2].SetX(xtemp = QuadraticBezier.EvaluateX(Points, to));
        double cx = xtemp;
        ret[2].SetY(xtemp = QuadraticBezier.EvaluateY(Points, to));
        double cy = xtemp;

        ret[1].SetX(2 * bx - (ax + cx) / 2);
        ret[1].SetY(2 * by - (ay + cy) / 2);

        return ret;
    }

    /// <summary>
    /// Builds a temporary curve from the first three arcs and delegates to ComputeIntersection.
    /// </summary>
    public static PointD IntersectRange(Arc[] arcs, PointD start, PointD end, double from, double to)
    {
        QuadraticBezier p = new QuadraticBezier();
        p.AssignPoints(arcs);
        return p.ComputeIntersection(start, end, from, to);

    }

    /// <summary>
    /// Where the chosen endpoint shares an x or y with the control point, that exact coordinate is
    /// copied into point so rounding cannot drift it.
    /// </summary>
    public void ClampEndpoint(int index, ref PointD point)
    {
        if (Points[index].GetX() == Points[1].GetX())
            point.SetX(Points[index].GetX());
        if (Points[index].GetY() == Points[1].GetY())
            point.SetY(Points[index].GetY());
    }

    public PointD ComputeIntersection(PointD start, PointD end, double from, double to)
    {
        PointD ret = new PointD();
        QuadraticBezier tempb = this.SubCurve(from, to);
        // Two lines run from start and end along the sub-curve's tangents at its ends, which are
        // the directions to its control point.
        LineSegment c1 = new LineSegment(start, tempb[1] + (start - tempb[0]));
        LineSegment c2 = new LineSegment(end, tempb[1] + (end - tempb[2]));

        Comparer ots = new Comparer();
        ots.Intersect(c1, c2);

        // Only a single reported hit with both first entries nonnegative is accepted; any other
        // outcome returns the midpoint of the two lines' far points without clamping.
        if (ots.GetCount() == 1 && ots[0][0] >= 0 && ots[1][0] >= 0)
            ret = ots.GetPoint(0);
        else
            return PointD.Midpoint(c1[1], c2[1]);

        if (from == 0 || to == 0)
            this.ClampEndpoint(0, ref ret);
        if (from == 1 || to == 1)
            this.ClampEndpoint(2, ref ret);
        // Coordinates within ApproxMath's small tolerance of start's, or else end's, are snapped
        // to them.
        if (ApproxMath.IsLessUlpSmall(ret.GetX(), start.GetX()))
            ret.SetX(start.GetX());
        else if (ApproxMath.IsLessUlpSmall(ret.GetX(), end.GetX()))
            ret.SetX(end.GetX());

        if (ApproxMath.IsLessUlpSmall(ret.GetY(), start.GetY()))
            ret.SetY(start.GetY());
        else if (ApproxMath.IsLessUlpSmall(ret.GetY(), end.GetY()))
            ret.SetY(end.GetY());

        return ret;
    }

    /// <summary>
    /// Both this and FindRoots build a CubicRootFinder over the curve argument, not this instance's
    /// points.
    /// </summary>
    public int CountIntersections(QuadraticBezier curve, double value, double[] roots)
    {
        CubicRootFinder es = new CubicRootFinder(curve);
        return es.CountRoots(value, roots);
    }

    public int FindRoots(QuadraticBezier curve, double value, double[] roots)
    {
        CubicRootFinder es = new CubicRootFinder(curve);
        return es.FindRoots(value, roots);
    }

    /// <summary>
    /// Same filtering as QuadraticRootsInRange, but solves through QuadraticRootsSigned, which
    /// follows the same steps as QuadraticRoots.
    /// </summary>
    public static int QuadraticRootsClamped(double a, double b, double c, double[] roots)
    {
        double[] array = new double[2];

        int firkorder = QuadraticBezier.QuadraticRootsSigned(a, b, c, array);

        return QuadraticBezier.UniqueUnitRoots(array, firkorder, roots);
    }

    public static int QuadraticRootsSigned(double a, double b, double c, double[] roots)
    {
        if (a == 0)
        {
            return QuadraticBezier.LinearRoot(b, c, roots);
        }


        double sequenceAk = b / (2 * a);


        double sequenceBk = c / a;


        if (ApproxMath.IsNearZeroSingle(a))
        {
            if (ApproxMath.IsLargeMagnitude(sequenceAk) || ApproxMath.IsLargeMagnitude(sequenceBk))
                return QuadraticBezier.LinearRoot(b, c, roots);
        }

        double sequenceAkAk = sequenceAk * sequenceAk;

        if (!ApproxMath.AreEqualRelative(sequenceAkAk, sequenceBk))
        {

            if (sequenceAkAk < sequenceBk)
                return 0;


        }

        double zero = 0;
        if (sequenceAkAk > sequenceBk)
            zero = Math.Sqrt(sequenceAkAk - sequenceBk);

        roots[0] = zero - sequenceAk;
        roots[1] = -zero - sequenceAk;

        if (!ApproxMath.AreEqualRelative(roots[0], roots[1]))
            return 2;

        return 1;
    }

    private static double Lerp(double from, double to, double t)
    {
        return from + ((to - from) * t);
    }


    /// <summary>
    /// De Casteljau in one dimension. Example: 0, 2, 1 at t=0.5 interpolates to 1 and 1.5, then
    /// 1.25. Exact 0 and 1 return the end values directly.
    /// </summary>
    private static double EvaluateQuadratic(double p0, double p1, double p2, double t)
    {
        if (0 == t)
            return p0;
        else if (1 == t)
            return p2;

        double ret1 = QuadraticBezier.Lerp(p0, p1, t);
        double ret2 = QuadraticBezier.Lerp(p1, p2, t);

        return QuadraticBezier.Lerp(ret1, ret2, t);
    }

    private static double EvaluateX(PointD[] points, double t)
    {
        return QuadraticBezier.EvaluateQuadratic(points[0].GetX(), points[1].GetX(), points[2].GetX(), t);
    }

    private static double EvaluateY(PointD[] points, double t)
    {
        return QuadraticBezier.EvaluateQuadratic(points[0].GetY(), points[1].GetY(), points[2].GetY(), t);
    }

    /// <summary>
    /// Flips signs so numer is nonnegative, then accepts only a ratio strictly between 0 and 1. A
    /// zero denominator, a zero numerator, numer &gt;= denom (including any negative denom) or an
    /// underflow to 0 returns 0 and leaves ratio untouched.
    /// </summary>
    private static int UnitDivide(double numer, double denom, ref double ratio)
    {
        if (numer < 0)
        {
            numer = -numer;
            denom = -denom;
        }

        if (denom == 0 || numer == 0 || numer >= denom)
            return 0;

        double result = numer / denom;

        if (result == 0)
            return 0;

        ratio = result;

        return 1;
    }

    /// <summary>
    /// Solves b*t + c = 0. Example: b=2, c=-1 writes 0.5. A near-zero b writes 0 but counts it only
    /// when c is exactly 0.
    /// </summary>
    private static int LinearRoot(double b, double c, double[] roots)
    {
        if (ApproxMath.IsNearZeroSingle(b))
        {
            roots[0] = 0;
            if (c == 0)
                return 1;
            else
                return 0;
        }
        roots[0] = -c / b;
        return 1;
    }

}
