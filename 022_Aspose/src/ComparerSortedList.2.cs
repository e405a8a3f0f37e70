/*
 * A SortedList whose keys use the OrdinalStringComparer instance by default, or
 * CaseInsensitiveStringComparer when constructed with false.
 */
using System.Collections;

internal sealed class ComparerSortedList : SortedList
{
	public ComparerSortedList() : this(true)
	{
	}

	public ComparerSortedList(bool caseSensitive) : base(caseSensitive ? OrdinalStringComparer.Instance : CaseInsensitiveStringComparer.Instance)
	{
	}
}
