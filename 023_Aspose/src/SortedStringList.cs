/*
 * Sorted list keyed by strings, ordinal by default and case-insensitive when ordinal is false.
 */
using System.Collections.Generic;

internal sealed class SortedStringList<TValue> : SortedList<string, TValue>
{
	public SortedStringList()
		: this(true)
	{
	}

	public SortedStringList(bool ordinal)
		: base(ordinal ? OrdinalStringComparer.Instance : CaseInsensitiveStringComparer.Instance)
	{
	}
}
