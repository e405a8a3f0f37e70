/*
 * Finds where a three-point curve crosses either a line segment (Solve) or a horizontal or
 * vertical line bounded by min and max (IntersectX, IntersectY), and records each hit in the
 * shared intersection list as a curve parameter t, a line parameter u and a point. Each solve
 * first records curve endpoints that already lie on the line, then optionally extended endpoints
 * and line endpoints. It then solves a degree-two polynomial for interior roots, filters and snaps
 * each root through ValidateIntersection and IsNewPoint, and finally prunes pairs in
 * RemoveDuplicates. The line and the list must be supplied through the constructor that takes them
 * before any solve is called.
 */
using System; // Math

/// <seealso cref="CurveIntersector2" />
internal sealed class CurveIntersector2
{
    #region Nested Types

    #region Type: ClipMode
    /// <summary>
    /// Line mode, used by Solve, lets ValidateIntersection recompute the point from the line or the
    /// curve; Axis mode, used by IntersectX and IntersectY, keeps the point the caller evaluated
    /// unless u lands exactly on 0 or 1.
    /// </summary>
    internal enum ClipMode
    {
        Line,

        Axis
    }
    #endregion

    #endregion Nested Types

    /// <summary>
    /// Three control points indexed 0 to 2; indices 0 and 2 are the endpoints, at t 0 and t 1 as
    /// ValidateIntersection's snapping shows.
    /// </summary>
    private Curve3 curve;

    /// <summary>
    /// Two endpoints, line[0] at u 0 and line[1] at u 1.
    /// </summary>
    private LineSegment2 line;

    /// <summary>
    /// Receives entries as (t, u, point); row 0 of the indexer is read back as t and row 1 as u.
    /// </summary>
    private IntersectionList intersections;

    /// <summary>
    /// True after every constructor; when false, the extended-endpoint passes are skipped.
    /// </summary>
    private bool checkEndpoints;

    public CurveIntersector2(Curve3 curve)
    {
        this.curve = curve;
        this.checkEndpoints = true;
    }

    public CurveIntersector2(Curve3 curve, LineSegment2 line)
    {
        this.curve = curve;
        this.line = line;
        this.checkEndpoints = true;
    }

    public CurveIntersector2(Curve3 curve, LineSegment2 line, IntersectionList intersections)
    {
        this.curve = curve;
        this.line = line;
        this.intersections = intersections;
        this.checkEndpoints = true;

        intersections.djxr(5);
    }

    public void SetCheckEndpoints(bool value)
    {
        this.checkEndpoints = value;
    }

    /// <summary>
    /// Order matters: endpoint entries are added first so that IsNewPoint and ValidateIntersection
    /// can reject roots that repeat them. Returns djxz() of the list after pruning.
    /// </summary>
    public int Solve()
    {
        int vResult;
        double vT;

        this.AddEndpointsOnLine();

        if (this.checkEndpoints)
        {
            this.AddExtendedEndpoints();
        }

        {
            int vLimit;
            double[] vT_Array = new double[2];
            // The array holds at most two roots, matching the degree-two polynomial solved below.
            vLimit = this.SolveCubicRoots(vT_Array);

            for (vResult = 0; vResult < vLimit; vResult++)
            {
                vT = vT_Array[vResult];
                double vU;
                vU = this.ParameterAt(vT);

                DoublePoint2 vP;
                vP = new DoublePoint2();

                if (this.ValidateIntersection(ref vT, ref vU, ref vP, CurveIntersector2.ClipMode.Line) && this.IsNewPoint(vT, vP))
                {
                    this.intersections.djyn(vT, vU, vP);
                }
            }
        }

        this.RemoveDuplicates();

        return this.intersections.djxz();
    }

    /// <summary>
    /// Each control point's signed area against the line is proportional to its signed distance d,
    /// so the curve's distance is (1-t)²d0 + 2t(1-t)d1 + t²d2 = (d0-2d1+d2)t² + 2(d1-d0)t + d0. A,
    /// 2B and C are those coefficients. Example: d0=1, d1=0, d2=-1 gives 0t² - 2t + 1, with root t
    /// = 0.5.
    /// </summary>
    public int SolveCubicRoots(double[] roots)
    {
        int vI;
        double[] vTempClippedPoints;

        double vDx1y0SubDx0y0;
        double vDy1x0SubDy0x0;
        vDx1y0SubDx0y0 = this.line[1].GetX() - this.line[0].GetX();
        vDy1x0SubDy0x0 = this.line[1].GetY() - this.line[0].GetY();

        vTempClippedPoints = new double[3];

        // Calculate the signed areas test
        for (vI = 0; vI < 3; vI++)
        {
            vTempClippedPoints[vI] = ((this.curve[vI].GetY() - this.line[0].GetY()) * vDx1y0SubDx0y0) -
                                     ((this.curve[vI].GetX() - this.line[0].GetX()) * vDy1x0SubDy0x0); // signed area test
        }

        double vSignedArea2;
        double vSignedArea1;
        double vSignedArea0;
        vSignedArea2 = vTempClippedPoints[2];
        vSignedArea1 = vTempClippedPoints[1];
        vSignedArea0 = vTempClippedPoints[0];

        double vA;
        double vB;
        double vC;
        vA = vSignedArea2 + (vSignedArea0 - 2.0 * vSignedArea1); // Form a+b+c = L(P2)+L(P0)-2L(P1) //
        vB = vSignedArea1 - vSignedArea0;
        vC = vSignedArea0;

        return Curve3.awcm(vA, 2.0 * vB, vC, roots);
    }

    /// <summary>
    /// Projects the curve point at t onto the line by dividing its offset from line[0] by whichever
    /// of the x or y span is larger in magnitude, which keeps the divisor away from a near-zero
    /// component. Example: line (0,0)-(10,2) and a point with x=5 give u = 5/10 = 0.5.
    /// </summary>
    public double ParameterAt(double t)
    {
        DoublePoint2 vPt;
        vPt = this.curve.awcq(t);

        // Compute interpoalted param along clip line.
        double vDn;
        double vDp;
        vDn = this.line[1].GetX() - this.line[0].GetX();
        vDp = this.line[1].GetY() - this.line[0].GetY();

        if (Math.Abs(vDn) > Math.Abs(vDp)) // Compute value using maximal span
        {
            return (vPt.GetX() - this.line[0].GetX()) / vDn;
        }
        else
        {
            return (vPt.GetY() - this.line[0].GetY()) / vDp;
        }
    }

    /// <summary>
    /// Solves y(t) = value on the curve's Y coordinates: with y0=0, y1=5, y2=0 and value 2.5 the
    /// coefficients are -10, 10 and -2.5, giving a double root at t = 0.5.
    /// </summary>
    public int SolveCoordinateX(double value, double[] roots)
    {
        double vP1p2;
        double vP2p0;
        double vP2;
        double vP1;
        double vP0;
        {
            vP2 = this.curve[2].GetY();
            vP1 = this.curve[1].GetY();
            vP0 = this.curve[0].GetY();
        }

        vP1p2 = vP1;
        vP2p0 = vP0;

        double vA;
        double vB;
        double vC;
        vA = vP2 + (vP2p0 - 2.0 * vP1p2); // Form a+b+c = L(P2)+L(P0)-2L(Pl) //
        vB = vP1p2 - vP2p0;
        vC = vP2p0 - value;

        return Curve3.awdh(vA, 2.0 * vB, vC, roots);
    }

    /// <summary>
    /// Same form as SolveCoordinateX, but on the X coordinates, so it solves x(t) = value.
    /// </summary>
    public int SolveCoordinateY(double value, double[] roots)
    {
        double vP12n;
        double vP1n0;
        double vP2n;
        double vP1n;
        double vP0n;
        {
            vP2n = this.curve[2].GetX();
            vP1n = this.curve[1].GetX();
            vP0n = this.curve[0].GetX();
        }

        vP12n = vP1n;
        vP1n0 = vP0n;

        double vA;
        double vB;
        double vC;
        vA = vP2n + (vP1n0 - 2.0 * vP12n); // Form a+b+c = L(P2)+L(P0)-2L(Pl) //
        vB = vP12n - vP1n0;
        vC = vP1n0 - value;

        return Curve3.awdh(vA, 2.0 * vB, vC, roots);
    }

    /// <summary>
    /// Intersects with the line y = value, with u measured along x across [min, max].
    /// </summary>
    public int IntersectX(double value, double min, double max, bool addCorners)
    {
        this.AddEndpointsByY(min, max, value);

        if (this.checkEndpoints)
        {
            this.AddExtendedEndpointsAlongX(min, max, value);
        }

        {
            int vLimit;
            double vT;
            DoublePoint2 vP;
            double[] vT_Array = new double[2];
            vLimit = this.SolveCoordinateX(value, vT_Array);
            for (int i = 0; i < vLimit; i++)
            {
                vT = vT_Array[i];
                vP = this.curve.awcq(vT);

                double vU;
                // Fraction across the bounds: min 0, max 10 and x 4 give u 0.4.
                vU = (vP.GetX() - min) / (max - min);

                if (this.ValidateIntersection(ref vT, ref vU, ref vP, CurveIntersector2.ClipMode.Axis) && this.IsNewPoint(vT, vP))
                {
                    this.intersections.djyn(vT, vU, vP);
                }
            }
        }

        // djzi is called only when the caller asks for corners, and it runs before pruning.
        if (addCorners)
        {
            this.intersections.djzi();
        }

        this.RemoveDuplicates();

        return this.intersections.djxz();
    }

    /// <summary>
    /// Mirror of IntersectX for the line x = value, with u measured along y.
    /// </summary>
    public int IntersectY(double value, double min, double max, bool addCorners)
    {
        this.AddEndpointsByX(min, max, value);

        if (this.checkEndpoints)
        {
            this.AddExtendedEndpointsAlongY(min, max, value);
        }

        {
            int vLimit;
            double vT;
            DoublePoint2 vP;
            double[] vT_Array = new double[2];
            vLimit = this.SolveCoordinateY(value, vT_Array);
            for (int i = 0; i < vLimit; i++)
            {
                vT = vT_Array[i];
                vP = this.curve.awcq(vT);

                double vU;
                vU = (vP.GetY() - min) / (max - min);

                if (this.ValidateIntersection(ref vT, ref vU, ref vP, CurveIntersector2.ClipMode.Axis) && this.IsNewPoint(vT, vP))
                {
                    this.intersections.djyn(vT, vU, vP);
                }
            }
        }

        if (addCorners)
        {
            this.intersections.djzi();
        }

        this.RemoveDuplicates();

        return this.intersections.djxz();
    }

    /// <summary>
    /// Rejects a candidate when an existing entry has an equal point and either the same t, or a
    /// curve point at the mean of the two t values that lies within tolerance of it, so a touch
    /// counted twice is kept once. Only t from row 0 is compared; u is not.
    /// </summary>
    public bool IsNewPoint(double t, DoublePoint2 point)
    {
        for (var vJ = 0; vJ < this.intersections.djxz(); ++vJ)
        {
            if (this.intersections.djxu(vJ) == point)
            {
                double vT;
                vT = this.intersections[0][vJ];
                if ((t == vT) ||
                    (this.curve.awcq((vT + t) / 2.0).IsWithinTolerance(point)))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Walks adjacent entry pairs. A pair whose curve midpoint has negative distance from the line
    /// is left alone and the walk moves on. Otherwise a flagged entry is removed and the bound
    /// shrinks instead of the index advancing. When neither djxv check holds, djyj runs on vI and
    /// then, after the increment, on the following index.
    /// </summary>
    public void RemoveDuplicates()
    {
        int vNumberOfULines;
        int vI;
        vNumberOfULines = this.intersections.djxz() - 1;
        vI = 0;

        while (vI < vNumberOfULines)
        {
            double vMidT;
            vMidT = (this.intersections[0][vI] + this.intersections[0][vI + 1]) / 2;

            DoublePoint2 vMidPoint;
            vMidPoint = this.curve.awcq(vMidT);

            bool vDummyInOut;
            vDummyInOut = false;

            if (this.line.DistanceTo(vMidPoint, ref vDummyInOut) < 0) // The line is outside the bound line
            {
                vI++;
                continue;
            }

            if (this.intersections.djxv(vI)) // v is second intersection point.
            {
                this.intersections.djyi(vI);
                vNumberOfULines--;
            }
            else if (this.intersections.djxv(vI + 1)) // w is first intersection point.
            {
                this.intersections.djyi(vI + 1);
                vNumberOfULines--;
            }
            else // no flag is active => add new intersection.
            {
                this.intersections.djyj(vI++);
            }

            this.intersections.djyj(vI); // additional intersection
        }
    }

    /// <summary>
    /// Tests only the first and last control points (j = 0 and 2); j &gt;&gt; 1 maps them to t 0
    /// and 1, and the SideOf result is stored as u when it is not negative.
    /// </summary>
    private void AddEndpointsOnLine()
    {
        int vJ;

        for (vJ = 0; vJ < 3; vJ += 2)
        {
            double vT;
            vT = this.line.SideOf(this.curve[vJ]); // is point inside?
            if (!(vT < 0))
            {
                double vIter;
                vIter = (vJ >> 1); // 0 for 0/1 and 1 for 2/3

                this.intersections.djyn(vIter, vT, this.curve[vJ]);
            }
        }
    }

    /// <summary>
    /// Adds entries only for endpoints that djza does not already report, using DistanceTo against
    /// the extended line, then adds the line endpoints that touch the curve.
    /// </summary>
    private void AddExtendedEndpoints()
    {
        int vJ;

        for (vJ = 0; vJ < 3; vJ += 2)
        {
            double vIter;
            vIter = vJ >> 1; // 0 for 0/1 and 1 for 2/3

            if (!this.intersections.djza(vIter))
            {
                bool vDummyInOut;
                vDummyInOut = false;
                double vT;
                vT = this.line.DistanceTo(this.curve[vJ], ref vDummyInOut); // extended is point inside?
                if (!(vT < 0))
                {
                    this.intersections.djyn(vIter, vT, this.curve[vJ]);
                }
            }
        }

        this.AddLineEndpoints();
    }

    /// <summary>
    /// For each line endpoint not already reported by djzb, HitTestDistance from line[j] toward
    /// line[1 - j] gives the curve parameter. A non-negative result is stored as t, with u equal to
    /// j (0 or 1) and the line endpoint as the point.
    /// </summary>
    private void AddLineEndpoints()
    {
        int vJ;

        for (vJ = 0; vJ < 2; vJ++)
        {
            double vIter;
            vIter = vJ;

            if (this.intersections.djzb(vIter))
            {
                continue;
            }

            BezierCurveModel vLine;
            vLine = new BezierCurveModel(this.curve);
            double vIntersect;
            vIntersect = vLine.HitTestDistance(SegmentKind.fly, this.line[vJ], this.line[1 - vJ]); // 2nd line extended
            if (!(vIntersect < 0))
            {
                this.intersections.djyn(vIntersect, vIter, this.line[vJ]);
            }
        }
    }

    /// <summary>
    /// Axis counterpart of AddEndpointsOnLine, classifying the endpoints with ClassifyByY against
    /// value and the [min, max] bounds.
    /// </summary>
    private void AddEndpointsByY(double min, double max, double value)
    {
        int vJ;

        for (vJ = 0; vJ < 3; vJ += 2)
        {
            double vT;
            vT = LineSegment2.ClassifyByY(this.curve[vJ], min, max, value);   // is point inside?
            if (!(vT < 0))
            {
                double vIter;
                vIter = (vJ >> 1); // 0 for 0/1 and 1 for 2/3

                this.intersections.djyn(vIter, vT, this.curve[vJ]);
            }
        }
    }

    /// <summary>
    /// Axis counterpart of AddExtendedEndpoints using DistanceAlongX, followed by the same
    /// line-endpoint pass.
    /// </summary>
    private void AddExtendedEndpointsAlongX(double min, double max, double value)
    {
        int vJ;

        for (vJ = 0; vJ < 3; vJ += 2)
        {
            double vIter;
            vIter = vJ >> 1; // 0 for 0/1 and 1 for 2/3

            if (!this.intersections.djza(vIter))
            {
                double vT;
                vT = LineSegment2.DistanceAlongX(this.curve[vJ], min, max, value);   // extended is point inside?
                if (!(vT < 0))
                {
                    this.intersections.djyn(vIter, vT, this.curve[vJ]);
                }
            }
        }

        this.AddLineEndpoints();
    }

    /// <summary>
    /// Counterpart of AddEndpointsByY for x = value, classifying with ClassifyByX.
    /// </summary>
    private void AddEndpointsByX(double min, double max, double value)
    {
        int vJ;

        for (vJ = 0; vJ < 3; vJ += 2)
        {
            double vT;
            vT = LineSegment2.ClassifyByX(this.curve[vJ], min, max, value); // is point inside?
            if (!(vT < 0))
            {
                double vIter;
                vIter = (vJ >> 1); // 0 for 0/1 and 1 for 2/3

                this.intersections.djyn(vIter, vT, this.curve[vJ]);
            }
        }
    }

    /// <summary>
    /// Counterpart of AddExtendedEndpointsAlongX using DistanceAlongY.
    /// </summary>
    private void AddExtendedEndpointsAlongY(double min, double max, double value)
    {
        int vJ;

        for (vJ = 0; vJ < 3; vJ += 2)
        {
            double vIter;
            vIter = vJ >> 1; // 0 for 0/1 and 1 for 2/3

            if (!this.intersections.djza(vIter))
            {
                double vT;
                vT = LineSegment2.DistanceAlongY(this.curve[vJ], min, max, value); // is point inside?
                if (!(vT < 0))
                {
                    this.intersections.djyn(vIter, vT, this.curve[vJ]);
                }
            }
        }

        this.AddLineEndpoints();
    }

    /// <summary>
    /// Filters a root and snaps it to exact values, writing t, u and point back to the caller. u
    /// must pass both NumericComparer range checks or the root is dropped; t and u are then snapped
    /// with SnapToUnit.
    /// </summary>
    private bool ValidateIntersection(ref double t, ref double u, ref DoublePoint2 point, CurveIntersector2.ClipMode mode)
    {
        double vT;
        {
            if (!NumericComparer.IsBelowOnePlusEpsilon(u))
            {
                return false;
            }

            if (!NumericComparer.IsNotNegativeSingle(u))
            {
                return false;
            }

            vT = NumericComparer.SnapToUnit(t);

            t = vT;

            double vU;
            vU = NumericComparer.SnapToUnit(u);

            u = vU;
        }

        // An exact u of 0 or 1, or an interior t in Line mode, takes the point from the line.
        // Otherwise Line mode takes it from the curve at t, and Axis mode keeps the caller's
        // point.
        if ((u == 0.0) || (u == 1.0) ||
            ((mode == CurveIntersector2.ClipMode.Line) &&
             (vT != 0.0) && (vT != 1.0)))
        {
            point = this.line.Lerp(u);
        }
        else if (mode == CurveIntersector2.ClipMode.Line)
        {
            point = this.curve.awcq(vT);
        }

        // check endpoints
        Vector22 vNormPt;
        // Endpoint snapping compares the ToFloatPoint form; a match with a line endpoint replaces
        // the point and sets u to exactly 0 or 1.
        vNormPt = point.ToFloatPoint();

        if (DoublePoint2.IsWithinTolerance(vNormPt, this.line[0].ToFloatPoint()))
        {
            point = this.line[0];
            u = 0.0;
        }
        else if (DoublePoint2.IsWithinTolerance(vNormPt, this.line[1].ToFloatPoint()))
        {
            point = this.line[1];
            u = 1.0;
        }

        // A root whose u equals, under AreEqualSingle, the u of the first stored entry is dropped
        // as a repeat.
        if (this.intersections.djxz() > 0)
        {
            if (NumericComparer.AreEqualSingle(this.intersections[1][0], u))
            {
                return false;
            }
        }

        // An exact match with the curve's first or last control point sets t to exactly 0 or 1;
        // this runs after the u check, so it does not affect that rejection.
        if (vNormPt == this.curve[0].ToFloatPoint())
        {
            point = this.curve[0];
            t = 0.0;
        }
        else if (vNormPt == this.curve[2].ToFloatPoint())
        {
            point = this.curve[2];
            t = 1.0;
        }

        return true;
    }
}
