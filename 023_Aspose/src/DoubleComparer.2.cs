/// <summary>
/// True when value equals target or lies strictly within tolerance of it; a gap exactly equal to
/// tolerance fails.
/// </summary>
internal sealed class DoubleComparer
{
	public static bool IsWithinTolerance(double value, double target, double tolerance)
	{
		if (value != target)
		{
			if (value < target && value > target - tolerance)
			{
				return true;
			}
			if (value > target && value < target + tolerance)
			{
				return true;
			}
			return false;
		}
		return true;
	}
}
