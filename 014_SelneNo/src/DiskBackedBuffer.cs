/*
 * Base for typed buffers whose element count is kept in bufferLength and whose in-memory part is
 * resized through the subclass's FlushRange. Requests from ResizeInMemory and EnsureBuffered pass
 * through ComputeCapacity, which caps them at the data's byte size and decides whether a change is
 * big enough to flush. An interlocked flag lets one resize run at a time. Element access goes
 * through read/write delegates backed by either a subclass array or a segment owner, and CopyFrom
 * and ReadFromStream move data in blocks through them.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using SelneNo;
using SelneNo.CoreExceptions;
using Newtonsoft.Json;

[JsonObject(memberSerialization: MemberSerialization.OptIn)]
internal abstract partial class DiskBackedBuffer : SelneNo.DisposableObject, ILongValue
{
    [JsonProperty]
    protected long bufferLength;

    /// <summary>
    /// Generated per construction and not serialized, so a deserialized buffer gets a new id. This
    /// id is the key used to remove the buffer from the pool.
    /// </summary>
    private readonly Guid instanceId;

    [JsonProperty]
    private long inMemoryBufferSize;

    /// <summary>
    /// Holds 0 when free and 1 while a resize runs; it is changed only through Interlocked.
    /// </summary>
    private long resizeLock;

    private bool isBuffered;

    private readonly BufferPool2 bufferPool;

    [JsonProperty]
    protected internal BufferStorage DiskStorageType = BufferStorage.FlatArray;
    public abstract Type ElementType { get; }
    public abstract Rectangle BufferRect { get; }

    protected abstract void FlushRange(long oldSize, long newSize);

    protected DiskBackedBuffer(BufferPool2 bufferManager)
        : this()
    {
        bufferPool = bufferManager;
    }

    [JsonConstructor]
    protected DiskBackedBuffer()
    {
        // a new id for this buffer
        instanceId = Guid.NewGuid();
    }

    public Guid GetInstanceId()
    {
        return instanceId;
    }

    public long GetInMemoryBufferSize()
    {
        VerifyNotDisposed();

        return inMemoryBufferSize;
    }

    public void ResizeInMemory(long lengthInBytes)
    {
        VerifyNotDisposed();

        long currentSize = inMemoryBufferSize;
        // Negative requests are treated as 0.
        long requestedSize = Math.Max(0L, lengthInBytes);
        TryResize(currentSize, requestedSize);
    }

    public WriteDelegate GetWriter()
    {
        // An array from the subclass takes priority over a segment owner. With neither, both
        // GetWriter and GetReader throw NotSupportedException.
        if (GetStorageArray() != null)
        {
            return WriteToArray;
        }

        ISegmentOwner storage = GetStorageProvider();
        if (storage != null)
        {
            return storage.__n501bfd94af558c7e0faaeaeb;
        }

        throw new NotSupportedException();
    }

    public ReadDelegate GetReader()
    {
        if (GetStorageArray() != null)
        {
            return ReadFromArray;
        }

        ISegmentOwner storage = GetStorageProvider();
        if (storage != null)
        {
            return storage.__n729be7432b17bb38df8a20a1;
        }

        throw new NotSupportedException();
    }

    public long GetBufferLength()
    {
        return bufferLength;
    }

    protected BufferPool2 GetCache()
    {
        return bufferPool;
    }

    public void EnsureBuffered()
    {
        if (isBuffered)
        {
            return;
        }

        // The limit is the pool's effective limit but never more than 8388608 bytes; that same
        // value is used when there is no pool.
        long limit = Math.Min(GetCache()?.GetEffectiveLimitBytes() ?? 8388608L, 8388608L);
        TryResize(0L, limit);
    }

    public void ReadFromStream(Stream source, long offset, long elements, int maxBlockSize)
    {
        var sizeInBytes = Marshal.SizeOf(ElementType);
        long length = elements * sizeInBytes;
        // For 4-byte elements, 10 elements and maxBlockSize 16: length is 40 bytes and blocks hold
        // 4 elements. The loop reads 4, 4 and 2 elements, with remains going 40, 24, 8, 0.
        long blockElements = Math.Min(maxBlockSize, length) / sizeInBytes; // elements number per one block
        var readBuffer = Array.CreateInstance(ElementType, blockElements);
        var remains = length;
        while (remains != 0)
        {
            var read = Math.Min(remains / sizeInBytes, readBuffer.Length);
            var numBytesRead = StreamHelpers2.ReadIntoArray(source, readBuffer, 0, (int)read);
            // A short read fails the whole call, and elements already written stay written.
            if (numBytesRead / sizeInBytes != read)
            {
                throw new InvalidDataException("Not Enough Data");
            }

            // offset counts elements in the destination, while remains counts bytes.
            GetWriter()(offset, readBuffer, 0, (int)read);
            offset += read;
            remains -= numBytesRead;
        }
    }

    public void CopyFrom(DiskBackedBuffer source, long offset, long elements)
    {
        // Element types must match exactly because blocks are copied as typed arrays.
        if (source.ElementType != ElementType)
        {
            throw new InvalidOperationException();
        }

        int sizeInBytes = Marshal.SizeOf(ElementType);
        long remainingBytes = elements * sizeInBytes;
        // Blocks are at most 16384 bytes, e.g. 4096 elements of a 4-byte type.
        long blockElements = Math.Min(16384L, remainingBytes) / sizeInBytes; // elements number per one block
        var array = Array.CreateInstance(ElementType, blockElements);
        long defaultOffsetValue = 0L;
        int count;

        ReadDelegate readMethod = source.GetReader();
        WriteDelegate writeToMethod = GetWriter();
        while (remainingBytes > 0L)
        {
            count = (int)Math.Min(array.Length, remainingBytes / sizeInBytes);
            // The source is always read from element 0, while the destination starts at offset.
            readMethod(defaultOffsetValue, array, 0, count);
            writeToMethod(offset, array, 0, count);
            offset += count;
            defaultOffsetValue += count;
            remainingBytes -= count * sizeInBytes;
        }
    }

    protected override void ReleaseUnmanagedResources()
    {
        base.ReleaseUnmanagedResources();

        // The pool entry is keyed by instanceId.
        GetCache()?.TryRemoveBuffer(instanceId);
    }

    protected virtual Array GetStorageArray()
    {
        return null;
    }

    protected virtual ISegmentOwner GetStorageProvider()
    {
        return null;
    }

    private static long AlignCapacity(long bytes)
    {
        if (bytes > 0L)
        {
            // Positive requests get a lower bound of 524288 bytes; the upper bound passed is never
            // below the request itself.
            bytes = GeometryHelper3.Clamp(bytes, 524288L, Math.Max(bytes, 1048576L));
        }

        return Math.Max(bytes, 0L);
    }

    private void ReadFromArray(long location, Array buffer, int offset, int length)
    {
        Array.Copy(GetStorageArray(), location, buffer, offset, length);
    }

    private void WriteToArray(long location, Array buffer, int offset, int length)
    {
        Array.Copy(buffer, offset, GetStorageArray(), location, length);
    }

    private bool TryResize(long oldBufferSize, long newCapacity)
    {
        long adjustedSize;
        bool withinThreshold;
        long capacity = ComputeCapacity(oldBufferSize, newCapacity, out adjustedSize, out withinThreshold);

        // A buffer that is already buffered skips small changes without taking the flag.
        if (isBuffered && withinThreshold)
        {
            return true;
        }

        // enter once
        if (Interlocked.CompareExchange(ref resizeLock, 1L, 0L) != 0L)
        {
            return false;
        }

        try
        {
            if (Disposed)
            {
                return false;
            }

            // FlushRange receives the adjusted size, which ComputeCapacity may have set to 0,
            // while inMemoryBufferSize below records the capped capacity.
            FlushRange(oldBufferSize, adjustedSize);
            isBuffered = true;
        }
        finally
        {
            // Runs even on the disposed path or when FlushRange throws, so the recorded size is
            // updated and the flag is always released.
            inMemoryBufferSize = capacity;
            Interlocked.Exchange(ref resizeLock, 0L);
        }

        return true;
    }

    private long ComputeCapacity(long oldBufferSize, long newCapacity, out long adjustedSize, out bool threshold)
    {
        long diskSize;
        // Caps the aligned request at the data's byte size.
        newCapacity = LimitToDiskSize(newCapacity, out diskSize);
        adjustedSize = newCapacity;
        threshold = false;

        if (adjustedSize > 0L)
        {
            double difference = Math.Abs(adjustedSize - diskSize);
            // Sizes close to the data size are reduced to 0. E.g. with diskSize 10485760 and a
            // request of 7340032, the gap of 3145728 is under 4194304, and three times it
            // (9437184) is at most diskSize.
            if (difference < 2.097152E+06 || (difference < 4.194304E+06 && difference * 3.0 <= diskSize))
            {
                adjustedSize = 0L;
            }

            // A change is within the threshold when the old size is at least 2097152, the adjusted
            // size is non-zero, and the change is under 4194304 bytes. An unchanged capped size
            // also counts.
            threshold = oldBufferSize >= 2097152L && adjustedSize > 0L &&
                        Math.Abs(adjustedSize - oldBufferSize) < 4194304L;
        }

        threshold = threshold || oldBufferSize == newCapacity;
        return newCapacity;
    }

    private long LimitToDiskSize(long newCapacity, out long diskSize)
    {
        long capacity = newCapacity;
        capacity = AlignCapacity(capacity);
        // bufferLength is in elements, so it is scaled by the element size, using int's size when
        // ElementType is null. With zero length the aligned request itself is used, so no cap
        // applies.
        diskSize = bufferLength * ArrayUtils2.GetElementSize(ElementType ?? typeof(int));
        if (diskSize == 0L)
        {
            diskSize = capacity;
        }

        capacity = Math.Min(capacity, diskSize);
        return capacity;
    }

    /// <summary>
    /// location is an element index into the buffer, while offset and length index the passed
    /// array.
    /// </summary>
    public delegate void WriteDelegate(long location, Array buffer, int offset, int length);

    public delegate void ReadDelegate(long location, Array buffer, int offset, int length);
}
