/*
 * A thread-safe list of page sinks in which every member locks the inner list. Reads that hand
 * data outside the lock work on snapshots: enumeration copies the list, and visiting copies it to
 * an array before calling into items. A visitor can therefore change the list during a visit
 * without invalidating the loop, but it sees the items as they were when the visit began.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SyncItemList : EntityItem, IList<IPageSink>, ICollection<IPageSink>, IEnumerable<IPageSink>, IEnumerable
{
	/// <summary>
	/// True only when the list is empty; the count is read under the lock, though it may change
	/// right after.
	/// </summary>
	public bool IsEnabled()
	{
		return this.Count == 0;
	}

	public int Count
	{
		get
		{
			object syncRoot = this.items;
			int count;
			lock (syncRoot)
			{
				count = this.items.Count;
			}
			return count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public IPageSink this[int index]
	{
		get
		{
			object syncRoot = this.items;
			IPageSink result;
			lock (syncRoot)
			{
				// The range check and the access share one lock, so a concurrent removal cannot
				// slip between them.
				if (index < 0 || index >= this.items.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				result = this.items[index];
			}
			return result;
		}
		set
		{
			object syncRoot = this.items;
			lock (syncRoot)
			{
				if (index < 0 || index >= this.items.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				this.items[index] = value;
			}
		}
	}

	public void Accept(IVisitor2 visitor)
	{
		if (!this.CanAccept(visitor))
		{
			return;
		}
		visitor.Visit((EntityItem)this);
	}

	public IPageSink GetItem()
	{
		// Returns a new StringPair3 that is not added to this list.
		return new StringPair3();
	}

	/// <summary>
	/// The visitor sees this list before any items. Items whose IsReady returns true are skipped,
	/// so only pending sinks are visited.
	/// </summary>
	public void Accept(IEntityVisitor3 visitor)
	{
		visitor.Visit19(this);
		this.OnAccept(visitor);
		object syncRoot = this.items;
		IPageSink[] array;
		lock (syncRoot)
		{
			// Items are visited outside the lock, so a visitor that calls back into this list
			// cannot deadlock on it.
			array = this.items.ToArray();
		}
		foreach (IPageSink item in array)
		{
			if (!item.IsReady())
			{
				item.Accept(visitor);
			}
		}
	}

	/// <summary>
	/// The enumerator walks a copy made under the lock, so later Add or Remove calls do not affect
	/// a loop already running.
	/// </summary>
	public IEnumerator<IPageSink> GetEnumerator()
	{
		object syncRoot = this.items;
		List<IPageSink> list;
		lock (syncRoot)
		{
			list = new List<IPageSink>(this.items);
		}
		return list.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public void Add(IPageSink item)
	{
		// Null items are dropped silently here, but Insert and the indexer setter do not check for
		// null.
		if (item == null)
		{
			return;
		}
		object syncRoot = this.items;
		lock (syncRoot)
		{
			this.items.Add(item);
		}
	}

	public void Clear()
	{
		object syncRoot = this.items;
		lock (syncRoot)
		{
			this.items.Clear();
		}
	}

	public bool Contains(IPageSink item)
	{
		object syncRoot = this.items;
		bool result;
		lock (syncRoot)
		{
			result = this.items.Contains(item);
		}
		return result;
	}

	public void CopyTo(IPageSink[] array, int arrayIndex)
	{
		object syncRoot = this.items;
		lock (syncRoot)
		{
			this.items.CopyTo(array, arrayIndex);
		}
	}

	public bool Remove(IPageSink item)
	{
		object syncRoot = this.items;
		bool result;
		lock (syncRoot)
		{
			result = this.items.Remove(item);
		}
		return result;
	}

	public int IndexOf(IPageSink item)
	{
		object syncRoot = this.items;
		int result;
		lock (syncRoot)
		{
			result = this.items.IndexOf(item);
		}
		return result;
	}

	public void Insert(int index, IPageSink item)
	{
		object syncRoot = this.items;
		lock (syncRoot)
		{
			this.items.Insert(index, item);
		}
	}

	public void RemoveAt(int index)
	{
		object syncRoot = this.items;
		lock (syncRoot)
		{
			this.items.RemoveAt(index);
		}
	}

	protected bool CanAccept(IVisitor2 visitor)
	{
		return true;
	}

	protected void OnAccept(IEntityVisitor3 visitor)
	{
	}

	internal SyncItemList()
	{
		this.items = new List<IPageSink>();
	}

	private readonly List<IPageSink> items;
}
