/*
 * Computes the axis-aligned bounding box of a cubic Bezier curve from its four points. GetBounds
 * resets the shared root buffer, and FindExtrema adds each parameter t in [0, 1] where the x or y
 * derivative is zero. CollectPoints evaluates the curve at those t values and adds the two end
 * points, and GetBoundingRectangle takes the minimum and maximum over that list. The control
 * points are not added, so the box follows the curve rather than its control polygon. The roots
 * and rootCount fields are instance state shared by these steps, so GetBounds calls on one
 * instance must not overlap.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class BezierBoundsCalculator {
    private int rootCount;
    /// <summary>
    /// Four slots suffice because each axis derivative is quadratic and contributes at most two
    /// roots.
    /// </summary>
    private double[] roots = new double[4];
    public BezierBoundsCalculator() {
    }
    /// <summary>
    /// A null segment yields RectangleF.Empty; otherwise the segment's four points go to the point
    /// overload.
    /// </summary>
    public RectangleF GetBounds(BezierSegment2 segment) {
        if (segment == null) {
            return RectangleF.Empty;
        }
        BezierSegment3 points = segment.GetPoints();
        return GetBounds(points.GetStart(), points.GetControl1(), points.GetControl2(), points.GetEnd());
    }
    public RectangleF GetBounds(PointF start, PointF control1, PointF control2, PointF end) {
        // A curve collapsed to one point returns a zero-size rectangle at that point without any
        // root finding.
        if (start == control1 && start == control2 && start == end) {
            return new RectangleF(start, SizeF.Empty);
        }
        // Reset on every call because AddRoot appends at rootCount, and roots left from an earlier
        // curve would otherwise be evaluated on this one.
        rootCount = 0;
        FindExtrema(start, control1, control2, end);
        List<PointF> points = CollectPoints(start, control1, control2, end);
        return GetBoundingRectangle(points);
    }
    /// <summary>
    /// Power-basis form of the cubic: expanding (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3
    /// gives these coefficients.
    /// </summary>
    private static double EvaluateCubic(double p0, double p1, double p2, double p3, double t) {
        return (p3 - 3.0 * p2 + 3.0 * p1 - p0) * global::System.Math.Pow(t, 3.0) + (3.0 * p2 - 6.0 * p1 + 3.0 * p0) * global::System.Math.Pow(t, 2.0) + (3.0 * p1 - 3.0 * p0) * t + p0;
    }
    /// <summary>
    /// The three coefficient helpers give a, b and c of the derivative a t^2 + b t + c in one
    /// coordinate; for example, x values 0, 3, 3, 0 give a = 0, b = -18 and c = 9.
    /// </summary>
    private static double QuadraticCoefficient(double p0, double p1, double p2, double p3) {
        return 3.0 * p3 - 9.0 * p2 + 9.0 * p1 - 3.0 * p0;
    }
    private static double LinearCoefficient(double p0, double p1, double p2) {
        return 6.0 * p2 - 12.0 * p1 + 6.0 * p0;
    }
    private static double ConstantCoefficient(double p0, double p1) {
        return 3.0 * p1 - 3.0 * p0;
    }
    private static double Discriminant(double a, double b, double c) {
        return global::System.Math.Pow(b, 2.0) - 4.0 * a * c;
    }
    /// <summary>
    /// Quadratic formula (-b ± sqrt(d)) / 2a; AddRoots calls it only with a nonzero a and a
    /// non-negative discriminant.
    /// </summary>
    private static double SolveQuadratic(double a, double b, double c, bool positiveRoot) {
        double discriminant = Discriminant(a, b, c);
        double numerator = -b + global::System.Math.Sqrt(discriminant) * (positiveRoot ? 1.0 : (-1.0));
        return numerator / (2.0 * a);
    }
    private void FindExtrema(PointF start, PointF control1, PointF control2, PointF end) {
        double ax = QuadraticCoefficient(start.X, control1.X, control2.X, end.X);
        double bx = LinearCoefficient(start.X, control1.X, control2.X);
        double cx = ConstantCoefficient(start.X, control1.X);
        double ay = QuadraticCoefficient(start.Y, control1.Y, control2.Y, end.Y);
        double by = LinearCoefficient(start.Y, control1.Y, control2.Y);
        double cy = ConstantCoefficient(start.Y, control1.Y);
        // Roots from both axes share one buffer and are not deduplicated, so a t where both
        // derivatives vanish is evaluated twice and only adds a repeated point.
        AddRoots(ax, bx, cx);
        AddRoots(ay, by, cy);
    }
    /// <summary>
    /// The end points are always present, so the list is never empty and GetBoundingRectangle
    /// always replaces its starting extremes.
    /// </summary>
    private List<PointF> CollectPoints(PointF start, PointF control1, PointF control2, PointF end) {
        List<PointF> list = new List<PointF>();
        list.Add(start);
        list.Add(end);
        for (int i = 0; i < rootCount; i++) {
            double t = roots[i];
            double x = EvaluateCubic(start.X, control1.X, control2.X, end.X, t);
            double y = EvaluateCubic(start.Y, control1.Y, control2.Y, end.Y, t);
            PointF item = new PointF((float)x, (float)y);
            list.Add(item);
        }
        return list;
    }
    private static RectangleF GetBoundingRectangle(List<PointF> points) {
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        foreach (PointF item in points) {
            minX = global::System.Math.Min(item.X, minX);
            minY = global::System.Math.Min(item.Y, minY);
            maxX = global::System.Math.Max(item.X, maxX);
            maxY = global::System.Math.Max(item.Y, maxY);
        }
        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }
    /// <summary>
    /// A negative discriminant means the derivative never reaches zero on this axis, so only the
    /// end points bound it there.
    /// </summary>
    private void AddRoots(double a, double b, double c) {
        double discriminant = Discriminant(a, b, c);
        if (discriminant < 0.0) {
            return;
        }
        // A zero a makes the derivative linear, with the single root -c / b, and a zero b as well
        // leaves a constant derivative with no root; the check above cannot reject this case,
        // since the discriminant is then b squared. For x values 0, 3, 3, 0 this adds t = -9 / -18
        // = 0.5, where EvaluateCubic gives 2.25, so x is bounded by 0 and 2.25.
        if (a == 0.0) {
            if (b != 0.0) {
                AddRoot(-c / b);
            }
            return;
        }
        // A zero discriminant is a double root and is added once.
        if (discriminant == 0.0) {
            AddRoot(SolveQuadratic(a, b, c, true));
            return;
        }
        AddRoot(SolveQuadratic(a, b, c, true));
        AddRoot(SolveQuadratic(a, b, c, false));
    }
    /// <summary>
    /// Only t in the closed range [0, 1] lies on the segment; other values are dropped.
    /// </summary>
    private void AddRoot(double t) {
        if (!(t < 0.0) && !(1.0 < t)) {
            roots[rootCount] = t;
            rootCount++;
        }
    }
}
