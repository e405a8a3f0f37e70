/// <summary>
/// Abstract slice holding a reusable buffer and an index into it; GetValue fetches the buffer's
/// block cache and returns the entry at that index.
/// </summary>
internal abstract class ArrayBase<T0> : ArraySlice3<T0>
{
    protected readonly ReusableBuffer<T0> buffer;
    protected readonly int index;

    protected ArrayBase(ReusableBuffer<T0> buffer, int index, long start, long length) : base(start, length)
    {
        this.buffer = buffer;
        this.index = index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue()
    {
        BlockCache<T0> cache = this.buffer.corw.vvv;
        CacheEntry<T0> entry = cache[this.index];
        return entry;
    }
}
