namespace GalnoRas.Parser.Formatters.Plain
{
    /// <summary>
    /// Formatter for the plain text documents.
    /// </summary>
    public sealed class PlainDocumentFormatter : DocumentFormatter
    {
        #region Fields

        private readonly PlainTableFrame frame;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PlainDocumentFormatter"/> class.
        /// </summary>
        /// <param name="frame">Table frame.</param>
        public PlainDocumentFormatter(PlainTableFrame frame)
            : base(false)
        {
            // The frame is handed to each table formatter created, and a null frame is replaced
            // with a default one there.
            this.frame = frame;
        }

        #region DocumentFormatter members

        /// <summary>
        /// Create text formatter.
        /// </summary>
        /// <returns>A new instance of the text formatter.</returns>
        public override TextFormatter CreateTextFormatter()
        {
            // Each call returns a new formatter, so list counters and table state are never shared
            // between parts.
            return new PlainTextFormatter();
        }

        /// <summary>
        /// Create list formatter.
        /// </summary>
        /// <returns>A new instance of the list formatter.</returns>
        public override ListFormatter CreateListFormatter()
        {
            return new PlainListFormatter();
        }

        /// <summary>
        /// Create table formatter.
        /// </summary>
        /// <returns>A new instance of the table formatter.</returns>
        public override TableFormatter CreateTableFormatter()
        {
            PlainTableFormatter plainTableFormatter = new PlainTableFormatter(this.frame);
            return plainTableFormatter;
        }
        #endregion
    }
}
