using System;
using SelneNo;

/// <summary>
/// An auxiliary holder class for the common floating point math functions
/// </summary>
internal sealed class PointComparisonHelper
{
    /// <summary>
    ///     Used to compare floating values. A difference about 1e-5 can be considered as a equal values.
    /// </summary>
    public static bool AlmostEqual(float a, float b)
    {
        return AlmostEqualWithTolerance(a, b, 0.00001f);
    }

    /// <summary>
    ///     Used to compare floating values with a specific tolerance. 
    /// </summary>
    public static bool AlmostEqualWithTolerance(float a, float b, float c)
    {
        // Strictly less than the tolerance; a zero tolerance never reports equal.
        if (Math.Abs(a - b) < c)
            return true;
        return false;
    }

    /// <summary>
    ///     Compares two points using a tolerance
    /// </summary>
    public static bool PointsEqual(PointF a, PointF b)
    {
        return AlmostEqual(a.X, b.X) && AlmostEqual(a.Y, b.Y);
    }

    /// <summary>
    ///     Compares two points using a specified tolerance
    /// </summary>
    public static bool PointsEqualWithTolerance(PointF a, PointF b, float c)
    {
        return AlmostEqualWithTolerance(a.X, b.X, c) && AlmostEqualWithTolerance(a.Y, b.Y, c);
    }

    /// <summary>
    ///     Compares two arrays of points using a tolerance
    /// </summary>
    public static bool ArePointArraysEqual(PointF[] a, PointF[] b)
    {
        // Null arrays throw rather than comparing equal; arrays of different lengths are simply
        // unequal.
        if (a == null)
            throw new ArgumentNullException(StringTable.GetString(1522776270));
        if (b == null)
            throw new ArgumentNullException(StringTable.GetString(1522776243));

        if (a.Length != b.Length)
            return false;

        for (int i = 0; i < a.Length; i++)
        {
            // Each point uses the fixed 1e-5 tolerance on X and on Y separately.
            if (!PointsEqual(a[i], b[i]))
                return false;
        }

        return true;
    }

    /// <summary>
    ///     Compares two arrays of points using a specified tolerance
    /// </summary>
    public static bool ArePointArraysEqualWithTolerance(PointF[] a, PointF[] b, float c)
    {
        if (a == null)
            throw new ArgumentNullException(StringTable.GetString(1522776228));
        if (b == null)
            throw new ArgumentNullException(StringTable.GetString(1522776233));

        if (a.Length != b.Length)
            return false;
        for (int i = 0; i < a.Length; i++)
        {
            // Stops at the first pair that differs on either axis by the tolerance or more.
            if (!PointsEqualWithTolerance(a[i], b[i], c))
                return false;
        }

        return true;
    }
}
