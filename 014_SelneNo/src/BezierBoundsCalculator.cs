/*
 * Computes the axis-aligned bounding box of a cubic Bézier curve from its four points.
 * GetCurveBoundsFromPoints first resets rootCount. FindExtrema then turns each axis's derivative
 * into a quadratic, and AddRoots stores the parameters in [0, 1] where that derivative is zero.
 * CollectPoints evaluates the curve at those parameters alongside the two endpoints, and GetBounds
 * takes the minimum and maximum. The roots buffer and rootCount are instance state shared by these
 * steps, so they must run in this order within one call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class BezierBoundsCalculator {
    private int rootCount;
    /// <summary>
    /// Room for four roots, since each of the two axes yields at most two.
    /// </summary>
    private double[] roots = new double[4];
    public BezierBoundsCalculator() {
    }
    public System.Drawing.RectangleF GetCurveBounds(BezierNode node) {
        if (node == null) {
            return System.Drawing.RectangleF.Empty;
        }
        BezierSegment3 curve = node.GetCurve();
        return GetCurveBoundsFromPoints(curve.GetStart(), curve.GetControl1(), curve.GetControl2(), curve.GetEnd());
    }
    public System.Drawing.RectangleF GetCurveBoundsFromPoints(System.Drawing.PointF start, System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end) {
        // Four equal points make a single point, which is returned as a zero-size rectangle
        // without solving anything.
        if (start == control1 && start == control2 && start == end) {
            return new System.Drawing.RectangleF(start, System.Drawing.SizeF.Empty);
        }
        rootCount = 0;
        FindExtrema(start, control1, control2, end);
        return GetBounds(CollectPoints(start, control1, control2, end));
    }
    private static double EvaluateCubic(double p0, double p1, double p2, double p3, double t) {
        return (p3 - 3d * p2 + 3d * p1 - p0) * System.Math.Pow(t, 3d) + (3d * p2 - 6d * p1 + 3d * p0) * System.Math.Pow(t, 2d) + (3d * p1 - 3d * p0) * t + p0;
    }
    /// <summary>
    /// DerivativeA, B and C give the t², t and constant coefficients of one axis's derivative. For
    /// example, x values 0, 0, 10, 10 give a = -60, b = 60 and c = 0, whose roots are t = 0 and t =
    /// 1.
    /// </summary>
    private static double DerivativeA(double p0, double p1, double p2, double p3) {
        return 3d * p3 - 9d * p2 + 9d * p1 - 3d * p0;
    }
    private static double DerivativeB(double p0, double p1, double p2) {
        return 6d * p2 - 12d * p1 + 6d * p0;
    }
    private static double DerivativeC(double p0, double p1) {
        return 3d * p1 - 3d * p0;
    }
    private static double Discriminant(double a, double b, double c) {
        return System.Math.Pow(b, 2d) - 4d * a * c;
    }
    /// <summary>
    /// positive picks the plus branch of the square root; callers ensure that a is nonzero and the
    /// discriminant is not negative.
    /// </summary>
    private static double SolveQuadratic(double a, double b, double c, bool positive) {
        double discriminant = Discriminant(a, b, c);
        return (-b + System.Math.Sqrt(discriminant) * (positive ? 1d : -1d)) / (2d * a);
    }
    private void FindExtrema(System.Drawing.PointF start, System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end) {
        double ax = DerivativeA(start.X, control1.X, control2.X, end.X);
        double bx = DerivativeB(start.X, control1.X, control2.X);
        double cx = DerivativeC(start.X, control1.X);
        double ay = DerivativeA(start.Y, control1.Y, control2.Y, end.Y);
        double by = DerivativeB(start.Y, control1.Y, control2.Y);
        double cy = DerivativeC(start.Y, control1.Y);
        AddRoots(ax, bx, cx);
        AddRoots(ay, by, cy);
    }
    private System.Collections.Generic.List<System.Drawing.PointF> CollectPoints(System.Drawing.PointF start, System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end) {
        System.Collections.Generic.List<System.Drawing.PointF> points = new System.Collections.Generic.List<System.Drawing.PointF>();
        // Endpoints are always included because an axis may reach its extreme at an end; this also
        // keeps the list nonempty for GetBounds.
        points.Add(start);
        points.Add(end);
        for (int i = 0; i < rootCount; i++) {
            double t = roots[i];
            double x = EvaluateCubic(start.X, control1.X, control2.X, end.X, t);
            double y = EvaluateCubic(start.Y, control1.Y, control2.Y, end.Y, t);
            System.Drawing.PointF point = new System.Drawing.PointF((float)x, (float)y);
            points.Add(point);
        }
        return points;
    }
    private static System.Drawing.RectangleF GetBounds(System.Collections.Generic.List<System.Drawing.PointF> points) {
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        foreach (System.Drawing.PointF point in points) {
            minX = System.Math.Min(point.X, minX);
            minY = System.Math.Min(point.Y, minY);
            maxX = System.Math.Max(point.X, maxX);
            maxY = System.Math.Max(point.Y, maxY);
        }
        return new System.Drawing.RectangleF(minX, minY, maxX - minX, maxY - minY);
    }
    /// <summary>
    /// A negative discriminant means the axis has no turning point. When a is zero the equation is
    /// linear, so the only root is -c / b; if b is also zero the derivative is constant and nothing
    /// is added. Example: y values 0, 10, 10, 0 give a = 0, b = -60 and c = 30, so t = 0.5, where
    /// the curve reaches y = 7.5.
    /// </summary>
    private void AddRoots(double a, double b, double c) {
        double discriminant = Discriminant(a, b, c);
        if (discriminant < 0d) {
            return;
        }
        if (a == 0d) {
            if (b != 0d) {
                AddRoot(-c / b);
            }
            return;
        }
        if (discriminant == 0d) {
            AddRoot(SolveQuadratic(a, b, c, true));
            return;
        }
        AddRoot(SolveQuadratic(a, b, c, true));
        AddRoot(SolveQuadratic(a, b, c, false));
    }
    private void AddRoot(double t) {
        // Only t in [0, 1] lies on the curve, so roots outside that range are dropped.
        if (t < 0d || 1d < t) {
            return;
        }
        roots[rootCount] = t;
        rootCount++;
    }
}
