/*
 * Holds pixel data and finds matching runs of ints. Two consecutive values are hashed into an
 * 18-bit bucket, and a match is measured by walking two sequences forward from their start
 * positions. The buffer is disposed with the object.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class RunMatcher : DisposableObject
{
	private readonly PixelBuffer8<int> buffer;

	private readonly int[] values;

	private readonly int length;

	protected override void ReleaseManagedResources()
	{
		buffer.Dispose();
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Rejects quickly if the two sequences differ at offset probe, then counts equal items from
	/// offset 0 up to maxLength. A mismatch before probe can still return a count smaller than
	/// probe.
	/// </summary>
	private int MatchLength(int[] source, int sourceStart, int[] target, int targetStart, int probe, int maxLength)
	{
		if (source[sourceStart + probe] != target[targetStart + probe])
		{
			return 0;
		}
		int count = 0;
		while (count < maxLength && source[sourceStart + count] == target[targetStart + count])
		{
			count++;
		}
		return count;
	}

	/// <summary>
	/// List-based twin of MatchLength with identical logic.
	/// </summary>
	private int MatchLengthList(IList<int> source, int sourceStart, IList<int> target, int targetStart, int probe, int maxLength)
	{
		if (source[sourceStart + probe] != target[targetStart + probe])
		{
			return 0;
		}
		int count = 0;
		while (count < maxLength && source[sourceStart + count] == target[targetStart + count])
		{
			count++;
		}
		return count;
	}

	/// <summary>
	/// Needs index + 1 inside items. The unsigned shift by 14 keeps the top 18 bits, so the result
	/// lies in 0..262143.
	/// </summary>
	private long Hash(int[] items, int index)
	{
		int next = items[index + 1];
		int current = items[index];
		return (uint)(next * -962287725 + (int)((uint)current * 1540483478u)) >> 14;
	}

	private long HashList(IList<int> items, int index)
	{
		int next = items[index + 1];
		int current = items[index];
		return (uint)(next * -962287725 + (int)((uint)current * 1540483478u)) >> 14;
	}
}
