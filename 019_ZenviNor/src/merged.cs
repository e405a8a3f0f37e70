/// <summary>
/// Caches converted drawing resources, lazily measures STP image items, renders drawings to
/// canvases, bitmaps and streams, and handles a few plot and metafile records. ResourceCache passes
/// each value through its ModelConverter on the way in and on the way out, and guards both
/// dictionaries, the path cache and the converter with one lock. ImageRenderer2 draws into a 96 dpi
/// bitmap, copies its pixels, optionally whitens zero pixels, and lays them onto a canvas made from
/// a clone of the caller's options. Under a memory limit, or when raster rendering throws, it
/// records drawing commands instead. LazyStpBounds queries its bounds once, on the first read.
/// </summary>
internal sealed class ResourceCache : System.IDisposable
{
  /// <summary>
  /// Main store keyed by non-empty strings. Every string-keyed Add method writes here, so one key
  /// holds only one kind of value, and the first add for a key wins.
  /// </summary>
  private System.Collections.Generic.Dictionary<string, LabeledItem> entries;
  /// <summary>
  /// Separate store keyed by numeric id. Only AddLongLayers and GetLongLayers use it, so ids never
  /// collide with string keys.
  /// </summary>
  private System.Collections.Generic.Dictionary<long, LabeledItem> idEntries;
  /// <summary>
  /// Matrices keyed by a whole string array. SetPath fills it and GetPath reads it.
  /// </summary>
  private LengthKeyedCache<string, Matrix4> pathCache;
  /// <summary>
  /// Set once by Dispose3, so a second Dispose call does not dispose the converter again.
  /// </summary>
  private bool disposed;
  /// <summary>
  /// Turns incoming values into stored LabeledItem handles and back again. It also keeps the
  /// double[]-keyed transforms itself, and it is disposed along with the cache.
  /// </summary>
  private ModelConverter converter;
  /// <summary>
  /// The single lock that guards both dictionaries, the path cache and the converter; every member
  /// that touches them takes it.
  /// </summary>
  private readonly object syncRoot = new object();

  /// <summary>
  /// Creates all four stores up front. Dispose3 empties them but never sets them to null.
  /// </summary>
  internal ResourceCache()
  {
    this.idEntries = new System.Collections.Generic.Dictionary<long, LabeledItem>();
    this.pathCache = new LengthKeyedCache<string, Matrix4>();
    this.entries = new System.Collections.Generic.Dictionary<string, LabeledItem>();
    this.converter = new ModelConverter();
  }

  /// <summary>
  /// Standard dispose pattern: managed state is released through Dispose3(true), then finalization
  /// is suppressed. The class declares no finalizer of its own.
  /// </summary>
  public void Dispose()
  {
    this.Dispose3(true);
    System.GC.SuppressFinalize((object) this);
  }

  /// <summary>
  /// Empties both dictionaries and the path cache under the lock. The transforms held inside the
  /// converter are left in place.
  /// </summary>
  internal void Clear()
  {
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      // This is the expanded form of lock. The finally block releases the monitor only if it was
      // actually acquired, even when a return leaves the try early.
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries != null)
        this.entries.Clear();
      if (this.idEntries != null)
        this.idEntries.Clear();
      // Returning here still runs the finally block, so the lock is released.
      if (this.pathCache == null)
        return;
      this.pathCache.Clear();
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Returns false for a null or empty key without locking. Otherwise it reports whether any kind
  /// of value is stored under the key.
  /// </summary>
  internal bool ContainsKey(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return false;
    bool flag = false;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        flag = true;
    }
    return flag;
  }

  /// <summary>
  /// Looks up the entity's own key, which is the value stored in its extended data under a key name
  /// taken from the resource string table. The entity must be non-null, because it is dereferenced
  /// before any check.
  /// </summary>
  internal bool ContainsKey(NodeBase5 entity)
  {
    bool flag = false;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(entity.GetExtendedData()[ResourceStrings2.GetString(-923311349)], out item))
        flag = true;
    }
    return flag;
  }

  /// <summary>
  /// Returns the entity the converter rebuilds from the stored item, or null when the key is empty
  /// or absent. If the key holds a different kind of value, the as-cast hands null to the
  /// converter.
  /// </summary>
  internal NodeBase5 GetItem(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return (NodeBase5) null;
    NodeBase5 result = (NodeBase5) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        result = this.converter.GetEntityValue(item as IndentState);
    }
    return result;
  }

  /// <summary>
  /// Unlike GetItem, this asks the converter to convert the stored item again using the caller's
  /// transforms, pen, brush and points. Null is passed for the mask options and for the extra
  /// matrix argument.
  /// </summary>
  internal NodeBase5 RebuildItem(
    string key,
    Matrix4 transform,
    Matrix4 baseTransform,
    PenSettings pen,
    Brush3 brush,
    System.Collections.Generic.List<Vector3D2> points)
  {
    if (string.IsNullOrEmpty((string) key))
      return (NodeBase5) null;
    NodeBase5 result = (NodeBase5) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        result = this.converter.ConvertNode(item, transform, baseTransform, (IMaskOptions) null, (Matrix4) null, pen, brush, points);
    }
    return result;
  }

  /// <summary>
  /// Removes the key only from the string-keyed store; id entries, path matrices and converter
  /// transforms are untouched. A missing key is a no-op, because Dictionary.Remove then returns
  /// false.
  /// </summary>
  internal void Remove(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      this.entries.Remove(key);
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Stores a handle that the converter creates for the entity, whereas AddItemSnapshot stores the
  /// converter's conversion of it. Both keep the first value added under a key and silently ignore
  /// later adds, so call Remove first to replace a value.
  /// </summary>
  internal void AddItem(string key, NodeBase5 entity)
  {
    if (entity == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      // Checking first avoids the ArgumentException that Dictionary.Add throws on a duplicate key.
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.CreateEntityHandle(entity));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  internal void AddItemSnapshot(string key, NodeBase5 entity)
  {
    if (entity == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      // The conversion runs inside the lock, so a slow conversion holds up every other call on the
      // cache.
      this.entries.Add(key, this.converter.ConvertEntity(entity));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Stores the page-numbered loop lists as a single converted item, which GetPageIndex turns back
  /// through ConvertBlockData. Null pages or an empty key do nothing.
  /// </summary>
  internal void AddPageIndex(
    string key,
    System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>> pages)
  {
    if (pages == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.ConvertLoopMap(pages));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Returns null for an empty or unknown key. The stored item is cast to GridData before
  /// conversion.
  /// </summary>
  internal System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>> GetPageIndex(
    string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>>) null;
    System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>> dictionary = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>>) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        dictionary = this.converter.ConvertBlockData(item as GridData);
    }
    return dictionary;
  }

  /// <summary>
  /// Transforms keyed by a double array are kept by the converter, not by this class, so Clear
  /// leaves them in place. The lock still serializes access to the converter.
  /// </summary>
  internal void SetTransform(double[] key, Transform2 transform)
  {
    if (transform == (Transform2) null || key == null)
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.converter == null)
        return;
      this.converter.CacheMatrix(key, transform);
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Unlike the string-keyed adds, this hands the value straight to the path cache's Add. How a
  /// repeated path is treated is decided there.
  /// </summary>
  internal void SetPath(string[] path, Matrix4 matrix)
  {
    if (matrix == null || path == null)
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.pathCache == null)
        return;
      this.pathCache.Add(path, matrix);
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Returns the converter's cached transform for the key, or null for a null key. The return
  /// inside the try still runs the finally block, which releases the lock.
  /// </summary>
  internal Transform2 GetTransform(double[] key)
  {
    if (key == null)
      return (Transform2) null;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.converter != null)
        return this.converter.FindCachedMatrix(key);
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
    return (Transform2) null;
  }

  internal Matrix4 GetPath(string[] path)
  {
    if (path == null)
      return (Matrix4) null;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.pathCache != null)
        return this.pathCache.Find(path);
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
    return (Matrix4) null;
  }

  /// <summary>
  /// Follows the same first-add-wins rule as the string-keyed adds, but keys the separate id store.
  /// Any long value, including zero or a negative number, is accepted as an id.
  /// </summary>
  internal void AddLongLayers(long id, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> loops)
  {
    if (loops == null)
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.idEntries == null)
        return;
      LabeledItem item;
      if (this.idEntries.TryGetValue(id, out item))
        return;
      this.idEntries.Add(id, this.converter.ConvertLoops(loops));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Loops added here are read back by GetLayers, which returns plain points with no transform
  /// applied.
  /// </summary>
  internal void AddLayers(string key, System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> loops)
  {
    if (loops == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.ConvertLoops(loops));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// The id has no guard, and an unknown id returns null. The three flags, the transform and the
  /// factor are passed unchanged to ConvertLoopsBack, which uses them to rebuild the loops.
  /// </summary>
  internal System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> GetLongLayers(
    long id,
    bool firstFlag,
    bool secondFlag,
    Matrix4 transform,
    float factor,
    bool thirdFlag)
  {
    System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> list = (System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.idEntries != null && this.idEntries.TryGetValue(id, out item))
        list = this.converter.ConvertLoopsBack(item as SegmentHolder, firstFlag, secondFlag, transform, factor, thirdFlag);
    }
    return list;
  }

  internal System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> GetLayers(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return (System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>) null;
    System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>> list = (System.Collections.Generic.List<System.Collections.Generic.List<Vector3D2>>) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        list = this.converter.ConvertLoopsPoints(item as SegmentHolder);
    }
    return list;
  }

  /// <summary>
  /// A single point list is stored through ConvertLoop. GetPoints reads it back through
  /// ConvertLoopTransformed, applying a transform and a rasterization quality.
  /// </summary>
  internal void AddPoints(string key, System.Collections.Generic.List<Vector3D2> points)
  {
    if (points == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.ConvertLoop(points));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  internal System.Collections.Generic.List<Vector3D2> GetPoints(
    string key,
    Matrix4 transform,
    bool flag,
    ZenviNor.ImageOptions.RasterizationQualityValue quality)
  {
    if (string.IsNullOrEmpty((string) key))
      return (System.Collections.Generic.List<Vector3D2>) null;
    System.Collections.Generic.List<Vector3D2> list = (System.Collections.Generic.List<Vector3D2>) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        list = this.converter.ConvertLoopTransformed(item as ItemArrayHolder, transform, flag, quality);
    }
    return list;
  }

  /// <summary>
  /// NaN is refused because GetValue returns NaN for an empty or missing key, so NaN serves as the
  /// miss value. Infinities are stored like any other float.
  /// </summary>
  internal void AddValue(string key, float value)
  {
    if (float.IsNaN(value) || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.CreateFloatHandle(value));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Returns NaN when nothing is found. Callers must test the result with float.IsNaN, since NaN
  /// never compares equal to itself.
  /// </summary>
  internal float GetValue(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return float.NaN;
    float num = float.NaN;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        num = this.converter.GetFloatValue(item as IndentState);
    }
    return num;
  }

  /// <summary>
  /// Stores a matrix in the string-keyed store, and GetPathEntry reads it back. This is separate
  /// from SetPath, which keys matrices by string array in pathCache.
  /// </summary>
  internal void AddPath(string key, Matrix4 matrix)
  {
    if (matrix == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.CreateMatrixHandle(matrix));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  internal Matrix4 GetPathEntry(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return (Matrix4) null;
    Matrix4 matrix = (Matrix4) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        matrix = this.converter.GetMatrixValue(item as IndentState);
    }
    return matrix;
  }

  /// <summary>
  /// Stores the font through CreateLayerHandle. GetImage casts the item to LayerHandle before
  /// converting it back.
  /// </summary>
  internal void AddImage(string key, TextFont2 font)
  {
    if (font == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.CreateLayerHandle(font));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  internal TextFont2 GetImage(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return (TextFont2) null;
    TextFont2 font = (TextFont2) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        font = this.converter.GetLayerValue(item as LayerHandle);
    }
    return font;
  }

  /// <summary>
  /// Stores the array through CreateVectorHandle. GetFloatArray casts the item to SlotIndexHolder
  /// on the way back.
  /// </summary>
  internal void AddFloatArray(string key, float[] values)
  {
    if (values == null || string.IsNullOrEmpty((string) key))
      return;
    object syncRoot = this.syncRoot;
    bool lockTaken = false;
    try
    {
      System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
      if (this.entries == null)
        return;
      LabeledItem item;
      if (this.entries.TryGetValue(key, out item))
        return;
      this.entries.Add(key, this.converter.CreateVectorHandle(values));
    }
    finally
    {
      if (lockTaken)
        System.Threading.Monitor.Exit(syncRoot);
    }
  }

  internal float[] GetFloatArray(string key)
  {
    if (string.IsNullOrEmpty((string) key))
      return (float[]) null;
    float[] numArray = (float[]) null;
    lock (this.syncRoot)
    {
      LabeledItem item;
      if (this.entries != null && this.entries.TryGetValue(key, out item))
        numArray = this.converter.GetVectorValue(item as SlotIndexHolder);
    }
    return numArray;
  }

  /// <summary>
  /// Runs its work only once. On the managed path it empties the stores, then disposes the
  /// converter under the lock, and finally marks the cache as disposed. Clear takes and releases
  /// the same lock first; Monitor locks are reentrant in any case.
  /// </summary>
  protected void Dispose3(bool disposing)
  {
    if (this.disposed)
      return;
    if (disposing)
    {
      this.Clear();
      lock (this.syncRoot)
        this.converter.Dispose();
    }
    this.disposed = true;
  }
}
/// <summary>
/// Wraps a point list by reference without copying it. GetPoints returns the same list instance, so
/// changes made through either side are visible to the other. A null list is accepted.
/// </summary>
internal sealed class PointListHolder
{
  private System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points;

  public PointListHolder(System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points)
  {
    this.SetPoints(points);
  }

  public System.Collections.Generic.List<ZenviNor.Primitives.Point3D> GetPoints()
  {
    return this.points;
  }

  private void SetPoints(System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points)
  {
    this.points = points;
  }
}
/// <summary>
/// Holds the bounding box of one item of an STP image. It is computed on the first call to
/// GetMinimum, GetMaximum or IsValid and reused after that.
/// </summary>
internal sealed class LazyStpBounds : IRangeSet
{
  private Vector3D2 minimum;
  private Vector3D2 maximum;
  private bool isValid;
  /// <summary>
  /// False until the first property read. It is never reset, so the bounds are computed at most
  /// once per instance.
  /// </summary>
  private bool isComputed;
  private ZenviNor.FileFormats.Stp.StpImage image;
  private int index;
  private object tag;

  /// <summary>
  /// Stores only the image and the item index. The private constructor chained through this()
  /// zeroes both corners and marks the bounds as not yet computed.
  /// </summary>
  public LazyStpBounds(ZenviNor.FileFormats.Stp.StpImage image, int index)
    : this()
  {
    this.image = image;
    this.index = index;
  }

  private LazyStpBounds()
  {
    this.isComputed = false;
    this.SetMinimum(Vector3D2.Zero);
    this.SetMaximum(Vector3D2.Zero);
  }

  [System.Runtime.CompilerServices.SpecialName]
  public Vector3D2 GetMinimum()
  {
    if (!this.isComputed)
    {
      this.ComputeBounds();
      this.isComputed = true;
    }
    return this.minimum;
  }

  private void SetMinimum(Vector3D2 value)
  {
    this.minimum = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public Vector3D2 GetMaximum()
  {
    if (!this.isComputed)
    {
      this.ComputeBounds();
      this.isComputed = true;
    }
    return this.maximum;
  }

  private void SetMaximum(Vector3D2 value)
  {
    this.maximum = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public bool IsValid()
  {
    if (!this.isComputed)
    {
      this.ComputeBounds();
      this.isComputed = true;
    }
    return this.isValid;
  }

  public object GetTag()
  {
    return this.tag;
  }

  /// <summary>
  /// Besides infinities and NaN, this also rejects exactly float.MaxValue and its negative.
  /// </summary>
  private bool IsFinite(float value)
  {
    return !float.IsInfinity(value) && !float.IsNaN(value) && ((double) value != 3.4028234663852886E+38 && (double) value != -3.4028234663852886E+38);
  }

  /// <summary>
  /// Builds a renderer over the image with FillMode.Alternate and asks it for the bounds at the
  /// stored index. On success the box counts as valid only if all six coordinates pass IsFinite. On
  /// failure both corners are zero and isValid stays false. The calling properties set isComputed
  /// after this returns.
  /// </summary>
  private void ComputeBounds()
  {
    if (this.isComputed)
      return;
    this.isValid = false;
    Vector3D2 min;
    Vector3D2 max;
    if (new StpRenderer(this.image, FillMode.Alternate).TryGetBounds(this.index, out min, out max))
    {
      this.minimum = min;
      this.maximum = max;
      this.isValid = this.IsFinite((float) this.minimum.GetX()) && this.IsFinite((float) this.minimum.GetY()) && this.IsFinite((float) this.minimum.GetZ()) && this.IsFinite((float) this.maximum.GetX()) && this.IsFinite((float) this.maximum.GetY()) && this.IsFinite((float) this.maximum.GetZ());
    }
    else
    {
      this.minimum = Vector3D2.Zero;
      this.maximum = Vector3D2.Zero;
    }
  }

  public void Clear()
  {
  }

  public void Resize(int size)
  {
  }

  /// <summary>
  /// Returns true only when the value lies within the tolerance of -1E20 or 1E20; at that magnitude
  /// this means being equal to one of them as a double. A value of 0 or any ordinary coordinate
  /// gives false.
  /// </summary>
  public bool Contains(double value)
  {
    return System.Math.Abs(value + 1E+20) < 9.9999997473787516E-05 || System.Math.Abs(value - 1E+20) < 9.9999997473787516E-05;
  }
}
internal static class ImageRenderer2
{
  /// <summary>
  /// Renders to a bitmap and copies its pixels out, then encodes them into the stream through a
  /// canvas built from a clone of options. The stream source and stale flag are set on the clone,
  /// not on options.
  /// </summary>
  public static void WriteImage(object userData, ToleranceValue tolerance, System.IO.Stream stream, ImageBase options, bool fillBackground)
  {
    int width;
    int height;
    int[] pixels = ImageRenderer2.ReadPixels(tolerance, options.GetLoader(), fillBackground, out width, out height);
    ImageRenderer2.SaveImage(userData, stream, options, width, height, pixels);
  }

  public static RasterCanvas Render(SizedElementBase image, ImageBase options, ZenviNor.Rectangle bounds)
  {
    ToleranceValue tolerance = image.CreateRenderer(options, FillMode.Winding, bounds);
    // An empty loader background makes fillBackground true, so fully transparent pixels are later
    // turned white.
    bool isEmpty = options.GetLoader().GetBackground().IsEmpty;
    if (image.GetMemoryStrategy().IsLimited())
    {
      using (ImageBase opt = options.Clone())
      {
        // Clamps the page index into 1..limit. With a limit of 5, an index of 0 or 7 becomes 5,
        // while 3 stays as it is.
        if (opt.GetPageIndex() > image.GetMemoryLimit() || opt.GetPageIndex() <= 0)
          opt.SetPageIndex(image.GetMemoryLimit());
        return ImageRenderer2.RenderVector(image.GetUserData(), tolerance, opt, isEmpty);
      }
    }
    // The raster path is tried first. An ArgumentException or OutOfMemoryException from it falls
    // back to the vector path with the same options.
    try
    {
      return ImageRenderer2.RenderRaster(image.GetUserData(), tolerance, options, isEmpty);
    }
    catch (System.ArgumentException ex)
    {
      return ImageRenderer2.RenderVector(image.GetUserData(), tolerance, options, isEmpty);
    }
    catch (System.OutOfMemoryException ex)
    {
      return ImageRenderer2.RenderVector(image.GetUserData(), tolerance, options, isEmpty);
    }
  }

  /// <summary>
  /// Renders at the renderer's own size with an empty bounds rectangle and writes the bitmap as
  /// BMP. The raster is disposed after writing.
  /// </summary>
  public static void WriteToStream(SizedElementBase image, RenderSettings2 settings, System.IO.Stream stream)
  {
    using (RasterImage3 raster = ImageRenderer2.RenderToBitmap(image.CreateRenderer(settings, FillMode.Winding, ZenviNor.Rectangle.Empty), settings))
      raster.Write6(stream, ImageFormatId.GetBmp());
  }

  /// <summary>
  /// Fits a content rectangle into a target box given in pixels, after converting the box to points
  /// at the given dpi. The content rectangle is clipBounds when both its sides are positive, and
  /// bounds otherwise.
  /// </summary>
  public static void ApplyViewport(
    VisitableNode2 node,
    float width,
    float height,
    float left,
    float top,
    float dpi,
    ZenviNor.RectangleF bounds,
    ZenviNor.RectangleF clipBounds)
  {
    width = (float) UnitConverter3.PixelsToPointsAtDpi((double) width, (double) dpi);
    height = (float) UnitConverter3.PixelsToPointsAtDpi((double) height, (double) dpi);
    left = (float) UnitConverter3.PixelsToPointsAtDpi((double) left, (double) dpi);
    top = (float) UnitConverter3.PixelsToPointsAtDpi((double) top, (double) dpi);
    bool hasClip = (double) clipBounds.Width > 0.0 && (double) clipBounds.Height > 0.0;
    float sourceWidth = hasClip ? clipBounds.Width : bounds.Width;
    float sourceHeight = hasClip ? clipBounds.Height : bounds.Height;
    // The scale is target size over source size, so a 100-point target over a 50-unit source gives
    // 2. A zero source size yields an infinite or NaN scale, because float division does not
    // throw.
    float scaleX = width / sourceWidth;
    float scaleY = height / sourceHeight;
    Transform2 transform = new Transform2();
    // Each Prepend applies before the transforms already in place. A point is therefore moved by
    // the negative clip offset (if any), then by the negative bounds offset, then scaled, then
    // moved by left and top.
    transform.Translate((double) left, (double) top, MatrixOrder.Prepend);
    transform.Scale((double) scaleX, (double) scaleY, MatrixOrder.Prepend);
    transform.Translate((double) -bounds.X, (double) -bounds.Y, MatrixOrder.Prepend);
    if (hasClip)
      transform.Translate((double) -clipBounds.X, (double) -clipBounds.Y, MatrixOrder.Prepend);
    node.SetCurrent(transform);
    // A positive offset adds a nested group covering the target box, with its own copy of the
    // transform. Otherwise any earlier nested group is removed.
    if ((double) left > 0.0 || (double) top > 0.0)
    {
      node.SetNestedEntity(ShapeGroup.FromBounds(new FloatRect(left, top, width, height)));
      node.GetNestedEntity().SetCurrent(transform.Clone());
    }
    else
      node.SetNestedEntity((ShapeGroup) null);
  }

  /// <summary>
  /// Draws to a bitmap, copies its pixels out, and lays them onto a fresh memory-backed canvas,
  /// which the caller owns.
  /// </summary>
  public static RasterCanvas RenderRaster(
    object userData,
    ToleranceValue tolerance,
    ImageBase options,
    bool fillBackground)
  {
    int width;
    int height;
    int[] pixels = ImageRenderer2.ReadPixels(tolerance, options.GetLoader(), fillBackground, out width, out height);
    RasterCanvas canvas = ImageRenderer2.CreateCanvas(userData, options, width, height);
    canvas.Layout(canvas.GetBounds(), pixels);
    return canvas;
  }

  /// <summary>
  /// Records drawing commands straight onto the canvas instead of going through an intermediate
  /// bitmap. The canvas is sized by the renderer's rounded scale and rounded offset, which serve as
  /// its width and height.
  /// </summary>
  private static RasterCanvas RenderVector(
    object userData,
    ToleranceValue tolerance,
    ImageBase options,
    bool fillBackground)
  {
    RasterCanvas canvas = ImageRenderer2.CreateCanvas(userData, options, tolerance.GetRoundedScale(), tolerance.GetRoundedOffset());
    CommandRecorder recorder = new CommandRecorder(canvas);
    recorder.SetUnits(GraphicsUnit.Pixel);
    recorder.SetTextRenderingHint(options.GetLoader().GetTextHint());
    recorder.SetSmoothingMode(options.GetLoader().GetSmoothing());
    DrawingRenderer2 renderer = new DrawingRenderer2(recorder);
    renderer.MeasureScale(tolerance, new ZenviNor.SizeF((float) tolerance.GetScale(), (float) tolerance.GetOffset()), 0.0f, 0.0f, (float) tolerance.GetRoundedScale(), (float) tolerance.GetRoundedOffset());
    // Background filling here works region by region: TileWriter2 hands each tile to
    // PixelBufferSource, which whitens the zero pixels in it.
    if (fillBackground)
      TileWriter2.WriteTiles(canvas.GetBounds(), (IBoundsAware) new ImageRenderer2.PixelBufferSource(canvas), (IContentSource) canvas);
    return canvas;
  }

  /// <summary>
  /// Creates a 96 dpi bitmap of the renderer's size and draws into it; the caller owns and must
  /// dispose the returned raster. An ArgumentException is rethrown with a message that adds the
  /// rounded size, keeping the original exception as the inner one.
  /// </summary>
  private static RasterImage3 RenderToBitmap(ToleranceValue tolerance, RenderSettings2 settings)
  {
    try
    {
      // Scale and offset are truncated to int, so 640.7 becomes 640.
      RasterImage3 raster = new RasterImage3((int) tolerance.GetScale(), (int) tolerance.GetOffset());
      using (BitmapRenderVisitor visitor = new BitmapRenderVisitor().WithTarget(raster))
      {
        raster.SetResolution(96f, 96f);
        using (RenderBridge bridge = RenderBridge.FromHandle(raster))
        {
          bridge.SetColor(UnitKind.Point);
          if (settings != null)
          {
            bridge.SetLayer((ColorMatrix3) settings.GetTextHint());
            bridge.SetStyle((Image2) settings.GetSmoothing());
          }
          visitor.ComputeFitScale(tolerance, tolerance.GetUnit(), new RenderContext2(raster, bridge), 0.0f, 0.0f, tolerance.GetUnit().GetX(), tolerance.GetUnit().GetY(), new System.Threading.CancellationToken());
        }
        return raster;
      }
    }
    catch (System.ArgumentException ex)
    {
      throw new System.ArgumentException(string.Format(ResourceStrings2.GetString(-923663380), (object) tolerance.GetRoundedScale(), (object) tolerance.GetRoundedOffset(), (object) ex.Message), (System.Exception) ex);
    }
  }

  /// <summary>
  /// Copies the bitmap into an array holding one int per pixel, width × height entries long (a 4×3
  /// bitmap gives 12). The array is returned after the bitmap has been disposed.
  /// </summary>
  private static int[] ReadPixels(ToleranceValue tolerance, RenderSettings2 settings, bool fillBackground, out int width, out int height)
  {
    using (RasterImage3 raster = ImageRenderer2.RenderToBitmap(tolerance, settings))
    {
      width = raster.GetWidth();
      height = raster.GetHeight();
      int[] numArray = new int[width * height];
      BitmapIo.ReadPixels(raster, numArray);
      if (fillBackground)
        ImageRenderer2.FillTransparent(numArray);
      return numArray;
    }
  }

  /// <summary>
  /// Builds a canvas over a stream source on the output stream, lays the pixels on it and saves it.
  /// Both the canvas and the cloned options are disposed afterwards.
  /// </summary>
  private static void SaveImage(
    object userData,
    System.IO.Stream stream,
    ImageBase options,
    int width,
    int height,
    int[] pixels)
  {
    using (ImageBase opt = options.Clone())
    {
      opt.SetSource((ZenviNor.Source) new ZenviNor.Sources.StreamSource(stream, false));
      opt.SetIsStale(true);
      using (RasterCanvas canvas = (RasterCanvas) CadRasterImage2.CreateFromSource(opt, width, height))
      {
        canvas.SetUserData(userData);
        canvas.Layout(canvas.GetBounds(), pixels);
        canvas.IgnoreAfterSave = true;
        canvas.Save5(stream, opt);
      }
    }
  }

  /// <summary>
  /// Builds a canvas of the given size over an in-memory stream, using a clone of options. If
  /// creation throws ImageCreateException, a LazyImageSource of the same size with no source is
  /// returned instead of propagating that exception.
  /// </summary>
  private static RasterCanvas CreateCanvas(object userData, ImageBase options, int width, int height)
  {
    try
    {
      using (ImageBase opt = options.Clone())
      {
        opt.SetSource((ZenviNor.Source) new ZenviNor.Sources.StreamSource((System.IO.Stream) new System.IO.MemoryStream()));
        opt.SetIsStale(true);
        RasterCanvas canvas = (RasterCanvas) CadRasterImage2.CreateFromSource(opt, width, height);
        canvas.SetUserData(userData);
        canvas.IgnoreAfterSave = true;
        return canvas;
      }
    }
    catch (ZenviNor.CadExceptions.ImageCreateException ex)
    {
      return (RasterCanvas) new LazyImageSource(null, width, height);
    }
  }

  /// <summary>
  /// Replaces only pixels equal to 0, meaning ARGB 0x00000000, with white. Other transparent or
  /// partly transparent colours keep their value.
  /// </summary>
  private static void FillTransparent(int[] pixels)
  {
    int num = ColorUtilities.GetWhiteArgb();
    for (int index = 0; index < pixels.Length; ++index)
    {
      if (pixels[index] == 0)
        pixels[index] = num;
    }
  }

  /// <summary>
  /// Adapter handed to TileWriter2. Each SetBounds call reads that region from the canvas, whitens
  /// its zero pixels and writes it back.
  /// </summary>
  private sealed class PixelBufferSource : ClippedDrawable2
  {
    private readonly RasterCanvas canvas;

    public PixelBufferSource(RasterCanvas canvas)
      : base(canvas.GetMemoryStrategy())
    {
      this.canvas = canvas;
    }

    public override void SetBounds(ZenviNor.Rectangle bounds)
    {
      int[] argb = this.canvas.ReadPixels(bounds);
      ImageRenderer2.FillTransparent(argb);
      this.canvas.Layout(bounds, argb);
    }

    public override ulong MeasureArea()
    {
      return 4;
    }
  }
}
/// <summary>
/// Handles Fsdirlist records without producing any plot object. The properties must be non-null, or
/// ArgumentNullException is thrown.
/// </summary>
internal sealed class DirListRecordHandler : EnumNameProvider
{
  [System.Runtime.CompilerServices.SpecialName]
  internal override MessageType GetEnumValue()
  {
    return MessageType.Fsdirlist;
  }

  internal override void ParseObject(
    ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
    out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
  {
    if (properties == null)
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455537));
    plotObject = (ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject) null;
  }
}
/// <summary>
/// Applies page size and resolution values from the record's items to properties. It never produces
/// a plot object.
/// </summary>
internal sealed class SetRecordHandler : EnumNameProvider
{
  [System.Runtime.CompilerServices.SpecialName]
  internal override MessageType GetEnumValue()
  {
    return MessageType.Set;
  }

  internal override void ParseObject(
    ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
    out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
  {
    if (properties == null)
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455664));
    plotObject = (ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject) null;
    foreach (CacheDescriptorBase entry in this.GetObjects())
    {
      FlaggedPltItem item = entry as FlaggedPltItem;
      // Only FlaggedPltItems whose IsEnabled returns false and whose index is a defined ItemCode
      // are applied; all other items are skipped.
      if (item != null && !item.IsEnabled() && System.Enum.IsDefined(typeof (ItemCode), (object) item.GetIndex()))
      {
        switch ((ItemCode) item.GetIndex())
        {
          case ItemCode.PageHeight:
            // The value is scaled by 1016/720, so 1440 becomes 2032. The Y range is reset to
            // 0..height, while the box's X extent is kept.
            float pageHeight = (float) item.GetValue() / 720f * 1016f;
            Offset2D min1 = properties.GetPointSettings().GetBoundingBox().GetMin();
            Offset2D max1 = properties.GetPointSettings().GetBoundingBox().GetMax();
            properties.GetPointSettings().GetBoundingBox().SetBounds(new Offset2D(min1.GetX(), 0.0f), new Offset2D(max1.GetX(), pageHeight));
            continue;
          case ItemCode.PageWidth:
            // Width uses the same scaling, so 720 becomes 1016. The X range becomes 0..width, and
            // the Y extent is kept.
            float pageWidth = (float) item.GetValue() / 720f * 1016f;
            Offset2D min2 = properties.GetPointSettings().GetBoundingBox().GetMin();
            Offset2D max2 = properties.GetPointSettings().GetBoundingBox().GetMax();
            properties.GetPointSettings().GetBoundingBox().SetBounds(new Offset2D(0.0f, min2.GetY()), new Offset2D(pageWidth, max2.GetY()));
            continue;
          case ItemCode.Resolution:
            // The resolution value is truncated to int.
            properties.SetResolution((int) item.GetValue());
            continue;
          default:
            continue;
        }
      }
    }
  }
}
/// <summary>
/// Replaces the passed record with a WmfEofRecord built from it and reports success without reading
/// from the stream.
/// </summary>
internal sealed class StreamWrapHandler : RecordReaderBase
{
  internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
  {
    WmfEofRecord eofRecord = new WmfEofRecord(record);
    record = (ShapeRecord5) eofRecord;
    return true;
  }
}
