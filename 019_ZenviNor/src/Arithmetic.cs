/*
 * Static wrappers over double operators and Math calls, each returning the IEEE result directly
 * with no checks, rounding or exceptions.
 */
using System;

internal sealed class Arithmetic
{
    public static double Add(double x, double y)
    {
        return x + y;
    }

    public static double Subtract(double x, double y)
    {
        return x - y;
    }

    public static double Abs(double value)
    {
        return Math.Abs(value);
    }

    public static double Negate(double value)
    {
        return -value;
    }

    /// <summary>
    /// Division follows double rules: 1/0 gives positive infinity and 0/0 gives NaN, so callers
    /// must test the result themselves.
    /// </summary>
    public static double Divide(double x, double y)
    {
        return x / y;
    }

    public static double Multiply(double x, double y)
    {
        return x * y;
    }

    public static double Sqrt(double value)
    {
        return Math.Sqrt(value);
    }
}
