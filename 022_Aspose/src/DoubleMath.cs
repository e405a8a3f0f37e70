/*
 * Static wrappers for double addition, subtraction, negation, multiplication, division, absolute
 * value and square root. They follow IEEE rules, so dividing by zero gives infinity or NaN instead
 * of throwing, and Sqrt of a negative value gives NaN.
 */
using System;

internal sealed class DoubleMath {
    public DoubleMath()
    {
    }

    public static double Add(double left, double right) => 
        (left + right);

    public static double Subtract(double left, double right) => 
        (left - right);

    public static double Abs(double value) => 
        Math.Abs(value);

    public static double Negate(double value) => 
        -value;

    public static double Divide(double left, double right) => 
        (left / right);

    public static double Multiply(double left, double right) => 
        (left * right);

    public static double Sqrt(double value) => 
        Math.Sqrt(value);
}
