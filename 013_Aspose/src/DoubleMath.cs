/*
 * Static wrappers around plain double arithmetic with no checks, so results follow IEEE rules
 * instead of throwing. The public constructor is unused by the members, since all of them are
 * static.
 */
using System;

internal sealed class DoubleMath
{
    public DoubleMath()
    {
    }

    public static double Add(double left, double right)
    {
        return left + right;
    }

    public static double Subtract(double left, double right)
    {
        return left - right;
    }

    public static double Abs(double value)
    {
        return Math.Abs(value);
    }

    public static double Negate(double value)
    {
        return -value;
    }

    public static double Divide(double left, double right)
    {
        // Division by zero does not throw: 1/0 gives positive infinity and 0/0 gives NaN.
        return left / right;
    }

    public static double Multiply(double left, double right)
    {
        return left * right;
    }

    public static double SquareRoot(double value)
    {
        // A negative input returns NaN.
        return Math.Sqrt(value);
    }
}
