using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that is true either when the first or the second sub criteria is true.
    /// </summary>
    [ComVisible(false)]
    public class OrSearchCriteria : SearchCriteria, BinarySearchCriteria
    {
        private SearchCriteria _criteria0;
        private SearchCriteria _criteria1;

        /// <summary>
        /// Both sides are stored exactly as given.
        /// </summary>
        internal OrSearchCriteria(SearchCriteria criteria0, SearchCriteria criteria1)
        {
            SetCriteria0(criteria0);
            SetCriteria1(criteria1);
        }

        /// <summary>
        /// Gets the left sub criteria.
        /// </summary>
        /// <value>
        /// The left sub criteria.
        /// </value>
        public SearchCriteria Left => _criteria0;

        private void SetCriteria0(SearchCriteria criteria0)
        {
            _criteria0 = criteria0;
        }

        /// <summary>
        /// Gets the right sub criteria.
        /// </summary>
        /// <value>
        /// The right sub criteria.
        /// </value>
        public SearchCriteria Right => _criteria1;

        private void SetCriteria1(SearchCriteria criteria1)
        {
            _criteria1 = criteria1;
        }


        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            // Left is tried first, and Right runs only when Left fails. Putting the cheaper
            // criteria on the left therefore saves work. For candidates that Left accepts, Right's
            // image caches stay unfilled.
            if (Left.Matches(possibleWatermark))
            {
                return true;
            }
            else
            {
                return Right.Matches(possibleWatermark);
            }
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
