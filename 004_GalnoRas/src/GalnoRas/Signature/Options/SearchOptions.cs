namespace GalnoRas.Signature.Options
{
    using System.Collections.Generic;
    using GalnoRas.Signature.Domain;

    /// <summary>
    /// Provides options for search signature
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class SearchOptions
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets number of page on which signature should be searched
        /// </summary>
        public int? PageNumber { get; set; } = 1;

        /// <summary>
        /// Gets or sets pagesSetup
        /// </summary>
        public PagesSetup PagesSetup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is all pages
        /// </summary>
        /// <value> true if search sign in all pages, false - else.</value>
        public bool AllPages { get; set; } = true;

        /// <summary>
        ///  Gets or sets a value indicating whether this is to skip external signatures
        /// </summary>
        /// <value> true if should skip external signatures, false - else.</value>
        public bool SkipExternal { get; set; }

        /// <summary>
        /// Gets or sets sign position
        /// </summary>
        public ShapePosition ShapePosition { get; set; }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Set only by the constructor through the private setter, so the search type stays fixed
        /// for the life of the instance.
        /// </summary>
        private SignatureType searchType;

        private SignatureSettings signatureSettings;

        /// <summary>
        /// Gets type of searched signature
        /// </summary>
        internal SignatureType GetSearchType()
        {
            return this.searchType;
        }

        private void SetSearchType(SignatureType value) => this.searchType = value;

        /// <summary>
        /// Gets signature settings
        /// </summary>
        internal SignatureSettings GetSignatureSettings()
        {
            return this.signatureSettings;
        }

        /// <summary>
        /// Sets signature settings
        /// </summary>
        internal void SetSignatureSettings(SignatureSettings value) => this.signatureSettings = value;

        #endregion

        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="SearchOptions" /> class.
        /// </summary>
        /// <param name="searchType">Type of the search.</param>
        protected SearchOptions(SignatureType searchType)
        {
            this.SetSearchType(searchType);
            this.PageNumber = 1;
            // PagesSetup is never null straight after construction, but a caller may still assign
            // null through the public setter.
            this.PagesSetup = new PagesSetup();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Init options
        /// </summary>
        internal virtual void Initialize()
        {
        }

        /// <summary>
        /// Resets options
        /// </summary>
        internal virtual void Reset()
        {
        }

        /// <summary>
        /// Creates a collection of page numbers to be processed, based on the provided total page count.
        /// </summary>
        /// <param name="totalPageCount">The total number of pages to create the page numbers for.</param>
        /// <returns>A list containing the page numbers to be processed.</returns>
        internal virtual List<int> GetPageNumbers(int totalPageCount)
        {
            // AllPages defaults to true here, while SignOptions defaults it to false. The same
            // PageNumber and PagesSetup values can therefore select different pages when searching
            // than when signing.
            return PageSelectionHelper.SelectPages(AllPages, PagesSetup, this.PageNumber, totalPageCount);
        }

        /// <summary>
        /// Never returns null. If the selection is null or empty, the caller gets an empty queue
        /// and can dequeue without a null check.
        /// </summary>
        internal Queue<int> GetPageQueue(int totalPageCount)
        {
            Queue<int> pages = new Queue<int>();
            var pageNumbers = GetPageNumbers(totalPageCount);
            if (pageNumbers != null && pageNumbers.Count > 0)
            {
                pages = new Queue<int>(pageNumbers);
            }

            return pages;
        }

        #endregion
    }
}
