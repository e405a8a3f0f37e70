/*
 * Tracks accepted sequence numbers with the highest one seen and a 64-bit mask in which bit n
 * marks highestSeen minus n. IsReplay only checks a number, so callers must call MarkSeen to
 * record it.
 */
using System;

internal sealed class ReplayWindow
{
	private long highestSeen = -1L;

	private long seenMask;

	public ReplayWindow()
	{
	}

	internal bool IsReplay(long sequence)
	{
		// Numbers outside the low 48 bits, negatives included, count as replays.
		if ((sequence & 281474976710655L) != sequence)
		{
			return true;
		}
		if (sequence <= highestSeen)
		{
			long num = highestSeen - sequence;
			// Numbers 64 or more behind the highest are too old to track, so they are rejected.
			if (num >= 64L)
			{
				return true;
			}
			if ((seenMask & 1L << (int)num) != 0L)
			{
				return true;
			}
		}
		return false;
	}

	internal void MarkSeen(long sequence)
	{
		if ((sequence & 281474976710655L) != sequence)
		{
			throw new ArgumentException(StringPool.Lookup(-188377030), StringPool.Lookup(-188377065));
		}
		if (sequence <= highestSeen)
		{
			long num = highestSeen - sequence;
			if (num < 64L)
			{
				seenMask |= 1L << (int)num;
				return;
			}
		}
		else
		{
			// For example, with highestSeen 10, MarkSeen(13) shifts the mask by 3 and then sets
			// bit 0.
			long num = sequence - highestSeen;
			if (num >= 64L)
			{
				seenMask = 1L;
			}
			else
			{
				seenMask <<= (int)num;
				seenMask |= 1L;
			}
			highestSeen = sequence;
		}
	}

	internal void Reset()
	{
		highestSeen = -1L;
		seenMask = 0L;
	}
}
