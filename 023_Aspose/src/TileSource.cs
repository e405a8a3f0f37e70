internal abstract partial class TileSource : CodecBase2
{
    /// <summary>
    /// Buffer over the base.Options() region, created on first need by CopyRegion and disposed in
    /// ReleaseResources.
    /// </summary>
    private PixelBuffer3<int> cache;
    /// <summary>
    /// Only SetDirty changes this flag, and only Options() reads it.
    /// </summary>
    private bool dirty;

    protected TileSource(ProviderBase source)
        : base(source)
    {
    }

    public bool Options()
    {
        return dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    protected PixelBuffer3<int> GetCache()
    {
        return cache;
    }

    /// <summary>
    /// If region equals base.Options(), the pixels become entries directly and nothing is cached.
    /// Otherwise they are copied into the cache and null is returned.
    /// </summary>
    public System.Collections.Generic.IEnumerable<IndexEntry> CopyRegion(ImageRegion region, int[] pixels)
    {
        if (region == base.Options())
        {
            return ToEntriesFrom(pixels);
        }

        if (cache == null)
        {
            cache = this.CreateCache();
        }

        // When n() and c() match the cache's, one call copies c()×t() values. Example: cache B()
        // 0, region B() 5, c() 100 and t() 3 copy 300 values starting at offset 500.
        if (region.n() == ((BufferDescriptor2)cache).vViFd().n())
        {
            if (region.c() == ((BufferDescriptor2)cache).vViFd().c())
            {
                IntArrayChunker.B<int>(pixels, 0L, cache, (long)(region.B() - ((BufferDescriptor2)cache).vViFd().B()) * region.c(), (long)region.c() * region.t());
                return null;
            }
        }

        // Otherwise it copies t() runs of region.c() values each. The destination is (region.B() +
        // i − cache B()) × cache c() + region.n() − cache n().
        for (int i = 0; i < region.t(); i++)
        {
            IntArrayChunker.B<int>(pixels, (long)i * region.c(), cache,
                (long)(region.B() + i - ((BufferDescriptor2)cache).vViFd().B()) * ((BufferDescriptor2)cache).vViFd().c() + region.n() - ((BufferDescriptor2)cache).vViFd().n(),
                region.c());
        }

        return null;
    }

    /// <summary>
    /// Returns null until CopyRegion has created the cache.
    /// </summary>
    public virtual System.Collections.Generic.IEnumerable<IndexEntry> ToEntries()
    {
        if (cache == null)
        {
            return null;
        }

        return ToEntriesFrom(cache.d());
    }

    protected static IndexEntry ToEntry(ArraySlice<int> slice)
    {
        return new IndexEntry(slice.Source, slice.Items);
    }

    protected virtual System.Collections.Generic.IEnumerable<IndexEntry> ToEntriesFrom(System.Collections.Generic.IList<int> values)
    {
        // Each call builds a fresh buffer, fills it from values and maps its slices to IndexEntry.
        PixelBuffer3<int> obj = this.CreateCache();
        FillBuffer(values, obj.d());
        return Sequences.d<ArraySlice<int>>(obj.Y(true)).B<IndexEntry>(ToEntry).P(obj);
    }

    protected PixelBuffer3<int> CreateCache()
    {
        // Every call creates a new buffer; the result is not stored.
        return this.Filter().O<int>(base.Options(), true);
    }

    /// <summary>
    /// The cache is disposed if it exists, but the field keeps its reference.
    /// </summary>
    protected override void ReleaseResources()
    {
        ((System.IDisposable)cache)?.Dispose();
        base.ReleaseResources();
    }
}
