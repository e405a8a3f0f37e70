/*
 * Stores a long-indexed sequence of T in fixed-size pages, each held by a BufferSegment and loaded
 * through a block cache. Single-item access splits the index into page and offset, locks that
 * page's segment and asks the cache for the page. Bulk copies walk both sides as slices that never
 * cross a page boundary and copy them pairwise under both locks. EnsureCapacity must set the
 * length before single items are read or written, because every index is checked against it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class PagedArray<T> : IDisposable
{
    public readonly BlockCache2<T> Cache;

    /// <summary>
    /// Elements per page: index / PageSize gives the page and index % PageSize the offset within
    /// it.
    /// </summary>
    public readonly int PageSize;

    /// <summary>
    /// One segment per page, indexed by page number; resized only by EnsureCapacity.
    /// </summary>
    private BufferSegment<T>[] segments;

    private long length = 0;
    
    /// <summary>
    /// Source slices are opened with forReading true and destination slices with false, and the
    /// source is passed first to CopySegments.
    /// </summary>
    public static void CopyBetween(PagedArray<T> source, long sourceIndex, PagedArray<T> destination, long destinationIndex, long count)
    {
        var sourceSegments = source.GetSegments(sourceIndex, count, true);
        var destinationSegments = destination.GetSegments(destinationIndex, count, false);

        PagedArray<T>.CopySegments(sourceSegments, destinationSegments);
    }

    public void WriteFrom(long index, T[] array, long arrayIndex, long count)
    {
		// The page slices are opened with forReading true and passed first to CopySegments, in the
		// same position as the source in CopyBetween.
		var pageSegments = this.GetSegments(index, count, true);
		var arraySegments = PagedArray<T>.WrapArray(array, arrayIndex, count);
		
        PagedArray<T>.CopySegments(pageSegments, arraySegments);
    }
    
    public void ReadInto(long index, T[] array, long arrayIndex, long count)
    {
		var arraySegments = PagedArray<T>.WrapArray(array, arrayIndex, count);
		// Here the caller's array is passed first and the page slices are opened with forReading
		// false, in the same position as the destination in CopyBetween.
		var pageSegments = this.GetSegments(index, count, false);

        PagedArray<T>.CopySegments(arraySegments, pageSegments);
    }

    public IEnumerable<ArraySlice<T>> GetSegments(long index, long count, bool forReading)
    {
        return new SegmentEnumerator(this, index, count, forReading);
    }
    
    /// <summary>
    /// Each paired range has equal lengths on both sides, so one copy call per range moves the
    /// whole overlap.
    /// </summary>
    private static void CopySegments(IEnumerable<ArraySlice<T>> from, IEnumerable<ArraySlice<T>> to)
    {
        foreach (var range in new PairedSegmentEnumerator(from, to))
        {
            // The second lock is only tried; if another copy holds it, the first is released and
            // both are retried, so copies in opposite directions cannot deadlock.
            object first = range.Start.GetBoxedValue();
            object second = range.End.GetBoxedValue();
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
                ArrayCopier.Copy(range.Start.GetElements(), range.Start.Offset, range.End.GetElements(), range.End.Offset, range.Step);
            }
            finally
            {
                System.Threading.Monitor.Exit(second);
                System.Threading.Monitor.Exit(first);
            }
        }
    }

    /// <summary>
    /// Presents the caller's array as a single slice of count elements starting at offset.
    /// </summary>
    private static IEnumerable<ArraySlice<T>> WrapArray(T[] array, long offset, long count)
    {
        return new ArraySlice<T>[] { new ArraySlice2<T>(array, offset, count) };
    }
    
    public long GetLength()
    {
        return this.length;
    }

    private void SetLength(long value)
    {
        this.length = value;
    }

    /// <summary>
    /// Value that ReadItem returns for a page whose items are not present.
    /// </summary>
    public T GetDefaultValue()
    {
        return this.Cache.GetLastValue();
    }

    public void Dispose()
    {
        // The cache is disposed first, then every segment drops its items reference.
        this.Cache.Dispose();

        foreach (var segment in this.segments)
        {
            segment.SetItems(null);
        }
    }

    /// <summary>
    /// Flushes the cache, then unloads every page by clearing its items and ready flag, so later
    /// access must reload pages through the cache. A full garbage collection is forced only when
    /// the cache reports nothing dirty after the flush.
    /// </summary>
    public void Trim()
    {
        this.Cache.Flush();
        foreach (var segment in this.segments)
        {
            segment.SetItems(null);
            segment.SetIsReady(false);
        }

        if (!this.Cache.IsDirty())
        {
            System.GC.Collect();
        }
    }
    
    public T ReadItem(long index)
    {
        PagedArray<T>.CheckIndex(index, this.GetLength());
        
        int page, offset;
        
        // Example: PageSize 1024 and index 3000 give page 2 and offset 952.
        PagedArray<T>.LocateIndex(index, this.PageSize, out page, out offset);

        var segment = this.Cache[page];
        T value;

        // Holding the segment's lock makes the page request and the read one step against other
        // item reads and writes on the same page.
        lock (segment)
        {
            this.Cache.RequestBlock(segment, page);
            // When the page has no items after the request, the default value is returned in place
            // of throwing.
            value = segment.GetItems() != null ? segment.GetItems()[offset] : this.Cache.GetLastValue();
        }

        return value;
    }
    
    public void WriteItem(long index, T value)
    {
        PagedArray<T>.CheckIndex(index, this.GetLength());

        int page, offset;
        PagedArray<T>.LocateIndex(index, this.PageSize, out page, out offset);

        var segment = this.Cache[page];

        lock (segment)
        {
            this.Cache.LoadBlock(segment, page);
            // Indexes the items directly, so it relies on LoadBlock leaving the page's items in
            // place.
            segment.GetItems()[offset] = value;
        }
    }
    
    public void LocateIndex(long index, out int page, out int offset)
    {
        PagedArray<T>.LocateIndex(index, this.PageSize, out page, out offset);
    }

    /// <summary>
    /// Sets the length, then sizes the segment array to the page count rounded up; e.g. length 2500
    /// with PageSize 1024 needs 2 + 1 = 3 pages. Existing segments are kept, new ones start empty,
    /// a smaller count truncates the array, and the cache receives the new array.
    /// </summary>
    public void EnsureCapacity(long newLength)
    {
        this.SetLength(newLength);

        var count = (int)(newLength / this.PageSize) + 
			Math.Sign(newLength % this.PageSize);

        // An unchanged page count leaves segments and cache untouched even though the length was
        // updated.
        if (count == this.segments.Length)
        {
            return;
        }

        var oldCount = this.segments.Length;

        Array.Resize(ref this.segments, count);

        for (var i = oldCount; i < count; i++)
        {
            this.segments[i] = new BufferSegment<T>();
        }

        this.Cache.ReplaceBlocks(this.segments);
    }

    private static void LocateIndex(long index, int pageSize, out int page, out int offset)
    {
        page = (int)(index / pageSize);
        offset = (int)(index % pageSize);
    }

    private static void CheckIndex(long index, long length)
    {
        // Casting to ulong turns a negative index into a huge value, so one comparison rejects
        // both negative and too-large indexes.
        if ((ulong)index < (ulong)length)
        {
            return;
        }

        throw new ArgumentOutOfRangeException("index", "Specified index is too big.");
    }
    
    /// <summary>
    /// Lazily splits count items into slices that never cross a page boundary: the first slice
    /// starts at the start offset and the rest at 0. Example: PageSize 1024, index 1000 and count
    /// 100 give slices of 24 and 76. It is its own enumerator, so every GetEnumerator call shares
    /// one cursor.
    /// </summary>
    private sealed class SegmentEnumerator : IEnumerable<ArraySlice<T>>, IEnumerator<ArraySlice<T>>
    {
        private readonly int startPage;

        private readonly int startOffset;

        private readonly long totalCount;

        private readonly bool forReading;

        private readonly ReusableBuffer<T> buffer;

        private ArraySlice<T> current;

        private long remaining;

        private int page;

        private int offset;

        public SegmentEnumerator(PagedArray<T> array, long index, long count, bool forReading)
        {
            array.LocateIndex(index, out this.startPage, out this.startOffset);
            this.totalCount = count;
            this.forReading = forReading;
            this.buffer = new ReusableBuffer<T>(array);
            // Puts the cursor at the start so that enumeration can begin at once.
            this.Reset();
        }

        public ArraySlice<T> Current { get => this.current; }

        object IEnumerator.Current { get => this.current; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<ArraySlice<T>> GetEnumerator()
        {
            return this;
        }

        public bool MoveNext()
        {
            if (this.remaining <= 0)
            {
                return false;
            }

            // Slice length is the smaller of the items still remaining and the room left on the
            // current page.
            var count = (int)Math.Min(this.remaining, this.buffer.source.PageSize - this.offset);

            // Read and write slices differ only in window type; both share the reusable buffer.
            if (this.forReading)
            {
                this.current = new ArrayWindow<T>(this.buffer, this.page, this.offset, count);
            }
            else
            {
                this.current = new WritableArrayWindow<T>(this.buffer, this.page, this.offset, count);
            }

            this.page++;
            this.offset = 0;
            this.remaining -= count;

            return true;
        }

        public void Reset()
        {
            this.remaining = this.totalCount;
            this.page = this.startPage;
            this.offset = this.startOffset;
            this.current = null;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Walks two slice sequences together, cutting both to the shorter remaining length so that
    /// each range covers equal counts on both sides; e.g. slices of 24 and 76 against one slice of
    /// 100 yield ranges of 24 and 76.
    /// </summary>
    private sealed class PairedSegmentEnumerator : IEnumerable<BoundedRange<T>>, IEnumerator<BoundedRange<T>>
    {
        private readonly IEnumerator<ArraySlice<T>> firstEnumerator;

        private readonly IEnumerator<ArraySlice<T>> secondEnumerator;

        private BoundedRange<T> current;

        private ArraySlice<T> first;

        private ArraySlice<T> second;

        public PairedSegmentEnumerator(IEnumerable<ArraySlice<T>> firstSegments, IEnumerable<ArraySlice<T>> secondSegments)
        {
            this.firstEnumerator = firstSegments.GetEnumerator();
            this.secondEnumerator = secondSegments.GetEnumerator();
        }

        public BoundedRange<T> Current { get => this.current; }

        object IEnumerator.Current { get => this.current; }

        public IEnumerator<BoundedRange<T>> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public bool MoveNext()
        {
            // Both enumerators are advanced together only on the first call; afterwards, leftover
            // parts are carried in first and second.
            if (this.current == null)
            {
                if (!this.firstEnumerator.MoveNext() || !this.secondEnumerator.MoveNext())
                {
                    return false;
                }

                this.first = this.firstEnumerator.Current;
                this.second = this.secondEnumerator.Current;
            }

            if (this.first == null || this.second == null)
            {
                return false;
            }

            // A used-up slice is replaced by the next one from its side; when either side runs
            // out, the walk ends.
            if (this.first.Length <= 0L)
            {
                if (!this.firstEnumerator.MoveNext())
                {
                    this.first = null;
                    return false;
                }

                this.first = this.firstEnumerator.Current;
            }

            if (this.second.Length <= 0L)
            {
                if (!this.secondEnumerator.MoveNext())
                {
                    this.second = null;
                    return false;
                }

                this.second = this.secondEnumerator.Current;
            }

            var count = Math.Min(this.first.Length, this.second.Length);
            
            this.current = new BoundedRange<T>(this.first.Take(count), this.second.Take(count), count);
            this.first = this.first.Skip(count);
            this.second = this.second.Skip(count);

            return true;
        }

        public void Reset()
        {
            this.firstEnumerator.Reset();
            this.secondEnumerator.Reset();
            this.current = null;
        }

        public void Dispose()
        {
            this.firstEnumerator.Dispose();
            this.secondEnumerator.Dispose();
        }
    }
}
