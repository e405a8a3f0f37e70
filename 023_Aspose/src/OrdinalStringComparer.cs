/*
 * Compares strings by UTF-16 code unit values through string.CompareOrdinal. The private
 * constructor leaves Instance as the way to obtain it.
 */
using System.Collections.Generic;

sealed class OrdinalStringComparer : IComparer<string>
{
	OrdinalStringComparer()
	{ }

	public static readonly IComparer<string> Instance = new OrdinalStringComparer();

	public int Compare(string x, string y)
	{
		return string.CompareOrdinal(x, y);
	}
}
