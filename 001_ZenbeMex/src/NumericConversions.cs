/*
 * Helpers that turn doubles into ints and cut doubles to a number of digits.
 */
using System;

internal static class NumericConversions
{
    public static int ToInt(double value)
    {
        return (int)value;
    }

    public static int ToIntRounded(double value)
    {
        // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3.
        return (int)Math.Round(value, MidpointRounding.AwayFromZero);
    }

    public static double TruncateTo(double value, int digits)
    {
        // Scales by 10 to the power digits, drops the fraction and scales back, so 3.14159 with 2
        // digits gives 3.14.
        double num = Math.Pow(10.0, digits);
        return (Math.Truncate((value * num)) / num);
    }

    public static int HashOf(double value)
    {
        return value.GetHashCode();
    }
}
