namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents list search handler.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ListSearchHandler : ISearchHandler
    {
        #region Fields

        /// <summary>
        /// Indicates that search is completed.
        /// </summary>
        private bool isCompleted;

        /// <summary>
        /// Gets or sets list of search results.
        /// </summary>
        private IList<SearchResult> list;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListSearchHandler"/> class. 
        /// </summary>
        public ListSearchHandler()
        {
            // A handler can be used for one search only, because there is no way to reset the
            // completed flag.
            isCompleted = false;
            SetList(new List<SearchResult>());
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets list of search results.
        /// </summary>
        public IList<SearchResult> List => list;

        /// <summary>
        /// Sets list of search results.
        /// </summary>
        /// <param name="value">List of search results.</param>        
        private void SetList(IList<SearchResult> value)
        {
            list = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Complete search operation
        /// </summary>
        public void Complete()
        {
            // A second Complete call throws InvalidOperationException.
            if (isCompleted)
            {
                throw new InvalidOperationException();
            }

            isCompleted = true;
        }

        /// <summary>
        /// This method is invoked each time when a part of a document has been processed during the search.
        /// </summary>
        /// <param name="searchResult">The search result of the document’s current processed part.</param>
        /// <returns>
        /// <c>true</c>, if processing should continue, <c>false</c>, if it should stop.
        /// </returns>
        public bool ProcessSearchResult(SearchResult searchResult)
        {
            // Results that arrive after Complete throw instead of being added.
            if (isCompleted)
            {
                throw new InvalidOperationException();
            }

            // Null results and duplicates are stored as given.
            this.List.Add(searchResult);

            // Always returns true, so the search is never stopped early by this handler.
            return true;
        }
        #endregion
    }
}
