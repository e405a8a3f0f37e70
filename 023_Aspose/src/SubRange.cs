/// <summary>
/// A view over part of an owner's list, fixed by an index, an offset and a count; Skip and Take
/// build new views on the same owner and index.
/// </summary>
internal sealed class SubRange<T> : ListBase<T>
{
    public SubRange(ListOwner<T> owner, int index, long offset, long count)
        : base(owner, index, offset, count)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override T[] ToArray()
    {
        CacheItem<T> item = this.d.dca.ffg[this.v];
        this.d.dca.ffg.I(item, this.v);
        if (item.d() == null)
            return this.d.d();
        return item.d();
    }

    public override BufferView<T> Skip(long count)
    {
        // Moves Offset forward and shrinks Count by count: an offset of 10 with a count of 5,
        // after Skip(2), becomes an offset of 12 with a count of 3.
        return new SubRange<T>(this.d, this.v, this.Offset + count, this.Count - count);
    }

    public override BufferView<T> Take(long count)
    {
        return new SubRange<T>(this.d, this.v, this.Offset, count);
    }
}
