/*
 * Wraps each element through ObjectFactory2.CreateWrapper and returns the wrappers ordered by
 * akmh(), skipping null wrappers and zero keys.
 */
using System.Collections.Generic;

internal static class SortedResultBuilder
{
	internal static ICollection<boi> BuildResults(IList<LayoutElement> elements, ColorContext context)
	{
		if (elements == null || elements.Count == 0)
		{
			return new List<boi>();
		}
		SortedList<uge, boi> sortedList = new SortedList<uge, boi>();
		foreach (LayoutElement item in elements)
		{
			boi by = ObjectFactory2.CreateWrapper(item, context);
			if (by != null && by.akmh() != 0)
			{
				if (sortedList.ContainsKey(by.akmh()))
				{
					// On a duplicate key the earlier wrapper stays, unless the new element's zwq()
					// is NodeKind6.hes, in which case the new wrapper replaces it.
					if (KeepsExisting(item))
					{
						continue;
					}
					sortedList.Remove(by.akmh());
				}
				sortedList.Add(by.akmh(), by);
			}
		}
		return sortedList.Values;
	}

	private static bool KeepsExisting(LayoutElement element)
	{
		return !(element.zwq() == NodeKind6.hes);
	}
}
