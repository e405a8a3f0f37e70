namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// A table cell element of a structured document.
    /// </summary>
    public sealed class TableCellProperties : StructuredElementProperties
    {
        #region Fields

        /// <summary>
        /// Set only through the constructor.
        /// </summary>
        private int row;
        private int column;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableCellProperties"/> class.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="column">The column index.</param>
        public TableCellProperties(int row, int column)
            : base(StructuredElementType.TableCell)
        {
            // The element type is fixed as TableCell by the base constructor call.
            this.Row = row;
            this.Column = column;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the row index.
        /// </summary>
        /// <value>
        /// The row index.
        /// </value>
        public int Row
        {
            get { return row; }
            private set { row = value; }
        }

        /// <summary>
        /// Gets the column index.
        /// </summary>
        /// <value>
        /// The column index.
        /// </value>
        public int Column
        {
            get { return column; }
            private set { column = value; }
        }

        #endregion
    }
}
