/*
 * Holds the list passed to it without copying; ToArray returns a new array.
 */
using System.Collections.Generic;

internal sealed class ItemList2
{
	private List<Item2> items = new List<Item2>();

	internal ItemList2(List<Item2> items)
	{
		this.items = items;
	}

	public Item2[] ToArray()
	{
		return items.ToArray();
	}
}
