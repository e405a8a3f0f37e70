using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// A list of elements stored in blocks, optionally laid out over a rectangular area.
/// </summary>
/// <typeparam name="T">The element type.</typeparam>
internal sealed class TiledBuffer<T> : StreamBackedResource, IList<T>
{
    /// <summary>
    /// Default block size in bytes, used when there are no bounds.
    /// </summary>
    private const int BlockByteSize = 87040;

    private readonly long length;
    private readonly Rectangle bounds;
    private readonly T defaultValue;
    private IList<T> items;
    private bool isCached;

    public TiledBuffer(Guid id, BlockKind kind, long count, bool cached, T defaultValue)
        : this(id, kind, cached, defaultValue)
    {
        bounds = Rectangle.Empty;
        length = count;
        // The length is stored before the sign check, but a negative count still fails
        // construction.
        if (count < 0L)
        {
            throw new OverflowException();
        }
    }

    public TiledBuffer(Guid id, BlockKind kind, Rectangle area, bool cached, T defaultValue)
        : this(id, kind, cached, defaultValue)
    {
        // The area is normalised first so the element count is width times height of a positive
        // rectangle.
        area.Normalize();
        length = (long)area.Width * area.Height;
        bounds = area;
    }

    private TiledBuffer(Guid id, BlockKind kind, bool cached, T defaultValue)
        : base(id, kind)
    {
        isCached = cached;
        this.defaultValue = defaultValue;
    }

    /// <summary>
    /// Gets the length in bytes, rounded up to whole blocks.
    /// </summary>
    /// <returns>The length.</returns>
    public override long GetLength()
    {
        long blockSize = GetBlockByteSize();
        long totalBytes = length * ElementSize<T>.ElementSize2;
        // Adds one block when there is a remainder: 100 bytes in blocks of 64 give 2 blocks, 128
        // bytes.
        long blocks = totalBytes / blockSize + Math.Sign(totalBytes % blockSize);
        return blocks * blockSize;
    }

    /// <summary>
    ///  Gets the bounds of the data.
    /// </summary>
    /// <returns>The bounds.</returns>
    public override Rectangle GetBounds()
    {
        return bounds;
    }

    /// <summary>
    ///  Gets the items of the data.
    /// </summary>
    /// <returns>The items.</returns>
    public IList<T> GetBackingList()
    {
        return items;
    }

    /// <summary>
    /// Converts the items to array.
    /// </summary>
    /// <returns>Array of items.</returns>
    public T[] GetArray()
    {
        return items as T[];
    }

    /// <summary>
    /// Gets the number of elements contained.
    /// </summary>
    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    /// <summary>
    /// Gets the number of elements contained.
    /// </summary>
    /// <returns>The number of elements.</returns>
    public long GetLongLength()
    {
        T[] array = items as T[];
        if (array != null)
        {
            return array.LongLength;
        }

        ResizableBuffer<T> buffer = items as ResizableBuffer<T>;
        if (buffer != null)
        {
            return buffer.aiko();
        }

        throw new FrameworkException(StringTable.DecodeString(2109670918));
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
    /// </summary>
    public bool IsReadOnly
    {
        get
        {
            return items.IsReadOnly;
        }
    }

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get or set.</param>
    /// <value>The element at the specified index.</value>
    public T this[int index]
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
    /// Gets the element at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The element.</returns>
    public T GetLongItem(long index)
    {
        T[] array = items as T[];
        if (array != null)
        {
            return array[index];
        }

        ResizableBuffer<T> buffer = items as ResizableBuffer<T>;
        if (buffer != null)
        {
            return buffer.aikw(index);
        }

        throw new FrameworkException(StringTable.DecodeString(2109670918));
    }

    /// <summary>
    /// Sets the element at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="value">The value.</param>
    public void SetLongItem(long index, T value)
    {
        T[] array = items as T[];
        if (array != null)
        {
            array[index] = value;
            return;
        }

        ResizableBuffer<T> buffer = items as ResizableBuffer<T>;
        if (buffer != null)
        {
            buffer[index] = value;
            return;
        }

        throw new FrameworkException(StringTable.DecodeString(2109670918));
    }

    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void Add(T item)
    {
        items.Add(item);
    }

    /// <summary>
    /// Clears all items.
    /// </summary>
    public void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// Determines whether the object contains the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>True if the object contains the specified item.</returns>
    public bool Contains(T item)
    {
        return items.Contains(item);
    }

    /// <summary>
    /// Copies to.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="arrayIndex">Index of the array.</param>
    public void CopyTo(T[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Gets the index of the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>The index.</returns>
    public int IndexOf(T item)
    {
        return items.IndexOf(item);
    }

    /// <summary>
    /// Inserts the item at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="item">The item.</param>
    public void Insert(int index, T item)
    {
        items.Insert(index, item);
    }

    /// <summary>
    /// Removes the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>True if item removed successfully.</returns>
    public bool Remove(T item)
    {
        return items.Remove(item);
    }

    /// <summary>
    /// Removes at.
    /// </summary>
    /// <param name="index">The index.</param>
    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public IEnumerable<SourceRegion<T>> GetBlocks(bool readOnly)
    {
        return this.EnumerateBlocks(0L, length, readOnly, true);
    }

    public IEnumerable<SourceRegion<T>> GetBlockRange(int start, int count, bool readOnly)
    {
        return this.EnumerateBlocks(start, count, readOnly, true);
    }

    public IEnumerable<SourceRegion<T>> EnumerateBlocks(long start, long count, bool readOnly, bool alignToBounds)
    {
        if (items == null)
        {
            throw new NullReferenceException(StringTable.DecodeString(2109671001));
        }

        if (start < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671032), StringTable.DecodeString(2109572832));
        }

        if (count < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109671015), StringTable.DecodeString(2109572644));
        }

        // The range must lie inside the current items, not the declared length.
        if (start + count > items.Count)
        {
            throw new ArgumentException(StringTable.DecodeString(2109587014), StringTable.DecodeString(2109572679));
        }

        return new RectangleSubsetEnumerator<T>(items, GetBounds(), start, count, readOnly, alignToBounds);
    }

    public IEnumerable<SourceRegion<T>> EnumerateRegion(Rectangle area, bool writeBack)
    {
        // Region access needs a buffer built from a rectangle.
        if (bounds.IsEmpty)
        {
            throw new NotSupportedException(StringTable.DecodeString(2109670802));
        }

        if (!area.IntersectsWith(bounds))
        {
            return new EmptyEnumerator<SourceRegion<T>>();
        }

        area.Intersect(bounds);
        // A request covering the whole bounds reads all blocks directly.
        if (area == GetBounds())
        {
            return GetBlocks(true);
        }

        // Linear indices are row-major within bounds: row offset times width plus column offset.
        int start = bounds.Width * (area.Top - bounds.Top) + area.Left - bounds.Left;
        int end = bounds.Width * (area.Bottom - bounds.Top) + area.Right - bounds.Right;
        IEnumerable<SourceRegion<T>> blocks = EnumerateBlocks(start, end - start, true, false);
        if (writeBack)
        {
            return new TileRegionEnumerator2<T>(area, bounds, blocks.GetEnumerator(), GetStore());
        }

        return new TileRegionEnumerator<T>(area, bounds, blocks.GetEnumerator());
    }

    /// <summary>
    /// Resizes the backing storage to the specified number of elements.
    /// </summary>
    /// <param name="count">Count value.</param>
    public void Resize(int count)
    {
        // Only array or resizable buffer storage is resized; other lists are left as they are.
        if (count == Count)
        {
            return;
        }

        if (items is T[])
        {
            T[] array = (T[])items;
            Array.Resize<T>(ref array, count);
            items = array;
            return;
        }

        if (items is ResizableBuffer<T>)
        {
            ResizableBuffer<T> buffer = (ResizableBuffer<T>)items;
            buffer.ailc(count);
        }
    }

    protected override void ReleaseManagedResources()
    {
        ArrayHelper2.DisposeIfDisposable<T>(items);
        items = null;
        base.ReleaseManagedResources();
    }

    private ImageSource3 CreateStorage(long offset)
    {
        ImageSource3 storage = ImageSource3.kgt();
        storage.kgt(System.IO.Path.GetTempPath());
        storage.kgt(offset);
        storage.kgt(GetBlockByteSize());
        return storage;
    }

    private int GetBlockByteSize()
    {
        // Without bounds the fixed block size is used.
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return BlockByteSize;
        }

        int elementSize = ElementSize<T>.ElementSize2;
        int maxElements = BlockByteSize / elementSize;
        // A buffer smaller than one block gets a block sized to exactly its elements.
        if (length < maxElements)
        {
            return elementSize * (int)length;
        }

        // Otherwise the block holds whole rows only, so a tile never splits a row.
        int rows = Math.Max(1, maxElements / bounds.Width);
        return rows * bounds.Width * elementSize;
    }
}
