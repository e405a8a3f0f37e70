using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using SelneNo;

/// <summary>
/// Image buffer.
/// </summary>
[Configuration(FormatKind.Binary)]
internal abstract class RawDataBuffer : DisposableObject, dkq
{
    /// <summary>
    /// Item count in buffer.
    /// </summary>
    [Serialized]
    protected long elementCount;

    // System's unique identifier for this image buffer
    private readonly Guid id;

    // Current pointer value.
    [Serialized]
    private long position;

    // *save buffer* execution guard.
    private long saveGuard;

    // A buffer is read-only when it's captured to be saved.
    private bool isReadOnly;

    private readonly MemoryTracker memoryTracker;

    /// <summary>
    /// Gets the <see cref="Type"/> of buffer elements.
    /// </summary>
    public abstract Type GetElementType2();

    /// <summary>
    /// Gets the <see cref="Rectangle"/> for current buffer.
    /// </summary>
    public abstract Rectangle GetBounds();

    /// <summary>
    /// Saves data in area of [<paramref name="pos" />, <paramref name="pos" /> + <paramref name="itemCount" />]
    /// items of current buffer.
    /// </summary>
    /// <param name="pos">Start position in buffer.</param>
    /// <param name="itemCount">Item count to be saved.</param>
    protected abstract void ApplyRange(long pos, long itemCount);

    [Serialized]
    protected internal PixelOrder storageLayout = PixelOrder.FlatArray;

    /// <summary>
    /// Creates new instance of <see cref="RawDataBuffer"/> class.
    /// </summary>
    [DefaultConstructor]
    protected RawDataBuffer()
    {
        this.id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates new instance of <see cref="RawDataBuffer"/> class.
    /// </summary>
    /// <param name="memoryTracker">The memory tracker of this buffer.</param>
    protected RawDataBuffer(MemoryTracker memoryTracker) : this()
    {
        this.memoryTracker = memoryTracker;
    }

    /// <summary>
    /// Gets the unique identifier of this buffer.
    /// </summary>
    public Guid GetInstanceId()
    {
        return this.id;
    }

    /// <summary>
    /// Gets the current pointer.
    /// </summary>
    public long GetPosition()
    {
        this.VerifyNotDisposed();

        return position;
    }

    /// <summary>
    /// Sets the current pointer.
    /// </summary>
    /// <param name="value">Pointer value.</param>
    public void SetPosition(long value)
    {
        this.VerifyNotDisposed();

        long prevCursor = this.position;
        var cursor = Math.Max(0, value);
        TrySave(prevCursor, cursor);
    }

    /// <summary>
    /// Gets the delegate which copies data from an array to image buffer.
    /// </summary>
    public ArrayWriter CreateWriter()
    {
        if (this.GetRawArray() != null)
        {
            return CopyFromArrayToBuffer;
        }

        tz blockSource = this.GetBlockSource();

        if (blockSource != null)
        {
            return blockSource.ttb;
        }

        throw new NotSupportedException();
    }

    /// <summary>
    /// Gets the delegate which copies data from image buffer to an array.
    /// </summary>
    public ArrayReader CreateReader()
    {
        if (this.GetRawArray() != null)
        {
            return (srcStart, dstArray, dstIndex, length) => { System.Array.Copy(this.GetRawArray(), srcStart, dstArray, dstIndex, length);};
        }

        tz blockSource = this.GetBlockSource();

        if (blockSource != null)
        {
            return blockSource.ttc;
        }

        throw new NotSupportedException();
    }

    /// <summary>
    /// Gets the count of elements in image buffer.
    /// </summary>
    public long GetElementCount()
    {
        return this.elementCount;
    }

    /// <summary>
    /// Gets the memory tracker of this buffer.
    /// </summary>
    /// <returns></returns>
    protected MemoryTracker GetCacheSettings()
    {
        return this.memoryTracker;
    }

    public void PreloadBuffer()
    {
        if (!this.isReadOnly)
        {
            var itemCount = Math.Min(this.GetCacheSettings()?.GetLimitBytes() ?? 8388608L, 8388608L);
            TrySave(0, itemCount);
        }
    }

    /// <summary>
    /// Copies items from stream to buffer.
    /// </summary>
    /// <param name="stream">Source stream.</param>
    /// <param name="dstStart">Start position in buffer.</param>
    /// <param name="itemCount">Item count to be copied from stream to buffer.</param>
    /// <param name="batchSize">Maximum size of bytes for one read action.</param>
    public void ReadFromStream(Stream stream, long dstStart, long itemCount, int batchSize)
    {
        int elementSize = Marshal.SizeOf(this.GetElementType2());
        System.Array readBuffer;

        // Read data in batch.
        // Total size of data array to be filled.
        long totalSizeInBytes = itemCount * elementSize;
        var totalReadBufferSizeInBytes = Math.Min(batchSize, totalSizeInBytes);
        long readItemCount = totalReadBufferSizeInBytes / elementSize;
        readBuffer = System.Array.CreateInstance(this.GetElementType2(), readItemCount);


        // Count of bytes to be written on target
        long numBytes = totalSizeInBytes;
        long startIndex = dstStart;

        while (numBytes != 0)
        {
            long endIndex = Math.Min(numBytes / elementSize, readBuffer.Length);
            int bytesRead = StreamHelper.ReadArray(stream, readBuffer, 0, (int)endIndex);
            if (bytesRead / elementSize != endIndex)
            {
                throw new InvalidDataException("The required bytes count was not read from RAW stream");
            }

            // Sets item range from stream to buffer.
            var setDataToBuffer = this.CreateWriter();
            setDataToBuffer(startIndex, readBuffer, 0, (int) endIndex);

            startIndex += endIndex;
            numBytes -= bytesRead;
        }
    }

    /// <summary>
    /// Copies items from another buffer to current buffer.
    /// </summary>
    /// <param name="buffer">Source buffer to be copied from.</param>
    /// <param name="dstStart">Start position in current buffer.</param>
    /// <param name="itemCount">Item count to be copied from another buffer to current buffer.</param>
    public void CopyFrom(RawDataBuffer buffer, long dstStart, long itemCount)
    {
        if (buffer.GetElementType2() != this.GetElementType2())
        {
            throw new InvalidOperationException("Can't copy buffer with different Data-type.");
        }

        long numBytes;
        int lastReadItemCount;


        // Size of one element in bytes
        int readItemCount = Marshal.SizeOf(this.GetElementType2());
        numBytes = itemCount * readItemCount;
        System.Array readBuffer;

        // Read data in batch.
        const long batchSize = 16384;

        // Total size of data array to be filled.
        long totalReadBufferSizeInBytes = Math.Min(batchSize, numBytes);
        long readItemCount1 = totalReadBufferSizeInBytes / readItemCount;
        readBuffer = System.Array.CreateInstance(this.GetElementType2(), readItemCount1);


        // Source start position.
        long dstIndexStart = 0L;
        var getDataFromBuffer = buffer.CreateReader();
        var setDataToBuffer = this.CreateWriter();
        while (numBytes > 0)
        {
            lastReadItemCount = (int) Math.Min(readBuffer.Length, numBytes/readItemCount);
            getDataFromBuffer(dstIndexStart, readBuffer, 0, lastReadItemCount);
            setDataToBuffer(dstStart, readBuffer, 0, lastReadItemCount);

            dstStart += lastReadItemCount;
            dstIndexStart += lastReadItemCount;

            numBytes -= lastReadItemCount*readItemCount;
        }
    }

    protected override void ReleaseUnmanagedResources()
    {
        base.ReleaseUnmanagedResources();

        this.GetCacheSettings()?.RemoveItem(id);
    }

    /// <summary>
    /// This is virtual method for rewrite in the descendants or any other type of data source.
    /// </summary>
    /// <returns>Should be rewritten in inherited classes</returns>
    protected virtual System.Array GetRawArray()
    {
        return null;
    }

    protected virtual tz GetBlockSource()
    {
        return null;
    }

    private static long ClampCursor(long count)
    {
        if (count > 0)
            count = GeometryMath.Clamp(count, 524288L, Math.Max(count, 1048576L));
        return Math.Max(count, 0);
    }

    private void CopyFromBufferToArray(long srcStart, System.Array dstArray, int dstIndex, int length)
    {
        System.Array.Copy(this.GetRawArray(), srcStart, dstArray, dstIndex, length);
    }

    private void CopyFromArrayToBuffer(long dstStart, System.Array srcArray, int srcIndex, int srcLength)
    {
        System.Array.Copy(srcArray, srcIndex, this.GetRawArray(), dstStart, srcLength);
    }

    private bool TrySave(long prevCursor, long cursor)
    {
        cursor = this.ComputeSaveCursor(prevCursor, cursor, out var saveCursor, out var reuseIfPossible);

        if (isReadOnly && reuseIfPossible)
        {
            return true;
        }

        // Only allow one thread to save this buffer data
        if (Interlocked.CompareExchange(ref saveGuard, 1, 0) == 0)
        {
            try
            {
                if (this.Disposed)
                {
                    return false;
                }

                this.ApplyRange(prevCursor, saveCursor);

                isReadOnly = true;
            }
            finally
            {
                position = cursor;
                Interlocked.Exchange(ref saveGuard, 0);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    private long ComputeSaveCursor(long prevCursor, long cursor, out long saveCursor, out bool reuseIfPossible)
    {
        cursor = this.ClampToCapacity(cursor, out var lastSavedItemCount);
        saveCursor = cursor;

        const int saveFlushGap = 1 << 21; // 2M

        reuseIfPossible = false;
        if (saveCursor > 0)
        {
            var delta = Math.Abs((double) (saveCursor - lastSavedItemCount));

            // Skip flushing current page if not too many items.
            if (delta < saveFlushGap || (delta < 2*saveFlushGap && delta*3 <= lastSavedItemCount))
            {
                saveCursor = 0;
            }

            reuseIfPossible = prevCursor >= saveFlushGap && saveCursor > 0 &&
                              Math.Abs(saveCursor - prevCursor) < 2*saveFlushGap;
        }

        reuseIfPossible = reuseIfPossible || prevCursor == cursor;
        return cursor;
    }

    private long ClampToCapacity(long cursor, out long lastSavedItemCount)
    {
        long cursor1 = cursor;
        cursor1 = ClampCursor(cursor1);
        lastSavedItemCount = this.elementCount*ArrayHelper2.GetElementSize(this.GetElementType2() ?? typeof(int));
        if (lastSavedItemCount == 0)
            lastSavedItemCount = cursor1;
        cursor1 = Math.Min(cursor1, lastSavedItemCount);
        return cursor1;
    }

    public delegate void ArrayWriter(long dstStart, Array srcArray, int srcIndex, int srcLength);
    public delegate void ArrayReader(long srcStart, Array dstArray, int dstIndex, int length);
}
