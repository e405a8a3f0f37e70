/// <summary>
/// A view over a pooled buffer that returns the whole buffer when materialized.
/// </summary>
/// <typeparam name="T">The element type.</typeparam>
internal sealed class ReadOnlySegment<T> : ViewBase<T>
{
    public ReadOnlySegment(ReusableArray<T> array, int slot, long start, long count)
        : base(array, slot, start, count)
    {
    }

    public override T[] ToArray()
    {
        // Returns the whole buffer, which callers index by this view's start; the slot is left
        // to its owner.
        BufferHolder<T> holder = this.array.source.Holders[this.slot];
        return holder.GetItems();
    }

    public override ArraySlice2<T> Skip(long offset)
    {
        // Skip and Take share the same array and slot without copying. Take keeps start and does
        // no bounds check on length.
        return new ReadOnlySegment<T>(this.array, this.slot, this.start + offset, this.count - offset);
    }

    public override ArraySlice2<T> Take(long length)
    {
        return new ReadOnlySegment<T>(this.array, this.slot, this.start, length);
    }
}
