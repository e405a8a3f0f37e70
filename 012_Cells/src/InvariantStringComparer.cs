/*
 * Orders strings case-insensitively, one char at a time. Equal references, including two nulls,
 * compare 0, null sorts first, and a string that is a prefix of the other sorts first. Results are
 * differences of folded char codes or of lengths.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class InvariantStringComparer : IComparer
{
	public int Compare(object x, object y)
	{
		int result;
		if (x == y)
		{
			result = 0;
		}
		else if (x == null)
		{
			result = -1;
		}
		else if (y == null)
		{
			result = 1;
		}
		else
		{
			string left = (string)x;
			string right = (string)y;
			int leftLength = left.Length;
			int rightLength = right.Length;
			int i;
			for (i = 0; i < leftLength; i++)
			{
				if (i >= rightLength)
				{
					return leftLength - rightLength;
				}
				int leftChar = (int)left[i];
				int rightChar = (int)right[i];
				if ((leftChar | rightChar) <= 127)
				{
					// ASCII fast path: XOR with 32 turns a-z into A-Z, so 'c' (99) becomes 67 and
					// "abc" against "ABD" returns 67 - 68 = -1.
					if (leftChar >= 97 && leftChar <= 122)
					{
						leftChar ^= 32;
					}
					if (rightChar >= 97 && rightChar <= 122)
					{
						rightChar ^= 32;
					}
					if (leftChar != rightChar)
					{
						return leftChar - rightChar;
					}
				}
				else if (leftChar != rightChar)
				{
					// Outside ASCII, chars that still differ after invariant upper-casing are
					// lowered again, and the lowered codes decide the order.
					leftChar = (int)CharCase.ToUpperInvariantChar((char)leftChar);
					rightChar = (int)CharCase.ToUpperInvariantChar((char)rightChar);
					if (leftChar != rightChar)
					{
						leftChar = (int)CharCase.ToLowerInvariantChar((char)leftChar);
						rightChar = (int)CharCase.ToLowerInvariantChar((char)rightChar);
						if (leftChar != rightChar)
						{
							return leftChar - rightChar;
						}
					}
				}
			}
			result = leftLength - rightLength;
		}
		return result;
	}

	internal InvariantStringComparer()
	{
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly IComparer Instance = new InvariantStringComparer();
}
