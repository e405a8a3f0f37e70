namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality of pages text extraction
    /// </summary>
    public interface IPageTextExtractor
    {
        /// <summary>
        /// Gets pages count
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// Extract text from the page of the document.
        /// </summary>
        /// <param name="pageIndex">Zero-based index of the page from which to extract text.</param>
        /// <returns>Text from the  page</returns>
        string ExtractPage(int pageIndex);
    }
}
