using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Represents setup information about used pages.
    /// </summary>
    [ComVisible(false)]
    public class PagesSetup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PagesSetup" /> class.
        /// </summary>
        /// <param name="allPages">if set to <c>true</c> apply watermarks on all pages.</param>
        /// <param name="firstPage">if set to <c>true</c> apply watermarks on the first page.</param>
        /// <param name="lastPage">if set to <c>true</c> apply watermarks on the last page.</param>
        /// <param name="oddPages">if set to <c>true</c> apply watermarks on odd pages.</param>
        /// <param name="evenPages">if set to <c>true</c> apply watermarks on even pages.</param>
        /// <param name="pages">Collection of page index.</param>
        /// <param name="pageNumber">Index of the applying page.</param>
        /// <remarks>
        /// Some of characteristics specifies some apply watermark pages. Some of characteristics exclude the other.
        /// </remarks>
        public PagesSetup(bool allPages, bool firstPage, bool lastPage, bool oddPages, bool evenPages,
            List<int> pages, int? pageNumber)
        {
            // Values are stored without any checks, so flags that overlap or conflict are kept as
            // given. AllPages does not count towards Specified. Only the other flags, a non-empty
            // Pages list, or a PageNumber make Specified true.
            AllPages = allPages;
            FirstPage = firstPage;
            LastPage = lastPage;
            OddPages = oddPages;
            EvenPages = evenPages;
            // The list is stored by reference, so later changes to the caller's list are seen
            // here. Both null and an empty list leave Specified unaffected.
            Pages = pages;
            // Null means no single page is chosen. Any non-null value, including 0 or a negative
            // number, makes Specified true.
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [all pages].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [all pages]; otherwise, <c>false</c>.
        /// </value>
        public bool AllPages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [first page].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [first page]; otherwise, <c>false</c>.
        /// </value>
        public bool FirstPage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [last page].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [last page]; otherwise, <c>false</c>.
        /// </value>
        public bool LastPage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [odd pages].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [odd pages]; otherwise, <c>false</c>.
        /// </value>
        public bool OddPages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [even pages].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [even pages]; otherwise, <c>false</c>.
        /// </value>
        public bool EvenPages { get; set; }

        /// <summary>
        /// Gets or sets the pages.
        /// </summary>
        /// <value>
        /// The pages.
        /// </value>
        public List<int> Pages { get; set; }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>
        /// The page number.
        /// </value>
        public int? PageNumber { get; set; }

        /// <summary>
        /// Gets the value indicating whether '<see cref="T:GalnoRas.Watermark.Watermarks.PagesSetup" />' is specified.
        /// </summary>
        /// <value>
        /// Value indicating whether '<see cref="T:GalnoRas.Watermark.Watermarks.PagesSetup" />' is specified.
        /// </value>
        public bool Specified => FirstPage || LastPage || OddPages || EvenPages ||
                                 (Pages != null && Pages.Any()) ||
                                 PageNumber != null;
    }
}
