/// <summary>
/// Holds a stream with a start offset and a byte count, all fixed at construction and returned by
/// getters; it neither reads the stream nor checks the range.
/// </summary>
internal sealed class StreamSegment2
{
    private readonly int startOffset;

    private readonly int byteCount;

    private readonly System.IO.Stream baseStream;

    public StreamSegment2(System.IO.Stream stream, int startOffset, int byteCount)
    {
        baseStream = stream;
        this.startOffset = startOffset;
        this.byteCount = byteCount;
    }

    public int GetStartOffset()
    {
        return startOffset;
    }

    public int GetByteCount()
    {
        return byteCount;
    }

    public System.IO.Stream GetBaseStream()
    {
        return baseStream;
    }
}
