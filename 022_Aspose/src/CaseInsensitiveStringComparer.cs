/*
 * Orders two strings without regard to letter case, as a non-generic IComparer. The static
 * constructor creates the single shared Instance, and the private constructor keeps other code
 * from making more.
 */
using System;
using System.Collections;

internal sealed class CaseInsensitiveStringComparer : IComparer
{
	public static readonly IComparer Instance;

	static CaseInsensitiveStringComparer()
	{
		Instance = new CaseInsensitiveStringComparer();
	}

	private CaseInsensitiveStringComparer()
	{
	}

	public int Compare(object a, object b)
	{
		if (a == b)
		{
			return 0;
		}
		if (a == null)
		{
			return -1;
		}
		if (b == null)
		{
			return 1;
		}
		string text = (string)a;
		string text2 = (string)b;
		int length = text.Length;
		int length2 = text2.Length;
		for (int i = 0; i < length && i < length2; i++)
		{
			int c = text[i];
			int c2 = text2[i];
			// Pure-ASCII pairs fold a to z into A to Z by flipping bit 0x20, so 'a' (97) against
			// 'B' (66) compares 65 with 66 and returns -1.
			if ((c | c2) <= 127)
			{
				if (97 <= c && c <= 122)
				{
					c ^= 0x20;
				}
				if (97 <= c2 && c2 <= 122)
				{
					c2 ^= 0x20;
				}
				if (c != c2)
				{
					return c - c2;
				}
			}
			else if (c != c2)
			{
				c = CharCaseHelper.ToUpperInvariant((char)c);
				c2 = CharCaseHelper.ToUpperInvariant((char)c2);
				if (c != c2)
				{
					c = CharCaseHelper.ToLowerInvariant((char)c);
					c2 = CharCaseHelper.ToLowerInvariant((char)c2);
					if (c != c2)
					{
						return c - c2;
					}
				}
			}
		}
		// When one string is a prefix of the other, the shorter sorts first, so "ab" against "ABC"
		// returns -1.
		return length - length2;
	}
}
