/// <summary>
/// True when value equals target or lies strictly within tolerance of it; a zero tolerance needs
/// exact equality.
/// </summary>
internal sealed class DoubleComparer2
{
    public static bool IsWithinTolerance(double value, double target, double tolerance)
    {
        return ((value == target) || ((value < target) && (value > (target - tolerance))) || ((value > target) && (value < (target + tolerance))));
    }
}
