/*
 * Holds a private copy of a whole byte array, or of a range of one. ToArray hands out a fresh copy
 * each time, so changes made by the caller never reach the stored bytes.
 */
using System;

internal sealed class ByteArrayCopy : ByteArrayBase
{
	private readonly byte[] data;

	public ByteArrayCopy(byte[] source)
	{
		if (source == null)
		{
			throw new ArgumentNullException("Q");
		}
		data = (byte[])source.Clone();
	}

	public ByteArrayCopy(byte[] source, int offset, int count)
	{
		if (source == null)
		{
			throw new ArgumentNullException("Q");
		}
		if (offset < 0 || offset > source.Length)
		{
			throw new ArgumentOutOfRangeException("g");
		}
		// For a source of length 10, offset 8 with count 2 passes this check, while count 3
		// throws.
		if (count < 0 || offset + count > source.Length)
		{
			throw new ArgumentOutOfRangeException("w");
		}
		data = new byte[count];
		Array.Copy(source, offset, data, 0, count);
	}

	public byte[] ToArray()
	{
		return (byte[])data.Clone();
	}
}
