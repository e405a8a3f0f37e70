/*
 * Provides geometry helpers for hit-testing lines against rectangles and cubic Bezier curves. A
 * line meets a rectangle when it crosses one of the four edges, tested with a parametric segment
 * intersection. Bezier crossings come from power-basis coefficients, which are substituted into
 * the line's implicit equation to give a cubic in t. That cubic is solved, falling back to the
 * quadratic and linear solvers when leading coefficients are zero. Roots are then kept only where
 * the curve parameter lies in [0,1] and the point falls on the segment.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal static class GeometryMath2
{
    /// <summary>
    /// Tests the top, right, bottom and left edges in turn and stops at the first hit. Collinear
    /// overlaps are not counted, and a segment wholly inside the rectangle crosses no edge, so both
    /// return false.
    /// </summary>
    public static bool LineIntersectsRectangle(RectangleF rectangle, double x1, double y1, double x2, double y2)
    {
        double right = rectangle.X + rectangle.Width;
        double bottom = rectangle.Y + rectangle.Height;
        PointF intersection;

        if (SegmentIntersection(rectangle.X, rectangle.Y, right, rectangle.Y, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        if (SegmentIntersection(right, rectangle.Y, right, bottom, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        if (SegmentIntersection(right, bottom, rectangle.X, bottom, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        if (SegmentIntersection(rectangle.X, bottom, rectangle.X, rectangle.Y, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Solves A(t) = B(u) with 2D cross products, where the denominator is cross(dA, dB). A true
    /// result needs both t and u in [0,1], endpoints included. The out point is set only for a
    /// proper crossing and stays (0,0) otherwise.
    /// </summary>
    public static bool SegmentIntersection(
        double ax1, double ay1, double ax2, double ay2,
        double bx1, double by1, double bx2, double by2,
        out PointF intersection, bool includeCollinear)
    {
        intersection = (PointF)Point.Empty;
        double adx = ax2 - ax1;
        double ady = ay2 - ay1;
        double bdx = bx2 - bx1;
        double bdy = by2 - by1;
        double denominator = adx * bdy - ady * bdx;
        double startDx = bx1 - ax1;
        double startDy = by1 - ay1;
        double numerator = startDx * ady - startDy * adx;
        // The thresholds are double.Epsilon, the smallest positive double, so only exact zeros or
        // denormal values count as parallel or collinear; nearly parallel lines go on to the
        // division.
        bool parallel = Math.Abs(denominator) < double.Epsilon;
        bool collinear = Math.Abs(numerator) < double.Epsilon;

        // Collinear segments count only when includeCollinear is set, and then only if one
        // segment's start, or B's end, projects onto the other. No intersection point is set for
        // them.
        if (parallel && collinear)
        {
            if (includeCollinear)
            {
                double projectionOnA = (bx1 - ax1) * adx + (by1 - ay1) * ady;
                double endProjectionOnA = (bx2 - ax1) * adx + (by2 - ay1) * ady;
                double lengthA = adx * adx + ady * ady;
                double projectionOnB = (ax1 - bx1) * bdx + (ay1 - by1) * bdy;
                double lengthB = bdx * bdx + bdy * bdy;
                if (projectionOnA >= 0d && projectionOnA <= lengthA || projectionOnB >= 0d && projectionOnB <= lengthB
                    || endProjectionOnA >= 0d && endProjectionOnA <= lengthA)
                {
                    return true;
                }
            }

            return false;
        }

        if (parallel && !collinear)
        {
            return false;
        }

        // Example: A from (0,0) to (2,0) and B from (1,-1) to (1,1) give denominator 4, numerator
        // 2, and t = u = 0.5, so the intersection is (1,0).
        double t = (startDx * bdy - startDy * bdx) / denominator;
        double u = numerator / denominator;
        if (!parallel && t >= 0d && t <= 1d && u >= 0d && u <= 1d)
        {
            double offsetX = adx * t;
            double offsetY = ady * t;
            intersection = new PointF((float)(ax1 + offsetX), (float)(ay1 + offsetY));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes each axis as cubic coefficients, highest power first as BezierCoefficients returns
    /// them, plus the segment's endpoints. The line a*x + b*y + c = 0 passes through both
    /// endpoints. Substituting the curve into it gives a cubic whose roots are the crossings with
    /// the infinite line. Results are keyed by t, so equal roots collapse into one entry.
    /// </summary>
    public static Dictionary<double, PointF> SolveBezierIntersections(
        double[] xCoefficients, double[] yCoefficients, double x1, double y1, double x2, double y2)
    {
        double a = y1 - y2;
        double b = x2 - x1;
        double c = x1 * (y2 - y1) - y1 * (x2 - x1);
        double[] roots = SolveCubic(new double[]
        {
            a * xCoefficients[0] + b * yCoefficients[0],
            a * xCoefficients[1] + b * yCoefficients[1],
            a * xCoefficients[2] + b * yCoefficients[2],
            a * xCoefficients[3] + b * yCoefficients[3] + c
        });
        Dictionary<double, PointF> result = new Dictionary<double, PointF>();

        for (int i = 0; i < roots.Length; i++)
        {
            // Rounding to 14 places merges near-identical roots as keys and lets tiny overshoots
            // such as 1.000000000000001 round to 1 and pass. The range test drops the -1
            // placeholders from SolveCubic and NaN from Acos of an out-of-range ratio.
            double t = Math.Round(roots[i], 14);
            if (!(t < 0d) && !(t > 1d) && !double.IsNaN(t))
            {
                double t2 = t * t;
                double t3 = t2 * t;
                double x = xCoefficients[0] * t3 + xCoefficients[1] * t2 + xCoefficients[2] * t + xCoefficients[3];
                double y = yCoefficients[0] * t3 + yCoefficients[1] * t2 + yCoefficients[2] * t + yCoefficients[3];
                double s;
                // s is the point's position along the segment, measured on x unless the segment is
                // vertical; requiring s in [0,1] rejects crossings on the line beyond the
                // endpoints.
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
                    PointF point = new PointF((float)x, (float)y);
                    result[t] = point;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Converts one axis of Bezier control values into power-basis coefficients for t³, t², t and
    /// 1. For example, 0, 1, 2, 3 gives [0, 0, 3, 0], that is 3t, a straight line.
    /// </summary>
    public static double[] BezierCoefficients(double p0, double p1, double p2, double p3)
    {
        return new double[]
        {
            -p0 + 3d * p1 + -3d * p2 + p3,
            3d * p0 - 6d * p1 + 3d * p2,
            -3d * p0 + 3d * p1,
            p0
        };
    }

    /// <summary>
    /// Uses Cardano's method on the cubic divided by a. The sign of q³ + r² chooses between the
    /// algebraic and the trigonometric branch. A zero leading coefficient is handed to
    /// SolveQuadratic, which may return fewer than three roots.
    /// </summary>
    public static double[] SolveCubic(double[] coefficients)
    {
        double a = coefficients[0];
        double b = coefficients[1];
        double c = coefficients[2];
        double d = coefficients[3];

        if (a == 0d)
        {
            return SolveQuadratic(b, c, d);
        }

        double normalizedB = b / a;
        double normalizedC = c / a;
        double normalizedD = d / a;
        double q = (3d * normalizedC - normalizedB * normalizedB) / 9d;
        double r = (9d * normalizedB * normalizedC - 27d * normalizedD - 2d * (normalizedB * normalizedB * normalizedB)) / 54d;
        double discriminant = q * q * q + r * r;
        double[] roots = new double[3];

        // A non-negative discriminant gives one real root plus a pair. When the pair's imaginary
        // part √3(s−t)/2 is nonzero, slots 1 and 2 become -1, a value outside [0,1] that
        // SolveBezierIntersections filters out. When it is zero, the repeated real root fills both
        // slots.
        if (discriminant >= 0d)
        {
            double sqrtDiscriminant = Math.Sqrt(discriminant);
            // Math.Pow returns NaN for a negative base with a fractional exponent, so the cube
            // root is taken of the absolute value and the sign restored.
            double s = Math.Sign(r + sqrtDiscriminant) * Math.Pow(Math.Abs(r + sqrtDiscriminant), 1d / 3d);
            double t = Math.Sign(r - sqrtDiscriminant) * Math.Pow(Math.Abs(r - sqrtDiscriminant), 1d / 3d);
            roots[0] = -normalizedB / 3d + (s + t);
            roots[1] = -normalizedB / 3d - (s + t) / 2d;
            roots[2] = -normalizedB / 3d - (s + t) / 2d;
            if (Math.Sqrt(3d) * (s - t) / 2d != 0d)
            {
                roots[1] = -1d;
                roots[2] = -1d;
            }
        }
        else
        {
            // A negative discriminant implies q < 0 and three distinct real roots, taken from
            // cosines of theta/3 shifted by 120° and 240°.
            double theta = Math.Acos(r / Math.Sqrt(-Math.Pow(q, 3d)));
            double sqrtQ = Math.Sqrt(-q);
            roots[0] = 2d * sqrtQ * Math.Cos(theta / 3d) - normalizedB / 3d;
            roots[1] = 2d * sqrtQ * Math.Cos((theta + 2d * Math.PI) / 3d) - normalizedB / 3d;
            roots[2] = 2d * sqrtQ * Math.Cos((theta + 4d * Math.PI) / 3d) - normalizedB / 3d;
        }

        return roots;
    }

    /// <summary>
    /// Returns one root for a zero discriminant, two with the minus-sign root first for a positive
    /// one, and none for a negative one.
    /// </summary>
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
            double sqrtDiscriminant = Math.Sqrt(discriminant);
            roots = new double[] { (-b - sqrtDiscriminant) / (2d * a), (-b + sqrtDiscriminant) / (2d * a) };
        }
        else
        {
            return new double[0];
        }

        return roots;
    }

    /// <summary>
    /// Unlike the other solvers, this one filters its root to [0,1]. The division runs before the a
    /// == 0 test, and with doubles it yields infinity or NaN rather than throwing; the test then
    /// discards that result.
    /// </summary>
    public static double[] SolveLinear(double a, double b)
    {
        double root = -b / a;
        if (a == 0d || root < 0d || root > 1d)
        {
            return new double[0];
        }

        return new double[] { root };
    }

    /// <summary>
    /// Takes the point at fraction t from (x1,y1) to (x2,y2) and moves it distance units along the
    /// direction from point 2 to point 1 turned by 90°. For example, (0,0) to (10,0) with t = 0.5
    /// and distance 2: atan2(0,-10) = π, plus π/2 is 3π/2, giving (5,-2).
    /// </summary>
    public static PointF OffsetPointAlongAngle(double x1, double y1, double x2, double y2, double t, double distance)
    {
        double x = (x2 - x1) * t + x1;
        double y = (y2 - y1) * t + y1;
        double angle = Math.Atan2(y1 - y2, x1 - x2) + Math.PI / 2d;
        return new PointF((float)(x + Math.Cos(angle) * distance), (float)(y + Math.Sin(angle) * distance));
    }

    /// <summary>
    /// The comparison is strict: a difference equal to tolerance is not equal, and a tolerance of 0
    /// never matches.
    /// </summary>
    public static bool AreApproximatelyEqual(double a, double b, double tolerance)
    {
        return Math.Abs(a - b) < tolerance;
    }
}
