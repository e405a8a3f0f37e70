/*
 * Keeps an ordered list of document nodes that can be looked up by title, or by local name plus
 * namespace, using the StringComparison given at construction. Every lookup is a linear scan that
 * returns the first match. The add, replace and remove paths all go through AddItem, InsertAt and
 * RemoveAtIndex, which call the empty OnItemAdded and OnItemRemoved hooks. The IIfcEntityList
 * members forward to the public methods, casting incoming nodes to T. Enumeration through
 * IDocumentNode2 wraps the list's own enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class NamedItemCollection2<T> : IIfcEntityList, IEnumerable<IDocumentNode2>, IEnumerable where T : class, IDocumentNode2
{
	/// <summary>
	/// Exposes an IEnumerator&lt;T&gt; as IEnumerator&lt;IDocumentNode2&gt; by forwarding every
	/// call to the wrapped enumerator.
	/// </summary>
	internal sealed class NamedItemEnumerator : IEnumerator<IDocumentNode2>, IDisposable, IEnumerator
	{
		private IEnumerator<T> inner;

		public IDocumentNode2 Current => inner.Current;

		object IEnumerator.Current => Current;

		private NamedItemEnumerator(IEnumerator<T> inner)
		{
			this.inner = inner;
		}

		public static NamedItemEnumerator Wrap(IEnumerator<T> inner)
		{
			return new NamedItemEnumerator(inner);
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}

		public void Dispose()
		{
			inner.Dispose();
		}
	}

	private List<T> items;

	/// <summary>
	/// Decides whether the title, local-name and namespace comparisons are case-sensitive or
	/// culture-aware.
	/// </summary>
	private readonly StringComparison comparison;

	[SpecialName]
	public int Count()
	{
		if (items == null)
		{
			return 0;
		}
		return items.Count;
	}

	IDocumentNode2 IIfcEntityList.this[int index]
	{
		get
		{
			return this[index];
		}
	}

	/// <summary>
	/// An out-of-range index returns null rather than throwing, so callers must check the result
	/// for null.
	/// </summary>
	public T this[int index]
	{
		get
		{
			if (index < 0 || index >= items.Count)
			{
				return null;
			}
			return items[index];
		}
	}

	public NamedItemCollection2(StringComparison comparison)
	{
		this.comparison = comparison;
		items = new List<T>();
	}

	internal int FindIndex(string name)
	{
		int count = Count();
		for (int i = 0; i < count; i++)
		{
			if (items[i].GetTitle().Equals(name, comparison))
			{
				return i;
			}
		}
		return -1;
	}

	internal int FindIndexWithKey(string localName, string namespaceName)
	{
		int count = Count();
		for (int i = 0; i < count; i++)
		{
			T item = items[i];
			// When namespaceName equals the resource string with that id, only the local name is
			// compared and the namespace is ignored.
			if (item.GetLocalName().Equals(localName, comparison) && (namespaceName == ResourceStrings2.GetString(-923336345) || item.GetNamespace().Equals(namespaceName, comparison)))
			{
				return i;
			}
		}
		return -1;
	}

	protected T RemoveAtIndex(int index)
	{
		T result = items[index];
		items.RemoveAt(index);
		OnItemRemoved(result);
		return result;
	}

	/// <summary>
	/// Removes the old item and inserts the new one at the same index, so list order is kept and
	/// the displaced item is returned.
	/// </summary>
	internal T ReplaceAt(int index, T item)
	{
		T result = RemoveAtIndex(index);
		InsertAt(index, item);
		OnItemAdded(item);
		return result;
	}

	internal T InsertAt(int index, T item)
	{
		items.Insert(index, item);
		OnItemAdded(item);
		return item;
	}

	protected void OnItemAdded(T item)
	{
	}

	protected void OnItemRemoved(T item)
	{
	}

	IDocumentNode2 IIfcEntityList.Find(string name)
	{
		return GetByName(name);
	}

	IDocumentNode2 IIfcEntityList.Add(IDocumentNode2 node)
	{
		return AddOrReplace((T)(object)node);
	}

	IDocumentNode2 IIfcEntityList.Remove(string name)
	{
		return RemoveByName(name);
	}

	/// <summary>
	/// Both keyed members pass their first argument as the namespace and their second as the local
	/// name.
	/// </summary>
	IDocumentNode2 IIfcEntityList.Replace(string a, string b)
	{
		return GetByKey(a, b);
	}

	IDocumentNode2 IIfcEntityList.Rename(string a, string b)
	{
		return RemoveByKey(a, b);
	}

	IDocumentNode2 IIfcEntityList.Insert(IDocumentNode2 node)
	{
		return RemoveItem((T)(object)node);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetItemEnumerator();
	}

	public T AddItem(T item)
	{
		items.Add(item);
		OnItemAdded(item);
		return item;
	}

	public T GetByName(string name)
	{
		int index = FindIndex(name);
		if (index < 0)
		{
			return null;
		}
		return items[index];
	}

	/// <summary>
	/// Returns null when the item was appended as new, and the previous holder of the title when it
	/// was replaced in place.
	/// </summary>
	public T AddOrReplace(T item)
	{
		if (item == null)
		{
			return null;
		}
		int index = FindIndex(item.GetTitle());
		if (index == -1)
		{
			AddItem(item);
			return null;
		}
		return ReplaceAt(index, item);
	}

	public T RemoveByName(string name)
	{
		int index = FindIndex(name);
		if (index < 0)
		{
			return null;
		}
		return RemoveAtIndex(index);
	}

	public T GetByKey(string a, string b)
	{
		// The arguments are swapped here: a is passed as the namespace and b as the local name.
		int index = FindIndexWithKey(b, a);
		if (index < 0)
		{
			return null;
		}
		return items[index];
	}

	/// <summary>
	/// When no item matches on local name and namespace, this appends the given item and returns
	/// null. When one matches, the given item takes its slot and the old item is returned.
	/// </summary>
	public T RemoveItem(T item)
	{
		if (item == null)
		{
			return null;
		}
		int index = FindIndexWithKey(item.GetLocalName(), item.GetNamespace());
		if (index == -1)
		{
			AddItem(item);
			return null;
		}
		return ReplaceAt(index, item);
	}

	public T RemoveByKey(string a, string b)
	{
		int index = FindIndexWithKey(b, a);
		if (index < 0)
		{
			return null;
		}
		return RemoveAtIndex(index);
	}

	IEnumerator<IDocumentNode2> IEnumerable<IDocumentNode2>.GetEnumerator()
	{
		return NamedItemEnumerator.Wrap(GetItemEnumerator());
	}

	public IEnumerator<T> GetItemEnumerator()
	{
		return items.GetEnumerator();
	}
}
