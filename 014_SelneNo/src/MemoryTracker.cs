using SelneNo;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

/// <summary>
/// Tracks the memory used by registered buffers. Trackers form a hierarchy; each tracker has its own
/// memory limit in megabytes, and a global limit applies to all of them.
/// </summary>
[ConfigurationAttribute(FormatKind.OptIn)]
internal sealed partial class MemoryTracker : DisposableObject, dkq
{
    /// <summary>
    /// Creates a new instance of the object.
    /// </summary>
    /// <param name="parent">
    /// Parent tracker, or null for a root tracker.
    /// Adds current tracker to the collection of child trackers of the parent.
    /// </param>
    private MemoryTracker(MemoryTracker parent)
    {
        // Buffers are held through weak values, so a buffer can be collected without being removed
        // first.
        registeredBuffers = new WeakValueDictionary<Guid, RawDataBuffer>();
        SetParent(parent);
        if (parent == null)
        {
            // the object is not nested within another tracker
            rootTrackers[id] = this;
        }
    }

    /// <summary>
    /// Used only by deserialization. Fields set by the other constructor stay unset here;
    /// RegisterAfterDeserialization adds the tracker back to the root set.
    /// </summary>
    [DefaultConstructorAttribute]
    private MemoryTracker()
    {
    }

    /// <summary>
    /// Root trackers, which have no parent.
    /// </summary>
    private static readonly WeakValueDictionary<Guid, MemoryTracker> rootTrackers = new WeakValueDictionary<Guid, MemoryTracker>();

    /// <summary>
    /// Global memory limit in megabytes that applies to all trackers
    /// </summary>
    private static int globalLimit;

    /// <summary>
    /// Buffers registered in the tracker by key object
    /// </summary>
    private readonly IDictionary<object, RawDataBuffer> keyedItems = ThreadSafeDictionary<object, RawDataBuffer>.CreateConcurrent();

    /// <summary>
    /// Nested trackers registered in current tracker
    /// </summary>
    private readonly IDictionary<Guid, MemoryTracker> children = ThreadSafeDictionary<Guid, MemoryTracker>.CreateConcurrent();

    /// <summary>
    /// Key of current tracker
    /// </summary>
    private readonly Guid id = Guid.NewGuid();

    /// <summary>
    /// Parent tracker
    /// </summary>
    private MemoryTracker parentTracker;

    /// <summary>
    /// Buffers registered in current tracker by their instance id
    /// </summary>
    [SerializedAttribute]
    private WeakValueDictionary<Guid, RawDataBuffer> registeredBuffers;

    /// <summary>
    /// Set to 1 once the tracker has been released.
    /// </summary>
    private int releasedFlag;

    /// <summary>
    /// Memory limit of the tracker in megabytes.
    /// </summary>
    [SerializedAttribute]
    private int memoryLimit;

    private ImageHolder<Image> cachedImage;

    private EventHandler<DataChangedArgs> usageChanged;

    /// <summary>
    /// Disposes the object if it is not null.
    /// </summary>
    /// <param name="item">
    /// Object to dispose.
    /// </param>
    public static void DisposeIfAny(IDisposable item)
    {
        if (item != null)
        {
            item.Dispose();
        }
    }

    /// <summary>
    /// Allocates a list of the specified length. A plain array is returned when the length
    /// does not exceed the threshold.
    /// </summary>
    /// <param name="length">
    /// New list size
    /// </param>
    /// <param name="threshold">
    /// Maximum length allocated as a plain array.
    /// </param>
    /// <param name="clear">
    /// True if the list should be cleared.
    /// </param>
    /// <param name="emptyValue">
    /// Default value which should fill empty list.
    /// </param>
    /// <param name="order">
    /// Pixel order of the data.
    /// </param>
    /// <returns>
    /// List of the specified length.
    /// </returns>
    public System.Collections.Generic.IList<byte> CreateByteList(long length, long threshold, bool clear, byte emptyValue, PixelOrder order)
    {
        // Lengths up to the threshold get a plain array. Its elements are always zero, so clear
        // and emptyValue are not applied to it, and the array is not registered with the tracker.
        if (length <= threshold)
        {
            return new byte[length];
        }
        else
        {
            return byaj(length, clear, emptyValue, order);
        }
    }

    public System.Collections.Generic.IList<int> CreateIntList(long length, long threshold, bool clear, int emptyValue, PixelOrder order)
    {
        if (length <= threshold)
        {
            return new int[length];
        }
        else
        {
            return byap(length, clear, emptyValue, order);
        }
    }

    public System.Collections.Generic.IList<float> CreateFloatList(long length, long threshold, bool clear, float emptyValue, PixelOrder order)
    {
        if (length <= threshold)
        {
            return new float[length];
        }
        else
        {
            return byam(length, clear, emptyValue, order);
        }
    }

    /// <summary>
    /// Removes an object previously registered in the tracker or in one of its nested trackers.
    /// </summary>
    /// <param name="itemId">
    /// Instance id of the registered object.
    /// </param>
    /// <returns>
    /// Returns true if object with given id is found and removed.
    /// </returns>
    public bool RemoveItem(Guid itemId)
    {
        // Searches this tracker's buffers, then its keyed items, then each child tracker
        // recursively, and stops at the first match.
        if (registeredBuffers?.Remove(itemId) ?? false)
        {
            return true;
        }

        {
            object foundKey = null;
            if (keyedItems != null)
            {
                foreach (KeyValuePair<object, RawDataBuffer> entry in keyedItems)
                {
                    if (entry.Value.GetInstanceId() == itemId)
                    {
                        foundKey = entry.Key;
                        break;
                    }
                }

                if (foundKey != null)
                {
                    // The key is removed here without ApplyLimit, unlike in RemoveItemByKey.
                    return keyedItems.Remove(foundKey);
                }
            }
        }
        if (children != null)
        {
            foreach (KeyValuePair<Guid, MemoryTracker> child in children)
            {
                if (child.Value?.RemoveItem(itemId) ?? false)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Creates and registers a buffer over the specified data.
    /// </summary>
    /// <param name="data">
    /// Source buffer
    /// </param>
    /// <param name="width">
    /// Matrix width.
    /// </param>
    /// <param name="height">
    /// Matrix height.
    /// </param>
    /// <returns>
    /// Returns the registered buffer.
    /// </returns>
    public object CreateBuffer(int[] data, int width, int height)
    {
        Rectangle rectangle = new Rectangle(0, 0, width, height);
        return CreateBufferInRect(data, rectangle);
    }

    public object CreateBufferInRect(int[] data, Rectangle rectangle)
    {
        Rectangle area = rectangle;
        // The buffer is registered in this tracker only; limits are not reapplied, and nothing is
        // preloaded.
        RasterBuffer2<int> buffer = new RasterBuffer2<int>(data, this, area);
        registeredBuffers.Add(buffer.GetInstanceId(), buffer);
        return buffer;
    }

    /// <summary>
    /// Calculates a matrix size with respect to the required memory size. A row of matrix will have a size
    /// equal to source row and the amount of rows will be calculated with respect to required size.
    /// </summary>
    /// <param name="typeSize">
    /// Element size of the source matrix.
    /// </param>
    /// <param name="rectangle">
    /// Rectangle with the source sizes.
    /// </param>
    /// <param name="requiredSize">
    /// The memory size required.
    /// </param>
    /// <returns>
    /// Returns a real size of matrix applicable for the tracker.
    /// </returns>
    public Rectangle FitRectangle(int typeSize, Rectangle rectangle, int requiredSize)
    {
        // The product is computed in long.
        long totalSize = (long)rectangle.Width * rectangle.Height * typeSize;
        // If the sizes differ by less than 10%, the rectangle is kept unchanged. For example, a
        // total of 1000 against a requirement of 950 keeps it.
        double difference = Math.Abs(totalSize - requiredSize) / (double)totalSize;

        // The rectangle is returned whole when there is no limit, when it already fits, or when
        // the difference is small.
        if (GetLimitBytes() == 0 || totalSize <= requiredSize || difference < 0.1)
        {
            return rectangle;
        }

        // The rows are the required size divided by the byte size of one row.
        int rows = (int)Math.Ceiling((double)requiredSize / ((double)rectangle.Width * typeSize));
        return new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rows);
    }

    /// <summary>
    /// Returns difference between the memory limit and the memory used by registered objects.
    /// </summary>
    /// <returns>
    /// Returns <see cref="long.MaxValue"/> if no limit is set.
    /// </returns>
    public long GetRemainingBytes()
    {
        long limit = GetLimitBytes();
        if (limit == 0)
        {
            return long.MaxValue;
        }

        // Clamped at 0, so an over-limit tracker reports no remaining bytes rather than a negative
        // value.
        return Math.Max(0, limit - GetUsedBytes());
    }

    /// <summary>
    /// Returns the memory occupied by objects registered in root trackers and their nested trackers.
    /// </summary>
    /// <returns>
    /// Returns the amount of bytes in use.
    /// </returns>
    public long GetUsedBytes()
    {
        // Sums usage across all root trackers and their descendants, not only this tracker, so the
        // result is the same whichever tracker it is called on.
        long total = 0;
        foreach (MemoryTracker root in rootTrackers.Values)
        {
            total += root?.GetOwnUsedBytes() ?? 0;
        }

        return total;
    }

    private long GetOwnUsedBytes()
    {
        long total = 0;
        foreach (RawDataBuffer buffer in registeredBuffers.Values)
        {
            total += buffer != null ? buffer.GetBufferCapacity() : 0;
        }

        foreach (MemoryTracker child in children.Values)
        {
            total += child?.GetOwnUsedBytes() ?? 0;
        }

        return total;
    }

    /// <summary>
    /// Registers the object with the key specified and returns its position.
    /// </summary>
    /// <param name="item">
    /// Key object.
    /// </param>
    /// <returns>
    /// Returns the position of the registered buffer.
    /// If 0 value is returned no memory can be allocated for the object.
    /// </returns>
    public long GetItemSize(object item)
    {
        if (item == null || item is MemoryTracker)
        {
            throw new ArgumentException(string.Format(StringTable.GetString(1522788720), item?.GetType()), StringTable.GetString(1522788712));
        }

        // A tracker without a limit never registers keyed items and returns 0.
        if (GetEffectiveLimit() <= 0)
        {
            return 0;
        }

        RawDataBuffer buffer;
        // A key already registered returns its existing position without reapplying limits.
        if (keyedItems.TryGetValue(item, out buffer))
        {
            return buffer.GetPosition();
        }

        buffer = new NullBlock(this);
        keyedItems.Add(item, buffer);
        try
        {
            // Limits are rebalanced over all live trackers after the new block is added; on
            // OutOfMemoryException the block is disposed, but its key stays in keyedItems.
            ApplyLimit(0);
            return buffer.GetPosition();
        }
        catch (OutOfMemoryException)
        {
            buffer.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Removes content associated with the key specified.
    /// </summary>
    /// <param name="key">
    /// Object associated with value in the local dictionary.
    /// </param>
    /// <returns>
    /// Returns false if object is not listed having the specified key.
    /// </returns>
    public bool RemoveItemByKey(object key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522788701));
        }

        if (!keyedItems.ContainsKey(key))
        {
            return false;
        }

        // Limits are rebalanced after removal so that the freed share goes to the remaining
        // buffers.
        keyedItems.Remove(key);
        ApplyLimit(0);
        return true;
    }

    /// <summary>
    /// Creates an object with the factory, registers it and preloads its buffer.
    /// The object is disposed if there is not enough memory.
    /// </summary>
    /// <param name="factory">
    /// Factory creating the object to be registered.
    /// </param>
    /// <returns>
    /// The registered object.
    /// </returns>
    protected T AddItem<T>(ValueFactory<T> factory) where T : RawDataBuffer
    {
        T item = factory();
        // Registration comes before ApplyLimit so the new item is counted when the limit is
        // divided up.
        registeredBuffers.Add(item.GetInstanceId(), item);
        try
        {
            ApplyLimit(0);
            item.PreloadBuffer();
            return item;
        }
        catch (OutOfMemoryException)
        {
            item.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Adds a handler that is notified when the memory limit changes.
    /// </summary>
    /// <param name="handler">
    /// The handler to be added.
    /// </param>
    public void AddUsageHandler(EventHandler<DataChangedArgs> handler)
    {
        // The handler is wrapped weakly so that subscribing does not keep the subscriber alive;
        // the wrapper removes itself through RemoveWeakHandler.
        AddHandlerInternal(new EventHandler<DataChangedArgs>(new WeakEventHandler<DataChangedArgs>(handler, RemoveWeakHandler).HandleEvent));
    }

    /// <summary>
    /// Removes a handler added with <see cref="AddUsageHandler"/>.
    /// </summary>
    /// <param name="handler">
    /// The handler to be removed.
    /// </param>
    public void RemoveUsageHandler(EventHandler<DataChangedArgs> handler)
    {
        EventHandler<DataChangedArgs> current = usageChanged;
        if (handler == null || current == null)
        {
            return;
        }

        foreach (Delegate entry in current.GetInvocationList())
        {
            // Every entry in the list is assumed to be a weak wrapper, which holds because
            // subscriptions go only through AddUsageHandler.
            WeakEventHandler<DataChangedArgs> weakHandler = (WeakEventHandler<DataChangedArgs>)entry.Target;
            if (weakHandler.Matches(handler))
            {
                RemoveHandlerInternal(new EventHandler<DataChangedArgs>(weakHandler.HandleEvent));
                break;
            }
        }
    }

    /// <summary>
    /// Adds handler of the usage changed event.
    /// </summary>
    private void AddHandlerInternal(EventHandler<DataChangedArgs> handler)
    {
        EventHandler<DataChangedArgs> current, expected;
        current = usageChanged;
        // A lock-free compare-and-swap loop retries until no other thread has changed the delegate
        // in the meantime.
        do
        {
            expected = current;
            EventHandler<DataChangedArgs> combined = (EventHandler<DataChangedArgs>)Delegate.Combine(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref usageChanged, combined, expected);
        }
        while (current != expected);
    }

    /// <summary>
    /// Removes handler of the usage changed event.
    /// </summary>
    private void RemoveHandlerInternal(EventHandler<DataChangedArgs> handler)
    {
        EventHandler<DataChangedArgs> current, expected;
        current = usageChanged;
        do
        {
            expected = current;
            EventHandler<DataChangedArgs> remaining = (EventHandler<DataChangedArgs>)Delegate.Remove(expected, handler);
            current = System.Threading.Interlocked.CompareExchange(ref usageChanged, remaining, expected);
        }
        while (current != expected);
    }

    /// <summary>
    /// Gets the global memory limit in megabytes.
    /// </summary>
    /// <returns>The global memory limit.</returns>
    public static int GetGlobalLimit()
    {
        return globalLimit;
    }

    /// <summary>
    /// Sets the global memory limit in megabytes and notifies all trackers.
    /// </summary>
    /// <param name="limit">
    /// The new global memory limit.
    /// </param>
    public static void SetGlobalLimit(int limit)
    {
        // Negative limits are stored as 0, which means no global limit. Setting the current value
        // again does nothing and notifies no one.
        lock (rootTrackers)
        {
            limit = Math.Max(0, limit);

            if (limit == globalLimit)
            {
                return;
            }

            globalLimit = limit;
            ApplyLimit(limit);
            NotifyAll();
        }
    }

    /// <summary>
    /// Gets the associated image.
    /// </summary>
    /// <value>The image.</value>
    public Image GetCachedImage()
    {
        return cachedImage?.apby();
    }

    /// <summary>
    /// Sets the associated image.
    /// </summary>
    /// <value>The image.</value>
    public void SetCachedImage(Image image)
    {
        // The image can be set only once; a second call, or a null argument, throws.
        if (cachedImage != null)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1522788678));
        }

        if (image != null)
        {
            cachedImage = new ImageHolder<Image>(image);
        }
        else
        {
            throw new ArgumentNullException(StringTable.GetString(1522788644));
        }
    }

    /// <summary>
    /// Returns the memory limit of the tracker in megabytes.
    /// </summary>
    /// <returns>The memory limit.</returns>
    public int GetMemoryLimit()
    {
        return memoryLimit;
    }

    /// <summary>
    /// Sets the memory limit of the tracker in megabytes.
    /// </summary>
    /// <param name="limit">
    /// New value of the memory limit.
    /// </param>
    public void SetMemoryLimit(int limit)
    {
        // Changing a tracker's own limit rebalances every live tracker and notifies this tracker
        // and its descendants.
        lock (rootTrackers)
        {
            limit = Math.Max(0, limit);
            if (limit == memoryLimit)
            {
                return;
            }

            memoryLimit = limit;
            ApplyLimit(0);
            RaiseUsageChanged();
        }
    }

    /// <summary>
    /// Determines whether the memory of this tracker is limited.
    /// </summary>
    /// <returns>True if the tracker has a positive effective limit.</returns>
    public bool IsLimited()
    {
        return GetEffectiveLimit() > 0;
    }

    public ICollection<MemoryTracker> GetChildren()
    {
        return children.Values;
    }

    /// <summary>
    /// Gets the number of registered objects.
    /// </summary>
    /// <returns>Non negative value.</returns>
    public int GetItemCount()
    {
        return registeredBuffers.Count + keyedItems.Count;
    }

    private object GetSyncRoot()
    {
        // The children dictionary doubles as this tracker's lock object.
        return children;
    }

    /// <summary>
    /// Determines whether the tracker has been released.
    /// </summary>
    /// <returns><c>true</c> if the tracker has been released; otherwise, <c>false</c>.</returns>
    private bool IsReleased()
    {
        // CompareExchange with equal values serves as an atomic read of the flag.
        return System.Threading.Interlocked.CompareExchange(ref releasedFlag, 0, 0) == 1;
    }

    /// <summary>
    /// Gets the parent tracker.
    /// </summary>
    /// <returns>
    /// Parent tracker, or null if there is none or it has been released.
    /// </returns>
    private MemoryTracker GetParent()
    {
        MemoryTracker parent = parentTracker;

        // A released parent is treated as missing, so its child falls back to its own and the
        // global limit.
        if (parent?.IsReleased() == false)
        {
            return parent;
        }

        return null;
    }

    /// <summary>
    /// The tracker is removed from its old parent before being added to the new one. Its limit
    /// becomes the smaller positive value of its own and the parent's. For example, 100 and 50 give
    /// 50; 0 and 50 give 50.
    /// </summary>
    private void SetParent(MemoryTracker parent)
    {
        // remove from the children of the current parent
        GetParent()?.children.Remove(id);
        lock (GetSyncRoot())
        {
            if (parent != null)
            {
                parent.children.Add(id, this);
            }

            parentTracker = parent;
            memoryLimit = MinPositive(memoryLimit, parent != null ? parent.memoryLimit : 0);
        }
    }

    /// <summary>
    /// Allocates a new root <see cref="MemoryTracker"/>
    /// </summary>
    /// <param name="limit">
    /// The maximum size in Mbytes.
    /// </param>
    /// <returns>
    /// A new root instance of the <see cref="MemoryTracker"/> object.
    /// </returns>
    public static MemoryTracker CreateRoot(int limit)
    {
        // The object initializer runs after the constructor, so the limit given here overwrites
        // the value SetParent computed.
        return new MemoryTracker(null) { memoryLimit = Math.Max(0, limit) };
    }

    /// <summary>
    /// Convert size in Mb to size in bytes
    /// </summary>
    /// <param name="size">Size in Mb</param>
    /// <returns>Size in bytes</returns>
    public static long MegabytesToBytes(int size)
    {
        // Multiplies in long so that sizes above 2047 MB do not overflow; for example, 3000 gives
        // 3145728000.
        return size * 1024L * 1024L;
    }

    /// <summary>
    /// Finds minimum size and returns its value. Particularly, if first value is 0, non-negative second value is returned instead.
    /// </summary>
    /// <param name="first">First value</param>
    /// <param name="second">Second value</param>
    /// <returns>Size value</returns>
    public static int MinPositive(int first, int second)
    {
        return (int)MinPositiveLong((long)first, second);
    }

    /// <summary>
    /// Zero or a negative value counts as no limit. Examples: (0, 5) gives 5, (5, 0) gives 5, (3,
    /// 5) gives 3, (0, -1) gives 0.
    /// </summary>
    public static long MinPositiveLong(long first, long second)
    {
        if (first <= 0)
        {
            return Math.Max(second, 0);
        }
        else if (second <= 0)
        {
            return first;
        }
        else
        {
            return Math.Min(first, second);
        }
    }

    /// <summary>
    /// Allocates a new nested <see cref="MemoryTracker"/>
    /// </summary>
    /// <param name="limit">
    /// The maximum size in Mbytes.
    /// </param>
    /// <returns>
    /// A nested instance of the <see cref="MemoryTracker"/> object.
    /// </returns>
    public MemoryTracker CreateChild(int limit)
    {
        return new MemoryTracker(this) { memoryLimit = Math.Max(0, limit) };
    }

    /// <summary>
    /// Gets the effective memory limit of the tracker.
    /// </summary>
    /// <returns>The effective memory limit in megabytes.</returns>
    public int GetEffectiveLimit()
    {
        // The effective limit is the smallest positive value among the ancestor chain, the global
        // limit and this tracker's own limit; 0 means unlimited.
        int result = GetParent()?.GetEffectiveLimit() ?? GetMemoryLimit();

        // Use the global limit if it is set
        if (GetGlobalLimit() > 0)
        {
            result = MinPositive(result, GetGlobalLimit());
        }

        // Use the own limit of the tracker
        return MinPositive(result, GetMemoryLimit());
    }

    /// <summary>
    /// Returns the effective memory limit in bytes.
    /// </summary>
    /// <returns>The effective memory limit in bytes.</returns>
    public long GetLimitBytes()
    {
        return GetEffectiveLimit() * 1024L * 1024L;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        return Dump(0);
    }

    /// <summary>
    /// Returns a string that represents the current object and its nested trackers.
    /// </summary>
    /// <param name="level">
    /// Nesting level.
    /// </param>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public string Dump(int level)
    {
        StringBuilder builder = new StringBuilder().Append('\t', level).Append(level).Append(IsReleased() ? StringTable.GetString(1522788649) : string.Empty).Append(' ').Append(StringTable.GetString(1522679922)).Append(id).Append(StringTable.GetString(1522788638)).Append(children.Count).Append(StringTable.GetString(1522788622)).Append(memoryLimit).Append(StringTable.GetString(1522788863)).Append(GetItemCount()).AppendLine();
        int childLevel = level + 1;
        foreach (MemoryTracker child in children.Values)
        {
            builder.Append(child?.Dump(childLevel));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Forces garbage collection if the memory of the tracker is limited.
    /// </summary>
    public void Collect()
    {
        if (GetEffectiveLimit() > 0)
        {
            // Forces a full blocking collection of all generations, and only when a limit applies.
            GC.Collect(2, GCCollectionMode.Default);
        }
    }

    /// <summary>
    /// Attaches this tracker to the specified parent tracker.
    /// </summary>
    /// <param name="parent">
    /// The parent tracker.
    /// </param>
    public void AttachTo(MemoryTracker parent)
    {
        // A released parent is rejected with the same exception as a null one.
        if (parent == null || parent.IsReleased())
        {
            throw new ArgumentNullException(StringTable.GetString(1522788846));
        }

        // Change parent relations
        SetParent(parent);
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        lock (GetSyncRoot())
        {
            foreach (KeyValuePair<Guid, MemoryTracker> child in children)
            {
                child.Value?.Dispose();
            }

            children.Clear();
            base.ReleaseManagedResources();
        }
    }

    /// <summary>
    /// Releases the unmanaged resources.
    /// </summary>
    protected override void ReleaseUnmanagedResources()
    {
        base.ReleaseUnmanagedResources();

        // The Exchange makes sure items are released and the tracker is unregistered only once,
        // even if several threads dispose it at the same time.
        if (System.Threading.Interlocked.Exchange(ref releasedFlag, 1) == 0)
        {
            rootTrackers.Remove(id);
            ReleaseItems();
        }
    }

    /// <summary>
    /// Rebalances every live root tracker. The limit argument is combined with each tracker's own
    /// limit; 0 leaves only the own limit.
    /// </summary>
    private static void ApplyLimit(int limit)
    {
        limit = Math.Max(0, limit);

        lock (rootTrackers)
        {
            foreach (MemoryTracker tracker in EnumerateLiveTrackers())
            {
                tracker.ApplyItemLimit(limit);
            }
        }
    }

    private static void NotifyAll()
    {
        lock (rootTrackers)
        {
            foreach (MemoryTracker tracker in EnumerateLiveTrackers())
            {
                tracker.RaiseUsageChanged();
            }
        }
    }

    /// <summary>
    /// Released or collected roots are skipped. Once 16 or more dead entries are seen, the
    /// dictionary is purged, and this happens only after enumeration ends so that it is not
    /// modified while being enumerated.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<MemoryTracker> EnumerateLiveTrackers()
    {
        int total = 0;
        int alive = 0;
        foreach (KeyValuePair<Guid, MemoryTracker> entry in rootTrackers)
        {
            ++total;
            MemoryTracker tracker = entry.Value;
            if (!(tracker?.IsReleased() == false))
            {
                continue;
            }

            ++alive;
            yield return tracker;
        }

        // Purge the root trackers in case of too many dead references.
        lock (rootTrackers)
        {
            if (total - alive >= 16)
            {
                rootTrackers.PurgeDeadEntries(true);
            }
        }
    }

    /// <summary>
    /// Sets the position of a buffer.
    /// </summary>
    /// <param name="buffer">
    /// The buffer.
    /// </param>
    /// <param name="position">
    /// The position to set.
    /// </param>
    /// <returns>
    /// Returns false if the buffer has been disposed.
    /// </returns>
    private static bool TrySetPosition(RawDataBuffer buffer, long position)
    {
        try
        {
            buffer.SetPosition(position);
            return true;
        }
        catch (Exception ex)
        {
            // Only disposal is swallowed; every other exception is rethrown.
            if (ex is ObjectDisposedException)
            {
                return false;
            }

            throw;
        }
    }

    /// <summary>
    /// Disposes and clears the registered objects.
    /// </summary>
    private void ReleaseItems()
    {
        lock (GetSyncRoot())
        {
            WeakValueDictionary<Guid, RawDataBuffer> buffers = registeredBuffers;
            if (buffers != null)
            {
                foreach (KeyValuePair<Guid, RawDataBuffer> entry in buffers)
                {
                    entry.Value?.Dispose();
                }

                buffers.Clear();
            }

            IDictionary<object, RawDataBuffer> items = keyedItems;
            if (items != null)
            {
                foreach (KeyValuePair<object, RawDataBuffer> entry in items)
                {
                    entry.Value?.Dispose();
                }

                items.Clear();
            }
        }
    }

    private void ApplyItemLimit(int limit)
    {
        if (IsReleased())
        {
            return;
        }

        lock (GetSyncRoot())
        {
            MemoryStats stats = bych();

            long count = stats.Count;
            // With no items there is nothing to divide, which also avoids dividing by zero.
            if (count == 0)
            {
                return;
            }

            // The limit is divided evenly among the items and rounded. For example, 10 MB over 4
            // items gives 2621440 bytes each. The ratio is the limit divided by the bytes in use.
            double limitBytes = MegabytesToBytes(MinPositive(GetEffectiveLimit(), limit));
            long perItem = (long)(limitBytes / count + 0.5);
            double ratio = limitBytes / stats.Bytes;
            bycg(ratio, perItem);
        }
    }

    private void RaiseUsageChanged()
    {
        if (IsReleased())
        {
            return;
        }

        // The delegate is copied before the lock, so a handler removed in the meantime may still
        // be called once.
        EventHandler<DataChangedArgs> handler = usageChanged;
        lock (GetSyncRoot())
        {
            if (handler != null)
            {
                handler(this, new DataChangedArgs(GetEffectiveLimit()));
            }
        }

        // Notify the child trackers
        foreach (KeyValuePair<Guid, MemoryTracker> child in children)
        {
            child.Value?.RaiseUsageChanged();
        }
    }

    private void RemoveWeakHandler(WeakEventHandler<DataChangedArgs> handler)
    {
        RemoveHandlerInternal(new EventHandler<DataChangedArgs>(handler.HandleEvent));
    }

    /// <summary>
    /// Deserialized trackers are registered as roots, whatever their parent was before
    /// serialization.
    /// </summary>
    [OnDeserialized()]
    private void RegisterAfterDeserialization(StreamingContext context)
    {
        rootTrackers[id] = this;
    }

    private delegate RasterBuffer2<T> BufferFactory<T>();

    private struct MemoryStats
    {
        public int Count;
        public long Bytes;
    }
}
