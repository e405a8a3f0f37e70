/// <summary>
/// Slice from left to right that also holds a buffer and an index; GetBoxedValue returns element
/// index of source.source.ccro.
/// </summary>
internal abstract class IndexedValue<T> : ArraySlice<T>
{
    protected readonly ReusableBuffer<T> source;
    protected readonly int index;

    protected IndexedValue(ReusableBuffer<T> source, int index, long left, long right)
        : base(left, right)
    {
        this.source = source;
        this.index = index;
    }

    public override object GetBoxedValue()
    {
        return source.source.ccro[index];
    }
}
