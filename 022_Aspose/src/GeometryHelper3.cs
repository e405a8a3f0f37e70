/*
 * Geometry helpers for intersecting segments, rectangles and cubic Bezier curves.
 * RectangleIntersectsSegment tests a segment against the four rectangle edges through
 * SegmentIntersection. BezierCurveIntersections takes per-axis cubic coefficients such as those
 * FromPointArray produces and finds where the curve crosses a segment by solving one cubic with
 * SolveCubicRoots. SolveCubicRoots hands off to SolveQuadraticRoots and then SolveLinearRoot when
 * leading coefficients are zero. PointAlongNormal and AreNearlyEqual stand alone.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal static class GeometryHelper3
{
    #region Methods

    /// <summary>
    /// Checks the edges in the order top, right, bottom, left and stops at the first crossing.
    /// Overlaps are not counted, and a segment lying wholly inside the rectangle touches no edge
    /// and returns false.
    /// </summary>
    public static bool RectangleIntersectsSegment(RectangleF rect, double x1, double y1, double x2, double y2)
    {
        var x = rect.X + rect.Width;
        var y = rect.Y + rect.Height;
        PointF intersectionPoint;
        if (SegmentIntersection(rect.X, rect.Y, x, rect.Y, x1, y1, x2, y2, out intersectionPoint, false))
        {
            return true;
        }

        if (SegmentIntersection(x, rect.Y, x, y, x1, y1, x2, y2, out intersectionPoint, false))
        {
            return true;
        }

        if (SegmentIntersection(x, y, rect.X, y, x1, y1, x2, y2, out intersectionPoint, false))
        {
            return true;
        }

        if (SegmentIntersection(rect.X, y, rect.X, rect.Y, x1, y1, x2, y2, out intersectionPoint, false))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Solves p0 + t(p1 - p0) = p2 + s(p3 - p2) using cross products, and both t and s must lie in
    /// [0,1]. intersectionPoint is set only for a single crossing point. For parallel or
    /// overlapping segments it keeps its default value.
    /// </summary>
    public static bool SegmentIntersection(double p0_x, double p0_y, double p1_x, double p1_y, double p2_x, double p2_y, double p3_x, double p3_y, out PointF intersectionPoint, bool considerOverlapAsIntersect)
    {
        intersectionPoint = new PointF();
        var p10X = p1_x - p0_x;
        var p10Y = p1_y - p0_y;
        var p32X = p3_x - p2_x;
        var p32Y = p3_y - p2_y;

        // denominator of the parametric equations
        var d = (p10X * p32Y) - (p10Y * p32X);

        // numerators of the parametric equations
        var s20X = p2_x - p0_x;

        var s20Y = p2_y - p0_y;
        var sNumer = (s20X * p10Y) - (s20Y * p10X);

        // double.Epsilon is the smallest positive double, so only an exactly zero cross product
        // counts as parallel.
        var isDParallel = Math.Abs(d) < double.Epsilon;
        var isNumerZero = Math.Abs(sNumer) < double.Epsilon;

        if (isDParallel)
        {
            // Collinear segments count as intersecting only when the caller asks for overlaps to
            // be reported.
            if (isNumerZero && considerOverlapAsIntersect)
            {
                // Projects the start of each segment, and the end of the second, onto the other;
                // the overlap holds if any projection falls within the other segment's squared length.
                var p1 = (p2_x - p0_x) * p10X + (p2_y - p0_y) * p10Y;
                var p5 = (p3_x - p0_x) * p10X + (p3_y - p0_y) * p10Y;
                var p2 = p10X * p10X + p10Y * p10Y;
                var p3 = (p0_x - p2_x) * p32X + (p0_y - p2_y) * p32Y;
                var p4 = p32X * p32X + p32Y * p32Y;

                if ((p1 >= 0 && p1 <= p2) || (p3 >= 0 && p3 <= p4) || (p5 >= 0 && p5 <= p2))
                {
                    return true;
                }
            }

            return false;
        }

        // solve the system of equations for parameter t
        var t = ((s20X * p32Y) - (s20Y * p32X)) / d;

        var s = sNumer / d;

        if (!isDParallel && t >= 0 && t <= 1 && s >= 0 && s <= 1)
        {
            var pX = p10X * t;
            var pY = p10Y * t;
            intersectionPoint = new PointF((float)(p0_x + pX),(float)( p0_y + pY));
            return true;
        }

        return false;
    }

    /// <summary>
    /// c1 and c2 hold the curve's x and y cubic coefficients, highest power first, and the segment
    /// runs from (ax,ay) to (bx,by). Putting the curve into the line's implicit equation gives one
    /// cubic in s. Each root in [0,1] is evaluated on the curve and kept only if its position u
    /// along the segment is also in [0,1].
    /// </summary>
    public static Dictionary<double, PointF> BezierCurveIntersections(
        double[] c1,
        double[] c2,
        double ax,
        double ay,
        double bx,
        double by)
    {
        var ctlPtX = ay - by;
        var ctlPtY = bx - ax;

        var id = ax * (by - ay) - ay * (bx - ax);

        var qq = new double[4];
        qq[0] = ctlPtX * c1[0] + ctlPtY * c2[0];
        qq[1] = ctlPtX * c1[1] + ctlPtY * c2[1];
        qq[2] = ctlPtX * c1[2] + ctlPtY * c2[2];
        qq[3] = ctlPtX * c1[3] + ctlPtY * c2[3] + id;

        var r = SolveCubicRoots(qq);

        var results = new Dictionary<double, PointF>();

        for (int i = 0; i < r.Length; i++)
        {
            // Rounding to 14 decimals pulls roots that are barely outside [0,1] back in and lets
            // equal roots share one dictionary key. The -1 placeholders and NaN roots from
            // SolveCubicRoots are skipped.
            var s = Math.Round(r[i], 14);
            if (s < 0 || s > 1 || double.IsNaN(s))
            {
                continue;
            }

            var s2 = s * s;
            var s3 = s2 * s;
            var p = c1[0] * s3 + c1[1] * s2 + c1[2] * s + c1[3];
            var q = c2[0] * s3 + c2[1] * s2 + c2[2] * s + c2[3];

            double u;
            // u is measured along x unless the segment is vertical, in which case y is used.
            if (bx - ax != 0)
            {
                u = (p - ax) / (bx - ax);
            }
            else
            {
                u = (q - ay) / (by - ay);
            }

            if ((u < 0 || u > 1))
            {
                continue;
            }

            var intersection = new PointF((float)p,(float)q);
            results[s] = intersection;
        }

        return results;
    }

    public static double[] FromPointArray(double p1, double c1, double c2, double p2)
    {
        var c = new double[4];
        c[0] = -p1 + 3.0 * c1 - 3.0 * c2 + p2;
        c[1] = 3.0 * p1 - 6.0 * c1 + 3.0 * c2;
        c[2] = -3.0 * p1 + 3.0 * c1;
        c[3] = p1;
        return c;
    }

    /// <summary>
    /// Finds the real roots of v[0]s^3 + v[1]s^2 + v[2]s + v[3] with Cardano's method after
    /// dividing by the leading coefficient. A true cubic always returns three slots, while a zero
    /// leading coefficient returns the quadratic's shorter array.
    /// </summary>
    public static double[] SolveCubicRoots(double[] v)
    {
        double m, d, k, g, u;
        var a = v[0];
        var b1 = v[1];
        var b2 = v[2];
        var c = v[3];
        double s;
        double r;

        if (a == 0)
        {
            return SolveQuadraticRoots(b1, b2, c);
        }

        // normalize
        var b = b1 / a;
        var c1 = b2 / a;
        var d1 = c / a;

        k = (3.0 * c1 - b * b) / 9.0;
        g = (9.0 * b * c1 - 27 * d1 - 2 * (b * b * b)) / 54.0;
        var d2 = (k * k * k) + (g * g);

        double[] c2 = new double[3];

        // Non-negative discriminant: the cube roots are taken with their sign kept, because
        // Math.Pow gives NaN for a negative base with a fractional exponent. If r and s differ
        // there is only one real root, and the other two slots become -1 so that range filters
        // drop them.
        if (d2 >= 0)
        {
            m = Math.Sqrt(d2);
            r = Math.Sign(g + m) * Math.Pow(Math.Abs(g + m), (1.0d / 3.0d));
            s = Math.Sign(g - m) * Math.Pow(Math.Abs(g - m), (1.0d / 3.0d));
            c2[0] = -b / 3.0 + (r + s);
            c2[1] = -b / 3.0 - (r + s) / 2.0;
            c2[2] = -b / 3.0 - (r + s) / 2.0;
            d = Math.Sqrt(3) * (r - s) / 2.0;
            if (d != 0)
            {
                c2[1] = -1;
                c2[2] = -1;
            }
        }
        else
        {
            // A negative discriminant means k < 0, so there are three real roots in cosine form.
            // For s^3 - s: k = -1/3, g = 0 and theta = pi/2, giving roots 1, -1 and 0.
            var theta = Math.Acos(g / (Math.Sqrt(-Math.Pow(k, 3))));
            u = Math.Sqrt(-k);
            c2[0] = 2.0 * u * Math.Cos(theta / 3.0) - b / 3.0;
            c2[1] = 2.0 * u * Math.Cos((theta + Math.PI * 2d) / 3.0) - b / 3.0;
            c2[2] = 2.0 * u * Math.Cos((theta + 2.0 * (2.0 * Math.PI)) / 3.0) - b / 3.0;
        }

        return c2;
    }

    /// <summary>
    /// Returns zero, one or two real roots, the smaller first when a &gt; 0, and uses
    /// SolveLinearRoot when a is 0. Unlike the linear case, these roots are not limited to [0,1].
    /// </summary>
    public static double[] SolveQuadraticRoots(double a, double b, double c)
    {
        if (a == 0)
        {
            return SolveLinearRoot(b, c);
        }

        double disc = b * b - 4.0 * a * c;

        if (disc == 0)
        {
            return new[] { -b / (2.0 * a) };
        }

        if (disc > 0)
        {
            var discSqrt = Math.Sqrt(disc);

            return new[] { (-b - discSqrt) / (2.0 * a), (-b + discSqrt) / (2.0 * a) };
        }

        return new double[0];
    }

    /// <summary>
    /// Solves c1*s + c2 = 0 and returns the root only if it lies in [0,1]. When c1 is 0 the array
    /// is empty.
    /// </summary>
    public static double[] SolveLinearRoot(double c1, double c2)
    {
        var s = -c2 / c1;
        if ((c1 == 0) || (s < 0) || (s > 1))
        {
            return new double[0];
        }

        return new[] { s };
    }

    /// <summary>
    /// Takes the point at ratio along the segment and moves it by distToArrowExtreme at right
    /// angles to the segment. For (0,0)-(10,0), ratio 0.5 and distance 2: the base is (5,0) and
    /// alpha = atan2(0,-10) + pi/2 = 3pi/2, giving (5,-2).
    /// </summary>
    public static PointF PointAlongNormal(double x1, double y1, double x2, double y2, double ratio, double distToArrowExtreme)
    {
        var dx = (x2 - x1) * ratio + x1;
        var dy = (y2 - y1) * ratio + y1;
        var alpha = Math.Atan2(y1 - y2, x1 - x2) + (Math.PI / 2);
        return new PointF((float)(dx + (Math.Cos(alpha) * distToArrowExtreme)),(float)( dy + (Math.Sin(alpha) * distToArrowExtreme)));
    }

    /// <summary>
    /// The comparison is strict, so a difference exactly equal to precision counts as unequal.
    /// </summary>
    public static bool AreNearlyEqual(double a, double b, double precision)
    {
        return Math.Abs(a - b) < precision;
    }
    #endregion
}
