/*
 * Plane geometry helpers for line segments and cubic curves. Segment tests solve for parameters
 * with cross products. Curve intersection takes power-basis coefficients, as BezierCoefficients
 * returns them, and forms one cubic in t. SolveCubic solves it and falls back to SolveQuadratic
 * and SolveLinear as leading terms vanish. Coefficient arrays run from the t³ term down to the
 * constant.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal static class GeometryUtils
{
    /// <summary>
    /// Tests the segment against the top, right, bottom and left edges in turn, without counting
    /// collinear overlap. A segment lying wholly inside the rectangle crosses no edge and returns
    /// false.
    /// </summary>
    public static bool RectangleIntersectsSegment(RectangleF rect, double x1, double y1, double x2, double y2)
    {
        double right = rect.X + rect.Width;
        double bottom = rect.Y + rect.Height;
        PointF intersection;
        if (TrySegmentIntersection(rect.X, rect.Y, right, rect.Y, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }
        if (TrySegmentIntersection(right, rect.Y, right, bottom, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }
        if (TrySegmentIntersection(right, bottom, rect.X, bottom, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }
        if (TrySegmentIntersection(rect.X, bottom, rect.X, rect.Y, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }
        return false;
    }

    public static bool TrySegmentIntersection(
        double ax1,
        double ay1,
        double ax2,
        double ay2,
        double bx1,
        double by1,
        double bx2,
        double by2,
        out PointF intersection,
        bool includeCollinear)
    {
        intersection = PointF.Empty;
        double dxA = ax2 - ax1;
        double dyA = ay2 - ay1;
        double dxB = bx2 - bx1;
        double dyB = by2 - by1;
        // This is the cross product of the two directions, and zero means parallel. For example, A
        // (0,0)-(2,2) and B (0,2)-(2,0) give -8 with numerator -4, so t = u = 0.5 and the
        // intersection is (1,1).
        double denominator = dxA * dyB - dyA * dxB;
        double offsetX = bx1 - ax1;
        double offsetY = by1 - ay1;
        double numerator = offsetX * dyA - offsetY * dxA;
        bool isParallel = Math.Abs(denominator) < double.Epsilon;
        bool isCollinear = Math.Abs(numerator) < double.Epsilon;
        if (isParallel && isCollinear)
        {
            // In the collinear case intersection stays PointF.Empty even when true is returned.
            if (includeCollinear)
            {
                // For collinear segments, each start, and B's end, is projected onto the other
                // segment. A result in [0, length²] means that point lies on it. For example,
                // A (0,0)-(2,0) and B starting at (1,0) give projection 2 against length 4.
                double projectionA = (bx1 - ax1) * dxA + (by1 - ay1) * dyA;
                double endProjectionA = (bx2 - ax1) * dxA + (by2 - ay1) * dyA;
                double lengthA = dxA * dxA + dyA * dyA;
                double projectionB = (ax1 - bx1) * dxB + (ay1 - by1) * dyB;
                double lengthB = dxB * dxB + dyB * dyB;
                if (projectionA >= 0d && projectionA <= lengthA || projectionB >= 0d && projectionB <= lengthB
                    || endProjectionA >= 0d && endProjectionA <= lengthA)
                {
                    return true;
                }
            }
            return false;
        }
        if (isParallel && !isCollinear)
        {
            return false;
        }
        // t is the position along A and u the position along B; both must lie in [0, 1] for the
        // point to be on both segments.
        double t = (offsetX * dyB - offsetY * dxB) / denominator;
        double u = numerator / denominator;
        if (!isParallel && t >= 0d && t <= 1d && u >= 0d && u <= 1d)
        {
            double stepX = dxA * t;
            double stepY = dyA * t;
            intersection = new PointF((float)(ax1 + stepX), (float)(ay1 + stepY));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the segment's line as A x + B y + C = 0 and substitutes the curve into it, giving one
    /// cubic in t whose roots are candidate hits.
    /// </summary>
    public static Dictionary<double, PointF> FindCurveIntersections(double[] xCoefficients, double[] yCoefficients, double x1, double y1, double x2, double y2)
    {
        double lineA = y1 - y2;
        double lineB = x2 - x1;
        double lineC = x1 * (y2 - y1) - y1 * (x2 - x1);
        double[] roots = SolveCubic(new double[]
        {
            lineA * xCoefficients[0] + lineB * yCoefficients[0],
            lineA * xCoefficients[1] + lineB * yCoefficients[1],
            lineA * xCoefficients[2] + lineB * yCoefficients[2],
            lineA * xCoefficients[3] + lineB * yCoefficients[3] + lineC
        });
        Dictionary<double, PointF> result = new Dictionary<double, PointF>();
        for (int i = 0; i < roots.Length; i++)
        {
            // Rounding to 14 places lets roots that drift just past 0 or 1 still pass, while
            // SolveCubic's -1 markers fail this range test.
            double t = Math.Round(roots[i], 14);
            if (!(t < 0d) && !(t > 1d) && !double.IsNaN(t))
            {
                double t2 = t * t;
                double t3 = t2 * t;
                double x = xCoefficients[0] * t3 + xCoefficients[1] * t2 + xCoefficients[2] * t + xCoefficients[3];
                double y = yCoefficients[0] * t3 + yCoefficients[1] * t2 + yCoefficients[2] * t + yCoefficients[3];
                double s;
                // s is the hit's position along the segment, measured in x, or in y when the
                // segment is vertical; only 0 ≤ s ≤ 1 is kept.
                if (x2 - x1 != 0d)
                {
                    s = (x - x1) / (x2 - x1);
                }
                else
                {
                    s = (y - y1) / (y2 - y1);
                }
                if (!(s < 0d) && !(s > 1d))
                {
                    result[t] = new PointF((float)x, (float)y);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Gives the power-basis form of one cubic Bézier coordinate. For 0, 1, 2, 3 the result is [0,
    /// 0, 3, 0], the straight run 3t.
    /// </summary>
    public static double[] BezierCoefficients(double p0, double p1, double p2, double p3)
    {
        double[] coefficients = new double[4];
        coefficients[0] = -p0 + 3d * p1 + -3d * p2 + p3;
        coefficients[1] = 3d * p0 - 6d * p1 + 3d * p2;
        coefficients[2] = -3d * p0 + 3d * p1;
        coefficients[3] = p0;
        return coefficients;
    }

    public static double[] SolveCubic(double[] coefficients)
    {
        double a = coefficients[0];
        double b = coefficients[1];
        double c = coefficients[2];
        double d = coefficients[3];
        // A zero leading term drops to SolveQuadratic, whose result can hold fewer than three
        // roots.
        if (a == 0d)
        {
            return SolveQuadratic(b, c, d);
        }
        double normB = b / a;
        double normC = c / a;
        double normD = d / a;
        double q = (3d * normC - normB * normB) / 9d;
        double r = (9d * normB * normC - 27d * normD - 2d * (normB * normB * normB)) / 54d;
        double discriminant = q * q * q + r * r;
        double[] roots = new double[3];
        if (discriminant >= 0d)
        {
            double sqrtD = Math.Sqrt(discriminant);
            // Sign times Pow of the magnitude gives a real cube root, because Pow of a negative
            // base here would be NaN.
            double s = Math.Sign(r + sqrtD) * Math.Pow(Math.Abs(r + sqrtD), 0.3333333333333333);
            double t = Math.Sign(r - sqrtD) * Math.Pow(Math.Abs(r - sqrtD), 0.3333333333333333);
            roots[0] = -normB / 3d + (s + t);
            roots[1] = -normB / 3d - (s + t) / 2d;
            roots[2] = -normB / 3d - (s + t) / 2d;
            // When the complex pair has a nonzero imaginary part, roots 1 and 2 are set to -1 so
            // that later [0, 1] range checks discard them.
            if (Math.Sqrt(3d) * (s - t) / 2d != 0d)
            {
                roots[1] = -1d;
                roots[2] = -1d;
            }
        }
        else
        {
            // A negative discriminant gives three distinct real roots from the trigonometric form,
            // with each angle step being 2π/3.
            double theta = Math.Acos(r / Math.Sqrt(-Math.Pow(q, 3d)));
            double sqrtQ = Math.Sqrt(-q);
            roots[0] = 2d * sqrtQ * Math.Cos(theta / 3d) - normB / 3d;
            roots[1] = 2d * sqrtQ * Math.Cos((theta + 6.283185307179586) / 3d) - normB / 3d;
            roots[2] = 2d * sqrtQ * Math.Cos((theta + 12.566370614359172) / 3d) - normB / 3d;
        }
        return roots;
    }

    public static double[] SolveQuadratic(double a, double b, double c)
    {
        if (a == 0d)
        {
            return SolveLinear(b, c);
        }
        double discriminant = b * b - 4d * a * c;
        double[] roots;
        if (discriminant == 0d)
        {
            roots = new double[] { -b / (2d * a) };
        }
        else if (discriminant > 0d)
        {
            double sqrtD = Math.Sqrt(discriminant);
            roots = new double[] { (-b - sqrtD) / (2d * a), (-b + sqrtD) / (2d * a) };
        }
        else
        {
            return new double[0];
        }
        return roots;
    }

    public static double[] SolveLinear(double a, double b)
    {
        double root = -b / a;
        // Unlike the quadratic and cubic solvers, this keeps only a root within [0, 1]. When a is
        // 0 it drops the infinite or NaN quotient.
        if (a == 0d || (root < 0d || root > 1d))
        {
            return new double[0];
        }
        return new double[] { root };
    }

    public static PointF OffsetPointPerpendicular(double x1, double y1, double x2, double y2, double t, double distance)
    {
        double x = (x2 - x1) * t + x1;
        double y = (y2 - y1) * t + y1;
        // Takes the direction from the end toward the start and turns it a quarter turn. For
        // (0,0)-(1,0), t 0.5 and distance 1, the angle is 3π/2 and the result is (0.5, -1).
        double angle = Math.Atan2(y1 - y2, x1 - x2) + 1.5707963267948966;
        return new PointF((float)(x + Math.Cos(angle) * distance), (float)(y + Math.Sin(angle) * distance));
    }

    public static bool IsWithinTolerance(double a, double b, double tolerance)
    {
        // The comparison is strict, so a difference equal to tolerance does not count.
        return Math.Abs(a - b) < tolerance;
    }
}
