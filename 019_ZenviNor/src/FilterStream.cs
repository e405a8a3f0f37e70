using System.IO;

internal sealed class FilterStream : CancellableStream
{
	internal FilterStream(Stream stream, CompressionType5 compression, float quality, int level) : base(stream)
	{
		this.compression = compression;
		this.quality = quality;
		this.level = level;
	}

	/// <summary>
	/// Each call encodes the whole buffer as a separate image, without header or trailer, and
	/// ignores the offset and count arguments.
	/// </summary>
	public override void Write(byte[] buffer, int offset, int count)
	{
		RunLengthBitEncoder encoder = new RunLengthBitEncoder();
		encoder.SetFormat(OutputFormat.Binary);
		encoder.SetTrailerWritten(false);
		encoder.SetHeaderWritten(false);
		encoder.EncodeImage(buffer, this.compression, this.quality, this.level, this.InnerStream);
	}

	private readonly CompressionType5 compression;

	private readonly float quality;

	private readonly int level;
}
