/*
 * Reduces four or three 2D points to the simplest shape they describe: a point, a segment, a
 * triangle or, for four points, a quad. The constructor builds a line view, a three-point view and
 * a patch view from one four-point array, and currentMode records which view the indexer reads and
 * writes after a solve. Solve and SolveThreePoints test for coincident points, for equal X or Y
 * across all points, for a condition on the first and last points, and (four points with BoxCheck)
 * for a box pattern. Each returns how many result points remain. SolveQuad and SolveTriangle wrap
 * these, copy results into a Vector22 array and map the count through CurveMath.cytc.
 */
using System;
using System.Linq;
using ZenviNor;

internal sealed partial class FourPointSolver
{
    public DoublePoint2[] Points;

    public LineSegment2 TwoPointSolverField;

    public Curve3 ThreePointSolver;

    public BilinearPatch QuadSolver;

    /// <summary>
    /// Starts as Point; in Point or any mode other than Line, Triangle and Quad, the indexer
    /// returns null and ignores writes.
    /// </summary>
    public SegmentKind currentMode;

    public FourPointSolver()
    {
        this.Points = new DoublePoint2[4] { new DoublePoint2(), new DoublePoint2(), new DoublePoint2(), new DoublePoint2() };

        this.TwoPointSolverField = new LineSegment2(this.Points);
        this.ThreePointSolver = new Curve3(this.Points);
        this.QuadSolver = new BilinearPatch(this.Points);
        this.currentMode = SegmentKind.Point;
    }

    public DoublePoint2 this[int i]
    {
        get
        {
            // The chosen view depends only on the mode left by the last solve, so reading before
            // any solve yields null.
            switch (this.currentMode)
            {
                default: return null;
                case SegmentKind.Line:
                    return this.TwoPointSolverField[i];
                case SegmentKind.Triangle:
                    return this.ThreePointSolver[i];
                case SegmentKind.Quad:
                    return this.QuadSolver[i];
            }
        }
        set
        {
            switch (this.currentMode)
            {
                default:
                    // Undefined
                    break;
                case SegmentKind.Line:
                    this.TwoPointSolverField[i] = value;
                    break;
                case SegmentKind.Triangle:
                    this.ThreePointSolver[i] = value;
                    break;
                case SegmentKind.Quad:
                    this.QuadSolver[i] = value;
                    break;
            }
        }
    }

    public int Solve(BilinearPatch convertedPoints, SolveKind flags)
    {
        // lx, lX, ly and lY are the indices of minimum X, maximum X, minimum Y and maximum Y. All
        // start at 0, and the strict comparisons keep the lower index on ties.
        int lx, lX, ly, lY;
        int iMinxyCross = 0;
        lx = lX = ly = lY = iMinxyCross;

        for (int i = 1; i < 4; i++)
        {
            if (convertedPoints[lx].GetX() > convertedPoints[i].GetX())
                lx = i;	// min x
            if (convertedPoints[ly].GetY() > convertedPoints[i].GetY())
                ly = i;	// min y
            if (convertedPoints[lX].GetX() < convertedPoints[i].GetX())
                lX = i;	// max x
            if (convertedPoints[lY].GetY() < convertedPoints[i].GetY())
                lY = i;	// max y
        }
        // x_ and iMinxyCross become 4-bit masks: bit i is set when point i's X matches the minimum
        // X (or its Y matches the minimum Y); 15 means all four points match.
        int x_ = 0;
        for (int i = 0; i < 4; i++)
        {
            double curX = convertedPoints[i].GetX();
            double curY = convertedPoints[i].GetY();
            // maxC is the largest magnitude among this point's coordinates and the minimum X and
            // Y, so the comparison runs at unit scale. For example, X values 1000 and 1000.0001
            // are compared as 1 and 1.0000001.
            double maxC = Math.Max(Math.Abs(curX), Math.Max(Math.Abs(curY),
                Math.Max(Math.Abs(convertedPoints[lx].GetX()), Math.Abs(convertedPoints[ly].GetY()))));
            // If maxC is 0 the point and both minimums lie at the origin, so both bits are set
            // directly; scaling by 1/0 would give infinity and then NaN.
            if (maxC == 0)
            {
                x_ |= 1 << i;
                iMinxyCross |= 1 << i;
                continue;
            }
            double mult = 1 / maxC;
            if (NumericComparer.AreEqualHalfEpsilon(curX * mult, (convertedPoints[lx].GetX()) * mult))
            {
                x_ |= 1 << i;
            }
            if (NumericComparer.AreEqualHalfEpsilon(curY * mult, (convertedPoints[ly].GetY()) * mult))
            {
                iMinxyCross |= 1 << i;
            }
        }

        // Example: (2,0), (2,1), (2,5), (2,3) give x_ = 15 and a vertical segment. If every Y also
        // matches, MakePoint returns 1, yet the mode is still Line.
        if (x_ == 15) // All equal on X-es: vertical line
        {
            this.currentMode = SegmentKind.Line;

            if (iMinxyCross == 15)
                return FourPointSolver.MakePoint(convertedPoints, this.QuadSolver);
            else
                return FourPointSolver.MakeVerticalLine(convertedPoints, this.QuadSolver);
        }
        else
        {
            if (iMinxyCross == 15) // All equal on Y-es: horizontal line
            {
                this.currentMode = SegmentKind.Line;
                return FourPointSolver.MakeHorizontalLine(convertedPoints, this.QuadSolver);
            }
        }

        // A nonzero result is a segment from points 0 and 3, so the mode becomes Line.
        int iRes = FourPointSolver.CheckCrossing(convertedPoints, lx, lX, ly, lY, this.QuadSolver);
        if (iRes != 0)
        {
            this.currentMode = SegmentKind.Line;
            return iRes;
        }

        // The box test runs only with BoxCheck; when it succeeds it leaves three points in
        // Triangle mode.
        if (flags == SolveKind.BoxCheck)
        {
            iRes = FourPointSolver.CheckBox(convertedPoints, this.QuadSolver);
            if (iRes != 0)
            {
                this.currentMode = SegmentKind.Triangle;
                return iRes;
            }
        }

        // When no reduction applies, the input patch becomes QuadSolver and all four points are
        // kept.
        this.QuadSolver = convertedPoints;
        this.currentMode = SegmentKind.Quad;
        return 4;
    }

    public int SolveTwoPoints(LineSegment2 abstractPoints)
    {
        this.TwoPointSolverField[0] = abstractPoints[0];
        // When the two points differ, iLine is 1 and slot 1 takes point 1; otherwise slot 1
        // repeats point 0. The method returns 2 or 1.
        int iLine = abstractPoints[0] != abstractPoints[1] ? 1 : 0;
        this.TwoPointSolverField[1] = abstractPoints[iLine];
        this.currentMode = iLine != 0 ? SegmentKind.Line : SegmentKind.Point;
        return 1 + iLine;
    }

    public int SolveThreePoints(Curve3 points)
    {
        int lx, lX, ly, lY;
        int iMinxyCross = 0;
        int iMaxxyCross = 0;
        // For three points, iMinxyCross marks points on the minimum X and iMaxxyCross marks points
        // on the minimum Y.
        lx = lX = ly = lY = iMinxyCross = iMaxxyCross = 0;

        for (int i = 1; i < 3; i++)
        {
            if (points[lx].GetX() > points[i].GetX())
                lx = i;	// min x
            if (points[ly].GetY() > points[i].GetY())
                ly = i;	// min y
            if (points[lX].GetX() < points[i].GetX())
                lX = i;	// max x
            if (points[lY].GetY() < points[i].GetY())
                lY = i;	// max y
        }
        for (int i = 0; i < 3; i++)
        {
            if (NumericComparer.AreNearlyEqualSingle(points[i].GetX(), points[lx].GetX()))
                iMinxyCross |= 1 << i;
            if (NumericComparer.AreNearlyEqualSingle(points[i].GetY(), points[ly].GetY()))
                iMaxxyCross |= 1 << i;
        }
        // Mask 5 covers bits 0 and 2, so points 0 and 2 share both minimums. For example, (0,0),
        // (3,4), (0,0) collapse to one point, returning 1 in Line mode.
        if ((iMinxyCross & 5) == 5 && (iMaxxyCross & 5) == 5) // First and last points coincide
        {
            this.currentMode = SegmentKind.Line;
            return FourPointSolver.MakePoint(points, this.ThreePointSolver);
        }
        else
            if (iMinxyCross == 7) // All equal on X-es: vertical line
            {
                this.currentMode = SegmentKind.Line;
                return FourPointSolver.MakeVerticalLine(points, this.ThreePointSolver);
            }
            else
                if (iMaxxyCross == 7) // All equal on Y-es: horizontal line
                {
                    this.currentMode = SegmentKind.Line;
                    return FourPointSolver.MakeHorizontalLine(points, this.ThreePointSolver);
                }

        int iRes = FourPointSolver.CheckCrossing(points, lx, lX, ly, lY, this.ThreePointSolver);
        if (iRes != 0)
        {
            this.currentMode = SegmentKind.Line;
            return iRes;
        }
        // No reduction applied, so the input becomes ThreePointSolver and 3 is returned.
        this.currentMode = SegmentKind.Triangle;
        this.ThreePointSolver = points;
        return 3;
    }

    /// <summary>
    /// Ignores both arguments and always returns None; its signature matches SolveQuad and
    /// SolveTriangle.
    /// </summary>
    public static SegmentKind ReturnNoSolution(Vector22[] verts, ref Vector22[] res)
    {
        return SegmentKind.None;
    }

    public static SegmentKind SolveQuad(Vector22[] verts, ref Vector22[] res)
    {
        // If all four points are within tolerance of point 0, that point goes into res[0] and the
        // solver is skipped; res needs at least one slot.
        if (DoublePoint2.IsWithinTolerance(verts[0], verts[1]) && DoublePoint2.IsWithinTolerance(verts[0], verts[2]) && DoublePoint2.IsWithinTolerance(verts[0], verts[3]))
        {
            res[0] = verts[0];
            return SegmentKind.Point;
        }

        BilinearPatch basePoints = new BilinearPatch();
        basePoints.eyyw(verts);
        var obj = new FourPointSolver();
        int res_cnt = obj.Solve(basePoints, SolveKind.BoxCheck);
        // Only counts 2 and 3 copy points, through the indexer, which relies on the Line or
        // Triangle mode that Solve set. For counts 1 and 4, res is left untouched here.
        switch (res_cnt)
        {
            case 2: // it's a segment
            case 3: // triangle
                {
                    for (int i = 0; i < res_cnt; i++)
                    {
                        res[i] = obj[i].ToFloatPoint();
                    }
                    break;
                }
        }
        // cytc receives the count minus one, so a single point passes 0 and a quad passes 3.
        return CurveMath.cytc(res_cnt - 1);
    }

    public static SegmentKind SolveTriangle(Vector22[] verts, ref Vector22[] res)
    {
        var lpp = new Curve3();
        lpp.awcp(verts);
        var obj = new FourPointSolver();
        int res_cnt = obj.SolveThreePoints(lpp);
        if (res_cnt == 2)
        {
            for (int i = 0; i < res_cnt; i++)
            {
                res[i] = obj.TwoPointSolverField[i].ToFloatPoint();
            }
        }

        return CurveMath.cytc(res_cnt - 1);
    }

    /// <summary>
    /// Both slots hold point 0, giving a zero-length pair, and the count is 1.
    /// </summary>
    static int MakePoint(BilinearPatch allpoints, BilinearPatch resarray)
    {
        resarray[1] = allpoints[0];
        resarray[0] = allpoints[0];
        return 1;
    }

    /// <summary>
    /// Returns 1 when the first two result points are within tolerance, otherwise 2.
    /// </summary>
    static int CountEnds(BilinearPatch allpoints)
    {
        int lineCheck = 1;
        if (allpoints[0].IsWithinTolerance(allpoints[1]))
            lineCheck = 0;
        return 1 + lineCheck;
    }

    /// <summary>
    /// Takes points 0 and 3 as the ends whatever the order of the other points; the horizontal
    /// variant below is identical.
    /// </summary>
    static int MakeVerticalLine(BilinearPatch allpoints, BilinearPatch resarray)
    {
        resarray[0] = allpoints[0];
        resarray[1] = allpoints[3];
        return FourPointSolver.CountEnds(resarray);
    }

    static int MakeHorizontalLine(BilinearPatch allpoints, BilinearPatch resarray)
    {
        resarray[0] = allpoints[0];
        resarray[1] = allpoints[3];
        return FourPointSolver.CountEnds(resarray);
    }

    /// <summary>
    /// Box check
    /// </summary>
    static int CheckBox(BilinearPatch points, BilinearPatch res)
    {
        // Extends the edge 0→1 by 1.5 to get x2, and checks that x2 minus p3 agrees with 1.5 × (p2
        // − p3), repeating the same check for Y. Example: (0,0), (2,2), (4,2), (6,0): xlen = 3 − 6
        // = −3 and moreLen = 1.5 × (−2) = −3; ylen = 3 and moreLen = 3. The result is (0,0),
        // (3,3), (6,0).
        double mx = points[1].GetX() - points[0].GetX();
        double Mx = points[2].GetX() - points[3].GetX();
        double x2 = points[0].GetX() + mx * 1.5;
        double xlen = x2 - points[3].GetX();
        double moreLen = Mx * 1.5;
        // A length of exactly zero is compared with AreEqualSingle; any other length uses
        // AreOverlapping.
        if (NumericComparer.IsZeroSingle(xlen) ? !NumericComparer.AreEqualSingle(xlen, moreLen) : !NumericComparer.AreOverlapping(xlen, moreLen))
            return 0;
        double my = points[1].GetY() - points[0].GetY();
        double My = points[2].GetY() - points[3].GetY();
        double y2 = points[0].GetY() + my * 1.5;
        double ylen = y2 - points[3].GetY();
        moreLen = My * 1.5;
        if (NumericComparer.IsZeroSingle(ylen) ? !NumericComparer.AreEqualSingle(ylen, moreLen) : !NumericComparer.AreOverlapping(ylen, moreLen))
            return 0;
        res[0] = points[0];
        // res[1] is changed in place through SetX and SetY instead of being replaced.
        res[1].SetX(x2);
        res[1].SetY(y2);
        res[2] = points[3];
        return 3;
    }

    static int CheckCrossing(BilinearPatch points, int minX, int maxX, int minY, int maxY, BilinearPatch res)
    {
        // Only points 0 and 3 are tested, and they become the segment ends when eyzn holds.
        if (!points.eyzn(0, 3))
            return 0;
        res[0] = points[0];
        res[1] = points[3];
        return FourPointSolver.CountEnds(res);
    }

    /// <summary>
    /// These Curve3 overloads mirror the patch versions, with point 2 as the last point.
    /// </summary>
    static int MakePoint(Curve3 allpoints, Curve3 resarray)
    {
        resarray[1] = allpoints[0];
        resarray[0] = allpoints[0];
        return 1;
    }

    static int CountEnds(Curve3 allpoints)
    {
        int lineCheck = 1;
        if (allpoints[0].IsWithinTolerance(allpoints[1]))
            lineCheck = 0;
        return 1 + lineCheck;
    }

    static int MakeVerticalLine(Curve3 allpoints, Curve3 resarray)
    {
        resarray[0] = allpoints[0];
        resarray[1] = allpoints[2];
        return FourPointSolver.CountEnds(resarray);
    }

    static int MakeHorizontalLine(Curve3 allpoints, Curve3 resarray)
    {
        resarray[0] = allpoints[0];
        resarray[1] = allpoints[2];
        return FourPointSolver.CountEnds(resarray);
    }

    static int CheckCrossing(Curve3 points, int minX, int maxX, int minY, int maxY, Curve3 res)
    {
        if (!points.awcv(0, 2))
            return 0;
        res[0] = points[0];
        res[1] = points[2];
        return FourPointSolver.CountEnds(res);
    }
}
