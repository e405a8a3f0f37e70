using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents table cell.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableAreaCell
    {
        /// <summary>
        /// Every field is set once in the constructor through a private setter, so a cell cannot
        /// change after it is built.
        /// </summary>
        private TextArea textArea;
        private int row;
        private int column;
        private int rowSpan;
        private int columnSpan;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAreaCell"/> class.
        /// </summary>
        /// <param name="textArea">Table's text area.</param>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="rowSpan">Row Span.</param>
        /// <param name="columnSpan">Column Span.</param>
        public TableAreaCell(TextArea textArea, int row, int column, int rowSpan, int columnSpan)
        {
            // Only the text area is checked. Row, column and spans are not range-checked, and
            // TableArea indexes the cell from Row to Row + RowSpan - 1.
            if (textArea == null)
            {
                throw new ArgumentNullException("textArea");
            }

            SetTextArea(textArea);
            SetRow(row);
            SetColumn(column);
            // A cell covering rows 2 and 3 has Row 2 and RowSpan 2. A span of 1 means a single
            // slot.
            SetRowSpan(rowSpan);
            SetColumnSpan(columnSpan);
        }

        /// <summary>
        /// Gets text area which contains this cell.
        /// </summary>
        public TextArea TextArea
        {
            get
            {
                return textArea;
            }
        }

        private void SetTextArea(TextArea textArea)
        {
            this.textArea = textArea;
        }

        /// <summary>
        /// Gets row index of this table cell.
        /// </summary>
        public int Row
        {
            get
            {
                return row;
            }
        }

        private void SetRow(int row)
        {
            this.row = row;
        }

        /// <summary>
        /// Gets column index of this table cell.
        /// </summary>
        public int Column
        {
            get
            {
                return column;
            }
        }

        private void SetColumn(int column)
        {
            this.column = column;
        }

        /// <summary>
        /// Gets row span of cell.
        /// </summary>
        public int RowSpan
        {
            get
            {
                return rowSpan;
            }
        }

        private void SetRowSpan(int rowSpan)
        {
            this.rowSpan = rowSpan;
        }

        /// <summary>
        /// Gets column span of cell.
        /// </summary>
        public int ColumnSpan
        {
            get
            {
                return columnSpan;
            }
        }

        private void SetColumnSpan(int columnSpan)
        {
            this.columnSpan = columnSpan;
        }
    }
}
