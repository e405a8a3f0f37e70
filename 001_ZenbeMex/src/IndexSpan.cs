/*
 * Counts how many depth levels the resolved column items cover, as deepest depth minus shallowest
 * depth plus one. Depths 2, 3 and 5 give 4, and an empty item list gives 1.
 */
using System;
using System.Collections.Generic;

internal sealed class IndexSpan : ItemResolverBase
{
	public IndexSpan(NodeNavigator navigator, ColumnItem column, TableGridData grid)
		: base(navigator, column, grid)
	{
	}

	public override int GetSpanLength()
	{
		IList<ColumnItem> list = ResolveItems();
		if (list.Count == 0)
		{
			return 1;
		}
		int minDepth = int.MaxValue;
		int maxDepth = 0;
		foreach (ColumnItem item in list)
		{
			int depth = context.GetDepth(item);
			minDepth = Math.Min(minDepth, depth);
			maxDepth = Math.Max(maxDepth, depth);
		}
		return maxDepth - minDepth + 1;
	}
}
