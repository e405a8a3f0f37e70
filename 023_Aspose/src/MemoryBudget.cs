/*
 * Keeps a tree of memory budgets, each with a limit in megabytes, where 0 or less means no limit,
 * and tracks the buffers created through it. Root budgets go into a static weak registry, and
 * child budgets hang off their parent's children dictionary. Creating a block, or an object entry
 * through GetObjectSize, adds a descriptor and calls ApplyLimitToAll, which walks every registered
 * budget and its subtree and shares the effective byte limit among the live descriptors. Limit
 * changes raise a weakly held event on the budget and on its descendants. The static registry
 * object is the lock for limit changes, and each budget's children dictionary is its own lock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

#pragma warning disable CS1591
/// <summary>
/// Provides support for memory management and bookkeeping.
/// </summary>
[Category(CategoryKind.Memory)]
internal sealed class MemoryBudget : StreamBase, IMemoryBudget
{
  /// <summary>
  /// Process-wide cap in megabytes; 0 means no global cap. SetGlobalLimit clamps negative values to
  /// 0.
  /// </summary>
  private static int globalLimit;

  private MemoryBudget parent;

  /// <summary>
  /// Block descriptors keyed by their own id; their requested sizes form the Size that Trim divides
  /// among them.
  /// </summary>
  [ArrayProperty]
  private WeakDictionary<Guid, BufferDescriptor2> entries;

  /// <summary>
  /// 0 while live, 1 once ReleaseOnce has run; it is read and written only through Interlocked.
  /// </summary>
  private int disposedFlag;

  /// <summary>
  /// This budget's own cap in megabytes; 0 means the budget adds no cap of its own.
  /// </summary>
  [ArrayProperty]
  private int memoryLimit;

  private ContentHolder<BindingSource> provider;

  /// <summary>Raised when available memory changes.</summary>
  private EventHandler<CountChangedEventArgs> limitChanged;

  /// <summary>
  /// Descriptors keyed by the object they measure, created by GetObjectSize; Trim gives them an
  /// equal share of the limit rather than a proportional one.
  /// </summary>
  private readonly IDictionary<object, BufferDescriptor2> objectEntries = DictionaryFactory2<object, BufferDescriptor2>.Create();

  private readonly IDictionary<Guid, MemoryBudget> children = DictionaryFactory2<Guid, MemoryBudget>.Create();

  private readonly Guid id = Guid.NewGuid();

  /// <summary>
  /// Holds the root budgets and any deserialized instance; it is also the lock for global and
  /// per-budget limit changes.
  /// </summary>
  private static readonly WeakDictionary<Guid, MemoryBudget> registry = new WeakDictionary<Guid, MemoryBudget>();

  /// <summary>
  /// SetParent runs while memoryLimit is still 0, so the budget first inherits the parent's limit;
  /// CreateRoot and CreateChild then overwrite it in their object initializers. Only parentless
  /// budgets enter the registry.
  /// </summary>
  private MemoryBudget(MemoryBudget parentBudget)
  {
    SetParent(parentBudget);
    entries = new WeakDictionary<Guid, BufferDescriptor2>();
    if (parentBudget == null)
    {
      registry[id] = this;
    }
  }

  /// <summary>
  /// Leaves parent and entries null and does not register the instance; OnDeserialized adds it to
  /// the registry.
  /// </summary>
  [ConstructorMarker]
  private MemoryBudget()
  {
  }

  public void SubscribeLimitChanged(EventHandler<CountChangedEventArgs> handler)
  {
    // The handler is held weakly; when the forwarder calls back with itself, SubscribeForwarder
    // removes its Invoke delegate from limitChanged.
    WeakEventHandler<CountChangedEventArgs> forwarder = new WeakEventHandler<CountChangedEventArgs>(handler, new Action<WeakEventHandler<CountChangedEventArgs>>(SubscribeForwarder));
    AddLimitHandler(new EventHandler<CountChangedEventArgs>(forwarder.Invoke));
  }

  public void UnsubscribeLimitChanged(EventHandler<CountChangedEventArgs> handler)
  {
    EventHandler<CountChangedEventArgs> handlers = limitChanged;
    if (handler == null || handlers == null)
    {
      return;
    }

    // Every target is cast to WeakEventHandler, so this relies on all handlers having been added
    // through SubscribeLimitChanged. Only the first matching forwarder is removed.
    foreach (Delegate item in handlers.GetInvocationList())
    {
      WeakEventHandler<CountChangedEventArgs> forwarder = (WeakEventHandler<CountChangedEventArgs>)item.Target;
      if (forwarder.Matches(handler))
      {
        // Delegate.Remove compares target and method, so a fresh delegate over the same
        // forwarder.Invoke matches the stored one.
        RemoveLimitHandler(new EventHandler<CountChangedEventArgs>(forwarder.Invoke));
        return;
      }
    }
  }

  private void AddLimitHandler(EventHandler<CountChangedEventArgs> handler)
  {
    EventHandler<CountChangedEventArgs> current = limitChanged;
    EventHandler<CountChangedEventArgs> previous;
    // Lock-free update: if another thread replaced limitChanged between the read and the exchange,
    // the loop combines again against the newer value.
    do
    {
      previous = current;
      EventHandler<CountChangedEventArgs> combined = (EventHandler<CountChangedEventArgs>)Delegate.Combine(previous, handler);
      current = Interlocked.CompareExchange(ref limitChanged, combined, previous);
    }
    while (current != previous);
  }

  private void RemoveLimitHandler(EventHandler<CountChangedEventArgs> handler)
  {
    EventHandler<CountChangedEventArgs> current = limitChanged;
    EventHandler<CountChangedEventArgs> previous;
    do
    {
      previous = current;
      EventHandler<CountChangedEventArgs> reduced = (EventHandler<CountChangedEventArgs>)Delegate.Remove(previous, handler);
      current = Interlocked.CompareExchange(ref limitChanged, reduced, previous);
    }
    while (current != previous);
  }

  public static int GetGlobalLimit()
  {
    return globalLimit;
  }

  public static void SetGlobalLimit(int limit)
  {
    lock (registry)
    {
      // Negative values become 0. An unchanged value returns early, so no trim or event happens.
      limit = Math.Max(0, limit);
      if (limit == globalLimit)
      {
        return;
      }

      globalLimit = limit;
      // Every registered budget is trimmed against the new global cap before any handler hears of
      // the change.
      ApplyLimitToAll(limit);
      NotifyLimitChanged();
    }
  }

  public BindingSource GetProvider()
  {
    return provider?.GetContent();
  }

  public void SetProvider(BindingSource source)
  {
    // The provider can be set only once, and only to a non-null source.
    if (provider != null)
    {
      throw new InvalidOperationException(ResourceStrings.GetString(-1405842289));
    }

    if (source != null)
    {
      provider = new ContentHolder<BindingSource>(source);
      return;
    }

    throw new ArgumentNullException(ResourceStrings.GetString(-1405842271));
  }

  public int GetMemoryLimit()
  {
    return memoryLimit;
  }

  public void SetMemoryLimit(int limit)
  {
    lock (registry)
    {
      limit = Math.Max(0, limit);
      if (limit == memoryLimit)
      {
        return;
      }

      memoryLimit = limit;
      // Passing 0 makes each budget trim to its own effective limit, which now includes this new
      // value. Events go only to this budget and its descendants.
      ApplyLimitToAll(0);
      RaiseLimitChanged();
    }
  }

  public bool HasUsage()
  {
    // True whenever any cap applies, whether its own, an inherited one or the global one.
    return GetEffectiveLimit() > 0;
  }

  public ICollection<MemoryBudget> GetChildren()
  {
    return children.Values;
  }

  public int GetEntryCount()
  {
    return entries.Count + objectEntries.Count;
  }

  private object GetSyncRoot()
  {
    return children;
  }

  private MemoryBudget GetActiveParent()
  {
    MemoryBudget current = parent;
    if (current?.IsDisposed() == false)
    {
      return current;
    }

    return null;
  }

  private void SetParent(MemoryBudget newParent)
  {
    // The old parent's children entry is removed before any lock is taken. After that, the lock
    // order is this budget first, then the new parent.
    GetActiveParent()?.children.Remove(id);
    lock (GetSyncRoot())
    {
      if (newParent != null)
      {
        lock (newParent.GetSyncRoot())
        {
          newParent.children.Add(id, this);
        }
      }

      parent = newParent;
      // Example: own 0 and parent 100 give 100; own 50 and parent 100 give 50.
      memoryLimit = MinPositive(memoryLimit, newParent != null ? newParent.memoryLimit : 0);
    }
  }

  private bool IsDisposed()
  {
    // Comparing with 0 and writing 0 leaves the flag unchanged, so this is an atomic read.
    return Interlocked.CompareExchange(ref disposedFlag, 0, 0) == 1;
  }

  public static MemoryBudget CreateRoot(int limit)
  {
    return new MemoryBudget(null) { memoryLimit = Math.Max(0, limit) };
  }

  public static long ToBytes(int megabytes)
  {
    // Long arithmetic avoids int overflow: 4096 MB gives 4294967296 bytes.
    return megabytes * 1024L * 1024L;
  }

  public static int MinPositive(int first, int second)
  {
    // The result is one of the inputs or 0, so casting back to int cannot overflow.
    return (int)MinPositive((long)first, (long)second);
  }

  /// <summary>
  /// Treats values of 0 or less as no limit: (0, 200) gives 200, (300, 0) gives 300, (300, 200)
  /// gives 200, and (-5, -1) gives 0.
  /// </summary>
  public static long MinPositive(long first, long second)
  {
    if (first <= 0L)
    {
      return Math.Max(second, 0L);
    }

    if (second <= 0L)
    {
      return first;
    }

    return Math.Min(first, second);
  }

  public MemoryBudget CreateChild(int limit)
  {
    return new MemoryBudget(this) { memoryLimit = Math.Max(0, limit) };
  }

  public int GetEffectiveLimit()
  {
    // Recurses up through live parents; the root starts from its own limit. A disposed parent is
    // skipped, as though this budget had none.
    int limit = GetActiveParent()?.GetEffectiveLimit() ?? GetMemoryLimit();
    if (GetGlobalLimit() > 0)
    {
      limit = MinPositive(limit, GetGlobalLimit());
    }

    // Example: parent effective 100, global 60 and own 0 give 60; adding an own limit of 40 gives
    // 40.
    return MinPositive(limit, GetMemoryLimit());
  }

  public long GetLimitBytes()
  {
    return GetEffectiveLimit() * 1024L * 1024L;
  }

  public override string ToString()
  {
    return Describe(0);
  }

  public string Describe(int level)
  {
    // Indents with one tab per level and recurses into the children, each at level + 1.
    StringBuilder builder = new StringBuilder()
      .Append(new string('\t', level))
      .Append(level)
      .Append(IsDisposed() ? ResourceStrings.GetString(-1405842252) : string.Empty)
      .Append(' ')
      .Append(ResourceStrings.GetString(-1405842233))
      .Append(id)
      .Append(ResourceStrings.GetString(-1405842230))
      .Append(children.Count)
      .Append(ResourceStrings.GetString(-1405842214))
      .Append(memoryLimit)
      .Append(ResourceStrings.GetString(-1405842195))
      .Append(GetEntryCount())
      .AppendLine();
    int childLevel = level + 1;
    foreach (MemoryBudget child in children.Values)
    {
      builder.Append(child?.Describe(childLevel));
    }

    return builder.ToString();
  }

  public void CollectIfUsed()
  {
    if (GetEffectiveLimit() > 0)
    {
      // Forces a full blocking generation-2 collection, but only when some limit applies.
      GC.Collect(2, GCCollectionMode.Default);
    }
  }

  public void AddChild(MemoryBudget budget)
  {
    if (budget == null || budget.IsDisposed())
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405842182));
    }

    // The argument becomes this budget's parent through SetParent. A null or disposed argument
    // throws ArgumentNullException.
    SetParent(budget);
  }

  protected override void Release()
  {
    // Children are disposed and the dictionary is cleared under this budget's lock, and only then
    // does the base release run.
    lock (GetSyncRoot())
    {
      foreach (KeyValuePair<Guid, MemoryBudget> child in children)
      {
        child.Value?.Dispose();
      }

      children.Clear();
      base.Release();
    }
  }

  protected override void ReleaseOnce()
  {
    base.ReleaseOnce();
    // The Exchange lets only the first call unregister the budget and dispose its entries.
    if (Interlocked.Exchange(ref disposedFlag, 1) == 0)
    {
      registry.Remove(id);
      DisposeEntries();
    }
  }

  private static void ApplyLimitToAll(int limit)
  {
    limit = Math.Max(0, limit);
    // Monitor locks are reentrant, so callers that already hold the registry lock can call this.
    // Only registered budgets are visited directly; their children are reached through
    // TrimEntries.
    lock (registry)
    {
      foreach (MemoryBudget budget in GetAllBudgets())
      {
        budget.Trim(limit);
      }
    }
  }

  private static void NotifyLimitChanged()
  {
    lock (registry)
    {
      foreach (MemoryBudget budget in GetAllBudgets())
      {
        budget.RaiseLimitChanged();
      }
    }
  }

  private static IEnumerable<KeyValuePair<K, V>> FilterLive<K, V>(IEnumerable<KeyValuePair<K, V>> source) where V : StreamBase
  {
    // Skips null values and values that have already been released.
    return Sequences.From<KeyValuePair<K, V>>(source).Where(pair => pair.Value != null && !pair.Value.IsReleased());
  }

  private static IEnumerable<MemoryBudget> GetAllBudgets()
  {
    foreach (KeyValuePair<Guid, MemoryBudget> pair in FilterLive<Guid, MemoryBudget>(registry))
    {
      yield return pair.Value;
    }
  }

  private static bool TrySetEntryLimit(BufferDescriptor2 descriptor, long limit)
  {
    try
    {
      descriptor.SetLimit(limit);
      return true;
    }
    catch (ObjectDisposedException)
    {
      // A descriptor disposed concurrently is skipped rather than ending the trim.
      return false;
    }
  }

  private void DisposeEntries()
  {
    lock (GetSyncRoot())
    {
      WeakDictionary<Guid, BufferDescriptor2> blockEntries = entries;
      if (blockEntries != null)
      {
        foreach (KeyValuePair<Guid, BufferDescriptor2> entry in blockEntries)
        {
          entry.Value?.Dispose();
        }

        blockEntries.Clear();
      }

      IDictionary<object, BufferDescriptor2> ownerEntries = objectEntries;
      if (ownerEntries != null)
      {
        foreach (KeyValuePair<object, BufferDescriptor2> entry in ownerEntries)
        {
          entry.Value?.Dispose();
        }

        ownerEntries.Clear();
      }
    }
  }

  private void Trim(int limit)
  {
    if (IsDisposed())
    {
      return;
    }

    lock (GetSyncRoot())
    {
      // Measures this budget's whole live subtree, because TrimEntries also recurses into it.
      UsageSummary usage = MeasureUsage();
      if (usage.Count == 0)
      {
        return;
      }

      // Example: a 100 MB limit with 3 entries whose block Size totals 300 MB gives limitBytes
      // 104857600, perObject 34952533 and ratio about 0.333. With no limit anywhere, limitBytes is
      // 0, so perObject is 0.
      double limitBytes = ToBytes(MinPositive(GetEffectiveLimit(), limit));
      long perObject = (long)(limitBytes / usage.Count + 0.5);
      double ratio = limitBytes / usage.Size;
      TrimEntries(ratio, perObject);
    }
  }

  private void TrimEntries(double ratio, long perObject)
  {
    foreach (KeyValuePair<Guid, BufferDescriptor2> entry in FilterLive<Guid, BufferDescriptor2>(entries))
    {
      BufferDescriptor2 descriptor = entry.Value;
      // Each block gets its requested size scaled by ratio and rounded to the nearest byte.
      TrySetEntryLimit(descriptor, (long)(descriptor.GetRequestedSize() * ratio + 0.5));
    }

    foreach (KeyValuePair<object, BufferDescriptor2> entry in FilterLive<object, BufferDescriptor2>(objectEntries))
    {
      // Object entries get at least 8 MB (8388608 bytes), except when perObject is 0 or less; then
      // that value is passed through unchanged.
      TrySetEntryLimit(entry.Value, perObject <= 0L ? perObject : Math.Max(8388608L, perObject));
    }

    foreach (KeyValuePair<Guid, MemoryBudget> child in FilterLive<Guid, MemoryBudget>(children))
    {
      // Children get the same ratio and share, because their entries were counted in this budget's
      // summary.
      child.Value.TrimEntries(ratio, perObject);
    }
  }

  /// <summary>
  /// Counts block entries, object entries and live children; object entries are part of Count but
  /// not of Size.
  /// </summary>
  private UsageSummary MeasureUsage()
  {
    UsageSummary summary = default(UsageSummary);
    foreach (KeyValuePair<object, BufferDescriptor2> entry in FilterLive<object, BufferDescriptor2>(objectEntries))
    {
      summary.Count++;
    }

    foreach (KeyValuePair<Guid, BufferDescriptor2> entry in FilterLive<Guid, BufferDescriptor2>(entries))
    {
      summary.Count++;
      summary.Size += entry.Value.GetRequestedSize();
    }

    // Recursion makes a root's totals cover its whole subtree.
    foreach (KeyValuePair<Guid, MemoryBudget> child in FilterLive<Guid, MemoryBudget>(children))
    {
      UsageSummary childSummary = child.Value.MeasureUsage();
      summary.Count += childSummary.Count;
      summary.Size += childSummary.Size;
    }

    return summary;
  }

  private void RaiseLimitChanged()
  {
    if (IsDisposed())
    {
      return;
    }

    // The field is copied once, so handlers added or removed meanwhile do not affect this call.
    // The handlers run under this budget's lock.
    EventHandler<CountChangedEventArgs> handler = limitChanged;
    lock (GetSyncRoot())
    {
      handler?.Invoke(this, new CountChangedEventArgs(GetEffectiveLimit()));
    }

    // Disposed descendants return early in their own call.
    foreach (KeyValuePair<Guid, MemoryBudget> child in children)
    {
      child.Value?.RaiseLimitChanged();
    }
  }

  private void SubscribeForwarder(WeakEventHandler<CountChangedEventArgs> forwarder)
  {
    RemoveLimitHandler(new EventHandler<CountChangedEventArgs>(forwarder.Invoke));
  }

  [OnDeserialized]
  private void OnDeserialized(StreamingContext context)
  {
    // Every deserialized instance, even one with a parent, goes into the registry.
    registry[id] = this;
  }

  public static void DisposeIfNotNull(IDisposable disposable)
  {
    if (disposable != null)
    {
      disposable.Dispose();
    }
  }

  public PixelBuffer3<byte> CreateByteBlock(long length, bool clear, byte value, StorageMode mode)
  {
    return CreateBlockWithValue<byte>(length, clear, value, mode);
  }

  public IList<byte> AllocateBytes(long length, long threshold, bool clear, byte value, StorageMode mode)
  {
    // Lengths up to threshold give a plain zero-filled array that is not registered with the
    // budget or trimmed.
    if (length <= threshold)
    {
      return new byte[length];
    }

    return CreateByteBlock(length, clear, value, mode);
  }

  public IList<int> AllocateInts(long length, long threshold, bool clear, int value, StorageMode mode)
  {
    if (length <= threshold)
    {
      return new int[length];
    }

    return CreateIntBlock(length, clear, value, mode);
  }

  public PixelBuffer3<float> CreateFloatBlock(long length, bool clear, float value, StorageMode mode)
  {
    return CreateBlockWithValue<float>(length, clear, value, mode);
  }

  public PixelBuffer3<short> CreateShortBlock(long length, bool clear, short value, StorageMode mode)
  {
    return CreateBlockWithValue<short>(length, clear, value, mode);
  }

  public IList<float> AllocateFloats(long length, long threshold, bool clear, float value, StorageMode mode)
  {
    if (length <= threshold)
    {
      return new float[length];
    }

    return CreateFloatBlock(length, clear, value, mode);
  }

  public PixelBuffer3<int> CreateIntBlock(long length, bool clear, int value, StorageMode mode)
  {
    return CreateBlockWithValue<int>(length, clear, value, mode);
  }

  public PixelBuffer3<long> CreateLongBlock(long length, bool clear, long value, StorageMode mode)
  {
    return CreateBlockWithValue<long>(length, clear, value, mode);
  }

  public bool RemoveEntry(Guid entryId)
  {
    // Searches block entries first, then object entries by descriptor id, then children
    // recursively, and stops at the first removal. The removed descriptor is neither disposed nor
    // followed by a re-trim.
    if (entries?.Remove(entryId) ?? false)
    {
      return true;
    }

    object key = null;
    if (objectEntries != null)
    {
      foreach (KeyValuePair<object, BufferDescriptor2> entry in objectEntries)
      {
        if (entry.Value.GetId() == entryId)
        {
          key = entry.Key;
          break;
        }
      }

      if (key != null)
      {
        return objectEntries.Remove(key);
      }
    }

    if (children != null)
    {
      foreach (KeyValuePair<Guid, MemoryBudget> child in children)
      {
        if (child.Value?.RemoveEntry(entryId) ?? false)
        {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Wraps the caller's array and registers it without calling ApplyLimitToAll or Allocate.
  /// </summary>
  public object CreateIntArrayEntry(int[] data, int width, int height)
  {
    ImageRegion region = new ImageRegion(0, 0, width, height);
    PixelBuffer3<int> buffer = new PixelBuffer3<int>(data, this, region);
    entries.Add(buffer.GetId(), buffer);
    return buffer;
  }

  public PixelBuffer3<T> CreateBlock<T>(long length, StorageMode mode)
  {
    return CreateTypedBlock<T>(length, true, mode);
  }

  public PixelBuffer3<T> CreateFlatBlock<T>(long length)
  {
    return CreateBlock<T>(length, StorageMode.FlatArray);
  }

  public PixelBuffer3<T> CreateTypedBlock<T>(long length, bool clear, StorageMode mode)
  {
    return CreateBlockWithValue<T>(length, clear, DefaultValues.Get<T>(), mode);
  }

  public PixelBuffer3<T> CreateDefaultBlock<T>(long length, bool clear)
  {
    return CreateBlockWithValue<T>(length, clear, DefaultValues.Get<T>(), StorageMode.FlatArray);
  }

  public PixelBuffer3<T> CreateBlockWithValue<T>(long length, bool clear, T value, StorageMode mode)
  {
    // The lambda defers construction so that RegisterEntry controls when the buffer is added,
    // trimmed and allocated.
    return RegisterEntry(new ProcessDelegate<PixelBuffer3<T>>(() => new PixelBuffer3<T>(this, length, clear, value, mode)));
  }

  public PixelBuffer3<T> CreateFilledBlock<T>(long length, bool clear, T value)
  {
    return CreateBlockWithValue<T>(length, clear, value, StorageMode.FlatArray);
  }

  public PixelBuffer3<T> CreateRegionBlock<T>(ImageRegion region)
  {
    return CreateRegionBlockDefault<T>(region, false);
  }

  public PixelBuffer3<T> CreateRegionBlockDefault<T>(ImageRegion region, bool clear)
  {
    return CreateRegionBlockWithValue<T>(region, clear, DefaultValues.Get<T>(), StorageMode.FlatArray);
  }

  public PixelBuffer3<T> CreateRegionBlockWithValue<T>(ImageRegion region, bool clear, T value, StorageMode mode)
  {
    return RegisterEntry(new ProcessDelegate<PixelBuffer3<T>>(() => new PixelBuffer3<T>(this, region, clear, value, mode)));
  }

  public PixelBuffer3<T> CreateFilledRegionBlock<T>(ImageRegion region, bool clear, T value)
  {
    return CreateRegionBlockWithValue<T>(region, clear, value, StorageMode.FlatArray);
  }

  /// <summary>
  /// Example: 1000x1000 at 4 bytes needs 4000000 bytes. With 3000000 available, the gap is 0.25, so
  /// the height becomes ceil(3000000/4000) = 750. With 3700000 available, the gap is 0.075, which
  /// is under 0.1, so the region is kept. Width, X and Y never change.
  /// </summary>
  public ImageRegion FitRegion(int bytesPerPixel, ImageRegion region, int availableBytes)
  {
    long required = (long)region.GetWidth() * region.GetHeight() * bytesPerPixel;
    double difference = (double)Math.Abs(required - availableBytes) / (double)required;
    if (GetLimitBytes() == 0L || required <= availableBytes || difference < 0.1)
    {
      return region;
    }

    int height = (int)Math.Ceiling((double)availableBytes / ((double)region.GetWidth() * bytesPerPixel));
    return new ImageRegion(region.GetX(), region.GetY(), region.GetWidth(), height);
  }

  /// <summary>
  /// Gets estimated amount of available memory [in bytes]
  /// </summary>
  public long GetAvailableBytes()
  {
    long limit = GetLimitBytes();
    if (limit == 0L)
    {
      // With no limit, the method reports unlimited memory; otherwise it subtracts usage across
      // every registered budget and floors the result at 0.
      return long.MaxValue;
    }

    return Math.Max(0L, limit - GetTotalUsage());
  }

  public long GetTotalUsage()
  {
    long total = 0L;
    // Sums over all registered budgets, not just this one's tree. Each sum includes that budget's
    // children.
    foreach (MemoryBudget budget in registry.Values)
    {
      total += budget != null ? budget.GetOwnUsage() : 0L;
    }

    return total;
  }

  private long GetOwnUsage()
  {
    long total = 0L;
    // Counts only block entries; object entries are not part of this total.
    foreach (BufferDescriptor2 descriptor in entries.Values)
    {
      total += descriptor != null ? descriptor.GetTotalUsage() : 0L;
    }

    foreach (MemoryBudget child in children.Values)
    {
      total += child?.GetOwnUsage() ?? 0L;
    }

    return total;
  }

  public long GetObjectSize(object owner)
  {
    if (owner == null || owner is MemoryBudget)
    {
      // A null owner or a MemoryBudget owner is rejected.
      throw new ArgumentException($"{ResourceStrings.GetString(-1405842431)}{owner?.GetType()}", ResourceStrings.GetString(-1405842406));
    }

    if (GetEffectiveLimit() <= 0)
    {
      return 0L;
    }

    BufferDescriptor2 descriptor;
    if (objectEntries.TryGetValue(owner, out descriptor))
    {
      // An owner that is already tracked returns its existing allocation without a re-trim.
      return descriptor.GetAllocatedBytes();
    }

    descriptor = new TypeProvider(this);
    objectEntries.Add(owner, descriptor);
    try
    {
      // Re-trimming after the add gives the new descriptor its share before its allocation is
      // read. OutOfMemoryException disposes it and is rethrown.
      ApplyLimitToAll(0);
      return descriptor.GetAllocatedBytes();
    }
    catch (OutOfMemoryException)
    {
      descriptor.Dispose();
      throw;
    }
  }

  public bool RemoveObjectEntry(object owner)
  {
    if (owner == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405842399));
    }

    if (!objectEntries.ContainsKey(owner))
    {
      return false;
    }

    objectEntries.Remove(owner);
    // Re-trims so that the remaining entries can take over the freed share.
    ApplyLimitToAll(0);
    return true;
  }

  protected T RegisterEntry<T>(ProcessDelegate<T> factory) where T : BufferDescriptor2
  {
    T entry = factory();
    // The entry is added before the trim so that its requested size counts toward Size, and
    // Allocate runs only after its limit is set. OutOfMemoryException disposes the entry and is
    // rethrown.
    entries.Add(entry.GetId(), entry);
    try
    {
      ApplyLimitToAll(0);
      entry.Allocate();
      return entry;
    }
    catch (OutOfMemoryException)
    {
      entry.Dispose();
      throw;
    }
  }

  private struct UsageSummary
  {
    public int Count;

    public long Size;
  }

  private delegate PixelBuffer3<T> BlockFactory<T>();
}
