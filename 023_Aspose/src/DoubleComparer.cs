/// <summary>
/// IsWithinTolerance is true when value equals target or lies strictly within tolerance of it on
/// either side; a distance of exactly tolerance, or NaN, gives false.
/// </summary>
internal sealed class DoubleComparer
{
    public DoubleComparer()
    {
    }

    public static bool IsWithinTolerance(double value, double target, double tolerance)
    {
        if (value != target)
        {
            if (!(value < target) || !(value > target - tolerance))
            {
                return value > target && value < target + tolerance;
            }
        }
        return true;
    }
}
