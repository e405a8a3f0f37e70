/*
 * Wraps a list of pixel or sample values as a raster buffer whose element count may exceed int
 * range. The items may be a plain array, a block source or any other list. SetItems caches the
 * array and block-source views so that access paths try the array first, then the block source,
 * then the generic list. The count lives in the inherited elementCount and is kept in step by
 * SetItems, ResizeBuffer and the serialized length. GetRegion hands out region views that are
 * checked against this count.
 */
#pragma warning disable

[Configuration(FormatKind.Explicit)]
internal sealed class RasterBuffer2<T> : RawDataBuffer, System.Collections.Generic.IList<T>, System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable, IRasterBuffer
{
    [Serialized]
    private SelneNo.Rectangle bufferBounds;

    /// <summary>
    /// The default element value given at construction.
    /// </summary>
    [Serialized]
    private T fillValue;

    private System.Collections.Generic.IList<T> items;

    [Serialized]
    private bool externalBuffer;

    /// <summary>
    /// Non-null only when the items list is a BlockSource; it is set together with the items in
    /// SetItems.
    /// </summary>
    private BlockSource<T> blockSource;

    /// <summary>
    /// Non-null only when the items list is a T[], giving the indexers a direct array path.
    /// </summary>
    private T[] itemArray;

    public RasterBuffer2(MemoryTracker memoryManager, long length, bool isExternalBuffer, T defaultValue, PixelOrder pixelOrder) : this(memoryManager, isExternalBuffer, defaultValue, pixelOrder)
    {
        bufferBounds = SelneNo.Rectangle.Empty;
        // This constructor attaches no items; it only records empty bounds and the count.
        elementCount = length;

        if (length < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522791085), length.ToString());
        }
    }

    public RasterBuffer2(MemoryTracker memoryManager, SelneNo.Rectangle bounds, bool isExternalBuffer, T defaultValue, PixelOrder pixelOrder) : this(memoryManager, isExternalBuffer, defaultValue, pixelOrder)
    {
        bounds.Normalize();
        // Width and height are widened to long before multiplying, so large areas do not overflow
        // int: 50000 by 50000 gives 2,500,000,000.
        elementCount = ((long) bounds.Width) * ((long) bounds.Height);
        bufferBounds = bounds;
    }

    public RasterBuffer2(int[] buffer, MemoryTracker memoryManager, SelneNo.Rectangle bounds) : base(memoryManager)
    {
        // The area must fit in the given array. The count then comes from the array's length, not
        // from the area.
        if (bounds.Width * bounds.Height > buffer.Length)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522791062));
        }

        // The cast yields the array itself when T is int. If the runtime rejects the cast, the
        // items stay null and the count becomes 0.
        SetItems((object) buffer as System.Collections.Generic.IList<T>);
        bufferBounds = bounds;
    }

    [DefaultConstructor]
    private RasterBuffer2()
    {
        // This empty parameterless constructor is required for serialization.
    }

    /// <summary>
    /// Shared setup for the public constructors; storageLayout is an inherited field.
    /// </summary>
    private RasterBuffer2(MemoryTracker memoryManager, bool isExternalBuffer, T defaultValue, PixelOrder pixelOrder) : base(memoryManager)
    {
        externalBuffer = isExternalBuffer;
        fillValue = defaultValue;
        storageLayout = pixelOrder;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Type GetElementType2()
    {
        return typeof(T);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SelneNo.Rectangle GetBounds()
    {
        return bufferBounds;
    }

    public System.Collections.Generic.IList<T> GetItems()
    {
        return items;
    }

    private void SetItems(System.Collections.Generic.IList<T> list)
    {
        items = list;
        // Both cached views are refreshed on every call. Passing null clears them and sets the
        // count to 0.
        blockSource = list as BlockSource<T>;
        SetArray(list as T[]);

        long count;
        if (blockSource == null)
        {
            count = list != null ? list.Count : 0;
        }
        else
        {
            count = blockSource.GetLength();
        }

        elementCount = count;
    }

    public T[] GetArray()
    {
        return itemArray;
    }

    private void SetArray(T[] array)
    {
        itemArray = array;
    }

    public int Count
    {
        get
        {
            // Counts above int.MaxValue do not survive this cast, while GetLongCount returns the
            // full value.
            return (int) elementCount;
        }
    }

    public long GetLongCount()
    {
        return elementCount;
    }

    public bool IsReadOnly => GetItems().IsReadOnly;

    /// <summary>
    /// Serialized before the items (Order 1, then 2), so the count is restored first. When no items
    /// exist yet, the position is reset to 0.
    /// </summary>
    [Serialized(Order = 1)]
    private long SerializedLength
    {
        get => elementCount;
        set
        {
            elementCount = value;

            if (GetItems() == null)
            {
                SetPosition(0);
            }
        }
    }

    [Serialized(Order = 2)]
    private System.Collections.Generic.IList<T> SerializedItems => GetItems();

    /// <summary>
    /// The int indexer uses the array when there is one and otherwise the list, without the
    /// block-source path that GetAt takes.
    /// </summary>
    public T this[int index]
    {
        get
        {
            if (GetArray() != null)
            {
                return GetArray()[index];
            }

            return GetItems()[index];
        }
        set
        {
            if (GetArray() != null)
            {
                GetArray()[index] = value;
            }
            else
            {
                GetItems()[index] = value;
            }
        }
    }

    /// <summary>
    /// Lookup order is array, then block source, then plain list. A plain list cannot reach indices
    /// of int.MaxValue or above, so those throw FrameworkException.
    /// </summary>
    public T GetAt(long index)
    {
        if (GetArray() != null)
        {
            return GetArray()[index];
        }

        if (blockSource != null)
        {
            return blockSource.GetItem(index);
        }

        if (index < int.MaxValue)
        {
            return items[(int) index];
        }

        throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522791067));
    }

    /// <summary>
    /// Follows the same order and index limit as GetAt.
    /// </summary>
    public void SetAt(long index, T value)
    {
        if (GetArray() != null)
        {
            GetArray()[index] = value;
        }
        else if (blockSource != null)
        {
            blockSource[index] = value;
        }
        else
        {
            if (index < int.MaxValue)
            {
                items[(int) index] = value;
            }
            else
            {
                throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522791067));
            }
        }
    }

    /// <summary>
    /// These list operations go straight to the items and do not update elementCount.
    /// </summary>
    public void Add(T item)
    {
        GetItems().Add(item);
    }

    public void Clear()
    {
        GetItems().Clear();
    }

    public bool Contains(T item)
    {
        return GetItems().Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        GetItems().CopyTo(array, arrayIndex);
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        return GetItems().GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(T item)
    {
        return GetItems().IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        GetItems().Insert(index, item);
    }

    public bool Remove(T item)
    {
        return GetItems().Remove(item);
    }

    public void RemoveAt(int index)
    {
        GetItems().RemoveAt(index);
    }

    /// <summary>
    /// Reports the array length times the element size, or the block source's own memory figure.
    /// Any other list reports 0.
    /// </summary>
    public override long GetBufferCapacity()
    {
        if (GetArray() != null)
        {
            return GetArray().Length * ArrayHelper2.GetElementSize(GetArray().GetType().GetElementType());
        }

        if (blockSource != null)
        {
            return blockSource.GetSystemMemorySize();
        }

        return 0;
    }

    public System.Collections.Generic.IEnumerable<BufferRegion<T>> GetRegion(bool autoUpdate)
    {
        return GetRegion(0, elementCount, autoUpdate, true);
    }

    public System.Collections.Generic.IEnumerable<BufferRegion<T>> GetRegion(int offset, int length, bool autoUpdate)
    {
        return GetRegion((long) offset, (long) length, autoUpdate, true);
    }

    /// <summary>
    /// Checks run in this order: not disposed, items present, non-negative offset and length, then
    /// offset + length within the count. With 100 elements, offset 90 and length 20 is rejected
    /// because 110 &gt; 100.
    /// </summary>
    public System.Collections.Generic.IEnumerable<BufferRegion<T>> GetRegion(long offset, long length, bool autoUpdate, bool autoResize)
    {
        VerifyNotDisposed();

        if (GetItems() == null)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1522789712));
        }

        if (offset < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522789681), StringTable.GetString(1522899476));
        }

        if (length < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522789690), StringTable.GetString(1522899664));
        }

        if (offset + length > elementCount)
        {
            throw new System.ArgumentException(StringTable.GetString(1522899602));
        }

        return new BlockSink<T>(GetItems(), GetBounds(), offset, length, autoUpdate, autoResize);
    }

    public override void ResizeBuffer(int count)
    {
        // A count equal to the current Count needs no work.
        if (count == Count)
        {
            return;
        }

        var array = GetItems() as T[];
        if (array != null)
        {
            // Array.Resize copies into a new array of the new size, so SetItems must run to
            // refresh the cached views. A block source resizes itself in place. Any other list is
            // left as it is, while elementCount still takes the new count.
            System.Array.Resize(ref array, count);
            SetItems(array);
        }
        else
        {
            if (GetItems() is BlockSource<T> source)
            {
                source.Resize(count);
            }
        }

        elementCount = count;
    }

    protected override void ReleaseManagedResources()
    {
        // The items are disposed where possible and then detached, which also zeroes the count,
        // before the base class releases its own resources.
        ArrayCopier.DisposeIfPossible<T>(GetItems());
        SetItems(null);
        base.ReleaseManagedResources();
    }

    protected override System.Array GetRawArray()
    {
        // Null unless the items are a T[].
        return GetArray();
    }

    protected override IBlockStorage GetBlockSource()
    {
        return GetItems() as IBlockStorage;
    }
}
