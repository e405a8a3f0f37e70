/*
 * Keeps a tree of memory budgets for buffers. Budgets without a parent are held weakly in a static
 * registry, and child budgets are held in their parent's child map. Each budget tracks buffers it
 * creates (weakly, by instance id) and buffers registered against caller-supplied keys (strongly).
 * A budget's effective limit in megabytes is the smallest positive value among its parent's
 * effective limit, the global limit and its own hint. Adding buffers or changing limits runs a
 * static cleanup over every live root under a lock on the registry. Limit changes also raise a
 * change event, whose handlers are added and removed without locks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptOut)]
internal sealed partial class BufferPool2 : DisposableObject, ILongValue
{
    /// <summary>
    /// Global limit in megabytes, where 0 means no global cap; SetGlobalBufferLimit clamps negative
    /// input to 0 before storing it.
    /// </summary>
    private static int s_memoryLimit;
    /// <summary>
    /// Roots of the budget tree, keyed by _identifier and held weakly. Also serves as the lock for
    /// global cleanup and limit changes. A budget is removed from here once it gets a parent.
    /// </summary>
    private static readonly WeakValueDictionary<Guid, BufferPool2> s_budgets = new WeakValueDictionary<Guid, BufferPool2>();
    /// <summary>
    /// Buffers registered through GetObjectBufferSize, keyed by the caller's object and held
    /// strongly until removed or disposed.
    /// </summary>
    private readonly IDictionary<object, DiskBackedBuffer> _registeredBuffers = SynchronizedDictionary<Object, DiskBackedBuffer>.CreateConcurrentDictionary();
    /// <summary>
    /// Child budgets by identifier; this map also serves as the instance lock through
    /// Synchronization.
    /// </summary>
    private readonly IDictionary<Guid, BufferPool2> _children = SynchronizedDictionary<Guid, BufferPool2>.CreateConcurrentDictionary();
    /// <summary>
    /// Key of this budget both in s_budgets and in the parent's _children.
    /// </summary>
    private readonly Guid _identifier = Guid.NewGuid();
    private BufferPool2 m_parent;
    [JsonProperty]
    private WeakValueDictionary<Guid, DiskBackedBuffer> ownBuffers;
    /// <summary>
    /// 0 while alive and 1 once released; ReleaseUnmanagedResources flips it with
    /// Interlocked.Exchange so the release work runs once.
    /// </summary>
    private int m_disposed;
    [JsonProperty]
    private int bufferSizeHint;
    private TypedWeakReference<Image> m_boundImage;
    /// <summary>
    /// Multicast change event, replaced as a whole by the compare-exchange loops in
    /// AttachRunningStatus and DetachRunningStatus.
    /// </summary>
    private EventHandler<ValueEventArgs> m_runningStatusChanged;

    private delegate BufferedList<T0> BufferFactory<T0>();

    /// <summary>
    /// CleanupInternal divides by both fields, and returns early when UnitSize is 0.
    /// </summary>
    private struct MemoryPressure
    {
        public int UnitSize;

        public long Scale;
    }

    /// <summary>
    /// Registers itself as a root only when there is no parent; with a parent, SetParentBudget
    /// links it into the parent's _children instead.
    /// </summary>
    private BufferPool2(BufferPool2 parent)
    {
        ownBuffers = new WeakValueDictionary<Guid, DiskBackedBuffer>();

        SetParentBudget(parent);

        if (parent == null)
        {
            s_budgets[_identifier] = this;
        }
    }

    /// <summary>
    /// Leaves fields to the JSON serializer; OnDeserialized then registers the instance as a root.
    /// </summary>
    [JsonConstructor]
    private BufferPool2() //To support deserialization.
    {
    }

    public static void DisposeIfNotNull(IDisposable io)
    {
        io?.Dispose();
    }

    /// <summary>
    /// Sizes up to limit get a plain managed array; e.g. bufferSize 1000 with limit 4096 yields a
    /// byte[1000], while 5000 goes to the truncated implementation.
    /// </summary>
    public IList<byte> AllocateBytes(long bufferSize, long limit, bool useAllocator, byte initialValue, BufferStorage aggressiveMode)
    {
        if (bufferSize <= limit)
        {
            return new byte[bufferSize];
        }

        return CreateByteBufferTruncatedImp(bufferSize, useAllocator, initialValue, aggressiveMode);
    }

    public IList<int> AllocateInts(long bufferSize, long limit, bool useAllocator, int initialValue, BufferStorage aggressiveMode)
    {
        if (bufferSize <= limit)
        {
            return new int[bufferSize];
        }

        return CreateInt32BufferTruncatedImp(bufferSize, useAllocator, initialValue, aggressiveMode);
    }

    public IList<float> AllocateFloats(long bufferSize, long limit, bool useAllocator, float initialValue, BufferStorage aggressiveMode)
    {
        if (bufferSize <= limit)
        {
            return new float[bufferSize];
        }

        return CreateSingleBufferTruncatedImp(bufferSize, useAllocator, initialValue, aggressiveMode);
    }

    /// <summary>
    /// Searches in order: own buffers by key, then registered buffers by instance id (first match
    /// wins), then each child recursively. Any stops at the first child that removes it.
    /// </summary>
    public bool TryRemoveBuffer(Guid identifier)
    {
        if (ownBuffers?.Remove(identifier) == true)
        {
            return true;
        }

        object keyFound = null;

        if (_registeredBuffers != null)
        {
            foreach (KeyValuePair<Object, DiskBackedBuffer> kvp in _registeredBuffers)
            {
                if (kvp.Value.GetInstanceId() != identifier)
                {
                    continue;
                }

                keyFound = kvp.Key;
                break;
            }

            if (keyFound != null)
            {
                return _registeredBuffers.Remove(keyFound);
            }
        }

        return _children?.Any(k => k.Value?.TryRemoveBuffer(identifier) == true) == true;
    }

    /// <summary>
    /// Builds a rectangle anchored at (0,0) spanning width by height.
    /// </summary>
    public BufferedList<int> CreateBuffer(int[] argb32PixelSource, int width, int height)
    {
        int left = 0;
        int top = 0;
        int pixelCount = width;
        int columnCount = height;
        Rectangle pixelRectangle = new Rectangle(left, top, pixelCount, columnCount);
        return CreateBuffer(argb32PixelSource, pixelRectangle);
    }

    /// <summary>
    /// The new buffer is tracked in ownBuffers under its instance id, so it counts toward
    /// GetTreeAllocatedMemory.
    /// </summary>
    public BufferedList<int> CreateBuffer(int[] argb32PixelSource, Rectangle boundRectangle)
    {
        BufferedList<int> pixelMap = new BufferedList<int>(argb32PixelSource, this, boundRectangle);
        this.ownBuffers.Add(pixelMap.GetInstanceId(), pixelMap);
        return pixelMap;
    }

    /// <summary>
    /// memoryLimit is in bytes. Example: 1000x1000 at 4 bytes per pixel needs 4,000,000 bytes. With
    /// a limit of 2,000,000 the excess rate is 0.5, so the height becomes ceil(2,000,000 / 4000) =
    /// 500. With 3,800,000 the rate is 0.05, so the rectangle is returned unchanged. The rectangle
    /// is also returned unchanged when the budget has no effective limit.
    /// </summary>
    public Rectangle ClampRectangle(int bytesPerPixel, Rectangle rectangle, int memoryLimit)
    {
        long requiredMemory = (long)rectangle.Width * rectangle.Height * bytesPerPixel;
        double excessRate = (double)Math.Abs(requiredMemory - memoryLimit) / requiredMemory;

        // Memory value below 0.1 rate is acceptable so it will be left as it is and only
        // big differences will be spotted.
        if (GetEffectiveLimitBytes() == 0 || requiredMemory <= memoryLimit || excessRate < 0.1)
        {
            return rectangle;
        }

        int optimalRectangleHeight = (int)Math.Ceiling((double)memoryLimit / ((double)rectangle.Width * bytesPerPixel));
        return new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, optimalRectangleHeight);
    }

    /// <summary>
    /// Int64.MaxValue stands for unlimited; otherwise the result is the limit minus usage summed
    /// across all roots, floored at 0.
    /// </summary>
    public long GetAvailableMemory()
    {
        long curLimit = GetEffectiveLimitBytes();

        if (curLimit == 0)
        {
            return Int64.MaxValue;
        }

        return Math.Max(0, curLimit - GetValue());
    }

    /// <summary>
    /// Sums over every registered root's tree, so the value is process-wide rather than this
    /// budget's subtree.
    /// </summary>
    public long GetValue()
    {
        long size = 0L;

        foreach (BufferPool2 budget in s_budgets.Values)
        {
            size += budget?.GetTreeAllocatedMemory() ?? 0L;
        }

        return size;
    }

    /// <summary>
    /// Own buffers plus all descendants, recursing through _children; collected entries count as 0.
    /// </summary>
    private long GetTreeAllocatedMemory()
    {
        long size = 0L;

        foreach (DiskBackedBuffer buffer in ownBuffers.Values)
        {
            size += buffer != null ? buffer.GetValue() : 0L;
        }

        foreach (BufferPool2 childBudget in _children.Values)
        {
            size += childBudget?.GetTreeAllocatedMemory() ?? 0L;
        }

        return size;
    }

    /// <summary>
    /// Null and BufferPool2 keys are rejected. With no effective limit it returns 0 without
    /// registering anything. For an unknown key, the first call registers an EmptyRasterSource,
    /// runs a global Cleanup and then reports its size. If that throws OutOfMemoryException, the
    /// new allocation is disposed and the exception rethrown.
    /// </summary>
    public long GetObjectBufferSize(object key)
    {
        if ((key == null) || (key is BufferPool2))
        {
            throw new ArgumentException($"Invalid type {key?.GetType()} given as key: only reference types " +
                                        $"different from {typeof(BufferPool2)} are allowed", nameof(key));
        }

        if (GetEffectiveLimitMb() <= 0)
        {
            return 0;
        }

        if (!_registeredBuffers.TryGetValue(key, out DiskBackedBuffer allocation))
        {
            allocation = new EmptyRasterSource(this);
            _registeredBuffers.Add(key, allocation);
            try
            {
                Cleanup(0);
                return allocation.GetInMemoryBufferSize();
            }
            catch (OutOfMemoryException)
            {
                allocation.Dispose();
                throw;
            }
        }

        return allocation.GetInMemoryBufferSize();
    }

    /// <summary>
    /// Returns false for an unknown key; after a removal, cleanup is rerun over all live roots.
    /// </summary>
    public bool RemoveObjectBuffer(object key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(nameof(key));
        }
        if (!_registeredBuffers.ContainsKey(key))
        {
            return false;
        }

        _registeredBuffers.Remove(key);
        Cleanup(0);
        return true;
    }

    /// <summary>
    /// The buffer is added to ownBuffers before Cleanup runs, so it already belongs to this budget
    /// when limits are reapplied. On OutOfMemoryException it is disposed and the exception
    /// propagates.
    /// </summary>
    protected T AddBuffer<T>(ResultProvider<T> factory)
        where T : DiskBackedBuffer
    {
        T result = null;
        T buffer = factory.Invoke();
        ownBuffers.Add(buffer.GetInstanceId(), buffer);
        try
        {
            Cleanup(0);
            buffer.EnsureBuffered();
            result = buffer;
        }
        catch (OutOfMemoryException)
        {
            buffer.Dispose();
            throw;
        }

        return result;
    }

    /// <summary>
    /// The caller's handler is wrapped in a WeakEventHandler whose callback is
    /// RunningStatusChangeForwarder, which removes that wrapper from the event.
    /// </summary>
    public void AddMemoryChangedHandler(EventHandler<ValueEventArgs> runningStatusHandler)
    {
        AttachRunningStatus(
            new EventHandler<ValueEventArgs>(
                new WeakEventHandler<ValueEventArgs>(runningStatusHandler, RunningStatusChangeForwarder).Invoke));
    }

    /// <summary>
    /// Works on a snapshot of the invocation list and detaches only the first wrapper whose handler
    /// matches.
    /// </summary>
    public void RemoveMemoryChangedHandler(EventHandler<ValueEventArgs> runningStatusHandler)
    {
        EventHandler<ValueEventArgs> staticInvoker = this.m_runningStatusChanged;

        if (runningStatusHandler == null || staticInvoker == null)
        {
            return;
        }

        foreach (Delegate @delegate in staticInvoker.GetInvocationList())
        {
            var injectionHolder = (WeakEventHandler<ValueEventArgs>)@delegate.Target;
            if (!injectionHolder.IsSameHandler(runningStatusHandler))
            {
                continue;
            }

            DetachRunningStatus(injectionHolder.Invoke);

            break;
        }
    }

    /// <summary>
    /// Retries until the field still holds the value the combination was built from, so concurrent
    /// attaches are not lost.
    /// </summary>
    private void AttachRunningStatus(EventHandler<ValueEventArgs> handler)
    {
        EventHandler<ValueEventArgs> initialValue = this.m_runningStatusChanged;
        EventHandler<ValueEventArgs> eventHandler;
        do
        {
            eventHandler = initialValue;
            EventHandler<ValueEventArgs> combinedEvents = (EventHandler<ValueEventArgs>)Delegate.Combine(eventHandler, handler);
            initialValue = Interlocked.CompareExchange(ref this.m_runningStatusChanged, combinedEvents, eventHandler);

        }
        while (initialValue != eventHandler);
    }

    /// <summary>
    /// Same compare-exchange retry as AttachRunningStatus, using Delegate.Remove.
    /// </summary>
    private void DetachRunningStatus(EventHandler<ValueEventArgs> handler)
    {
        EventHandler<ValueEventArgs> initialValue = this.m_runningStatusChanged;
        EventHandler<ValueEventArgs> eventHandler;
        do
        {
            eventHandler = initialValue;
            EventHandler<ValueEventArgs> combinedEvents = (EventHandler<ValueEventArgs>)Delegate.Remove(eventHandler, handler);
            initialValue = Interlocked.CompareExchange(ref this.m_runningStatusChanged, combinedEvents, eventHandler);
        }
        while (initialValue != eventHandler);
    }

    public static int GetGlobalBufferLimit()
    {
        return s_memoryLimit;
    }

    /// <summary>
    /// Negative values become 0, and an unchanged value returns early without cleanup or
    /// notifications. Otherwise every live root is cleaned up against the new limit, and each root
    /// and its descendants are notified of their effective limit.
    /// </summary>
    public static void SetGlobalBufferLimit(int value)
    {
        lock (s_budgets)
        {
            value = Math.Max(0, value);
            if (value == s_memoryLimit)
            {
                return;
            }

            s_memoryLimit = value;
            Cleanup(value);
            EstimateCurrentLimit();
        }
    }

    public Image GetImage()
    {
        TypedWeakReference<Image> imageHolder = this.m_boundImage;
        return (imageHolder != null) ? imageHolder.Target : null;
    }

    /// <summary>
    /// The image can be bound once; a second call throws even if the first image has since been
    /// collected.
    /// </summary>
    public void SetImage(Image image)
    {
        if (this.m_boundImage != null)
        {
            throw new InvalidOperationException("Image is already bound");
        }

        if (image == null)
        {
            throw new ArgumentNullException(nameof(image));
        }

        this.m_boundImage = new TypedWeakReference<Image>(image);
    }

    public int GetBufferSizeHint()
    {
        return this.bufferSizeHint;
    }

    /// <summary>
    /// Same flow as SetGlobalBufferLimit, but cleanup uses each budget's own limit (argument 0),
    /// and only this budget and its descendants are notified.
    /// </summary>
    public void SetBufferSizeHint(int value)
    {
        lock (s_budgets)
        {
            value = Math.Max(0, value);
            if (value == this.bufferSizeHint)
            {
                return;
            }

            this.bufferSizeHint = value;
            Cleanup(0);
            EstimateCurrentLimitInternal();
        }
    }

    public bool HasBufferLimit()
    {
        return this.GetEffectiveLimitMb() > 0;
    }

    public ICollection<BufferPool2> GetChildren()
    {
        return this._children.Values;
    }

    public int GetBufferCount()
    {
        return this.ownBuffers.Count + this._registeredBuffers.Count;
    }

    /// <summary>
    /// The child map doubles as the per-instance lock object.
    /// </summary>
    private object Synchronization => this._children;

    /// <summary>
    /// A disposed parent is treated as absent, so the limit falls back to this budget's own hint.
    /// </summary>
    private BufferPool2 GetParentBudget()
    {
        BufferPool2 parent = m_parent;
        return ((parent != null) && (!parent.IsDisposed)) ? parent : null;
    }

    /// <summary>
    /// Detaches from the current live parent outside the lock, then links into the new parent and
    /// leaves the root registry. The hint is combined with the parent's: own 0 and parent 512 gives
    /// 512, while own 256 and parent 512 gives 256.
    /// </summary>
    private void SetParentBudget(BufferPool2 parent)
    {
        this.GetParentBudget()?._children.Remove(this._identifier);

        object syncRoot = this.Synchronization;
        lock (syncRoot)
        {
            if (parent != null)
            {
                parent._children.Add(this._identifier, this);
                s_budgets.Remove(this._identifier);
            }

            this.m_parent = parent;
            this.bufferSizeHint = CombineLimits(this.bufferSizeHint, parent != null ? parent.bufferSizeHint : 0);
        }
    }

    private bool IsDisposed => Interlocked.CompareExchange(ref this.m_disposed, 0, 0) == 1;

    public static BufferPool2 CreateRoot(int bufferSizeHint)
    {
        // Root item of the budget tree to construct.
        var rootBudget = new BufferPool2(parent: null);
        rootBudget.bufferSizeHint = Math.Max(0, bufferSizeHint);

        return rootBudget;
    }

    /// <summary>
    /// Multiplies as long to avoid int overflow; 3 gives 3,145,728.
    /// </summary>
    public static long MegabytesToBytes(int megabytes)
    {
        int mb = megabytes;
        long bytes = mb * 1024L * 1024L;

        return bytes;
    }

    public static int CombineLimits(int allocationSizeOne, int allocationSizeTwo) =>
        (int) CombineLimits((long) allocationSizeOne, (long) allocationSizeTwo);

    /// <summary>
    /// Non-positive means no limit, so the smaller positive value wins: (0,512) gives 512,
    /// (256,512) gives 256, and (-1,-5) gives 0.
    /// </summary>
    public static long CombineLimits(long allocationSizeOne, long allocationSizeTwo)
    {
        if (allocationSizeOne <= 0)
        {
            return Math.Max(allocationSizeTwo, 0L);
        }

        if (allocationSizeTwo <= 0)
        {
            return allocationSizeOne;
        }

        return Math.Min(allocationSizeOne, allocationSizeTwo);
    }

    /// <summary>
    /// The constructor has already combined the parent's hint into the child's; this assignment
    /// then overwrites it with the clamped requested hint.
    /// </summary>
    public BufferPool2 CreateChild(int bufferSizeHint)
    {
        var budget = new BufferPool2(this);
        budget.bufferSizeHint = Math.Max(0, bufferSizeHint);

        return budget;
    }

    /// <summary>
    /// Example: root hint 1024, global 512 gives a root limit of 512. A child with hint 256 under
    /// that root gets min(512, 512, 256) = 256. A child with hint 0 inherits 512.
    /// </summary>
    public int GetEffectiveLimitMb()
    {
        int limit = GetParentBudget()?.GetEffectiveLimitMb() ?? GetBufferSizeHint();
        if (GetGlobalBufferLimit() > 0)
        {
            limit = CombineLimits(limit, GetGlobalBufferLimit());
        }

        return CombineLimits(limit, GetBufferSizeHint());
    }

    public long GetEffectiveLimitBytes()
    {
        return GetEffectiveLimitMb() * 1024L * 1024L;
    }

    /// <summary>
    /// Forces a blocking gen-2 collection, but only when some limit applies.
    /// </summary>
    public void TriggerCollection()
    {
        if (this.GetEffectiveLimitMb() > 0)
        {
            GC.Collect(2, GCCollectionMode.Default);
        }
    }

    /// <summary>
    /// A disposed parent is reported with the same ArgumentNullException as a null one.
    /// </summary>
    public void AttachParent(BufferPool2 newParent)
    {
        if ((newParent == null) || newParent.IsDisposed)
        {
            throw new ArgumentNullException(nameof(newParent));
        }

        SetParentBudget(newParent);
    }

    /// <summary>
    /// Children are disposed and cleared under this budget's lock before the base release runs.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        object sync = Synchronization;
        lock (sync)
        {
            foreach (KeyValuePair<Guid, BufferPool2> budget in _children)
            {
                budget.Value?.Dispose();
            }
            _children.Clear();
            base.ReleaseManagedResources();
        }
    }

    /// <summary>
    /// Exchange returns the old flag, so only the first call unregisters the budget and disposes
    /// its buffers.
    /// </summary>
    protected override void ReleaseUnmanagedResources()
    {
        base.ReleaseUnmanagedResources();

        if (Interlocked.Exchange(ref m_disposed, 1) == 0)
        {
            s_budgets.Remove(_identifier);
            ReleaseAllocations();
        }
    }

    /// <summary>
    /// A memoryLimit of 0 leaves each budget on its own effective limit, because CombineLimits
    /// ignores non-positive values.
    /// </summary>
    private static void Cleanup(int memoryLimit)
    {
        memoryLimit = Math.Max(0, memoryLimit);
        lock (s_budgets)
        {
            foreach (BufferPool2 activeBudget in ActiveLeaves())
            {
                activeBudget.CleanupInternal(memoryLimit);
            }
        }
    }

    private static void EstimateCurrentLimit()
    {
        lock (s_budgets)
        {
            foreach (BufferPool2 activeBudget in ActiveLeaves())
            {
                activeBudget.EstimateCurrentLimitInternal();
            }
        }
    }

    /// <summary>
    /// Lazily yields live registered budgets, skipping collected or disposed ones. After a full
    /// enumeration with 16 or more dead entries, it asks the registry to count alive entries with
    /// purging enabled.
    /// </summary>
    private static IEnumerable<BufferPool2> ActiveLeaves()
    {
        int count = 0, activeCount = 0;
        foreach (KeyValuePair<Guid, BufferPool2> entry in s_budgets)
        {
            ++count;
            BufferPool2 budget = entry.Value;
            if (budget == null || budget.IsDisposed)
            {
                continue;
            }

            ++activeCount;
            yield return budget;
        }

        lock (s_budgets)
        {
            if (count - activeCount >= 16)
            {
                s_budgets.CountAliveEntries(true);
            }
        }
    }

    /// <summary>
    /// Returns false when the buffer is already disposed; any other exception propagates.
    /// </summary>
    private static bool Dispose(DiskBackedBuffer buffer, long minimumTime)
    {
        try
        {
            buffer.ResizeInMemory(minimumTime);
            return true;
        }
        catch (Exception ex)
        {
            if (ex is ObjectDisposedException)
            {
                return false;
            }

            throw;
        }
    }

    /// <summary>
    /// Disposes and clears both buffer maps under the instance lock; null entries are skipped.
    /// </summary>
    private void ReleaseAllocations()
    {
        object sync = Synchronization;
        lock (sync)
        {
            WeakValueDictionary<Guid, DiskBackedBuffer> buffers = ownBuffers;
            if (buffers != null)
            {
                foreach (KeyValuePair<Guid, DiskBackedBuffer> buffer in buffers)
                {
                    buffer.Value?.Dispose();
                }
                buffers.Clear();
            }

            IDictionary<object, DiskBackedBuffer> allocations = _registeredBuffers;
            if (allocations != null)
            {
                foreach (KeyValuePair<Object, DiskBackedBuffer> allocation in allocations)
                {
                    allocation.Value?.Dispose();
                }
                allocations.Clear();
            }
        }
    }

    /// <summary>
    /// Example: effective limit 512 MB and memoryLimit 0 give 536,870,912 bytes. With UnitSize
    /// 4096, removedLimit is 131,072, the +0.5 rounding the quotient to the nearest whole unit.
    /// </summary>
    private void CleanupInternal(int memoryLimit)
    {
        if (IsDisposed)
        {
            return;
        }

        object sync = Synchronization;
        lock (sync)
        {
            MemoryPressure metrics = GetCalculationMetrics();
            if (metrics.UnitSize == 0)
            {
                return;
            }

            double bytesTotalCount = MegabytesToBytes(CombineLimits(this.GetEffectiveLimitMb(), memoryLimit));
            long removedLimit = (long)(bytesTotalCount / metrics.UnitSize + 0.5);
            double sharedLimit = bytesTotalCount / metrics.Scale;

            UpdateEstimatedLimitRecursively(sharedLimit, removedLimit);
        }
    }

    private void EstimateCurrentLimitInternal()
    {
        if (IsDisposed)
        {
            return;
        }

        // The delegate is read into a local once, so handlers attached or detached during the
        // raise do not affect this call.
        EventHandler<ValueEventArgs> runningStatusChanged = this.m_runningStatusChanged;

        lock (Synchronization)
        {
            if (runningStatusChanged != null)
            {
                runningStatusChanged(this, new ValueEventArgs(GetEffectiveLimitMb()));
            }
        }

        // Children are notified recursively after this budget, outside its lock.
        foreach (KeyValuePair<Guid, BufferPool2> kvp in this._children)
        {
            kvp.Value?.EstimateCurrentLimitInternal();
        }
    }

    /// <summary>
    /// Receives the wrapper created in AddMemoryChangedHandler and detaches it through its Invoke
    /// method.
    /// </summary>
    private void RunningStatusChangeForwarder(WeakEventHandler<ValueEventArgs> a)
    {
        this.DetachRunningStatus(new EventHandler<ValueEventArgs>(a.Invoke));
    }

    /// <summary>
    /// Registers the deserialized budget as a root, so it takes part in global cleanup and in
    /// GetValue.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext c)
    {
        s_budgets[_identifier] = this;
    }
}
