namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Provides formatting operations for <see cref="TableRow">TableRow</see> part of the document.
    /// </summary>
    public abstract class TableFormatter : DocumentPartFormatter<TableRow>
    {
        private readonly TableColumnWidthCollection _columnWidthCollection;

        /// <summary>
        /// Closes table formatting if required and returns formatted result.
        /// </summary>
        /// <returns>Formatted text containing information related to the table.</returns>
        public abstract string CloseTable();

        /// <summary>
        /// Creates new instance of TableFormatter.
        /// </summary>
        protected TableFormatter() 
        {
            // The collection is created once per formatter and exposed read-only, so callers
            // change widths through it but cannot replace it.
            _columnWidthCollection = new TableColumnWidthCollection();
        }

        /// <summary>
        /// Gets collection of empty column widths for non-empty columns in the table.
        /// </summary>
        public TableColumnWidthCollection ColumnWidthCollection
        {
            get { return _columnWidthCollection; }
        }
    }
}
