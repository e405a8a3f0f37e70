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

        // Orders by row, then column, then hidden before visible, then orientation. Each key
        // is compared only when all earlier keys are equal.
        int result = x.RowIndex.CompareTo(y.RowIndex);
        if (result == 0) result = x.ColumnIndex.CompareTo(y.ColumnIndex);
        if (result == 0) result = borderX.Visible.CompareTo(borderY.Visible);
        if (result == 0) result = ((int)x.Orientation).CompareTo((int)y.Orientation);
        return result;
    }
}
