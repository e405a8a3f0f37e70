/// <summary>
/// Reuses one array, built from Source.Chunks by bkzg on the first call; later calls zero every
/// element and return that same instance, so earlier holders see it cleared.
/// </summary>
internal sealed class ArrayCache<T>
{
    public readonly ChunkedBuffer<T> Source;

    private T[] cachedArray;

    public ArrayCache(ChunkedBuffer<T> source)
    {
        Source = source;
    }

    public T[] GetCachedArray()
    {
        if (cachedArray == null)
        {
            cachedArray = Source.Chunks.bkzg();
        }
        else
        {
            System.Array.Clear(cachedArray, 0, cachedArray.Length);
        }
        return cachedArray;
    }
}
