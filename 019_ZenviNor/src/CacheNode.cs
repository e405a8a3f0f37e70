/*
 * Keeps a tree of cache nodes under Root, each with an optional limit in megabytes, and divides
 * the resulting byte budget among the tracked entries of the whole tree. Entries are registered
 * either by Guid (held weakly) or against a caller's object, and children are held weakly by Guid,
 * so ones the caller drops can be collected and later purged. Registrations, evictions and limit
 * changes lock Root and then run Root.Balance. Balance solves for a per-node byte cap and pushes
 * it into entry positions through Distribute and SetPositions. Callers read their share through
 * GetOrAddSize, ClampLength or FitRectangle, and size listeners, held through weak wrappers, are
 * notified down the tree when a limit changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.Sources;

/// <summary>
///     Represents an in-memory object cache.
/// </summary>
internal sealed class CacheNode : DisposableObject
{
    #region Static

    /// <summary>
    /// Top of the tree, built with a null parent. Its monitor is the one lock that guards every
    /// node's maps, and its ReleaseUnmanagedResources returns before detaching or clearing
    /// anything.
    /// </summary>
    public static readonly CacheNode Root = new CacheNode(null);

    #endregion

    #region Fields

    /// <summary>
    /// Null only for Root; GetEffectiveLimit and disposal reach the parent through it.
    /// </summary>
    private readonly CacheNode _memoryCacheParent;
    /// <summary>
    /// Children keyed by their _uuid and held weakly, so a child the caller drops can be collected;
    /// PurgeDeadReferences clears the dead slots.
    /// </summary>
    private readonly WeakValueDictionary<Guid, CacheNode> _memoryCaches;

    private readonly Guid _uuid;
    /// <summary>
    /// Entries added through CreateNewTyped, held weakly by their Id; only these are counted by
    /// ComputeEntryUsage.
    /// </summary>
    private readonly WeakValueDictionary<Guid, TrackedResource> _cacheEntriesByGuid;
    /// <summary>
    /// Entries tied to a caller-supplied object by GetOrAddSize, looked up by that object and
    /// removed by Evict.
    /// </summary>
    private readonly IDictionary<Object, TrackedResource> _cacheEntriesByObject;

    /// <summary>
    /// Interlocked.Exchange flips this from 0 to 1 so a node detaches from its parent only once.
    /// </summary>
    private int _isDisposed;
    /// <summary>
    /// Holds the node's own limit in megabytes; zero or below means no limit of its own.
    /// </summary>
    private int _isMemoryLimitEnabled;
    /// <summary>
    /// Created lazily by the stream-backed CreateNewTyped overloads and shared by every list they
    /// return; disposed with the node.
    /// </summary>
    private StreamContainer _streamContainer;
    /// <summary>
    /// Multicast of WeakEventHandler Dispatch delegates, updated with compare-and-swap rather than
    /// a lock.
    /// </summary>
    private EventHandler<CountChangedEventArgs> _memoryUsageChangeEvent;

    #endregion

    #region Init

    private CacheNode(CacheNode cache)
    {
        _uuid = Guid.NewGuid();

        _memoryCacheParent = cache;
        _memoryCaches = new WeakValueDictionary<Guid, CacheNode>();

        _isDisposed = 0;

        _cacheEntriesByGuid = new WeakValueDictionary<Guid, TrackedResource>();
        _cacheEntriesByObject = new SyncDictionary<Object, TrackedResource>();
    }

    #endregion

    #region Destroy

    public static void ReleaseItem(TrackedResource entry)
    {
        // ReSharper disable once UseNullPropagation
        if (entry != null)
        {
            entry.Dispose();
        }
    }

    /// <summary>
    /// Looks for the Guid in this node's weak entries, then in the object-keyed entries, then depth
    /// first through the children, stopping at the first match.
    /// </summary>
    public Boolean RemoveItem(Guid uuid)
    {
        lock (Root)
        {
            if (_cacheEntriesByGuid.Remove(uuid))
            {
                Root.Balance();

                return true;
            }

            #region Check in attached entities

            Object key = null;
            foreach (var pair in _cacheEntriesByObject)
            {
                if (pair.Value.GetId() == uuid)
                {
                    key = pair.Key;
                    break;
                }
            }

            if (key != null)
            {
                var hasBeenRemoved = _cacheEntriesByObject.Remove(key);

                return hasBeenRemoved;
            }

            #endregion

            // Traverse tree.
            foreach (var memoryCache in _memoryCaches.Values)
            {
                // Each child searches its own subtree the same way, so a hit at any depth returns
                // true here.
                if (memoryCache.RemoveItem(uuid))
                {
                    Root.Balance();

                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region Get

    /// <summary>
    /// Halves size until size times the element byte size fits the entry's byte share. Example:
    /// share 1000, 4-byte elements, size 1000 gives 4000, then 500 (2000), then 250 (1000), so 250
    /// is returned.
    /// </summary>
    public long ClampLength<T>(long size, Object o)
    {
        var entrySize = GetOrAddSize(o);

        // 0 means no effective limit applies, so the request comes back unchanged.
        if (entrySize == 0)
        {
            return size;
        }

        var itemSize = ElementSizeCache<T>.ElementSize;

        while (size * itemSize > entrySize)
        {
            if (size > 1)
            {
                size /= 2;
            }
            else
            {
                // Even one element does not fit, so the object's entry is dropped and the tree
                // rebalanced before 0 is reported.
                Evict(o);

                return 0;
            }
        }

        return size;
    }

    public Rectangle FitRectangle<T>(Rectangle rectangle, Object o)
    {
        return FitRectangle(ElementSizeCache<T>.ElementSize, rectangle, o);
    }

    /// <summary>
    /// Halves height down to 1 before touching width. Example: 100×100, 4-byte items and a share of
    /// 10000 gives 40000, then height 50 (20000), then 25 (10000), so the result is 100×25 at the
    /// same Left and Top.
    /// </summary>
    public Rectangle FitRectangle(Int32 itemSize, Rectangle rectangle, Object o)
    {
        var entrySize = GetOrAddSize(o);

        if (entrySize == 0)
        {
            return rectangle;
        }

        var width = rectangle.Width;
        var height = rectangle.Height;

        // Cast to Int64 so the product of width, height and item size is not computed in 32 bits.
        while ((Int64)width * height * itemSize > entrySize)
        {
            if (height > 1)
            {
                height /= 2;
            }
            else if (width > 1)
            {
                width /= 2;
            }
            else
            {
                // Even a 1×1 area exceeds the share, so the entry is evicted and an empty
                // rectangle returned.
                Evict(o);

                return Rectangle.Empty;
            }
        }

        return new Rectangle(rectangle.Left, rectangle.Top, width, height);
    }

    /// <summary>
    /// Returns the byte share Balance gave the object's entry, first registering an EmptyExtent if
    /// the object is unseen.
    /// </summary>
    public Int64 GetOrAddSize(Object o)
    {
        if (o == null)
            throw new ArgumentNullException("object");

        var bytesCount = GetEffectiveLimit();

        // Without a positive effective limit nothing is tracked, and ClampLength and FitRectangle
        // read the 0 as unconstrained.
        if (bytesCount <= 0)
        {
            return 0;
        }

        TrackedResource callback;

        lock (Root)
        {
            if (_cacheEntriesByObject.TryGetValue(o, out callback))
            {
                return callback.GetPosition();
            }

            var uuid = Guid.NewGuid();
            callback = new EmptyExtent(uuid, this);

            _cacheEntriesByObject.Add(o, callback);

            try
            {
                // The new entry's position is only set by this rebalance, so it must run before
                // GetPosition is read.
                Root.Balance();

                return callback.GetPosition();
            }
            catch (OutOfMemoryException)
            {
                // Balance failed with OutOfMemoryException, so the new entry is disposed before
                // the exception continues.
                callback.Dispose();

                throw;
            }
        }
    }

    #endregion

    #region Check

    /// <summary>
    /// Returns false when the object has no entry; otherwise removes it and rebalances so the freed
    /// share goes to the rest.
    /// </summary>
    public Boolean Evict(Object o)
    {
        if (o == null)
            throw new ArgumentNullException("object");

        lock (Root)
        {
            if (!_cacheEntriesByObject.ContainsKey(o))
            {
                return false;
            }

            _cacheEntriesByObject.Remove(o);

            lock (Root)
            {
                Root.Balance();
            }

            return true;
        }
    }

    #endregion

    #region Create

    /// <exception cref="OutOfMemoryException">Whe there is no enough memory.</exception>
    private PixelBuffer8<T> CreateNewTyped<T>(EntryCreator<T> creator)
    {
        // The creator runs under the Root lock; its result is registered by Id and the tree
        // rebalanced before it is returned.
        lock (Root)
        {
            var callback = creator();

            _cacheEntriesByGuid.Add(callback.GetId(), callback);

            try
            {
                Root.Balance();

                return callback;
            }
            catch (OutOfMemoryException)
            {
                callback.Dispose();

                throw;
            }
        }
    }

    private IList<T> CreateNewTyped<T>(Int64 stride, T fill)
    {
        VerifyNotDisposed();

        // The backing file is opened once per node under a random file name and is reused by later
        // calls.
        if (_streamContainer == null)
        {
            var source = new FileCreateSource(Path.GetRandomFileName(), true);

            _streamContainer = source.GetStreamContainer();
        }

        var stream = _streamContainer.Stream;

        // Each new list starts at the current end of the shared stream, so lists are laid out one
        // after another.
        var position = stream.Length;
        stream.Position = position;

        return new StreamBackedList<T>(stride, fill, stream, position);
    }

    private IList<T> CreateNewTyped<T>(IList<T> buffer, Int32 itemSize, Int64 stride)
    {
        VerifyNotDisposed();

        if (_streamContainer == null)
        {
            var source = new FileCreateSource(Path.GetRandomFileName(), true);

            _streamContainer = source.GetStreamContainer();
        }

        var stream = _streamContainer.Stream;

        var position = stream.Length;
        stream.Position = position;

        return new StreamBackedList<T>(buffer, itemSize, stride, stream, position);
    }

    #endregion

    #region Event Handlers

    public void AddSizeChangedHandler(EventHandler<CountChangedEventArgs> handler)
    {
        // The handler is wrapped weakly; when its target is collected the wrapper calls
        // OnHandlerCollected, which takes it off the event.
        AddMemoryUsageChangeHandlerImpl(new EventHandler<CountChangedEventArgs>(new WeakEventHandler<CountChangedEventArgs>(handler, new Action<WeakEventHandler<CountChangedEventArgs>>(OnHandlerCollected)).Dispatch));
    }

    public void RemoveSizeChangedHandler(EventHandler<CountChangedEventArgs> handler)
    {
        if (handler == null)
            return;

        var handlers = _memoryUsageChangeEvent;

        if (handlers == null)
        {
            return;
        }

        // Only AddSizeChangedHandler adds delegates here, so each target is a wrapper; only the
        // first wrapper that matches the handler is removed.
        foreach (var invocation in handlers.GetInvocationList())
        {
            var eventHandlerWrapper = (WeakEventHandler<CountChangedEventArgs>)invocation.Target;

            if (!eventHandlerWrapper.Matches(handler))
            {
                continue;
            }

            // A new delegate over the same wrapper's Dispatch compares equal to the stored one, so
            // Delegate.Remove finds it.
            RemoveMemoryUsageChangeHandlerImpl(new EventHandler<CountChangedEventArgs>(eventHandlerWrapper.Dispatch));

            return;
        }
    }

    private void AddMemoryUsageChangeHandlerImpl(EventHandler<CountChangedEventArgs> handler)
    {
        EventHandler<CountChangedEventArgs> evtHandlers = _memoryUsageChangeEvent, wasHandler;
        do
        {
            // If another thread replaced the field after it was read, CompareExchange returns that
            // newer value, the references differ, and the combine is retried on it.
            wasHandler = evtHandlers;
            var newHandler = (EventHandler<CountChangedEventArgs>)Delegate.Combine(wasHandler, handler);
            evtHandlers = Interlocked.CompareExchange(ref _memoryUsageChangeEvent, newHandler, wasHandler);
        } while (!ReferenceEquals(evtHandlers, wasHandler));
    }

    private void RemoveMemoryUsageChangeHandlerImpl(EventHandler<CountChangedEventArgs> handler)
    {
        EventHandler<CountChangedEventArgs> evtHandlers = _memoryUsageChangeEvent, wasHandler;
        do
        {
            wasHandler = evtHandlers;
            var newHandler = (EventHandler<CountChangedEventArgs>)Delegate.Remove(wasHandler, handler);
            evtHandlers = Interlocked.CompareExchange(ref _memoryUsageChangeEvent, newHandler, wasHandler);
        } while (!ReferenceEquals(evtHandlers, wasHandler));
    }

    private void OnHandlerCollected(WeakEventHandler<CountChangedEventArgs> wrapper)
    {
        RemoveMemoryUsageChangeHandlerImpl(new EventHandler<CountChangedEventArgs>(wrapper.Dispatch));
    }

    private void NotifyMemoryUsageChangeListeners()
    {
        // The field is read once so a concurrent change cannot null it between the check and the
        // call.
        var handlers = _memoryUsageChangeEvent;

        if (handlers != null)
        {
            handlers(this, new CountChangedEventArgs(GetEffectiveLimit()));
        }

        // Children are notified too, since their effective limit depends on this node's.
        foreach (var memoryCache in _memoryCaches.Values)
        {
            memoryCache.NotifyMemoryUsageChangeListeners();
        }
    }

    #endregion

    #region Control

    /// <remarks>
    /// Isn't thread-safe.
    /// </remarks>
    public Int32 GetLimit()
    {
        // This is the node's own megabyte limit, not the effective one from GetEffectiveLimit.
        var result = _isMemoryLimitEnabled;

        return result;
    }

    public void SetLimit(Int32 value)
    {
        lock (Root)
        {
            if (value == _isMemoryLimitEnabled)
                return;

            // A change between two non-positive values, such as 0 to -1, still means no limit and
            // needs no rebalance.
            if (value <= 0 && _isMemoryLimitEnabled <= 0)
            {
                return;
            }

            _isMemoryLimitEnabled = value;

            // The whole tree is rebalanced from Root; then this node and its descendants are told
            // the new effective limit.
            Root.Balance();

            NotifyMemoryUsageChangeListeners();
        }
    }

    #endregion

    #region Util

    public Boolean HasItems()
    {
        // True only when the effective limit is positive; the entry count is not consulted.
        return GetEffectiveLimit() > 0;
    }

    public List<CacheNode> GetChildren()
    {
        lock (Root)
        {
            // A copy, so callers can iterate it without holding the lock.
            return new List<CacheNode>(_memoryCaches.Values);
        }
    }

    public Int32 GetItemCount()
    {
        lock (Root)
        {
            return _cacheEntriesByGuid.Count + _cacheEntriesByObject.Count;
        }
    }

    #endregion

    #region GetUsedMemory

    /// <summary>
    /// Bytes
    /// </summary>
    public static Int64 MegabytesToBytes(Int32 value)
    {
        // The long literals make the product 64-bit: 65536 gives 68,719,476,736 bytes instead of
        // overflowing Int32.
        var result = value * 1024L * 1024L;

        return result;
    }

    public static Int32 MinPositive(Int32 a, Int32 b)
    {
        // A non-positive value means no limit, so the other value wins, and two non-positive
        // values give 0. Examples: (0, 50) gives 50, (100, 50) gives 50, and (-1, -5) gives 0.
        if (a <= 0)
        {
            return Math.Max(b, 0);
        }

        if (b <= 0)
        {
            return a;
        }

        return Math.Min(a, b);
    }

    public static Int64 MinPositive(Int64 a, Int64 b)
    {
        if (a <= 0)
        {
            // No self-limit.
            return Math.Max(b, 0);
        }

        if (b <= 0)
        {
            return a;
        }

        return Math.Min(a, b);
    }

    public CacheNode CreateChild()
    {
        CacheNode result;

        lock (Root)
        {
            // The child is held only weakly by this node, so the caller must keep a reference for
            // it to stay in the tree.
            result = new CacheNode(this);

            _memoryCaches.Add(result._uuid, result);
        }

        return result;
    }

    /// <summary>
    /// Walks up to Root, combining limits with MinPositive. Examples: parent 100 with own 0 gives
    /// 100, parent 100 with own 50 gives 50, and parent 0 with own 50 gives 50.
    /// </summary>
    public Int32 GetEffectiveLimit()
    {
        Int32 result;

        if (_memoryCacheParent == null)
        {
            result = GetLimit();
        }
        else
        {
            result = MinPositive(_memoryCacheParent.GetEffectiveLimit(), GetLimit());
        }

        return result;
    }

    public override String ToString()
    {
        var result = string.Format("Size: {0}, Items: {1}", GetEffectiveLimit(), GetItemCount());

        foreach (var memoryCache in _memoryCaches.Values)
        {
            result += Environment.NewLine + "  " + memoryCache.ToString();
        }

        return result;
    }

    #endregion

    #region Collect

    public void CollectGarbage()
    {
        // Skipped when no limit is in effect; otherwise a full generation-2 collection reclaims
        // unreachable targets of the weak maps so a later Balance can purge them.
        if (GetEffectiveLimit() <= 0)
        {
            return;
        }

        GC.Collect(2, GCCollectionMode.Default);
    }

    #endregion

    #region Balance

    /// <summary>
    /// Gives the bytes the subtree would claim if each node with items took the smaller of its
    /// megabyte limit and cap; each child's limit is narrowed by its own through MinPositive.
    /// </summary>
    private double ComputeUsage(double cap, int limitInMegabytes)
    {
        var usage = 0d;

        if (GetItemCount() > 0)
        {
            usage = Math.Min((double)MegabytesToBytes(limitInMegabytes), cap);
        }

        foreach (var memoryCache in _memoryCaches.Values)
        {
            usage += memoryCache.ComputeUsage(cap, MinPositive(limitInMegabytes, memoryCache.GetLimit()));
        }

        return usage;
    }

    /// <summary>
    /// Sums each weak entry's maximum size capped at cap, and charges the whole cap for an entry
    /// whose maximum is negative.
    /// </summary>
    private double ComputeEntryUsage(double cap)
    {
        var usage = 0d;

        foreach (var entry in _cacheEntriesByGuid.Values)
        {
            var size = entry.GetMaxPosition();

            if (size < 0)
            {
                usage += cap;
                continue;
            }

            usage += Math.Min((double)size, cap);
        }

        return usage;
    }

    private double EvaluateUsage(double cap)
    {
        return ComputeEntryUsage(cap);
    }

    private void Distribute(long limit)
    {
        // The byte limit is narrowed by this node's own megabyte limit, and the children receive
        // the narrowed value.
        limit = MinPositive(limit, MegabytesToBytes(GetLimit()));

        if (GetItemCount() > 0)
        {
            // Only a node with items solves for a cap; an empty node just passes the limit on.
            var threshold = (long)FindThreshold(limit);

            SetPositions(threshold);
        }

        foreach (var memoryCache in _memoryCaches.Values)
        {
            memoryCache.Distribute(limit);
        }
    }

    private double FindThreshold(long limit)
    {
        // Example: limit 1000 with two weak entries whose maximum sizes are 300 and 900 gives
        // usage of 300 + cap, which reaches 1000 at cap 700, so every entry gets position 700.
        var threshold = BrentSolver.Solve(new BrentSolver.RealFunction(EvaluateUsage), 10d, (double)limit, (double)limit, 10d);

        // When no solution is found, the full limit is tried as the cap, and an exception is
        // raised if the entries still need more than the limit.
        if (double.IsNaN(threshold))
        {
            threshold = limit;

            if (ComputeEntryUsage(threshold) > limit)
            {
                throw new Exception(string.Format(ResourceStrings2.GetString(-923743031), limit, this));
            }
        }

        return threshold;
    }

    private void Balance()
    {
        Balance(0);
    }

    private void Balance(int parentLimit)
    {
        // Root is balanced with parent limit 0, so its own limit decides the budget.
        var budget = MinPositive(GetLimit(), parentLimit);

        // With no budget, every entry's position is reset to 0. Children are still
        // balanced, because they may have their own limits.
        if (budget <= 0)
        {
            SetPositions(0L);

            foreach (var memoryCache in _memoryCaches.Values)
            {
                memoryCache.Balance(budget);
            }

            return;
        }

        var limit = MegabytesToBytes(budget);

        // Solves for a per-node cap between 10 and MegabytesToBytes(65536) that fits ComputeUsage
        // to the limit. Example: a 100 MB budget (104,857,600 bytes), with items in Root and one
        // unlimited child, gives 2 × min(104,857,600, cap), which equals the limit at cap
        // 52,428,800.
        var threshold = BrentSolver.Solve(new BrentSolver.RealFunction(value => ComputeUsage(value, budget)), 10d, (double)MegabytesToBytes(65536), (double)limit, 10d);

        if (double.IsNaN(threshold))
        {
            // When no solution is found, the upper bracket is used as the cap, and the balance
            // fails if usage there still exceeds the limit.
            threshold = MegabytesToBytes(65536);

            if (ComputeUsage(threshold, budget) > limit)
            {
                throw new Exception(string.Format(ResourceStrings2.GetString(-923743107), budget, this));
            }
        }

        // The cap becomes the byte limit that each node narrows and shares among its own entries.
        Distribute((long)threshold);

        // After balancing, dead weak slots are dropped from this node's entry and child maps.
        PurgeDeadReferences();
    }

    private void SetPositions(long position)
    {
        foreach (var entry in _cacheEntriesByGuid.Values)
        {
            entry.SetPosition(position);
        }

        // Object-keyed entries get the same position as the Guid-keyed ones.
        foreach (var entry in _cacheEntriesByObject.Values)
        {
            entry.SetPosition(position);
        }
    }

    private void PurgeDeadReferences()
    {
        _cacheEntriesByGuid.PurgeDeadEntries();

        _memoryCaches.PurgeDeadEntries();
    }

    #endregion

    #region Dispose

    protected override void ReleaseManagedResources()
    {
        if (_streamContainer != null)
        {
            _streamContainer.Dispose();
        }

        foreach (var memoryCache in _memoryCaches.Values)
        {
            memoryCache.Dispose();
        }

        foreach (var entry in _cacheEntriesByGuid.Values)
        {
            entry.Dispose();
        }

        base.ReleaseManagedResources();
    }

    protected override void ReleaseUnmanagedResources()
    {
        base.ReleaseUnmanagedResources();

        // Root stays attached and keeps its entries.
        if (Equals(_uuid, Root._uuid))
        {
            return;
        }

        // Only the first call gets past this point; later calls return.
        if (Interlocked.Exchange(ref _isDisposed, 1) != 0)
        {
            return;
        }

        // The parent removes this node from its children and rebalances the tree before this
        // node's own entries are cleared.
        _memoryCacheParent.DisposeEntry(this);

        DisposeSelf();
    }

    /// <summary>
    /// Returns NaN unless func is within tolerance at end. Each round then halves the step and
    /// moves start up to the probe whenever the probe lies outside tolerance, and returns once such
    /// a probe is taken with a step no larger than tolerance.
    /// </summary>
    private static Double BinarySearch(BrentSolver.RealFunction func, Double start, Double end, Double tolerance)
    {
        if (Math.Abs(func(start)) <= tolerance)
        {
            return start;
        }

        var step = end - start;
        var value = func(start + step);

        if (Math.Abs(value) > tolerance)
        {
            return Double.NaN;
        }

        var current = start + step;

        while (true)
        {
            step /= 2d;

            if (Math.Abs(value) > tolerance)
            {
                start = current;

                if (Math.Abs(start + step - current) <= tolerance)
                {
                    return current;
                }
            }

            current = start + step;
            value = func(current);
        }
    }

    private void DisposeEntry(CacheNode cache)
    {
        lock (Root)
        {
            _memoryCaches.Remove(cache._uuid);

            Root.Balance();
        }
    }

    private void DisposeSelf()
    {
        lock (Root)
        {
            // Iterates a copy because each entry is removed from the map inside the loop.
            foreach (var entry in new List<TrackedResource>(_cacheEntriesByGuid.Values))
            {
                if (entry == null)
                {
                    continue;
                }

                _cacheEntriesByGuid.Remove(entry.GetId());

                entry.Dispose();
            }

            _cacheEntriesByGuid.Clear();

            // Children clear their own entries and subtrees through DisposeSelf before this map is
            // emptied.
            foreach (var entry in new List<CacheNode>(_memoryCaches.Values))
            {
                if (entry != null)
                {
                    entry.DisposeSelf();
                }
            }

            _memoryCaches.Clear();
        }
    }

    #endregion

    /// <summary>
    /// Factory that CreateNewTyped runs while the Root lock is held.
    /// </summary>
    private delegate PixelBuffer8<T> EntryCreator<T>();
}
