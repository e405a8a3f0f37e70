/// <summary>
/// Implements IInterpolator by multiplying value by numerator, then dividing by denominator.
/// </summary>
internal sealed class ScaleCalculator : IInterpolator
{
    public ScaleCalculator()
    {
    }

    public double Interpolate(double value, double numerator, double denominator)
    {
        return value * numerator / denominator;
    }
}
