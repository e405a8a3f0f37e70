/*
 * List of target entries that skips any item whose key already matches an existing entry.
 */
using System.Collections.Generic;

internal sealed class TargetCollection
{
	private readonly OwnerInfo mOwner;
	private readonly List<TargetEntry> mItems;

	internal TargetCollection()
	{
		mItems = new List<TargetEntry>();
	}

	internal void Add2(KeyedItem item)
	{
		// Duplicates are found by a linear scan with Matches, so each add costs time proportional
		// to the list length.
		if (!Contains(item))
			GetItems().Add(new TargetEntry(item));
	}

	private bool Contains(KeyedItem item)
	{
		foreach (TargetEntry entry in GetItems())
		{
			if (entry.GetKey().Matches(item))
				return true;
		}

		return false;
	}

	internal OwnerInfo GetOwner()
	{
		return mOwner;
	}

	internal List<TargetEntry> GetItems()
	{
		return mItems;
	}
}
