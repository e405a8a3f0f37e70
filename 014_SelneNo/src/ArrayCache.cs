/// <summary>
/// Hands out one array per requested length and caches it, so every later request for that length
/// gets the same array; Release empties the cache and drops the template.
/// </summary>
internal sealed class ArrayCache<T> : BufferFactory<T>
{
    private readonly System.Collections.Generic.Dictionary<int, T[]> buffers;
    private T[] template;

    public ArrayCache(ValueFactory<T> factory)
      : base(factory)
    {
        this.buffers = new System.Collections.Generic.Dictionary<int, T[]>();
    }

    public override T[] CreateBuffer(int size)
    {
        if (this.buffers.ContainsKey(size))
            return this.buffers[size];
        T[] buffer = new T[size];
        if (this.adxs != null)
        {
            // A new array starts as a copy of the first size elements of a template grown by
            // EnsureCapacity, but only when adxs is set.
            this.EnsureCapacity(ref this.template, size);
            System.Array.Copy((System.Array) this.template, (System.Array) buffer, size);
        }
        this.buffers.Add(size, buffer);
        return buffer;
    }

    public override void Release()
    {
        this.buffers.Clear();
        this.template = (T[]) null;
    }
}
