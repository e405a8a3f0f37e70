/*
 * Wraps a List of IMultiVisitor behind IList and IEntityList2, passing list operations straight to
 * the inner list. The two AddItem overloads drive visitors. One empties the list, then lets the
 * visitor visit it if IsIncluded allows. The other has the visitor visit the list, runs OnAccept,
 * then passes the visitor to each item.
 */
using System.Collections;
using System.Collections.Generic;

internal class ItemList5 : IEntityList2, IList<IMultiVisitor>
{
	private readonly List<IMultiVisitor> items;

	internal ItemList5()
	{
		items = new List<IMultiVisitor>();
	}

	public bool IsFixedSize()
	{
		return Count <= 0;
	}

	public int Count
	{
		get { return items.Count; }
	}

	public bool IsReadOnly
	{
		get { return false; }
	}

	public IMultiVisitor this[int index]
	{
		get { return items[index]; }
		set { items[index] = value; }
	}

	public void AddItem(IVisitor2 visitor)
	{
		items.Clear();
		if (IsIncluded(visitor))
		{
			visitor.Visit(this);
		}
	}

	/// <summary>
	/// Returns a new TextRecord7 on each call, unrelated to the stored items.
	/// </summary>
	public IMultiVisitor GetCurrent()
	{
		return new TextRecord7();
	}

	/// <summary>
	/// Items whose IsHandled returns true are skipped; the rest accept the visitor in list order.
	/// </summary>
	public void AddItem(IEntityVisitor3 visitor)
	{
		visitor.Visit24(this);
		OnAccept(visitor);
		foreach (IMultiVisitor item in items)
		{
			if (item.IsHandled())
			{
				continue;
			}

			item.Accept(visitor);
		}
	}

	public IEnumerator<IMultiVisitor> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(IMultiVisitor item)
	{
		items.Add(item);
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(IMultiVisitor item)
	{
		return items.Contains(item);
	}

	public void CopyTo(IMultiVisitor[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	public bool Remove(IMultiVisitor item)
	{
		return items.Remove(item);
	}

	public int IndexOf(IMultiVisitor item)
	{
		return items.IndexOf(item);
	}

	public void Insert(int index, IMultiVisitor item)
	{
		items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}

	/// <summary>
	/// The base accepts every visitor; subclasses may filter.
	/// </summary>
	protected virtual bool IsIncluded(IVisitor2 visitor)
	{
		return true;
	}

	protected virtual void OnAccept(IEntityVisitor3 visitor)
	{
	}
}
