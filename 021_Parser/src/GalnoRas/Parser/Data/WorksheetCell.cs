namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents worksheet cell.
    /// </summary>
    public sealed class WorksheetCell
    {
        private readonly int WorksheetIndexCore;

        private readonly int RowIndexCore;

        private readonly int ColumnIndexCore;

        private readonly int RowSpanCore;

        private readonly int ColumnSpanCore;

        private readonly string TextCore;

        /// <summary>
        /// Initializes new instance of <see cref="T:GalnoRas.Parser.Data.WorksheetCell" />.
        /// </summary>
        public WorksheetCell(int worksheetIndex, int rowIndex, int columnIndex, int rowSpan, int columnSpan, string text)
        {
            // Indexes are zero-based and spans are at least 1; a span of 1 means the cell is not
            // merged. No upper limit or overflow check is made on index + span.
            if (worksheetIndex < 0)
                throw new System.ArgumentOutOfRangeException("worksheetIndex");
            if (rowIndex < 0)
                throw new System.ArgumentOutOfRangeException("rowIndex");
            if (columnIndex < 0)
                throw new System.ArgumentOutOfRangeException("columnIndex");
            if (rowSpan < 1)
                throw new System.ArgumentOutOfRangeException("rowSpan");
            if (columnSpan < 1)
                throw new System.ArgumentOutOfRangeException("columnSpan");
            this.WorksheetIndexCore = worksheetIndex;
            this.RowIndexCore = rowIndex;
            this.ColumnIndexCore = columnIndex;
            this.RowSpanCore = rowSpan;
            this.ColumnSpanCore = columnSpan;
            // The text is stored as given, with no null-to-empty conversion, so Text can be null,
            // unlike the other data types here.
            this.TextCore = text;
        }

        /// <summary>
        /// Gets the worksheet index.
        /// </summary>
        public int WorksheetIndex { get { return this.WorksheetIndexCore; } }

        /// <summary>
        /// Gets the row index (zero-based).
        /// </summary>
        public int RowIndex { get { return this.RowIndexCore; } }

        /// <summary>
        /// Gets the column index (zero-based).
        /// </summary>
        public int ColumnIndex { get { return this.ColumnIndexCore; } }

        /// <summary>
        /// Gets the number of rows occupied by the cell (greater than or equal to 1). Values of 'rowSpan' for non-union cells is 1.
        /// </summary>
        public int RowSpan { get { return this.RowSpanCore; } }

        /// <summary>
        /// Gets the number of columns occupied by the cell (greater than or equal to 1). Values of 'columnSpan' for non-union cells is 1.
        /// </summary>
        public int ColumnSpan { get { return this.ColumnSpanCore; } }

        /// <summary>
        /// Gets the text cell.
        /// </summary>
        public string Text { get { return this.TextCore; } }
    }
}
