/*
 * Exposes the sink's Sign output as bytes. WriteTo copies them into the buffer at the offset and
 * returns the byte count.
 */
using System;

internal sealed class StreamDataProvider : ByteResult
{
	private readonly ByteSink sink;

	public StreamDataProvider(ByteSink sink)
	{
		this.sink = sink;
	}

	public byte[] GetBytes()
	{
		return sink.Sign();
	}

	public int WriteTo(byte[] buffer, int offset)
	{
		byte[] bytes = GetBytes();
		bytes.CopyTo(buffer, offset);
		return bytes.Length;
	}
}
