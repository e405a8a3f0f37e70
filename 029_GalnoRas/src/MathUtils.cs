/*
 * Floating-point comparisons against a fixed tolerance of 1e-05, with float and double overloads,
 * plus an inclusive integer range check and a forward search for a byte pattern.
 */
using System;

internal static class MathUtils
{
	internal static Boolean IsNearlyEqual(Single x, Single y)
	{
		// Both this test and its negation are strict, so a difference of exactly the tolerance
		// counts as neither nearly equal nor not nearly equal.
		return Math.Abs(x - y) < 1e-05f;
	}

	internal static Boolean IsNotNearlyEqual(Single x, Single y)
	{
		return Math.Abs(x - y) > 1e-05f;
	}

	internal static Boolean IsNearlyEqual(Double x, Double y)
	{
		return Math.Abs(x - y) < 1e-05;
	}

	internal static Boolean IsNotNearlyEqual(Double x, Double y)
	{
		return IsDifferenceAbove(x, y, 1e-05);
	}

	internal static Boolean IsDifferenceAbove(Double x, Double y, Double epsilon)
	{
		return Math.Abs(x - y) > epsilon;
	}

	internal static Boolean IsNearZero(Double value)
	{
		// NaN and infinities are never near zero, so IsNotNearZero returns true for them.
		return !(Double.IsNaN(value) || Double.IsInfinity(value)) && Math.Abs(value) < 1e-05;
	}

	internal static Boolean IsNotNearZero(Double value)
	{
		return !IsNearZero(value);
	}

	internal static Boolean IsNearZero(Single value)
	{
		return !(Single.IsNaN(value) || Single.IsInfinity(value)) && Math.Abs(value) < 1e-05f;
	}

	internal static Boolean IsNotNearZero(Single value)
	{
		return !IsNearZero(value);
	}

	internal static Boolean IsInRange(Int32 value, Int32 min, Int32 max)
	{
		// Both bounds are inclusive, so IsInRange(5, 5, 5) is true.
		return value >= min && value <= max;
	}

	/// <summary>
	/// Returns the first index at or after startIndex where the whole pattern occurs, or -1 if
	/// there is none. A match cut off by the end of self is rejected, because length + 1 then falls
	/// short of the pattern length. Example: self {1,2,1,2,3}, pattern {2,3}, start 0. At i = 1 the
	/// next byte, 1, mismatches; at i = 3 the following 3 matches, length becomes 1, and 3 is
	/// returned.
	/// </summary>
	internal static Int32 IndexOfSequence(Byte[] self, Byte[] pattern, Int32 startIndex)
	{
		if (EnumerableExtensions.IsEmptySequence<Byte>(self))
			throw new ArgumentException(StringTable.Lookup(678642027), StringTable.Lookup(678641985));

		if (EnumerableExtensions.IsEmptySequence<Byte>(pattern))
			throw new ArgumentException(StringTable.Lookup(678642014), StringTable.Lookup(678641803));

		// An empty self or pattern is rejected first, then startIndex must fall inside self.
		if (startIndex < 0)
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678641792), startIndex, StringTable.Lookup(678641821));

		if (startIndex >= self.Length)
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678641904), startIndex, StringTable.Lookup(678641869));

		for (Int32 i = startIndex; i < self.Length; ++i)
		{
			Byte item = self[i];
			Byte firstPatternItem = pattern[0];

			if (item == firstPatternItem)
			{
				if (pattern.Length == 1)
					return i;

				Boolean tail = false;
				Int32 length = 0;
				for (Int32 p = i + 1, j = 1; p < self.Length && j < pattern.Length; ++p, ++j)
				{
					Byte self_item = self[p];
					Byte pattern_item = pattern[j];

					if (self_item != pattern_item)
					{
						tail = true;
						break;
					}

					++length;
				}

				if (!tail && length + 1 == pattern.Length)
				{
					return i;
				}
			}
		}

		return -1;
	}
}
