/*
 * Numeric helpers for color math: clamping to the unit range or to 0 to 255, and a cube root that
 * also accepts negative input.
 */
using System;

internal static class ColorMath
{
    internal static double ClampUnit(double value)
    {
        if (value < 0.0)
        {
            return 0.0;
        }

        if (value > 1.0)
        {
            return 1.0;
        }

        return value;
    }

    internal static int ClampToByte(double value)
    {
        if (value < 0.0)
        {
            return 0;
        }

        if (value > 255.0)
        {
            return 255;
        }

        // The cast truncates any fraction, so 12.9 becomes 12.
        return (byte)value;
    }

    internal static double CubeRoot(double value)
    {
        if (value >= 0.0)
        {
            return Math.Pow(value, 0.3333333333333333);
        }

        // Math.Pow gives NaN for a negative base with a fractional exponent, so the sign is
        // mirrored instead. For example, -8 yields -2.
        return -Math.Pow(-value, 0.3333333333333333);
    }
}
