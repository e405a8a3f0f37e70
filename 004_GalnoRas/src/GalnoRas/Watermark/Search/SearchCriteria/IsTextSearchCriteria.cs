using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks having text (<see cref="PossibleWatermark.Text" /> is not null or empty).
    /// </summary>
    [ComVisible(false)]
    public sealed class IsTextSearchCriteria : SearchCriteria
    {
        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            // Null and empty text both fail. Text made only of whitespace still counts.
            return !string.IsNullOrEmpty(possibleWatermark.Text);
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
