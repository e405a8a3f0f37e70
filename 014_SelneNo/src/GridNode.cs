/// <summary>
/// Holds one grid node's fields; SetCellValue stores a BlockContext at [row, column] in Grid's
/// current segment.
/// </summary>
internal sealed class GridNode
{
	public int Ordinal;

	public Surface Source;

	public int Rows;

	public int Columns;

	public StyleSet Style;

	public bool IsVisible;

	public bool IsPending;

	public GridNode ParentCell;

	public ModelState Grid;

	public void SetCellValue(BlockContext value, int row, int column)
	{
		Grid.GetSegment().awlc[row, column] = value;
	}
}
