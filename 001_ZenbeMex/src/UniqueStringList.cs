/*
 * Keeps strings in first-added order and skips any already present, using a linear List.Contains.
 * Items returns the live list, so callers can change it directly.
 */
using System.Collections.Generic;

internal sealed class UniqueStringList
{
	private readonly List<string> items = new List<string>();

	internal void AddUnique(string value)
	{
		if (!items.Contains(value))
		{
			items.Add(value);
		}
	}

	internal List<string> Items()
	{
		return items;
	}
}
