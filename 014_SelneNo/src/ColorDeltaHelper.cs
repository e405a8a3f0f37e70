/*
 * Adds the per-channel difference between two packed colour values into a flat list that holds
 * four slots per index.
 */
using System.Collections.Generic;

internal class ColorDeltaHelper {
	public ColorDeltaHelper() {
	}

	/// <summary>
	/// Splits each int into four 8-bit channels, highest byte first. It adds current minus previous
	/// to slots index*4 through index*4+3. For example, previous 0x10 and current 0x30 add 32 to
	/// slot index*4+3. Equal values leave the list untouched.
	/// </summary>
	protected static void AccumulateDelta(int previous, int current, IList<int> deltas, int index)
	{
		if (current != previous)
		{
			deltas[index << 2] += ((current >> 24) & 0xFF) - ((previous >> 24) & 0xFF);
			deltas[1 + (index << 2)] += ((current >> 16) & 0xFF) - ((previous >> 16) & 0xFF);
			deltas[2 + (index << 2)] += ((current >> 8) & 0xFF) - ((previous >> 8) & 0xFF);
			deltas[3 + (index << 2)] += (current & 0xFF) - (previous & 0xFF);
		}
	}

	/// <summary>
	/// Works like the int overload but with four 16-bit channels, so each added term lies between
	/// -65535 and 65535.
	/// </summary>
	protected static void AccumulateDelta(long previous, long current, IList<long> deltas, int index)
	{
		if (current != previous)
		{
			deltas[index << 2] += ((current >> 48) & 0xFFFF) - ((previous >> 48) & 0xFFFF);
			deltas[1 + (index << 2)] += ((current >> 32) & 0xFFFF) - ((previous >> 32) & 0xFFFF);
			deltas[2 + (index << 2)] += ((current >> 16) & 0xFFFF) - ((previous >> 16) & 0xFFFF);
			deltas[3 + (index << 2)] += (current & 0xFFFF) - (previous & 0xFFFF);
		}
	}
}
