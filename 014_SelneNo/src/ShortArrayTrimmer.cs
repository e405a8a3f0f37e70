/*
 * Returns a new copy of a short array without its trailing zeros, always keeping the first
 * element.
 */
using System;

internal static class ShortArrayTrimmer
{
	public static short[] TrimTrailingZeros(short[] values)
	{
		if (values == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522711297));
		}
		short[] result = new short[0];
		// Arrays of length 0 or 1 are copied as they are.
		if (values.Length < 2)
		{
			if (values.Length == 1)
			{
				result = new short[1];
				result[0] = values[0];
			}
			return result;
		}
		int trailingZeros = 0;
		// The scan stops at index 0, so [0, 0, 0] becomes [0] and [5, 0, 0] becomes [5].
		for (int index = values.Length - 1; index != 0 && values[index] == 0; index--)
		{
			trailingZeros++;
		}
		result = new short[values.Length - trailingZeros];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = values[i];
		}
		return result;
	}
}
