namespace GalnoRas.Parser.Legacy.Formatters.Markdown
{
    using System;

    /// <summary>
    ///   Represents document converter to the markdown document format
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class MarkdownDocumentFormatter : DocumentFormatter
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="MarkdownDocumentFormatter"/> class; Markdown tables cannot hold tables
        /// </summary>
        public MarkdownDocumentFormatter()
            : base(false)
        {
        }

        /// <summary>
        ///   Creates the list converter
        /// </summary>
        /// <returns>
        ///   The <see cref="ListFormatter"/>.
        /// </returns>
        public override ListFormatter CreateListFormatter()
        {
            // A new list formatter on each call; the instance keeps numbering state, so it should
            // not be shared between documents.
            return new MarkdownListFormatter();
        }

        /// <summary>
        ///   Creates the table converter
        /// </summary>
        /// <returns>
        ///   The <see cref="TableFormatter"/>.
        /// </returns>
        public override TableFormatter CreateTableFormatter()
        {
            // A new table formatter on each call, because it remembers the column count of the
            // first row.
            return new MarkdownTableFormatter();
        }

        /// <summary>
        ///   Creates the text converter
        /// </summary>
        /// <returns>
        ///   The <see cref="TextFormatter"/>.
        /// </returns>
        public override TextFormatter CreateTextFormatter()
        {
            // The text formatter holds no instance state, but the factory still returns a fresh
            // instance each time.
            return new MarkdownTextFormatter();
        }
    }
}
