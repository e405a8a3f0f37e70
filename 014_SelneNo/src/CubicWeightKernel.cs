/// <summary>
/// Piecewise-cubic resampling weight with radius 3. It is symmetric about 0 and returns 0 beyond 3.
/// </summary>
internal sealed class CubicWeightKernel : ResampleFilter2
{
    public CubicWeightKernel()
    {
        SetRadius(3);
    }

    public override double Apply(double value)
    {
        if (value < 0)
            value = -value;

        double value2 = value * value;

        // At 0 this piece gives 1, and at 1 it gives 4/3 − 7/3 + 1 = 0.
        if (value <= 1)
            return (4f / 3f * value2 * value) - (7f / 3f * value2) + 1.0;

        if (value <= 2)
            return (-7f / 12f * value2 * value) + (3.0 * value2) - (59f / 12f * value) + 2.5;

        if (value <= 3)
            return (1f / 12f * value2 * value) - (2f / 3f * value2) + (7.0 / 4.0 * value) - (3.0 / 2.0);

        return 0;
    }
}
