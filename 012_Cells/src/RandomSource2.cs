/*
 * Produces random integers, doubles and bytes from RandomSource3.NextBytes. Each integer or double
 * draw fills the same four-byte buffer and reads it as one unsigned 32-bit value.
 */
using System;
#pragma warning disable CS0626

internal sealed class RandomSource2
{
	private RandomSource3 random = new RandomSource3();

	private byte[] buffer = new byte[4];

	public int NextNonNegative()
	{
		// Clearing the top bit gives a result from 0 to int.MaxValue.
		int result = (int)(NextUInt32() & 0x7FFFFFFFu);
		return result;
	}

	public int Next(int maxValue)
	{
		if (maxValue < 0)
		{
			throw new ArgumentOutOfRangeException(StringPool.Lookup(-187858432));
		}
		int result = NextRange(0, maxValue);
		return result;
	}

	public int NextRange(int minValue, int maxValue)
	{
		if (minValue > maxValue)
		{
			throw new ArgumentOutOfRangeException(StringPool.Lookup(-187858411));
		}
		if (minValue == maxValue)
		{
			return minValue;
		}
		// Working in long keeps the range exact even for int.MinValue to int.MaxValue.
		long range = (long)maxValue - minValue;
		long threshold;
		uint value;
		while (true)
		{
			value = NextUInt32();
			long limit = 4294967296L;
			// Draws at or above the largest multiple of range below 2^32 are redrawn, so value %
			// range is uniform. For range 3, 2^32 mod 3 is 1, so only 0xFFFFFFFF is redrawn.
			threshold = limit - limit % range;
			if (value < threshold)
			{
				break;
			}
		}
		int result = (int)(minValue + value % range);
		return result;
	}

	public double NextDouble()
	{
		// Dividing by 2^32 gives a result in [0, 1), whose largest value is (2^32 − 1) / 2^32.
		double num = (double)NextUInt32() / 4.29496729600000000E+09;
		return num;
	}

	public void FillBytes(byte[] bytes)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187858402));
		}
		random.NextBytes(bytes);
	}

	private uint NextUInt32()
	{
		random.NextBytes(buffer);
		uint result = (uint)BitConverter.ToInt32(buffer, 0);
		return result;
	}
}
