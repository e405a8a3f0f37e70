using System.IO;

/// <summary>
/// Wraps a byte source in one SinkStream. OpenStream hands out that same stream every time, while
/// GetOwner builds a new ChunkReader over the stream's sink on each call.
/// </summary>
internal sealed class StreamSource2 : IStreamSource<IChunkReader>
{
	private readonly SinkStream sinkStream;

	public StreamSource2(IByteStream source)
	{
		sinkStream = new SinkStream(source);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Stream OpenStream()
	{
		return sinkStream;
	}

	public IChunkReader GetOwner()
	{
		return new ChunkReader(sinkStream.Sink());
	}
}
