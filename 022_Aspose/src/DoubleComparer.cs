/*
 * Small stateless numeric helpers: decimal digit counting, hex digit conversion, null-aware min
 * and max, and a tolerance-based equality test for doubles.
 */
using System;

internal static class DoubleComparer
{
	/// <summary>
	/// Splits at 10^10 first, so no more than ten comparisons run; zero counts as 1 digit and
	/// ulong.MaxValue as 20. Example: 12345 first passes value &lt; 100000 and returns 5.
	/// </summary>
	public static int CountDigitsUInt64(ulong value)
	{
		if (value < 10000000000uL)
		{
			if (value < 10uL)
			{
				return 1;
			}
			if (value < 100uL)
			{
				return 2;
			}
			if (value < 1000uL)
			{
				return 3;
			}
			if (value < 10000uL)
			{
				return 4;
			}
			if (value < 100000uL)
			{
				return 5;
			}
			if (value < 1000000uL)
			{
				return 6;
			}
			if (value < 10000000uL)
			{
				return 7;
			}
			if (value < 100000000uL)
			{
				return 8;
			}
			if (value < 1000000000uL)
			{
				return 9;
			}
			return 10;
		}
		else
		{
			if (value < 100000000000uL)
			{
				return 11;
			}
			if (value < 1000000000000uL)
			{
				return 12;
			}
			if (value < 10000000000000uL)
			{
				return 13;
			}
			if (value < 100000000000000uL)
			{
				return 14;
			}
			if (value < 1000000000000000uL)
			{
				return 15;
			}
			if (value < 10000000000000000uL)
			{
				return 16;
			}
			if (value < 100000000000000000uL)
			{
				return 17;
			}
			if (value < 1000000000000000000uL)
			{
				return 18;
			}
			if (value < 10000000000000000000uL)
			{
				return 19;
			}
			return 20;
		}
	}

	/// <summary>
	/// Maps 0-9 to '0'-'9' and 10-15 to lowercase 'a'-'f', so 11 gives 'b'; inputs outside 0-15 are
	/// not checked.
	/// </summary>
	public static char ToHexDigit(int value)
	{
		if (value <= 9)
		{
			return (char)(value + 48);
		}
		return (char)(value - 10 + 97);
	}

	/// <summary>
	/// Here and in both Max variants a null argument counts as absent: the other value comes back,
	/// and two nulls give null.
	/// </summary>
	public static int? MinNullableInt(int? first, int? second)
	{
		if (first == null)
		{
			return second;
		}
		if (second == null)
		{
			return first;
		}
		return new int?(Math.Min(first.GetValueOrDefault(), second.GetValueOrDefault()));
	}

	public static int? MaxNullableInt(int? first, int? second)
	{
		if (first == null)
		{
			return second;
		}
		if (second == null)
		{
			return first;
		}
		return new int?(Math.Max(first.GetValueOrDefault(), second.GetValueOrDefault()));
	}

	public static double? MaxNullableDouble(double? first, double? second)
	{
		if (first == null)
		{
			return second;
		}
		if (second == null)
		{
			return first;
		}
		return new double?(Math.Max(first.GetValueOrDefault(), second.GetValueOrDefault()));
	}

	/// <summary>
	/// The tolerance grows with both magnitudes plus 10, so near zero it stays about 2.2e-15
	/// instead of vanishing. Example: 1.0 and 1.0+1e-15 give tolerance 12*2.22e-16, about 2.7e-15,
	/// so they count as equal. NaN never matches; equal infinities return through the first check.
	/// </summary>
	public static bool AlmostEqual(double first, double second)
	{
		if (first == second)
		{
			return true;
		}
		double tolerance = (Math.Abs(first) + Math.Abs(second) + 10.0) * 2.220446049250313E-16;
		double difference = first - second;
		return 0.0 - tolerance < difference && tolerance > difference;
	}
}
