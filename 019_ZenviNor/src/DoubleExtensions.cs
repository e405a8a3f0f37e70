/*
 * Truncates toward zero to split a double, so -2.75 gives -2 and -0.75.
 */
using System;

internal static class DoubleExtensions
{
	public static int TruncateToInt(this double value)
	{
		double val = value;
		return (int)Math.Truncate(val);
	}

	public static double FractionalPart(this double value)
	{
		double val = value;
		return val - Math.Truncate(val);
	}
}
