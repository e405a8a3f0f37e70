/*
 * Keeps a byte array made from a slice of the caller's buffer. ToArray returns a clone, and CopyTo
 * writes into the caller's array, so changing a result leaves the stored bytes as they are.
 */
using System;

internal sealed class ByteBuffer3 : CipherParameters4
{
	private readonly byte[] bytes;

	public ByteBuffer3(byte[] utf8SequenceBytes) : this(utf8SequenceBytes, 0, utf8SequenceBytes.Length)
	{
	}

	public ByteBuffer3(byte[] utf8SequenceBytes, int offset, int bytesCount)
	{
		this.bytes = ByteUtil.bxfw(utf8SequenceBytes, offset, bytesCount);
	}

	public byte[] ToArray()
	{
		return (byte[])this.bytes.Clone();
	}

	public void CopyTo(byte[] dst, int offset)
	{
		this.bytes.CopyTo(dst, offset);
	}

	public int GetLength()
	{
		return this.bytes.Length;
	}
}
