/// <summary>
/// Geometry helpers for Bézier curves: the arc length of a quadratic curve, halving of cubic curves
/// at t = 0.5, and linking cubic segments into runs by shared endpoints. SubdivideBezier and
/// ApproximateCurve use the same six-midpoint split, and ApproximateCurve repeats it in place
/// inside a CurveBuffer. Cubic segments are PointF arrays whose element 0 is the start and element
/// 3 the end; ChainSegments matches those endpoints by exact equality.
/// </summary>
internal static class BezierMath {
    /// <summary>
    /// Returns the length of the quadratic curve start-control-end from the closed form of the
    /// integral over 0..1 of sqrt(a t² + b t + c), where the derivative is (bx, by) + 2t(ax, ay).
    /// When ax and ay are both zero the control point is the chord midpoint, so the length is the
    /// chord: (0,0),(1,0),(2,0) returns 2.
    /// </summary>
    public static float BezierFlatness(System.Drawing.PointF start, System.Drawing.PointF control, System.Drawing.PointF end) {
        float b;
        float ax = start.X - 2f * control.X + end.X;
        float ay = start.Y - 2f * control.Y + end.Y;
        if (ax == 0f && ay == 0f) {
            return (float)System.Math.Sqrt((double)(MathUtil.Square(end.X - start.X) + MathUtil.Square(end.Y - start.Y)));
        }
        float a;
        double sqrtA;
        float bx = 2f * control.X - 2f * start.X;
        float by = 2f * control.Y - 2f * start.Y;
        a = 4f * (ax * ax + ay * ay);
        b = 4f * (ax * bx + ay * by);
        float c = bx * bx + by * by;
        // sumRoot and cRoot are twice the speed at t = 1 and at t = 0, and aCubed is 2·a^1.5, the
        // scale shared by the terms below.
        double sumRoot = 2d * System.Math.Sqrt((double)(a + b + c));
        sqrtA = System.Math.Sqrt((double)a);
        double aCubed = 2f * a * sqrtA;
        double cRoot = 2d * System.Math.Sqrt((double)c);
        double bOverRoot = b / sqrtA;
        return (float)((aCubed * sumRoot + sqrtA * b * (sumRoot - cRoot) + (4f * c * a - b * b) * System.Math.Log((2d * sqrtA + bOverRoot + sumRoot) / (bOverRoot + cRoot))) / (4d * aCubed));
    }
    /// <summary>
    /// Splits a cubic at t = 0.5 into two cubics that share the split point, so points needs at
    /// least four entries. For example, (0,0),(0,2),(2,2),(2,0) splits at (1,1.5), and the left
    /// half's controls are (0,1) and (0.5,1.5).
    /// </summary>
    public static System.Drawing.PointF[][] SubdivideBezier(System.Drawing.PointF[] points) {
        System.Drawing.PointF first = GeometryHelper2.MidPoint(points[0], points[1]);
        System.Drawing.PointF middle = GeometryHelper2.MidPoint(points[1], points[2]);
        System.Drawing.PointF last = GeometryHelper2.MidPoint(points[2], points[3]);
        System.Drawing.PointF leftControl = GeometryHelper2.MidPoint(first, middle);
        System.Drawing.PointF rightControl = GeometryHelper2.MidPoint(middle, last);
        System.Drawing.PointF split = GeometryHelper2.MidPoint(leftControl, rightControl);
        return new System.Drawing.PointF[][]{new System.Drawing.PointF[]{points[0], first, leftControl, split}, new System.Drawing.PointF[]{split, rightControl, last, points[3]}};
    }
    public static TriangleList ApproximateCurve(System.Drawing.PointF start, System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end) {
        return ApproximateCurve(start, control1, control2, end, 4);
    }
    /// <summary>
    /// Puts the whole curve in slot 0 and halves the stride on each pass, splitting each piece so
    /// that its left half stays in place and its right half goes to index + half. With 4 slots, the
    /// first pass splits slot 0 into slots 0 and 2, and the second pass splits those into 0, 1 and
    /// 2, 3, which gives four quarters in curve order.
    /// </summary>
    private static TriangleList ApproximateCurve(System.Drawing.PointF start, System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end, int segmentCount) {
        CurveBuffer buffer = new CurveBuffer(segmentCount);
        buffer.Add(start, control1, control2, end);
        int index, half, fill;
        // Placeholder entries make sure that slots up to segmentCount - 1 exist before the split
        // loop writes into them.
        for (fill = 1; fill < segmentCount; fill++) {
            buffer.Add(System.Drawing.PointF.Empty, System.Drawing.PointF.Empty, System.Drawing.PointF.Empty, System.Drawing.PointF.Empty);
        }
        int step = segmentCount;
        for (half = step / 2; half > 0; half /= 2) {
            index = 0;
            while (index < segmentCount) {
                start = buffer.GetStart(index);
                control1 = buffer.GetControl1(index);
                control2 = buffer.GetControl2(index);
                end = buffer.GetEnd(index);
                System.Drawing.PointF firstMid = GeometryHelper2.MidPoint(start, control1);
                System.Drawing.PointF controlMid = GeometryHelper2.MidPoint(control1, control2);
                System.Drawing.PointF lastMid = GeometryHelper2.MidPoint(control2, end);
                System.Drawing.PointF leftControl = GeometryHelper2.MidPoint(firstMid, controlMid);
                System.Drawing.PointF rightControl = GeometryHelper2.MidPoint(controlMid, lastMid);
                System.Drawing.PointF split = GeometryHelper2.MidPoint(leftControl, rightControl);
                // All four points are already in locals, so rewriting this slot can't corrupt the
                // right half, and the left half keeps its start.
                buffer.SetControl1(index, firstMid);
                buffer.SetControl2(index, leftControl);
                buffer.SetEnd(index, split);
                buffer.SetStart(index + half, split);
                buffer.SetControl1(index + half, rightControl);
                buffer.SetControl2(index + half, lastMid);
                buffer.SetEnd(index + half, end);
                index += step;
            }
            step = half;
        }
        return buffer.ToTriangleList();
    }
    /// <summary>
    /// Orders segments into runs in which each segment ends where the next one starts, and puts the
    /// runs one after another in a single flat list. The lookup tables keep only the last index for
    /// a repeated start or end point, so an earlier duplicate is used only when the outer loop
    /// starts a new run with it.
    /// </summary>
    public static System.Collections.Generic.List<System.Drawing.PointF[]> ChainSegments(System.Collections.Generic.List<System.Drawing.PointF[]> segments) {
        if (segments == null || segments.Count == 0) {
            return new System.Collections.Generic.List<System.Drawing.PointF[]>();
        }
        int index;
        System.Collections.Generic.List<System.Drawing.PointF[]> chain;
        UniqueSet<int> used;
        int current, found;
        bool extended;
        System.Collections.Generic.Dictionary<System.Drawing.PointF, int> byStart = new System.Collections.Generic.Dictionary<System.Drawing.PointF, int>();
        System.Collections.Generic.Dictionary<System.Drawing.PointF, int> byEnd = new System.Collections.Generic.Dictionary<System.Drawing.PointF, int>();
        used = new UniqueSet<int>();
        for (index = 0; index < segments.Count; index++) {
            byStart[segments[index][0]] = index;
            byEnd[segments[index][3]] = index;
        }
        chain = new System.Collections.Generic.List<System.Drawing.PointF[]>();
        for (current = 0; current < segments.Count; current++) {
            if (!used.Contains(current)) {
                int chainStart = chain.Count;
                chain.Add(segments[current]);
                used.Add(current);
                // Extends the run at its tail first and, only when that fails, at its head.
                // Example: A p→q, B r→p, C q→s gives A, then C appended at the tail, then B
                // inserted at the head: B, A, C.
                do {
                    extended = false;
                    System.Drawing.PointF tail = chain[chain.Count - 1][3];
                    System.Drawing.PointF head = chain[chainStart][0];
                    if (byStart.TryGetValue(tail, out found) && !used.Contains(found)) {
                        chain.Add(segments[found]);
                        used.Add(found);
                        extended = true;
                    } else if (byEnd.TryGetValue(head, out found) && !used.Contains(found)) {
                        chain.Insert(chainStart, segments[found]);
                        used.Add(found);
                        extended = true;
                    }
                } while (extended);
            }
        }
        return chain;
    }
}
