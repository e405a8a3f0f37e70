/// <summary>
/// A node with public coordinate, bound and depth fields that are set only in the constructor.
/// Depth 0 gets one slot each in children and counts, and every other depth gets four. ToString
/// joins x, y, z, w, low, high, min and max, in that order, with looked-up separator strings.
/// </summary>
internal sealed class TileNode
{
	public int low;

	public int high;

	public int min;

	public int max;

	public int x;

	public int y;

	public int z;

	public int w;

	public int depth;

	public lvk[][][] children;

	public int[] counts;

	public TileNode(int depthValue, int xValue, int yValue, int zValue, int wValue, int lowValue, int highValue, int minValue, int maxValue)
	{
		depth = depthValue;
		x = xValue;
		y = yValue;
		z = zValue;
		w = wValue;
		low = lowValue;
		high = highValue;
		min = minValue;
		max = maxValue;
		if (depthValue == 0)
		{
			children = new lvk[1][][];
			counts = new int[1];
		}
		else
		{
			children = new lvk[4][][];
			counts = new int[4];
		}
	}

	public override string ToString()
	{
		return StringTable2.Lookup(-2076504808) + x.ToString() + StringTable2.Lookup(-2076504811) + y.ToString() + StringTable2.Lookup(-2076504831) + z.ToString() + StringTable2.Lookup(-2076504769) + w.ToString() + StringTable2.Lookup(-2076506725) + low.ToString() + StringTable2.Lookup(-2076506731) + high.ToString() + StringTable2.Lookup(-2076506745) + min.ToString() + StringTable2.Lookup(-2076506701) + max.ToString();
	}
}
