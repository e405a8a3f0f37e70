/// <summary>
/// Orders data points by X and then by Y, and returns 0 only when both comparisons are 0.
/// </summary>
internal sealed class SortKeyComparer3 : System.Collections.Generic.IComparer<DataPoint>
{
	public SortKeyComparer3()
	{
	}
	public int Compare(DataPoint left, DataPoint right)
	{
		// The X comparison result goes through MathUtil.IsZero, while Y is compared with != 0
		// directly.
		if (!MathUtil.IsZero(left.GetX().CompareTo(right.GetX())))
		{
			return left.GetX().CompareTo(right.GetX());
		}
		if (left.GetY().CompareTo(right.GetY()) != 0)
		{
			return left.GetY().CompareTo(right.GetY());
		}
		return 0;
	}
}
