using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a cell of worksheet.
	/// </summary>
	[ComVisible(false)]
	public sealed class WorksheetCell
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WorksheetCell"/> class.
		/// </summary>
		/// <param name="worksheetIndex">Index of the worksheet.</param>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="columnIndex">Index of the column.</param>
		/// <param name="rowSpan">The row span.</param>
		/// <param name="columnSpan">The column span.</param>
		/// <param name="text">The cell text.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <paramref name="worksheetIndex"/> is negative.
		/// or
		/// <paramref name="rowIndex"/> is negative.
		/// or
		/// <paramref name="columnIndex"/> is negative.
		/// or
		/// <paramref name="rowSpan"/> is less then 1.
		/// or
		/// <paramref name="columnSpan"/> is less then 1.
		/// </exception>
		public WorksheetCell(int worksheetIndex, int rowIndex, int columnIndex, int rowSpan, int columnSpan, string text)
		{
			// Indices are zero-based and may be zero. Spans must be at least 1, so a plain cell is
			// 1 x 1. When several arguments are invalid, the first failing check decides which
			// parameter is named.
			if (worksheetIndex < 0)
				throw new ArgumentOutOfRangeException("worksheetIndex");
			if (rowIndex < 0)
				throw new ArgumentOutOfRangeException("rowIndex");
			if (columnIndex < 0)
				throw new ArgumentOutOfRangeException("columnIndex");
			if (rowSpan < 1)
				throw new ArgumentOutOfRangeException("rowSpan");
			if (columnSpan < 1)
				throw new ArgumentOutOfRangeException("columnSpan");
			WorksheetIndex = worksheetIndex;
			RowIndex = rowIndex;
			ColumnIndex = columnIndex;
			RowSpan = rowSpan;
			ColumnSpan = columnSpan;
			// Unlike SearchResult and TextStyle, text is not normalized, so a null text stays
			// null.
			Text = text;
		}

		/// <summary>
		/// Gets the index of the worksheet.
		/// </summary>
		public int WorksheetIndex { get; private set; }

		/// <summary>
		/// Gets the index of the row.
		/// </summary>
		public int RowIndex { get; private set; }

		/// <summary>
		/// Gets the index of the column.
		/// </summary>
		public int ColumnIndex { get; private set; }

		/// <summary>
		/// Gets the row span.
		/// </summary>
		public int RowSpan { get; private set; }

		/// <summary>
		/// Gets the column span.
		/// </summary>
		public int ColumnSpan { get; private set; }

		/// <summary>
		/// Gets the cell text.
		/// </summary>
		public string Text { get; private set; }
	}
}
