/// <summary>
/// Wraps a list of elements held as either an array or a SegmentedList, sized by a plain length or
/// by a rectangle's area, and forwards the IList members to that list. Access by long index, the
/// long count and resizing handle only those two backing kinds: GetAt, SetAt and GetLongCount throw
/// FrameworkException for any other kind, and Resize leaves it unchanged. GetSegments validates a
/// linear range before enumerating it as BufferSegment3 pieces. GetRegionSegments clips a rectangle
/// to the bounds, turns it into such a range and wraps it in a run or tile enumerator. GetBlockSize
/// sets the block size that GetMaxPosition rounds to and that queue settings use as capacity.
/// </summary>
internal sealed class PixelBuffer8<T0> : TrackedResource, System.Collections.Generic.IList<T0>, System.Collections.Generic.ICollection<T0>, System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable
{
    /// <summary>
    /// Element count: either width times height of the area, or the given length. GetMaxPosition
    /// and full-range GetSegments use it.
    /// </summary>
    private readonly long length;
    /// <summary>
    /// Empty for length-based buffers. That makes GetRegionSegments throw NotSupportedException and
    /// makes GetBlockSize return 87040.
    /// </summary>
    private readonly ZenviNor.Rectangle bounds;
    private readonly T0 defaultValue;
    /// <summary>
    /// Backing list. ReleaseManagedResources sets it to null, and after that GetSegments throws
    /// NullReferenceException.
    /// </summary>
    private System.Collections.Generic.IList<T0> items;
    private bool useCache;
    public PixelBuffer8(System.Guid id, CacheNode cacheNode, long length, bool useCache, T0 defaultValue)
    : this(id, cacheNode, useCache, defaultValue)
    {
        bounds = ZenviNor.Rectangle.Empty;
        this.length = length;
        // A negative length is rejected with OverflowException.
        if (length < 0L)
        {
            throw new System.OverflowException();
        }

    }

    public PixelBuffer8(System.Guid id, CacheNode cacheNode, ZenviNor.Rectangle area, bool useCache, T0 defaultValue)
    : this(id, cacheNode, useCache, defaultValue)
    {
        area.Normalize();
        // Multiplying as long keeps large areas from overflowing int: 50000 by 50000 gives 2.5
        // billion, which is beyond the int range.
        length = (long)area.Width * (long)area.Height;
        bounds = area;
    }

    private PixelBuffer8(System.Guid id, CacheNode cacheNode, bool useCache, T0 defaultValue)
    : base(id, cacheNode)
    {
        this.useCache = useCache;
        this.defaultValue = defaultValue;
    }

    public override long GetMaxPosition()
    {
        // Rounds the byte size up to whole blocks. For example, a length-based buffer of 25000
        // four-byte elements holds 100000 bytes, and with block 87040 the result is (1 + 1) *
        // 87040 = 174080.
        long blockSize = GetBlockSize();
        long byteCount = length * ElementSizeCache<T0>.ElementSize;
        return (byteCount / blockSize + System.Math.Sign(byteCount % blockSize)) * blockSize;
    }

    public override ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public System.Collections.Generic.IList<T0> GetItems()
    {
        return items;
    }

    public T0[] GetArray()
    {
        // Returns null when the backing list is not an array.
        return items as T0[];
    }

    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    public long GetLongCount()
    {
        T0[] array = items as T0[];
        if (array != null)
        {
            return array.Length;
        }

        SegmentedList<T0> segmented = items as SegmentedList<T0>;
        if (segmented != null)
        {
            return segmented.LongCount();
        }

        throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923748431));
    }

    public bool IsReadOnly
    {
        get
        {
            return items.IsReadOnly;
        }
    }

    public T0 this[int index]
    {
        get
        {
            return items[index];
        }

        set
        {
            items[index] = value;
        }
    }

    /// <summary>
    /// The long index lets callers address an array or a segmented list past the int range that the
    /// IList indexer allows.
    /// </summary>
    public T0 GetAt(long index)
    {
        T0[] array = items as T0[];
        if (array != null)
        {
            return array[index];
        }

        SegmentedList<T0> segmented = items as SegmentedList<T0>;
        if (segmented != null)
        {
            return segmented.GetAt(index);
        }

        throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923748431));
    }

    public void SetAt(long index, T0 value)
    {
        T0[] array = items as T0[];
        if (array != null)
        {
            array[index] = value;
            return;
        }

        SegmentedList<T0> segmented = items as SegmentedList<T0>;
        if (segmented != null)
        {
            segmented[index] = value;
            return;
        }

        throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923748431));
    }

    public void Add(T0 item)
    {
        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(T0 item)
    {
        return items.Contains(item);
    }

    public void CopyTo(T0[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(T0 item)
    {
        return items.IndexOf(item);
    }

    public void Insert(int index, T0 item)
    {
        items.Insert(index, item);
    }

    public bool Remove(T0 item)
    {
        return items.Remove(item);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public System.Collections.Generic.IEnumerable<BufferSegment3<T0>> GetSegments(bool option)
    {
        return GetSegments(0L, length, option, true);
    }

    public System.Collections.Generic.IEnumerable<BufferSegment3<T0>> GetSegments(int start, int count, bool option)
    {
        return GetSegments((long)start, (long)count, option, true);
    }

    /// <summary>
    /// Start and count are long, yet their sum is checked against the int Count of the backing
    /// list.
    /// </summary>
    public System.Collections.Generic.IEnumerable<BufferSegment3<T0>> GetSegments(long start, long count, bool option, bool isFullRange)
    {
        if (items == null)
        {
            throw new System.NullReferenceException(ResourceStrings2.GetString(-923748502));
        }

        if (start < 0L)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923748533), ResourceStrings2.GetString(-923697690));
        }

        if (count < 0L)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923748528), ResourceStrings2.GetString(-923697758));
        }

        if (start + count > items.Count)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923359587), ResourceStrings2.GetString(-923697789));
        }

        return new RangeEnumerator<T0>(items, GetBounds(), start, count, option, isFullRange);
    }

    public System.Collections.Generic.IEnumerable<BufferSegment3<T0>> GetRegionSegments(ZenviNor.Rectangle area, bool useRuns)
    {
        ZenviNor.Rectangle current = bounds;
        if (current.IsEmpty)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923748571));
        }

        if (!area.IntersectsWith(bounds))
        {
            return new EmptyEnumerator<BufferSegment3<T0>>();
        }

        // Clipping the area to the bounds comes first. If the clipped area equals the whole
        // buffer, the full-range enumeration is used.
        area.Intersect(bounds);
        if (area == GetBounds())
        {
            return GetSegments(true);
        }

        // Offsets are row-major from the bounds' top-left corner. Trace with bounds (0,0,100,50)
        // and area (10,5,20,3): start = 100*5 + 10 = 510, and end = 100*8 + 30 - 100 = 730, one
        // past the area's last pixel. The range also takes in the columns outside the area between
        // rows.
        int start = current.Width * (area.Top - current.Top) + area.Left - current.Left;
        int end = current.Width * (area.Bottom - current.Top) + area.Right - current.Right;
        System.Collections.Generic.IEnumerable<BufferSegment3<T0>> segments = GetSegments((long)start, (long)(end - start), true, false);
        if (useRuns)
        {
            return new RasterRunEnumerator<T0>(area, bounds, segments.GetEnumerator(), GetStore());
        }

        return new RegionTileEnumerator<T0>(area, bounds, segments.GetEnumerator());
    }

    public void Resize(int newSize)
    {
        // Array.Resize replaces the array with a resized copy, so an array obtained earlier from
        // GetArray no longer reflects later changes. A segmented list is passed to Truncate
        // instead.
        if (newSize == Count)
        {
            return;
        }

        T0[] array = items as T0[];
        if (array != null)
        {
            System.Array.Resize<T0>(ref array, newSize);
            items = array;
            return;
        }

        SegmentedList<T0> segmented = items as SegmentedList<T0>;
        if (segmented != null)
        {
            segmented.Truncate(newSize);
        }
    }

    protected override void ReleaseManagedResources()
    {
        // The list's contents are disposed before the reference is cleared, then the base class
        // releases its own resources.
        MemoryUtility.DisposeList<T0>(items);
        items = null;
        base.ReleaseManagedResources();
    }

    private QueueSettings CreateQueueSettings(long timeout)
    {
        // Settings use the system temp path as the label, the given timeout, and one block as the
        // capacity.
        QueueSettings settings = QueueSettings.CreateDefault();
        settings.SetLabel(System.IO.Path.GetTempPath());
        settings.SetTimeout(timeout);
        settings.SetCapacity(GetBlockSize());
        return settings;
    }

    /// <summary>
    /// Block size in bytes, capped near 87040 bytes unless a single row is larger, which keeps
    /// blocks under the .NET large object heap threshold.
    /// </summary>
    private int GetBlockSize()
    {
        ZenviNor.Rectangle current = bounds;
        if (current.Width <= 0 || current.Height <= 0)
        {
            return 87040;
        }

        int elementSize = ElementSizeCache<T0>.ElementSize;
        int maxElements = 87040 / elementSize;
        // A buffer smaller than one block becomes a single block of exactly its size; for example,
        // 1000 four-byte elements give 4000 bytes.
        if (length < maxElements)
        {
            return elementSize * (int)length;
        }

        // Rounds down to whole rows, keeping at least one row, so no block splits a row; e.g. 8704
        // four-byte elements at width 100 give 87 rows, 34800 bytes.
        return System.Math.Max(1, maxElements / current.Width) * current.Width * elementSize;
    }
}
