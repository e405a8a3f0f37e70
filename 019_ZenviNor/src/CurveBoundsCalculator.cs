/*
 * Computes the 2D bounding rectangle of a cubic Bézier curve from its four control points. It
 * finds where each axis's derivative is zero inside 0..1, evaluates the curve there and at both
 * ends, and takes the minimum and maximum over those points. The roots live in instance fields
 * that are reset on each call, so one instance must not be used by two callers at once.
 */
using System;
using System.Collections.Generic;

internal sealed class CurveBoundsCalculator
{
    private int rootCount;

    private double[] roots = new double[4];

    public CurveBoundsCalculator()
    {
    }

    public FloatRect ComputeBounds(BezierSegment segment)
    {
        if (segment == null)
        {
            return FloatRect.Empty;
        }

        CubicCurve curve = segment.GetCurve();
        return ComputeBounds(curve.GetStartPoint(), curve.GetStartHandle(), curve.GetEndHandle(), curve.GetEndPoint());
    }

    public FloatRect ComputeBounds(Vector3D2 p0, Vector3D2 p1, Vector3D2 p2, Vector3D2 p3)
    {
        // Only when all four arguments are the same object is the box a single point; points that
        // are equal but distinct go through the full computation.
        if (ReferenceEquals(p0, p1) && ReferenceEquals(p0, p2) && ReferenceEquals(p0, p3))
        {
            return new FloatRect(p0.ToPointF(), FloatPoint.ancv);
        }
        rootCount = 0;
        FindExtrema(p0, p1, p2, p3);
        return ComputeRect(CollectPoints(p0, p1, p2, p3));
    }

    private static double EvaluateCubic(double p0, double p1, double p2, double p3, double t)
    {
        // Power-basis form of the cubic Bézier, evaluated for one axis at a time.
        return (p3 - 3.0 * p2 + 3.0 * p1 - p0) * Math.Pow(t, 3.0) + (3.0 * p2 - 6.0 * p1 + 3.0 * p0) * Math.Pow(t, 2.0) + (3.0 * p1 - 3.0 * p0) * t + p0;
    }

    /// <summary>
    /// DerivativeA, DerivativeB and DerivativeC give the t², t and constant coefficients of the
    /// curve's derivative; for x values 0, 3, 3, 0 they are 0, -18 and 9.
    /// </summary>
    private static double DerivativeA(double p0, double p1, double p2, double p3)
    {
        return 3.0 * p3 - 9.0 * p2 + 9.0 * p1 - 3.0 * p0;
    }

    private static double DerivativeB(double p0, double p1, double p2)
    {
        return 6.0 * p2 - 12.0 * p1 + 6.0 * p0;
    }

    private static double DerivativeC(double p0, double p1)
    {
        return 3.0 * p1 - 3.0 * p0;
    }

    private static double Discriminant(double a, double b, double c)
    {
        return Math.Pow(b, 2.0) - 4.0 * a * c;
    }

    private static double QuadraticRoot(double a, double b, double c, bool positive)
    {
        double discriminant = Discriminant(a, b, c);
        // positive selects the + or - branch of the quadratic formula; a must be non-zero.
        return (-b + Math.Sqrt(discriminant) * (double)(positive ? 1 : (-1))) / (2.0 * a);
    }

    private void FindExtrema(Vector3D2 p0, Vector3D2 p1, Vector3D2 p2, Vector3D2 p3)
    {
        double ax = DerivativeA(p0.GetX(), p1.GetX(), p2.GetX(), p3.GetX());
        double bx = DerivativeB(p0.GetX(), p1.GetX(), p2.GetX());
        double cx = DerivativeC(p0.GetX(), p1.GetX());
        double ay = DerivativeA(p0.GetY(), p1.GetY(), p2.GetY(), p3.GetY());
        double by = DerivativeB(p0.GetY(), p1.GetY(), p2.GetY());
        double cy = DerivativeC(p0.GetY(), p1.GetY());
        // Both axes share one roots array, so up to four parameters may be collected.
        SolveQuadratic(ax, bx, cx);
        SolveQuadratic(ay, by, cy);
    }

    private List<Vector3D2> CollectPoints(Vector3D2 p0, Vector3D2 p1, Vector3D2 p2, Vector3D2 p3)
    {
        List<Vector3D2> list = new List<Vector3D2>();
        list.Add(p0);
        list.Add(p3);
        for (int i = 0; i < rootCount; i++)
        {
            double t = roots[i];
            // Continuing the 0, 3, 3, 0 example, the root t = 0.5 gives x = 2.25, the curve's
            // rightmost point, which the control points alone would place at 3.
            float x = (float)EvaluateCubic(p0.GetX(), p1.GetX(), p2.GetX(), p3.GetX(), t);
            float y = (float)EvaluateCubic(p0.GetY(), p1.GetY(), p2.GetY(), p3.GetY(), t);
            Vector3D2 item = new Vector3D2(x, y);
            list.Add(item);
        }

        return list;
    }

    /// <summary>
    /// Every input holds at least the two endpoints, so the MaxValue/MinValue seeds are always
    /// replaced; the rect is built from the left/top corner plus width and height.
    /// </summary>
    private static FloatRect ComputeRect(List<Vector3D2> points)
    {
        float left = float.MaxValue;
        float top = float.MaxValue;
        float right = float.MinValue;
        float bottom = float.MinValue;
        foreach (Vector3D2 item in points)
        {
            left = (float)Math.Min(item.GetX(), left);
            top = (float)Math.Min(item.GetY(), top);
            right = (float)Math.Max(item.GetX(), right);
            bottom = (float)Math.Max(item.GetY(), bottom);
        }

        return new FloatRect(left, top, right - left, bottom - top);
    }

    private void SolveQuadratic(double a, double b, double c)
    {
        double discriminant = Discriminant(a, b, c);
        if (discriminant < 0.0)
        {
            return;
        }

        // With a zero t² coefficient the derivative is linear, so its single root is -c/b, and if
        // b is also zero there is none; in the example, -9 / -18 = 0.5.
        if (a == 0.0)
        {
            if (b != 0.0)
            {
                AddRoot((0.0 - c) / b);
            }

            return;
        }

        if (discriminant == 0.0)
        {
            AddRoot(QuadraticRoot(a, b, c, true));
            return;
        }

        AddRoot(QuadraticRoot(a, b, c, true));
        AddRoot(QuadraticRoot(a, b, c, false));
    }

    private void AddRoot(double t)
    {
        // Extrema outside the curve's parameter range are dropped. At most two roots per axis
        // reach this point, so the four-slot array never overflows.
        if (t < 0.0 || 1.0 < t)
        {
            return;
        }

        roots[rootCount] = t;
        rootCount++;
    }
}
