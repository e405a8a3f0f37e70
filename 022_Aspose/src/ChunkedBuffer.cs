/*
 * Stores a long-indexed sequence of T in fixed-size chunks, each held by a BufferHolder that
 * backingStore manages. A single element read or write splits the index into chunk and offset and
 * locks that chunk's holder. Bulk copies turn the buffer side into per-chunk segments with
 * SpanSegmentEnumerator, or a plain array into one slice. SegmentPairEnumerator then cuts the two
 * segment streams into pieces of equal length that CopySegments copies under locks on both sides.
 * Resize sets the length and the chunk array, so it must run before any element is read or
 * written, since CheckIndex rejects every index at or past the length.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ChunkedBuffer<T> : IDisposable
{
    public readonly ItemBuffer<T> backingStore;
    public readonly int chunkSize;
    private BufferHolder<T>[] chunks;
    private long length;

    /// <summary>
    /// Both ranges are cut into per-chunk segments of the same total count and then paired up, so a
    /// copy may cross chunk boundaries on either side at different points.
    /// </summary>
    public static void CopyRange(ChunkedBuffer<T> source, long sourceIndex, ChunkedBuffer<T> destination, long destinationIndex, long count)
    {
        // The isSource flag only selects the segment type: true gives WritableSegment and false
        // gives ReadOnlySegment.
        IEnumerable<ArraySlice2<T>> sourceSegments = source.GetSegments(sourceIndex, count, true);
        IEnumerable<ArraySlice2<T>> destinationSegments = destination.GetSegments(destinationIndex, count, false);

        ChunkedBuffer<T>.CopySegments(sourceSegments, destinationSegments);
    }

    public void CopyFromArray(long index, T[] array, long arrayIndex, long count)
    {
        IEnumerable<ArraySlice2<T>> bufferSegments = GetSegments(index, count, true);
        IEnumerable<ArraySlice2<T>> arraySegments = ChunkedBuffer<T>.WrapArray(array, arrayIndex, count);

        ChunkedBuffer<T>.CopySegments(bufferSegments, arraySegments);
    }

    public void CopyToArray(long index, T[] array, long arrayIndex, long count)
    {
        IEnumerable<ArraySlice2<T>> arraySegments = ChunkedBuffer<T>.WrapArray(array, arrayIndex, count);
        IEnumerable<ArraySlice2<T>> bufferSegments = GetSegments(index, count, false);

        ChunkedBuffer<T>.CopySegments(arraySegments, bufferSegments);
    }

    public IEnumerable<ArraySlice2<T>> GetSegments(long index, long count, bool isSource)
    {
        return new ChunkedBuffer<T>.SpanSegmentEnumerator(this, index, count, isSource);
    }

    /// <summary>
    /// Each pair yields one range whose length is the smaller of the two current segments, so a
    /// range never crosses a chunk boundary on either side.
    /// </summary>
    private static void CopySegments(IEnumerable<ArraySlice2<T>> sourceSegments, IEnumerable<ArraySlice2<T>> destinationSegments)
    {
        IEnumerable<IndexRange<T>> ranges = new ChunkedBuffer<T>.SegmentPairEnumerator(sourceSegments, destinationSegments);

        foreach (IndexRange<T> range in ranges)
        {
            // The second lock is only tried; if another copy holds it, the first is released and
            // both are retried, so copies in opposite directions cannot deadlock.
            object first = range.source.AsObject();
            object second = range.destination.AsObject();
            while (true)
            {
                System.Threading.Monitor.Enter(first);
                if (System.Threading.Monitor.TryEnter(second))
                {
                    break;
                }
                System.Threading.Monitor.Exit(first);
                System.Threading.Thread.Yield();
            }
            try
            {
                // The range's length and start offsets are used as given; no bounds are checked
                // here beyond what the array copy itself does.
                ArrayHelper2.CopyArrayRange((Array)range.source.ToArray(), range.source.start,
                    (Array)range.destination.ToArray(), range.destination.start,
                    range.length);
            }
            finally
            {
                // Locks are released in reverse order of taking, inside finally, so an exception
                // during the copy still frees both.
                System.Threading.Monitor.Exit(second);
                System.Threading.Monitor.Exit(first);
            }
        }
    }

    /// <summary>
    /// The array is not split here; a single slice covers the whole range, and the pairing
    /// enumerator cuts it with Take and Skip to match the buffer's chunk boundaries.
    /// </summary>
    private static IEnumerable<ArraySlice2<T>> WrapArray(T[] array, long start, long count)
    {
        ArraySlice2<T>[] slices = { new ArraySlice<T>(array, start, count) };
        return slices;
    }

    public long GetLength()
    {
        return length;
    }

    private void SetLength(long value)
    {
        length = value;
    }

    public T GetDefaultValue()
    {
        return backingStore.GetValue();
    }

    /// <summary>
    /// Clears the items of every holder after disposing the store; a chunk read after this gets the
    /// store's default value.
    /// </summary>
    public void Dispose()
    {
        backingStore.Dispose();
        foreach (BufferHolder<T> chunk in chunks)
        {
            chunk.SetItems(null);
        }
    }

    /// <summary>
    /// Drops every chunk's items and clears the dirty flags without saving them, then forces a
    /// garbage collection only when the store reports it is not locked.
    /// </summary>
    public void Compact()
    {
        backingStore.Reset();
        foreach (BufferHolder<T> chunk in chunks)
        {
            chunk.SetItems(null);
            chunk.SetIsDirty(false);
        }
        if (!backingStore.IsLocked())
        {
            GC.Collect();
        }
    }

    /// <summary>
    /// The chunk holder is taken from backingStore and used as the lock, so callers on different
    /// chunks do not block each other.
    /// </summary>
    public T GetElement(long index)
    {
        CheckIndex(index);
        BufferHolder<T> chunk;
        int chunkIndex;
        int offset;
        SplitIndex(index, out chunkIndex, out offset);
        lock (chunk = backingStore[chunkIndex])
        {
            backingStore.AddIfNeeded(chunk, chunkIndex);
            // A chunk with no items yet reads as the store's default value instead of throwing.
            return chunk.GetItems() != null ? chunk.GetItems()[offset] : backingStore.GetValue();
        }
    }

    public void SetElement(long index, T value)
    {
        CheckIndex(index);
        BufferHolder<T> chunk;
        int chunkIndex;
        int offset;
        SplitIndex(index, out chunkIndex, out offset);
        lock (chunk = backingStore[chunkIndex])
        {
            // The write below indexes GetItems directly, so Insert has to leave the chunk with an
            // items array.
            backingStore.Insert(chunk, chunkIndex);
            chunk.GetItems()[offset] = value;
        }
    }

    /// <summary>
    /// With a chunk size of 4096, index 10000 gives chunk 2 and offset 1808, since 2 × 4096 = 8192
    /// and 10000 − 8192 = 1808.
    /// </summary>
    public void SplitIndex(long index, out int chunkIndex, out int offset)
    {
        chunkIndex = (int)(index / chunkSize);
        offset = (int)(index % chunkSize);
    }

    /// <summary>
    /// The length is stored before the early return, so a resize within the same chunk count still
    /// changes which indices CheckIndex accepts.
    /// </summary>
    public void Resize(long newLength)
    {
        SetLength(newLength);

        // This is the chunk count rounded up: with a chunk size of 100, a length of 250 gives 2 +
        // 1 = 3, a length of 200 gives 2 + 0 = 2, and a length of 0 gives 0.
        int chunkCount = (int)(newLength / chunkSize) + Math.Sign(newLength % chunkSize);
        if (chunkCount == chunks.Length)
        {
            return;
        }

        int oldCount = chunks.Length;
        // When shrinking, Array.Resize drops the trailing holders and the loop below does not run;
        // when growing, only the new slots get fresh empty holders.
        Array.Resize(ref chunks, chunkCount);
        for (int i = oldCount; i < chunkCount; i++)
        {
            chunks[i] = new BufferHolder<T>();
        }

        // The store is handed the new chunk array after every change in count, so it keeps the
        // same holders the buffer indexes.
        backingStore.ReplaceItems(chunks);
    }

    private void CheckIndex(long index)
    {
        // Valid indices are 0 to length − 1; a buffer of length 0 rejects every index.
        if (index < 0 || index >= GetLength())
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109699443), StringTable.DecodeString(2109699454));
        }
    }

    /// <summary>
    /// Returns itself from GetEnumerator, so each instance can be enumerated once unless Reset is
    /// called.
    /// </summary>
    private sealed class SegmentPairEnumerator : IEnumerable<IndexRange<T>>, IEnumerator<IndexRange<T>>
    {
        private readonly IEnumerator<ArraySlice2<T>> sourceEnumerator;
        private readonly IEnumerator<ArraySlice2<T>> destinationEnumerator;
        private IndexRange<T> current;
        private ArraySlice2<T> sourceSlice;
        private ArraySlice2<T> destinationSlice;

        public SegmentPairEnumerator(IEnumerable<ArraySlice2<T>> sourceSegments, IEnumerable<ArraySlice2<T>> destinationSegments)
        {
            sourceEnumerator = sourceSegments.GetEnumerator();
            destinationEnumerator = destinationSegments.GetEnumerator();
        }

        public IndexRange<T> Current
        {
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return current;
            }
        }

        public IEnumerator<IndexRange<T>> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool MoveNext()
        {
            // On the first call, current is still null, so it fetches the first segment of each
            // side; if either side is empty, it yields nothing.
            if (current == null)
            {
                if (!sourceEnumerator.MoveNext() || !destinationEnumerator.MoveNext())
                {
                    return false;
                }

                sourceSlice = sourceEnumerator.Current;
                destinationSlice = destinationEnumerator.Current;
            }

            if (sourceSlice == null || destinationSlice == null)
            {
                return false;
            }

            // An exhausted slice is refilled from its own enumerator once per call. When there are
            // no more segments on either side, enumeration ends, even if the other side still has
            // room.
            if (sourceSlice.count <= 0)
            {
                if (!sourceEnumerator.MoveNext())
                {
                    sourceSlice = null;
                    return false;
                }

                sourceSlice = sourceEnumerator.Current;
            }

            if (destinationSlice.count <= 0)
            {
                if (!destinationEnumerator.MoveNext())
                {
                    destinationSlice = null;
                    return false;
                }

                destinationSlice = destinationEnumerator.Current;
            }

            // Example: source segments of 100 and 50 against one destination segment of 120 yield
            // 100, then 20, leaving the destination exhausted and ending the sequence.
            long count = Math.Min(sourceSlice.count, destinationSlice.count);

            current = new IndexRange<T>(
                sourceSlice.Take(count),
                destinationSlice.Take(count), count);
            sourceSlice = sourceSlice.Skip(count);
            destinationSlice = destinationSlice.Skip(count);
            return true;
        }

        public void Reset()
        {
            sourceEnumerator.Reset();
            destinationEnumerator.Reset();
            current = null;
        }

        public void Dispose()
        {
            sourceEnumerator.Dispose();
            destinationEnumerator.Dispose();
        }
    }

    /// <summary>
    /// Walks a range of the owner's items chunk by chunk: the first segment starts at the range's
    /// offset in its chunk, and every later one starts at offset 0.
    /// </summary>
    private sealed class SpanSegmentEnumerator : IEnumerable<ArraySlice2<T>>, IEnumerator<ArraySlice2<T>>
    {
        private readonly int firstChunk;
        private readonly int firstOffset;

        private readonly long totalCount;
        private readonly bool isSource;

        private readonly ReusableArray<T> array;

        private ArraySlice2<T> current;
        private long remaining;
        private int chunk;
        private int offset;

        public SpanSegmentEnumerator(ChunkedBuffer<T> owner, long index, long count, bool isSource)
        {
            owner.SplitIndex(index, out firstChunk, out firstOffset);
            totalCount = count;
            this.isSource = isSource;
            // Each enumerator gets its own ReusableArray over the owner, and all of its segments
            // share it.
            array = new ReusableArray<T>(owner);
            // Reset also sets up the cursor for the first enumeration, so the constructor and
            // Reset start from the same state.
            Reset();
        }

        public ArraySlice2<T> Current
        {
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return current;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ArraySlice2<T>> GetEnumerator()
        {
            return this;
        }

        public bool MoveNext()
        {
            if (remaining <= 0)
            {
                return false;
            }

            // With a chunk size of 100, index 250 and count 120, the segments are 50 items of
            // chunk 2 from offset 50, then 70 items of chunk 3 from offset 0.
            int size = (int)Math.Min(remaining, array.source.chunkSize - offset);

            if (isSource)
            {
                current = new WritableSegment<T>(array, chunk, offset, size);
            }
            else
            {
                current = new ReadOnlySegment<T>(array, chunk, offset, size);
            }

            chunk++;
            offset = 0;

            remaining -= size;
            return true;
        }

        public void Reset()
        {
            remaining = totalCount;
            chunk = firstChunk;
            offset = firstOffset;
            current = null;
        }

        public void Dispose()
        {
        }
    }
}
