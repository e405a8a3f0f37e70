using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// The search handler that returns result as a <see cref="List"/>
    /// </summary>
    public sealed class ListSearchHandler : ISearchHandler
    {
        private bool isComplete;
        private IList<SearchResult> list;

        /// <summary>
        /// Initializes a new instance of the class <see cref="ListSearchHandler"/>
        /// </summary>
        public ListSearchHandler()
        {
            this.isComplete = false;
            this.setList(new List<SearchResult>());
        }

        /// <summary>
        /// The search results.
        /// </summary>
        public IList<SearchResult> List
        {
            get { return this.list; }
        }
        private void setList(IList<SearchResult> value)
        {
            this.list = value;
        }

        /// <summary>
        /// Current search completed.
        /// </summary>
        /// <exception cref="InvalidOperationException">Complete method has already been called.</exception>
        public void Complete()
        {
            if (this.isComplete) throw new InvalidOperationException();
            this.isComplete = true;
        }

        /// <summary>
        /// Processes the search result.
        /// </summary>
        /// <param name="searchResult">The search result.</param>
        /// <returns><c>true</c> to stop search, <c>false</c> to continue.</returns>
        /// <exception cref="InvalidOperationException">Complete method has already been called.</exception>
        public bool ProcessSearchResult(SearchResult searchResult)
        {
            if (this.isComplete) throw new InvalidOperationException();
            this.List.Add(searchResult);
            return false;
        }
    }
}
