internal sealed class MarginCalculator
{
	/// <summary>
	/// Subtracts 2 and clamps at 2, so 10 gives 8 and 3 gives 2.
	/// </summary>
	internal static float ComputeInnerSize(float value)
	{
		float result = value - 2;

		if (result < 2.0)
			result = 2.0f;

		return result;
	}

	internal static int ComputeInnerSizeRounded(float value)
	{
		return UnitConverter4.dotc(MarginCalculator.ComputeInnerSize(value));
	}
}
