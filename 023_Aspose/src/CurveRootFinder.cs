/*
 * Finds where a cubic Bézier curve meets a line segment, or an axis-aligned clip line in
 * SubdivideU and SubdivideV, and hands each hit to the Comparer as a curve parameter, a parameter
 * along the segment and a point. Each search first adds curve endpoints that lie on the segment.
 * While checkEdges is set, it also adds endpoints that pass a second test and segment endpoints
 * found on the curve. It then solves a cubic for crossings, passes each root through
 * SnapIntersection and IsNewIntersection, and ends with RefineEdges. Searches write to result,
 * which only the three-argument constructor sets.
 */
using System;

internal sealed partial class CurveRootFinder
{
    /// <summary>
    /// Four control points, indexed 0 to 3: index 0 is the start at t = 0 and index 3 the end at t
    /// = 1.
    /// </summary>
    private BezierCurve2 curve;
    /// <summary>
    /// Two points: line parameter 0 is line[0] and 1 is line[1], as the key checks in
    /// SnapIntersection show.
    /// </summary>
    private LineSegment line;
    private Comparer result;
    /// <summary>
    /// Both constructors start this true, so the extra endpoint passes run unless SetCheckEdges
    /// turns them off.
    /// </summary>
    private bool checkEdges;

    public CurveRootFinder(BezierCurve2 outline, LineSegment clip)
    {
        curve = outline;
        line = clip;
        checkEdges = true;
    }

    public CurveRootFinder(BezierCurve2 outline, LineSegment clip, Comparer output)
    {
        curve = outline;
        line = clip;
        result = output;
        checkEdges = true;
        output.oai(4);
    }

    public void SetCheckEdges(bool next)
    {
        checkEdges = next;
    }

    /// <summary>
    /// Walks neighbouring pairs of recorded hits and tests the curve halfway between their
    /// parameters, so a stretch where the curve lies along the segment is treated differently from
    /// two separate crossings.
    /// </summary>
    public void RefineEdges()
    {
        int last = result.v() - 1;
        int index = 0;
        while (index < last)
        {
            // For recorded parameters 0.2 and 0.6, the curve is sampled at 0.4.
            double middle = (result[0][index] + result[0][index + 1]) / 2.0;
            SUB point = curve.d(middle);
            bool nearEdge = false;
            // A negative line parameter means the midpoint is off the segment, so the pair is kept
            // as it is and the walk moves on.
            if (line.d(point, ref nearEdge) < 0.0)
            {
                index++;
                continue;
            }

            // The midpoint lies on the segment, so one entry of the pair goes to result.oap and
            // last shrinks by one to match, or else both go to result.c.
            if (result.oak(index))
            {
                result.oap(index);
                last--;
            }
            else if (result.oak(index + 1))
            {
                result.oap(index + 1);
                last--;
            }
            else
            {
                result.c(index++);
            }
            result.c(index);
        }
    }

    /// <summary>
    /// Endpoint hits are added before the root solve, so IsNewIntersection can reject roots that
    /// repeat them. RefineEdges runs last, once every hit is in. The return value is the final
    /// count.
    /// </summary>
    public int Intersect()
    {
        AddCurveEndpoints();
        if (checkEdges)
        {
            AddCloseCurveEndpoints();
        }
        // A cubic has at most three real roots, so three slots are enough.
        double[] roots = new double[3];
        int count = FindEdgeRoots(roots);
        for (int i = 0; i < count; i++)
        {
            double t = roots[i];
            // The line parameter is recovered from the curve point itself, because the root gives
            // only the curve parameter.
            double lineParameter = NormalizedParameter(t);
            SUB outData = new SUB();
            if (SnapIntersection(ref t, ref lineParameter, ref outData, PointKind.Intersection) && IsNewIntersection(t, outData))
            {
                result.v(t, lineParameter, outData);
            }
        }

        RefineEdges();
        return result.v();
    }

    /// <summary>
    /// Turns the curve–line meeting into a cubic in one variable: the signed distance of the curve
    /// from the infinite line through the segment. Its roots are candidate crossings, which
    /// SnapIntersection later limits to the segment.
    /// </summary>
    public int FindEdgeRoots(double[] roots)
    {
        BezierCurve2 distance = new BezierCurve2();
        double dx = line[1].d() - line[0].d();
        double dy = line[1].v() - line[0].v();
        for (int i = 0; i < 4; i++)
        {
            // This is the cross product of the control point's offset from line[0] with the line
            // direction. For a line from (0,0) to (10,0), a point at height 3 gives 3·10 − x·0 =
            // 30. Because a Bézier curve is linear in its control points, these four values define
            // the distance curve.
            distance[i].d((curve[i].v() - line[0].v()) * dx - (curve[i].d() - line[0].d()) * dy);
        }

        distance.d(out double c0, out double c1, out double c2, out double c3);
        int count = BezierCurve2.d(c0, c1, c2, c3, roots);
        for (int j = 0; j < count; j++)
        {
            // A root whose distance does not evaluate to near zero shows that the direct cubic
            // solve was inaccurate. Every root is then recomputed by the second solver, and the
            // first result is discarded.
            if (!ApproxMath.IsNearZeroSingle(distance.d(roots[j]).d()))
            {
                for (int k = 0; k < 4; k++)
                {
                    // The second component holds the dot product of the offset with the line
                    // direction, which the second solver needs alongside the distance.
                    distance[k].v((curve[k].v() - line[0].v()) * dy + (curve[k].d() - line[0].d()) * dx);
                }

                double[] coefficients = new double[6];
                int degree = distance.d(coefficients);
                count = distance.d(coefficients, degree, 0.0, BezierCurve2.Direction.X, roots);
                break;
            }
        }

        return count;
    }

    public int SolveFixedU(double[] x_roots, double x)
    {
        return SolveLimitU(curve, x, x_roots);
    }

    public int SolveFixedV(double[] y_roots, double y)
    {
        return SolveLimitV(curve, y, y_roots);
    }

    /// <summary>
    /// Divides by the larger of |dx| and |dy| to avoid dividing by a tiny value. For a line from
    /// (0,0) to (10,2) and a curve point with x = 5, it returns 5 / 10 = 0.5.
    /// </summary>
    public double NormalizedParameter(double t)
    {
        SUB point = curve.d(t);
        double dx = line[1].d() - line[0].d();
        double dy = line[1].v() - line[0].v();
        if (Math.Abs(dx) > Math.Abs(dy))
        {
            return (point.d() - line[0].d()) / dx;
        }

        return (point.v() - line[0].v()) / dy;
    }

    /// <summary>
    /// Finds curve parameters where the curve's second coordinate equals x. This is the same
    /// accuracy check and fallback scheme as FindEdgeRoots, applied to a single axis.
    /// </summary>
    public static int SolveLimitU(BezierCurve2 outline, double x, double[] x_roots)
    {
        outline.v(out double c0, out double c1, out double c2, out double c3);
        // Subtracting x from the constant coefficient turns "coordinate equals x" into "cubic
        // equals zero".
        c3 -= x;
        int count = BezierCurve2.d(c0, c1, c2, c3, x_roots);
        for (int i = 0; i < count; i++)
        {
            // Each root must reproduce x within single precision; one failure sends all roots
            // through the second solver.
            if (!ApproxMath.AreEqualSingle(outline.d(x_roots[i]).v(), x))
            {
                double[] coefficients = new double[6];
                int degree = outline.v(coefficients);
                count = outline.d(coefficients, degree, x, BezierCurve2.Direction.Y, x_roots);
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Mirror of SolveLimitU on the first coordinate.
    /// </summary>
    public static int SolveLimitV(BezierCurve2 outline, double y, double[] y_roots)
    {
        outline.d(out double c0, out double c1, out double c2, out double c3);
        c3 -= y;
        int count = BezierCurve2.d(c0, c1, c2, c3, y_roots);
        for (int i = 0; i < count; i++)
        {
            if (!ApproxMath.AreEqualSingle(outline.d(y_roots[i]).d(), y))
            {
                double[] coefficients = new double[6];
                int degree = outline.d(coefficients);
                count = outline.d(coefficients, degree, y, BezierCurve2.Direction.X, y_roots);
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Clips against the line where the second coordinate equals Lx, with positions along it
    /// measured from Hx to y. The endpoint passes run first, the axis roots second, and RefineEdges
    /// last, as in Intersect.
    /// </summary>
    public int SubdivideU(double Lx, double Hx, double y, bool firsttime)
    {
        AddCurveEndpointsU(Hx, y, Lx);
        if (checkEdges)
        {
            AddCloseCurveEndpointsU(Hx, y, Lx);
        }

        double[] roots = new double[3];
        int count = SolveLimitU(curve, Lx, roots);
        for (int i = 0; i < count; i++)
        {
            double t = roots[i];
            // The hit point's second coordinate is set to Lx exactly, rather than taken from the
            // curve, so it sits on the clip line.
            SUB point = new SUB(curve.d(t).d(), Lx);
            // For Hx = 0 and y = 10, a hit at first coordinate 4 gives a line parameter of 0.4.
            double lineParameter = (point.d() - Hx) / (y - Hx);
            if (SnapIntersection(ref t, ref lineParameter, ref point, PointKind.Clipped) && IsNewIntersection(t, point))
            {
                result.v(t, lineParameter, point);
            }
        }

        if (firsttime)
        {
            result.oar();
        }

        RefineEdges();
        return result.v();
    }

    /// <summary>
    /// Mirror of SubdivideU with the coordinates swapped: the clip line is where the first
    /// coordinate equals Lx.
    /// </summary>
    public int SubdivideV(double Lx, double Hx, double y, bool firsttime)
    {
        AddCurveEndpointsV(Hx, y, Lx);
        if (checkEdges)
        {
            AddCloseCurveEndpointsV(Hx, y, Lx);
        }

        double[] roots = new double[3];
        int count = SolveLimitV(curve, Lx, roots);
        for (int i = 0; i < count; i++)
        {
            double t = roots[i];
            SUB point = new SUB(Lx, curve.d(t).v());
            double lineParameter = (point.v() - Hx) / (y - Hx);
            if (SnapIntersection(ref t, ref lineParameter, ref point, PointKind.Clipped) && IsNewIntersection(t, point))
            {
                result.v(t, lineParameter, point);
            }
        }

        if (firsttime)
        {
            result.oar();
        }

        RefineEdges();
        return result.v();
    }

    /// <summary>
    /// Checks only the control points at indices 0 and 3, the loop stepping 0 then 3. A negative
    /// line parameter marks an endpoint off the segment, and such endpoints are skipped.
    /// </summary>
    private void AddCurveEndpoints()
    {
        for (int i = 0; i < 4; i += 3)
        {
            double lineParameter = line.d(curve[i]);
            if (!(lineParameter < 0.0))
            {
                // i >> 1 maps index 0 to t = 0 and index 3 to t = 1.
                double t = i >> 1;
                result.v(t, lineParameter, curve[i]);
            }
        }
    }

    /// <summary>
    /// Tests only the endpoints result.d does not already report at their t, using the flagged
    /// overload of line.d instead of the one in AddCurveEndpoints. The pass then goes on to the
    /// segment endpoints.
    /// </summary>
    private void AddCloseCurveEndpoints()
    {
        for (int i = 0; i < 4; i += 3)
        {
            double t = i >> 1;
            if (!result.d(t))
            {
                bool new_eps = false;
                double lineParameter = line.d(curve[i], ref new_eps);
                if (!(lineParameter < 0.0))
                {
                    result.v(t, lineParameter, curve[i]);
                }
            }
        }

        AddLineEndpoints();
    }

    /// <summary>
    /// For line parameters 0 and 1 that are not already recorded, searches the curve for the
    /// matching segment endpoint.
    /// </summary>
    private void AddLineEndpoints()
    {
        for (int i = 0; i < 2; i++)
        {
            double lineParameter = i;
            if (!result.v(lineParameter))
            {
                ParamSolver solver = new ParamSolver();
                solver.d(curve);
                // The Nearest mode is given the endpoint and the opposite endpoint. A negative t
                // means no curve parameter was found, and the endpoint is skipped.
                double t = solver.d(SolverMode.Nearest, line[i], line[(i == 0) ? 1 : 0]);
                if (!(t < 0.0))
                {
                    result.v(t, lineParameter, line[i]);
                }
            }
        }
    }

    private void AddCurveEndpointsU(double x, double y, double clip_coord)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double lineParameter = LineSegment.d(curve[i], x, y, clip_coord);
            if (!(lineParameter < 0.0))
            {
                double t = i >> 1;
                result.v(t, lineParameter, curve[i]);
            }
        }
    }

    private void AddCloseCurveEndpointsU(double x, double y, double clip_coord)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double t = i >> 1;
            if (!result.d(t))
            {
                double lineParameter = LineSegment.c(curve[i], x, y, clip_coord);
                if (!(lineParameter < 0.0))
                {
                    result.v(t, lineParameter, curve[i]);
                }
            }
        }

        AddLineEndpoints();
    }

    private void AddCurveEndpointsV(double y, double x, double clip_coord)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double lineParameter = LineSegment.v(curve[i], y, x, clip_coord);
            if (!(lineParameter < 0.0))
            {
                double t = i >> 1;
                result.v(t, lineParameter, curve[i]);
            }
        }
    }

    private void AddCloseCurveEndpointsV(double y, double x, double clip_coord)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double t = i >> 1;
            if (!result.d(t))
            {
                double lineParameter = LineSegment.t(curve[i], y, x, clip_coord);
                if (!(lineParameter < 0.0))
                {
                    result.v(t, lineParameter, curve[i]);
                }
            }
        }

        AddLineEndpoints();
    }

    /// <summary>
    /// Accepts a candidate only when its line parameter passes both ApproxMath range checks and the
    /// snapped line and curve points pass linePoint.c. It also picks the point to record and forces
    /// parameters to exactly 0 or 1 at shared endpoints.
    /// </summary>
    private bool SnapIntersection(ref double t, ref double clip_1, ref SUB CP, PointKind which)
    {
        if (!ApproxMath.IsBelowOneSingle(clip_1))
        {
            return false;
        }

        if (!ApproxMath.IsNotNegativeSingle(clip_1))
        {
            return false;
        }

        // Both parameters are snapped before the points are evaluated, so the comparison and the
        // recorded point use the final values.
        t = ApproxMath.SnapToUnit(t);
        double curveParameter = t;
        double lineParameter = (clip_1 = ApproxMath.SnapToUnit(clip_1));
        SUB linePoint = line.d(lineParameter);
        SUB curvePoint = curve.d(curveParameter);
        if (!linePoint.c(curvePoint))
        {
            return false;
        }

        // At a segment end, or for an Intersection strictly inside the curve, the line point is
        // used. Another Intersection takes the curve point. A Clipped hit inside the segment keeps
        // the caller's point.
        if (lineParameter == 0.0 || lineParameter == 1.0 || (which == PointKind.Intersection && curveParameter != 0.0 && curveParameter != 1.0))
        {
            CP = linePoint;
        }
        else if (which == PointKind.Intersection)
        {
            CP = curvePoint;
        }

        // If the chosen point has the same key as an endpoint, the matching parameter is set
        // exactly. The curve parameter changes only when it was already within tolerance of 0 or
        // 1.
        Arc key = CP.jys();
        if (key == line[0].jys())
        {
            clip_1 = 0.0;
        }
        else if (key == line[1].jys())
        {
            clip_1 = 1.0;
        }

        if (key == curve[0].jys() && ApproxMath.AreEqualSingle(t, 0.0))
        {
            t = 0.0;
        }
        else if (key == curve[3].jys() && ApproxMath.AreEqualSingle(t, 1.0))
        {
            t = 1.0;
        }

        return true;
    }

    /// <summary>
    /// Rejects a hit whose point equals a recorded one when the parameters match, or when the curve
    /// at their average parameter passes the v check against that point.
    /// </summary>
    private bool IsNewIntersection(double t, SUB CP)
    {
        for (int i = 0; i < result.v(); i++)
        {
            if (!(result.oaj(i) != CP))
            {
                double existing = result[0][i];
                if (t == existing)
                {
                    return false;
                }

                // For recorded t 0.3 and new t 0.5, the curve is tested at 0.4.
                double middle = (existing + t) / 2.0;
                if (curve.d(middle).v(CP))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
