/*
 * Combines two search criteria so that a candidate matches only when both do. The children are set
 * once by the internal constructor and cannot be replaced afterwards, and Accept passes this node
 * to the visitor for double dispatch.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    [ComVisible(false)]
    public class AndSearchCriteria : SearchCriteria, BinarySearchCriteria
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SearchCriteria right;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SearchCriteria left;
        internal AndSearchCriteria(SearchCriteria left, SearchCriteria right)
        {
            SetLeft(left);
            SetRight(right);
        }
        public SearchCriteria Right
        {
            get
            {
                return right;
            }
        }
        private void SetRight(SearchCriteria value)
        {
            right = value;
        }
        public SearchCriteria Left
        {
            get
            {
                return left;
            }
        }
        private void SetLeft(SearchCriteria value)
        {
            left = value;
        }
        /// <summary>
        /// Short-circuits: Right is evaluated only after Left matches, so a candidate that Left
        /// rejects never reaches Right.
        /// </summary>
        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            if (Left.Matches(possibleWatermark))
            {
                return Right.Matches(possibleWatermark);
            }
            return false;
        }
        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
