/*
 * Smooths polylines with cubic splines. Points are parameterized by cumulative chord length, x and
 * y are each fitted as a separate spline of that length, and both splines are sampled at evenly
 * spaced lengths. Fit solves for a slope at every knot and stores two coefficients per segment.
 * Evaluate then walks the segments with a cursor that only moves forward, so its positions must be
 * ascending and Fit must have run first.
 */
using System;
using ZenviNor.FileFormats.Dgn;

internal sealed class CubicSplineInterpolator2
{
    float[] firstCoefficients;
    float[] secondCoefficients;
    float[] knotsX;
    float[] knotsY;
    int currentIndex;

    private int FindSegment(float position)
    {
        // The cursor never moves back, so a position below the first knot, or below the segment an
        // earlier position reached, throws.
        if (position < knotsX[currentIndex])
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923304800));
        }

        // Stops at the last segment, so positions past the final knot fall into it and are
        // extrapolated with t above 1.
        while (currentIndex < knotsX.Length - 2 && position > knotsX[currentIndex + 1])
            currentIndex++;

        return currentIndex;
    }

    float InterpolateSegment(float position, int segment)
    {
        float width = knotsX[segment + 1] - knotsX[segment];
        // t runs from 0 to 1 across the segment. Knots with equal x make width zero and t
        // non-finite.
        float t = (position - knotsX[segment]) / width;

        // A linear blend of the two end values plus a cubic term that is zero at both ends, so the
        // curve passes through every knot.
        return
            (1 - t) * knotsY[segment] +
            t * knotsY[segment + 1] +
            t * (1 - t) * (firstCoefficients[segment] * (1 - t) + secondCoefficients[segment] * t);
    }

    float[] FitAndEvaluate(float[] xs, float[] ys, float[] positions)
    {
        Fit(xs, ys);

        return Evaluate(positions);
    }

    void Fit(float[] xs, float[] ys)
    {
        knotsX = xs;
        knotsY = ys;

        int index;
        int pointCount = xs.Length;
        float dx;
        TridiagonalSolver solver;
        int i;
        float dy;
        float[] rhs = new float[pointCount];

        solver = new TridiagonalSolver(pointCount);

        // First row: 2/dx·k0 + 1/dx·k1 = 3·dy/dx², which is the zero-second-derivative end
        // condition; the last row mirrors it. At least two points are needed, or xs[1] is out of
        // range.
        dx = xs[1] - xs[0];
        solver.Upper[0] = 1 / dx;
        solver.Diagonal[0] = 2 * solver.Upper[0];
        rhs[0] = 3 * (ys[1] - ys[0]) / (dx * dx);

        // Interior rows tie each knot's slope to its neighbours' slopes, weighted by the inverse
        // widths of the two adjacent segments.
        for (index = 1; index < pointCount - 1; ++index)
        {
            dx = xs[index] - xs[index - 1];
            float nextDx = xs[index + 1] - xs[index];

            solver.Lower[index] = 1 / dx;
            solver.Upper[index] = 1 / nextDx;
            solver.Diagonal[index] = 2 * (solver.Lower[index] + solver.Upper[index]);

            dy = ys[index] - ys[index - 1];
            float nextDy = ys[index + 1] - ys[index];

            rhs[index] = 3 * (dy / (dx * dx) + nextDy / (nextDx * nextDx));
        }
        dx = xs[pointCount - 1] - xs[pointCount - 2];
        dy = ys[pointCount - 1] - ys[pointCount - 2];
        solver.Lower[pointCount - 1] = 1 / dx;
        solver.Diagonal[pointCount - 1] = 2 * solver.Lower[pointCount - 1];
        rhs[pointCount - 1] = 3 * (dy / (dx * dx));

        float[] result = solver.Solve(rhs);

        firstCoefficients = new float[pointCount - 1];
        secondCoefficients = new float[pointCount - 1];

        // result[i] acts as the slope at knot i. Example: dx 2, dy 4 and slopes 2 and 2 make both
        // coefficients 0, which gives a straight line.
        for (i = 1; i < pointCount; ++i)
        {
            dx = xs[i] - xs[i - 1];
            dy = ys[i] - ys[i - 1];
            firstCoefficients[i - 1] = result[i - 1] * dx - dy;
            secondCoefficients[i - 1] = -result[i] * dx + dy;
        }
    }

    public float[] Evaluate(float[] positions)
    {
        int aLct;
        int a_count = positions.Length;
        float[] a_ret = new float[a_count];

        currentIndex = 0;


        for (aLct = 0; aLct < a_count; ++aLct)
        {
            int i = FindSegment(positions[aLct]);

            a_ret[aLct] = InterpolateSegment(positions[aLct], i);

        }

        return a_ret;
    }

    static void ResampleByArcLength(float[] xs, float[] ys, int count, out float[] resampledXs, out float[] resampledYs)
    {
        int i;
        float[] targets;
        int t;
        float[] lengths;
        float totalLength;
        float dy;
        int pointCount = xs.Length;

        lengths = new float[pointCount];
        lengths[0] = 0;
        totalLength = 0;
        for (i = 1; i < pointCount; i++)
        {
            float x = xs[i] - xs[i - 1];
            dy = ys[i] - ys[i - 1];
            float tmp = (float)System.Math.Sqrt(x * x + dy * dy);
            totalLength = totalLength + tmp;
            lengths[i] = totalLength;
        }

        // Example: points (0,0), (3,4), (3,10) give lengths 0, 5, 11. With count 4 the step is
        // 11/3, so the targets are 0, 3.67, 7.33, 11. A float sum slightly past 11 stays in the
        // last segment.
        float newlength = totalLength / (count - 1);

        targets = new float[count];
        targets[0] = 0;
        for (t = 1; t < count; ++t)
            targets[t] = targets[t - 1] + newlength;


        var RX = new CubicSplineInterpolator2();
        resampledXs = RX.FitAndEvaluate(lengths, xs, targets);

        var RY = new CubicSplineInterpolator2();
        resampledYs = RY.FitAndEvaluate(lengths, ys, targets);
    }

    public static Vector3D2[] ToSmoothedPoints(ZenviNor.FileFormats.Dgn.DgnPoint[] points)
    {
        System.Collections.Generic.List<float> xs = new System.Collections.Generic.List<float>();
        System.Collections.Generic.List<float> ys = new System.Collections.Generic.List<float>();

        foreach (ZenviNor.FileFormats.Dgn.DgnPoint point in points)
        {
            // Drops a point that equals, after the float cast, the point kept just before it.
            // Repeated points would give zero arc-length steps and duplicate spline knots.
            if (xs.Count <= 0 || xs[xs.Count - 1] != (float)point.X || ys[ys.Count - 1] != (float)point.Y)
            {
                xs.Add((float)point.X);
                ys.Add((float)point.Y);
            }
        }

        if (xs.Count > 1 && ys.Count > 1)
        {
            float[] smoothedXs;
            float[] smoothedYs;
            int j;
            // Four output samples per distinct input point, so 3 points become 12. With fewer than
            // two points no spline is fitted.
            int newPointCount = xs.Count * 4;
            CubicSplineInterpolator2.ResampleByArcLength(xs.ToArray(), ys.ToArray(), newPointCount, out smoothedXs, out smoothedYs);

            System.Collections.Generic.List<Vector3D2> result = new System.Collections.Generic.List<Vector3D2>();
            for (j = 0; j < smoothedXs.Length; j++)
            {
                result.Add(new Vector3D2(smoothedXs[j], smoothedYs[j]));
            }
            return result.ToArray();
        }
        else if (xs.Count > 0 && ys.Count > 0)
        {
            return new Vector3D2[]
            {
                new Vector3D2(xs[0], ys[0])
            };
        }
        else
        {
            return new Vector3D2[0];
        }
    }
}
