/*
 * Lazily yields watermark candidates from a diagram page. Depending on the flags, these are each
 * shape, each hyperlink of each shape, or both, and only candidates that the criteria match are
 * returned.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Diagram;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class DiagramPageSearcher : ContentSearcher<DiagramPage>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(
        DiagramPage page,
        GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria criteria,
        SearchableObjects searchableObjects)
    {
        // The scan of the shapes is skipped entirely when neither the shape flag nor the hyperlink
        // flag is set.
        if ((searchableObjects.DiagramSearchableObjects & (DiagramSearchableObjects.Shapes | DiagramSearchableObjects.Hyperlinks)) != 0)
        {
            foreach (DiagramShape shape in page.Shapes)
            {
                // The shape candidate is built even when only hyperlinks are searched, because
                // every hyperlink candidate is created from its owning shape's candidate.
                DiagramShapePossibleWatermark shapeWatermark =
                    new(shape, page.Shapes);
                if ((searchableObjects.DiagramSearchableObjects & DiagramSearchableObjects.Shapes) != 0 &&
                    criteria.Matches(shapeWatermark))
                {
                    yield return shapeWatermark;
                }

                // Hyperlinks are checked whether or not their shape matched, so a hyperlink can be
                // yielded without its shape.
                if ((searchableObjects.DiagramSearchableObjects & DiagramSearchableObjects.Hyperlinks) != 0)
                {
                    foreach (DiagramHyperlink hyperlink in shape.Hyperlinks)
                    {
                        DiagramHyperlinkPossibleWatermark hyperlinkWatermark =
                            new(shapeWatermark, hyperlink, shape.Hyperlinks);
                        if (!criteria.Matches(hyperlinkWatermark))
                        {
                            continue;
                        }

                        yield return hyperlinkWatermark;
                    }
                }
            }
        }
    }
}
