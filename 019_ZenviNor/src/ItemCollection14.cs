/*
 * Wraps a List of IDrawingWriter items as an IList and adds two Add overloads that run a visitor
 * or an attachable over it. The items themselves are read and changed through the standard IList
 * members, which go straight to the list.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemCollection14 : IItemList4, IList<IDrawingWriter>, ICollection<IDrawingWriter>, IEnumerable<IDrawingWriter>, IEnumerable
{
	private readonly List<IDrawingWriter> items;

	/// <summary>
	/// Returns true only while the collection is empty; the explicit ICollection.IsReadOnly below
	/// always gives false.
	/// </summary>
	public bool IsReadOnly()
	{
		return Count <= 0;
	}

	internal ItemCollection14()
	{
		items = new List<IDrawingWriter>();
	}

	public int Count
	{
		get
		{
			return items.Count;
		}
	}

	bool ICollection<IDrawingWriter>.IsReadOnly => false;

	public IDrawingWriter this[int index]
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

	/// <summary>
	/// Clears the list first, so the visitor's Dispatch fills it from scratch.
	/// </summary>
	public void Add(IVisitorDispatch visitor)
	{
		items.Clear();
		visitor.Dispatch(this);
	}

	public IDrawingWriter GetItem()
	{
		// Each call returns a new IdentifiedItem, which is not added to the list.
		return new IdentifiedItem();
	}

	public void Add(IAttachable attachable)
	{
		// The attachable receives this collection first, and then each current item writes to it
		// in list order.
		attachable.Attach(this);
		foreach (IDrawingWriter item in items)
		{
			item.Write(attachable);
		}
	}

	public IEnumerator<IDrawingWriter> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(IDrawingWriter item)
	{
		items.Add(item);
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(IDrawingWriter item)
	{
		return items.Contains(item);
	}

	public void CopyTo(IDrawingWriter[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	public bool Remove(IDrawingWriter item)
	{
		return items.Remove(item);
	}

	public int IndexOf(IDrawingWriter item)
	{
		return items.IndexOf(item);
	}

	public void Insert(int index, IDrawingWriter item)
	{
		items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}
}
