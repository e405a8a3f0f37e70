/// <summary>
/// Static double-precision helpers over the basic operators and System.Math; every method is static
/// and the instance constructor does nothing.
/// </summary>
internal sealed class Arithmetic
{
    public Arithmetic()
    {
    }

    public static double Add(double left,
                             double right)
    {
        return left + right;
    }

    public static double Subtract(double left,
                                  double right)
    {
        return left - right;
    }

    public static double Abs(double value)
    {
        return System.Math.Abs(value);
    }

    public static double Negate(double value)
    {
        return -value;
    }

    public static double Divide(double left,
                                double right)
    {
        // IEEE rules apply: dividing by zero gives an infinity or NaN instead of throwing.
        return left / right;
    }

    public static double Multiply(double left,
                                  double right)
    {
        return left * right;
    }

    public static double SquareRoot(double value)
    {
        // Negative input gives NaN.
        return System.Math.Sqrt(value);
    }
}
