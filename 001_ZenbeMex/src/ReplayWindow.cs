/*
 * Tracks which of the last 64 sequence numbers were seen, using a bitmap in which bit n marks
 * _lastSequence minus n. IsDuplicate only checks a number; TryAccept records it and slides the
 * window forward.
 */
using System;

/// <summary>
/// Скользящее окно для обнаружения повторных порядковых номеров.
/// </summary>
internal sealed class ReplayWindow
{
	private const long MaxSequenceNumber = 0xFFFFFFFFFFFFL;

	private ulong _bitmap;

	private long _lastSequence = -1L;

	public ReplayWindow()
	{
	}

	internal bool IsDuplicate(long sequence)
	{
		// Numbers outside 0 to 2^48-1, negatives included, count as duplicates.
		if ((sequence & MaxSequenceNumber) != sequence)
		{
			return true;
		}
		if (sequence <= _lastSequence)
		{
			long num = _lastSequence - sequence;
			if (num >= 64)
			{
				return true;
			}
			if ((_bitmap & (1UL << (int)num)) != 0L)
			{
				return true;
			}
		}
		return false;
	}

	internal void TryAccept(long sequence, out bool accepted)
	{
		if ((sequence & MaxSequenceNumber) != sequence)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077824224), StringTable2.Lookup(-2077824171));
		}
		if (sequence <= _lastSequence)
		{
			long num = _lastSequence - sequence;
			if (num < 64)
			{
				_bitmap |= 1UL << (int)num;
			}
			accepted = false;
			return;
		}
		// For example, with last 10 and next 12, the bitmap shifts left by 2 and bit 0 then marks
		// 12.
		long num2 = sequence - _lastSequence;
		if (num2 >= 64)
		{
			_bitmap = 1uL;
		}
		else
		{
			_bitmap <<= (int)num2;
			_bitmap |= 1uL;
		}
		_lastSequence = sequence;
		accepted = true;
	}

	internal void Reset(long sequence)
	{
		if ((sequence & MaxSequenceNumber) != sequence)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077824224), StringTable2.Lookup(-2077824190));
		}
		_lastSequence = sequence;
		// Reset(3) shifts right by 60, setting bits 0 to 3 for 3, 2, 1 and 0; from 63 up, all 64
		// bits are set.
		_bitmap = ulong.MaxValue >> (int)Math.Max(0L, 63 - sequence);
	}
}
