/*
 * Orders cell styles by foreground color, then column, row, spacing, bold, width and background
 * color, returning the first nonzero comparison.
 */
using System;
using System.Collections.Generic;

internal sealed class RecordComparer : IComparer<CellStyle>
{
	public RecordComparer()
	{
	}

	public int Compare(CellStyle x, CellStyle y)
	{
		Color2 color = x.GetForeground();
		int num = color.CompareTo(y.GetForeground());
		if (num != 0)
		{
			return num;
		}
		num = x.GetColumn().CompareTo(y.GetColumn());
		if (num != 0)
		{
			return num;
		}
		num = x.GetRow().CompareTo(y.GetRow());
		if (num != 0)
		{
			return num;
		}
		num = x.GetSpacing().CompareTo(y.GetSpacing());
		if (num != 0)
		{
			return num;
		}
		// Bold compares as bool, so non-bold styles sort before bold ones.
		num = x.IsBold().CompareTo(y.IsBold());
		if (num != 0)
		{
			return num;
		}
		num = x.GetWidth().CompareTo(y.GetWidth());
		if (num != 0)
		{
			return num;
		}
		color = x.GetBackground();
		return color.CompareTo(y.GetBackground());
	}
}
