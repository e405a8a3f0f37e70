/*
 * Keeps an ordered list of property bags and lets callers add, remove, look up by title, snapshot
 * and deep-copy them. The lookup and the copy both walk the list in insertion order. Enumeration
 * goes straight over the inner list, so changing the list during a foreach throws
 * InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemList3 : IEnumerable<PropertyBag2>, IEnumerable
{
	private readonly List<PropertyBag2> items;

	public ItemList3()
	{
		items = new List<PropertyBag2>();
	}

	public int GetCount()
	{
		return items.Count;
	}

	public void AddItem(PropertyBag2 item)
	{
		items.Add(item);
	}

	public void RemoveItem(PropertyBag2 item)
	{
		// Removes only the first occurrence, and does nothing if the item is absent.
		items.Remove(item);
	}

	public PropertyBag2[] ToItemArray()
	{
		// Returns a new array, so later edits to the list don't show in it.
		return items.ToArray();
	}

	/// <summary>
	/// Compares titles ordinally, ignoring case, so "Font" matches "FONT". The first match in
	/// insertion order wins, and null means no match.
	/// </summary>
	public PropertyBag2 FindByName(string name)
	{
		foreach (PropertyBag2 item in items)
		{
			if (item.GetTitle().Equals(name, StringComparison.OrdinalIgnoreCase))
			{
				return item;
			}
		}
		return null;
	}

	public void ClearItems()
	{
		items.Clear();
	}

	IEnumerator<PropertyBag2> IEnumerable<PropertyBag2>.GetEnumerator()
	{
		return items.GetEnumerator();
	}

	public IEnumerator GetEnumerator()
	{
		return items.GetEnumerator();
	}

	internal ItemList3 CopyItems()
	{
		ItemList3 copy = new ItemList3();
		foreach (PropertyBag2 item in this)
		{
			// Null entries stay null in the copy, so count and positions match the source.
			PropertyBag2 itemCopy = item != null ? item.CreateCopy() : null;
			copy.AddItem(itemCopy);
		}
		return copy;
	}
}
