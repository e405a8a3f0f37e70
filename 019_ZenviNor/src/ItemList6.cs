/*
 * Wraps a List of IItemList2 entries and exposes it through IList and IOutputWriter, forwarding
 * each list operation unchanged to the inner list. LoadFrom empties the list and then hands the
 * list itself to a visitable source. CreateItem makes new ItemList7 entries without storing them.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemList6 : IOutputWriter, IList<IItemList2>, ICollection<IItemList2>, IEnumerable<IItemList2>, IEnumerable
{
	private readonly List<IItemList2> list;

	internal ItemList6()
	{
		this.list = new List<IItemList2>();
	}

	public bool IsEmpty()
	{
		// Count is never negative, so this is true only when the list has no entries.
		return this.Count <= 0;
	}

	public int Count
	{
		get { return this.list.Count; }
	}

	public bool IsReadOnly
	{
		get { return false; }
	}

	public IItemList2 this[int index]
	{
		get { return this.list[index]; }
		set { this.list[index] = value; }
	}

	/// <summary>
	/// Clears the list and lets the source fill it again.
	/// </summary>
	/// <param name="source">The source.</param>
	public void LoadFrom(IVisitable source)
	{
		this.list.Clear();
		// Clearing first keeps entries from an earlier load from mixing with the new ones.
		source.__n79e61607574be3fae39f3acf(this);
	}

	/// <summary>
	/// Returns a new item.
	/// </summary>
	/// <returns></returns>
	public IItemList2 CreateItem()
	{
		// The new entry is not added here; the caller must pass it to Add.
		return new ItemList7();
	}

	public IEnumerator<IItemList2> GetEnumerator()
	{
		return this.list.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public void Add(IItemList2 item)
	{
		this.list.Add(item);
	}

	public void Clear()
	{
		this.list.Clear();
	}

	public bool Contains(IItemList2 item)
	{
		return this.list.Contains(item);
	}

	public void CopyTo(IItemList2[] array, int arrayIndex)
	{
		this.list.CopyTo(array, arrayIndex);
	}

	public bool Remove(IItemList2 item)
	{
		return this.list.Remove(item);
	}

	public int IndexOf(IItemList2 item)
	{
		return this.list.IndexOf(item);
	}

	public void Insert(int index, IItemList2 item)
	{
		this.list.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		this.list.RemoveAt(index);
	}
}
