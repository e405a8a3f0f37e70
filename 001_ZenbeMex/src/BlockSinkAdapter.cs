/// <summary>
/// Passes written bytes on to a byte sink.
/// </summary>
internal sealed class BlockSinkAdapter : IByteWriter
{
    private readonly IByteSink sink;

    internal BlockSinkAdapter(IByteSink sink)
    {
        this.sink = sink;
    }

    public void Write(byte[] data)
    {
        // Write maps to the sink's Flush, while Append maps to the sink's Append.
        sink.Flush(data);
    }

    void IByteWriter.Append(byte[] data)
    {
        sink.Append(data);
    }
}
