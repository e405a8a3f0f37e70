/*
 * Pairs a parameter object with its own copy of length bytes taken from source at offset, so later
 * writes to source don't reach the stored buffer.
 */
using System;

internal sealed class BufferSegment : CipherParameters
{
	private byte[] buffer;
	private CipherParameters inner;
	public BufferSegment(CipherParameters inner, byte[] source, int offset, int length)
	{
		byte[] array = new byte[length];
		this.buffer = array;
		this.inner = inner;
		Array.Copy(source, offset, array, 0, length);
	}

	public byte[] GetBuffer()
	{
		return this.buffer;
	}

	public CipherParameters GetInner()
	{
		return this.inner;
	}
}
