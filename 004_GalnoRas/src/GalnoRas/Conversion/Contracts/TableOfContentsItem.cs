using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents a record in table of contents.
    /// </summary>
    [ComVisible(false)]
    public class TableOfContentsItem
    {
        /// <summary>
        /// Title and page are stored exactly as given. There is no null or range check, so page
        /// numbering follows whatever base the caller uses.
        /// </summary>
        internal TableOfContentsItem(string title, int page)
        {
            Title = title;
            Page = page;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; }

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <value>
        /// The page.
        /// </value>
        public int Page { get; }
    }
}
