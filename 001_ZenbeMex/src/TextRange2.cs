/// <summary>
/// Describes a block of cells by its start column and row plus spans that begin at 1. Describe
/// takes the end as start + span - 1, so a start column of 2 with a span of 3 ends at column 4. It
/// gives a single cell reference when the block is one cell, and otherwise the start and end
/// references joined by a separator.
/// </summary>
internal sealed class TextRange2
{
	private int _startX;

	private int _startY;

	private int _spanX;

	private int _spanY;

	internal TextRange2(int startColumnIndex, int startRowIndex)
	{
		this.SetStartX(startColumnIndex);
		SetStartY(startRowIndex);
		SetSpanX(1);
		SetSpanY(1);
	}

	internal static string FormatRange(int startCol, int startRow, int endCol, int endRow)
	{
		if (startCol == endCol && startRow == endRow)
		{
			return CellReferenceFormatter.FormatCellReference(startCol, startRow);
		}
		return CellReferenceFormatter.FormatCellReference(startCol, startRow) + StringTable2.Lookup(-2076895508) + CellReferenceFormatter.FormatCellReference(endCol, endRow);
	}

	internal string Describe()
	{
		return FormatRange(GetStartX(), GetStartY(), GetStartX() + GetSpanX() - 1, GetStartY() + GetSpanY() - 1);
	}

	internal int GetStartX()
	{
		return _startX;
	}

	private void SetStartX(int value)
	{
		_startX = value;
	}

	internal int GetStartY()
	{
		return _startY;
	}

	private void SetStartY(int value)
	{
		_startY = value;
	}

	internal int GetSpanX()
	{
		return _spanX;
	}

	internal void SetSpanX(int value)
	{
		_spanX = value;
	}

	internal int GetSpanY()
	{
		return _spanY;
	}

	internal void SetSpanY(int value)
	{
		_spanY = value;
	}
}
