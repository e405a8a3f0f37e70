using System;

internal static class NumberRounding
{
	public static int ToInt(double d)
	{
		// Truncates toward zero; values outside the int range give an unspecified result.
		return (int)d;
	}

	public static int RoundToInt(double d)
	{
		// Halves round away from zero: 2.5 gives 3, -2.5 gives -3.
		return (int)Math.Round(d, MidpointRounding.AwayFromZero);
	}

	public static double TruncateDecimals(double d, int e)
	{
		double num = Math.Pow(10.0, e);
		// Truncates toward zero at e decimals, e.g. 1.239 with 2 gives 1.23, subject to floating
		// error.
		return Math.Truncate(d * num) / num;
	}

	public static int GetDoubleHash(double d)
	{
		return d.GetHashCode();
	}
}
