/*
 * Wraps a stream, either given directly or opened read-only from a path with shared read access,
 * and hands it out as it is or through a StreamReader with a chosen encoding.
 */
using System.IO;
using System.Text;

[MetadataAttribute("Manual porting by design.")]
internal class StreamSource4
{
	private readonly Stream stream;

	internal StreamSource4(Stream stream)
	{
		this.stream = stream;
	}

	internal StreamSource4(string path)
	{
		stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
	}

	internal StreamReader GetReader(Encoding encoding)
	{
		// Each call builds a new reader over the same stream; disposing that reader also disposes
		// the stream.
		return new StreamReader(stream, encoding);
	}

	internal Stream GetStream()
	{
		return stream;
	}

	internal Stream GetUnderlyingStream()
	{
		return stream;
	}
}
