/*
 * Orders strings while ignoring letter case, with null sorting before any string and a shorter
 * string sorting first when it is a prefix of the longer one. A single shared instance is exposed
 * because the constructor is private.
 */
using System.Collections.Generic;

sealed class AsciiCaseInsensitiveComparer : IComparer<string>
{
	public static readonly IComparer<string> Instance = new AsciiCaseInsensitiveComparer();

	public int Compare(string x, string y)
	{
		// String == compares contents, so equal strings, or two nulls, return 0 at once.
		if (x == y)
		{
			return 0;
		}
		if (x == null)
		{
			return -1;
		}
		if (y == null)
		{
			return 1;
		}
		string text = x;
		string text2 = y;
		int length = text.Length;
		int length2 = text2.Length;
		int remaining = length;
		int remaining2 = length2;
		while (remaining > 0 && remaining2 > 0)
		{
			char c = text[length - remaining];
			char c2 = text2[length2 - remaining2];
			// One OR tests that both chars are ASCII, so the cheap bit fold below can be used.
			if (((uint) c | (uint) c2) <= 127u)
			{
				if (c >= 'a' && c <= 'z')
				{
					// XOR with 0x20 clears the lowercase bit: 'b' (0x62) becomes 'B' (0x42).
					c ^= ' ';
				}
				if (c2 >= 'a' && c2 <= 'z')
				{
					c2 ^= ' ';
				}
				if (c != c2)
				{
					return c - c2;
				}
			}
			else
			{
				if (c == c2)
				{
					remaining--;
					remaining2--;
					continue;
				}
				char upper = (char) CharCaseUtil.ToUpperChar(c);
				char upper2 = (char) CharCaseUtil.ToUpperChar(c2);
				if (upper != upper2)
				{
					char lower = (char) CharCaseUtil.ToLowerChar(upper);
					char lower2 = (char) CharCaseUtil.ToLowerChar(upper2);
					if (lower != lower2)
					{
						return lower - lower2;
					}
				}
			}
			remaining--;
			remaining2--;
		}
		// Only reached when one string runs out: "ab" against "abc" gives 2 - 3 = -1.
		return length - length2;
	}

	private AsciiCaseInsensitiveComparer()
	{
	}
}
