/*
 * Evaluates a planar curve from a list of control points as a weighted sum, with weights from
 * ArgumentValidator.djyg times powers of t and 1 - t, and can shift each sample sideways by Size.
 * Instances keep the points and Size and forward to the static SamplePoint and ArcLength, which
 * also work on any point list. ArcLength estimates length by adding straight chords between
 * samples.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

[Serializable]
internal struct BezierCurve2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<Vector2> _points;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float Size;

    public BezierCurve2(IEnumerable<Vector2> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076531124), StringTable2.Lookup(-2076531079));
        }

        _points = new List<Vector2>(source);
        Size = 0f;
    }

    public BezierCurve2(params Vector2[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076531071), StringTable2.Lookup(-2076531079));
        }

        _points = new List<Vector2>(values);
        Size = 0f;
    }

    public BezierCurve2(float size, params Vector2[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076531010), StringTable2.Lookup(-2076531079));
        }

        Size = size;
        _points = new List<Vector2>(values);
    }

    public BezierCurve2(float size, IEnumerable<Vector2> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076531029), StringTable2.Lookup(-2076531079));
        }

        Size = size;
        _points = new List<Vector2>(source);
    }

    public IList<Vector2> GetPoints()
    {
        return _points;
    }

    public Vector2 PointAt(float t)
    {
        return SamplePoint(_points, t, Size);
    }

    /// <summary>
    /// The argument reaches ArcLength as the sampling step, not as an end parameter. The result
    /// therefore spans t from 0 to 1, and a smaller value gives more, shorter chords.
    /// </summary>
    public float LengthTo(float t)
    {
        return ArcLength(_points, t, Size);
    }

    public static float ArcLength(IList<Vector2> points, float step)
    {
        return ArcLength(points, step, 0f);
    }

    public static float ArcLength(IList<Vector2> points, float step, float size)
    {
        float num = 0f;
        Vector2 previous = SamplePoint(points, 0f, size);
        // Samples at step, 2·step and so on until the value passes 1, clamping the last sample to
        // 1. With step 0.25 the chords end at 0.25, 0.5, 0.75 and 1, and the loop stops at 1.25.
        // Step must be positive or the loop never ends.
        for (float num2 = step; num2 < 1f + step; num2 += step)
        {
            Vector2 current = SamplePoint(points, Math.Min(num2, 1f), size);
            num += (current - previous).Length();
            previous = current;
        }

        return num;
    }

    public static Vector2 SamplePoint(IList<Vector2> points, float t)
    {
        return SamplePoint(points, t, 0f);
    }

    public static Vector2 SamplePoint(IList<Vector2> points, float t, float size)
    {
        Vector2 zero = default(Vector2);
        double num = 1.0 - t;
        int num2 = 0;
        foreach (Vector2 item in points)
        {
            float num3 = ArgumentValidator.djyg(points.Count - 1, num2) * (float)(Math.Pow(t, num2) * Math.Pow(num, points.Count - 1 - num2));
            zero.X += num3 * item.X;
            zero.Y += num3 * item.Y;
            num2++;
        }

        // With no offset the weighted sum is the result, and the derivative sum is never computed.
        if (size == 0f)
        {
            return zero;
        }

        Vector2 value = default(Vector2);
        // At t = 0 the direction comes from the first two points instead, so an offset curve needs
        // at least two points.
        if (t != 0f)
        {
            value = zero - Derivative(points, t);
        }
        else
        {
            value = points[1] - points[0];
        }

        // The direction is normalized, turned a quarter clockwise and scaled by size, so the
        // sample moves exactly size units perpendicular to that direction.
        return zero + Vector2.Normalize(value).RotatedClockwise90() * size;
    }

    /// <summary>
    /// Same Bernstein sum one degree lower, run over every point in the list but the last.
    /// </summary>
    private static Vector2 Derivative(IList<Vector2> points, float t)
    {
        Vector2 zero = default(Vector2);
        double num = 1.0 - t;
        int num2 = 0;
        foreach (Vector2 item in points)
        {
            if (num2 > points.Count - 2)
            {
                break;
            }

            float num3 = ArgumentValidator.djyg(points.Count - 2, num2) * (float)(Math.Pow(t, num2) * Math.Pow(num, points.Count - 2 - num2));
            zero.X += num3 * item.X;
            zero.Y += num3 * item.Y;
            num2++;
        }

        return zero;
    }
}
