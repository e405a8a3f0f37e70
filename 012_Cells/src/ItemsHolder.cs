/*
 * Holds one ArrayList reference behind a getter and setter.
 */
using System.Collections;

internal sealed class ItemsHolder
{
	private ArrayList items;

	internal ArrayList GetItems()
	{
		return items;
	}

	internal void SetItems(ArrayList value)
	{
		items = value;
	}
}
