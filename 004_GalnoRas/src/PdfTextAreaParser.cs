/*
 * Extracts text, image and hyperlink areas from a loaded PDF, either for one zero-based page or
 * for every page. Each method adds one to reach the document's one-based page collection and runs
 * a library absorber over the page. Library rectangles go through PdfLoader.ToDataRectangle, and
 * AreaFilter then decides which areas to keep. Text descends from fragment to segment to
 * character, and characters are regrouped into runs that split on horizontal gaps and style
 * changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DraneZo.Annotations;
using DraneZo.Text;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using Page = GalnoRas.Parser.Data.Page;
using Point = GalnoRas.Parser.Data.Point;
using Rectangle = GalnoRas.Parser.Data.Rectangle;
using Size = GalnoRas.Parser.Data.Size;
using TextStyle = GalnoRas.Parser.Data.TextStyle;

internal sealed class PdfTextAreaParser
{
    private readonly DraneZo.Document document;

    public PdfTextAreaParser(DraneZo.Document document)
    {
        this.document = document;
    }

    public IList<PageTextArea> ExtractTextAreas(int? pageIndex, PageAreaOptions options)
    {
        var areas = new List<PageTextArea>();
        // A null index means the whole document, pages 0 to Count - 1. A given index yields a
        // single-page range and is not bounds-checked here.
        int firstPage = pageIndex.HasValue ? pageIndex.Value : 0;
        int lastPage = pageIndex.HasValue ? pageIndex.Value : document.Pages.Count - 1;

        for (int i = firstPage; i <= lastPage; i++)
        {
            areas.AddRange(ExtractPageTextAreas(i, options));
        }

        return areas;
    }

    public IList<PageImageArea> ExtractImageAreas(int? pageIndex, PageAreaOptions options)
    {
        var areas = new List<PageImageArea>();
        int firstPage = pageIndex.HasValue ? pageIndex.Value : 0;
        int lastPage = pageIndex.HasValue ? pageIndex.Value : document.Pages.Count - 1;

        for (int i = firstPage; i <= lastPage; i++)
        {
            areas.AddRange(ExtractPageImageAreas(i, options));
        }

        return areas;
    }

    public IList<PageHyperlinkArea> ExtractHyperlinkAreas(int? pageIndex, PageAreaOptions options)
    {
        var areas = new List<PageHyperlinkArea>();
        var range = new IntRangeEnumerator(
            pageIndex.HasValue ? pageIndex.Value : 0,
            pageIndex.HasValue ? pageIndex.Value : document.Pages.Count - 1);

        while (range.MoveNext())
        {
            int? current = range.Current;
            DraneZo.Page pdfPage = document.Pages[current.Value + 1];
            DraneZo.Rectangle pageRectangle = pdfPage.GetPageRect(true);
            // The library page number is one-based, so subtracting one gives the zero-based index
            // used by the data model.
            var page = new Page(pdfPage.Number - 1, new Size(pageRectangle.Width, pageRectangle.Height));

            foreach (Annotation annotation in pdfPage.Annotations)
            {
                // Only link annotations carrying a URI action become hyperlink areas; every other
                // annotation or action is skipped.
                var link = annotation as LinkAnnotation;
                if (link != null)
                {
                    var action = link.Action as GoToURIAction;
                    if (action != null)
                    {
                        Rectangle rectangle = PdfLoader.ToDataRectangle(link.Rect, pdfPage.GetPageRect(true).Height, link.Rect.Height);
                        if (AreaFilter.Accepts(rectangle, options))
                        {
                            // A fresh absorber limited to the link rectangle collects the text
                            // drawn inside that rectangle for the area.
                            var absorber = new TextAbsorber();
                            absorber.TextSearchOptions.LimitToPageBounds = true;
                            absorber.TextSearchOptions.Rectangle = link.Rect;
                            pdfPage.Accept(absorber);
                            areas.Add(new PageHyperlinkArea(absorber.Text, action.URI, page, rectangle));
                        }
                    }
                }
            }
        }

        return areas;
    }

    private IList<PageTextArea> ExtractPageTextAreas(int pageIndex, PageAreaOptions options)
    {
        // Without PageTextAreaOptions the absorber keeps its default search settings and phrase.
        var textOptions = options as PageTextAreaOptions;
        var absorber = new TextFragmentAbsorber();

        if (textOptions != null)
        {
            // The phrase is used as a regular expression. The inline (?i) flag makes it
            // case-insensitive unless MatchCase is set, so "total" becomes "(?i)total". A null or
            // empty expression passes through unchanged.
            absorber.TextSearchOptions = new TextSearchOptions(true);
            absorber.TextSearchOptions.LimitToPageBounds = options.Rectangle != null;
            absorber.Phrase = textOptions.MatchCase || string.IsNullOrEmpty(textOptions.Expression)
                ? textOptions.Expression
                : "(?i)" + textOptions.Expression;
        }

        document.Pages[pageIndex + 1].Accept(absorber);
        return CollectTextAreas(pageIndex, absorber, options);
    }

    private IList<PageTextArea> CollectTextAreas(int pageIndex, TextFragmentAbsorber absorber, PageAreaOptions options)
    {
        var areas = new List<PageTextArea>();
        Page page = null;

        foreach (TextFragment fragment in absorber.TextFragments)
        {
            // The page descriptor is built from the first fragment and reused. A page with no
            // fragments therefore yields an empty list.
            if (page == null)
            {
                DraneZo.Rectangle pageRectangle = fragment.Page.GetPageRect(true);
                page = new Page(pageIndex, new Size(pageRectangle.Width, pageRectangle.Height));
            }

            var segmentAreas = new List<PageTextArea>();
            foreach (TextSegment segment in fragment.Segments)
            {
                // Whitespace-only segments are dropped only when options is null. With options,
                // they still go through SplitSegment's per-character filter.
                if (options != null || segment.Text.Trim().Length != 0)
                {
                    segmentAreas.AddRange(SplitSegment(segment, page, options));
                }
            }

            if (segmentAreas.Count > 0)
            {
                // Each fragment becomes one composite area holding its runs. Fragments whose
                // characters were all filtered out are left out.
                areas.Add(new PageTextArea(segmentAreas, page));
            }
        }

        if (AreaFilter.NeedsOrdering(options as PageTextAreaOptions))
        {
            AreaFilter.Order(areas);
        }

        return areas;
    }

    private List<PageTextArea> SplitSegment(TextSegment segment, Page page, PageAreaOptions options)
    {
        var areas = new List<PageTextArea>();
        // Example: page height 800, LLY 100 and YIndent 5 give 800 - 200 + 5 = 605.
        double baseLine = page.Size.Height - 2d * segment.Rectangle.LLY + segment.BaselinePosition.YIndent;

        Rectangle currentRectangle = null;
        string currentText = null;
        TextStyle currentStyle = null;
        // The index starts at -1 and is advanced before the filter check. This keeps it aligned
        // with segment.Text even for rejected characters.
        int index = -1;

        foreach (CharInfo charInfo in segment.Characters)
        {
            index++;
            Rectangle charRectangle = PdfLoader.ToDataRectangle(charInfo.Rectangle, page.Size.Height, charInfo.Rectangle.Height);
            if (!AreaFilter.Accepts(charRectangle, options))
            {
                continue;
            }

            string character = segment.Text.Substring(index, 1);
            // When text style is ignored, style is null, and runs split only on gaps.
            TextStyle style = AreaFilter.IgnoresTextStyle(options as PageTextAreaOptions) ? null : GetTextStyle(segment);

            if (currentRectangle == null)
            {
                currentRectangle = charRectangle;
                currentText = character;
                currentStyle = style;
            }
            else if (Math.Abs(charRectangle.Left - currentRectangle.Right) > currentRectangle.Size.Height / 3d
                || style != null && !style.Equals(currentStyle))
            {
                // A new run starts when the gap between this character's left edge and the run's
                // right edge exceeds a third of the run height. For example, a height of 12 gives
                // a limit of 4, so a 5-unit gap splits. A style change also splits.
                areas.Add(new PageTextArea(currentText, baseLine, currentStyle, page, currentRectangle));
                currentRectangle = charRectangle;
                currentText = character;
                currentStyle = style;
            }
            else
            {
                // A character left of the run is prepended, otherwise appended. Width grows by the
                // character's width rather than by the union of the boxes, and top and height stay
                // those of the run's first character.
                currentText = charRectangle.Left < currentRectangle.Left ? character + currentText : currentText + character;
                currentRectangle = new Rectangle(
                    new Point(Math.Min(charRectangle.Left, currentRectangle.Left), currentRectangle.Top),
                    new Size(currentRectangle.Size.Width + charRectangle.Size.Width, currentRectangle.Size.Height));
            }
        }

        // Flushes the last open run; a segment whose characters were all rejected yields no areas.
        if (currentRectangle != null)
        {
            areas.Add(new PageTextArea(currentText, baseLine, currentStyle, page, currentRectangle));
        }

        return areas;
    }

    private TextStyle GetTextStyle(TextSegment segment)
    {
        TextState textState = segment.TextState;
        // Bold and italic come from the font name text; for example, "Arial-BoldItalic"
        // upper-cased contains both BOLD and ITALIC.
        string fontName = textState.Font.FontName.ToUpperInvariant();
        return new TextStyle(string.Empty, textState.Font.FontName, textState.FontSize, fontName.Contains("BOLD"), fontName.Contains("ITALIC"));
    }

    private IList<PageImageArea> ExtractPageImageAreas(int pageIndex, PageAreaOptions options)
    {
        var areas = new List<PageImageArea>();
        DraneZo.Page pdfPage = document.Pages[pageIndex + 1];
        var page = new Page(pageIndex, new Size(pdfPage.Rect.Width, pdfPage.Rect.Height));

        var absorber = new DraneZo.ImagePlacementAbsorber();
        pdfPage.Accept(absorber);

        foreach (DraneZo.ImagePlacement placement in absorber.ImagePlacements)
        {
            Rectangle rectangle = PdfLoader.ToDataRectangle(placement.Rectangle, page.Size.Height, 0d);
            if (AreaFilter.Accepts(rectangle, options))
            {
                using (var stream = new MemoryStream())
                {
                    // Each accepted image is saved into a memory stream and passed to
                    // PageImageArea, tagged as JPEG with the placement rotation. The stream is
                    // disposed when the using block ends.
                    placement.Image.Save(stream);
                    areas.Add(new PageImageArea(stream, FileType.JPEG, placement.Rotation, page, rectangle));
                }
            }
        }

        return areas;
    }
}
