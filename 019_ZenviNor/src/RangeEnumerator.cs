/*
 * Enumerates segments of an IList over a bounded index range, picking a backing handle by source
 * type. The object is its own enumerator, since both GetEnumerator overloads return this, so one
 * instance supports a single enumeration at a time. MoveNext, Reset and Dispose all delegate to
 * the handle, and SetCurrent supplies the value that Current reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class RangeEnumerator<T> : IEnumerable<BufferSegment3<T>>, IEnumerable, IEnumerator<BufferSegment3<T>>, IDisposable, IEnumerator
{
    public readonly ZenviNor.Rectangle Bounds;

    public readonly long StartIndex;

    public readonly long EndIndex;

    public readonly bool Ascending;

    public readonly bool Wrap;

    public readonly bool IsFullRange;

    private readonly ResourceHandleBase<T> handle;

    private BufferSegment3<T> current;

    object IEnumerator.Current => Current;

    public BufferSegment3<T> Current => current;

    public RangeEnumerator(IList<T> source, ZenviNor.Rectangle bounds, long startIndex, long endIndex, bool ascending, bool wrap)
    {
        Bounds = bounds;
        StartIndex = startIndex;
        EndIndex = endIndex;
        Ascending = ascending;
        Wrap = wrap;
        // The range is full only when it covers the whole list, for example start 0 and end 10 on
        // a list of 10 items.
        IsFullRange = startIndex == 0 && endIndex == source.Count;
        if (source is T[])
        {
            handle = new ArrayTileEnumerator<T>(source as T[], this);
            return;
        }

        if (source is SegmentedList<T>)
        {
            // A full range over a SegmentedList uses RowBandSource, and a partial range uses
            // ArrayCopier.
            ResourceHandleBase<T> segmentHandle = ((!IsFullRange) ? new ArrayCopier<T>(source as SegmentedList<T>, this) : ((ResourceHandleBase<T>)new RowBandSource<T>(source as SegmentedList<T>, this)));
            handle = segmentHandle;
            return;
        }

        // Sources that are neither an array nor a SegmentedList are rejected with
        // NotSupportedException.
        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923744040), source.GetType()));
    }

    public void SetCurrent(BufferSegment3<T> segment)
    {
        current = segment;
    }

    public IEnumerator<BufferSegment3<T>> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    public bool MoveNext()
    {
        return handle.TryInitialize();
    }

    public void Reset()
    {
        handle.ReleaseHandle();
    }

    public void Dispose()
    {
        handle.Dispose();
    }
}
