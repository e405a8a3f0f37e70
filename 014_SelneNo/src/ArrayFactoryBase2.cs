/*
 * Creates typed arrays from a long length and rejects negative lengths; PassLength returns its
 * argument unchanged.
 */
using System;

internal sealed class ArrayFactoryBase2 : ArrayFactoryBase
{
	public long PassLength<T>(long length)
	{
		return length;
	}

	public T[] CreateArray<T>(long length)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312913729), StringDecoder.DecodeString(312913748));
		}
		return new T[length];
	}
}
