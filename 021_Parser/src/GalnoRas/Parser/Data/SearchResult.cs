namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents search result.
    /// </summary>
    public sealed class SearchResult
    {
        /// <summary>
        /// Initializes new instance of <see cref="T:GalnoRas.Parser.Data.SearchResult" />.
        /// </summary>
        internal SearchResult(int position, string text, int? pageIndex, HighlightItem leftHighlightItem, HighlightItem rightHighlightItem)
        {
            // Position is a zero-based offset into the text and can never be negative.
            if (position < 0)
                throw new System.ArgumentOutOfRangeException("position");
            this.Position = position;
            // A null text is stored as an empty string, so Text is never null.
            this.Text = text == null ? string.Empty : text;
            // Null means the document has no pages; otherwise the value is a zero-based page
            // index.
            this.PageIndex = pageIndex;
            // Either highlight item may be null; it is stored exactly as given.
            this.LeftHighlightItem = leftHighlightItem;
            this.RightHighlightItem = rightHighlightItem;
        }

        /// <summary>
        /// Gets the text position.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Gets the found text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the index (zero-based) of the page where the search string was found or null  if the document
        /// doesn't have pages.
        /// </summary>
        public int? PageIndex { get; private set; }

        /// <summary>
        /// Gets the information about the shape to the left of the found text.
        /// </summary>
        /// <remarks>
        /// Present if the formatting extraction is enabled.
        /// </remarks>
        public HighlightItem LeftHighlightItem { get; private set; }

        /// <summary>
        /// Gets the information about the shape to the right of the found text.
        /// </summary>
        /// <remarks>
        /// Present if the formatting extraction is enabled.
        /// </remarks>
        public HighlightItem RightHighlightItem { get; private set; }
    }
}
