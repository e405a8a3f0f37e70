/*
 * Holds config nodes of type T0 in insertion order and finds them by name or by a prefix and title
 * pair, comparing with the StringComparison given at construction. Each name lookup is a linear
 * scan that returns the first match, so AddItem can store duplicates but only the first is found.
 * The INodeCollection members cast incoming nodes to T0 and forward to the typed methods.
 * Enumeration wraps the list's enumerator to present items as IConfigNode.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class NamedItemCollection2<T0> : INodeCollection, IEnumerable<IConfigNode>, IEnumerable where T0 : class, IConfigNode
{
	/// <summary>
	/// Adapts the list enumerator to IEnumerator&lt;IConfigNode&gt; by forwarding each call.
	/// </summary>
	internal sealed class ItemEnumerator : IEnumerator<IConfigNode>, IDisposable, IEnumerator
	{
		private IEnumerator<T0> inner;

		private ItemEnumerator(IEnumerator<T0> inner)
		{
			this.inner = inner;
		}

		public static ItemEnumerator Wrap(IEnumerator<T0> inner)
		{
			return new ItemEnumerator(inner);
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

		public IConfigNode Current => inner.Current;

		object IEnumerator.Current => Current;
	}

	private List<T0> items;

	private readonly StringComparison comparison;

	public NamedItemCollection2(StringComparison comparison)
	{
		this.comparison = comparison;
		items = new List<T0>();
	}

	internal int IndexOfName(string name)
	{
		int num = Count();
		for (int i = 0; i < num; i++)
		{
			if (items[i].GetName().Equals(name, comparison))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The prefix is matched with the configured comparison. When title equals the StringTable
	/// entry (compared ordinally with ==), any title matches and only the prefix decides.
	/// </summary>
	internal int IndexOfName(string prefix, string title)
	{
		int num = Count();
		for (int i = 0; i < num; i++)
		{
			T0 item = items[i];
			if (item.GetPrefix().Equals(prefix, comparison) && (title == StringTable.GetString(1522930764) || item.GetTitle().Equals(title, comparison)))
			{
				return i;
			}
		}
		return -1;
	}

	protected T0 RemoveItemAt(int index)
	{
		T0 result = items[index];
		items.RemoveAt(index);
		OnItemRemoved(result);
		return result;
	}

	/// <summary>
	/// Removes the item at index and inserts the new one in the same slot, returning the removed
	/// item.
	/// </summary>
	internal T0 Replace(int index, T0 item)
	{
		T0 result = RemoveItemAt(index);
		InsertAt(index, item);
		OnItemAdded(item);
		return result;
	}

	internal T0 InsertAt(int index, T0 item)
	{
		items.Insert(index, item);
		OnItemAdded(item);
		return item;
	}

	protected void OnItemAdded(T0 item)
	{
	}

	protected void OnItemRemoved(T0 item)
	{
	}

	IConfigNode INodeCollection.GetNode(string name)
	{
		return GetByName(name);
	}

	IConfigNode INodeCollection.Add(IConfigNode node)
	{
		return AddOrReplace((T0)node);
	}

	IConfigNode INodeCollection.Remove(string name)
	{
		return RemoveByName(name);
	}

	/// <summary>
	/// Replace only fetches by pair, while Move removes by pair.
	/// </summary>
	IConfigNode INodeCollection.Replace(string first, string second)
	{
		return GetByPair(first, second);
	}

	IConfigNode INodeCollection.Move(string first, string second)
	{
		return RemoveByPair(first, second);
	}

	IConfigNode INodeCollection.Insert(IConfigNode node)
	{
		return AddOrReplaceByPair((T0)node);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetItemEnumerator();
	}

	public T0 AddItem(T0 item)
	{
		items.Add(item);
		OnItemAdded(item);
		return item;
	}

	public T0 GetByName(string name)
	{
		int num = IndexOfName(name);
		if (num >= 0)
		{
			return items[num];
		}
		return default(T0);
	}

	/// <summary>
	/// A new name is appended and null returned. Otherwise the first item with that name is
	/// replaced and returned. A null item changes nothing and returns null.
	/// </summary>
	public T0 AddOrReplace(T0 item)
	{
		if (item == null)
		{
			return default(T0);
		}
		int num = IndexOfName(item.GetName());
		if (num == -1)
		{
			AddItem(item);
			return default(T0);
		}
		return Replace(num, item);
	}

	public T0 RemoveByName(string name)
	{
		int num = IndexOfName(name);
		if (num >= 0)
		{
			return RemoveItemAt(num);
		}
		return default(T0);
	}

	/// <summary>
	/// first is the title and second the prefix, the reverse of IndexOfName's parameter order.
	/// </summary>
	public T0 GetByPair(string first, string second)
	{
		int num = IndexOfName(second, first);
		if (num >= 0)
		{
			return items[num];
		}
		return default(T0);
	}

	public T0 AddOrReplaceByPair(T0 item)
	{
		if (item == null)
		{
			return default(T0);
		}
		int num = IndexOfName(item.GetPrefix(), item.GetTitle());
		if (num == -1)
		{
			AddItem(item);
			return default(T0);
		}
		return Replace(num, item);
	}

	public T0 RemoveByPair(string first, string second)
	{
		int num = IndexOfName(second, first);
		if (num >= 0)
		{
			return RemoveItemAt(num);
		}
		return default(T0);
	}

	IEnumerator<IConfigNode> IEnumerable<IConfigNode>.GetEnumerator()
	{
		return ItemEnumerator.Wrap(GetItemEnumerator());
	}

	public IEnumerator<T0> GetItemEnumerator()
	{
		return items.GetEnumerator();
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public int Count()
	{
		// A missing list counts as empty.
		if (items == null)
		{
			return 0;
		}
		return items.Count;
	}

	IConfigNode INodeCollection.this[int index] => this[index];

	/// <summary>
	/// Returns null instead of throwing for an index outside the list.
	/// </summary>
	public T0 this[int index]
	{
		get
		{
			if (index < 0 || index >= items.Count)
			{
				return default(T0);
			}
			return items[index];
		}
	}
}
