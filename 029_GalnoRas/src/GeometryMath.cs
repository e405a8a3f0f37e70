/*
 * Small double-precision helpers for distances and angles, built on System.Math.
 */
using System;

internal static class GeometryMath
{
    /// <summary>
    /// Euclidean length of a vector; for example, dx = 3 and dy = 4 give 5.
    /// </summary>
    internal static double Hypotenuse(double dx, double dy)
    {
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// The absolute value keeps the root real whichever argument is larger; for example, (5, 3) and
    /// (3, 5) both give 4.
    /// </summary>
    internal static double Distance(double first, double second)
    {
        return Math.Sqrt(Math.Abs(first * first - second * second));
    }

    /// <summary>
    /// Converts Math.Atan2 radians to degrees, in the range -180 to 180; for example, dy = 1 and dx
    /// = 1 give 45.
    /// </summary>
    internal static double AngleDegrees(double dy, double dx)
    {
        return Math.Atan2(dy, dx) * 180.0 / Math.PI;
    }
}
