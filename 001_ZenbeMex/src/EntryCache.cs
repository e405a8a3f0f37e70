/*
 * Tracks the entries of one IEntryStore in a chosen order. A dictionary finds each CacheNode by
 * key, and a doubly linked list through Previous/Next holds the order; on Add, options.aoqv()
 * picks whether the node goes at the tail or the head. Both structures must hold the same nodes,
 * because GetKeys sizes its array from the dictionary and fills it from the list. referencedCount
 * counts stored nodes with a positive ReferenceCount. DetachAll empties the cache but returns the
 * old chain, so ScheduleCompletions can walk it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

internal sealed class EntryCache<T>
{
	private readonly IEntryStore<T> store;

	private readonly Dictionary<IEntryKey<T>, CacheNode> nodes;

	/// <summary>
	/// Ends of the list; head and tail are null together only when the cache is empty.
	/// </summary>
	private CacheNode head;

	private CacheNode tail;

	private int referencedCount;

	internal EntryCache(IEntryStore<T> store)
	{
		this.store = store;
		this.nodes = new Dictionary<IEntryKey<T>, CacheNode>();
	}

	/// <summary>
	/// If the key is already present, the caller's key is replaced through ref by a ProxyKey that
	/// wraps it, and the new node is stored under that proxy. Callers must use the updated key for
	/// later Contains or Remove calls.
	/// </summary>
	internal void Add(ref IEntryKey<T> key, CacheOptions options)
	{
		CacheNode existing;
		if (this.nodes.TryGetValue(key, out existing))
			key = new ProxyKey(this.store, key);

		CacheNode node = new CacheNode(key, options);
		this.Link(node, options.aoqv());
		this.nodes.Add(key, node);
		// A node added with ReferenceCount 0 is not counted, and RemoveCore's decrement branch
		// never takes a counted node down to 0. So this counter stays in step with the nodes.
		if (node.ReferenceCount > 0)
			this.referencedCount++;

		// The trace call runs only when tracing is enabled.
		CacheTrace trace = CacheTrace.elne;
		
		if (trace.IsEnabled())
			trace.elnf<T>(this.store, key);
	}

	internal bool Contains(IEntryKey<T> key)
	{
		return this.nodes.ContainsKey(key);
	}

	/// <summary>
	/// With decrement set and no counted nodes left, this returns before any lookup. A node with
	/// ReferenceCount 0 therefore survives every decrementing Remove.
	/// </summary>
	internal void Remove(IEntryKey<T> key, bool decrement)
	{
		if (decrement && this.referencedCount == 0)
			return;

		this.RemoveCore(key, decrement);
	}

	private void RemoveCore(IEntryKey<T> key, bool decrement)
	{
		CacheNode node;
		if (this.nodes.TryGetValue(key, out node))
		{
			// Example: with decrement, ReferenceCount 3 drops to 2 and the node stays linked,
			// while at 1 the node is unlinked and dropped. Without decrement the node is dropped
			// at any count, and a count of 0 with decrement leaves the node untouched.
			if (!decrement || node.ReferenceCount == 1)
			{
				this.Unlink(node);
				this.nodes.Remove(key);
				if (node.ReferenceCount > 0)
					this.referencedCount--;

				CacheTrace trace = CacheTrace.elne;
				
				if (trace.IsEnabled())
					trace.elng<T>(this.store, key);
			}
			else if (node.ReferenceCount > 0)
				node.ReferenceCount--;
		}
	}

	/// <summary>
	/// The nodes keep their Next links, so the returned head still reaches every former node even
	/// though the dictionary and counter are reset.
	/// </summary>
	internal CacheNode DetachAll()
	{
		CacheNode first = this.head;
		this.head = this.tail = null;
		this.nodes.Clear();
		this.referencedCount = 0;
		return first;
	}

	/// <summary>
	/// The store must implement IAsyncCompletion, and so must the key of each node that requires
	/// completion, or the casts throw. The single task taken from the store is passed for every
	/// such node.
	/// </summary>
	internal void ScheduleCompletions(CacheNode first)
	{
		Task task = ((IAsyncCompletion)this.store).alhe();
		for (CacheNode node = first; node != null; node = node.Next)
			if (node.RequiresCompletion)
				AsyncHelper.cfuk(task, (IAsyncCompletion)node.Key, AsyncHelper.cfuj);
	}

	internal CacheNode GetHead()
	{
		return this.head;
	}

	/// <summary>
	/// Assumes the node is not already linked; only the link on the side it joins is set.
	/// </summary>
	internal void Link(CacheNode node, bool atEnd)
	{
		if (this.head == null && this.tail == null)
		{
			this.head = this.tail = node;
			return;
		}

		if (atEnd)
		{
			node.Previous = this.tail;
			this.tail.Next = node;
			this.tail = node;
		}
		else
		{
			node.Next = this.head;
			this.head.Previous = node;
			this.head = node;
		}
	}

	/// <summary>
	/// The neighbours are read before the node's links are cleared so they can be joined to each
	/// other. head and tail move past the node when it sits at an end.
	/// </summary>
	internal void Unlink(CacheNode node)
	{
		CacheNode previous = node.Previous;
		CacheNode next = node.Next;
		if (node.Previous != null)
		{
			node.Previous.Next = next;
			node.Previous = null;
		}

		if (node.Next != null)
		{
			node.Next.Previous = previous;
			node.Next = null;
		}

		if (this.head == node)
			this.head = next;

		if (this.tail == node)
			this.tail = previous;
	}

	private int GetCount()
	{
		return this.nodes.Count;
	}

	/// <summary>
	/// Entries come from the list in head-to-tail order into an array sized by the dictionary
	/// count, so the two structures must match.
	/// </summary>
	private IEntryKey<T>[] GetKeys()
	{
		IEntryKey<T>[] arrayNodes = new IEntryKey<T>[GetCount()];
		int i = 0;
		
		for (CacheNode view = head; view != null; view = view.Next)
			arrayNodes[i++] = view.Key;

		return arrayNodes;
	}

	/// <summary>
	/// Exposes the cache's ordered key array through Keys().
	/// </summary>
	private sealed class KeySnapshot
	{
		private readonly EntryCache<T> cache;

		public KeySnapshot(EntryCache<T> cache)
		{
			this.cache = cache;
		}

		public IEntryKey<T>[] Keys()
		{
			return cache.GetKeys();
		}
	}

	/// <summary>
	/// Stands in for a key added a second time, so the second entry gets its own dictionary slot.
	/// Calls routed through it pass the proxy itself in place of the key or owner argument, so the
	/// store and the inner key both see the proxy.
	/// </summary>
	private sealed class ProxyKey : WrapperBase<T, T>, IEntryKey<T>, IAsyncCompletion, IEntryStore<T>, IDescribable
	{
		private readonly IEntryStore<T> store;
		private readonly IEntryKey<T> inner;

		internal ProxyKey(IEntryStore<T> store, IEntryKey<T> inner)
		{
			this.store = store;
			this.inner = inner;
		}

		rcx IEntryKey<T>.arnk(qcw context, T value, IEntryStore<T> owner, bool flag)
		{
			// The owner argument is replaced by this proxy rather than the one passed in.
			return this.inner.arnk(context, value, this, flag);
		}

		T IEntryStore<T>.arnl(qcw context, IEntryKey<T> key, out bool found)
		{
			return this.store.arnl(context, this, out found);
		}

		bool IEntryStore<T>.arnm(qcw context, IEntryKey<T> key)
		{
			return this.store.arnm(context, this);
		}

		void IEntryStore<T>.arnn(qcw context, IEntryKey<T> key)
		{
			this.store.arnn(context, this);
		}

		Task IAsyncCompletion.alhe()
		{
			return ((IAsyncCompletion)this.store).alhe();
		}

		void IAsyncCompletion.afqa()
		{
			this.inner.afqa();
		}

		void IAsyncCompletion.alhe(Exception exception)
		{
			((IAsyncCompletion)this.inner).alhe(exception);
		}

		/// <summary>
		/// Always throws NotSupportedException.
		/// </summary>
		IDisposable IEntryStore<T>.alhd(IEntryKey<T> key, CacheOptions options)
		{
			throw new NotSupportedException(ErrorMessages.ejcs());
		}

		/// <summary>
		/// Formats a StringTable entry with AsyncHelper's result for this proxy, the store and the
		/// inner key. The store and key are shown through cqtt() when they implement IDescribable.
		/// </summary>
		private object Describe()
		{
			IDescribable describedStore = this.store as IDescribable;
			IDescribable describedKey = this.inner as IDescribable;
			return string.Format(StringTable.cgza(1246176521), AsyncHelper.cfuk(this, (RunContext)null), describedStore != null ? describedStore.cqtt() : this.store, describedKey != null ? describedKey.cqtt() : this.inner);
		}

		Object IDescribable.cqtt()
		{
			return Describe();
		}

		internal sealed class KeyAccessor
		{
			private readonly EntryCache<T>.ProxyKey proxy;

			public KeyAccessor(EntryCache<T>.ProxyKey proxy)
			{
				this.proxy = proxy;
			}

			public IEntryKey<T> GetKey()
			{
				return this.proxy.inner;
			}
		}
	}

	/// <summary>
	/// RequiresCompletion and the starting ReferenceCount come from CacheOptions; afterwards only
	/// ReferenceCount and the links change.
	/// </summary>
	internal sealed class CacheNode
	{
		internal readonly IEntryKey<T> Key;

		internal readonly bool RequiresCompletion;

		internal int ReferenceCount;

		internal CacheNode Previous;

		internal CacheNode Next;

		internal CacheNode(IEntryKey<T> key, CacheOptions options)
		{
			this.Key = key;
			this.RequiresCompletion = options.aoqt();
			this.ReferenceCount = options.aoqu();
		}
	}
}
