internal static class IntMath
{
	/// <summary>
	/// Divide by a power of two with rounding.
	/// </summary>
	public static int ShiftRightRounded(int val, int par)
	{
		// par must be at least 1; e.g. val 5, par 1 gives 3.
		return (val + (1 << (par - 1))) >> par;
	}

	/// <summary>
	/// Divide with round up.
	/// </summary>
	public static int CeilDivide(int value, int divisor)
	{
		// E.g. 7 with divisor 2 gives 4.
		return (value + divisor - 1)/divisor;
	}

	/// <summary>
	/// Divide with round down.
	/// </summary>
	public static int ShiftRight(int val, int shift)
	{
		return val >> shift;
	}

	/// <summary>
	/// Align with grid up.
	/// </summary>
	public static int RoundUpToMultiple(int value, int step)
	{
		value += step - 1;
		return value - value%step;
	}
}
