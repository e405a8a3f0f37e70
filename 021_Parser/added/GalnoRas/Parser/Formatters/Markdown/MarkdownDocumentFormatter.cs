namespace GalnoRas.Parser.Formatters.Markdown
{
    public sealed partial class MarkdownDocumentFormatter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkdownDocumentFormatter"/> class; Markdown tables cannot hold tables.
        /// </summary>
        public MarkdownDocumentFormatter()
            : base(false)
        {
        }
    }
}
