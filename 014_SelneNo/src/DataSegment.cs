/// <summary>
/// Presents a slice of one segment in a reusable buffer. Skip and Take return new slices of the
/// same segment; for example, Skip(2) on start 0 and length 10 gives start 2 and length 8.
/// GetElements releases the segment before returning its items.
/// </summary>
internal sealed class DataSegment<T0> : IndexedValue<T0>
{
    public DataSegment(ReusableBuffer<T0> buffer, int segmentIndex, long start, long length)
        : base(buffer, segmentIndex, start, length)
    {
    }

    public override T0[] GetElements()
    {
        BufferSegment<T0> segment = source.source.segments[index];
        source.source.segments.Release(segment, index);
        return segment.GetItems();
    }

    public override ArraySlice<T0> Skip(long count)
    {
        return new DataSegment<T0>(source, index, start + count, length - count);
    }

    public override ArraySlice<T0> Take(long count)
    {
        return new DataSegment<T0>(source, index, start, count);
    }
}
