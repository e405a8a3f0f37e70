/*
 * Keeps a mutable list of NodeEntry items. GetItems returns the list itself, and FindItem returns
 * the first item whose amik equals name by ordinal string comparison, or null.
 */
using System.Collections.Generic;

internal sealed class SettingsBag
{
	private List<NodeEntry> items = new List<NodeEntry>();

	public List<NodeEntry> GetItems()
	{
		return items;
	}

	public NodeEntry FindItem(string name)
	{
		foreach (NodeEntry item in items)
		{
			if (item.amik == name)
			{
				return item;
			}
		}
		return null;
	}
}
