namespace GalnoRas.Parser.Formatters.Html
{
    public sealed partial class HtmlDocumentFormatter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlDocumentFormatter"/> class; HTML tables can hold tables.
        /// </summary>
        public HtmlDocumentFormatter()
            : base(true)
        {
        }
    }
}
