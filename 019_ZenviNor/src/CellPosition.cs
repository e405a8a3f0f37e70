/// <summary>
/// Immutable holder of a row, a column and a SourceData reference; the fields are readonly and can
/// be read only through the getters.
/// </summary>
internal sealed class CellPosition
{
	private readonly int row;
	private readonly int column;
	private readonly SourceData source;
	public CellPosition(int row, int column, SourceData source)
	{
		this.row = row;
		this.column = column;
		this.source = source;
	}
	public int GetRow()
	{
		return row;
	}
	public int GetColumn()
	{
		return column;
	}
	public SourceData GetSource()
	{
		return source;
	}
}
