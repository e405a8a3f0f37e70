/*
 * Hands out int ids not handed out before. A taken candidate is replaced by the absolute value of
 * a new GUID's hash, and the replacement goes through the same check again until UniqueSet.Add
 * accepts it.
 */
using System;

internal sealed class UniqueIdGenerator
{
	private readonly UniqueSet<int> usedIds = new UniqueSet<int>();

	internal int NextUnusedId(int candidate)
	{
		int num = candidate;
		if (!usedIds.Add(candidate))
		{
			num = NextUnusedId(GenerateRawId());
		}
		return num;
	}

	internal int NextUnusedId()
	{
		return NextUnusedId(GenerateRawId());
	}

	internal static int GenerateRawId()
	{
		// Math.Abs throws OverflowException if the hash is int.MinValue.
		return Math.Abs(GuidFactory.NewGuid().GetHashCode());
	}
}
