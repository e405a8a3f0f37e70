using System.Collections.Generic;
using ZenbeMex;

internal sealed class BorderLayoutComparer : IComparer<BorderLayoutItem>
{
    public BorderLayoutComparer()
    {
    }

	/// <summary>
	/// Compare Row and Column indexes - first by Row, after that by column.
	/// If indexes are equal then compare border visibility and orientation.
	/// </summary>
    public int Compare(BorderLayoutItem x, BorderLayoutItem y)
    {
        Border borderX = (Border)x.Tag;
        Border borderY = (Border)y.Tag;

        // Orders by row, then column, then hidden before visible, then orientation. Row 2, column
        // 3, visible, orientation 1 gives 2311.
        int rowColIndeX = x.RowIndex * 1000 + x.ColumnIndex * 100 + (borderX.Visible ? 1 : 0) * 10 + (int)x.Orientation;
        int rowColIndeY = y.RowIndex * 1000 + y.ColumnIndex * 100 + (borderY.Visible ? 1 : 0) * 10 + (int)y.Orientation;
        return (rowColIndeX - rowColIndeY);
    }
}
