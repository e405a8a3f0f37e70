namespace GalnoRas.Parser.Formatters.Html
{
    /// <summary>
    /// Represents formatters for formatting text depending on the type of each text fragment.
    /// </summary>
    public sealed partial class HtmlDocumentFormatter : DocumentFormatter
    {
        /// <summary>
        /// Creates an instance of a formatter for formatting list items.
        /// </summary>
        /// <returns>An instance of a formatter for formatting list items.</returns>
        public override ListFormatter CreateListFormatter()
        {
            return new HtmlListFormatter();
        }

        /// <summary>
        /// Creates an instance of a formatter for table rows.
        /// </summary>
        /// <returns>An instance of a formatter for table rows.</returns>
        public override TableFormatter CreateTableFormatter()
        {
            return new HtmlTableFormatter();
        }

        /// <summary>
        /// Creates an instance of a formatter for formatting text fragments.
        /// </summary>
        /// <returns>An instance of a formatter for formatting text fragments.</returns>
        public override TextFormatter CreateTextFormatter()
        {
            return new HtmlTextFormatter();
        }
    }
}
