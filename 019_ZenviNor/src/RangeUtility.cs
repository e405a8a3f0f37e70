/// <summary>
/// Returns minimum or maximum when value falls outside that range, and otherwise returns value
/// unchanged.
/// </summary>
internal sealed class RangeUtility : ColorTransformBase2
{
	private static double Clamp(double value, double minimum, double maximum)
	{
		double candidate = value;
		if (candidate < minimum)
		{
			return minimum;
		}

		if (value > maximum)
		{
			return maximum;
		}

		return value;
	}
}
