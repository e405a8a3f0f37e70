/*
 * Lazily yields watermark candidates from a PDF page's annotations, and from the hyperlinks behind
 * link annotations, filtered by the requested object kinds and the search criteria. Each
 * annotation is wrapped once. That wrapper is yielded itself and is also passed into any hyperlink
 * candidate built from the same annotation, so one annotation can produce two results in a row.
 */
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;
using System.Collections.Generic;
using DraneZo.Annotations;

internal sealed class PdfWatermarkSearcher2 : ContentSearcher<PdfPage>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(PdfPage content, SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        // The page is scanned only if annotations or hyperlinks are requested; each kind is then
        // checked again on its own.
        if ((searchableObjects.PdfSearchableObjects & (PdfSearchableObjects.Annotations | PdfSearchableObjects.Hyperlinks)) != 0)
        {
            for (int i = 0; i < content.Annotations.Count; i++)
            {
                PdfAnnotation item = content.Annotations[i];
                PdfAnnotationPossibleWatermark pdfAnnotationPossibleWatermark = new PdfAnnotationPossibleWatermark(item, content.Annotations);
                if ((searchableObjects.PdfSearchableObjects & PdfSearchableObjects.Annotations) != 0 && searchCriteria.Matches(pdfAnnotationPossibleWatermark))
                {
                    yield return pdfAnnotationPossibleWatermark;
                }

                if (item.AnnotationType == PdfAnnotationType.Link && (searchableObjects.PdfSearchableObjects & PdfSearchableObjects.Hyperlinks) != 0)
                {
                    PdfAction action = ((LinkAnnotation)item.GetAnnotation()).Action;
                    PdfHyperlinkPossibleWatermark pdfHyperlinkPossibleWatermark = CreateHyperlinkWatermark(action, pdfAnnotationPossibleWatermark);
                    if (pdfHyperlinkPossibleWatermark != null && searchCriteria.Matches(pdfHyperlinkPossibleWatermark))
                    {
                        yield return pdfHyperlinkPossibleWatermark;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only URI and launch actions give a hyperlink candidate; any other action, or none, returns
    /// null and the link is skipped.
    /// </summary>
    private static PdfHyperlinkPossibleWatermark CreateHyperlinkWatermark(PdfAction action, PdfAnnotationPossibleWatermark possibleWatermark)
    {
        GoToURIAction goToURIAction = action as GoToURIAction;
        if (goToURIAction != null)
        {
            return new PdfHyperlinkPossibleWatermark(goToURIAction, possibleWatermark);
        }

        LaunchAction launchAction = action as LaunchAction;
        if (launchAction != null)
        {
            return new PdfHyperlinkPossibleWatermark(launchAction, possibleWatermark);
        }

        return null;
    }
}
