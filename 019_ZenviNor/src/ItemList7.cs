/*
 * List of ListEntry items backed by a private List, with each IList member delegating to it, plus
 * Add13, which refills the list from a visitable source.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemList7 : IItemList2, IList<ListEntry>, ICollection<ListEntry>, IEnumerable<ListEntry>, IEnumerable
{
	private readonly List<ListEntry> items;

	internal ItemList7()
	{
		items = new List<ListEntry>();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool GetIsFixedSize()
	{
		// Reports a fixed size only while the list is empty; adding any entry makes this false.
		return Count <= 0;
	}

	public int Count => items.Count;

	public bool IsReadOnly => false;

	public ListEntry this[int index]
	{
		get
		{
			return items[index];
		}
		set
		{
			items[index] = value;
		}
	}

	public void Add13(IVisitable source)
	{
		// Existing entries are removed before the source adds its own through FillList, so the
		// call replaces the contents instead of appending.
		items.Clear();
		source.FillList(this);
	}

	public ListEntry GetNext()
	{
		// Returns a new EmptyEntry on each call, whatever the list holds.
		return new EmptyEntry();
	}

	public IEnumerator<ListEntry> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(ListEntry item)
	{
		items.Add(item);
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(ListEntry item)
	{
		return items.Contains(item);
	}

	public void CopyTo(ListEntry[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	public bool Remove(ListEntry item)
	{
		return items.Remove(item);
	}

	public int IndexOf(ListEntry item)
	{
		return items.IndexOf(item);
	}

	public void Insert(int index, ListEntry item)
	{
		items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}
}
