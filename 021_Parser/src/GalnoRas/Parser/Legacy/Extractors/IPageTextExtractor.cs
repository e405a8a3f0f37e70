using System;
using System.Linq;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Page text extractor provides an ability to extract text from a document page by page.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IPageTextExtractor
    {
        /// <summary>
        /// Gets a number of pages in a document.
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// Extract text from a specified page.
        /// </summary>
        /// <param name="pageIndex">Zero-based page index.</param>
        /// <returns>Returns page text.</returns>
        string ExtractPage(int pageIndex);
    }
}
