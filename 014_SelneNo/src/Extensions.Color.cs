/*
 * Compares floats, points and point arrays for approximate equality: two values match when their
 * absolute difference is strictly below a tolerance, which is 1e-5 unless one is given. The point
 * and array methods build on this scalar check, one coordinate at a time.
 */
using System;
using SelneNo;

/// <exclude/>
internal sealed class GeometryComparer
{
    public static bool NearlyEqual(float value1, float value2)
    {
        return NearlyEqual(value1, value2, 1e-5f);
    }

    public static bool NearlyEqual(float value1, float value2, float epsilon)
    {
        // A difference exactly equal to epsilon is not a match, and a NaN difference makes the
        // comparison false; for example, 0.5 and 0.500002 differ by about 2e-6, below the default
        // tolerance, so they match.
        float diff = Math.Abs(value1 - value2);
        if (diff < epsilon)
        {
            return true;
        }

        return false;
    }

    public static bool PointsNearlyEqual(PointF point1, PointF point2)
    {
        return NearlyEqual(point1.X, point2.X) && NearlyEqual(point1.Y, point2.Y);
    }

    public static bool PointsNearlyEqual(PointF point1, PointF point2, float epsilon)
    {
        // X and Y are checked separately, so the tolerance bounds each coordinate on its own
        // rather than the distance between the two points.
        if (NearlyEqual(point1.X, point2.X, epsilon))
        {
            return NearlyEqual(point1.Y, point2.Y, epsilon);
        }
        return false;
    }

    public static bool PointArraysEqual(PointF[] points1, PointF[] points2)
    {
        if (points1 == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312925205));
        }
        if (points2 == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312925224));
        }

        // Arrays of different length never match, while two empty arrays match because the loop
        // never runs.
        if (points1.Length != points2.Length)
        {
            return false;
        }

        for (int i = 0; i < points1.Length; i++)
        {
            if (!PointsNearlyEqual(points1[i], points2[i]))
            {
                return false;
            }
        }
        return true;
    }


    public static bool PointArraysEqual(PointF[] points1, PointF[] points2, float epsilon)
    {
        if (points1 == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312925247));
        }

        if (points2 == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312925234));
        }

        if (points1.Length != points2.Length)
        {
            return false;
        }

        for (int i = 0; i < points1.Length; i++)
        {
            if (!PointsNearlyEqual(points1[i], points2[i], epsilon))
            {
                return false;
            }
        }
        return true;
    }
}
