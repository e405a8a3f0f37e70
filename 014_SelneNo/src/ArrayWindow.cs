/// <summary>
/// A window of length elements from offset within one buffer segment. GetElements calls Touch on
/// the segment, then returns its items, or the buffer's array when it has none. Example: offset 4,
/// length 10, Skip(3) gives offset 7, length 7.
/// </summary>
internal sealed class ArrayWindow<T> : IndexedValue<T>
{
    public ArrayWindow(ReusableBuffer<T> buffer, int segmentIndex, long offset, long length)
        : base(buffer, segmentIndex, offset, length)
    {
    }

    public override T[] GetElements()
    {
        BufferSegment<T> segment = source.source.Segments[index];
        source.source.Segments.Touch(segment, index);
        if (segment.GetItems() == null)
        {
            return source.GetBuffer();
        }

        return segment.GetItems();
    }

    public override ArraySlice<T> Skip(long count)
    {
        return new ArrayWindow<T>(source, index, offset + count, length - count);
    }

    public override ArraySlice<T> Take(long count)
    {
        return new ArrayWindow<T>(source, index, offset, count);
    }
}
