/// <summary>
/// Holds a NibbleRecord together with an offset, a length and a stride, all fixed at construction
/// because every field is readonly.
/// </summary>
internal sealed class StreamSegment : IBufferFilter
{
    private readonly NibbleRecord record;

    private readonly int offset;

    private readonly int length;

    private readonly int stride;

    public StreamSegment(NibbleRecord record, int offset, int length, int stride)
    {
        this.record = record;
        this.offset = offset;
        this.length = length;
        this.stride = stride;
    }
}
