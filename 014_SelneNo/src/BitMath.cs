/*
 * Small integer helpers for shifting with rounding, base-2 logarithms and clamping.
 */
using System;

internal sealed class BitMath
{
	/// <summary>
	/// Adds half the divisor before shifting: value 5 with shift 1 gives (5+1)&gt;&gt;1 = 3.
	/// </summary>
	public static int RoundedShiftRight(int value, int shift)
	{
		if (shift == 0)
		{
			return value;
		}
		return checked(value + (1 << shift - 1)) >> shift;
	}

	/// <summary>
	/// Rounds the magnitude, so halves go away from zero: -5 with shift 1 gives -3.
	/// </summary>
	public static int SignedRoundedShiftRight(int value, int shift)
	{
		if (value < 0)
		{
			return checked(0 - RoundedShiftRight(0 - value, shift));
		}
		return RoundedShiftRight(value, shift);
	}

	/// <summary>
	/// Counts bits up to the highest set one: 8 gives 3, and 0 gives -1.
	/// </summary>
	public static int FloorLog2(int value)
	{
		int num = 0;
		while (value != 0)
		{
			num = checked(num + 1);
			value >>= 1;
		}
		return checked(num - 1);
	}

	/// <summary>
	/// Returns the smallest n with 2^n &gt;= value: 5 gives 3, and values below 2 give 0.
	/// </summary>
	public static int CeilLog2(int value)
	{
		if (value < 2)
		{
			return 0;
		}
		int num = 1;
		int num2 = 2;
		while (num2 < value)
		{
			num = checked(num + 1);
			num2 <<= 1;
		}
		return num;
	}

	public static int ClampToBitDepth(int value, int bitDepth)
	{
		int max = checked((int)(Math.Pow(2.0, bitDepth) - 1.0));
		return Clamp(0, max, value);
	}

	/// <summary>
	/// Takes its arguments as min, max, value, unlike ClampBetween.
	/// </summary>
	public static int Clamp(int min, int max, int value)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	public static int ClampBetween(int value, int min, int max)
	{
		if (min > max)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312608059));
		}
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}
}
