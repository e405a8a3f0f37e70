/// <summary>
/// Builds a jagged array of evaluated expressions row by row through a writer interface. WriteByte
/// allocates the outer array, and WriteInt must run before a row's WriteObject, WriteRange and Fill
/// calls, which all write into the row it starts. Copy and FillRange instead point rows at one
/// shared default row. That row holds the array type's bounds expression, evaluated once and
/// cached. ReadValue returns the finished array.
/// </summary>
internal sealed class PageTable : IBufferWriter
{
	public PageTable(ArrayType arrayType, EvalContext2 context)
	{
		this.arrayType = arrayType;
		this.context = context;
	}

	public void WriteByte(int rowCount)
	{
		this.rows = new Expression2[rowCount][];
	}

	public void WriteInt(int rowIndex, int columnCount)
	{
		this.currentRow = new Expression2[columnCount];
		this.rows[rowIndex] = this.currentRow;
	}

	public void WriteObject(int columnIndex, Cell2 cell)
	{
		this.currentRow[columnIndex] = cell.Evaluate(this.context);
	}

	public void WriteRange(int columnIndex, int row, int column)
	{
		this.currentRow[columnIndex] = this.arrayType.GetItemFormat(row, column, this.context);
	}

	public void Fill(int start, int length)
	{
		if (this.defaultValue == null)
		{
			this.defaultValue = this.arrayType.GetBounds().Evaluate(this.context);
		}
		ArrayHelper.Fill(this.currentRow, start, length, this.defaultValue);
	}

	public void Copy(int rowIndex, int columnCount)
	{
		if (this.defaultRow == null)
		{
			if (this.defaultValue == null)
			{
				this.defaultValue = this.arrayType.GetBounds().Evaluate(this.context);
			}
			// Sized by the first caller's columnCount; later calls with a different count reuse
			// this same row.
			this.defaultRow = new Expression2[columnCount];
			ArrayHelper.Fill(this.defaultRow, 0, this.defaultRow.Length, this.defaultValue);
		}
		// Every default row references one array, so writing into it changes all of them.
		this.rows[rowIndex] = this.defaultRow;
	}

	public void FillRange(int start, int length, int columnCount)
	{
		if (this.defaultRow == null)
		{
			if (this.defaultValue == null)
			{
				this.defaultValue = this.arrayType.GetBounds().Evaluate(this.context);
			}
			this.defaultRow = new Expression2[columnCount];
			ArrayHelper.Fill(this.defaultRow, 0, this.defaultRow.Length, this.defaultValue);
		}
		ArrayHelper.Fill(this.rows, start, length, this.defaultRow);
	}

	public object ReadValue()
	{
		return this.rows;
	}

	[Tracked]
	private readonly ArrayType arrayType;

	[Tracked]
	private readonly EvalContext2 context;

	private Expression2[][] rows;

	private Expression2[] currentRow;

	private Expression2 defaultValue;

	private Expression2[] defaultRow;
}
