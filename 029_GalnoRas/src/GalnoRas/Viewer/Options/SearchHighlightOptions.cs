using GalnoRas.Viewer.Drawing;


namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options specifying the search highlights options.
    /// </summary>
    public sealed class SearchHighlightOptions
    {
        /// <summary>
        /// When true, SearchTerm is treated as a regular expression instead of literal text.
        /// </summary>
        private bool searchTermRegEx;
        /// <summary>
        /// Starts null. The setter stores null or empty terms as given.
        /// </summary>
        private string searchTerm;
        /// <summary>
        /// Neither color is set by the constructor.
        /// </summary>
        private Argb32Color backgroundColor;
        private Argb32Color foregroundColor;

        /// <summary>
        /// Default constructor of <c>SearchHighlightOptions</c> class.
        /// </summary>
        public SearchHighlightOptions()
        {
        }

        /// <summary>
        /// Indicates whether a text search term is a regular expression or not.
        /// </summary>
        public bool IsSearchTermRegEx
        {
            get { return this.searchTermRegEx; }
            set { this.searchTermRegEx = value; }
        }

        /// <summary>
        /// Text search term.
        /// </summary>
        public string SearchTerm
        {
            get { return this.searchTerm; }
            set { this.searchTerm = value; }
        }

        /// <summary>
        /// Background color.
        /// </summary>
        public Argb32Color BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        /// <summary>
        /// Foreground color.
        /// </summary>
        public Argb32Color ForegroundColor
        {
            get { return this.foregroundColor; }
            set { this.foregroundColor = value; }
        }
    }
}
