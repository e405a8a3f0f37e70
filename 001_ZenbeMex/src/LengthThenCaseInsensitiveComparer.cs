/*
 * Orders strings by length first and, when lengths are equal, by the first differing character
 * after invariant upper-casing.
 */
using System;
using System.Collections.Generic;

internal sealed class LengthThenCaseInsensitiveComparer : IComparer<string>
{
	int IComparer<string>.Compare(string left, string right)
	{
		int length = left.Length;
		int result = length.CompareTo(right.Length);
		if (result == 0)
		{
			// Reached only for equal lengths, so the final length difference in the helper comes
			// out as 0 here.
			result = CompareCaseInsensitive(left, right);
		}
		return result;
	}

	private static int CompareCaseInsensitive(string left, string right)
	{
		int length = left.Length;
		int length2 = right.Length;
		int remaining = Math.Min(length, length2);
		int index = 0;
		while (remaining-- != 0)
		{
			char c = char.ToUpperInvariant(left[index]);
			char c2 = char.ToUpperInvariant(right[index]);
			if (c != c2)
			{
				// Difference of upper-cased code units: "ab" against "AC" gives 'B' - 'C' = -1.
				return c - c2;
			}
			index++;
		}
		return length - length2;
	}
}
