/*
 * Static wrappers for double arithmetic: sum, difference, product, quotient, negation, absolute
 * value and square root. Each returns the plain operator or Math result.
 */
using System;

/// <summary>
/// Calculate functions on double numbers
/// </summary>
internal sealed class ArithmeticHelper
{
    //methods
    public ArithmeticHelper()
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
        return -(value);
    }

    public static double Divide(double left, double right)
    {
        // Under IEEE 754 rules a zero divisor gives infinity or NaN and does not throw.
        return left / right;
    }

    public static double Multiply(double left, double right)
    {
        return left * right;
    }

    public static double Sqrt(double value)
    {
        // Math.Sqrt returns NaN for negative input.
        return Math.Sqrt(value);
    }
}
