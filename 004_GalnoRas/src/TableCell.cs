/*
 * Holds an immutable table cell's position, text, vertical alignment, spans and priority, which
 * are validated and defaulted once at construction.
 */
using System;

internal sealed class TableCell
{
	public TableCell(int row, int column, string text, Alignment verticalAlignment, int rowSpan, int columnSpan, int priority)
	{
		// A row or column span below 1 is rejected; when both are invalid, the exception names
		// rowSpan.
		if (rowSpan < 1 || columnSpan < 1)
		{
			throw new ArgumentOutOfRangeException((rowSpan < 1) ? "rowSpan" : "columnSpan");
		}
		this.row = row;
		this.column = column;
		// Null text becomes the empty string, so GetText never returns null.
		this.text = ((text != null) ? text : string.Empty);
		// A null alignment is replaced by a fixed Alignment default, so GetStyle never returns
		// null.
		this.alignment = ((verticalAlignment != null) ? verticalAlignment : Alignment.aedp);
		this.rowSpan = rowSpan;
		this.columnSpan = columnSpan;
		this.priority = priority;
	}

	public string GetText()
	{
		return this.text;
	}

	public Alignment GetStyle()
	{
		return this.alignment;
	}

	public int GetRow()
	{
		return this.row;
	}

	public int GetColumn()
	{
		return this.column;
	}

	public int GetPriority()
	{
		return this.priority;
	}

	public int GetRowSpan()
	{
		return this.rowSpan;
	}

	public int GetColumnSpan()
	{
		return this.columnSpan;
	}

	private readonly int priority;

	private readonly int row;

	private readonly int column;

	private readonly int rowSpan;

	private readonly int columnSpan;

	private readonly Alignment alignment;

	private readonly string text;
}
