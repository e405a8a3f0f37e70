/// <summary>
/// Interpolates by dividing the sum of two values by a divisor.
/// </summary>
internal sealed class ArithmeticHelper : IInterpolator
{
    public ArithmeticHelper()
    {
    }

    public double Interpolate(double first, double second, double divisor)
    {
        // A divisor of 2 gives the mean. A zero divisor gives infinity or NaN rather than
        // throwing.
        return (first + second) / divisor;
    }
}
