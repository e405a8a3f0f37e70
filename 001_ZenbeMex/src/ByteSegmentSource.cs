/*
 * Pairs an ICipherParameters value with a private byte array. Both constructors copy the supplied
 * bytes, whole or a slice, and GetData returns a new copy, so callers never hold the stored array.
 */
using System;

internal sealed class ByteSegmentSource : ICipherParameters
{
	private readonly ICipherParameters inner;

	private readonly byte[] data;

	public ByteSegmentSource(ICipherParameters parameters, byte[] bytes)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077778530));
		}
		// Only bytes is null-checked; parameters may be null and is stored as given.
		inner = parameters;
		data = (byte[])bytes.Clone();
	}

	public ByteSegmentSource(ICipherParameters parameters, byte[] bytes, int offset, int length)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077778549));
		}
		inner = parameters;
		// A negative length, or an offset and length that run past the source, makes this
		// allocation or Array.Copy throw.
		data = new byte[length];
		Array.Copy(bytes, offset, data, 0, length);
	}

	public byte[] GetData()
	{
		return (byte[])data.Clone();
	}

	public ICipherParameters GetInner()
	{
		return inner;
	}
}
