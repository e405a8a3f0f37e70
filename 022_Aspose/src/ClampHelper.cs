/// <summary>
/// Color transform with a private Clamp that returns min when the value is below the range, max
/// when it is above, and the value otherwise.
/// </summary>
internal sealed class ClampHelper : CachedColorTransform
{
    public ClampHelper()
    {
    }

    private static double Clamp(double value, double min, double max)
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
