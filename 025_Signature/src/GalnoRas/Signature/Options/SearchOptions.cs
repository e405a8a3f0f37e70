using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents base options for searching signatures.
    /// </summary>
    public abstract class SearchOptions
    {
        #region Private Variables.
        int? documentPageNumber;
        PagesSetup pagesSetup;
        bool searchAllPages;
        SearchType searchType;

        /// <summary>
        /// The config.
        /// </summary>
        SignatureConfig config;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions" /> class.
        /// </summary>
        protected SearchOptions()
        {
            // DocumentPageNumber is virtual, so an override in a derived class receives this
            // default.
            this.DocumentPageNumber = 1;
            // PagesSetup is never null by default, but the public setter accepts null.
            this.PagesSetup = new Options.PagesSetup();
        }
        #endregion

        #region Public Properties. 

        /// <summary>
        /// Gets or sets the document page number to search.
        /// <remarks>This property is ignored when <see cref="GalnoRas.Signature.Options.SearchOptions.SearchAllPages" /> property is set to <code>true</code>.</remarks>
        /// </summary>
        public virtual int? DocumentPageNumber
        {
            get { return documentPageNumber; }
            set { documentPageNumber = value; }
        }

        /// <summary>
        /// Gets or sets the pages setup for selecting pages to make search.
        /// </summary>
        public PagesSetup PagesSetup
        {
            get { return pagesSetup; }
            set { pagesSetup = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [search all pages].
        /// <c>bool value</c>
        /// </summary>
        public bool SearchAllPages
        {
            get { return searchAllPages; }
            set { searchAllPages = value; }
        }
        #endregion

        /// <summary>
        /// Gets the type of the search.
        /// </summary>
        /// <returns></returns>
        internal SearchType GetSearchType()
        {
            return this.searchType;
        }

        /// <summary>
        /// Sets the type of the search.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetSearchType(SearchType value)
        {
            this.searchType = value;
        }

        /// <summary>
        /// Gets the configure.
        /// </summary>
        /// <returns></returns>
        internal SignatureConfig GetConfig()
        {
            return config;
        }

        /// <summary>
        /// Sets the configure.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetConfig(SignatureConfig value)
        {
            this.config = value;
        }

        /// <summary>
        /// Resets the matches.
        /// </summary>
        internal virtual void ResetMatches()
        {
        }

        /// <summary>
        /// Throws the specified errors.
        /// </summary>
        /// <param name="errorsIds">The errors ids.</param>
        internal void LogFormatted(string stringID, params string[] errorsIds)
        {
            // Delegates to SignatureErrors.ThrowFormatted with the given id and arguments.
            SignatureErrors.ThrowFormatted(stringID, errorsIds);
        }

        /// <summary>
        /// Prepares the search.
        /// </summary>
        internal virtual void PrepareSearch()
        {
        }

        /// <summary>
        /// Determines the pages to search.
        /// </summary>
        internal virtual List<int> GetMatchingPages(int numberOfPages)
        {
            // The base returns null, and search kinds override this. Callers must allow for null,
            // as GetPageQueue does.
            return null;
        }

        /// <summary>
        /// Gets the queue of pages to search.
        /// </summary>
        /// <param name="pagesCount">The pages count.</param>
        /// <returns></returns>
        internal Queue<int> GetPageQueue(int pagesCount)
        {
            Queue<int> result = new Queue<int>();
            List<int> listOfPages = this.GetMatchingPages(pagesCount);
            // A null or empty page list yields an empty queue, never null.
            if (listOfPages != null && listOfPages.Count > 0)
            {
                // The queue keeps the order of the page list.
                result = new Queue<int>(listOfPages);
            }
            return result;
        }
    }
}
