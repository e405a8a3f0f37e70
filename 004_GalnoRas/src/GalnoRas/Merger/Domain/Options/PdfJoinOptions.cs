namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents class holds options for join pages of document
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PdfJoinOptions : PageJoinOptions
    {
        #region Properties

        /// <summary>
        /// UseBookmarks defaults to false. Only the implicit constructor exists, so Type is
        /// FileType.Unknown and pages come from an empty PageSelection.
        /// </summary>
        private bool useBookmarks;

        /// <summary>
        /// Gets or sets the value, indicating whether Pdf bookmarks should be used when joining documents.
        /// </summary>
        public bool UseBookmarks { get => useBookmarks; set => useBookmarks = value; }

        #endregion
    }
}
