/*
 * Sorts glyphs in three steps. If both glyphs are in the primary category, or both are in the
 * secondary one, they compare by priority. When that gives a tie, or the categories are mixed, the
 * numeric category value decides. Only a full tie falls back to the closest distance from any
 * contour point to the change set. Each glyph's distance is computed once and cached for the
 * comparer's lifetime, so the change set is taken as fixed while a sort runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AggComparer : IComparer<Glyph2>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ChangeSet changeSet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ObjectMap<Glyph2> distanceCache;

	public AggComparer(ChangeSet changeSet)
	{
		this.changeSet = changeSet;
		distanceCache = new ObjectMap<Glyph2>();
	}

	public int Compare(Glyph2 first, Glyph2 second)
	{
		int result = 0;
		if ((FlagChecker.IsPrimaryCategory(first.GetCategory()) && FlagChecker.IsPrimaryCategory(second.GetCategory())) || (FlagChecker.IsSecondaryCategory(first.GetCategory()) && FlagChecker.IsSecondaryCategory(second.GetCategory())))
		{
			// Example: two primary glyphs with priorities 3 and 5 give -2, so the first sorts
			// earlier.
			result = first.GetPriority() - second.GetPriority();
		}
		if (result == 0)
		{
			result = (int)first.GetCategory() - (int)second.GetCategory();
		}
		if (result != 0)
		{
			return result;
		}
		float firstDistance = GetMinimumDistance(first);
		float secondDistance = GetMinimumDistance(second);
		// Math.Sign turns the float difference into -1, 0 or 1, and throws if a distance is NaN.
		return Math.Sign(firstDistance - secondDistance);
	}

	private float GetMinimumDistance(Glyph2 glyph)
	{
		if (distanceCache.Contains(glyph))
		{
			return (float)distanceCache[glyph];
		}
		// A glyph with no contour points keeps float.MaxValue, so it sorts after glyphs that have
		// points.
		float minimum = float.MaxValue;
		for (int i = 0; i < glyph.GetCount(); i++)
		{
			Contour contour = glyph[i];
			for (int j = 0; j < contour.GetCount(); j++)
			{
				float distance = GeometryHelper3.GetDistance(contour[j], changeSet);
				if (distance < minimum)
				{
					minimum = distance;
				}
			}
		}
		distanceCache.Set(glyph, minimum);
		return minimum;
	}
}
