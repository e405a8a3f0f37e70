using System.IO;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents item of doument hierarchy (<see cref="T:GalnoRas.Parser.Data.Toc" />).
    /// </summary>
    public class TocItem
    {
        /// <summary>
        /// Initializes instance of TocItem.
        /// </summary>
        /// <param name="depth">Depth.</param>
        /// <param name="text">Text.</param>
        /// <param name="pageIndex">Page index (zero-based).</param>
        public TocItem(int depth, string text, int? pageIndex)
        {
            // Depth is not validated, and its range is left to whoever builds the item.
            this.Depth = depth;
            // Null means the document type has no pages.
            this.PageIndex = pageIndex;
            // A null text is stored as an empty string.
            this.Text = text == null ? string.Empty : text;
        }

        /// <summary>
        /// Gets the depth.
        /// </summary>
        public int Depth { get; private set; }

        /// <summary>
        /// Gets the index of the page that corresponds with the element (zero-based) or null if the document type doesn't support pages. (Note that
        /// some document types like HTML, PSD and others usually don't support pages because they don't have natural pagination, so it's better to
        /// check the support for pages using the <see cref="P:GalnoRas.Parser.Options.FileType.HasPages" /> property after getting the file type using
        /// <see cref="M:GalnoRas.Parser.Parser.GetFileType" /> method).
        /// </summary>
        public int? PageIndex { get; private set; }

        /// <summary>
        /// Gets the heading text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Extracts text from this node and its subnodes.
        /// </summary>
        /// <returns>Text reader.</returns>
        public virtual TextReader ExtractText()
        {
            // The base item cannot extract text. Only a derived type that overrides this method
            // supports it, so callers on a plain TocItem get NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
