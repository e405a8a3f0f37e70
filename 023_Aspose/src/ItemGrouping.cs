/*
 * Groups header items out of a layout sequence and flattens headers into one offset array.
 */
using System;
using System.Collections.Generic;

internal static class ItemGrouping
{
	public static List<List<TripleChannelHeader>> FlattenToPoints(IEnumerable<ILayoutItem> items)
	{
		if (items == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852336));
		}
		List<List<TripleChannelHeader>> groups = new List<List<TripleChannelHeader>>();
		List<TripleChannelHeader> current = new List<TripleChannelHeader>();
		// A non-header item ends the current run, so [H, H, x, x, H] gives [[H, H], [H]]; empty
		// runs are never added.
		foreach (ILayoutItem item in items)
		{
			TripleChannelHeader header = item as TripleChannelHeader;
			if (header != null)
			{
				current.Add(header);
			}
			else if (current.Count > 0)
			{
				groups.Add(current);
				current = new List<TripleChannelHeader>();
			}
		}
		if (current.Count > 0)
		{
			groups.Add(current);
		}
		return groups;
	}

	public static Offset[] FlattenToPoints(IEnumerable<TripleChannelHeader> headers)
	{
		if (headers == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405852313));
		}
		List<Offset> list = new List<Offset>();
		foreach (TripleChannelHeader item in headers)
		{
			list.AddRange(item.ExportEntries());
		}
		// Prepends the last two entries in their order: [a, b, c] becomes [b, c, a, b, c].
		if (list.Count > 1)
		{
			list.Insert(0, list[list.Count - 1]);
			list.Insert(0, list[list.Count - 2]);
		}
		return list.ToArray();
	}
}
