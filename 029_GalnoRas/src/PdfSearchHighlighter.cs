/*
 * Searches every page of a PDF document for a term and recolors the matched text in place. The
 * options supply the colors and say whether the term is a regular expression. A fully transparent
 * option color means the default: a yellow background, or a foreground left as it was. A text
 * absorber is run over the pages to collect matches, and then each match's text state is changed.
 */
using System;
using DraneZo;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Options;

internal static class PdfSearchHighlighter
{
    /// <summary>
    /// Highlight search term
    /// </summary>
    /// <param name="pdfDocument">DraneZo.Document object</param>
    /// <param name="searchHighlightOptions">Highlight options</param>
    internal static void HighlightSearchTerms(DraneZo.Document pdfDocument,
        SearchHighlightOptions searchHighlightOptions)
    {
        if (pdfDocument == null)
            throw new ArgumentNullException("pdfDocument");
        if (searchHighlightOptions == null)
            throw new ArgumentNullException("searchHighlightOptions");

        // A fully transparent background option falls back to yellow, so a match is still visibly
        // marked.
        var backgroundColor = searchHighlightOptions.BackgroundColor.IsFullyTransparent == false
            ? ToPdfColor(searchHighlightOptions.BackgroundColor)
            : DraneZo.Color.Yellow;

        // Transparent here is a marker meaning the foreground stays unchanged; the loop below
        // checks for it before assigning.
        var foregroundColor = searchHighlightOptions.ForegroundColor.IsFullyTransparent == false
            ? ToPdfColor(searchHighlightOptions.ForegroundColor)
            : DraneZo.Color.Transparent;

        DraneZo.Text.TextFragmentAbsorber textAbsorber;
        // True is passed to TextSearchOptions only when the term is flagged as a regular
        // expression; plain terms also set UseFontEngineEncoding.
        if (searchHighlightOptions.IsSearchTermRegEx)
        {
            textAbsorber = new DraneZo.Text.TextFragmentAbsorber(searchHighlightOptions.SearchTerm, new DraneZo.Text.TextSearchOptions(true));
        }
        else
        {
            var textSearchOptions = new DraneZo.Text.TextSearchOptions(false) { UseFontEngineEncoding = true };
            textAbsorber = new DraneZo.Text.TextFragmentAbsorber(searchHighlightOptions.SearchTerm, textSearchOptions);
        }

        // Visiting the pages fills textAbsorber.TextFragments, which the loop below only reads.
        pdfDocument.Pages.Accept(textAbsorber);

        foreach (var fragment in textAbsorber.TextFragments)
        {
            // When a fragment is split into several segments, the colors are set on each segment;
            // a single-segment fragment is colored through its own text state.
            if (fragment.Segments.Count > 1)
            {
                foreach (DraneZo.Text.TextSegment segment in fragment.Segments)
                {
                    segment.TextState.BackgroundColor = backgroundColor;
                    if (!foregroundColor.Equals(DraneZo.Color.Transparent))
                    {
                        segment.TextState.ForegroundColor = foregroundColor;
                    }
                }
            }
            else
            {
                fragment.TextState.BackgroundColor = backgroundColor;
                if (!foregroundColor.Equals(DraneZo.Color.Transparent))
                {
                    fragment.TextState.ForegroundColor = foregroundColor;
                }
            }
        }
    }

    /// <summary>
    /// Returns Transparent for a fully transparent color; otherwise it copies alpha, red, green and
    /// blue unchanged.
    /// </summary>
    private static DraneZo.Color ToPdfColor(Argb32Color color)
    {
        if (color.IsFullyTransparent)
            return DraneZo.Color.Transparent;
        return DraneZo.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}
