/*
 * Append-only list of strings; GetString indexes it directly, so an index out of range throws
 * ArgumentOutOfRangeException.
 */
using System.Collections.Generic;

internal sealed class StringList : IStringLookup2, ContextScope
{
	private List<string> items = new List<string>();

	public int ItemCount()
	{
		return items.Count;
	}

	public string GetString(int index)
	{
		return items[index];
	}

	public void AddItem(string item)
	{
		items.Add(item);
	}
}
