/*
 * Small numeric helpers: step an int down with a floor of zero or up with a ceiling, and total the
 * values of a dictionary, a double array or an int array.
 */
using System.Collections.Generic;

internal sealed class ArrayStatistics
{
	public static int DecrementFloor(int value)
	{
		// Any value of 1 or less gives 0, so 5 gives 4 while 1, 0 and -3 all give 0.
		if (value <= 1)
		{
			return 0;
		}
		return value - 1;
	}

	public static int IncrementLimit(int value, int limit)
	{
		// At or above the limit the limit itself comes back, so (7, 5) gives 5, not 8.
		if (value >= limit)
		{
			return limit;
		}
		return value + 1;
	}

	public static double Sum(Dictionary<int, double> values)
	{
		double sum = 0.0;
		foreach (KeyValuePair<int, double> pair in values)
		{
			sum += pair.Value;
		}
		return sum;
	}

	public static double Sum(double[] values)
	{
		double sum = 0.0;
		foreach (double value in values)
		{
			sum += value;
		}
		return sum;
	}

	public static double Sum(int[] values)
	{
		// The total is accumulated as long and only converted to double on return.
		long sum = 0;
		foreach (int value in values)
		{
			sum += value;
		}
		return sum;
	}
}
