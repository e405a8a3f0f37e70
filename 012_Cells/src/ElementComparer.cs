/*
 * Orders Series objects by ascending plot order and then by ascending index, for non-generic
 * sorts. Both arguments must be Series, or the cast throws.
 */
using System.Runtime.CompilerServices;

internal sealed class ElementComparer : System.Collections.IComparer
{
	public int Compare(object x, object y)
	{
		Series first = (Series)x;
		Series second = (Series)y;
		if (first.GetPlotOrder() > second.GetPlotOrder())
		{
			return 1;
		}
		if (first.GetPlotOrder() == second.GetPlotOrder())
		{
			if (first.GetIndex() < second.GetIndex())
			{
				return -1;
			}
			if (first.GetIndex() > second.GetIndex())
			{
				return 1;
			}
			return 0;
		}
		return -1;
	}
}
