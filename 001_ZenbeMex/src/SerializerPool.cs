/// <summary>
/// Helper class for pooled writers and streams.
/// </summary>
internal static class SerializerPool
{
    /// <summary>
    /// ThreadStatic gives each thread its own Cache, so the single cached writer and stream belong
    /// to one thread; the field is null on each thread until that thread's first Rent.
    /// </summary>
    [System.ThreadStatic]
    private static Cache mCache;

    #region Private Methods

    public static ValueWriter Rent(SerializationContext context, out PooledBufferStream oms)
    {
        return Rent(context.GetFormatSettings(), context.GetCapacity(), out oms);
    }

    /// <summary>
    /// Gets a writer over a memory stream from the cache or creates a new one.
    /// </summary>
    public static ValueWriter Rent(FormatSettings3 encoding, int capacity, out PooledBufferStream oms)
    {
        Cache c = mCache ?? (mCache = new Cache());
        ValueWriter sw;
        // Count is this thread's number of outstanding rentals. Only the rental that finds Count
        // at 0 reuses the cached pair; nested rentals get fresh objects. For example, Rent then
        // Rent yields the cached pair, then a new pair, and leaves Count at 2.
        if (c.Count++ == 0)
        {
            oms = c.Stream;
            sw = c.Writer;

            // The cached pair is reset to the requested capacity and encoding before reuse.
            oms.Reset(capacity);
            sw.Init(oms, encoding);
        }
        else
        {
            oms = new PooledBufferStream(capacity);
            sw = new ValueWriter(oms, encoding);
        }

        return sw;
    }

    public static ValueWriter Rent(SerializationContext context, IIndexedCollection<byte> target)
    {
        Cache dd = mCache ?? (mCache = new Cache());
        ValueWriter ss;

        if (dd.Count++ == 0)
        {
            ss = dd.Writer;
            ss.Init(target, context.GetFormatSettings());
        }
        else
            ss = new ValueWriter(target, context.GetFormatSettings());

        return ss;
    }

    /// <summary>
    /// Returns a writer and its memory stream to the cache.
    /// </summary>
    public static void Return(ValueWriter sr, PooledBufferStream oms)
    {
        // Must pair with an earlier Rent on the same thread, because mCache is assumed set;
        // decrementing Count makes the cached pair rentable again.
        Cache bc = mCache;
        sr.Detach();
        oms.Release();
        int i = --bc.Count;
    }

    public static void Return(ValueWriter sr)
    {
        var bc = mCache;
        sr.Detach();
        int i = --bc.Count;
    }

    #endregion

    #region Type: Internal

    private sealed class Cache
    {
        #region Private Fields

        public readonly PooledBufferStream Stream;
        public readonly ValueWriter Writer;
        public int Count;

        #endregion

        #region Private Constructors

        public Cache()
        {
            Stream = PooledBufferStream.Create();
            Writer = ValueWriter.CreateDetached();
        }

        #endregion
    }

    #endregion
}
