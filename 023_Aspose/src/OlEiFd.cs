/*
 * Lets a raster source gather long pixel values into a buffer that is created lazily, then turn
 * them into Offset2 results. ApplyFilter either produces results at once, when the region equals
 * base.Options(), or copies the values into the cached buffer. Produce later runs the cache
 * through ProduceFrom, which fills a fresh buffer via Prepare and maps its slices through
 * ToResult. ReleaseResources disposes the cache. FilteredSequence is a struct enumerator that
 * yields only the source items passing a predicate.
 */
using System;
using System.Collections.Generic;

internal abstract partial class RasterSourceBase : CodecBase2
{
    private PixelBuffer3<long> cachedBuffer;
    private bool isCached;
    protected RasterSourceBase(ProviderBase source) : base(source)
    {
    }
    public bool Options()
    {
        return isCached;
    }
    public void SetIsCached(bool value)
    {
        isCached = value;
    }
    protected PixelBuffer3<long> GetCachedBuffer()
    {
        return cachedBuffer;
    }
    /// <summary>
    /// Only the full-region path returns results. Both copy paths return null, so a caller gets the
    /// cached data later through Produce.
    /// </summary>
    public IEnumerable<Offset2> ApplyFilter(ImageRegion region, long[] values)
    {
        if (region == base.Options())
        {
            return ProduceFrom(values);
        }
        if (cachedBuffer == null)
        {
            cachedBuffer = this.CreateBuffer();
        }
        // When n() and c() both match the buffer descriptor, the rows are contiguous and one copy
        // is enough: c()*t() values, starting at (region.B() minus descriptor B()) times c(). For
        // example, B 10 against 8 with c 100 starts at offset 200.
        if (region.n() == ((BufferDescriptor2) cachedBuffer).vViFd().n())
        {
            if (region.c() == ((BufferDescriptor2) cachedBuffer).vViFd().c())
            {
                IntArrayChunker.B<long>(values, 0L, cachedBuffer, (long) (region.B() - ((BufferDescriptor2) cachedBuffer).vViFd().B()) * (long) region.c(), (long) region.c() * (long) region.t());
                return null;
            }
        }
        // Otherwise each row is copied on its own. Row r of values starts at r*c() and goes to
        // (region.B()+r minus descriptor B()) times descriptor c(), plus region.n() minus
        // descriptor n(). With descriptor B 0, n 0, c 100 and region B 3, n 20, row 0 lands at
        // 320. The long casts keep the products from overflowing int.
        for (int row = 0; row < region.t(); row++)
        {
            IntArrayChunker.B<long>(values, (long) row * (long) region.c(), cachedBuffer, (long)(region.B() + row - ((BufferDescriptor2) cachedBuffer).vViFd().B()) * (long)((BufferDescriptor2) cachedBuffer).vViFd().c() + region.n() - ((BufferDescriptor2) cachedBuffer).vViFd().n(), region.c());
        }
        return null;
    }
    /// <summary>
    /// Returns null when ApplyFilter has not yet created the cache.
    /// </summary>
    public virtual IEnumerable<Offset2> Produce()
    {
        if (cachedBuffer == null)
        {
            return null;
        }
        return ProduceFrom(cachedBuffer.d());
    }
    protected static Offset2 ToResult(ArraySlice<long> slice)
    {
        return new Offset2(slice.Source, slice.Items);
    }
    protected virtual IEnumerable<Offset2> ProduceFrom(IList<long> values)
    {
        // Each call builds a new buffer, so the cached buffer passed in through values is only
        // read here.
        PixelBuffer3<long> buffer = this.CreateBuffer();
        Prepare(values, buffer.d());
        // The ToResult delegate is stored in a static field on first use, so later calls reuse it
        // rather than allocating a new one.
        return Sequences.d<ArraySlice<long>>(buffer.Y(true)).B<Offset2>(CachedSelectors.ToResultSelector ??
                                                   (CachedSelectors.ToResultSelector = new Selector<ArraySlice<long>, Offset2>(ToResult)))
                                            .P(buffer);
    }
    protected PixelBuffer3<long> CreateBuffer()
    {
        return Filter().O<long>(base.Options(), true);
    }
    protected override void ReleaseResources()
    {
        // The cache is disposed before base cleanup runs.
        IDisposable disposable = cachedBuffer;
        if (disposable != null)
        {
            disposable.Dispose();
        }
        base.ReleaseResources();
    }
    private static class CachedSelectors
    {
        public static Selector<ArraySlice<long>, Offset2> ToResultSelector;
    }
}
internal struct FilteredSequence<T> : IEnumerable<T>, System.Collections.IEnumerable, IEnumerator<T>, System.Collections.IEnumerator, IDisposable
{
    private readonly Selector<T, bool> predicate;
    private readonly IEnumerator<T> source;
    /// <summary>
    /// The source enumerator is taken once, here. Because this is a struct holding a reference, the
    /// copy that GetEnumerator returns still drives the same underlying enumerator.
    /// </summary>
    public FilteredSequence(IEnumerable<T> items, Selector<T, bool> predicate)
    {
        this.predicate = predicate;
        this.source = items.GetEnumerator();
    }
    public T Current
    {
        get {
            return this.source.Current;
        }
    }
    object System.Collections.IEnumerator.Current
    {
        get {
            return Current;
        }
    }
    public bool MoveNext()
    {
        // Skips items until one passes the predicate, leaving it as Current; it returns false once
        // the source is exhausted.
        while (this.source.MoveNext())
        {
            if (this.predicate(this.source.Current))
            {
                return true;
            }
        }
        return false;
    }
    public void Reset()
    {
        this.source.Reset();
    }
    public IEnumerator<T> GetEnumerator()
    {
        return this;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    public void Dispose()
    {
        this.source.Dispose();
    }
}
