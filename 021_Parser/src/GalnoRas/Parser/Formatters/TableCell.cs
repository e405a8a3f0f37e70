using System;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// TableCell: represents the table cell.
    /// </summary>
    public sealed class TableCell
    {
        private readonly int sheetIndex;
        private readonly int rowIndex;
        private readonly int columnIndex;
        private readonly int rowSpan;
        private readonly int columnSpan;
        private readonly TableCellBorders borders;
        private readonly string text;

        /// <summary>
        /// TableCell constructor.
        /// </summary>
        /// <param name="rowIndex">Row index.</param>
        /// <param name="columnIndex">Column index.</param>
        /// <param name="text">Cell text.</param>
        /// <param name="borders">Cell borders.</param>
        /// <param name="rowSpan">Row span.</param>
        /// <param name="columnSpan">Column span.</param>
        /// <param name="sheetIndex">Cell sheet index.</param>
        public TableCell(int rowIndex, int columnIndex, string text, TableCellBorders borders, int rowSpan, int columnSpan, int sheetIndex)
        {
            // Spans must be at least 1; the exception's parameter name is "span", and the message
            // names which one failed.
            if (rowSpan < 1 || columnSpan < 1)
            {
                throw new ArgumentOutOfRangeException("span", rowSpan < 1 ? "rowSpan" : "columnSpan");
            }
            this.rowIndex = rowIndex;
            this.columnIndex = columnIndex;
            // Null text and borders are normalised so readers never see null.
            this.text = text == null ? String.Empty : text;
            this.borders = borders ?? TableCellBorders.Empty;
            this.rowSpan = rowSpan;
            this.columnSpan = columnSpan;
            this.sheetIndex = sheetIndex;
        }

        /// <summary>
        /// Cell text.
        /// </summary>
        public string Text { get { return this.text; } }
        /// <summary>
        /// Cell borders.
        /// </summary>
        public TableCellBorders Borders { get { return this.borders; } }
        /// <summary>
        /// Row index.
        /// </summary>
        public int RowIndex { get { return this.rowIndex; } }
        /// <summary>
        /// Column index.
        /// </summary>
        public int ColumnIndex { get { return this.columnIndex; } }
        /// <summary>
        /// Cell sheet index.
        /// </summary>
        public int SheetIndex { get { return this.sheetIndex; } }
        /// <summary>
        /// Row span.
        /// </summary>
        public int RowSpan { get { return this.rowSpan; } }
        /// <summary>
        /// Column span.
        /// </summary>
        public int ColumnSpan { get { return this.columnSpan; } }
    }
}
