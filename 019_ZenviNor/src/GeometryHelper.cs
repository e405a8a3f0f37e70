/*
 * Finds where straight segments meet each other, a rectangle's edges or a cubic curve, using plain
 * double arithmetic and no shared state. IntersectsRectangle reduces to four calls of
 * TryIntersectSegments, one per edge. Curve work runs as a chain: GetCubicCoefficients turns four
 * control values into power-basis coefficients, and SolveCubicIntersections folds them with a line
 * equation into one cubic in t. SolveCubic then falls back to SolveQuadratic and SolveLinear as
 * the leading coefficients vanish.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal static class GeometryHelper
{
    #region Methods

    /// <summary>
    /// Tests the edges in the order top, right, bottom, left and stops at the first hit. Collinear
    /// overlap is passed as false, so a segment lying along an edge returns false, and so does one
    /// lying wholly inside without crossing an edge.
    /// </summary>
    public static bool IntersectsRectangle(RectangleF rectangle, double x1, double y1, double x2, double y2)
    {
        double right = rectangle.X + rectangle.Width;
        double bottom = rectangle.Y + rectangle.Height;
        PointF intersection;

        if (TryIntersectSegments(rectangle.X, rectangle.Y, right, rectangle.Y, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        if (TryIntersectSegments(right, rectangle.Y, right, bottom, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        if (TryIntersectSegments(right, bottom, rectangle.X, bottom, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        if (TryIntersectSegments(rectangle.X, bottom, rectangle.X, rectangle.Y, x1, y1, x2, y2, out intersection, false))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Solves a1 + t*(a2 - a1) = b1 + u*(b2 - b1) with 2D cross products and reports a hit only
    /// when t and u both lie in [0, 1], so touching at an end point counts. Example: A (0,0)-(2,0)
    /// and B (1,-1)-(1,1) give denominator 4 and t = u = 2/4, so the intersection is (1, 0). On
    /// every false path intersection stays (0, 0), and it also stays (0, 0) on the collinear true
    /// path.
    /// </summary>
    public static bool TryIntersectSegments(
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
        intersection = new PointF(0f, 0f);

        double adx = ax2 - ax1;
        double ady = ay2 - ay1;
        double bdx = bx2 - bx1;
        double bdy = by2 - by1;
        double denominator = adx * bdy - ady * bdx;
        double startDx = bx1 - ax1;
        double startDy = by1 - ay1;
        double numerator = startDx * ady - startDy * adx;

        // double.Epsilon is the smallest positive double, so each test is true only for an exact
        // zero. A zero denominator means the directions are parallel, and a zero numerator as well
        // means B's start lies on A's line.
        bool parallel = Math.Abs(denominator) < double.Epsilon;
        bool collinear = Math.Abs(numerator) < double.Epsilon;

        if (parallel && collinear)
        {
            if (includeCollinear)
            {
                // When collinear, each segment's start and B's end are projected onto the other;
                // they overlap if any projection falls between 0 and that segment's squared length.
                double projectionA = (bx1 - ax1) * adx + (by1 - ay1) * ady;
                double projectionAEnd = (bx2 - ax1) * adx + (by2 - ay1) * ady;
                double lengthA = adx * adx + ady * ady;
                double projectionB = (ax1 - bx1) * bdx + (ay1 - by1) * bdy;
                double lengthB = bdx * bdx + bdy * bdy;

                if ((projectionA >= 0d && projectionA <= lengthA) || (projectionB >= 0d && projectionB <= lengthB)
                    || (projectionAEnd >= 0d && projectionAEnd <= lengthA))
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
    /// Writes the line through (x1,y1) and (x2,y2) as a*x + b*y + c = 0 and substitutes the curve's
    /// x(t) and y(t) into it. This gives a cubic in t whose roots are the crossings with the
    /// infinite line. Both coefficient arrays run from the t^3 term down to the constant.
    /// </summary>
    public static Dictionary<double, PointF> SolveCubicIntersections(
        double[] xCoefficients,
        double[] yCoefficients,
        double x1,
        double y1,
        double x2,
        double y2)
    {
        double a = y1 - y2;
        double b = x2 - x1;
        double c = x1 * (y2 - y1) - y1 * (x2 - x1);

        double[] roots = SolveCubic(new double[]
        {
            a * xCoefficients[0] + b * yCoefficients[0],
            a * xCoefficients[1] + b * yCoefficients[1],
            a * xCoefficients[2] + b * yCoefficients[2],
            a * xCoefficients[3] + b * yCoefficients[3] + c,
        });

        Dictionary<double, PointF> result = new Dictionary<double, PointF>();

        for (int i = 0; i < roots.Length; i++)
        {
            // Rounding to 14 places pulls roots that drift just past 0 or 1 back into range. Roots
            // outside [0, 1] are dropped, and that includes the -1 SolveCubic puts in place of
            // complex roots. NaN roots are dropped as well.
            double t = Math.Round(roots[i], 14);
            if (t < 0d || t > 1d || double.IsNaN(t))
            {
                continue;
            }

            double t2 = t * t;
            double t3 = t2 * t;
            double x = xCoefficients[0] * t3 + xCoefficients[1] * t2 + xCoefficients[2] * t + xCoefficients[3];
            double y = yCoefficients[0] * t3 + yCoefficients[1] * t2 + yCoefficients[2] * t + yCoefficients[3];

            // s is the hit's fraction along the segment, taken from x unless the segment is
            // vertical. Because keys are rounded t values, a repeated root adds only one entry.
            double s;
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

        return result;
    }

    /// <summary>
    /// Expands the cubic Bezier form with control values p0..p3 into coefficients for t^3, t^2, t
    /// and 1. Example: 0, 1, 2, 3 gives [0, 0, 3, 0], the straight ramp 3t.
    /// </summary>
    public static double[] GetCubicCoefficients(double p0, double p1, double p2, double p3)
    {
        double[] coefficients = new double[4];
        coefficients[0] = -p0 + 3d * p1 + -3d * p2 + p3;
        coefficients[1] = 3d * p0 - 6d * p1 + 3d * p2;
        coefficients[2] = -3d * p0 + 3d * p1;
        coefficients[3] = p0;
        return coefficients;
    }

    /// <summary>
    /// Normalises to t^3 + A t^2 + B t + C and uses Cardano's q and r. A zero leading coefficient
    /// goes to SolveQuadratic, so the result may hold fewer than three roots. Example: t^3 - t
    /// gives q = -1/3, r = 0, a negative discriminant, theta = pi/2, and the roots 1, -1 and 0.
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

        double A = b / a;
        double B = c / a;
        double C = d / a;

        double q = (3d * B - A * A) / 9d;
        double r = (9d * A * B - 27d * C - 2d * (A * A * A)) / 54d;
        double discriminant = q * q * q + r * r;

        double[] roots = new double[3];

        // A non-negative discriminant means one real root or repeated real roots. Cube roots are
        // taken of absolute values with the sign put back, because Math.Pow returns NaN for a
        // negative base. A non-zero imaginary part sqrt(3)(s - t)/2 marks the other two roots as
        // complex, and they are set to -1.
        if (discriminant >= 0d)
        {
            double sqrtD = Math.Sqrt(discriminant);
            double s = Math.Sign(r + sqrtD) * Math.Pow(Math.Abs(r + sqrtD), 1d / 3d);
            double t = Math.Sign(r - sqrtD) * Math.Pow(Math.Abs(r - sqrtD), 1d / 3d);

            roots[0] = -A / 3d + (s + t);
            roots[1] = -A / 3d - (s + t) / 2d;
            roots[2] = -A / 3d - (s + t) / 2d;

            if (Math.Sqrt(3d) * (s - t) / 2d != 0d)
            {
                roots[1] = -1d;
                roots[2] = -1d;
            }
        }
        else
        {
            double theta = Math.Acos(r / Math.Sqrt(-Math.Pow(q, 3d)));
            double sqrtQ = Math.Sqrt(-q);

            roots[0] = 2d * sqrtQ * Math.Cos(theta / 3d) - A / 3d;
            roots[1] = 2d * sqrtQ * Math.Cos((theta + 2d * Math.PI) / 3d) - A / 3d;
            roots[2] = 2d * sqrtQ * Math.Cos((theta + 4d * Math.PI) / 3d) - A / 3d;
        }

        return roots;
    }

    /// <summary>
    /// A negative discriminant returns an empty array and a zero one returns a single root. Unlike
    /// in SolveLinear, these roots are not limited to [0, 1].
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
            double sqrtD = Math.Sqrt(discriminant);
            roots = new double[] { (-b - sqrtD) / (2d * a), (-b + sqrtD) / (2d * a) };
        }
        else
        {
            return new double[0];
        }

        return roots;
    }

    /// <summary>
    /// The division runs before the check, but a zero a still yields an empty array; only a root
    /// inside [0, 1] is returned.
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
    /// Takes the point at fraction t from (x1,y1) toward (x2,y2) and moves it by distance along (x1
    /// - x2, y1 - y2) turned +90 degrees. Example: (0,0) to (1,0) with t = 0.5 and distance 1 gives
    /// (0.5, -1).
    /// </summary>
    public static PointF OffsetPerpendicular(double x1, double y1, double x2, double y2, double t, double distance)
    {
        double x = (x2 - x1) * t + x1;
        double y = (y2 - y1) * t + y1;
        double angle = Math.Atan2(y1 - y2, x1 - x2) + Math.PI / 2d;
        return new PointF((float)(x + Math.Cos(angle) * distance), (float)(y + Math.Sin(angle) * distance));
    }

    public static bool IsWithinTolerance(double a, double b, double tolerance)
    {
        return Math.Abs(a - b) < tolerance;
    }

    #endregion
}
