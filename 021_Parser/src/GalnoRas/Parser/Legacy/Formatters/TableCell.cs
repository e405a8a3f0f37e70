/*
 * Immutable table cell placed by row, column and sheet index, covering RowSpan rows and ColumnSpan
 * columns from that corner. For example, row 2 with RowSpan 3 covers rows 2 to 4.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableCell
    {
		public string Text { get; }
		
		public TableCellBorders Borders { get; }

		public int RowIndex { get; }

		public int ColumnIndex { get; }

		public int SheetIndex { get; }

		public int RowSpan { get; }

		public int ColumnSpan { get; }

		public TableCell(int rowIndex, int columnIndex, string text, TableCellBorders borders, int rowSpan, int columnSpan, int sheetIndex)
        {            
			// Spans below 1 are rejected. Null text becomes empty and null borders become
			// TableCellBorders.Empty, so readers never see null.
			if (rowSpan < 1 || columnSpan < 1)
			{
				throw new ArgumentOutOfRangeException(rowSpan < 1 ? "rowSpan" : "columnSpan", "Row and column spans must be greater or equal to 1.");
			}

			RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Text = text == null ? string.Empty : text;
            Borders = borders == null ? TableCellBorders.Empty : borders;
            RowSpan = rowSpan;
            ColumnSpan = columnSpan;
			SheetIndex = sheetIndex;
        }
    }
    #pragma warning restore 1591
}
