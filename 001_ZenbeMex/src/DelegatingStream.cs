/*
 * Forwards each of its seven stream methods unchanged to a wrapped IByteStream, which the
 * constructor requires to be non-null.
 */
using System;

internal sealed class DelegatingStream : IByteStream
{
	protected readonly IByteStream inner;

	public DelegatingStream(IByteStream inner)
	{
		// Rejecting null once here lets every forwarding method call the inner stream without its
		// own check.
		if (inner == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077999477));
		}
		this.inner = inner;
	}

	public string GetText()
	{
		return inner.GetText();
	}

	public int GetPosition()
	{
		return inner.GetPosition();
	}

	public void WriteByte(byte value)
	{
		inner.WriteByte(value);
	}

	public void WriteChunk(byte[] buffer, int offset, int count)
	{
		inner.WriteChunk(buffer, offset, count);
	}

	public int ReadInto(byte[] buffer, int offset)
	{
		return inner.ReadInto(buffer, offset);
	}

	public void Flush()
	{
		inner.Flush();
	}

	public int GetCapacity()
	{
		return inner.GetCapacity();
	}
}
