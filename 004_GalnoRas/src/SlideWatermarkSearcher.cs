/*
 * Yields a background watermark candidate for a presentation slide. This happens only when
 * background search is enabled, the slide has a background image, and the criteria accept the
 * candidate.
 */
using System.Collections.Generic;





using System.Collections.Generic;

using GalnoRas.Watermark.Contents.Presentation;

using GalnoRas.Watermark.Search;

using GalnoRas.Watermark.Search.Objects;

using GalnoRas.Watermark.Search.SearchCriteria;

using GalnoRas.Watermark.Search.Watermarks;

internal sealed class SlideWatermarkSearcher : ContentSearcher<PresentationBaseSlide>
{
    /// <summary>
    /// An iterator: nothing is checked until the sequence is enumerated, and it yields at most one
    /// candidate per slide.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<PossibleWatermark> SearchContentPart(PresentationBaseSlide slide, SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        if ((searchableObjects.PresentationSearchableObjects & PresentationSearchableObjects.SlidesBackgrounds) != 0)
        {
            if (slide.ImageFillFormat.BackgroundImage != null)
            {
                PossibleWatermark watermark = new PresentationBackgroundPossibleWatermark(slide);
                if (criteria.Matches(watermark))
                {
                    yield return watermark;
                }
            }
        }
        yield break;
    }
}
