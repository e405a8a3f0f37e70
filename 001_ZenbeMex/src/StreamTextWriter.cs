/*
 * Adapts a Stream to IOutputTarget through a StreamWriter using dqrt, with a default buffer size
 * of 4096.
 */
using System.IO;

internal sealed class StreamTextWriter : IOutputTarget
{
	private readonly StreamWriter writer;

	internal StreamTextWriter(Stream stream) : this(stream, 4096)
	{
	}

	internal StreamTextWriter(Stream stream, int bufferSize)
	{
		writer = new StreamWriter(stream, dqrt, bufferSize);
	}

	internal override void WriteStream(MemoryStream stream)
	{
		// This goes straight to BaseStream and skips the writer's buffer, so call FlushWriter
		// first if earlier text must come before these bytes.
		stream.WriteTo(writer.BaseStream);
	}

	internal override void WriteChar(char value)
	{
		writer.Write(value);
	}

	internal override void WriteText(string value)
	{
		writer.Write(value);
	}

	internal override void FlushWriter()
	{
		writer.Flush();
	}
}
