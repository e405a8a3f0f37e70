/*
 * Groups an item list with up to three filter rules and offers a deep copy and an equivalence
 * test. CopyFrom builds a new list holding the same items and new filter rules filled through
 * their own CopyFrom. IsEquivalentTo treats a field that is null on both sides as equal and null
 * on one side as different. It compares the lists only by count and the filters through
 * FilterRule.IsEquivalentTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

internal sealed class Hyperlink
{
	internal ArrayList items;

	internal FilterRule primaryFilter;

	internal FilterRule secondaryFilter;

	internal FilterRule tertiaryFilter;

	internal void CopyFrom(Hyperlink other)
	{
		// When a field of other is null, this instance keeps whatever it already had in that
		// field.
		if (other.items != null)
		{
			items = new ArrayList();
			items.AddRange(other.items);
		}
		if (other.primaryFilter != null)
		{
			primaryFilter = new FilterRule();
			primaryFilter.CopyFrom(other.primaryFilter);
		}
		if (other.secondaryFilter != null)
		{
			secondaryFilter = new FilterRule();
			secondaryFilter.CopyFrom(other.secondaryFilter);
		}
		if (other.tertiaryFilter != null)
		{
			tertiaryFilter = new FilterRule();
			tertiaryFilter.CopyFrom(other.tertiaryFilter);
		}
	}

	internal bool IsEquivalentTo(Hyperlink other)
	{
		if (items != null || other.items != null)
		{
			if (items == null || other.items == null)
			{
				return false;
			}
			// Two lists of three different items each still count as equivalent here.
			if (items.Count != other.items.Count)
			{
				return false;
			}
		}
		if (primaryFilter != null || other.primaryFilter != null)
		{
			if (primaryFilter == null || other.primaryFilter == null)
			{
				return false;
			}
			if (!primaryFilter.IsEquivalentTo(other.primaryFilter))
			{
				return false;
			}
		}
		if (secondaryFilter != null || other.secondaryFilter != null)
		{
			if (secondaryFilter == null || other.secondaryFilter == null)
			{
				return false;
			}
			if (!secondaryFilter.IsEquivalentTo(other.secondaryFilter))
			{
				return false;
			}
		}
		if (tertiaryFilter != null || other.tertiaryFilter != null)
		{
			if (tertiaryFilter == null || other.tertiaryFilter == null)
			{
				return false;
			}
			if (!tertiaryFilter.IsEquivalentTo(other.tertiaryFilter))
			{
				return false;
			}
		}
		return true;
	}
}
