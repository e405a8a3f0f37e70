using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Base class for criteria.
    /// </summary>
    [ComVisible(false)]
    public abstract class SearchCriteria
    {
        internal abstract bool Matches(PossibleWatermark watermark);

        internal abstract void Accept(ISearchCriteriaVisitor visitor);

        /// <summary>
        /// Turns the specified criteria true and vice-versa.
        /// </summary>
        /// <returns>
        /// The criteria.
        /// </returns>
        public SearchCriteria Not()
        {
            // Wraps this instance without copying it. Calling Not twice gives a double wrapper,
            // not the original.
            return new NotSearchCriteria(this);
        }
    }
}
