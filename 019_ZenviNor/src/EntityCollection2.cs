/*
 * A mutable list of property handlers that keeps its entries in an internal List and passes most
 * list operations straight to it. It adds name de-duplication and two Attach overloads. Attach
 * with a writer clears the list and lets the writer fill it again. Attach with a source registers
 * each current handler with that source. Pop removes nothing and returns a new NamedItem2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class EntityCollection2 : IStringItemList, IList<IPropertyHandler>, ICollection<IPropertyHandler>, IEnumerable<IPropertyHandler>, IEnumerable
{
	private readonly System.Collections.Generic.List<IPropertyHandler> _items;

	internal EntityCollection2()
	{
		_items = new System.Collections.Generic.List<IPropertyHandler>();
	}

	[SpecialName]
	public bool IsDirty()
	{
		// True only when the list holds no handlers.
		return Count <= 0;
	}

	[SpecialName]
	public string[] GetUniqueSiblingNames()
	{
		IPropertyHandler current;
		if (Count <= 0)
		{
			return new string[0];
		}
		
		var stringList = new System.Collections.Generic.List<string>();
		// Names keep their first-seen order and later repeats are skipped, so handlers named A, B,
		// A give [A, B].
		foreach (IPropertyHandler obj in _items)
		{
			current = obj;
			if (stringList.Contains(current.GetName()))
			{
				continue;
			}
			stringList.Add(current.GetName());
		}
		return stringList.ToArray();
	}

	public int Count
	{
		get
		{
			return _items.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public IPropertyHandler this[int index]
	{
		get
		{
			return _items[index];
		}
		set
		{
			_items[index] = value;
		}
	}

	public void Attach(ArchiveWriter2 writer)
	{
		// Clearing first means the writer fills an empty list instead of adding to the old
		// entries.
		_items.Clear();
		writer.Populate(this);
	}

	public IPropertyHandler Pop()
	{
		return new NamedItem2();
	}

	public void Attach(IWritableSource source)
	{
		foreach (IPropertyHandler item in _items)
		{
			item.Register(source);
		}
	}

	public System.Collections.Generic.IEnumerator<IPropertyHandler> GetEnumerator()
	{
		// The boxed List enumerator implements IEnumerator<IPropertyHandler>, so the as cast
		// succeeds; changing the list while enumerating makes it throw.
		return _items.GetEnumerator() as System.Collections.Generic.IEnumerator<IPropertyHandler>;
	}

	IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(IPropertyHandler item)
	{
		_items.Add(item);
	}

	public void Clear()
	{
		_items.Clear();
	}

	public bool Contains(IPropertyHandler item)
	{
		return _items.Contains(item);
	}

	public void CopyTo(IPropertyHandler[] array, int arrayIndex)
	{
		_items.CopyTo(array, arrayIndex);
	}

	public bool Remove(IPropertyHandler element)
	{
		return _items.Remove(element);
	}

	public int IndexOf(IPropertyHandler item)
	{
		return _items.IndexOf(item);
	}

	public void Insert(int index, IPropertyHandler item)
	{
		_items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		_items.RemoveAt(index);
	}
}
