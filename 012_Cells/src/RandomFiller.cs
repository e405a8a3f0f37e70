/*
 * Fills byte arrays with output from the supplied RandomNumberGenerator; Transform and ProcessLong
 * accept input but ignore it.
 */
using System;
using System.Security.Cryptography;

internal sealed class RandomFiller : HeaderBlock4
{
	private readonly RandomNumberGenerator generator;

	public RandomFiller(RandomNumberGenerator rng)
	{
		generator = rng;
	}

	public void Transform(byte[] value)
	{
	}

	public void ProcessLong(long value)
	{
	}

	public void ProcessAll(byte[] data)
	{
		generator.GetBytes(data);
	}

	public void TransformRange(byte[] data, int start, int length)
	{
		if (start < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188369929), StringPool.Lookup(-188369955));
		}
		if (data.Length < start + length)
		{
			throw new ArgumentException(StringPool.Lookup(-188370010));
		}
		if (data.Length == length && start == 0)
		{
			ProcessAll(data);
			return;
		}
		// For a partial range, the random bytes go through a temporary array: with data of 16
		// bytes, start 4 and length 8, eight bytes land at indices 4 to 11 and the rest stay
		// unchanged.
		byte[] array = new byte[length];
		ProcessAll(array);
		Array.Copy(array, 0, data, start, length);
	}
}
