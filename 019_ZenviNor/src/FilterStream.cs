using System;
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
	/// Each call encodes the bytes given by offset and count as a separate image, without header
	/// or trailer.
	/// </summary>
	public override void Write(byte[] buffer, int offset, int count)
	{
		byte[] data = buffer;
		if (offset != 0 || count != buffer.Length)
		{
			data = new byte[count];
			Array.Copy(buffer, offset, data, 0, count);
		}
		RunLengthBitEncoder encoder = new RunLengthBitEncoder();
		encoder.SetFormat(OutputFormat.Binary);
		encoder.SetTrailerWritten(false);
		encoder.SetHeaderWritten(false);
		encoder.EncodeImage(data, this.compression, this.quality, this.level, this.InnerStream);
	}

	private readonly CompressionType5 compression;

	private readonly float quality;

	private readonly int level;
}
