/// <summary>
/// Slice over one cache entry: Skip and Take make new slices sharing the cache and index, and
/// ToArray touches the entry, then returns its array or the cache buffer when it has none.
/// </summary>
internal sealed class EnumerableSlice<T> : SliceBase<T>
{
    public EnumerableSlice(BufferCache<T> cache, int index, long offset, long length) : base(cache, index, offset, length)
    {
    }

    public override T[] ToArray()
    {
        CacheEntry<T> entry = cache.source.Entries[index];
        cache.source.Entries.Touch(entry, index);
        if (entry.GetData() == null)
        {
            return cache.GetBuffer();
        }

        return entry.GetData();
    }

    /// <summary>
    /// Example: offset 10, length 100, Skip(30) gives offset 40, length 70; Take keeps the offset
    /// and sets the length.
    /// </summary>
    public override ArraySegmentBase<T> Skip(long count)
    {
        return new EnumerableSlice<T>(cache, index, offset + count, length - count);
    }

    public override ArraySegmentBase<T> Take(long count)
    {
        return new EnumerableSlice<T>(cache, index, offset, count);
    }
}
