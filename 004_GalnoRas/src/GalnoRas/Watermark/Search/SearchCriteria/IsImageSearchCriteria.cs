/*
 * Matches any possible watermark that carries a watermarkable image, without decoding it, so
 * unreadable image bytes still match. Accept dispatches to the visitor's overload for this type.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks having image.
    /// </summary>
    [ComVisible(false)]
    public sealed class IsImageSearchCriteria : SearchCriteria
    {
        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            return possibleWatermark.GetWatermarkableImage() != null;
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
