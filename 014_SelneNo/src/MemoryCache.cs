using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Provides a unified way to allocate, share, and dispose large data buffers.
/// Pools form a tree: root pools are registered globally, child pools are hosted by a parent pool.
/// Size limits are given in megabytes and are combined with the parent's limit and the global limit.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class MemoryCache : DisposableObject, IMemoryCache
{
	private static readonly KeyedRegistry<Guid, MemoryCache> registeredCaches = new KeyedRegistry<Guid, MemoryCache>();

	private static int memoryLimit;

	// reference to host or null
	private MemoryCache parent;

	[JsonProperty]
	private KeyedRegistry<Guid, IBuffer> ownBuffers;

	private int disposedState;

	[JsonProperty]
	private int bufferSizeHint;

	private WeakReference<Image> imageReference;

	private readonly IDictionary<object, IBuffer> taggedBuffers = DictionaryFactory<object, IBuffer>.bkki();

	private readonly IDictionary<Guid, MemoryCache> children = DictionaryFactory<Guid, MemoryCache>.bkki();

	private readonly Guid id = Guid.NewGuid();

	/// <summary>
	/// Initializes a new instance of the MemoryCache class.
	/// </summary>
	/// <param name="host">Host pool or null for a root pool.</param>
	private MemoryCache(MemoryCache host)
	{
		this.ownBuffers = new KeyedRegistry<Guid, IBuffer>();

		this.SetParent(host);

		if (host == null)
		{
			// Only roots are registered globally. Children are reached through their parent's
			// children dictionary.
			registeredCaches[this.id] = this;
		}
	}

	/// <summary>
	/// Used only by Json.NET. Fields are filled afterwards and OnDeserialized registers the pool.
	/// Deserialized pools are always registered as roots, with no parent.
	/// </summary>
	[JsonConstructor]
	private MemoryCache()
	{
	}

	private event EventHandler<SizeChangedEventArgs> SizeChanged;

	/// <summary>
	/// Disposes the given object if it is not null.
	/// </summary>
	/// <param name="disposable">The object to dispose.</param>
	public static void SafeDispose(IDisposable disposable)
	{
		disposable?.Dispose();
	}

	/// <summary>
	/// Creates a byte buffer. Small buffers are allocated as arrays.
	/// </summary>
	/// <param name="count">Items count.</param>
	/// <param name="maxHeapCount">Max items count allocated as array.</param>
	/// <param name="flag">Allocation flag.</param>
	/// <param name="bufferValue">Buffer value.</param>
	/// <param name="options">Buffer options.</param>
	/// <returns>Allocated buffer.</returns>
	public IList<byte> CreateByteList(long count, long maxHeapCount, bool flag, byte bufferValue, IBufferOptions options)
	{
		return count <= maxHeapCount ? new byte[count] : this.CreateLargeByteList(count, flag, bufferValue, options);
	}

	/// <summary>
	/// Creates an int buffer. Small buffers are allocated as arrays.
	/// </summary>
	/// <param name="count">Items count.</param>
	/// <param name="maxHeapCount">Max items count allocated as array.</param>
	/// <param name="flag">Allocation flag.</param>
	/// <param name="bufferValue">Buffer value.</param>
	/// <param name="options">Buffer options.</param>
	/// <returns>Allocated buffer.</returns>
	public IList<int> CreateIntList(long count, long maxHeapCount, bool flag, int bufferValue, IBufferOptions options)
	{
		return count <= maxHeapCount ? new int[count] : this.CreateLargeIntList(count, flag, bufferValue, options);
	}

	/// <summary>
	/// Creates a float buffer. Small buffers are allocated as arrays.
	/// </summary>
	/// <param name="count">Items count.</param>
	/// <param name="maxHeapCount">Max items count allocated as array.</param>
	/// <param name="flag">Allocation flag.</param>
	/// <param name="bufferValue">Buffer value.</param>
	/// <param name="options">Buffer options.</param>
	/// <returns>Allocated buffer.</returns>
	public IList<float> CreateFloatList(long count, long maxHeapCount, bool flag, float bufferValue, IBufferOptions options)
	{
		return count <= maxHeapCount ? new float[count] : this.CreateLargeFloatList(count, flag, bufferValue, options);
	}

	/// <summary>
	/// Disposes buffer with specified Id.
	/// </summary>
	/// <param name="guid">Id to dispose.</param>
	/// <returns>
	/// True if buffer was found and removed, false otherwise.
	/// </returns>
	public bool Release(Guid guid)
	{
		// Search order is own buffers, then tagged buffers, then child pools depth-first. The
		// first match wins, so a duplicate id deeper in the tree is left untouched.
		if (ownBuffers?.Remove(guid) == true)
		{
			return true;
		}

		object key = null;

		if (taggedBuffers != null)
		{
			foreach (KeyValuePair<object, IBuffer> kvp in taggedBuffers)
			{
				if (kvp.Value.vvx() == guid)
				{
					key = kvp.Key;
					break;
				}
			}

			// Removal happens after the loop so the dictionary is not modified while it is being
			// enumerated.
			if (key != null)
			{
				return taggedBuffers.Remove(key);
			}
		}

		if (children != null)
		{
			foreach (KeyValuePair<Guid, MemoryCache> kvp in children)
			{
				if (kvp.Value?.Release(guid) == true)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Wraps a pixels array into a buffer owned by this pool.
	/// </summary>
	/// <param name="pixels">The pixels array.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <returns>Wrapped buffer.</returns>
	public object WrapPixels(int[] pixels, int width, int height)
	{
		Rectangle rect = new Rectangle(0, 0, width, height);

		return this.WrapPixels(pixels, rect);
	}

	/// <summary>
	/// Wraps a pixels array into a buffer owned by this pool.
	/// </summary>
	/// <param name="pixels">The pixels array.</param>
	/// <param name="rect">The pixels rectangle.</param>
	/// <returns>Wrapped buffer.</returns>
	public object WrapPixels(int[] pixels, Rectangle rect)
	{
		Rectangle bufferRectangle = rect;

		var result = new RawBuffer<int>(pixels, this, bufferRectangle);

		ownBuffers.Add(result.vvx(), result);

		return result;
	}

	/// <summary>
	/// Calculates a shortened rectangle that holds the specified pixels count.
	/// </summary>
	/// <param name="pixelsCount">Values per pixel.</param>
	/// <param name="rect">Source rectangle.</param>
	/// <param name="pixels">Desired pixels count.</param>
	/// <returns>
	/// The source rectangle or a shortened one with the same width.
	/// </returns>
	public Rectangle FitRectangleToLimit(int pixelsCount, Rectangle rect, int pixels)
	{
		// The product is computed in long.
		long pixelsInRect = (long)rect.Width * rect.Height * pixelsCount;

		// Relative gap between what the rectangle holds and what was asked for. Under ten percent
		// the rectangle is returned as is, so a value of 0.05 keeps the full size.
		var loss = (double)Math.Abs(pixelsInRect - pixels) / pixelsInRect;

		// An effective limit of zero means no limit, so the full rectangle is always kept in that
		// case.
		if (GetMemoryBytes() == 0 || pixelsInRect <= pixels || loss < 0.1)
		{
			return rect;
		}

		// Shortens the rectangle to whole rows that hold the requested count. The divisor is
		// rect.Width times pixelsCount, so with pixels 1000, width 100 and 4 values per pixel the
		// height is ceil(10 / 4) = 3.
		int height = (int)Math.Ceiling((double)pixels / rect.Width / pixelsCount);

		return new Rectangle(rect.Left, rect.Top, rect.Width, height);
	}

	/// <summary>
	/// Gets available memory to allocate.
	/// </summary>
	/// <returns>
	/// Available bytes to allocate.
	/// </returns>
	public long GetRemainingCapacity()
	{
		var maxBytes = GetMemoryBytes();

		// With no effective limit the capacity is reported as unbounded. Otherwise it is clamped
		// at zero when usage already exceeds the limit.
		return maxBytes == 0
			? long.MaxValue
			: Math.Max(0, maxBytes - GetMemoryUsage());
	}

	/// <summary>
	/// Calculates the capacity allocated by all buffers of all root pools.
	/// </summary>
	/// <returns>
	/// Total consumed capacity, bytes.
	/// </returns>
	public long GetMemoryUsage()
	{
		// Sums over every registered root pool, not just this pool's tree, so the remaining
		// capacity reflects global usage.
		long consumedBytes = 0;

		foreach (var pool in registeredCaches.Values)
		{
			if (pool == null)
			{
				continue;
			}

			foreach (var buffer in pool.ownBuffers.Values)
			{
				consumedBytes += buffer?.__n67779881c6f667cf409a621f() ?? 0;
			}

			// Children are counted through GetOwnMemoryUsage, which descends the whole subtree.
			foreach (var host in pool.children.Values)
			{
				consumedBytes += host?.GetOwnMemoryUsage() ?? 0;
			}
		}

		return consumedBytes;
	}

	/// <summary>
	/// Gets the size of the buffer registered for the tag, registering a new slot if needed.
	/// </summary>
	/// <param name="tag">Tag to distinguish buffers.</param>
	/// <returns>Buffer size, or 0 when the pool has no size limit.</returns>
	public long GetItemSize(object tag)
	{
		if (tag == null || tag is MemoryCache)
		{
			throw new ArgumentException(string.Format(ResourceStrings.abpd(-1713407992), tag?.GetType()), ResourceStrings.abpd(-1713407952));
		}

		// Without a limit no slot is created, and the tag is not registered.
		if (GetEffectiveBufferSize() <= 0)
		{
			return 0;
		}

		IBuffer slot;

		if (taggedBuffers.TryGetValue(tag, out slot))
		{
			return slot.vvy();
		}

		// The slot is registered before limits are redistributed, so the new slot receives its
		// share.
		slot = new CacheSlot(this);
		taggedBuffers.Add(tag, slot);

		try
		{
			NotifyLimitChanged(0);

			return slot.vvy();
		}
		catch (OutOfMemoryException)
		{
			// On allocation failure the slot is disposed but stays in taggedBuffers under its tag.
			slot.Dispose();

			throw;
		}
	}

	/// <summary>
	/// Detaches exact <paramref name="tag"/> instance from pool.
	/// Doesn't dispose the buffer.
	/// </summary>
	/// <param name="tag">The tag instance to detach from pool.</param>
	/// <returns>True if tag found and detached from pool, false otherwise.</returns>
	public bool RemoveItem(object tag)
	{
		if (tag == null)
		{
			throw new ArgumentNullException(ResourceStrings.abpd(-1713407957));
		}

		if (!taggedBuffers.ContainsKey(tag))
		{
			return false;
		}

		taggedBuffers.Remove(tag);

		NotifyLimitChanged(0);

		return true;
	}

	/// <summary>
	/// Creates a buffer with the given factory and registers it in the pool.
	/// </summary>
	/// <typeparam name="T">Allocation type.</typeparam>
	/// <param name="method">The method to create the buffer.</param>
	/// <returns>Allocated buffer.</returns>
	protected T CreateAndTrack<T>(CreateFactory<T> method) where T : IBuffer
	{
		// Registering before NotifyLimitChanged lets the new buffer take part in the limit
		// recalculation before vwe is called on it.
		T result = method();
		ownBuffers.Add(result.vvx(), result);

		try
		{
			NotifyLimitChanged(0);

			result.vwe();

			return result;
		}
		catch (OutOfMemoryException)
		{
			// On OutOfMemoryException the buffer is disposed and rethrown, but its entry stays in
			// ownBuffers.
			result.Dispose();

			throw;
		}
	}

	/// <summary>
	/// Subscribes to size limit notifications.
	/// </summary>
	/// <param name="handler">A handler to notify.</param>
	public void AddSizeChangedHandler(EventHandler<SizeChangedEventArgs> handler)
	{
		// Handlers are held through a weak wrapper, so subscribing does not keep the subscriber
		// alive. OnHandlerCollected unsubscribes the wrapper once its target is gone.
		SizeChanged += new EventHandler<SizeChangedEventArgs>(new WeakEventHandler<SizeChangedEventArgs>(handler, new Action<WeakEventHandler<SizeChangedEventArgs>>(this.OnHandlerCollected)).awcb);
	}

	/// <summary>
	/// Unsubscribes from size limit notifications.
	/// </summary>
	/// <param name="subscriber">The handler to unsubscribe.</param>
	public void RemoveSizeChangedHandler(EventHandler<SizeChangedEventArgs> subscriber)
	{
		var handlers = SizeChanged;

		if (subscriber == null || handlers == null)
		{
			return;
		}

		// Every entry is cast to the weak wrapper, which holds only while all subscriptions go
		// through AddSizeChangedHandler. Only the first matching subscription is removed.
		foreach (Delegate innerDelegate in handlers.GetInvocationList())
		{
			var weakHandler = (WeakEventHandler<SizeChangedEventArgs>)innerDelegate.Target;

			if (weakHandler.awca(subscriber))
			{
				SizeChanged -= new EventHandler<SizeChangedEventArgs>(weakHandler.awcb);

				break;
			}
		}
	}

	/// <summary>
	/// Gets the global memory limit, megabytes.
	/// </summary>
	/// <returns>
	/// The global memory limit, 0 if not set.
	/// </returns>
	public static int GetMemoryLimit()
	{
		return memoryLimit;
	}

	/// <summary>
	/// Sets the global memory limit, megabytes, and notifies all pools.
	/// </summary>
	/// <param name="limit">The limit to set.</param>
	public static void SetMemoryLimit(int limit)
	{
		lock (registeredCaches)
		{
			// Negative limits are clamped to zero, meaning no limit. Setting the same value again
			// returns before any notification.
			limit = Math.Max(0, limit);

			if (limit == memoryLimit)
			{
				return;
			}

			memoryLimit = limit;

			// Buffers are resized to the new limit first, and subscribers are told afterwards.
			NotifyLimitChanged(limit);

			NotifySizeChangedAll();
		}
	}

	/// <summary>
	/// Gets the image this pool is attached to.
	/// </summary>
	/// <returns>The image or null.</returns>
	public Image GetImage()
	{
		return imageReference?.Target;
	}

	/// <summary>
	/// Attaches this pool to an image.
	/// </summary>
	/// <param name="image">The image.</param>
	public void SetImage(Image image)
	{
		// A pool can be attached to only one image. A second call throws even if the first image
		// has been collected.
		if (imageReference != null)
		{
			throw new InvalidOperationException(ResourceStrings.abpd(-1713407522));
		}

		if (image != null)
		{
			imageReference = new WeakReference<Image>(image);
		}
		else
		{
			throw new ArgumentNullException(ResourceStrings.abpd(-1713407492));
		}
	}

	/// <summary>
	/// Gets the pool size hint, megabytes.
	/// </summary>
	/// <returns>
	/// The pool size hint.
	/// </returns>
	public int GetBufferSizeHint()
	{
		int result = bufferSizeHint;

		return result;
	}

	/// <summary>
	/// Sets the pool size hint, megabytes, and notifies subscribers.
	/// </summary>
	/// <param name="bufferSizeHint">New size hint.</param>
	public void SetBufferSizeHint(int bufferSizeHint)
	{
		lock (registeredCaches)
		{
			// The parameter shadows the field, so the field is always written through this.
			bufferSizeHint = Math.Max(0, bufferSizeHint);

			if (bufferSizeHint == this.bufferSizeHint)
			{
				return;
			}

			this.bufferSizeHint = bufferSizeHint;

			// Passing zero lets each root apply only its own hint.
			NotifyLimitChanged(0);

			this.NotifySizeChanged();
		}
	}

	/// <summary>
	/// Shows whether the pool has an effective size limit.
	/// </summary>
	/// <returns>
	/// True if the effective size limit is positive, false otherwise.
	/// </returns>
	public bool HasCachedData()
	{
		return GetEffectiveBufferSize() > 0;
	}

	/// <summary>
	/// Gets all child pools hosted by this one.
	/// </summary>
	/// <returns>The child pools.</returns>
	public ICollection<MemoryCache> GetChildren()
	{
		ICollection<MemoryCache> result = children.Values;

		return result;
	}

	/// <summary>
	/// Gets the count of buffers held by this pool.
	/// </summary>
	/// <returns>
	/// Own and tagged buffer count.
	/// </returns>
	public int GetItemCount()
	{
		int result = ownBuffers.Count + taggedBuffers.Count;

		return result;
	}

	/// <summary>
	/// Gets the object used to synchronize this pool.
	/// </summary>
	/// <returns>
	/// The lock.
	/// </returns>
	private object GetSyncRoot()
	{
		// The children dictionary doubles as the lock object, so code that locks it also blocks
		// any other code locking this pool.
		return this.children;
	}

	/// <summary>
	/// Gets actual parent that isn't disposed.
	/// </summary>
	/// <returns>Object or null.</returns>
	private MemoryCache GetActiveParent()
	{
		var host = parent;

		return host?.IsDisposedInternal() == false ? host : null;
	}

	/// <summary>
	/// Sets host that is parent for this pool.
	/// </summary>
	/// <param name="host">The host pool.</param>
	private void SetParent(MemoryCache host)
	{
		// detach from old host if exists
		this.GetActiveParent()?.children.Remove(id);

		var syncRoot = this.GetSyncRoot();

		lock (syncRoot)
		{
			// update child for new host
			if (host != null)
			{
				// Throws if this id is already among the host's children, which happens when a
				// pool is re-added to the same host.
				host.children.Add(id, this);
			}

			// change host
			parent = host;

			// The own hint is narrowed to the host's hint at attach time, and the host's value is
			// not tracked afterwards. Object initializers in the factory methods overwrite it once
			// the constructor returns.
			bufferSizeHint = CombineLimits(bufferSizeHint, host != null ? host.bufferSizeHint : 0);
		}
	}

	/// <summary>
	/// Gets disposed state of pool.
	/// </summary>
	/// <returns>True if disposed.</returns>
	private bool IsDisposedInternal()
	{
		// Compare-exchange with equal values is used as an atomic read of the state.
		bool disposed = Interlocked.CompareExchange(ref this.disposedState, 0, 0) == 1;

		return disposed;
	}

	/// <summary>
	/// Creates a root pool.
	/// </summary>
	/// <param name="bufferSizeHint">Pool max size hint, megabytes.</param>
	/// <returns>A new root pool.</returns>
	public static MemoryCache CreateWithBufferSize(int bufferSizeHint)
	{
		var result = new MemoryCache(null)
		{
			bufferSizeHint = Math.Max(0, bufferSizeHint),
		};

		return result;
	}

	/// <summary>
	/// Converts megabytes to bytes.
	/// </summary>
	/// <param name="hint">Size in megabytes to convert.</param>
	/// <returns>Size in bytes.</returns>
	public static long MegabytesToBytes(int hint)
	{
		// Same long widening as GetMemoryBytes; 1 MB gives 1048576.
		long result = hint * 1024L * 1024L;

		return result;
	}

	/// <summary>
	/// Combines two limits, where a non-positive value means no limit.
	/// </summary>
	/// <param name="first">First limit.</param>
	/// <param name="second">Second limit.</param>
	/// <returns>The smaller positive limit, or 0 if none is positive.</returns>
	public static int CombineLimits(int first, int second)
	{
		// The long result is never larger than the larger int input, so the cast back cannot
		// overflow.
		int result = (int)CombineLimits((long)first, (long)second);

		return result;
	}

	/// <summary>
	/// Combines two limits, where a non-positive value means no limit.
	/// </summary>
	/// <param name="first">First limit.</param>
	/// <param name="second">Second limit.</param>
	/// <returns>The smaller positive limit, or 0 if none is positive.</returns>
	public static long CombineLimits(long first, long second)
	{
		// Non-positive means unlimited: (0, 5) gives 5, (8, 0) gives 8, (8, 5) gives 5, and (-3,
		// -1) gives 0.
		long result = first <= 0
			? Math.Max(second, 0)
			: second <= 0
				? first
				: Math.Min(first, second);

		return result;
	}

	/// <summary>
	/// Creates a new sub pool.
	/// </summary>
	/// <param name="bufferSizeHint">Pool max size hint, megabytes.</param>
	/// <returns>A new child pool.</returns>
	public MemoryCache CreateChild(int bufferSizeHint)
	{
		var result = new MemoryCache(this)
		{
			bufferSizeHint = Math.Max(0, bufferSizeHint),
		};

		return result;
	}

	/// <summary>
	/// Gets the effective size limit including hosts and the global limit.
	/// </summary>
	/// <returns>
	/// Size limit in megabytes.
	/// </returns>
	public int GetEffectiveBufferSize()
	{
		var host = this.GetActiveParent();
		// The limit is inherited from the nearest live parent. A root, or a pool whose parent is
		// disposed, starts from its own hint.
		int result = host?.GetEffectiveBufferSize() ?? this.GetBufferSizeHint();

		// A global limit of zero means none is set and is left out.
		if (GetMemoryLimit() > 0)
		{
			result = CombineLimits(result, GetMemoryLimit());
		}

		// The pool's own hint is applied last, so a child can only narrow the limit it inherits,
		// never widen it.
		int effectiveSize = CombineLimits(result, this.GetBufferSizeHint());

		return effectiveSize;
	}

	/// <summary>
	/// Gets the effective size limit in bytes.
	/// </summary>
	/// <returns>
	/// Size limit in bytes.
	/// </returns>
	public long GetMemoryBytes()
	{
		int size = this.GetEffectiveBufferSize();
		// Multiplied as long so sizes above 2047 MB do not overflow; 3000 MB gives 3145728000
		// bytes.
		long result = size * 1024L * 1024L;

		return result;
	}

	/// <summary>
	/// Converts instance to string.
	/// </summary>
	/// <returns>
	/// The description of this pool and its children.
	/// </returns>
	public override string ToString()
	{
		string toString = this.ToDebugString(0);

		return toString;
	}

	/// <summary>
	/// Prints with offset level.
	/// </summary>
	/// <param name="offsetLevel">The nesting level.</param>
	/// <returns>String to print.</returns>
	public string ToDebugString(int offsetLevel)
	{
		var result = new StringBuilder()
			.Append(new string('\t', offsetLevel))
			.Append(offsetLevel)
			.Append(this.IsDisposedInternal() ? ResourceStrings.abpd(-1713407497) : string.Empty)
			.Append(' ')
			.Append(ResourceStrings.abpd(-1713449077)).Append(id)
			.Append(ResourceStrings.abpd(-1713407514)).Append(children.Count)
			.Append(ResourceStrings.abpd(-1713407594)).Append(bufferSizeHint)
			.Append(ResourceStrings.abpd(-1713407611)).Append(GetItemCount())
			.AppendLine();

		int childLevel = offsetLevel + 1;

		foreach (var childPool in children.Values)
		{
			result.Append(childPool?.ToDebugString(childLevel));
		}

		string text = result.ToString();

		return text;
	}

	/// <summary>
	/// Performs a full garbage collection when the pool has a size limit.
	/// </summary>
	public void CollectIfNeeded()
	{
		if (GetEffectiveBufferSize() > 0)
		{
			// This forces a blocking full collection on every call while any limit is set.
			GC.Collect(2, GCCollectionMode.Default);
		}
	}

	/// <summary>
	/// Sets the given pool as host of this pool.
	/// </summary>
	/// <param name="host">Host pool.</param>
	/// <exception cref="ArgumentNullException"/>
	public void AddChild(MemoryCache host)
	{
		if (host == null || host.IsDisposedInternal())
		{
			throw new ArgumentNullException(ResourceStrings.abpd(-1713407562));
		}

		SetParent(host);
	}

	/// <summary>
	/// Releases all managed resources and disposes child pools.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		var lockObj = this.GetSyncRoot();

		lock (lockObj)
		{
			// Children are disposed while this pool's lock is held, and each child takes its own
			// lock in turn, so locks are taken parent-first down the tree.
			foreach (var host in children)
			{
				host.Value?.Dispose();
			}

			children.Clear();

			base.ReleaseManagedResources();
		}
	}

	/// <summary>
	/// Releases all unmanaged resources and the pool buffers.
	/// </summary>
	protected override void ReleaseUnmanagedResources()
	{
		base.ReleaseUnmanagedResources();

		// double dispose test
		bool needRemove = Interlocked.Exchange(ref disposedState, 1) == 0;

		if (needRemove)
		{
			registeredCaches.Remove(id);

			ReleaseBuffers();
		}
	}

	/// <summary>
	/// Notifies all active root pools about a new limit.
	/// </summary>
	/// <param name="hint">New size hint to notify about.</param>
	private static void NotifyLimitChanged(int hint)
	{
		hint = Math.Max(0, hint);

		lock (registeredCaches)
		{
			foreach (var host in EnumerateActiveRoots())
			{
				host.OnLimitChanged(hint);
			}
		}
	}

	/// <summary>
	/// Notifies subscribers of all active root pools.
	/// </summary>
	private static void NotifySizeChangedAll()
	{
		lock (registeredCaches)
		{
			foreach (var host in EnumerateActiveRoots())
			{
				host.NotifySizeChanged();
			}
		}
	}

	/// <summary>
	/// Enumerates registered root pools that are not disposed.
	/// </summary>
	/// <returns>
	/// Enumerable lazy iterator.
	/// </returns>
	private static IEnumerable<MemoryCache> EnumerateActiveRoots()
	{
		int totalCount = 0;
		int activeCount = 0;

		foreach (KeyValuePair<Guid, MemoryCache> kvp in registeredCaches)
		{
			totalCount++;

			MemoryCache host = kvp.Value;

			// Disposed roots stay in the registry until compacted, so they are skipped here
			// instead of being notified.
			if (host != null && !host.IsDisposedInternal())
			{
				activeCount++;

				yield return host;
			}
		}

		lock (registeredCaches)
		{
			// Once sixteen or more registered roots are null or disposed, the registry is
			// compacted. This runs only after the caller has enumerated to the end.
			if (totalCount - activeCount >= 16)
			{
				registeredCaches.beqf(true);
			}
		}
	}

	/// <summary>
	/// Sets buffer size, ignoring disposed buffers.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="size">New size.</param>
	/// <returns>True if set, false if the buffer is disposed.</returns>
	private static bool TrySetBufferSize(IBuffer buffer, long size)
	{
		try
		{
			buffer.vvz(size);

			return true;
		}
		catch (Exception ex)
		{
			// Only a disposed buffer is treated as a soft failure. Any other exception is rethrown
			// unchanged.
			bool isDisposed = ex is ObjectDisposedException;

			if (isDisposed)
			{
				return false;
			}

			throw;
		}
	}

	/// <summary>
	/// Calculates the capacity allocated by the buffers of this pool and its children.
	/// </summary>
	/// <returns>Consumed capacity, bytes.</returns>
	private long GetOwnMemoryUsage()
	{
		long consumedBytes = 0;

		foreach (var buffer in ownBuffers.Values)
		{
			consumedBytes += buffer?.__n67779881c6f667cf409a621f() ?? 0;
		}

		foreach (var host in children.Values)
		{
			consumedBytes += host?.GetOwnMemoryUsage() ?? 0;
		}

		return consumedBytes;
	}

	/// <summary>
	/// Disposes and clears all pool buffers.
	/// </summary>
	private void ReleaseBuffers()
	{
		lock (this.GetSyncRoot())
		{
			var ownCache = this.ownBuffers;

			if (ownCache != null)
			{
				foreach (var kvp in ownCache)
				{
					kvp.Value?.Dispose();
				}

				ownCache.Clear();
			}

			var tagged = this.taggedBuffers;

			if (tagged != null)
			{
				foreach (var kvp in tagged)
				{
					kvp.Value?.Dispose();
				}

				tagged.Clear();
			}
		}
	}

	/// <summary>
	/// Applies a new limit to the pool buffers.
	/// </summary>
	/// <param name="hint">New limit, megabytes.</param>
	private void OnLimitChanged(int hint)
	{
		if (IsDisposedInternal())
		{
			return;
		}

		lock (this.GetSyncRoot())
		{
			BufferSizeInfo stats = GetBufferSizeInfo();

			// With a zero block size there is nothing to divide by, so the pool keeps its buffers
			// as they are.
			if (stats.BlockSize == 0)
			{
				return;
			}

			// The pool's effective limit is combined with the notified one, and a non-positive value
			// on either side means no limit from that side.
			double limitBytes = MegabytesToBytes(CombineLimits(GetEffectiveBufferSize(), hint));

			// Number of whole blocks that fit in the limit, rounded to nearest; 10 MB over 4 MB
			// blocks gives 10485760 / 4194304 + 0.5 = 3.
			long blockCount = (long)(limitBytes / stats.BlockSize + 0.5);
			double ratio = limitBytes / stats.BlockRatio;

			this.ApplyBufferLimits(ratio, blockCount);
		}
	}

	/// <summary>
	/// Notifies subscribers of this pool and its children.
	/// </summary>
	private void NotifySizeChanged()
	{
		if (IsDisposedInternal())
		{
			return;
		}

		// The handler is copied first so that a concurrent unsubscribe cannot make it null between
		// the check and the call.
		var handler = this.SizeChanged;

		lock (this.GetSyncRoot())
		{
			handler?.Invoke(this, new SizeChangedEventArgs(this.GetEffectiveBufferSize()));
		}

		// Children are notified outside this pool's lock, depth-first, after the pool's own
		// subscribers.
		foreach (var kvp in this.children)
		{
			var child = kvp.Value;

			if (child == null)
			{
				continue;
			}

			child.NotifySizeChanged();
		}
	}

	/// <summary>
	/// Removes a weak handler whose target was collected.
	/// </summary>
	/// <param name="weakHandler">The weak handler.</param>
	private void OnHandlerCollected(WeakEventHandler<SizeChangedEventArgs> weakHandler)
	{
		SizeChanged -= new EventHandler<SizeChangedEventArgs>(weakHandler.awcb);
	}

	/// <summary>
	/// Registers the pool after deserialization.
	/// </summary>
	/// <param name="context">Context info.</param>
	[OnDeserialized]
	private void OnDeserialized(StreamingContext context)
	{
		registeredCaches[this.id] = this;
	}

	private delegate RawBuffer<T0> BufferFactory<T0>();

	private struct BufferSizeInfo
	{
		public int BlockSize;
		public long BlockRatio;
	}
}
