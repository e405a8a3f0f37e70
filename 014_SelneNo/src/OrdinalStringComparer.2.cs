/*
 * Shared non-generic comparer that orders strings by ordinal character codes; non-string arguments
 * fail the cast.
 */
using System.Collections;

internal sealed class OrdinalStringComparer : IComparer
{
	public static readonly IComparer Instance = new OrdinalStringComparer();

	private OrdinalStringComparer()
	{
	}

	public int Compare(object first, object second)
	{
		return string.CompareOrdinal((string)first, (string)second);
	}
}
