/// <summary>
/// Immutable row and column counts; the constructor takes rows first although columns are declared
/// first, and no range is checked.
/// </summary>
internal struct GridDimensions
{
	private readonly int columns;

	private readonly int rows;

	public GridDimensions(int rowCount, int columnCount)
	{
		rows = rowCount;
		columns = columnCount;
	}

	public int GetColumns()
	{
		return columns;
	}

	public int GetRows()
	{
		return rows;
	}
}
