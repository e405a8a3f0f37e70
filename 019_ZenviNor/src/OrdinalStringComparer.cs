/*
 * Orders strings by ordinal character codes, shared through a single static Instance.
 */
using System.Collections.Generic;

internal sealed class OrdinalStringComparer : IComparer<string> {
	public static readonly IComparer<string> Instance = new OrdinalStringComparer();

	public int Compare(string x, string y) {
		return string.CompareOrdinal(x, y);
	}
}
