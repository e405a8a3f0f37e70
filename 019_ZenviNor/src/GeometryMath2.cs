/*
 * Float geometry helpers for Bézier paths: root finders for linear, quadratic and cubic
 * polynomials, builders that return circles and ellipses as lists of eight-float cubic segments,
 * and routines that evaluate, split and degree-elevate curves. SolveCubicBezier calls
 * SolveQuadratic to find the turning points of the cubic, then searches each monotonic piece of
 * [0,1] for a sign change. SolveQuadratic falls back to SolveLinear when the leading coefficient
 * is zero. Callers supply the result arrays, which are filled from index 0, and the returned count
 * says how many entries are valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class GeometryMath2 : IScalable
{
    /// <summary>
    /// Needs a roots array of length 2 or more. A discriminant within 1.4210855e-14·b² of zero
    /// counts as one double root. Otherwise it uses q = -(b + sign(b)·√D), so the roots come from
    /// 2c/q and q/(2a) without subtracting nearly equal numbers. For example, a=1, b=-3, c=2 gives
    /// D=1, q=4 and roots 1 and 2. The roots are not sorted.
    /// </summary>
    public static int SolveQuadratic(float a, float b, float c, float[] roots)
    {
        if (a == 0f)
        {
            return SolveLinear(b, c, roots);
        }
        float discriminant = b * b - 4f * a * c;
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
        float q = -(b + ChooseRoot(discriminant, b));
        roots[0] = 2f * c / q;
        roots[1] = q / (2f * a);
        return 2;
    }

    /// <summary>
    /// Returns the magnitude of value carrying the sign of sign, with a zero sign counted as
    /// positive. For example, (3, -2) gives -3 and (-3, 5) gives 3.
    /// </summary>
    public static float ChooseRoot(float value, float sign)
    {
        if (sign < 0f)
        {
            return value < 0f ? value : -value;
        }
        return value > 0f ? value : -value;
    }

    /// <summary>
    /// Finds real roots in [0,1] of a·t³ + b·t² + c·t + d and writes up to three of them into
    /// result, which must hold that many.
    /// </summary>
    public static int SolveCubicBezier(float a, float b, float c, float d, float[] result)
    {
        // The roots of the derivative 3a·t² + 2b·t + c split [0,1] into pieces on which the cubic
        // only rises or only falls, so each piece holds at most one root.
        float[] extrema = new float[2];
        int extremaCount = SolveQuadratic(3f * a, 2f * b, c, extrema);
        float[] values = new float[4];
        float[] positions = new float[4];
        int count = 0;
        // The sample list starts at t=0, where the cubic equals d.
        values[count] = d;
        positions[count++] = 0f;

        float t;
        switch (extremaCount)
        {
            case 1:
                t = extrema[0];
                if (t > 0f && t < 1f)
                {
                    values[count] = ((a * t + b) * t + c) * t + d;
                    positions[count++] = t;
                }
                break;
            case 2:
                // Sorting keeps the samples in increasing t, so neighbouring entries bound one
                // monotonic piece.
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
                    positions[count++] = t;
                }
                t = extrema[1];
                if (t > 0f && t < 1f)
                {
                    values[count] = ((a * t + b) * t + c) * t + d;
                    positions[count++] = t;
                }
                break;
        }

        // The list closes at t=1, where the cubic equals a + b + c + d.
        values[count] = a + b + c + d;
        positions[count++] = 1f;

        int rootCount = 0;
        for (int index = 0; index < count - 1; index++)
        {
            float low = values[index];
            float lowT = positions[index];
            float high = values[index + 1];
            float highT = positions[index + 1];
            // When both ends lie strictly on the same side of zero, this piece has no root.
            if ((low < 0f && high < 0f) || (low > 0f && high > 0f))
            {
                continue;
            }
            // Orders the ends so that low holds the negative or zero value, which the bracket
            // updates below rely on.
            if (low > high)
            {
                float swapValue = low;
                low = high;
                high = swapValue;
                float swapT = lowT;
                lowT = highT;
                highT = swapT;
            }
            // An end value that is negligible next to the other end counts as the root itself.
            if (-low < 1.4210855e-14f * high)
            {
                result[rootCount++] = lowT;
            }
            else if (high < -1.4210855e-14f * low)
            {
                result[rootCount++] = highT;
                // Advances index so the following interval, which begins at sample index+1, is not
                // examined.
                index++;
            }
            else
            {
                float tolerance = 1.4210855e-14f * (high - low);
                int iteration;
                for (iteration = 0; iteration < 20; iteration++)
                {
                    float rangeT = highT - lowT;
                    float rangeValue = high - low;
                    // False-position step: |low|/(high-low) is where the chord crosses zero,
                    // mapped into 0.005..0.995 of the bracket so x never lands on an end. For
                    // example, low=-1, high=3, lowT=0.2 and highT=0.6 give a fraction of 0.2525
                    // and x≈0.301.
                    float x = lowT + (float)(Math.Abs(low / rangeValue) * 99f + 0.5) * rangeT / 100f;
                    float y = ((a * x + b) * x + c) * x + d;
                    if (Math.Abs(y) < tolerance)
                    {
                        result[rootCount++] = x;
                        break;
                    }
                    // Replaces the end whose value has the same sign as y, so the root stays
                    // bracketed.
                    if (y < 0f)
                    {
                        lowT = x;
                        low = y;
                    }
                    else
                    {
                        highT = x;
                        high = y;
                    }
                }
                // If 20 steps pass without meeting the tolerance, the midpoint of the bracket is
                // used.
                if (iteration == 20)
                {
                    result[rootCount++] = (lowT + highT) / 2f;
                }
            }
        }
        return rootCount;
    }

    /// <summary>
    /// The base implementation returns null, and derived classes may override it.
    /// </summary>
    public virtual ObjectPair Scale(float factor)
    {
        return null;
    }

    /// <summary>
    /// With a and b both zero, every x solves the equation and 0 is reported as a single root. With
    /// only a zero, there is no root.
    /// </summary>
    public static int SolveLinear(float a, float b, float[] roots)
    {
        if (a != 0f)
        {
            roots[0] = -b / a;
            return 1;
        }
        if (b == 0f)
        {
            roots[0] = 0f;
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Raises a quadratic (three points, six floats) to an equivalent cubic whose inner controls
    /// lie two thirds of the way from each end toward the middle control. For example,
    /// (0,0),(3,3),(6,0) becomes (0,0),(2,2),(4,2),(6,0). Input of any other length yields an empty
    /// array.
    /// </summary>
    public static float[] ConvertQuadToCubic(float[] quad)
    {
        if (quad.Length != 6)
        {
            return new float[0];
        }
        float[] cubic = new float[8];
        cubic[0] = quad[0];
        cubic[1] = quad[1];
        cubic[2] = 0.33333334f * quad[0] + 0.6666667f * quad[2];
        cubic[3] = 0.33333334f * quad[1] + 0.6666667f * quad[3];
        cubic[4] = 0.6666667f * quad[2] + 0.33333334f * quad[4];
        cubic[5] = 0.6666667f * quad[3] + 0.33333334f * quad[5];
        cubic[6] = quad[4];
        cubic[7] = quad[5];
        return cubic;
    }

    /// <summary>
    /// De Casteljau evaluation that returns the point on the cubic at t, not the split halves. For
    /// example, (0,0),(0,1),(1,1),(1,0) at t=0.5 gives (0.5,0.75).
    /// </summary>
    public static Offset2D SubdivideBezier(Offset2D p0, Offset2D p1, Offset2D p2, Offset2D p3, float t)
    {
        Offset2D p01 = Lerp(p0, p1, t);
        Offset2D p12 = Lerp(p1, p2, t);
        Offset2D p23 = Lerp(p2, p3, t);
        Offset2D p012 = Lerp(p01, p12, t);
        Offset2D p123 = Lerp(p12, p23, t);
        return Lerp(p012, p123, t);
    }

    /// <summary>
    /// Builds eight 45° quadratic arcs starting at (cx+r, cy) and converts each to a cubic. Each
    /// control point sits where the end tangents cross, which in the first arc is (r, 0.41421357·r)
    /// because tan 22.5° = √2−1. A short ninth arc starts again at (cx+r, cy) and ends a little
    /// further along the circle.
    /// </summary>
    public static ArrayList CreateCircleCurves(float radius, float centerX, float centerY)
    {
        List<float[]> curves = new List<float[]>();
        curves.Add(ConvertQuadToCubic(new float[] { centerX + radius, centerY, radius + centerX, 0.41421357f * radius + centerY, 0.70710677f * radius + centerX, 0.70710677f * radius + centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { 0.70710677f * radius + centerX, 0.70710677f * radius + centerY, 0.41421357f * radius + centerX, radius + centerY, centerX, radius + centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { centerX, radius + centerY, -0.41421357f * radius + centerX, radius + centerY, -0.70710677f * radius + centerX, 0.70710677f * radius + centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { -0.70710677f * radius + centerX, 0.70710677f * radius + centerY, -radius + centerX, 0.41421357f * radius + centerY, -radius + centerX, centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { -radius + centerX, centerY, -radius + centerX, -0.41421357f * radius + centerY, -0.70710677f * radius + centerX, -0.70710677f * radius + centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { -0.70710677f * radius + centerX, -0.70710677f * radius + centerY, -0.41421357f * radius + centerX, -radius + centerY, centerX, -radius + centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { centerX, -radius + centerY, 0.41421357f * radius + centerX, -radius + centerY, 0.70710677f * radius + centerX, -0.70710677f * radius + centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { 0.70710677f * radius + centerX, -0.70710677f * radius + centerY, radius + centerX, -0.41421357f * radius + centerY, radius + centerX, centerY }));
        curves.Add(ConvertQuadToCubic(new float[] { centerX + radius, centerY, radius + centerX, 0.017455066f * radius + centerY, 0.99939084f * radius + centerX, 0.034899496f * radius + centerY }));
        return new ArrayList(curves);
    }

    /// <summary>
    /// Splits an eight-float cubic at t by de Casteljau and returns either the part before t (when
    /// firstPart is true) or the part after it. A wrong length or a t outside [0,1] returns eight
    /// zeros.
    /// </summary>
    public static float[] SplitBezier(float[] curve, float t, bool firstPart)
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
        float p01x = Interpolate(x0, x1, t);
        // Passing the y points reversed with 1 - t gives the same value as the forward x form,
        // because Interpolate(to, from, 1 - t) equals from + (to - from)·t.
        float p01y = Interpolate(y1, y0, 1f - t);
        float p12x = Interpolate(x1, x2, t);
        float p12y = Interpolate(y2, y1, 1f - t);
        float p012x = Interpolate(p01x, p12x, t);
        float p012y = Interpolate(p12y, p01y, 1f - t);
        float p23x = Interpolate(x2, x3, t);
        float p23y = Interpolate(y3, y2, 1f - t);
        float p123x = Interpolate(p12x, p23x, t);
        float p123y = Interpolate(p23y, p12y, 1f - t);
        float splitX = Interpolate(p012x, p123x, t);
        float splitY = Interpolate(p123y, p012y, 1f - t);
        if (firstPart)
        {
            return new float[] { x0, y0, p01x, p01y, p012x, p012y, splitX, splitY };
        }
        return new float[] { splitX, splitY, p123x, p123y, p23x, p23y, x3, y3 };
    }

    /// <summary>
    /// Builds four cubic quarters of the ellipse inscribed in the box, running from left to top
    /// (smaller y), right, bottom and back to left. kappa is the usual cubic circle constant
    /// 4(√2−1)/3. For example, a box of 0,0,4,2 gives center (2,1) and control offsets 1.1046 and
    /// 0.5523.
    /// </summary>
    public static ArrayList CreateEllipseCurves(float x, float y, float width, float height)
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
    /// Unlike Interpolate, t is not clamped here, so values outside 0..1 extrapolate.
    /// </summary>
    internal static Offset2D Lerp(Offset2D from, Offset2D to, float t)
    {
        Offset2D result = default(Offset2D);
        result.SetX(from.GetX() + (to.GetX() - from.GetX()) * t);
        result.SetY(from.GetY() + (to.GetY() - from.GetY()) * t);
        return result;
    }

    /// <summary>
    /// Returns 0 for any t outside [0,1]. Both branches compute from + (to - from)·t; for example,
    /// (10, 2, 0.25) gives 8.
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
    /// Works in degrees. The base angle uses absolute offsets, so it lies in 0..90°, and a zero x
    /// offset with a nonzero y offset gives atan(+∞) = 90°. The returned point is measured from
    /// origin at the original distance and at base angle plus angle. For example, point (3,4),
    /// origin (0,0) and angle 90 give base 53.13°, distance 5 and result (-4,3).
    /// </summary>
    internal static Offset2D RotatePoint(Offset2D point, Offset2D origin, float angle)
    {
        double deltaX = Math.Abs(point.GetX() - origin.GetX());
        double baseAngle = Math.Atan(Math.Abs(point.GetY() - origin.GetY()) / deltaX) * 180d / 3.141592653589793;
        double distance = Math.Sqrt(Math.Pow(Convert.ToDouble(point.GetX() - origin.GetX()), 2d) + Math.Pow(Convert.ToDouble(point.GetY() - origin.GetY()), 2d));
        double x = distance * Math.Cos((baseAngle + angle) * 3.141592653589793 / 180d);
        double y = distance * Math.Sin((baseAngle + angle) * 3.141592653589793 / 180d);
        return new Offset2D((float)x, (float)y);
    }
}
