/// <summary>
/// Passes a byte array, a stream, a stream with a length, or a stream with a length and leave-open
/// flag straight to ptn.
/// </summary>
internal sealed class StreamDataSource : ptn
{
    public StreamDataSource(byte[] data)
        : base(data)
    {
    }

    public StreamDataSource(System.IO.Stream stream)
        : base(stream)
    {
    }

    public StreamDataSource(System.IO.Stream stream, int length)
        : base(stream, length)
    {
    }

    public StreamDataSource(System.IO.Stream stream, int length, bool leaveOpen)
        : base(stream, length, leaveOpen)
    {
    }
}
