/// <summary>
/// Clamps value into min..max. A NaN value fails both comparisons and is returned unchanged.
/// </summary>
internal sealed class Clamper : ITernaryFunction
{
    public Clamper()
    {
    }

    public double Apply(double min, double value, double max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }
}
