/*
 * Holds list definitions, each wrapped in a SourceLimitTracker, and adds a definition only if no
 * stored item's source Matches it.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps list definitions, each of them only once.
/// </summary>
internal sealed class UniqueItemList
{
	private readonly ListContext mLinkTarget;
	private readonly List<SourceLimitTracker> mItems;

	internal UniqueItemList()
	{
		mItems = new List<SourceLimitTracker>();
	}

	internal void AddIfMissing(ListDefinition2 definition)
	{
		// Each add is a linear scan. GetItems returns the live list, so adding through it skips
		// this check.
		if (!Contains(definition))
			GetItems().Add(new SourceLimitTracker(definition));
	}

	private bool Contains(ListDefinition2 definition)
	{
		foreach (SourceLimitTracker item in GetItems())
		{
			if (item.GetSource().Matches(definition))
				return true;
		}

		return false;
	}

	internal ListContext GetLinkTarget()
	{
		return mLinkTarget;
	}

	internal List<SourceLimitTracker> GetItems()
	{
		return mItems;
	}
}
