/*
 * Abstract base whose enumeration and views are ArrayRange wrappers over this instance. Lengths
 * come from GetEnumerable or the caller, and disposal is delegated to DisposeCore.
 */
using System;
using System.Runtime.CompilerServices;

internal abstract class SegmentCollection<T> : PixelList<T>, IDisposable, IDisposableResource
{
    public abstract ArraySlice<T> GetEnumerable();

    public abstract ArrayIndex GetItem(int index = 0);

    public abstract void GetSegment();

    protected abstract void DisposeCore(bool disposing);

    protected SegmentCollection()
    {
    }

    public virtual ArrayRange<T> GetEnumerator()
    {
        return new ArrayRange<T>(this, GetEnumerable().GetLength());
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected ArrayRange<T> CreateView(int length)
    {
        return new ArrayRange<T>(this, length);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected ArrayRange<T> CreateRangeView(int start, int length)
    {
        return new ArrayRange<T>(this, start, length);
    }

    /// <summary>
    /// By default no contiguous segment is exposed: it returns false with a default segment.
    /// </summary>
    protected internal virtual bool TryGetSegment(out ArraySegment<T> segment)
    {
        segment = default(ArraySegment<T>);
        return false;
    }

    /// <summary>
    /// DisposeCore runs with true before finalization is suppressed, so no finalizer pass follows
    /// an explicit dispose.
    /// </summary>
    void IDisposable.Dispose()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }
}
