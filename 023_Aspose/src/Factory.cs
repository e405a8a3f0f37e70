/*
 * Allocates arrays for AllocatorBase; CreateArray rejects negative lengths, and PassThrough
 * returns its count unchanged.
 */
using System;

internal sealed class Factory : AllocatorBase
{
	public Factory()
	{
	}

	public long PassThrough<T>(long l)
	{
		return l;
	}

	public T[] CreateArray<T>(long num)
	{
		if (num < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800965), ResourceCache.Lookup(596800968));
		}
		return new T[num];
	}
}
