/*
 * Integer helpers for size and tile arithmetic: ceiling division by a power of two or by any
 * divisor, clamping, right shift and floor of log2.
 */
using System;
internal sealed class IntegerMath
{
	public static int CeilDivPow2(int width, int substractor)
	{
		long value = width;
		// Widening to long keeps the sum from overflowing int. Example: width 10 with shift 2
		// gives (10 + 3) >> 2 = 3.
		long sum = value + (1 << substractor) - 1;
		return (int)(sum >> substractor);
	}

	public static int ClampToRange(int valueToClip, int minValue, int maxValue)
	{
		if (valueToClip < minValue)
		{
			return minValue;
		}
		if (valueToClip > maxValue)
		{
			return maxValue;
		}
		return valueToClip;
	}

	public static int ShiftRight(int tileIndex, int tileShift)
	{
		return tileIndex >> tileShift;
	}

	public static uint Log2Floor(uint value)
	{
		uint result = 0u;
		uint remaining = value;
		// Log2Floor returns 0 for inputs 0 and 1. For 9 it returns 3.
		while (remaining > 1)
		{
			remaining >>= 1;
			result++;
		}
		return result;
	}

	public static int CeilDivide(int size, int tileSize)
	{
		if (tileSize == 0)
		{
			throw new Exception(ResourceStrings2.GetString(-923676491));
		}
		return (size + tileSize - 1) / tileSize;
	}
}
