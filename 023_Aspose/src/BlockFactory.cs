/// <summary>
/// Creates an EvictingCache when the options' eviction policy is the default zv value; any other
/// policy throws NotSupportedException.
/// </summary>
internal static class BlockFactory
{
    public static PagedStream<T> CreateBlock<T>(CacheOptions options, CacheEntry2<T>[] entries, int count)
    {
        if (options.GetEvictionPolicy() == default(zv))
        {
            return new EvictingCache<T>(options, entries, count);
        }

        throw new System.NotSupportedException(string.Format(ResourceCache.Lookup(596816538), options.GetEvictionPolicy()));
    }
}
