/*
 * Yields candidate vector watermarks from a PDF page's content operators. It does so only when the
 * searchable-object flags include Vector and the criteria are VectorSearchCriteria; otherwise the
 * sequence is empty. The operators are walked in order, and the colour of the most recent
 * SetCMYKColor is remembered. Each path or fill operator is wrapped with that colour and tested
 * against the criteria.
 */
using System.Collections.Generic;
using System.Drawing;

using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class PdfVectorWatermarkSearch : ContentSearcher<PdfPage>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(
        PdfPage page, SearchCriteria criteria, SearchableObjects objectsToSearch)
    {
        PdfPage currentPage = page;
        System.Collections.Generic.IEnumerator<DraneZo.Operator> operators;
        Color color;
        if ((objectsToSearch.PdfSearchableObjects & PdfSearchableObjects.Vector) != 0 && criteria is VectorSearchCriteria)
        {
            DraneZo.OperatorCollection contents = currentPage.GetAsposePage().Contents;
            // Until the first SetCMYKColor appears, candidates carry Color.Empty; no other
            // operator changes the colour.
            color = Color.Empty;
            operators = contents.GetEnumerator();
            try
            {
                while (operators.MoveNext())
                {
                    DraneZo.Operator current = operators.Current;
                    if (current is DraneZo.Operators.SetCMYKColor cmykColor)
                    {
                        color = cmykColor.getColor();
                    }

                    // Path construction (move, line and the curve variants) and fill operators
                    // become candidates; all other operators just pass by.
                    if (current is DraneZo.Operators.MoveTo || current is DraneZo.Operators.LineTo || current is DraneZo.Operators.CurveTo || current is DraneZo.Operators.CurveTo1 ||
                        current is DraneZo.Operators.CurveTo2 || current is DraneZo.Operators.Fill || current is DraneZo.Operators.FillStroke)
                    {
                        PdfVectorPossibleWatermark watermark = new PdfVectorPossibleWatermark(currentPage, current, color);
                        // Each path operator is tested on its own and yielded only if it matches.
                        if (criteria.Matches(watermark))
                        {
                            yield return (watermark);
                        }
                    }
                }
            }
            finally
            {
                // In an iterator, this finally runs when enumeration completes or when the caller
                // disposes it early, such as by leaving a foreach, so the operator enumerator is
                // released in both cases.
                operators.Dispose();
            }
        }
    }
}
