/*
 * Acts as a set of objects: each value is stored as a key of the dictionary from
 * StreamUtil.CreateDictionary, with null as its value. Count, enumeration and CopyTo all work on
 * those keys. The size, read-only and synchronization queries pass straight through to the
 * dictionary. The bulk constructor, AddRange and RemoveRange simply loop over the single-item
 * methods.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class EnumerableWrapper : ErrorList, ICollection, IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IDictionary items = StreamUtil.CreateDictionary();

	public EnumerableWrapper()
	{
	}

	public EnumerableWrapper(IEnumerable values)
	{
		foreach (object item in values)
		{
			Add(item);
		}
	}

	public void Add(object value)
	{
		// Uses indexer assignment rather than IDictionary.Add, so adding a value that is already
		// present overwrites its entry instead of throwing. For example, adding "a" twice leaves
		// Count at 1.
		items[(object)value] = null;
	}

	public void AddRange(IEnumerable values)
	{
		foreach (object item in values)
		{
			Add(item);
		}
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(object value)
	{
		return items.Contains(value);
	}

	public void CopyTo(Array array, int index)
	{
		items.Keys.CopyTo(array, index);
	}

	public int Count
	{
		get
		{
			return items.Count;
		}
	}

	public IEnumerator GetEnumerator()
	{
		return items.Keys.GetEnumerator();
	}

	public bool IsEmpty()
	{
		return items.Count == 0;
	}

	public bool IsFixedSize()
	{
		return items.IsFixedSize;
	}

	public bool IsReadOnly()
	{
		return items.IsReadOnly;
	}

	public bool IsSynchronized
	{
		get
		{
			return items.IsSynchronized;
		}
	}

	public void Remove(object value)
	{
		items.Remove(value);
	}

	public void RemoveRange(IEnumerable values)
	{
		foreach (object item in values)
		{
			Remove(item);
		}
	}

	public object SyncRoot
	{
		get
		{
			return items.SyncRoot;
		}
	}
}
