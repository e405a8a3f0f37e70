namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents formatters for formatting text depending on the type of each text fragment.
    /// </summary>
    public abstract class DocumentFormatter
    {
        private readonly bool isNestedTablesSupported;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentFormatter"/> class.
        /// </summary>
        protected DocumentFormatter(bool isNestedTablesSupported)
        {
            this.isNestedTablesSupported = isNestedTablesSupported;
        }

        /// <summary>
        /// Gets a value indicating whether nested tables are supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if nested tables are supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsNestedTablesSupported
        {
            get { return this.isNestedTablesSupported; }
        }

        /// <summary>
        /// Creates an instance of a formatter for formatting text fragments.
        /// </summary>
        /// <returns>An instance of a formatter for formatting text fragments.</returns>
        public abstract TextFormatter CreateTextFormatter();

        /// <summary>
        /// Creates an instance of a formatter for formatting list items.
        /// </summary>
        /// <returns>An instance of a formatter for formatting list items.</returns>
        public abstract ListFormatter CreateListFormatter();

        /// <summary>
        /// Creates an instance of a formatter for table rows.
        /// </summary>
        /// <returns>An instance of a formatter for table rows.</returns>
        public abstract TableFormatter CreateTableFormatter();
    }
}
