/// <summary>
/// Holds a range as first and end row and column. A default instance has both rows at -1 and both
/// columns at 0, and CopyFrom overwrites all four values.
/// </summary>
internal sealed class CellRange2
{
	internal int Row = -1;
	internal int EndRow = -1;
	internal int Column;
	internal int EndColumn;
	internal CellRange2()
	{
	}
	internal CellRange2(int row, int column, int endRow, int endColumn)
	{
		this.Row = row;
		this.EndRow = endRow;
		this.Column = column;
		this.EndColumn = endColumn;
	}
	internal void CopyFrom(CellRange2 source)
	{
		this.Row = source.Row;
		this.Column = source.Column;
		this.EndRow = source.EndRow;
		this.EndColumn = source.EndColumn;
	}
}
