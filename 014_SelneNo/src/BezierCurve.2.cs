/*
 * Represents one cubic Bézier segment by four points and computes positions, derivatives, tight
 * bounds, subdivisions and arc length from them. PointAt and GetDerivative evaluate the Bernstein
 * form and its first derivative, and both feed Split(t, …) and GetSubCurve, which build new
 * control points from a point and a scaled tangent. The bounds getters solve the derivative's
 * quadratic per axis through ComputeExtrema. GetLength sets a tolerance from the control polygon
 * and hands off to ApproximateLength, which keeps halving the curve with the midpoint Split until
 * each piece's polygon lies close to its chord.
 */
using System;
using System.Drawing;

[Configuration(FormatKind.Serializable)]
internal sealed class BezierCurve : BezierGeometry {
    /// <summary>
    /// The points are public mutable structs; both Split overloads write into a target's fields one
    /// coordinate at a time.
    /// </summary>
    [Serialized] public PointF StartPoint;
    [Serialized] public PointF ControlPoint1;
    [Serialized] public PointF ControlPoint2;
    [Serialized] public PointF EndPoint;
    /// <summary>
    /// Counts ApproximateLength calls across every instance, since it is static.
    /// </summary>
    private static int approximationCount;

    /// <summary>
    /// Arguments are in curve order: start, first control, second control, end.
    /// </summary>
    public BezierCurve(PointF p1, PointF p2, PointF p3, PointF p4) {
        this.StartPoint = p1;
        this.ControlPoint1 = p2;
        this.ControlPoint2 = p3;
        this.EndPoint = p4;
    }

    /// <summary>
    /// All four points start at (0,0); ApproximateLength creates such blank curves as targets for
    /// Split to fill.
    /// </summary>
    [DefaultConstructor]
    public BezierCurve() {
        this.StartPoint = new PointF();
        this.ControlPoint1 = new PointF();
        this.ControlPoint2 = new PointF();
        this.EndPoint = new PointF();
    }

    public BezierCurve(
        float X1,
        float Y1,
        float X2,
        float Y2,
        float X3,
        float Y3,
        float X4,
        float Y4) {
        this.StartPoint = new PointF(X1, Y1);
        this.ControlPoint1 = new PointF(X2, Y2);
        this.ControlPoint2 = new PointF(X3, Y3);
        this.EndPoint = new PointF(X4, Y4);
    }

    /// <summary>
    /// Builds a new curve from copies of the four points, so later changes to one curve's fields do
    /// not touch the other.
    /// </summary>
    public object Clone() {
        return new BezierCurve(new PointF(this.StartPoint.X, this.StartPoint.Y), new PointF(this.ControlPoint1.X, this.ControlPoint1.Y), new PointF(this.ControlPoint2.X, this.ControlPoint2.Y), new PointF(this.EndPoint.X, this.EndPoint.Y));
    }

    /// <summary>
    /// Gives the same shape traversed backwards: because the Bernstein weights are symmetric, the
    /// reversed curve's PointAt(t) equals this curve's PointAt(1 - t).
    /// </summary>
    public Device Reverse() {
        return new BezierCurve(new PointF(this.EndPoint.X, this.EndPoint.Y), new PointF(this.ControlPoint2.X, this.ControlPoint2.Y), new PointF(this.ControlPoint1.X, this.ControlPoint1.Y), new PointF(this.StartPoint.X, this.StartPoint.Y));
    }

    /// <summary>
    /// Each of the four single-axis getters runs the full ComputeExtrema on one axis and keeps one
    /// end of the result; GetBounds does both axes in one call.
    /// </summary>
    public float GetMinX() {
        float[] minMax = new float[2];
        ComputeExtrema(this.StartPoint.X, this.ControlPoint1.X, this.ControlPoint2.X, this.EndPoint.X, minMax);
        return minMax[0];
    }

    public float GetMaxX() {
        float[] minMax = new float[2];
        ComputeExtrema(this.StartPoint.X, this.ControlPoint1.X, this.ControlPoint2.X, this.EndPoint.X, minMax);
        return minMax[1];
    }

    public float GetMinY() {
        float[] minMax = new float[2];
        ComputeExtrema(this.StartPoint.Y, this.ControlPoint1.Y, this.ControlPoint2.Y, this.EndPoint.Y, minMax);
        return minMax[0];
    }

    public float GetMaxY() {
        float[] minMax = new float[2];
        ComputeExtrema(this.StartPoint.Y, this.ControlPoint1.Y, this.ControlPoint2.Y, this.EndPoint.Y, minMax);
        return minMax[1];
    }

    /// <summary>
    /// Example: for (0,0),(0,8),(8,8),(8,0) the x range is 0..8 and the y range is 0..6, with the
    /// apex at t = 0.5, so the rectangle is (0,0,8,6), which is shorter than the control points'
    /// height of 8.
    /// </summary>
    public RectangleF GetBounds() {
        float[] xMinMax = new float[2];
        ComputeExtrema(this.StartPoint.X, this.ControlPoint1.X, this.ControlPoint2.X, this.EndPoint.X, xMinMax);
        float[] yMinMax = new float[2];
        ComputeExtrema(this.StartPoint.Y, this.ControlPoint1.Y, this.ControlPoint2.Y, this.EndPoint.Y, yMinMax);
        return new RectangleF(xMinMax[0], yMinMax[0], xMinMax[1] - xMinMax[0], yMinMax[1] - yMinMax[0]);
    }

    /// <summary>
    /// B'(t) = 3[(P1−P0)(1−t)² + 2(P2−P1)(1−t)t + (P3−P2)t²]; at t = 0 it is 3(P1−P0) and at t = 1
    /// it is 3(P3−P2).
    /// </summary>
    public PointF GetDerivative(float t) {
        return new PointF(3f * ((this.ControlPoint1.X - this.StartPoint.X) * (1f - t) * (1f - t) + 2f * (this.ControlPoint2.X - this.ControlPoint1.X) * (1f - t) * t + (this.EndPoint.X - this.ControlPoint2.X) * t * t), 3f * ((this.ControlPoint1.Y - this.StartPoint.Y) * (1f - t) * (1f - t) + 2f * (this.ControlPoint2.Y - this.ControlPoint1.Y) * (1f - t) * t + (this.EndPoint.Y - this.ControlPoint2.Y) * t * t));
    }

    /// <summary>
    /// Bernstein form: t = 0 gives StartPoint and t = 1 gives EndPoint; t outside 0..1 is not
    /// clamped and extrapolates.
    /// </summary>
    public PointF PointAt(float t) {

        return new PointF((1f - t) * (1f - t) * (1f - t) * this.StartPoint.X + 3f * (t * (1f - t) * (1f - t) * this.ControlPoint1.X + t * t * (1f - t) * this.ControlPoint2.X) + t * t * t * this.EndPoint.X, (1f - t) * (1f - t) * (1f - t) * this.StartPoint.Y + 3f * (t * (1f - t) * (1f - t) * this.ControlPoint1.Y + t * t * (1f - t) * this.ControlPoint2.Y) + t * t * t * this.EndPoint.Y);
    }

    /// <summary>
    /// A target that is not a BezierCurve becomes null after the cast, so that half is not
    /// produced; if neither target is a BezierCurve, nothing happens.
    /// </summary>
    public void Split(Device p1, Device p2) {
        BezierCurve first = p1 as BezierCurve;
        BezierCurve second = p2 as BezierCurve;
        this.Split(first, second);
    }

    public void Split(float t, Device p1, Device p2) {
        BezierCurve first = p1 as BezierCurve;
        BezierCurve second = p2 as BezierCurve;
        this.Split(t, first, second);
    }

    /// <summary>
    /// Splits at t = 0.5 using closed forms instead of PointAt and GetDerivative.
    /// </summary>
    public void Split(BezierCurve p1, BezierCurve p2) {
        if (p1 == null && p2 == null)
            return;
        // B(0.5) = (P0 + 3P1 + 3P2 + P3)/8; for (0,0),(0,8),(8,8),(8,0) the midpoint is (32/8,
        // 48/8) = (4,6).
        float midX = (this.StartPoint.X + 3f * (this.ControlPoint1.X + this.ControlPoint2.X) + this.EndPoint.X) * 0.125f;
        float midY = (this.StartPoint.Y + 3f * (this.ControlPoint1.Y + this.ControlPoint2.Y) + this.EndPoint.Y) * 0.125f;
        // This is B'(0.5)/6, the offset from the midpoint to the inner control of each half. In
        // the example it is (16/8, 0) = (2,0), which gives (2,6) for the first half and (6,6) for
        // the second.
        float tangentX = (this.ControlPoint1.X - this.StartPoint.X + 2f * (this.ControlPoint2.X - this.ControlPoint1.X) + (this.EndPoint.X - this.ControlPoint2.X)) * 0.125f;
        float tangentY = (this.ControlPoint1.Y - this.StartPoint.Y + 2f * (this.ControlPoint2.Y - this.ControlPoint1.Y) + (this.EndPoint.Y - this.ControlPoint2.Y)) * 0.125f;
        if (p1 != null) {
            p1.StartPoint.X = this.StartPoint.X;
            p1.StartPoint.Y = this.StartPoint.Y;
            // The first half's first control lies halfway along P0–P1, which is (0,4) in the
            // example.
            p1.ControlPoint1.X = (this.ControlPoint1.X + this.StartPoint.X) * 0.5f;
            p1.ControlPoint1.Y = (this.ControlPoint1.Y + this.StartPoint.Y) * 0.5f;
            p1.ControlPoint2.X = midX - tangentX;
            p1.ControlPoint2.Y = midY - tangentY;
            p1.EndPoint.X = midX;
            p1.EndPoint.Y = midY;
        }

        if (p2 == null)
            return;
        p2.StartPoint.X = midX;
        p2.StartPoint.Y = midY;
        p2.ControlPoint1.X = midX + tangentX;
        p2.ControlPoint1.Y = midY + tangentY;
        // The second half's last control lies halfway along P2–P3, which is (8,4) in the example.
        p2.ControlPoint2.X = (this.EndPoint.X + this.ControlPoint2.X) * 0.5f;
        p2.ControlPoint2.Y = (this.EndPoint.Y + this.ControlPoint2.Y) * 0.5f;
        p2.EndPoint.X = this.EndPoint.X;
        p2.EndPoint.Y = this.EndPoint.Y;
    }

    /// <summary>
    /// General split at parameter t, built from the point and derivative at t; each half's inner
    /// control lies one third of that half's rescaled tangent away from the split point.
    /// </summary>
    public void Split(float t, BezierCurve p1, BezierCurve p2) {
        if (p1 == null && p2 == null)
            return;
        PointF pointF1 = this.PointAt(t);
        PointF pointF2 = this.GetDerivative(t);
        if (p1 != null) {
            p1.StartPoint.X = this.StartPoint.X;
            p1.StartPoint.Y = this.StartPoint.Y;
            // Scales the first leg by t; at t = 0.5 this matches the (P0+P1)/2 of the midpoint
            // split.
            p1.ControlPoint1.X = this.StartPoint.X + (this.ControlPoint1.X - this.StartPoint.X) * t;
            p1.ControlPoint1.Y = this.StartPoint.Y + (this.ControlPoint1.Y - this.StartPoint.Y) * t;
            // On the first half the local parameter covers t of the original range, so its end
            // tangent is t·B'(t), and the control sits a third of that before the split point.
            p1.ControlPoint2.X = pointF1.X - pointF2.X * t / 3f;
            p1.ControlPoint2.Y = pointF1.Y - pointF2.Y * t / 3f;
            p1.EndPoint.X = pointF1.X;
            p1.EndPoint.Y = pointF1.Y;
        }

        if (p2 == null)
            return;
        p2.StartPoint.X = pointF1.X;
        p2.StartPoint.Y = pointF1.Y;
        // For the second half the tangent scales by (1 − t), so the control sits (1 − t)·B'(t)/3
        // after the split point.
        p2.ControlPoint1.X = pointF1.X + pointF2.X * (1f - t) / 3f;
        p2.ControlPoint1.Y = pointF1.Y + pointF2.Y * (1f - t) / 3f;
        p2.ControlPoint2.X = this.EndPoint.X + (this.ControlPoint2.X - this.EndPoint.X) * (1f - t);
        p2.ControlPoint2.Y = this.EndPoint.Y + (this.ControlPoint2.Y - this.EndPoint.Y) * (1f - t);
        p2.EndPoint.X = this.EndPoint.X;
        p2.EndPoint.Y = this.EndPoint.Y;
    }

    /// <summary>
    /// Converts a Hermite form on [t1, t2] to a Bézier: each end's control is offset by (t2 − t1)/3
    /// times the derivative there. With t1 = 0 and t2 = 1 it returns the original points, since
    /// B'(0)/3 = P1 − P0 and B'(1)/3 = P3 − P2. If t2 &lt; t1, the result runs backwards.
    /// </summary>
    public Device GetSubCurve(float t1, float t2) {
        float num = t2 - t1;
        PointF start = this.PointAt(t1);
        PointF pointF1 = this.GetDerivative(t1);
        PointF pointF2 = new PointF(start.X + num * pointF1.X / 3f, start.Y + num * pointF1.Y / 3f);
        PointF end = this.PointAt(t2);
        PointF pointF3 = this.GetDerivative(t2);
        PointF pointF4 = new PointF(end.X - num * pointF3.X / 3f, end.Y - num * pointF3.Y / 3f);
        return new BezierCurve(start, pointF2, pointF4, end);
    }

    /// <summary>
    /// The tolerance is relative: one millionth of the control polygon's length.
    /// </summary>
    public float GetLength() {
        return this.GetLengthWithTolerance(1E-06f);
    }

    /// <summary>
    /// Measures the three legs of the control polygon and scales their sum by epsilon to get an
    /// absolute stopping length. It passes the first and last legs on, so ApproximateLength need
    /// not measure them again.
    /// </summary>
    public float GetLengthWithTolerance(float epsilon) {
        float deltaX1 = this.ControlPoint1.X - this.StartPoint.X;
        float deltaY = this.ControlPoint1.Y - this.StartPoint.Y;
        float dist1 = (float) Math.Sqrt(deltaX1 * deltaX1 + deltaY * deltaY);
        float deltaX2 = this.EndPoint.X - this.ControlPoint2.X;
        deltaY = this.EndPoint.Y - this.ControlPoint2.Y;
        float dist2 = (float) Math.Sqrt(deltaX2 * deltaX2 + deltaY * deltaY);
        float deltaX3 = this.ControlPoint2.X - this.ControlPoint1.X;
        deltaY = this.ControlPoint2.Y - this.ControlPoint1.Y;
        float dist3 = (float) Math.Sqrt(deltaX3 * deltaX3 + deltaY * deltaY);
        // Example: legs of 8, 8 and 8 with epsilon 1E-06 give a lenmax of 2.4E-05.
        float total = epsilon * (dist1 + dist2 + dist3);
        return this.ApproximateLength(dist1, dist2, total);
    }

    /// <summary>
    /// b and e, and any extreme of the curve inside 0..1, are compared. minmax[0] receives the
    /// smaller value and minmax[1] the larger.
    /// </summary>
    private static void ComputeExtrema(
        float b,
        float cp1,
        float cp2,
        float e,
        float[] minmax) {
        if (e > b) {
            minmax[0] = b;
            minmax[1] = e;
        } else {
            minmax[0] = e;
            minmax[1] = b;
        }
        // The derivative divided by 3 is a*t² + bt*t + c; its roots inside 0..1 may be extremes.
        float a = e - b + 3f * (cp1 - cp2);
        float bt = 2f * (b - 2f * cp1 + cp2);
        float c = cp1 - b;
        float[] roots = new float[2];
        int count = 0;
        // When a is 0, the derivative is linear with the single root −c/bt. When bt is also 0, the
        // derivative is constant, so the coordinate is monotonic and the endpoints alone bound it.
        if (a == 0f) {
            if (bt != 0f)
                roots[count++] = -c / bt;
        } else {
            float disc = bt * bt - 4f * a * c;
            // A negative discriminant means there are no real roots and no interior turning point.
            // A zero discriminant adds the same root twice, which changes nothing.
            if (disc >= 0f) {
                float root = (float) Math.Sqrt(disc);
                roots[count++] = (-bt + root) / (2f * a);
                roots[count++] = (-bt - root) / (2f * a);
            }
        }
        for (int i = 0; i < count; i++) {
            float t = roots[i];
            // Roots at or beyond the ends are skipped because the endpoints are already in the
            // range.
            if (t <= 0f || t >= 1f)
                continue;
            float u = 1f - t;
            // Example for Y of (0,0),(0,8),(8,8),(8,0): a = 0, bt = −16 and c = 8 give the root t
            // = 0.5 with value 6, so the range grows from 0..0 to 0..6.
            float value = u * u * u * b + 3f * (t * u * u * cp1 + t * t * u * cp2) + t * t * t * e;
            if (value < minmax[0])
                minmax[0] = value;
            if (value > minmax[1])
                minmax[1] = value;
        }
    }

    /// <summary>
    /// Increments a static counter shared by all instances. Returns the mean of the polygon length
    /// and the chord length when the polygon, or its excess over the chord, is below lenmax;
    /// otherwise splits the curve in half and adds the lengths of the halves.
    /// </summary>
    internal float ApproximateLength(float L1, float L2, float lenmax) {
        ++approximationCount;
        float middleX = this.ControlPoint2.X - this.ControlPoint1.X;
        float middleY = this.ControlPoint2.Y - this.ControlPoint1.Y;
        float middleLength = (float) Math.Sqrt(middleX * middleX + middleY * middleY);
        float chordX = this.EndPoint.X - this.StartPoint.X;
        float chordY = this.EndPoint.Y - this.StartPoint.Y;
        float chordLength = (float) Math.Sqrt(chordX * chordX + chordY * chordY);
        // The control polygon is never shorter than the curve and the chord is never longer, so
        // their mean serves as the estimate. For (0,0),(1,0),(2,0),(3,0) both lengths are 3, and 3
        // is returned at once.
        float polygonLength = L1 + L2 + middleLength;
        if (polygonLength < lenmax || polygonLength - chordLength < lenmax)
            return (polygonLength + chordLength) / 2f;
        BezierCurve first = new BezierCurve();
        BezierCurve second = new BezierCurve();
        // Halves the curve at t = 0.5 into the two blank curves.
        this.Split(first, second);
        // The leg from the first half's second control to the split point equals the second half's
        // first leg, so one length serves both calls. The outer legs are exactly half of L1 and L2
        // because the new outer controls are leg midpoints.
        float tangentX = first.EndPoint.X - first.ControlPoint2.X;
        float tangentY = first.EndPoint.Y - first.ControlPoint2.Y;
        float tangentLength = (float) Math.Sqrt(tangentX * tangentX + tangentY * tangentY);
        // lenmax stays absolute through the recursion, so shorter pieces meet it more easily and
        // the recursion ends.
        return first.ApproximateLength(L1 / 2f, tangentLength, lenmax) + second.ApproximateLength(tangentLength, L2 / 2f, lenmax);
    }
}
