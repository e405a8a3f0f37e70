using System;

/// <summary>
/// Numeric helpers: comparisons within a small tolerance, rounding, clamping and checked sums.
/// </summary>
internal static class MathUtil
{    internal static double Square(double value)
    {
        return value * value;
    }

    internal static float Square(float value)
    {
        return value * value;
    }

    internal static bool IsZero(double value)
    {
        return adyp(value);
    }


    private const double Epsilon = 1e-10;

    /// <summary>
    /// True when the value lies within the tolerance of zero.
    /// </summary>
    internal static bool adyp(double value)
    {
        return Math.Abs(value) < Epsilon;
    }

    /// <summary>
    /// True when the two values differ by less than the tolerance.
    /// </summary>
    internal static bool AreEqual(double first, double second)
    {
        return Math.Abs(first - second) < Epsilon;
    }

    internal static bool adye(double first, double second)
    {
        return AreEqual(first, second);
    }

    /// <summary>
    /// Rounds half away from zero.
    /// </summary>
    internal static int RoundToInt(double value)
    {
        return (int)Math.Round(value, MidpointRounding.AwayFromZero);
    }

    internal static int Round(double value)
    {
        return RoundToInt(value);
    }

    /// <summary>
    /// The value limited to the range from min to max.
    /// </summary>
    internal static double efpg(double value, double min, double max)
    {
        return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// The position moved by offset, as an int; throws OverflowException when it does not fit.
    /// </summary>
    internal static int efph(long position, int offset)
    {
        return checked((int)(position + offset));
    }

    /// <summary>
    /// The value rounded up to the next multiple of alignment, as an int.
    /// </summary>
    internal static int adyf(long value, int alignment)
    {
        return checked((int)((value + alignment - 1) / alignment * alignment));
    }
}
