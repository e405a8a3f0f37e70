/*
 * Marks up a word-processing document for annotations given as page coordinates, attaches comments
 * to the marked text, and can undo that markup from a saved snapshot. ResolveAnnotationRange
 * converts an annotation's points to rectangles and tries the page's header and footer layout
 * lines first (GetRunsForMarkup), then the body layout (FindRunByPosition). Either way the matched
 * runs are split to exact text boundaries and wrapped in a bookmark named "bk_" plus the
 * annotation id. AddRepliesToComment hangs a comment and its replies on that span, while
 * InsertAnnotationComment drops a point comment at the line nearest a box annotation.
 * ReplaceAnnotationWithSavedState finds the same bookmark, decodes a base64 snapshot, splices the
 * snapshot's matching blocks in and deletes the old ones.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using System.IO;
using ZenbeMex.Tables;
using System.Text.RegularExpressions;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using System.Globalization;

/// <summary>
/// Document content mark-upper
/// </summary>
internal static class DocumentAnnotationWriter
{
    /// <summary>
    /// Fixed culture passed to every localized message lookup, so titles, link text and exception
    /// messages do not vary with the thread culture.
    /// </summary>
    private static readonly CultureInfo _usCulture = new CultureInfo("en-US");
    /// <summary>
    /// Supplies the localized comments-page title, the hyperlink text and the exception message,
    /// all looked up by key.
    /// </summary>
    private static readonly ICultureFormatter _exceptionLocalizer = new MessageSource();
    private static readonly RegexOptions _regexOptions = RegexOptions.None;
    private static readonly Regex _removeDoubleSpace = new Regex("[ ]{2,}", _regexOptions);
    /// <summary>
    /// Maps the label that a layout header/footer reports to the model's HeaderFooterType; it is
    /// filled once in the static constructor and only read afterwards.
    /// </summary>
    private static readonly Dictionary<string, HeaderFooterType> _headerFooterTypes = new Dictionary<string, HeaderFooterType>();

    static DocumentAnnotationWriter()
    {
        _headerFooterTypes["FIRSTPAGEHEADER"] = HeaderFooterType.HeaderFirst;
        _headerFooterTypes["FIRSTPAGEFOOTER"] = HeaderFooterType.FooterFirst;
        _headerFooterTypes["EVENPAGESHEADER"] = HeaderFooterType.HeaderEven;
        _headerFooterTypes["EVENPAGESFOOTER"] = HeaderFooterType.FooterEven;
        _headerFooterTypes["PRIMARYHEADER"] = HeaderFooterType.HeaderPrimary;
        _headerFooterTypes["PRIMARYFOOTER"] = HeaderFooterType.FooterPrimary;
    }

    /// <summary>
    /// Returns the run after the given one in reading order: the next run of the same paragraph, or
    /// else the first run of the next paragraph that has runs, skipping empty paragraphs. Returns
    /// null at the end of the body, and also when any step dereferences null (for example a run
    /// with no parent paragraph), because the NullReferenceException is caught.
    /// </summary>
    internal static Run GetNextRun(Run run)
    {
        try
        {
            int runIndex = run.ParentParagraph.Runs.IndexOf(run);
            // Last run of its paragraph: the search moves on through following paragraphs until
            // one with at least one run is found.
            if (runIndex == run.ParentParagraph.Runs.Count - 1)
            {
                Paragraph nextParagraph = run.ParentParagraph;
                do
                {
                    nextParagraph = GetNextParagraphSibling(nextParagraph);
                    if (nextParagraph == null)
                        return null;
                }
                while (nextParagraph.Runs.Count == 0);
                return nextParagraph.Runs[0];
            }
            else
            {
                return run.ParentParagraph.Runs[(runIndex + 1)];
            }
        }
        catch (NullReferenceException)
        {
            return null;
        }
    }

    /// <summary>
    /// Finds the paragraph after one inside a table cell by climbing the cell, row and table. The
    /// cases are: not the cell's last paragraph gives the next paragraph in the cell; the end of a
    /// cell that is not last gives the first paragraph of the next cell; the last cell of a row
    /// that is not last gives the first cell of the next row; the last cell of the last row gives
    /// the node after the table in the body's node list.
    /// </summary>
    private static Paragraph GetNextParagraphInCell(Paragraph p)
    {
        int index = 0;
        Paragraph result = null;
        NodeCollection childNodes = AnnotationWordsHelper.GetAllChildNodes(p.ParentSection.Body);

        if (p.IsEndOfCell)
        {
            if (((Cell)p.ParentNode).IsLastCell)
            {
                if (((Row)p.ParentNode.ParentNode).IsLastRow)
                {
                    if (childNodes != null)
                    {
                        index = childNodes.IndexOf(p.ParentNode.ParentNode.ParentNode as Table);
                        // The node after the table is returned only if it is a Paragraph; any
                        // other node type yields null through the "as" cast.
                        result = (childNodes[index + 1] != null) ? childNodes[index + 1] as Paragraph : null;
                    }
                    return result;
                }
                else
                {
                    index = ((Table)p.ParentNode.ParentNode.ParentNode).IndexOf((Row)p.ParentNode.ParentNode);
                    return ((Table)p.ParentNode.ParentNode.ParentNode).Rows[index + 1].FirstCell.FirstParagraph;
                }
            }
            else
            {
                index = ((Row)p.ParentNode.ParentNode).Cells.IndexOf((Cell)p.ParentNode);
                return ((Row)p.ParentNode.ParentNode).Cells[index + 1].FirstParagraph;
            }
        }
        else
        {
            index = ((Cell)p.ParentNode).Paragraphs.IndexOf(p);
            return ((Cell)p.ParentNode).Paragraphs[index + 1];
        }
    }

    /// <summary>
    /// Gives the next paragraph after one in the main body, entering tables when the next body node
    /// is a table. It returns null at the end of the section, so the search never crosses into the
    /// next section.
    /// </summary>
    private static Paragraph GetNextParagraphSibling(Paragraph p)
    {
        if (p == null) return null;
        if (p.IsInCell)
            return GetNextParagraphInCell(p);

        NodeCollection childNodes = AnnotationWordsHelper.GetAllChildNodes(p.ParentSection.Body);
        int currParaIndex = childNodes.IndexOf(p);

        // When the node after this paragraph is a table, the next paragraph in reading order is
        // the first paragraph of the table's first cell, not the next body paragraph.
        if (childNodes[currParaIndex + 1] != null)
        {
            if (childNodes[currParaIndex + 1] is ZenbeMex.Tables.Table)
            {
                return ((ZenbeMex.Tables.Table)childNodes[currParaIndex + 1]).Rows[0].FirstCell.FirstParagraph;
            }
        }

        // The index is recomputed in the body's Paragraphs list, which differs from the index in
        // the node list used above.
        currParaIndex = p.ParentSection.Body.Paragraphs.IndexOf(p);
        if (currParaIndex != p.ParentSection.Body.Paragraphs.Count - 1)
        {
            return p.ParentSection.Body.Paragraphs[currParaIndex + 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// True when the page shares its section with the page before or after it. A single-page
    /// document always gives false. pageIndex is zero-based here.
    /// </summary>
    private static bool IsPageSectionShared(AnnotationContext layout, int pageIndex)
    {
        AnnotationContext context = layout;
        if (context.Pages().Count() > 1)
        {
            int index = pageIndex;
            if (index > 0)
            {
                if (context.Pages()[pageIndex].Section() == layout.Pages()[pageIndex - 1].Section())
                {
                    return true;
                }
            }
            if (pageIndex < layout.Pages().Count() - 1 && layout.Pages()[pageIndex + 1].Section() == layout.Pages()[pageIndex].Section())
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Turns an annotation's point geometry into a bookmarked run range, or null when no boundary
    /// runs are found. PageNumber is treated as zero-based, and a missing value means the first
    /// page. Header/footer text is tried before body text. A header/footer match also gets a
    /// hyperlink entry on a comments page (AddHeaderFooterMarkup). checkOnAnnotationInAnotherPage
    /// forces the document to be rebuilt and matched again when the page's section also spans a
    /// neighbouring page.
    /// </summary>
    internal static BookmarkSpan ResolveAnnotationRange(Document doc, AnnotationBase annotation, bool checkOnAnnotationInAnotherPage)
    {
        List<Run> boundaryMarks;
        AnnotationContext layout = new AnnotationContext(doc);

        // The first rectangle locates the start of the selection and the last one locates its end.
        List<RectangleF> rectangles = PointGeometry.ToRectangles(((IPoints)annotation).Points);

        RectangleF firstRect = rectangles[0];
        RectangleF secondRect = rectangles[rectangles.Count - 1];

        // The end probe is a zero-width rectangle at the right edge of the last rectangle. For
        // example, X=100 and Width=30 give X=130 and Width=0, so the lookup lands on the character
        // that ends the selection rather than on the start of the last line.
        RectangleF shiftRect = secondRect;
        shiftRect.X += shiftRect.Width;
        shiftRect.Width = 0;

        int page = annotation.PageNumber.GetValueOrDefault();
        // GetRunsForMarkup takes a one-based page number and subtracts one, so page + 1 addresses
        // the same page that FindRunByPosition indexes with page below.
        boundaryMarks = GetRunsForMarkup(layout, page + 1, firstRect, shiftRect);

        if (boundaryMarks != null)
        {
            if (checkOnAnnotationInAnotherPage)
            {
                page = annotation.PageNumber.GetValueOrDefault();
                if (IsPageSectionShared(layout, page))
                {
                    // After the sections are rebuilt, the old layout context no longer matches the
                    // document, so a new context is built and the header/footer lookup runs again.
                    RestoreAndSavePdf(doc);

                    layout = new AnnotationContext(doc);
                    page = annotation.PageNumber.GetValueOrDefault();
                    boundaryMarks = GetRunsForMarkup(layout, page + 1, firstRect, shiftRect);
                }
            }
            // If the second lookup fails, control falls through to the body lookup, which uses the
            // rebuilt layout.
            if (boundaryMarks != null)
            {
                return AddHeaderFooterMarkup(boundaryMarks[0], boundaryMarks[1], annotation.Id.ToString());
            }
        }

        // Body lookup: the start run and the end run are searched for independently, and both must
        // be found for a bookmark to be created.
        List<Run> markupRuns = new List<Run>();
        markupRuns.Add(FindRunByPosition(layout, annotation.PageNumber.GetValueOrDefault(), firstRect));
        markupRuns.Add(FindRunByPosition(layout, annotation.PageNumber.GetValueOrDefault(), shiftRect));
        boundaryMarks = markupRuns;

        if (boundaryMarks[0] != null && boundaryMarks[1] != null)
        {
            return GenerateAnnotationMarkup(boundaryMarks[0], boundaryMarks[1], annotation.Id.ToString());
        }

        return null;
    }

    /// <summary>
    /// Resolves a layout header/footer's label through _headerFooterTypes. An unknown label throws
    /// AnnotatorException with the localized message instead of returning a default.
    /// </summary>
    private static HeaderFooterType GetFooterType(LabelledItem headerFooter)
    {
        HeaderFooterType footerType;
        if (_headerFooterTypes.ContainsKey(headerFooter.GetLabel()))
        {
            footerType = _headerFooterTypes[headerFooter.GetLabel()];
        }
        else
        {
            throw new AnnotatorException(_exceptionLocalizer.LocalizeWithCulture("CANNOT.GET.HEADERFOOTER.TYPE", _usCulture));
        }

        return footerType;
    }

    /// <summary>
    /// Groups the layout lines of a header/footer by the model paragraph they belong to, matching
    /// them by accumulated character count. Lines are added to the current paragraph until the next
    /// line would exceed that paragraph's range text length. At that point the group is stored and
    /// the count restarts on the following paragraph. For example, with a 30-character first
    /// paragraph and lines of 20 and 15 characters, the first line is kept (0+20 ≤ 30), and the
    /// second gives 35 &gt; 30, so it starts the next paragraph's group.
    /// </summary>
    private static Dictionary<Paragraph, List<LayoutEntity>> GetLayoutEntity(HeaderFooter pageHeaderFooter, LabelledItem layoutHeaderFooter)
    {
        Dictionary<Paragraph, List<LayoutEntity>> entities = new Dictionary<Paragraph, List<LayoutEntity>>();
        var ents = new List<LayoutEntity>();
        int countChars = 0;
        // The starting paragraph is the header/footer's first child when that child is a
        // paragraph, otherwise the paragraph after it, which can be inside a table.
        Paragraph cParagraph = (pageHeaderFooter.FirstChild is Paragraph) ? (Paragraph)pageHeaderFooter.FirstChild : GetParagraphAfterNode(pageHeaderFooter.FirstChild);
        foreach (LayoutEntity e in layoutHeaderFooter.RangeStarts(LayoutEntityType.Line, true))
        {
            if (countChars + e.ReadText().Length > cParagraph.Range.Text.Length)
            {
                // Empty groups are never stored, so a paragraph that got no lines has no key in
                // the result.
                if (ents.Count > 0)
                    entities.Add(cParagraph, ents);

                ents = new List<LayoutEntity>();
                cParagraph = GetParagraphAfterNode(cParagraph);
                countChars = 0;

            }
            ents.Add(e);
            countChars += e.ReadText().Length;
        }
        if (cParagraph != null && ents.Count > 0)
        {
            entities.Add(cParagraph, ents);
        }
        return entities;
    }

    /// <summary>
    /// If the layout line overlaps the target rectangle vertically (the test is tried in both
    /// argument orders), resolves the exact run for the rectangle and appends it to runs. It
    /// returns true only when a run was added. Only the first paragraph group that contains the
    /// line is tried.
    /// </summary>
    private static bool FillDataForAnnotationMarkup(RectangleF areaRecktangle, LayoutEntity entity, float entityHeight, Dictionary<Paragraph, List<LayoutEntity>> keyValuePairs, List<Run> runs)
    {
        if (IsEntityInRectangleArea(areaRecktangle, entity.Rectangle(), entityHeight) || IsEntityInRectangleArea(entity.Rectangle(), areaRecktangle, entityHeight))
        {
            foreach (var block in keyValuePairs)
            {
                if (block.Value.Contains(entity))
                {
                    Run run = FindRunInRunCollection(areaRecktangle, entity, block.Key, block.Value, entityHeight);
                    if (run != null)
                    {
                        runs.Add(run);
                        return true;
                    }
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the header/footer of the given type for a section, walking back through previous
    /// sections when the section has none of its own. Returns null if no earlier section defines
    /// one.
    /// </summary>
    private static HeaderFooter GetHeaderFooter(Section section, HeaderFooterType type)
    {
        Section currentSection = section;
        while (currentSection != null)
        {
            HeaderFooter headerFooter = currentSection.HeadersFooters[type];
            if (headerFooter != null)
                return headerFooter;
            currentSection = currentSection.PreviousSibling as Section;
        }
        return null;
    }

    /// <summary>
    /// Brackets the runs with a bookmark named "bk_" plus the annotation id.
    /// ReplaceAnnotationWithSavedState and UpdateBookmark look the bookmark up by this exact name.
    /// The start marker goes before any non-run nodes directly preceding firstRun, and the end
    /// marker goes after any non-run nodes directly following lastRun, so adjacent markers and
    /// field nodes end up inside the range.
    /// </summary>
    private static BookmarkSpan GenerateAnnotationMarkup(Run firstRun, Run lastRun, string annotationId)
    {
        string bookmarkName = "bk_" + annotationId;
        DocumentBase document = firstRun.ParentParagraph.Document;
        BookmarkStart bs = new BookmarkStart(document, bookmarkName);
        BookmarkEnd be = new BookmarkEnd(document, bookmarkName);
        firstRun.ParentParagraph.InsertBefore(bs, GetPointNodeBeforeBookmark(firstRun));
        lastRun.ParentParagraph.InsertAfter(be, GetPointNodeAfterBookmark(lastRun));
        return new BookmarkSpan(firstRun, lastRun, bs, be, bookmarkName);
    }

    /// <summary>
    /// Bookmarks header/footer text and adds a hyperlink to that bookmark on a comments page at the
    /// end of the document. It then moves the span's start and end to that hyperlink paragraph, so
    /// a comment attached later goes on the comments page instead of inside the header or footer.
    /// </summary>
    private static BookmarkSpan AddHeaderFooterMarkup(Run firstRun, Run lastRun, string annotationId)
    {
        BookmarkSpan headerFooterMarkup = GenerateAnnotationMarkup(firstRun, lastRun, annotationId);
        Document doc = firstRun.ParentParagraph.Document as Document;
        DocumentBuilder builder = new DocumentBuilder(doc);
        Section section = doc.LastSection;
        Paragraph lastParagraph = section.Body.LastParagraph;
        builder.MoveTo(lastParagraph);
        // A comments section is created only when the last section is not already one. It starts
        // on a new page, its headers/footers are unlinked from the previous section, and it gets
        // the localized title as its first paragraph.
        if (!IsCommentsPage(section))
        {
            builder.InsertBreak(BreakType.SectionBreakNewPage);
            Section sectionComment = builder.CurrentSection;
            sectionComment.HeadersFooters.LinkToPrevious(false);
            sectionComment.Body.FirstParagraph.Runs.Add(new Run(doc, _exceptionLocalizer.LocalizeWithCulture("TITLE.FOR.HEADERFOOTER.COMMENTS.PAGE", _usCulture)));
        }

        lastParagraph = builder.InsertParagraph();

        // Formatting is cleared before and after the link, so the blue single underline applies
        // only to the hyperlink and does not carry over to later builder text.
        builder.Font.ClearFormatting();
        builder.Font.Color = Color.Blue;
        builder.Font.Underline = Underline.Single;
        builder.InsertHyperlink(_exceptionLocalizer.LocalizeWithCulture("HEADERFOOTER.ANNOTATION.HYPERLINK.TEXT", _usCulture), headerFooterMarkup.BookmarkName, true);
        builder.Font.ClearFormatting();

        // These runs are taken from the paragraph returned by InsertParagraph and replace the
        // header/footer runs that GenerateAnnotationMarkup set.
        headerFooterMarkup.RunStart = lastParagraph.Runs[0];
        headerFooterMarkup.EndNode = lastParagraph.Runs[lastParagraph.Runs.Count - 1];

        return headerFooterMarkup;
    }

    /// <summary>
    /// Recognizes a comments section built by AddHeaderFooterMarkup. The first paragraph must
    /// contain the localized title, there must be more than one paragraph, and every other
    /// paragraph must have exactly two runs: a field code containing "HYPERLINK" followed by the
    /// localized link text. A section holding only the title paragraph gives false.
    /// </summary>
    internal static bool IsCommentsPage(Section ss)
    {
        Paragraph firstParag = null;
        string title = _exceptionLocalizer.LocalizeWithCulture("TITLE.FOR.HEADERFOOTER.COMMENTS.PAGE", _usCulture);
        if (ss.Body.FirstParagraph.Range.Text.Contains(title))
        {
            if (ss.Body.Paragraphs.Count > 1)
            {
                foreach (Paragraph p in ss.Body.Paragraphs)
                {
                    firstParag = p;
                    if (firstParag == ss.Body.FirstParagraph) continue;
                    if (firstParag.Runs.Count != 2 || !firstParag.Runs[0].Text.Contains("HYPERLINK") || !firstParag.Runs[1].Text.Contains(_exceptionLocalizer.LocalizeWithCulture("HEADERFOOTER.ANNOTATION.HYPERLINK.TEXT", _usCulture)))
                    {
                        return false;
                    }

                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces every section of the document with the sections of a page-range extraction covering
    /// page 1 to PageCount. Each section is deep-imported back into the same document. The caller
    /// must build a new AnnotationContext afterwards.
    /// </summary>
    private static void RestoreAndSavePdf(Document doc)
    {
        DocumentExtractor extractor = new DocumentExtractor(doc);

        Document restoredPage = extractor.ExtractRange(1, doc.PageCount);

        doc.Sections.Clear();

        foreach (Section ss in restoredPage)
        {
            Node importedSection = doc.ImportNode(ss, true);
            doc.Sections.Add(importedSection);
        }
    }

    /// <summary>
    /// Looks for both boundary runs inside the page's headers and footers. page is one-based. Only
    /// a header/footer whose area vertically contains both the start and the end rectangle is
    /// searched. Returns the start and end runs once both are found, and null otherwise, including
    /// when only the start was found.
    /// </summary>
    private static List<Run> GetRunsForMarkup(AnnotationContext layout, int page, RectangleF startLayoutRect, RectangleF endLayoutRect)
    {
        List<Run> markupRuns = new List<Run>();
        LayoutPage currentPage = layout.Pages()[page - 1];

        if (currentPage != null)
        {
            float pageHeight = currentPage.Rectangle().Height;

            foreach (LabelledItem layoutHeaderFooter in currentPage.HeadersFooters())
            {
                if (IsEntityInRectangleArea(startLayoutRect, layoutHeaderFooter.Rectangle(), pageHeight) && IsEntityInRectangleArea(endLayoutRect, layoutHeaderFooter.Rectangle(), pageHeight))
                {
                    HeaderFooter pageHeaderFooter = GetHeaderFooter(currentPage.Section(), GetFooterType(layoutHeaderFooter));
                    if (pageHeaderFooter != null)
                    {
                        Dictionary<Paragraph, List<LayoutEntity>> entities = GetLayoutEntity(pageHeaderFooter, layoutHeaderFooter);
                        foreach (LayoutEntity line in layoutHeaderFooter.RangeStarts(LayoutEntityType.Line, true))
                        {
                            // The start run is looked for until one is found. Then the end run is
                            // checked on the same line and on later lines, so a selection on a
                            // single line resolves in one pass.
                            if (markupRuns.Count == 0)
                            {
                                FillDataForAnnotationMarkup(startLayoutRect, line, pageHeight, entities, markupRuns);
                            }
                            if (markupRuns.Count == 1 && FillDataForAnnotationMarkup(endLayoutRect, line, pageHeight, entities, markupRuns))
                            {
                                return markupRuns;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the run under a rectangle in the page's body areas. page is zero-based here. The first
    /// body that yields a run wins.
    /// </summary>
    private static Run FindRunByPosition(AnnotationContext layout, int page, RectangleF recktangle)
    {
        LayoutPage currentPage = layout.Pages()[page];

        if (currentPage != null)
        {
            float pageHeight = currentPage.Rectangle().Height;
            foreach (BodyFinder body in currentPage.Bodies())
            {
                Run run = GetRunForMarkup(body.RangeStarts(false), layout, recktangle, pageHeight);
                if (run != null)
                {
                    return run;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Searches layout entities in document order for the run under the rectangle. A paragraph
    /// entity that overlaps vertically is resolved against its model paragraph, and a table row is
    /// searched cell by cell, recursing into any cell that overlaps vertically. The first match is
    /// returned.
    /// </summary>
    private static Run GetRunForMarkup(LayoutEntityList<LayoutEntity> entities, AnnotationContext layout, RectangleF recktangle, float lineHeight)
    {
        foreach (LayoutEntity entity in entities)
        {
            if (entity is ParagraphHolder)
            {
                ParagraphHolder paragraphHolder = entity as ParagraphHolder;
                if (IsEntityInRectangleArea(recktangle, paragraphHolder.Rectangle(), lineHeight) || IsEntityInRectangleArea(paragraphHolder.Rectangle(), recktangle, lineHeight))
                {
                    Run run = FindRunInRunCollection(recktangle, paragraphHolder, paragraphHolder.GetParagraph(), layout.GetRange(paragraphHolder.GetParagraph()), lineHeight);
                    if (run != null)
                    {
                        return run;
                    }
                }
            }
            if (entity is RowCursor)
            {
                foreach (CellAdapter cell in (entity as RowCursor).Cells())
                {
                    if (IsEntityInRectangleArea(recktangle, cell.Rectangle(), lineHeight) || IsEntityInRectangleArea(cell.Rectangle(), recktangle, lineHeight))
                    {
                        Run boundaryRun = GetRunForMarkup(cell.RangeStarts(false), layout, recktangle, lineHeight);
                        if (boundaryRun != null)
                        {
                            return boundaryRun;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Decides whether a span is skipped when looking for the run under a rectangle. Skipped spans
    /// are spans with no node, field start and separator markers, spans containing "HYPERLINK", and
    /// empty spans. A span whose text equals the paragraph's list label is skipped only when it
    /// does not overlap horizontally. Every other span is kept here and tested for horizontal
    /// overlap by the caller.
    /// </summary>
    private static bool CompareEntity(LayoutEntity entity, Paragraph paragraph, RectangleF recktangle, float lineHeight)
    {
        if (GetBoolForCompareEntity(entity))
        {
            return true;
        }
        else if (entity.ReadText() == "")
        {
            return true;
        }
        else if (CompareString(paragraph.ListLabel.LabelString, entity.ReadText()))
        {
            return false;
        }
        else if (!CheckIntersectionByX(entity.Rectangle(), recktangle, lineHeight) && !CheckIntersectionByX(recktangle, entity.Rectangle(), lineHeight))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the run whose text starts at the first span of the entity that overlaps the
    /// rectangle horizontally. The span's character offset comes from FindIndexOfMarkupEntity and
    /// is then cut out of the paragraph's runs by FindRunInParagraph. Returns null when no span
    /// overlaps.
    /// </summary>
    private static Run FindRunInRunCollection(RectangleF recktangle, LayoutEntity entity, Paragraph paragraph, IEnumerable<LayoutEntity> markupEntityCollection, float lineHeight)
    {
        int indexOfMarkupEl;
        LayoutEntity prevEntity = null;

        foreach (LayoutEntity ent in entity.RangeStarts(LayoutEntityType.Span, false))
        {
            if (CompareEntity(ent, paragraph, recktangle, lineHeight))
            {
                continue;
            }
            else if (CheckIntersectionByX(ent.Rectangle(), recktangle, lineHeight) || CheckIntersectionByX(recktangle, ent.Rectangle(), lineHeight))
            {
                // When the overlapping span is the paragraph mark and an earlier span did not
                // overlap, the earlier span is used instead, so a rectangle ending at a line end
                // maps to the last text span. Skipped spans never become prevEntity.
                if (ent.Kind() == "PARAGRAPH" && prevEntity != null)
                {
                    indexOfMarkupEl = FindIndexOfMarkupEntity(prevEntity, paragraph, markupEntityCollection);
                    return FindRunInParagraph(paragraph, prevEntity, indexOfMarkupEl);
                }
                else
                {
                    indexOfMarkupEl = FindIndexOfMarkupEntity(ent, paragraph, markupEntityCollection);
                    return FindRunInParagraph(paragraph, ent, indexOfMarkupEl);
                }
            }
            else
                prevEntity = ent;
        }
        return null;
    }

    /// <summary>
    /// Cuts out a run that starts at character offset index of the paragraph and is as long as the
    /// entity's text. Runs are split at both ends as needed. Hyperlink field-code runs are skipped
    /// and do not count toward offsets. Example: one run "Hello ", index 2, entity "llo": the run
    /// splits into "He" and "llo ", then "llo " splits into "llo" and " ", and "llo" is returned.
    /// Returns null when no run reaches index.
    /// </summary>
    private static Run FindRunInParagraph(Paragraph paragraph, LayoutEntity entity, int index)
    {
        Run retRun = null;
        int start = 0;
        retRun = null;
        List<Run> forDelete = new List<Run>();

        foreach (Run run in paragraph.Runs)
        {
            if (IsHeaderFooterInCommentSection(run, paragraph)) continue;
            // Offsets are inclusive. A run covering offsets start to start+length-1 contains
            // index, so for "Hello " at start 0 any index from 0 to 5 matches.
            if (start + run.Text.Length - 1 >= index)
            {
                if (retRun != run)
                {
                    if (retRun == null)
                    {
                        if (start == index)
                        {
                            retRun = run;
                        }
                        else
                        {
                            // The first matching run is split so that the returned run begins
                            // exactly at index. The leading part stays as the original run.
                            retRun = SplitRun(run, index - start);
                        }
                        if (retRun.Text.Length >= entity.ReadText().Length)
                        {
                            SplitRun(retRun, entity.ReadText().Length);
                            break;
                        }
                    }
                    else
                    {
                        // The entity's text spans several runs: their text is appended to retRun,
                        // which keeps retRun's formatting, and the merged runs are queued for
                        // removal once enough text has been collected.
                        retRun.Text += run.Text;
                        forDelete.Add(run);
                        if (retRun.Text.Length >= entity.ReadText().Length)
                        {
                            SplitRun(retRun, entity.ReadText().Length);
                            foreach (Run rrun in forDelete)
                            {
                                rrun.Remove();
                            }
                            break;
                        }
                    }

                }
                start += run.Text.Length;
            }
            else
            {
                start += run.Text.Length;
                continue;
            }
        }

        return retRun;

    }

    /// <summary>
    /// Computes the character offset of a span within the paragraph by summing the lengths of the
    /// spans before it across all of the paragraph's layout entities. Spans equal to the list label
    /// are not counted, nor is a tab directly following a non-empty label. For label "1." and spans
    /// "1.", "\t", "Hello", the offset of "Hello" is 0. Returns 0 when the span is not found.
    /// </summary>
    private static int FindIndexOfMarkupEntity(LayoutEntity entity, Paragraph paragraph, IEnumerable<LayoutEntity> markupEntityCollection)
    {
        string str;
        int index = 0;
        str = paragraph.ListLabel.LabelString;
        foreach (LayoutEntity rootEntity in markupEntityCollection)
        {
            foreach (LayoutEntity ent in rootEntity.RangeStarts(LayoutEntityType.Span, false))
            {

                if (ent == entity)
                    return index;

                if (!CompareString(paragraph.ListLabel.LabelString, ent.ReadText()))
                {
                    str = ent.ReadText();
                }
                else if (!(str == paragraph.ListLabel.LabelString && str != "" && ent.ReadText() == "\t"))
                {
                    index += ent.ReadText().Length;
                    str = ent.ReadText();
                }

            }
        }
        return 0;
    }

    /// <summary>
    /// True when the two strings differ, false when they are equal.
    /// </summary>
    private static bool CompareString(string str1, string str2)
    {
        if (str1 != str2)
            return true;
        return false;
    }

    /// <summary>
    /// Identifies spans that carry no visible text to match: no backing node, field start or
    /// separator nodes, or text containing a "HYPERLINK" field code.
    /// </summary>
    private static bool GetBoolForCompareEntity(LayoutEntity entity)
    {
        if (entity.Node() == null)
        {
            return true;
        }
        else if (entity.Node().NodeType == NodeType.FieldStart || entity.Node().NodeType == NodeType.FieldSeparator)
        {
            return true;
        }

        if (entity.ReadText().Contains("HYPERLINK"))
            return true;
        return false;
    }

    /// <summary>
    /// Vertical overlap test with a tolerance of 7 units. The first rectangle's Y is flipped as
    /// lineHeight minus Y before it is compared with the second's Y. The flipped first rectangle
    /// must start no more than 7 above the second and end no more than 7 below it, and the overlap,
    /// widened by 1 at each end, must be at least half the first rectangle's height. Example:
    /// lineHeight 800, first Y=700 H=12 (flipped top 100), second Y=95 H=14: 100 &gt; 88, 112 &lt;
    /// 116, and 110-99=11 ≥ 6, so the test passes.
    /// </summary>
    private static bool IsEntityInRectangleArea(RectangleF firstRectangle, RectangleF secondRectangle, float lineHeight)
    {
        bool verticalBounds = lineHeight - firstRectangle.Y > (secondRectangle.Y - 7d);

        bool verticalBounds2 = (lineHeight - firstRectangle.Y + Math.Abs(firstRectangle.Height)) < (secondRectangle.Y + Math.Abs(secondRectangle.Height) + 7d);

        bool verticalBounds3 = (Math.Min(lineHeight - firstRectangle.Y + Math.Abs(firstRectangle.Height) + 1, secondRectangle.Y + Math.Abs(secondRectangle.Height) + 1) - Math.Max(lineHeight - firstRectangle.Y - 1, secondRectangle.Y - 1)) >= Math.Abs(firstRectangle.Height) * 0.5;

        return (verticalBounds && verticalBounds2 && verticalBounds3);
    }

    /// <summary>
    /// Horizontal counterpart of IsEntityInRectangleArea without the flip. The first rectangle must
    /// lie within the second give or take 7 units, and the overlap, widened by 1 per side, must be
    /// at least half the first rectangle's width. Example: first X=50 W=20, second X=45 W=40: 57 ≥
    /// 45, 70 ≤ 92, and 71-49=22 ≥ 10, so the test passes. lineHeight is not used.
    /// </summary>
    private static bool CheckIntersectionByX(RectangleF firstRectangle, RectangleF secondRectangle, float lineHeight)
    {
        bool horizontalBounds = (firstRectangle.X + 7d >= secondRectangle.X);

        bool horizontalBounds2 = ((firstRectangle.X + firstRectangle.Width) <= (secondRectangle.X + secondRectangle.Width + 7d));

        bool horizontalBounds3 = ((Math.Min(firstRectangle.X + Math.Abs(firstRectangle.Width) + 1, secondRectangle.X + Math.Abs(secondRectangle.Width) + 1) - Math.Max(firstRectangle.X - 1, secondRectangle.X - 1)) >= Math.Abs(firstRectangle.Width) * 0.5);

        return (horizontalBounds && horizontalBounds2 && horizontalBounds3);
    }

    /// <summary>
    /// True for a run holding a "HYPERLINK" field code that sits between a FieldStart and a
    /// FieldSeparator in a paragraph of more than one run, such as the links on the comments page.
    /// FindRunInParagraph skips such runs so they do not shift text offsets.
    /// </summary>
    private static bool IsHeaderFooterInCommentSection(Run run, Paragraph p)
    {
        if (p.Runs.Count > 1)
        {
            if (run.Text.Contains("HYPERLINK") && run.PreviousSibling.NodeType == NodeType.FieldStart && run.NextSibling.NodeType == NodeType.FieldSeparator)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Splits a run at a character position. The original keeps the first part, and a deep clone
    /// carrying the rest, with the same formatting, is inserted right after it and returned. A
    /// position equal to the text length returns null and changes nothing. On an exception, such as
    /// a position past the end making Substring throw, the error is logged and the original run is
    /// returned.
    /// </summary>
    private static Run SplitRun(Run run, int formatChangePosition)
    {
        Run run2 = null;
        try
        {
            if (formatChangePosition == run.Text.Length)
            {
                return null;
            }

            Run clone = (Run)run.Clone(true);
            run2 = clone;


            run2.Text = run.Text.Substring(formatChangePosition);
            run.Text = run.Text.Substring(0, formatChangePosition);


            run.ParentNode.InsertAfter(run2, run);

            return run2;
        }
        catch (Exception e)
        {
            Logger2.LogError("Position of substring bigger than length of string " + e.Message, e);
            run2 = run;
        }
        return run2;
    }

    /// <summary>
    /// Creates a comment whose range wraps the span. When the span starts at a bookmark start, the
    /// range start goes after the last of any consecutive bookmark starts following it. The comment
    /// and its range end both go directly after the end node. Because the range end is inserted
    /// second, the order is end node, CommentRangeEnd, Comment, which is the order
    /// GetCommentIdNearBookmark expects.
    /// </summary>
    private static Comment InsertComment(BookmarkSpan markup, CommentData comment)
    {
        Comment word_comment = new Comment(markup.RunStart.Document, comment.GetAuthor(), "AU", comment.GetDate());

        word_comment.SetText(TruncateEndedReturn(comment.GetText()));

        CommentRangeStart commentRangeStart = new CommentRangeStart(markup.RunStart.Document, word_comment.Id);

        CommentRangeEnd commentRangeEnd = new CommentRangeEnd(markup.EndNode.Document, word_comment.Id);

        if (markup.RunStart is BookmarkStart)
        {
            BookmarkStart start = (markup.RunStart as BookmarkStart);

            while (start.NextSibling is BookmarkStart)
            {
                start = start.NextSibling as BookmarkStart;

            }

            markup.RunStart.ParentNode.InsertAfter(commentRangeStart, start);
        }
        else
            markup.RunStart.ParentNode.InsertBefore(commentRangeStart, markup.RunStart);
        markup.EndNode.ParentNode.InsertAfter(word_comment, markup.EndNode);
        markup.EndNode.ParentNode.InsertAfter(commentRangeEnd, markup.EndNode);

        return word_comment;
    }

    /// <summary>
    /// Returns "" for null or a lone carriage return. Otherwise one trailing carriage return is
    /// dropped from text longer than one character, for example "Note\r" becomes "Note".
    /// </summary>
    private static string TruncateEndedReturn(string text)
    {
        if (text == null || text == "\r")
        {
            return "";
        }
        if (text.Length > 1)
        {
            if (text[(text.Length - 1)] == '\r')
            {
                return text.Substring(0, text.Length - 1);
            }
        }
        return text;
    }

    /// <summary>
    /// Attaches the annotation's message as a comment on the span and adds each reply beneath it. A
    /// missing user becomes "Guest". Any failure is logged and swallowed, so a comment with only
    /// some of its replies can remain.
    /// </summary>
    internal static void AddRepliesToComment(BookmarkSpan markup, AnnotationBase annotation)
    {
        try
        {
            CommentData parentComment = new CommentData(
                            annotation.Message ?? string.Empty,
                            annotation.CreatedOn,
                            annotation.User != null ? annotation.User.Name : "Guest");

            Comment word_comment = InsertComment(markup, parentComment);
            if (annotation.Replies != null && annotation.Replies.Count > 0)
            {
                foreach (GalnoRas.Annotation.Models.Reply reply in annotation.Replies)
                {
                    CommentData replyComment = new CommentData(
                                    reply.Comment ?? string.Empty,
                                    reply.RepliedOn,
                                    reply.User != null ? reply.User.Name : "Guest");
                    // The reply text goes through TruncateEndedReturn, which turns a null comment
                    // into an empty string.
                    word_comment.AddReply(replyComment.GetAuthor(), "AU", reply.RepliedOn, TruncateEndedReturn(reply.Comment));
                }
            }
        }
        catch (Exception e)
        {
            Logger2.LogError("Cannot insert comment " + e.Message, e);
        }
    }

    /// <summary>
    /// Adds a point comment with no range for a box annotation, placed at the line whose top is
    /// closest to the box's Y on the zero-based annotation page. Annotations that are not boxes are
    /// ignored, and any failure is logged and swallowed.
    /// </summary>
    internal static void InsertAnnotationComment(AnnotationBase annotation, Document doc)
    {
        try
        {
            IBox box = annotation as IBox;

            if (box == null)
            {
                return;
            }
            float y = box.Box.Y;
            AnnotationContext layout = new AnnotationContext(doc);
            DocumentBuilder builder = new DocumentBuilder(doc);

            LayoutEntityList<LayoutEntity> pages = layout.RangeStarts(LayoutEntityType.Page, true);
            LayoutEntityList<LayoutEntity> lines = pages[annotation.PageNumber.GetValueOrDefault()].RangeStarts(LayoutEntityType.Line, true);
            double previousDistance = 0;

            for (int i = 0; i < lines.Count(); i++)
            {
                ParagraphHolder line = (ParagraphHolder)lines[i];
                // Lines are scanned while the vertical distance keeps shrinking. The first line
                // whose distance is larger than the previous one means the previous line was
                // closest. For example, distances 40, 20, 5, 18 select the third line. If the
                // distance never grows, the builder is not moved and the comment goes wherever the
                // new builder starts.
                if (i != 0 && previousDistance < Math.Abs(line.Rectangle().Y - y))
                {
                    line = (ParagraphHolder)lines[i - 1];
                    Run boundaryRun = FindRunInRunCollection(
                        line.Rectangle(),
                        line,
                        line.GetParagraph(),
                        layout.GetRange(line.GetParagraph()),
                        pages[annotation.PageNumber.GetValueOrDefault()].Rectangle().Height);
                    // When no run is resolved on that line, the comment falls back to the last run
                    // of the first section's last paragraph.
                    if (boundaryRun == null)
                    {
                        boundaryRun = doc.Sections[0].Body.LastParagraph.Runs[doc.Sections[0].Body.LastParagraph.Runs.Count - 1];
                    }

                    builder.MoveTo(boundaryRun);

                    break;
                }
                previousDistance = Math.Abs(line.Rectangle().Y - y);
            }

            Comment word_comment = new Comment(doc, (annotation.User != null ? annotation.User.Name : "Guest"), "AU", annotation.CreatedOn);

            word_comment.SetText(TruncateEndedReturn(annotation.Message));

            builder.InsertNode(word_comment);

            if (annotation.Replies != null && annotation.Replies.Count > 0)
            {
                foreach (GalnoRas.Annotation.Models.Reply reply in annotation.Replies)
                {
                    CommentData replyComment = new CommentData(
                                    reply.Comment ?? string.Empty,
                                    reply.RepliedOn,
                                    reply.User != null ? reply.User.Name : "Guest");
                    word_comment.AddReply(replyComment.GetAuthor(), "AU", reply.RepliedOn, TruncateEndedReturn(reply.Comment));
                }
            }

        }
        catch (Exception e)
        {
            Logger2.LogError("Cannot insert comment " + e.Message, e);
        }
    }

    /// <summary>
    /// Finds the paragraph following a cell's content: the first paragraph of the next cell,
    /// otherwise the first cell of the next row, otherwise the paragraph after the whole table.
    /// </summary>
    private static Paragraph GetNextInCellParagraphSibling(Node firstNode)
    {
        Cell firstCell = firstNode.ParentNode as Cell;
        Row firstRow = firstCell.ParentRow;
        Table firstTable = firstRow.ParentTable;
        firstCell = firstCell.NextSibling as Cell;
        if (firstCell == null)
        {
            firstRow = firstRow.NextSibling as Row;
            if (firstRow == null)
            {
                return GetParagraphAfterNode(firstTable);
            }
            else
            {
                return firstRow.FirstCell.FirstParagraph;
            }
        }
        else
        {
            return firstCell.FirstParagraph;
        }
    }

    /// <summary>
    /// Returns the next paragraph in reading order after a node. That is the next sibling if it is
    /// a paragraph, the first paragraph of a following table, or, for the last node in a cell, the
    /// next cell's or row's first paragraph. In every other case it returns null, including at the
    /// end of a body or when the sibling is another node type.
    /// </summary>
    internal static Paragraph GetParagraphAfterNode(Node node)
    {
        Node elNode = node.NextSibling;
        if (elNode is Paragraph)
        {
            return elNode as Paragraph;
        }
        else if (elNode is Table)
        {
            return ((ZenbeMex.Tables.Table)(elNode)).FirstRow.FirstCell.FirstParagraph;
        }
        else if (elNode == null && node.ParentNode is ZenbeMex.Tables.Cell)
        {
            return GetNextInCellParagraphSibling(node);
        }
        return null;
    }

    /// <summary>
    /// Walks back over non-run siblings and returns the farthest one before a run or the start of
    /// the parent is reached. For [Run A][BookmarkStart X][Run B], calling it on B returns X, so a
    /// new bookmark start is placed before X.
    /// </summary>
    private static Node GetPointNodeBeforeBookmark(Node node)
    {
        Node ret = node;
        Node nextNode = node.PreviousSibling;
        while (nextNode != null)
        {
            if (nextNode is Run)
                break;
            else ret = nextNode;
            nextNode = nextNode.PreviousSibling;
        }
        return ret;

    }

    /// <summary>
    /// Mirror of GetPointNodeBeforeBookmark: returns the last of the non-run siblings directly
    /// following the node, or the node itself if a run follows immediately.
    /// </summary>
    static Node GetPointNodeAfterBookmark(Node node)
    {
        Node ret = node;
        Node previousNode = node.NextSibling;
        while (previousNode != null)
        {
            if (previousNode is Run)
                break;
            else ret = previousNode;
            previousNode = previousNode.NextSibling;
        }
        return ret;
    }

    /// <summary>
    /// Removes the comment with the given id together with its range markers and replies. Each loop
    /// stops at its first match, so only one node of each kind is removed.
    /// </summary>
    internal static void RemoveCommentById(Document doc, int id)
    {
        NodeCollection comments = doc.GetChildNodes(NodeType.Comment, true);
        NodeCollection commentRangesStart = doc.GetChildNodes(NodeType.CommentRangeStart, true);
        NodeCollection commentRangesEnd = doc.GetChildNodes(NodeType.CommentRangeEnd, true);
        foreach (CommentRangeStart c in commentRangesStart)
        {
            if (c.Id == id)
            {
                c.Remove();
                break;
            }
        }

        foreach (CommentRangeEnd c in commentRangesEnd)
        {
            if (c.Id == id)
            {
                c.Remove();
                break;
            }
        }
        foreach (Comment c in comments)
        {
            if (c.Id == id)
            {
                c.RemoveAllReplies();
                c.Remove();
                break;
            }
        }
    }

    /// <summary>
    /// Reads the id of the comment attached to a bookmark by InsertComment. It first checks the
    /// node after the bookmark end for a CommentRangeEnd and then for a Comment, and finally checks
    /// the node after the bookmark start for a CommentRangeStart. Returns null when none of these
    /// is adjacent.
    /// </summary>
    internal static int? GetCommentIdNearBookmark(Bookmark bookmark)
    {
        Node node = bookmark.BookmarkEnd.NextSibling;

        if (node != null)
        {
            if (node is CommentRangeEnd)
                return (node as CommentRangeEnd).Id;
        }

        if (node != null)
        {
            if (node is Comment)
                return (node as Comment).Id;
        }

        node = bookmark.BookmarkStart.NextSibling;

        if (node != null)
        {
            if (node is CommentRangeStart)
                return (node as CommentRangeStart).Id;
        }
        return null;
    }

    /// <summary>
    /// Trims a snapshot document to the blocks that hold the annotation's bookmark. It deletes
    /// every sibling before the start's block and after the end's block within the same parent,
    /// then removes all comments, comment ranges and bookmarks. Returns without changes when the
    /// bookmark is absent.
    /// </summary>
    private static void UpdateBookmark(Document doc, int annotationId)
    {
        string bookMarkKey = "bk_" + annotationId.ToString();
        Bookmark bookmark = doc.Range.Bookmarks[bookMarkKey];

        if (bookmark == null)
            return;
        // Both block ancestors are taken before anything is removed, and each loop saves the
        // neighbour before removing the current node so the walk can continue.
        Node point = GetBodyLevelAncestor(bookmark.BookmarkStart).PreviousSibling;
        while (point != null)
        {
            Node prevPoint = point.PreviousSibling;
            point.Remove();
            point = prevPoint;
        }

        point = GetBodyLevelAncestor(bookmark.BookmarkEnd).NextSibling;
        while (point != null)
        {
            Node nextPoint = point.NextSibling;
            point.Remove();
            point = nextPoint;
        }

        foreach (CommentRangeStart c in doc.GetChildNodes(NodeType.CommentRangeStart, true))
        {
            c.Remove();
        }

        foreach (CommentRangeEnd c in doc.GetChildNodes(NodeType.CommentRangeEnd, true))
        {
            c.Remove();
        }

        foreach (Comment c in doc.GetChildNodes(NodeType.Comment, true))
        {
            c.RemoveAllReplies();
            c.Remove();
        }
        {
            BookmarkCollection bookmarkCollection = doc.Range.Bookmarks;
            // Bookmarks are removed from the last index down so removals do not shift the indices
            // still to be visited.
            for (int i = bookmarkCollection.Count - 1; i >= 0; i--)
            {
                bookmarkCollection[i].Remove();
            }
        }
    }

    /// <summary>
    /// Climbs from a node to its ancestor that sits directly in a Body or HeaderFooter, which is
    /// the block-level node that is spliced or deleted during restoration.
    /// </summary>
    internal static Node GetBodyLevelAncestor(Node node)
    {
        Node tempNode = node;
        while (!(tempNode.ParentNode is Body || tempNode.ParentNode is HeaderFooter))
        {
            tempNode = tempNode.ParentNode;
        }
        return tempNode;
    }
    /// <summary>
    /// Finds marker runs whose text is "bs_&lt;name&gt;_bs" or "be_&lt;name&gt;_be" and moves the
    /// document's bookmark start or end with that name to directly after each marker. Example:
    /// "bs_bk_5_bs" has length 10, and Substring(3, 4) gives "bk_5". Returns the marker runs so the
    /// caller can delete them.
    /// </summary>
    private static List<Run> RestoreBookmarks(NodeCollection importedNodes, Document doc)
    {
        List<Run> run = new List<Run>();
        foreach (Run node in importedNodes)
        {
            BookmarkCollection importedBookmarkCollection = doc.Range.Bookmarks;
            if (node.Text.StartsWith("bs_") && node.Text.EndsWith("_bs"))
            {
                run.Add(node);
                string bookMarkName = node.Text.Substring(3, (node.Text.Length - 6));
                foreach (Bookmark bookMark in importedBookmarkCollection)
                {
                    if (bookMark.Name == bookMarkName)
                    {
                        bookMark.BookmarkStart.Remove();
                        node.ParentNode.InsertAfter(bookMark.BookmarkStart, node);
                        break;
                    }
                }
            }
            if (node.Text.StartsWith("be_") && node.Text.EndsWith("_be"))
            {
                run.Add(node);
                string bookMarkName = node.Text.Substring(3, (node.Text.Length - 6));
                foreach (Bookmark bookMark in importedBookmarkCollection)
                {
                    if (bookMark.Name == bookMarkName)
                    {
                        bookMark.BookmarkEnd.Remove();
                        node.ParentNode.InsertAfter(bookMark.BookmarkEnd, node);
                        break;
                    }
                }
            }
        }
        return run;
    }

    /// <summary>
    /// Deep-clones each top-level node of the source document's last section body, imports it into
    /// the target with source formatting kept, and inserts it before point in the original order.
    /// </summary>
    private static void InsertPage(Document doc, Document restoredDoc, Node point, CompositeNode placeDoc)
    {
        foreach (Node node in AnnotationWordsHelper.GetChildNodes(doc.LastSection.Body, false))
        {
            Node clone = node.Clone(true);
            Node imported = restoredDoc.ImportNode(clone, true, ImportFormatMode.KeepSourceFormatting);
            placeDoc.InsertBefore(imported, point);
        }
    }

    /// <summary>
    /// Removes block-level siblings from placeholder up to and including clearToThisNode. A warning
    /// is logged for any removed block that still contains bookmark markers. The walk also ends
    /// when a following sibling is not a CompositeNode.
    /// </summary>
    private static void DeleteExcessNodesFromDoc(CompositeNode placeholder, Node clearToThisNode)
    {
        CompositeNode compositeNode = placeholder;
        while (compositeNode != null)
        {
            Node[] bookmarkStarts = compositeNode.GetChildNodes(NodeType.BookmarkStart, true).ToArray();
            Node[] bookmarkEnds = compositeNode.GetChildNodes(NodeType.BookmarkEnd, true).ToArray();
            if (bookmarkStarts.Length != 0 || bookmarkEnds.Length != 0)
            {
                string message = "Can't find the bookmark while the document is being restored.";
                Logger2.LogWarning(message);
            }
            if (compositeNode == clearToThisNode)
            {
                compositeNode.Remove();
                break;
            }
            else
            {
                Node tempComposite = compositeNode;
                compositeNode = compositeNode.NextSibling as CompositeNode;
                tempComposite.Remove();
            }
        }
    }

    /// <summary>
    /// Restores the text of an annotated range from the base64 snapshot stored on the annotation.
    /// The order matters: the comment is found through its adjacency to the bookmark before
    /// anything moves, and the old blocks are recorded before the snapshot blocks are inserted in
    /// front of them. The bookmarks are then moved to the inserted markers, and only then are the
    /// old blocks deleted. Does nothing when the bookmark "bk_" plus id is absent.
    /// </summary>
    internal static void ReplaceAnnotationWithSavedState(Document doc, AnnotationBase annotation)
    {
        string bookmarkName = "bk_" + annotation.Id.ToString();

        Bookmark bookmark = doc.Range.Bookmarks[bookmarkName];

        if (bookmark == null)
            return;

        int? commentId = GetCommentIdNearBookmark(bookmark);
        if (commentId.HasValue)
        {
            RemoveCommentById(doc, commentId.Value);
        }

        Node tempPointNodeStart = GetBodyLevelAncestor(bookmark.BookmarkStart);
        Node tempPointNodeEnd = GetBodyLevelAncestor(bookmark.BookmarkEnd);

        Document restoredDoc = new Document(new MemoryStream(Convert.FromBase64String((string)annotation.StateBeforeAnnotation)));
        CompositeNode placeholder = tempPointNodeStart.ParentNode;

        // Trims the snapshot to the bookmarked blocks before copying, so InsertPage copies only
        // those blocks, taken from the snapshot's last section.
        UpdateBookmark(restoredDoc, annotation.Id);
        InsertPage(restoredDoc, doc, tempPointNodeStart, placeholder);

        foreach (Run run in RestoreBookmarks(doc.GetChildNodes(NodeType.Run, true), doc))
        {
            run.Remove();
        }

        // The old blocks start at the original start block, because the restored blocks were
        // inserted before it and are not touched by the deletion.
        DeleteExcessNodesFromDoc(tempPointNodeStart as CompositeNode, tempPointNodeEnd);
    }
}
