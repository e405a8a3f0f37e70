using System.IO;

/// <summary>
/// Wraps a text source in one byte-sink stream, exposes it as `OpenStream` and builds a new reader
/// adapter over that stream's sink on each `GetOwner` call.
/// </summary>
internal sealed class StreamSource3 : IStreamSource<IChunkReader>
{
    private readonly ByteSinkStream2 _stream;

    public StreamSource3(ITextStream source)
    {
        _stream = new ByteSinkStream2(source);
    }

    public Stream OpenStream
    {
        get { return _stream; }
    }

    public IChunkReader GetOwner()
    {
        return new ByteSourceAdapter(_stream.GetSink());
    }
}
