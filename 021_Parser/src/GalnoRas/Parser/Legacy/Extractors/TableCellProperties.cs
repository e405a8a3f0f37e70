using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents properties of structured table cell.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableCellProperties : StructuredElementProperties
    {
        /// <summary>
        /// Row and column are set only through the constructor and are not range-checked.
        /// </summary>
        private int row;
        private int column;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableCellProperties"/> class.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <param name="column">Column index.</param>
        public TableCellProperties(int row, int column)
            : base(StructuredElementType.TableCell)
        {
            SetRow(row);
            SetColumn(column);
        }

        /// <summary>
        /// Gets row index.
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
        /// Gets column index.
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
    }
}
