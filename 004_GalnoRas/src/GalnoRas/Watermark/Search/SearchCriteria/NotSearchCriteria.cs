/*
 * Inverts another criteria: Matches negates the wrapped criteria's result for the same watermark,
 * and SearchCriteria.Not builds one. The wrapped criteria is stored as given and exposed through
 * GetInner. Accept hands the wrapper itself to the visitor.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that is true when the specified criteria is false.
    /// </summary>
    [ComVisible(false)]
    public class NotSearchCriteria : SearchCriteria
    {
        private SearchCriteria _criteria;

        internal NotSearchCriteria(SearchCriteria criteria)
        {
            SetCriteria(criteria);
        }

        internal SearchCriteria GetInner()
        {
            return _criteria;
        }

        private void SetCriteria(SearchCriteria criteria)
        {
            _criteria = criteria;
        }


        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            return !GetInner().Matches(possibleWatermark);
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
