/*
 * Solves linear, quadratic and cubic equations and builds, evaluates and splits Bézier curves held
 * as flat float arrays of x,y pairs. SolveBezierParameters uses SolveQuadratic, which falls back
 * to SolveLinear, to find the turning points of a cubic, then brackets and refines the roots
 * between them. SolveQuadratic uses ApplySign to pick a stable root formula. The curve builders
 * return ArrayLists of 8-float cubic control-point arrays, and BuildCircleCurves converts
 * quadratic arcs through ToCubicControlPoints. Point and scalar interpolation underlie
 * EvaluateBezierPoint and SplitCubicCurve, and every method other than the constructor and
 * ComputeBreakpoints is static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Provides equation solving and Bézier curve helpers.
/// </summary>
internal abstract class BezierGeometry : Device
{
    protected BezierGeometry()
    {
    }

    /// <summary>
    /// Fills roots with the real roots of a·x² + b·x + c and returns how many were written (0, 1 or
    /// 2), so the array needs room for two; the roots are not sorted.
    /// </summary>
    public static int SolveQuadratic(float a, float b, float c, float[] roots)
    {
        // A zero leading coefficient reduces the equation to b·x + c, which SolveLinear handles.
        if (a == 0f)
        {
            return SolveLinear(b, c, roots);
        }

        float discriminant = b * b - 4f * a * c;
        // A discriminant within a tiny fraction of b² counts as zero and gives one double root;
        // when b is 0 the tolerance is 0, so only an exact zero qualifies.
        if (Math.Abs(discriminant) <= 1.4210855e-14f * b * b)
        {
            roots[0] = -b / (2f * a);
            return 1;
        }

        if (discriminant < 0f)
        {
            return 0;
        }

        discriminant = (float)Math.Sqrt(discriminant);
        // q takes the sign of b, so b and the square root add rather than cancel; the roots are
        // then 2c/q and q/(2a). Example: a=1, b=-3, c=2 gives discriminant 1, q=4, and roots 1 and
        // 2.
        float q = -(b + ApplySign(discriminant, b));
        roots[0] = 2f * c / q;
        roots[1] = q / (2f * a);
        return 2;
    }

    /// <summary>
    /// Returns the magnitude of value with the sign of sign, treating a zero sign as positive:
    /// ApplySign(3, -2) is -3 and ApplySign(-3, 0) is 3.
    /// </summary>
    public static float ApplySign(float value, float sign)
    {
        if (sign < 0f)
        {
            return value < 0f ? value : -value;
        }

        return value > 0f ? value : -value;
    }

    /// <summary>
    /// Finds roots of a·t³ + b·t² + c·t + d in [0, 1], writes them to roots (which needs room for
    /// three) and returns the count.
    /// </summary>
    public static int SolveBezierParameters(float a, float b, float c, float d, float[] roots)
    {
        float[] extrema = new float[2];
        // The turning points of the cubic are the roots of its derivative 3a·t² + 2b·t + c.
        int extremaCount = SolveQuadratic(3f * a, 2f * b, c, extrema);
        float[] values = new float[4];
        float[] parameters = new float[4];
        int count = 0;
        // values and parameters list the cubic at t=0, at each turning point strictly inside (0,
        // 1) in increasing t, and at t=1; between neighbours the cubic is monotonic, so each
        // interval holds at most one root.
        values[count] = d;
        parameters[count++] = 0f;

        float t;
        switch (extremaCount)
        {
            case 1:
                t = extrema[0];
                if (t > 0f && t < 1f)
                {
                    values[count] = ((a * t + b) * t + c) * t + d;
                    parameters[count++] = t;
                }

                break;
            case 2:
                // Sorted so that the interior points are appended in increasing t.
                if (extrema[0] > extrema[1])
                {
                    float swap = extrema[0];
                    extrema[0] = extrema[1];
                    extrema[1] = swap;
                }

                t = extrema[0];
                if (t > 0f && t < 1f)
                {
                    values[count] = ((a * t + b) * t + c) * t + d;
                    parameters[count++] = t;
                }

                t = extrema[1];
                if (t > 0f && t < 1f)
                {
                    values[count] = ((a * t + b) * t + c) * t + d;
                    parameters[count++] = t;
                }

                break;
        }

        // At t=1 the cubic equals a+b+c+d.
        values[count] = a + b + c + d;
        parameters[count++] = 1f;

        int rootCount = 0;
        for (int i = 0; i < count - 1; i++)
        {
            float low = values[i];
            float lowT = parameters[i];
            float high = values[i + 1];
            float highT = parameters[i + 1];

            // When both ends lie on the same side of zero, the interval is monotonic and has no
            // root.
            if (low < 0f && high < 0f)
            {
                continue;
            }

            if (low > 0f && high > 0f)
            {
                continue;
            }

            // After the swap, low ≤ 0 ≤ high and lowT and highT follow their values, so lowT may
            // be the larger parameter.
            if (low > high)
            {
                float swapValue = low;
                low = high;
                high = swapValue;
                float swapT = lowT;
                lowT = highT;
                highT = swapT;
            }

            // An end whose value is negligible next to the other end is taken as the root; when
            // the high end is taken, i++ skips the next interval, which starts at that point.
            if (-low < 1.4210855e-14f * high)
            {
                roots[rootCount++] = lowT;
            }
            else if (high < -1.4210855e-14f * low)
            {
                roots[rootCount++] = highT;
                i++;
            }
            else
            {
                // Otherwise the root is refined by false position, with a tolerance scaled by the
                // starting value span.
                float tolerance = 1.4210855e-14f * (high - low);
                int iteration;
                for (iteration = 0; iteration < 20; iteration++)
                {
                    float range = highT - lowT;
                    float span = high - low;
                    // The step fraction |low/span| is squeezed into [0.005, 0.995], so the new
                    // point stays strictly inside the bracket. Example: t - 0.5 gives values -0.5
                    // and 0.5, a fraction of 0.5, middle 0.5 and value 0, so the root is found on
                    // the first pass.
                    float middle = lowT + (float)(Math.Abs(low / span) * 99f + 0.5) * range / 100f;
                    float middleValue = ((a * middle + b) * middle + c) * middle + d;
                    if (Math.Abs(middleValue) < tolerance)
                    {
                        roots[rootCount++] = middle;
                        break;
                    }

                    // The bracket end with the same sign as middleValue moves to middle, which
                    // keeps the root enclosed.
                    if (middleValue < 0f)
                    {
                        lowT = middle;
                        low = middleValue;
                    }
                    else
                    {
                        highT = middle;
                        high = middleValue;
                    }
                }

                // After 20 iterations without meeting the tolerance, the midpoint of the bracket
                // is used.
                if (iteration == 20)
                {
                    roots[rootCount++] = (lowT + highT) / 2f;
                }
            }
        }

        return rootCount;
    }

    /// <summary>
    /// The base implementation returns null, so callers must handle null unless a derived class
    /// overrides it.
    /// </summary>
    public virtual DevicePair ComputeBreakpoints(float tolerance)
    {
        return null;
    }

    /// <summary>
    /// Solves a·x + b = 0. When a is 0 it reports no root if b ≠ 0, and a single root 0 if b is
    /// also 0, since every x then fits.
    /// </summary>
    public static int SolveLinear(float a, float b, float[] roots)
    {
        if (a == 0f)
        {
            if (b != 0f)
            {
                return 0;
            }

            roots[0] = 0f;
            return 1;
        }

        roots[0] = -b / a;
        return 1;
    }

    /// <summary>
    /// Raises a quadratic Bézier (x0, y0, cx, cy, x2, y2) to the equivalent cubic, placing each
    /// inner control point two thirds of the way from an end toward the quadratic control point.
    /// Any other array length yields an empty array.
    /// </summary>
    public static float[] ToCubicControlPoints(float[] quadratic)
    {
        if (quadratic.Length != 6)
        {
            return new float[0];
        }

        return new float[]
        {
            quadratic[0],
            quadratic[1],
            0.33333334f * quadratic[0] + 0.6666667f * quadratic[2],
            0.33333334f * quadratic[1] + 0.6666667f * quadratic[3],
            0.6666667f * quadratic[2] + 0.33333334f * quadratic[4],
            0.6666667f * quadratic[3] + 0.33333334f * quadratic[5],
            quadratic[4],
            quadratic[5]
        };
    }

    /// <summary>
    /// De Casteljau evaluation: three rounds of linear interpolation between the control points
    /// give the point at t, so t = 0 returns p0 and t = 1 returns p3.
    /// </summary>
    public static PointF EvaluateBezierPoint(PointF p0, PointF p1, PointF p2, PointF p3, float t)
    {
        PointF p01 = InterpolatePoint(p0, p1, t);
        PointF p12 = InterpolatePoint(p1, p2, t);
        PointF p23 = InterpolatePoint(p2, p3, t);
        PointF p012 = InterpolatePoint(p01, p12, t);
        PointF p123 = InterpolatePoint(p12, p23, t);
        return InterpolatePoint(p012, p123, t);
    }

    /// <summary>
    /// Approximates the circle with eight 45-degree quadratic arcs, each with its control point
    /// where the tangents at its ends meet, and converts them to cubics. The arcs run from (centerX
    /// + radius, centerY) through increasing y and back to the start. A ninth short arc starting
    /// again at (centerX + radius, centerY) is appended, so the list holds nine 8-float arrays.
    /// </summary>
    public static ArrayList BuildCircleCurves(float radius, float centerX, float centerY)
    {
        List<float[]> curves = new List<float[]>();
        curves.Add(ToCubicControlPoints(new float[] { centerX + radius, centerY, radius + centerX, 0.41421357f * radius + centerY, 0.70710677f * radius + centerX, 0.70710677f * radius + centerY }));
        curves.Add(ToCubicControlPoints(new float[] { 0.70710677f * radius + centerX, 0.70710677f * radius + centerY, 0.41421357f * radius + centerX, radius + centerY, centerX, radius + centerY }));
        curves.Add(ToCubicControlPoints(new float[] { centerX, radius + centerY, -0.41421357f * radius + centerX, radius + centerY, -0.70710677f * radius + centerX, 0.70710677f * radius + centerY }));
        curves.Add(ToCubicControlPoints(new float[] { -0.70710677f * radius + centerX, 0.70710677f * radius + centerY, -radius + centerX, 0.41421357f * radius + centerY, -radius + centerX, centerY }));
        curves.Add(ToCubicControlPoints(new float[] { -radius + centerX, centerY, -radius + centerX, -0.41421357f * radius + centerY, -0.70710677f * radius + centerX, -0.70710677f * radius + centerY }));
        curves.Add(ToCubicControlPoints(new float[] { -0.70710677f * radius + centerX, -0.70710677f * radius + centerY, -0.41421357f * radius + centerX, -radius + centerY, centerX, -radius + centerY }));
        curves.Add(ToCubicControlPoints(new float[] { centerX, -radius + centerY, 0.41421357f * radius + centerX, -radius + centerY, 0.70710677f * radius + centerX, -0.70710677f * radius + centerY }));
        curves.Add(ToCubicControlPoints(new float[] { 0.70710677f * radius + centerX, -0.70710677f * radius + centerY, radius + centerX, -0.41421357f * radius + centerY, radius + centerX, centerY }));
        curves.Add(ToCubicControlPoints(new float[] { centerX + radius, centerY, radius + centerX, 0.017455066f * radius + centerY, 0.99939084f * radius + centerX, 0.034899496f * radius + centerY }));
        return new ArrayList(curves);
    }

    /// <summary>
    /// Splits a cubic of 8 floats at t by de Casteljau and returns the [0, t] part when firstPart
    /// is true, otherwise the [t, 1] part; a wrong length or a t outside [0, 1] yields eight zeros.
    /// </summary>
    public static float[] SplitCubicCurve(float[] curve, float t, bool firstPart)
    {
        if (curve.Length != 8 || t < 0f || t > 1f)
        {
            return new float[8];
        }

        float x0 = curve[0];
        float y0 = curve[1];
        float x1 = curve[2];
        float y1 = curve[3];
        float x2 = curve[4];
        float y2 = curve[5];
        float x3 = curve[6];
        float y3 = curve[7];

        float x01 = Interpolate(x0, x1, t);
        // The y coordinates pass reversed ends with 1 - t, which gives the same value as (y0, y1,
        // t). Example: for (0,0),(0,1),(1,1),(1,0) at t = 0.5 the split point is (0.5, 0.75).
        float y01 = Interpolate(y1, y0, 1f - t);
        float x12 = Interpolate(x1, x2, t);
        float y12 = Interpolate(y2, y1, 1f - t);
        float x012 = Interpolate(x01, x12, t);
        float y012 = Interpolate(y12, y01, 1f - t);
        float x23 = Interpolate(x2, x3, t);
        float y23 = Interpolate(y3, y2, 1f - t);
        float x123 = Interpolate(x12, x23, t);
        float y123 = Interpolate(y23, y12, 1f - t);
        float x0123 = Interpolate(x012, x123, t);
        float y0123 = Interpolate(y123, y012, 1f - t);

        if (firstPart)
        {
            return new float[] { x0, y0, x01, y01, x012, y012, x0123, y0123 };
        }

        return new float[] { x0123, y0123, x123, y123, x23, y23, x3, y3 };
    }

    /// <summary>
    /// Builds four cubic quarter arcs for the ellipse inscribed in the rectangle, starting at its
    /// left middle and passing the centerY - radiusY point, the right point and the bottom point
    /// back to the start; kappa is the usual handle factor for a quarter arc.
    /// </summary>
    public static ArrayList BuildEllipseCurves(float x, float y, float width, float height)
    {
        float centerX = x + width / 2f;
        float centerY = y + height / 2f;
        float radiusX = width / 2f;
        float radiusY = height / 2f;
        float kappa = 0.5522848f;
        float offsetX = radiusX * kappa;
        float offsetY = radiusY * kappa;
        float right = centerX + radiusX;
        float bottom = centerY + radiusY;

        List<float[]> curves = new List<float[]>();
        curves.Add(new float[] { centerX - radiusX, centerY, centerX - radiusX, centerY - offsetY, centerX - offsetX, centerY - radiusY, centerX, centerY - radiusY });
        curves.Add(new float[] { centerX, centerY - radiusY, centerX + offsetX, centerY - radiusY, right, centerY - offsetY, right, centerY });
        curves.Add(new float[] { right, centerY, right, centerY + offsetY, centerX + offsetX, bottom, centerX, bottom });
        curves.Add(new float[] { centerX, bottom, centerX - offsetX, bottom, centerX - radiusX, centerY + offsetY, centerX - radiusX, centerY });
        return new ArrayList(curves);
    }

    /// <summary>
    /// Unlike Interpolate, this does not check t, so values outside [0, 1] extrapolate.
    /// </summary>
    internal static PointF InterpolatePoint(PointF from, PointF to, float t)
    {
        return new PointF
        {
            X = from.X + (to.X - from.X) * t,
            Y = from.Y + (to.Y - from.Y) * t
        };
    }

    /// <summary>
    /// Linear interpolation from from to to, and both branches compute the same value; any t
    /// outside [0, 1] returns 0 instead of an extrapolated point.
    /// </summary>
    internal static float Interpolate(float from, float to, float t)
    {
        if (t < 0f || t > 1f)
        {
            return 0f;
        }

        if (from > to)
        {
            return to + (from - to) * (1f - t);
        }

        return from + (to - from) * t;
    }

    /// <summary>
    /// Returns a vector from the origin with the length of start→end, turned angle degrees beyond
    /// its base angle. The base angle comes from absolute differences, so it lies between 0 and 90
    /// degrees whatever the direction. Example: (0,0) to (3,4) with angle 90 has a base of 53.13
    /// and a length of 5, giving about (-4, 3).
    /// </summary>
    internal static PointF RotateVector(PointF start, PointF end, float angle)
    {
        double width = Math.Abs(start.X - end.X);
        double baseAngle = Math.Atan(Math.Abs(start.Y - end.Y) / width) * 180d / Math.PI;
        double length = Math.Sqrt(Math.Pow(Convert.ToDouble(start.X - end.X), 2d) + Math.Pow(Convert.ToDouble(start.Y - end.Y), 2d));
        double x = length * Math.Cos((baseAngle + angle) * Math.PI / 180d);
        double y = length * Math.Sin((baseAngle + angle) * Math.PI / 180d);
        return new PointF((float)x, (float)y);
    }
}
