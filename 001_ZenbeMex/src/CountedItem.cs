/*
 * Pairs a RandomSource3 with a count and rejects a negative count or a null source at
 * construction. A count of zero is accepted.
 */
using System;

internal class CountedItem
{
	private readonly RandomSource3 source;

	private readonly int count;

	public CountedItem(RandomSource3 source, int count)
	{
		if (count < 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077764784), StringTable2.Lookup(-2077769319));
		}
		this.source = source ?? throw new ArgumentNullException(StringTable2.Lookup(-2077769322));
		this.count = count;
	}

	public RandomSource3 GetSource()
	{
		return source;
	}

	public int GetCount()
	{
		return count;
	}
}
