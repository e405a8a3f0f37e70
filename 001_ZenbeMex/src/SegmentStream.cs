/*
 * Wraps a byte stream and caps the length it reports; writes, flushes and capacity pass straight
 * through, while reads keep only the first length bytes.
 */
using System;

internal sealed class SegmentStream : IByteStream {
	private IByteStream inner;

	private int length;

	public SegmentStream(IByteStream stream, int length)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2078003076));
		}
		// The cap may not exceed the inner stream's length.
		if (length > stream.GetPosition())
		{
			throw new ArgumentException(StringTable2.Lookup(-2078003095));
		}
		inner = stream;
		this.length = length;
	}

	public string GetText()
	{
		return inner.GetText() + StringTable2.Lookup(-2076844192) + (length * 8).ToString() + StringTable2.Lookup(-2076844136);
	}

	public int GetPosition()
	{
		return length;
	}

	public void WriteByte(byte value)
	{
		inner.WriteByte(value);
	}

	public void WriteChunk(byte[] data, int offset, int count)
	{
		inner.WriteChunk(data, offset, count);
	}

	public int ReadInto(byte[] output, int offset)
	{
		// The whole inner output is read, then only its first length bytes are copied, e.g. 16 of
		// 20.
		byte[] array = new byte[inner.GetPosition()];
		inner.ReadInto(array, 0);
		Array.Copy(array, 0, output, offset, length);
		return length;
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
