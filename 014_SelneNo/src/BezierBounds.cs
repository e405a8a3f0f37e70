/*
 * Computes the axis-aligned bounding rectangle of a cubic Bézier curve from its start point, end
 * point and the points where the curve's X or Y derivative is zero. GetBound finds the parameter
 * values with CalcExtremeT and SetT, evaluates the curve at them with GetExtremePoints, then takes
 * min and max in GetBoundFromPoints. The roots buffer and m_resultCount hold per-call state that
 * GetBound resets and fills, so one instance should not serve overlapping calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Computes the bounding rectangle of a cubic Bézier curve.
/// </summary>
internal sealed class BezierBounds
{
    /// <summary>
    /// Holds the valid t values of the current call; each axis adds at most two roots, so four
    /// slots are enough.
    /// </summary>
    double[] roots = new double[4];
    /// <summary>
    /// Number of valid entries in roots; reset to zero at the start of each GetBound call.
    /// </summary>
    private int m_resultCount;
    public BezierBounds()
    {
        
    }

    /// <summary>
    /// A null curve gives RectangleF.Empty rather than throwing.
    /// </summary>
    public RectangleF GetBound(BezierCurve2 curve)
    {
        if (curve == null)
            return RectangleF.Empty;
        var curveBezier = curve.Curve;
        return GetBound(curveBezier.StartPoint,
            curveBezier.ControlPoint1,
            curveBezier.ControlPoint2,
            curveBezier.EndPoint);
    }

    public RectangleF GetBound(PointF start, PointF control1, PointF control2, PointF end)
    {
        // When all four points coincide, the derivative coefficients are all zero and no root
        // exists, so a zero-size rectangle at that point is returned directly.
        if (start == control1 && start == control2 && start == end)
        {
            return new RectangleF(start, SizeF.Empty);
        }

        m_resultCount = 0;
        CalcExtremeT(start, control1, control2, end);
        return GetBoundFromPoints(GetExtremePoints(start, control1, control2, end));
    }

    /// <summary>
    /// Evaluates one coordinate of the cubic in power form; for example with coordinates 0, 1, 1, 0
    /// at t = 0.5 it gives 0*0.125 - 3*0.25 + 3*0.5 + 0 = 0.75.
    /// </summary>
    static double CalcBezier(double p1, double p2, double p3, double p4, double t)
    {
        return (-p1 + 3 * p2 - 3 * p3 + p4) * Math.Pow(t, 3.0)
            + (3 * p1 - 6 * p2 + 3 * p3) * Math.Pow(t, 2.0)
            + (-3 * p1 + 3 * p2) * t
            + p1;

    }

    /// <summary>
    /// CalcA, CalcB and CalcC give the a, b, c of the derivative a t² + b t + c, which is the
    /// curve's derivative with its common factor of 3 dropped.
    /// </summary>
    static double CalcA(double p1, double p2, double p3, double p4)
    {
        return -3 * p1 + 9 * p2 - 9 * p3 + 3 * p4;
    }

    static double CalcB(double p1, double p2, double p3)
    {
        return 6 * p1 - 12 * p2 + 6 * p3;
    }

    static double CalcC(double p1, double p2)
    {
        return -3 * p1 + 3 * p2;
    }

    static double Qudatic(double p1, double p2, double p3)
    {
        return Math.Pow(p2, 2.0) - 4 * p1 * p3;
    }

    /// <summary>
    /// The discriminant must be non-negative and a non-zero; SetT checks both before calling.
    /// </summary>
    static double Resolve(double a, double b, double c, bool plus)
    {
        double number1 = Qudatic(a, b, c);
        return (-b + Math.Sqrt(number1) * (plus ? 1 : -1)) / (2 * a);
    }

    /// <summary>
    /// Each axis is solved separately; roots from both axes go into the same buffer.
    /// </summary>
    private void CalcExtremeT(PointF start, PointF control1, PointF control2, PointF end)
    {
        double x1 = CalcA(start.X, control1.X, control2.X, end.X);
        double x2 = CalcB(start.X, control1.X, control2.X);
        double x3 = CalcC(start.X, control1.X);
        double y1 = CalcA(start.Y, control1.Y, control2.Y, end.Y);
        double y2 = CalcB(start.Y, control1.Y, control2.Y);
        double y3 = CalcC(start.Y, control1.Y);
        SetT(x1, x2, x3);
        SetT(y1, y2, y3);
    }

    private List<PointF> GetExtremePoints(PointF start, PointF control1, PointF control2, PointF end)
    {
        var result = new List<PointF>();
        result.Add(start);
        result.Add(end);
        for (int i = 0; i < m_resultCount; i++)
        {
            double t = roots[i];
            double x = CalcBezier(start.X, control1.X, control2.X, end.X, t);
            double y = CalcBezier(start.Y, control1.Y, control2.Y, end.Y, t);
            PointF point = new PointF((float)x, (float)y);
            result.Add(point);
        }
        return result;
    }

    private static RectangleF GetBoundFromPoints(List<PointF> points)
    {
        float left = Single.MaxValue;
        float top = Single.MaxValue;
        float right = Single.MinValue;
        float bottom = Single.MinValue;
        foreach (var point in points)
        {
            left = Math.Min(point.X, left);
            top = Math.Min(point.Y, top);
            right = Math.Max(point.X, right);
            bottom = Math.Max(point.Y, bottom);
        }
        return new RectangleF(left, top, right - left, bottom - top);
    }

    /// <summary>
    /// Worked case: X coordinates 0, 1, 1, 0 give a = 0, b = -6, c = 3, so the linear branch yields
    /// t = 0.5, where X peaks at 0.75.
    /// </summary>
    private void SetT(double a, double b, double c)
    {
        double quadraticResult = Qudatic(a, b, c);
        if (quadraticResult < 0)
        {
            return;
        }
        // With a = 0 the derivative is linear and the quadratic formula would divide by zero, so
        // -c / b is used; when b is also 0 there is no root.
        if (a == 0)
        {
            if (b != 0)
            {
                double tmpT = -c / b;
                SetT(tmpT);
            }
            return;
        }

        // A zero discriminant gives the single root -b / 2a, so it is added only once.
        if (quadraticResult == 0)
        {
            double tmpT = Resolve(a, b, c, true);
            SetT(tmpT);

            return;
        }
        double t1 = Resolve(a, b, c, true);
        SetT(t1);

        double t2 = Resolve(a, b, c, false);
        SetT(t2);
    }
    /// <summary>
    /// Only roots inside [0, 1] lie on the drawn curve; t = 0 and t = 1 duplicate the start and end
    /// points, which are already in the list.
    /// </summary>
    private void SetT(double t)
    {
        if (t < 0 || t > 1.0)
            return;
        roots[m_resultCount] = t;
        m_resultCount++;
    }
}
