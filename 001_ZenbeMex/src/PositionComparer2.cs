/*
 * Orders cell positions by row index alone, so two positions in one row compare as equal.
 */
using System.Collections.Generic;

internal sealed class PositionComparer2 : IComparer<CellPosition>
{
	internal PositionComparer2()
	{
	}

	public int Compare(CellPosition first, CellPosition second)
	{
		int num = first.GetRowIndex();
		int x = second.GetRowIndex();
		return num.CompareTo(x);
	}
}
