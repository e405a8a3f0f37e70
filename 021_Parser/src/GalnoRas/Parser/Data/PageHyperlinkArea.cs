namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents a hyperlink area of a page.
    /// </summary>
    public sealed class PageHyperlinkArea : PageArea
    {
        /// <summary>
        /// Text and url are stored as given, with no null check, so either property may return
        /// null.
        /// </summary>
        private readonly string text;
        private readonly string url;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageHyperlinkArea"/> class
        /// with the specified text, url, page and rectangle.
        /// </summary>
        /// <param name="text">The text associated with the hyperlink.</param>
        /// <param name="url">The url of the hyperlink.</param>
        /// <param name="page">The area page.</param>
        /// <param name="rectangle">The area rectangle.</param>
        public PageHyperlinkArea(string text, string url, Page page, Rectangle rectangle)
            : base(page, rectangle)
        {
            // Unlike other areas, page and rectangle are not validated here and may be null.
            this.text = text;
            this.url = url;
        }

        /// <summary>
        /// Gets the text associated with the hyperlink.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
        }

        /// <summary>
        /// Gets the url of the hyperlink.
        /// </summary>
        public string Url
        {
            get
            {
                return this.url;
            }
        }
    }
}
