/*
 * Static numeric helpers for angle conversion, array extremes, rounding, angle wrapping, clamping
 * and mapping a value to a percentage.
 */
using System;

internal static class MathHelpers2
{
	public static double ToRadians(double degrees)
	{
		return 0.017453292519943295 * degrees;
	}

	public static double ToDegrees(double radians)
	{
		return radians * 180.0 / System.Math.PI;
	}

	public static double Max(double[] values)
	{
		// The array must hold at least one element; an empty array throws
		// IndexOutOfRangeException.
		double num = values[0];
		for (int i = 1; i < values.Length; i++)
		{
			if (num < values[i])
			{
				num = values[i];
			}
		}
		return num;
	}

	public static double Min(double[] values)
	{
		double num = values[0];
		for (int i = 1; i < values.Length; i++)
		{
			if (num > values[i])
			{
				num = values[i];
			}
		}
		return num;
	}

	public static int RoundToInt(double value)
	{
		// Midpoints round away from zero: 2.5 gives 3 and -2.5 gives -3.
		return (int)System.Math.Round(value, 0, MidpointRounding.AwayFromZero);
	}

	public static double NormalizeAngle(double angle)
	{
		double num = angle;
		double num2 = 360.0;
		// The remainder keeps the dividend's sign, so -30 becomes -30 and then 330 below, while
		// 720 becomes 0.
		num %= num2;
		if (num < 0.0)
		{
			num += num2;
		}
		return num;
	}

	public static double ClampNonNegative(double value)
	{
		if (value < 0.0)
		{
			return 0.0;
		}
		return value;
	}

	public static double ToPercentage(double value, double min, double max)
	{
		// Example: with min 0 and max 200, the half range is 100, so a value of 150 gives 50 and
		// 100 gives 0.
		double num = (max - min) / 2.0;
		return (value - num) * 100.0 / num;
	}
}
