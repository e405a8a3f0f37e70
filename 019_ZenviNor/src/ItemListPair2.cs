/*
 * Holds two ListElement lists that the constructor creates empty, the primary one with capacity 1.
 * Callers change the contents through the returned lists, because both setters are private.
 */
using System.Collections.Generic;

internal sealed class ItemListPair2
{
	private List<ListElement> primaryItems;

	private List<ListElement> secondaryItems;

	public ItemListPair2()
	{
		SetPrimaryItems(new List<ListElement>(1));
		SetSecondaryItems(new List<ListElement>());
	}

	public List<ListElement> GetPrimaryItems()
	{
		return primaryItems;
	}

	private void SetPrimaryItems(List<ListElement> items)
	{
		primaryItems = items;
	}

	public List<ListElement> GetSecondaryItems()
	{
		return secondaryItems;
	}

	private void SetSecondaryItems(List<ListElement> items)
	{
		secondaryItems = items;
	}
}
