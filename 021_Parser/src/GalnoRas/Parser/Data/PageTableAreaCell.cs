namespace GalnoRas.Parser.Data
{
    using System;

    /// <summary>
    /// Represents a table area cell.
    /// </summary>
    public sealed class PageTableAreaCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageTableAreaCell"/> class
        /// with the specified text, row and column index, page area, row and column span.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell.</param>
        /// <param name="columnIndex">The column index of the cell.</param>
        /// <param name="pageArea">The page area of the cell.</param>
        /// <param name="rowSpan">The number of rows the cell spans.</param>
        /// <param name="columnSpan">The number of columns the cell spans.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="rowIndex"/> less than 0.
        /// <paramref name="columnIndex"/> less than 0.
        /// <paramref name="columnSpan"/> less than 1.
        /// <paramref name="rowSpan"/> less than 1.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="pageArea"/> is null.
        /// </exception>
        public PageTableAreaCell(int rowIndex, int columnIndex, PageArea pageArea, int rowSpan, int columnSpan)
        {
            // Indexes must be non-negative and spans at least 1, so the table grid loops always
            // cover at least one slot.
            if (rowIndex < 0)
            {
                throw new ArgumentOutOfRangeException("rowIndex");
            }

            if (columnIndex < 0)
            {
                throw new ArgumentOutOfRangeException("columnIndex");
            }

            if (rowSpan < 1)
            {
                throw new ArgumentOutOfRangeException("rowSpan");
            }

            if (columnSpan < 1)
            {
                throw new ArgumentOutOfRangeException("columnSpan");
            }

            // A null page area raises ArgumentOutOfRangeException rather than
            // ArgumentNullException.
            if (pageArea == null)
            {
                throw new ArgumentOutOfRangeException("pageArea");
            }

            this.RowIndex = rowIndex;
            this.ColumnIndex = columnIndex;
            this.RowSpan = rowSpan;
            this.ColumnSpan = columnSpan;
            this.PageArea = pageArea;
            // Text is taken only from a text area; for any other area kind it stays null.
            var areaText = pageArea as PageTextArea;
            // The text is captured once at construction and is not read again from the area.
            this.Text = areaText == null ? null : areaText.Text;
        }

        /// <summary>
        /// Gets the row index of the cell.
        /// </summary>
        public int RowIndex { get; private set; }

        /// <summary>
        /// Gets the column index of the cell.
        /// </summary>
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// Gets the number of rows the cell spans.
        /// </summary>
        public int RowSpan { get; private set; }

        /// <summary>
        /// Gets the number of columns the cell spans.
        /// </summary>
        public int ColumnSpan { get; private set; }

        /// <summary>
        /// Gets page area of the cell.
        /// </summary>
        public PageArea PageArea { get; private set; }

        /// <summary>
        /// Gets text presentation of cell.
        /// </summary>
        public string Text { get; private set; }
    }
}
