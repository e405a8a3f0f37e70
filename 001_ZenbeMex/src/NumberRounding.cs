using System;

internal static class NumberRounding
{
	public static int ToInt(double value)
	{
		// Truncates toward zero; values outside the int range give an unspecified result.
		return (int)value;
	}

	public static int RoundToInt(double value)
	{
		// Halves round away from zero: 2.5 gives 3, -2.5 gives -3.
		return (int)Math.Round(value, MidpointRounding.AwayFromZero);
	}

	public static double TruncateDecimals(double value, int decimals)
	{
		double scale = Math.Pow(10.0, decimals);
		// Truncates toward zero at the given decimals, e.g. 1.239 with 2 gives 1.23, subject to floating
		// error.
		return Math.Truncate(value * scale) / scale;
	}

	public static int GetDoubleHash(double value)
	{
		return value.GetHashCode();
	}
}
