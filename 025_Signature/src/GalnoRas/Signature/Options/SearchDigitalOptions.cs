using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents options for searching digital signature
    /// </summary>
    public class SearchDigitalOptions : SearchOptions
    {
        #region Private Variables. 

        /// <summary>
        /// This field is separate from the base one. Because the property is virtual, the base
        /// constructor's assignment already lands here.
        /// </summary>
        int? documentPageNumber;

        #endregion

        #region Constructor

        /// <summary>
        /// Create new instance of search digital options
        /// </summary>
        public SearchDigitalOptions()
        {
            // The page is set again to 1, and the options are tagged as a digital search for
            // grouping.
            this.DocumentPageNumber = 1;
            this.SetSearchType(Domain.SearchType.Digital);
        }

        #endregion

        #region Public Properties. 

        /// <summary>
        /// Gets or sets the document page number to search.
        /// <remarks>This property is ignored when <see cref="GalnoRas.Signature.Options.SearchOptions.SearchAllPages" /> property is set to <code>true</code>.</remarks>
        /// </summary>
        public override int? DocumentPageNumber
        {
            get { return documentPageNumber; }
            set { documentPageNumber = value; }
        }
        #endregion

        /// <summary>
        /// Determines the pages to search.
        /// </summary>
        internal override List<int> GetMatchingPages(int numberOfPages)
        {
            return PageNumberResolver.ResolvePages(this.SearchAllPages, this.PagesSetup, this.DocumentPageNumber, numberOfPages);
        }
    }
}
