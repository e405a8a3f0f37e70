/*
 * Hands out random IDs that have not been used yet and records each one. IDs that were marked or
 * allocated stay reserved until ClearUsedIds.
 */
using System;

internal sealed class UniqueIdAllocator
{
	private readonly Random random;

	private readonly IndexList usedIds;

	internal UniqueIdAllocator()
	{
		random = new Random();
		usedIds = new IndexList();
	}

	internal bool IsIdUsed(int id)
	{
		return usedIds.Contains(id);
	}

	internal void MarkIdUsed(int id)
	{
		usedIds.Add(id);
	}

	internal int AllocateId()
	{
		int num;
		while (true)
		{
			// Keeps drawing from the range until it finds an ID that is not in the used set.
			num = random.Next(17895697, int.MaxValue);
			if (!usedIds.Contains(num))
			{
				break;
			}
		}
		usedIds.Add(num);
		return num;
	}

	internal void ClearUsedIds()
	{
		usedIds.Clear();
	}
}
