/// <summary>
/// Static one-line wrappers over double operators and System.Math that make no argument checks.
/// </summary>
internal sealed class DoubleMath
{
    public static double Add(double x, double y)
    {
        return x + y;
    }

    public static double Subtract(double x, double y)
    {
        return x - y;
    }

    public static double Abs(double x)
    {
        return System.Math.Abs(x);
    }

    public static double Negate(double x)
    {
        return -x;
    }

    /// <summary>
    /// Follows IEEE 754: 1/0 gives PositiveInfinity and 0/0 gives NaN instead of throwing.
    /// </summary>
    public static double Divide(double x, double y)
    {
        return x / y;
    }

    public static double Multiply(double x, double y)
    {
        return x * y;
    }

    /// <summary>
    /// A negative input returns NaN.
    /// </summary>
    public static double Sqrt(double x)
    {
        return System.Math.Sqrt(x);
    }
}
