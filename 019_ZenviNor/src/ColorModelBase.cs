/*
 * Base for four concrete models that a scalar node tree looks up by weight. TryGetChild accepts
 * only index 1, builds a fresh list of the four and returns the first one whose weight truncates
 * to the same integer as j.
 */
using System.Collections.Generic;
internal abstract class ColorModelBase : ScalarNode
{
	internal abstract LineCap3 GetSpaceInfo();

	internal abstract ArcStyle GetArcStyle();

	internal override int GetIndex()
	{
		return 1;
	}

	private static IEnumerable<ColorModelBase> CreateAll()
	{
		return new List<ColorModelBase>
		{
			new slc(),
			new RoundingSettings2(),
			new FlatSquareStyle(),
			new TriangleShape()
		};
	}

	internal static ColorModelBase CreateDefault()
	{
		return new slc();
	}

	internal override bool TryGetChild(int v, double j, out ScalarNode v_2)
	{
		v_2 = null;
		if (v != GetIndex())
		{
			return false;
		}
		foreach (ColorModelBase current in CreateAll())
		{
			// Both sides are truncated before comparing, so j 2.9 matches a weight of 2.1.
			if ((int)j != (int)current.GetWeight())
			{
				continue;
			}
			v_2 = current;
			return true;
		}
		return false;
	}
}
