/// <summary>
/// Holds an offset together with the stream entry it belongs to.
/// </summary>
internal sealed class StreamPosition
{
    private long offset;

    private StreamEntry writer;

    public long GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(long offset)
    {
        this.offset = offset;
    }

    public StreamEntry GetWriter()
    {
        return this.writer;
    }

    public void SetWriter(StreamEntry writer)
    {
        this.writer = writer;
    }
}
