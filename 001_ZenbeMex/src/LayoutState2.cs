using System.Collections.Generic;

/// <summary>
/// Spans default to 1, so a new cell covers one row and one column.
/// </summary>
internal sealed class LayoutState2
{
	internal int ColumnStart;
	internal int ColumnSpan = 1;
	internal int RowSpan = 1;
	internal int RowStart;

	internal int ColumnEnd;
	internal int RowEnd;
	internal int ColumnCount;
	internal int RowCount;

	internal readonly List<TextRunBuilder2> Items = new List<TextRunBuilder2>();
}
