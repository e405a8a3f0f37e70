/// <summary>
/// Maps a node's value to a numeric scale factor, and IsScaled is the negation of MathUtil.adyp
/// applied to that factor. Some values index a fixed table of six factors, one counts matching
/// ancestors to pick the index, some depend on ancestors or leaf status, some return constants, and
/// null or unknown values give 0.
/// </summary>
internal static class ScaleFactors
{
	internal static bool IsScaled(IEditableNameTree node)
	{
		return !MathUtil.adyp(GetScaleFactor(node));
	}

	internal static double GetScaleFactor(IEditableNameTree node)
	{
		string value = node.Value();
		if (value == null)
		{
			return 0.0;
		}
		if (value == StringTable.cgza(1247609144))
		{
			// The table index comes from how many matching ancestors enclose the node.
			return GetNestingFactor(node);
		}
		if (value == StringTable.cgza(1247609143))
		{
			return GetLevelFactor(1);
		}
		if (value == StringTable.cgza(1247609134))
		{
			return GetLevelFactor(2);
		}
		if (value == StringTable.cgza(1247609125))
		{
			return GetLevelFactor(3);
		}
		if (value == StringTable.cgza(1247609116))
		{
			return GetLevelFactor(4);
		}
		if (value == StringTable.cgza(1247609099))
		{
			return GetLevelFactor(5);
		}
		if (value == StringTable.cgza(1247618092) || value == StringTable.cgza(1247618101) || value == StringTable.cgza(1247079222) || value == StringTable.cgza(1247615343))
		{
			// These four kinds give 0 when any ancestor is one of the same four kinds and 1
			// otherwise.
			return GetLegFactor(node);
		}
		if (value == StringTable.cgza(1247739460) || value == StringTable.cgza(1247103568) || value == StringTable.cgza(1247615860) || value == StringTable.cgza(1247609090) || value == StringTable.cgza(1247618066) || value == StringTable.cgza(1247615866) || value == StringTable.cgza(1247615842))
		{
			return 1.0;
		}
		if (value == StringTable.cgza(1247024177))
		{
			// Leaf nodes give 0, others 1.
			return node.IsLeaf() ? 0 : 1;
		}
		if (value == StringTable.cgza(1247137388))
		{
			return 0.5;
		}
		return 0.0;
	}

	private static double GetNestingFactor(IEditableNameTree node)
	{
		int count = 0;
		// Walks up through agtp until it returns null.
		for (INameTree ancestor = ((INameTree)node).agtp(); ancestor != null; ancestor = ancestor.agtp())
		{
			if (ancestor.Value() == StringTable.cgza(1247739535) || ancestor.Value() == StringTable.cgza(1247739513) || ancestor.Value() == StringTable.cgza(1247739367) || ancestor.Value() == StringTable.cgza(1247021916))
			{
				count++;
				// Counting stops at 5, the last table index, so deeper nesting still maps to 2.33.
				if (count >= 5)
				{
					break;
				}
			}
		}
		return GetLevelFactor(count);
	}

	private static double GetLevelFactor(int level)
	{
		// Index 2 is 1.0; for example level 4 gives 1.67, and any level outside 0 to 5 falls back
		// to 1.0.
		double[] array = new double[6] { 0.67, 0.83, 1.0, 1.33, 1.67, 2.33 };
		if (level < 0 || level >= array.Length)
		{
			return 1.0;
		}
		return array[level];
	}

	private static double GetLegFactor(IEditableNameTree node)
	{
		bool found = false;
		for (INameTree ancestor = ((INameTree)node).agtp(); ancestor != null; ancestor = ancestor.agtp())
		{
			if (ancestor.Value() == StringTable.cgza(1247618092) || ancestor.Value() == StringTable.cgza(1247618101) || ancestor.Value() == StringTable.cgza(1247079222) || ancestor.Value() == StringTable.cgza(1247615343))
			{
				found = true;
				break;
			}
		}
		return found ? 0 : 1;
	}
}
