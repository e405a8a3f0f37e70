/*
 * Orders strings ignoring case, folding ASCII letters quickly and falling back to invariant upper-
 * then lower-case mapping for other characters.
 */
using System.Collections;

internal sealed class CaseInsensitiveComparer : IComparer
{
	public static readonly IComparer Instance = new CaseInsensitiveComparer();
	public int Compare(object a, object b)
	{
		// Identical references, including two nulls, are equal, and a null sorts before any
		// non-null string.
		if (a == b) return 0;
		if (a == null) return -1;
		if (b == null) return 1;
		int ca, cb, ia, ib;
		string sa = (string)a;
		string sb = (string)b;
		int la = sa.Length;
		int lb = sb.Length;
		for (ia = 0, ib = 0; ia < la && ib < lb; ia++, ib++)
		{
			ca = sa[ia];
			cb = sb[ib];
			// The OR is at most 127 only when both characters are ASCII, and XOR with a space (32)
			// upper-cases a letter, e.g. 'a' 97 becomes 'A' 65.
			if ((ca | cb) <= 127)
			{
				if (ca >= (int)'a' && ca <= (int)'z') ca = ca ^ (int)' ';
				if (cb >= (int)'a' && cb <= (int)'z') cb = cb ^ (int)' ';
				if (ca != cb) return ca - cb;
			}
			else if (ca != cb)
			{
				ca = CharCase.ToUpperInvariantChar((char)ca);
				cb = CharCase.ToUpperInvariantChar((char)cb);
				if (ca != cb)
				{
					ca = CharCase.ToLowerInvariantChar((char)ca);
					cb = CharCase.ToLowerInvariantChar((char)cb);
					if (ca != cb) return ca - cb;
				}
			}
		}
		// If one string is a prefix of the other, the shorter sorts first: "abc" against "ABCD"
		// gives 3 - 4 = -1.
		return la - lb;
	}
}
