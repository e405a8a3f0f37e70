/*
 * Finds where a four-point parametric curve crosses a line segment, or a horizontal or vertical
 * segment, and appends each crossing to a shared intersection list as a curve parameter, a line
 * parameter and a point. Each intersect method first records curve ends lying on the segment. When
 * checkEndpoints is set, it also records ends lying near the segment and segment ends near the
 * curve. It then solves a cubic for the remaining crossings; Refine checks and snaps every root,
 * and IsNewIntersection drops roots already recorded. A final neighbour pass removes or marks
 * entries joined by a stretch where the curve runs along the line.
 */
using System;

internal sealed partial class CurveClipper
{
    /// <summary>
    /// Control points 0 to 3; points 0 and 3 are the curve's ends at parameters 0 and 1, as
    /// AddCurveEndpoints and Refine use them.
    /// </summary>
    private BilinearPatch curve;
    private LineSegment2 line;
    /// <summary>
    /// Stays null after the two-argument constructor, so the intersect methods and RemoveDuplicates
    /// need the constructor that takes a list; nothing here clears it, so entries build up across
    /// calls.
    /// </summary>
    private IntersectionList intersections;
    /// <summary>
    /// When false, the tolerance-based checks for curve ends near the segment and segment ends near
    /// the curve are skipped; exact end hits are still added.
    /// </summary>
    private bool checkEndpoints;

    public CurveClipper(BilinearPatch curve, LineSegment2 line)
    {
        this.curve = curve;
        this.line = line;
        checkEndpoints = true;
    }

    public CurveClipper(BilinearPatch curve, LineSegment2 line, IntersectionList intersections)
    {
        this.curve = curve;
        this.line = line;
        this.intersections = intersections;
        checkEndpoints = true;
        intersections.SetCapacity(4);
    }

    public void SetCheckEndpoints(bool value)
    {
        checkEndpoints = value;
    }

    /// <summary>
    /// Tests the curve at the midpoint of each pair of neighbouring curve parameters (row 0 of the
    /// list). A negative distance means the midpoint is off the line, so the pair are separate
    /// crossings. Otherwise the curve runs along the line between them: an end entry is dropped, or
    /// both are marked as overlap. Trace with two non-end entries: MarkOverlap(0), index becomes 1,
    /// MarkOverlap(1), and the loop stops because last is 1.
    /// </summary>
    public void RemoveDuplicates()
    {
        // An empty list gives -1 and a single entry gives 0, so the loop does not run.
        int last = intersections.GetCount() - 1;
        int index = 0;
        while (index < last)
        {
            double middle = (intersections[0][index] + intersections[0][index + 1]) / 2d;
            DoublePoint2 point = curve.PointAt(middle);
            bool onEnd = false;
            if (line.DistanceTo(point, ref onEnd) < 0d)
            {
                index++;
            }
            else
            {
                // After a removal index stays put, so the MarkOverlap below marks the entry that
                // shifted into it; with [end A, B], A goes, B moves to 0, last drops to 0 and B is
                // marked.
                if (intersections.IsEndpoint(index))
                {
                    intersections.RemoveAt(index);
                    last--;
                }
                else if (intersections.IsEndpoint(index + 1))
                {
                    intersections.RemoveAt(index + 1);
                    last--;
                }
                else
                {
                    intersections.MarkOverlap(index++);
                }
                intersections.MarkOverlap(index);
            }
        }
    }

    /// <summary>
    /// Ends go in before the solver runs, so a root landing on an already recorded end is refused
    /// by IsNewIntersection; for example, a root snapped to 0 at a start point already in the list
    /// is refused.
    /// </summary>
    public int FindIntersections()
    {
        AddCurveEndpoints();
        if (checkEndpoints)
        {
            AddNearCurveEndpoints();
        }
        // Three slots, since a cubic has at most three real roots.
        double[] roots = new double[3];
        int count = SolveRoots(roots);
        for (int i = 0; i < count; i++)
        {
            double curveParam = roots[i];
            double lineParam = ProjectParameter(curveParam);
            DoublePoint2 point = new DoublePoint2();
            if (Refine(ref curveParam, ref lineParam, ref point, RefineMode.Line) && IsNewIntersection(curveParam, point))
            {
                intersections.Add(curveParam, lineParam, point);
            }
        }
        RemoveDuplicates();
        return intersections.GetCount();
    }

    /// <summary>
    /// Each control point becomes the cross product of its offset from line[0] with the line
    /// direction. That value is a signed distance scaled by the line length, so the curve meets the
    /// infinite line where X is zero. If any root fails a single-precision zero check, count and
    /// roots are replaced by solving between split parameters.
    /// </summary>
    public int SolveRoots(double[] roots)
    {
        double dx = line[1].GetX() - line[0].GetX();
        double dy = line[1].GetY() - line[0].GetY();
        BilinearPatch rotated = new BilinearPatch();
        for (int c = 0; c < 4; c++)
        {
            rotated[c].SetX((curve[c].GetY() - line[0].GetY()) * dx - (curve[c].GetX() - line[0].GetX()) * dy);
        }
        double a0, a1, a2, a3;
        rotated.GetCoefficientsX(out a0, out a1, out a2, out a3);
        int count = BilinearPatch.SolveCubic(a0, a1, a2, a3, roots);
        for (int i = 0; i < count; i++)
        {
            if (!NumericComparer.IsZeroSingle(rotated.PointAt(roots[i]).GetX()))
            {
                for (int j = 0; j < 4; j++)
                {
                    // Y becomes the dot product with the line direction, the position along the
                    // line, before the split parameters are taken.
                    rotated[j].SetY((curve[j].GetY() - line[0].GetY()) * dy + (curve[j].GetX() - line[0].GetX()) * dx);
                }
                double[] splits = new double[6];
                int splitCount = rotated.GetSplitParametersX(splits);
                count = rotated.SolveOnIntervals(splits, splitCount, 0d, BilinearPatch.CoordinateAxis.X, roots);
                break;
            }
        }
        return count;
    }

    public int FindRootsAlongX(double[] roots, double value)
    {
        return ComputeRootsX(curve, value, roots);
    }

    public int FindRootsAlongY(double[] roots, double value)
    {
        return ComputeRootsY(curve, value, roots);
    }

    /// <summary>
    /// Divides by the larger of |dx| and |dy| to keep the divisor away from zero. For a line from
    /// (0,0) to (10,1), a curve point with x 5 gives 0.5. Values outside 0..1 lie beyond the
    /// segment, and Refine filters them.
    /// </summary>
    public double ProjectParameter(double curveParam)
    {
        DoublePoint2 point = curve.PointAt(curveParam);
        double dx = line[1].GetX() - line[0].GetX();
        double dy = line[1].GetY() - line[0].GetY();
        if (Math.Abs(dx) > Math.Abs(dy))
        {
            return (point.GetX() - line[0].GetX()) / dx;
        }
        return (point.GetY() - line[0].GetY()) / dy;
    }

    /// <summary>
    /// Finds parameters where the curve's Y equals value, meaning crossings with a horizontal line,
    /// by moving value into the last coefficient, the constant term as the subtraction implies. The
    /// check and interval fallback work as in SolveRoots; ComputeRootsY mirrors this with X and Y
    /// swapped.
    /// </summary>
    public static int ComputeRootsX(BilinearPatch curve, double value, double[] roots)
    {
        double a0, a1, a2, a3;
        curve.GetCoefficientsY(out a0, out a1, out a2, out a3);
        a3 -= value;
        int count = BilinearPatch.SolveCubic(a0, a1, a2, a3, roots);
        for (int i = 0; i < count; i++)
        {
            if (!NumericComparer.AreEqualSingle(curve.PointAt(roots[i]).GetY(), value))
            {
                double[] splits = new double[6];
                int splitCount = curve.GetSplitParametersY(splits);
                count = curve.SolveOnIntervals(splits, splitCount, value, BilinearPatch.CoordinateAxis.Y, roots);
                break;
            }
        }
        return count;
    }

    public static int ComputeRootsY(BilinearPatch curve, double value, double[] roots)
    {
        double a0, a1, a2, a3;
        curve.GetCoefficientsX(out a0, out a1, out a2, out a3);
        a3 -= value;
        int count = BilinearPatch.SolveCubic(a0, a1, a2, a3, roots);
        for (int i = 0; i < count; i++)
        {
            if (!NumericComparer.AreEqualSingle(curve.PointAt(roots[i]).GetX(), value))
            {
                double[] splits = new double[6];
                int splitCount = curve.GetSplitParametersX(splits);
                count = curve.SolveOnIntervals(splits, splitCount, value, BilinearPatch.CoordinateAxis.X, roots);
                break;
            }
        }
        return count;
    }

    /// <summary>
    /// Horizontal segment at y from startX to endX. The point takes y exactly and the curve's x,
    /// and the line parameter is the fraction along x: startX 2, endX 6 and x 3 give 0.25. sort
    /// orders the list before the neighbour pass in RemoveDuplicates; FindIntersections never
    /// sorts.
    /// </summary>
    public int IntersectX(double y, double startX, double endX, bool sort)
    {
        AddCurveEndpointsOnHorizontal(startX, endX, y);
        if (checkEndpoints)
        {
            AddNearCurveEndpointsOnHorizontal(startX, endX, y);
        }
        double[] roots = new double[3];
        int count = ComputeRootsX(curve, y, roots);
        for (int i = 0; i < count; i++)
        {
            double curveParam = roots[i];
            DoublePoint2 point = new DoublePoint2(curve.PointAt(curveParam).GetX(), y);
            double lineParam = (point.GetX() - startX) / (endX - startX);
            if (Refine(ref curveParam, ref lineParam, ref point, RefineMode.Axis) && IsNewIntersection(curveParam, point))
            {
                intersections.Add(curveParam, lineParam, point);
            }
        }
        if (sort)
        {
            intersections.Sort();
        }
        RemoveDuplicates();
        return intersections.GetCount();
    }

    public int IntersectY(double x, double startY, double endY, bool sort)
    {
        AddCurveEndpointsOnVertical(startY, endY, x);
        if (checkEndpoints)
        {
            AddNearCurveEndpointsOnVertical(startY, endY, x);
        }
        double[] roots = new double[3];
        int count = ComputeRootsY(curve, x, roots);
        for (int i = 0; i < count; i++)
        {
            double curveParam = roots[i];
            DoublePoint2 point = new DoublePoint2(x, curve.PointAt(curveParam).GetY());
            double lineParam = (point.GetY() - startY) / (endY - startY);
            if (Refine(ref curveParam, ref lineParam, ref point, RefineMode.Axis) && IsNewIntersection(curveParam, point))
            {
                intersections.Add(curveParam, lineParam, point);
            }
        }
        if (sort)
        {
            intersections.Sort();
        }
        RemoveDuplicates();
        return intersections.GetCount();
    }

    /// <summary>
    /// i takes only 0 and 3, and i &gt;&gt; 1 maps them to curve parameters 0 and 1. A negative
    /// SideOf result means the point is not recorded.
    /// </summary>
    private void AddCurveEndpoints()
    {
        for (int i = 0; i < 4; i += 3)
        {
            double lineParam = line.SideOf(curve[i]);
            if (!(lineParam < 0d))
            {
                double curveParam = i >> 1;
                intersections.Add(curveParam, lineParam, curve[i]);
            }
        }
    }

    /// <summary>
    /// Only ends not already recorded get the second test, by DistanceTo; the segment's own ends
    /// are then checked against the curve.
    /// </summary>
    private void AddNearCurveEndpoints()
    {
        for (int i = 0; i < 4; i += 3)
        {
            double curveParam = i >> 1;
            if (!intersections.ContainsCurveParameter(curveParam))
            {
                bool onEnd = false;
                double lineParam = line.DistanceTo(curve[i], ref onEnd);
                if (!(lineParam < 0d))
                {
                    intersections.Add(curveParam, lineParam, curve[i]);
                }
            }
        }
        AddLineEndpoints();
    }

    /// <summary>
    /// For line parameters 0 and 1 not yet present, hit-tests that segment end against a model
    /// built from the curve, passing the other end as the second point; a non-negative result is
    /// the curve parameter to record.
    /// </summary>
    private void AddLineEndpoints()
    {
        for (int i = 0; i < 2; i++)
        {
            double lineParam = i;
            if (!intersections.ContainsLineParameter(lineParam))
            {
                BezierCurveModel model = new BezierCurveModel();
                model.SetPolygonView(curve);
                double curveParam = model.HitTestDistance(SegmentKind.Line, line[i], line[i != 0 ? 0 : 1]);
                if (!(curveParam < 0d))
                {
                    intersections.Add(curveParam, lineParam, line[i]);
                }
            }
        }
    }

    private void AddCurveEndpointsOnHorizontal(double start, double end, double level)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double lineParam = LineSegment2.ClassifyByY(curve[i], start, end, level);
            if (!(lineParam < 0d))
            {
                double curveParam = i >> 1;
                intersections.Add(curveParam, lineParam, curve[i]);
            }
        }
    }

    private void AddNearCurveEndpointsOnHorizontal(double start, double end, double level)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double curveParam = i >> 1;
            if (!intersections.ContainsCurveParameter(curveParam))
            {
                double lineParam = LineSegment2.DistanceAlongX(curve[i], start, end, level);
                if (!(lineParam < 0d))
                {
                    intersections.Add(curveParam, lineParam, curve[i]);
                }
            }
        }
        AddLineEndpoints();
    }

    private void AddCurveEndpointsOnVertical(double start, double end, double level)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double lineParam = LineSegment2.ClassifyByX(curve[i], start, end, level);
            if (!(lineParam < 0d))
            {
                double curveParam = i >> 1;
                intersections.Add(curveParam, lineParam, curve[i]);
            }
        }
    }

    private void AddNearCurveEndpointsOnVertical(double start, double end, double level)
    {
        for (int i = 0; i < 4; i += 3)
        {
            double curveParam = i >> 1;
            if (!intersections.ContainsCurveParameter(curveParam))
            {
                double lineParam = LineSegment2.DistanceAlongY(curve[i], start, end, level);
                if (!(lineParam < 0d))
                {
                    intersections.Add(curveParam, lineParam, curve[i]);
                }
            }
        }
        AddLineEndpoints();
    }

    /// <summary>
    /// Rejects line parameters below zero or above one plus a tolerance, snaps both parameters, and
    /// requires the line and curve points at them to intersect. Parameters become exact ends when
    /// the point, in single precision, equals an end point.
    /// </summary>
    private bool Refine(ref double curveParam, ref double lineParam, ref DoublePoint2 point, RefineMode mode)
    {
        if (!NumericComparer.IsBelowOnePlusEpsilon(lineParam))
        {
            return false;
        }
        if (!NumericComparer.IsNotNegativeSingle(lineParam))
        {
            return false;
        }
        curveParam = NumericComparer.SnapToUnit(curveParam);
        double t = curveParam;
        lineParam = NumericComparer.SnapToUnit(lineParam);
        double u = lineParam;
        DoublePoint2 linePoint = line.Lerp(u);
        DoublePoint2 curvePoint = curve.PointAt(t);
        if (!linePoint.IsIntersecting(curvePoint))
        {
            return false;
        }
        // The line point is kept when u is exactly 0 or 1, or in Line mode when t is interior. In
        // Line mode at a curve end the curve point is kept. In Axis mode with interior u the
        // caller's point stays, as it already holds the exact axis coordinate.
        if (u == 0d || u == 1d || mode == RefineMode.Line && t != 0d && t != 1d)
        {
            point = linePoint;
        }
        else if (mode == RefineMode.Line)
        {
            point = curvePoint;
        }
        Vector22 location = point.ToFloatPoint();
        if (location == line[0].ToFloatPoint())
        {
            lineParam = 0d;
        }
        else if (location == line[1].ToFloatPoint())
        {
            lineParam = 1d;
        }
        // Snapping needs the parameter to be near that end already, so a curve passing through its
        // start point again at another parameter keeps that parameter.
        if (location == curve[0].ToFloatPoint() && NumericComparer.AreEqualSingle(curveParam, 0d))
        {
            curveParam = 0d;
        }
        else if (location == curve[3].ToFloatPoint() && NumericComparer.AreEqualSingle(curveParam, 1d))
        {
            curveParam = 1d;
        }
        return true;
    }

    /// <summary>
    /// A candidate repeats an entry when both have the same point and either the same curve
    /// parameter or a curve midpoint within tolerance of that point, meaning both parameters lie on
    /// one crossing.
    /// </summary>
    private bool IsNewIntersection(double curveParam, DoublePoint2 point)
    {
        for (int i = 0; i < intersections.GetCount(); i++)
        {
            if (intersections.GetPoint(i) == point)
            {
                double existing = intersections[0][i];
                if (curveParam == existing)
                {
                    return false;
                }
                double middle = (existing + curveParam) / 2d;
                if (curve.PointAt(middle).IsWithinTolerance(point))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
