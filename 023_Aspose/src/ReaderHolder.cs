/*
 * Keeps one StreamSource2, built from a path or stream or taken as given, and returns that same
 * instance.
 */
using System.IO;

internal sealed class ReaderHolder
{
	private readonly StreamSource2 source;

	public ReaderHolder(string path)
	{
		source = new StreamSource2(path);
	}

	public ReaderHolder(Stream stream)
	{
		source = new StreamSource2(stream);
	}

	public ReaderHolder(StreamSource2 source)
	{
		this.source = source;
	}

	public StreamSource2 GetReader()
	{
		return source;
	}
}
