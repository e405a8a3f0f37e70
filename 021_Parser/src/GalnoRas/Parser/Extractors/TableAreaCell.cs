using System;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Describes a cell.
    /// </summary>
    public sealed class TableAreaCell
    {
        #region Fields

        /// <summary>
        /// Every field is set once in the constructor; the private setters keep a cell immutable
        /// after creation.
        /// </summary>
        private TextArea textArea;
        private int row;
        private int column;
        private int rowSpan;
        private int columnSpan;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TableAreaCell"/> class.
        /// </summary>
        /// <param name="textArea">The <see cref="TextArea"/>.</param>
        /// <param name="row">The start row.</param>
        /// <param name="column">The start column.</param>
        /// <param name="rowSpan">The row span.</param>
        /// <param name="columnSpan">The column span.</param>
        public TableAreaCell(TextArea textArea, int row, int column, int rowSpan, int columnSpan)
        {
            // Only the text area is checked; row, column and span values are stored as given,
            // unvalidated.
            if (textArea == null)
            {
                throw new ArgumentNullException("textArea");
            }
            TextArea = textArea;
            Row = row;
            Column = column;
            // A span of 1 means the cell occupies only its start row; TableArea maps the cell to
            // rows Row through Row + RowSpan - 1.
            RowSpan = rowSpan;
            // Likewise, columns Column through Column + ColumnSpan - 1 point at this cell.
            ColumnSpan = columnSpan;
        }
        #endregion
        #region TableCell properties
        /// <summary>
        /// Gets the text area of the cell.
        /// </summary>
        /// <value>
        /// The text area of the cell.
        /// </value>
        public TextArea TextArea
        {
            get { return textArea; }
            private set { textArea = value; }
        }

        /// <summary>
        /// Gets the row.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        public int Row
        {
            get { return row; }
            private set { row = value; }
        }

        /// <summary>
        /// Gets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        public int Column
        {
            get { return column; }
            private set { column = value; }
        }

        /// <summary>
        /// Gets the number of rows merged.
        /// </summary>
        /// <value>
        /// The number of rows merged.
        /// </value>
        public int RowSpan
        {
            get { return rowSpan; }
            private set { rowSpan = value; }
        }

        /// <summary>
        /// Gets the number of columns merged.
        /// </summary>
        /// <value>
        /// The number of columns merged.
        /// </value>
        public int ColumnSpan
        {
            get { return columnSpan; }
            private set { columnSpan = value; }
        }
        #endregion
    }
}
