/*
 * Builds a new Document that shows comparison changes. BuildDocument drops deleted or inserted
 * content when the options hide it, groups the remaining changes by depth, and lays out each group
 * through ComputeTop and RenderElement. Layout data lives in one static ComparisonState, which
 * every helper reads, and each constructor call replaces it. Shapes placed on a page are collected
 * so that later elements can be pushed below them. pageIndex must advance through SetPageIndex
 * after every page is added, so that PreparePage loads matching metrics and a fresh TextBuilder.
 * Revision stamps, the original pages, metadata and optional coordinates are applied last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Text;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;

namespace hlz
{
    internal sealed class PageComparer
    {
        private Document document;
        /// <summary>
        /// Static, so every PageComparer and every static helper sees the state built by the most
        /// recent constructor call.
        /// </summary>
        private static ComparisonState state;
        private List<List<ShapeStyleBase>> shapeStyles;
        /// <summary>
        /// Counts the pages added so far. InitializeDocument resets it to zero, and rendering
        /// raises it by one for each page added.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// The new state is stored in the static field before ComparisonTextBuilder is created, so
        /// the builder receives this same state object.
        /// </summary>
        internal PageComparer(CompareOptions compareOptions, List<IPageMetrics> pageMarkups, List<StyleChangeApplier> styleAppliers = null)
        {
            ComparisonState newState = new ComparisonState();
            newState.SetImageRegions(pageMarkups);
            newState.SetCompareOptions(compareOptions);
            newState.SetChangeSet(new SignatureGrouper());
            newState.SetImageRegions(new List<ComparisonOptionsBase>());
            newState.SetIsRunning(true);
            state = newState;
            state.SetSourceDocument(new ComparisonTextBuilder(state));
            state.SetSession(new CoordinateCalculator(compareOptions));
            state.SetImageRegions(styleAppliers);
        }

        private int GetPageIndex()
        {
            return pageIndex;
        }

        private void SetPageIndex(int index)
        {
            pageIndex = index;
            // Any code that adds a page must go through here and not assign pageIndex directly, or
            // the page metrics and the TextBuilder would still point at the previous page.
            PreparePage();
        }

        private void PreparePage()
        {
            state.SetEndOffset(GetPageIndex());
            // Falls back to the last markup once the index passes the end. With three markups,
            // index 4 uses markups[2]. An empty markup list makes the fallback index -1 and fails.
            state.SetCurrentPage(GetPageIndex() < state.GetPageMarkups().Count ? state.GetPageMarkups()[GetPageIndex()] : state.GetPageMarkups()[state.GetPageMarkups().Count - 1]);
            ApplyPageMetrics(document.Pages[GetPageIndex()], state.GetCurrentPage());
            state.SetTextBuilder(new TextBuilder(document.Pages[GetPageIndex()]));
            // Each page starts with its own new ShapeStyleBase list.
            state.SetImageRegions(new List<ShapeStyleBase>());
        }

        internal Document BuildDocument(List<ChangeElement> changes, IDocumentElementFactory elementFactory, List<List<ShapeStyleBase>> styles, List<Page> originalPages, List<ComparisonOptionsBase> revisions)
        {
            // The copy is shallow. Removing items leaves the caller's list intact, but row lists
            // nested inside modified items are still edited in place.
            changes = new List<ChangeElement>(changes);
            bool ownsAppliers = false;
            // When the state has no applier list, a temporary list is created here and owned by
            // this call. It is restored and cleared again after the original pages and metadata
            // are in place.
            if (state.GetImageRegions() == null)
            {
                state.SetImageRegions(new List<StyleChangeApplier>());
                ownsAppliers = true;
            }
            if (!state.GetCompareOptions().ShowDeletedContent)
            {
                RemoveDeletedContent((IList<ChangeElement>)changes);
            }
            if (!state.GetCompareOptions().ShowInsertedContent)
            {
                RemoveInsertedContent((IList<ChangeElement>)changes);
            }
            // Must run before grouping and rendering, because it creates the Document and resets
            // pageIndex to zero.
            InitializeDocument(elementFactory, styles);
            List<List<ChangeElement>> full = GroupByPage(changes);
            EqualityProbe.CheckEquality(state.GetPdfDocument(), true);
            RenderPages((IEnumerable<List<ChangeElement>>)full);
            if (state.GetCompareOptions().GenerateSummaryPage && (GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired))
            {
                new ChangeReportBuilder().BuildReport(changes, document, state.GetCompareOptions());
            }
            AddRevisionStamps(revisions);
            // Replaces the first originalPages.Count pages in place. With two original pages,
            // positions 1 and 2 are each deleted and refilled with the matching original page.
            for (int num = 0; num < originalPages.Count; num++)
            {
                document.Pages.Delete(num + 1);
                document.Pages.Insert(num + 1, originalPages[num]);
            }
            ApplyMetadata();
            if (ownsAppliers)
            {
                foreach (StyleChangeApplier applier in state.GetImageRegions())
                {
                    applier.Restore();
                }
                state.SetImageRegions((List<StyleChangeApplier>)null);
            }
            // Coordinate matching runs after all pages are final. Every page is then resized to
            // the first markup's PageWidth and Width, the same pair that ApplyPageMetrics uses for
            // width and height.
            if (state.GetCompareOptions().CalculateCoordinates)
            {
                CoordinateCalculator.MatchChanges(changes, document, state.GetImageRegions());
                foreach (Page page in document.Pages)
                {
                    page.SetPageSize(state.GetPageMarkups()[0].PageWidth(), state.GetPageMarkups()[0].Width());
                }
            }
            EqualityProbe.CheckEquality(document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
            return document;
        }

        /// <summary>
        /// Reaches into modified table cells and filters the rows of each cell value. It checks
        /// both Show options itself, so one call can strip deleted rows, inserted rows or both.
        /// </summary>
        private static void RemoveHiddenCellContent(IMetadataBlock[][] cells)
        {
            foreach (IMetadataBlock[] array in cells)
            {
                foreach (IMetadataBlock item in array)
                {
                    if (item.GetChangeType() == ChangeType.Modified)
                    {
                        for (int index = 0; index < item.Values().Count; index++)
                        {
                            if (!state.GetCompareOptions().ShowDeletedContent)
                            {
                                RemoveDeletedStyles((IList<StyleChangeBase>)item.Values()[index].Rows());
                            }
                            if (!state.GetCompareOptions().ShowInsertedContent)
                            {
                                RemoveInsertedStyles((IList<StyleChangeBase>)item.Values()[index].Rows());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The index advances only when an item is kept, so removing an item does not skip its
        /// neighbour. Added items count as deleted here. Example: rows [Deleted, None, Added]
        /// become [None].
        /// </summary>
        private static void RemoveDeletedStyles(IList<StyleChangeBase> items)
        {
            int index = 0;
            while (index < items.Count)
            {
                if (items[index].GetChangeType() == ChangeType.Deleted || items[index].GetChangeType() == ChangeType.Added)
                {
                    items.Remove(items[index]);
                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Mirrors RemoveDeletedStyles, but removes Inserted and Added rows. Example: [Inserted,
        /// Modified] becomes [Modified].
        /// </summary>
        private static void RemoveInsertedStyles(IList<StyleChangeBase> items)
        {
            int index = 0;
            while (index < items.Count)
            {
                if (items[index].GetChangeType() == ChangeType.Inserted || items[index].GetChangeType() == ChangeType.Added)
                {
                    items.Remove(items[index]);
                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Nested rows of modified record sets and tables are filtered first. After that, the
        /// element itself is removed when it is Deleted or Added, so a modified element stays in
        /// the list with only its visible rows.
        /// </summary>
        private static void RemoveDeletedContent(IList<ChangeElement> items)
        {
            int index = 0;
            while (index < items.Count)
            {
                if (items[index] is IRecordSet && items[index].GetChangeType() == ChangeType.Modified)
                {
                    RemoveDeletedStyles((IList<StyleChangeBase>)((IRecordSet)items[index]).Rows());
                }
                if (items[index] is TableComparisonResult && items[index].GetChangeType() == ChangeType.Modified)
                {
                    RemoveHiddenCellContent(((TableComparisonResult)items[index]).GetCells());
                }
                if (items[index].GetChangeType() == ChangeType.Deleted || items[index].GetChangeType() == ChangeType.Added)
                {
                    items.Remove(items[index]);
                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Same walk as RemoveDeletedContent, but top-level Inserted and Added elements are
        /// removed.
        /// </summary>
        private static void RemoveInsertedContent(IList<ChangeElement> items)
        {
            int index = 0;
            while (index < items.Count)
            {
                if (items[index] is IRecordSet && items[index].GetChangeType() == ChangeType.Modified)
                {
                    RemoveInsertedStyles((IList<StyleChangeBase>)((IRecordSet)items[index]).Rows());
                }
                if (items[index] is TableComparisonResult && items[index].GetChangeType() == ChangeType.Modified)
                {
                    RemoveHiddenCellContent(((TableComparisonResult)items[index]).GetCells());
                }
                if (items[index].GetChangeType() == ChangeType.Inserted || items[index].GetChangeType() == ChangeType.Added)
                {
                    items.Remove(items[index]);
                }
                else
                {
                    index++;
                }
            }
        }

        private void InitializeDocument(IDocumentElementFactory elementFactory, List<List<ShapeStyleBase>> styles)
        {
            shapeStyles = styles;
            state.SetTracker(elementFactory);
            state.SetLayout(new BoxLayout());
            // Each call creates a new Document and registers it in the state, so earlier output is
            // not reused.
            document = new Document();
            pageIndex = 0;
            state.GetSession().SetCoordinates(elementFactory);
            state.SetPdfDocument(document);
        }

        /// <summary>
        /// Produces one list per depth from 1 up to the largest depth, keeping input order within
        /// each list. Depths [1, 3, 1] give [[a, c], [], [b]]. An empty depth still produces a
        /// list, and therefore a page. Items at depth 0 or below are dropped.
        /// </summary>
        private static List<List<ChangeElement>> GroupByPage(List<ChangeElement> changes)
        {
            List<List<ChangeElement>> list = new List<List<ChangeElement>>();
            int num = GetMaxDepth(changes);
            for (int depth = 1; depth <= num; depth++)
            {
                List<ChangeElement> list2 = new List<ChangeElement>();
                foreach (ChangeElement item in changes)
                {
                    if (item.GetDepth() == depth)
                    {
                        list2.Add(item);
                    }
                }
                list.Add(list2);
            }
            return list;
        }

        /// <summary>
        /// Returns 0 for an empty input or when no depth is positive, and GroupByPage then produces
        /// no groups.
        /// </summary>
        private static int GetMaxDepth(IEnumerable<ChangeElement> changes)
        {
            ChangeElement current = default(ChangeElement);
            int num = 0;
            foreach (ChangeElement item in changes)
            {
                current = item;
                if (current.GetDepth() > num)
                {
                    num = current.GetDepth();
                }
            }
            return num;
        }

        /// <summary>
        /// Each group begins on a newly added page. The page index is raised right after Add, so
        /// PreparePage works on the page just created.
        /// </summary>
        private void RenderPages(IEnumerable<List<ChangeElement>> pages)
        {
            foreach (List<ChangeElement> item in pages)
            {
                document.Pages.Add();
                int current = GetPageIndex();
                SetPageIndex(current + 1);
                SortByPosition(item);
                // The vertical position, the carried offset and the moved flag restart for each
                // group. Within a group, moved stays true once any element has forced a new page.
                double top = 0.0;
                double offset = 0.0;
                bool moved = false;
                foreach (ChangeElement item2 in item)
                {
                    top = ComputeTop(item2, ref moved, ref offset);
                    RenderElement(item2, top);
                }
            }
        }

        /// <summary>
        /// Bubble sort by descending Spacing, the value AddRevisionStamps uses as YIndent. Higher
        /// elements come first, and the strict comparison keeps ties in their original order.
        /// Example: [10, 30, 20] becomes [30, 20, 10].
        /// </summary>
        private static void SortByPosition(IList<ChangeElement> changes)
        {
            for (int i = 0; i < changes.Count; i++)
            {
                for (int j = 0; j < changes.Count - 1 - i; j++)
                {
                    if (changes[j].GetBounds().Spacing() < changes[j + 1].GetBounds().Spacing())
                    {
                        ChangeElement value = changes[j];
                        changes[j] = changes[j + 1];
                        changes[j + 1] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Positions count downward from the page height. After an element spills onto a new page,
        /// every later element in the group is shifted by the same offset. Example: page height
        /// 800, element offset 50 and height 100 leave -50, so a page is added, top becomes 800 and
        /// offset 750; a following element at offset 40 is placed at 790.
        /// </summary>
        private double ComputeTop(ChangeElement change, ref bool moved, ref double offset)
        {
            double num = change.GetBounds().LineColor().GetOffset();
            if (moved)
            {
                num += offset;
            }
            AvoidOverlaps(ref num, change);
            if (NeedsNewPage(change, num))
            {
                document.Pages.Add();
                int current = GetPageIndex();
                SetPageIndex(current + 1);
                moved = true;
                num = state.GetCurrentPage().Width();
                offset = num - change.GetBounds().LineColor().GetOffset();
            }
            // Clamps any position above the page height down to the page height.
            if (ExceedsPageTop(num))
            {
                num = state.GetCurrentPage().Width();
            }
            return num;
        }

        /// <summary>
        /// Checks against every shape already placed, in placement order. Each shift lowers top, so
        /// later comparisons use the shifted value and one element can be pushed down several
        /// times.
        /// </summary>
        private static void AvoidOverlaps(ref double top, ChangeElement change)
        {
            if (state.GetTextRuns().Count > 0)
            {
                foreach (ShapeStyleBase placed in state.GetTextRuns())
                {
                    if (!(top < placed.Spacing()))
                    {
                        double num;
                        if (change is IRecordSet)
                        {
                            PdfParagraphLayout paragraphLayout = new PdfParagraphLayout(state);
                            num = paragraphLayout.MeasureHeight(change);
                        }
                        else
                        {
                            num = change.GetBounds().Thickness();
                        }
                        // Because && binds tighter, the element moves when its bottom is not below
                        // the placed shape's LineColor offset, or when its horizontal span
                        // overlaps. Radius and Opacity act as x and width, as in the stamp setup.
                        // Example: placed Spacing 500, top 520, height 10, placed offset 480: 510
                        // is not below 480, so top becomes 496.
                        if (!(top - num < placed.LineColor().GetOffset()) || !(change.GetBounds().Radius() > placed.TextColor().GetExtent()) && !(change.GetBounds().Radius() + change.GetBounds().Opacity() < placed.Radius()))
                        {
                            top = placed.Spacing() - 4.0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the measured height would take the element below zero. A table or
        /// metrics element whose Thickness is at least the page height never forces a new page
        /// here.
        /// </summary>
        private static bool NeedsNewPage(ChangeElement change, double top)
        {
            double height;
            if (change is IRecordSet)
            {
                PdfParagraphLayout block = new PdfParagraphLayout(state);
                height = block.MeasureHeight(change);
            }
            else
            {
                height = change.GetBounds().Thickness();
            }
            if ((!(change is IMatrixHolder) && !(change is IDocumentMetrics)) || change.GetBounds().Thickness() < state.GetCurrentPage().Width())
            {
                double remaining = top - height;
                if (remaining < 0.0)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool ExceedsPageTop(double top)
        {
            return top > state.GetCurrentPage().Width();
        }

        /// <summary>
        /// Elements with no change type are skipped. Because the type checks run in order, an
        /// element matching several interfaces is rendered by the first match.
        /// </summary>
        private void RenderElement(ChangeElement change, double top)
        {
            ShapeStyleBase placed = null;
            if (change.GetChangeType() == ChangeType.None)
            {
                return;
            }
            if (change is IDocumentMetrics)
            {
                placed = RenderMetrics(change, top);
            }
            else if (change is IMatrixHolder)
            {
                placed = RenderMatrix(change, top);
            }
            else if (change is IRecordSet)
            {
                placed = RenderRecordSet(change, top);
            }
            else if (change is IMetadataList)
            {
                placed = RenderMetadataList(change, top);
            }
            else if (change is AlignedItem)
            {
                placed = RenderAlignedItem(change, top);
            }
            // Only returned shapes join the placed list that AvoidOverlaps checks.
            if (placed != null)
            {
                state.GetTextRuns().Add(placed);
            }
        }

        /// <summary>
        /// Returns null, so annotations never push later elements down.
        /// </summary>
        private static ShapeStyleBase RenderAlignedItem(ChangeElement change, double top)
        {
            AnnotationBuilder annotationBuilder = new AnnotationBuilder(state);
            annotationBuilder.AddChangeAnnotations(change, top);
            return null;
        }

        private static ShapeStyleBase RenderMetadataList(ChangeElement change, double top)
        {
            PdfTextLayout textLayout = new PdfTextLayout(state);
            textLayout.LayoutParagraphs(change, top);
            return textLayout.Document();
        }

        private static ShapeStyleBase RenderRecordSet(ChangeElement change, double top)
        {
            PdfParagraphLayout paragraphLayout = new PdfParagraphLayout(state);
            paragraphLayout.AppendParagraphs(change, top);
            return paragraphLayout.GetPendingStyle();
        }

        /// <summary>
        /// After the table is written, the paragraphs of every cell value are laid out at the same
        /// top. The page index is then raised once for each page the writer reports adding, which
        /// keeps PreparePage aligned with the document.
        /// </summary>
        private ShapeStyleBase RenderMatrix(ChangeElement change, double top)
        {
            ChangeTableWriter tableWriter = new ChangeTableWriter(state, document);
            tableWriter.RenderChange(change, top);
            PdfParagraphLayout paragraphLayout = new PdfParagraphLayout(state);
            List<IMetadataBlock> cells = Enumerable.ToList(Enumerable.SelectMany<IMetadataBlock[], IMetadataBlock>(((IMatrixHolder)change).GetCells(), (IMetadataBlock[] row) => row));
            List<IRecordSet> records = new List<IRecordSet>();
            foreach (IMetadataBlock cell in cells)
            {
                records.AddRange((IEnumerable<IRecordSet>)cell.Values());
            }
            foreach (IRecordSet item in records)
            {
                paragraphLayout.AppendParagraphs((ChangeElement)item, top);
            }
            for (int added = 0; added < tableWriter.PagesAdded(); added++)
            {
                int current = GetPageIndex();
                SetPageIndex(current + 1);
            }
            return tableWriter.Blocks();
        }

        private ShapeStyleBase RenderMetrics(ChangeElement change, double top)
        {
            ChangeHighlighter highlighter = new ChangeHighlighter(state, document);
            highlighter.HighlightChange(change, top);
            return highlighter.GetRenderTarget();
        }

        /// <summary>
        /// The first call after construction clears the running flag and keeps only the revisions
        /// whose depth equals that of the first revision. Later calls reuse that selection.
        /// </summary>
        private void AddRevisionStamps(IList<ComparisonOptionsBase> revisions)
        {
            if (state.GetIsRunning())
            {
                state.SetIsRunning(false);
                int num = 0;
                if (revisions.Count > 0)
                {
                    num = revisions[0].GetDepth();
                }
                foreach (ComparisonOptionsBase item in revisions)
                {
                    if (item.GetDepth() == num)
                    {
                        state.GetRevisions().Add(item);
                    }
                }
            }
            foreach (ComparisonOptionsBase item2 in state.GetRevisions())
            {
                TextStamp textStamp = new TextStamp(item2.Title())
                {
                    XIndent = item2.GetBounds().Radius(),
                    YIndent = item2.GetBounds().Spacing(),
                    Height = item2.GetBounds().Thickness(),
                    Width = item2.GetBounds().Opacity()
                };
                textStamp.TextState.Font = ComparisonTextBuilder.FindFont(item2.Renderer().FontName, null);
                textStamp.TextState.FontSize = item2.Renderer().FontSize;
                textStamp.Opacity = item2.Threshold();
                textStamp.RotateAngle = item2.Tolerance();
                // Each stamp goes on the page given by its depth, and that depth is then raised on
                // the caller's object. Depth 1 stamps page 1 and becomes 2.
                document.Pages[item2.GetDepth()].AddStamp(textStamp);
                int depth = item2.GetDepth();
                item2.SetDepth(depth + 1);
            }
        }

        /// <summary>
        /// Copies author, modified date and creation date from the compare options into the
        /// document info.
        /// </summary>
        private void ApplyMetadata()
        {
            document.Info.Author = state.GetCompareOptions().GetAuthorMetadata().Author;
            document.Info.ModDate = state.GetCompareOptions().GetAuthorMetadata().GetModifiedDate();
            document.Info.CreationDate = state.GetCompareOptions().GetAuthorMetadata().GetCreatedDate();
        }

        /// <summary>
        /// Only Inserted or Deleted changes get a note. Recognised kinds use depth + 1 as the page
        /// number, while other kinds keep the depth and an empty kind. An inserted text change gets
        /// the title "Inserted Text" and the subject "Text was Inserted".
        /// </summary>
        private void AddChangeAnnotation(ChangeElement change, double x, double y)
        {
            if (change.GetChangeType().Equals(ChangeType.Inserted) || change.GetChangeType().Equals(ChangeType.Deleted))
            {
                int v = change.GetDepth();
                string kind = string.Empty;
                if (change is IRecordSet || change is StyleChangeBase)
                {
                    kind = "Text";
                    v++;
                }
                else if (change is IDocumentMetrics)
                {
                    kind = "Image";
                    v++;
                }
                else if (change is IMetadataBlock)
                {
                    kind = "Cell";
                    v++;
                }
                else if (change is IMatrixHolder)
                {
                    kind = "Table";
                    v++;
                }
                // Marks a 1 by 1 point area at (x, y).
                Rectangle value = new Rectangle(x, y, x + 1.0, y + 1.0, true);
                HighlightAnnotation highlightAnnotation = new HighlightAnnotation(document.Pages[v], value);
                highlightAnnotation.Title = change.GetChangeType().ToString() + " " + kind;
                highlightAnnotation.Subject = kind + " was " + change.GetChangeType().ToString();
                // Inserted changes take the inserted font color, and every other change type takes
                // the deleted font color.
                highlightAnnotation.Color = ((change.GetChangeType() != ChangeType.Inserted) ? Color.FromRgb(state.GetCompareOptions().DeletedItemStyle.FontColor) : Color.FromRgb(state.GetCompareOptions().InsertedItemStyle.FontColor));
                document.Pages[v].Annotations.Add(highlightAnnotation);
            }
        }

        /// <summary>
        /// Margins follow this exact mapping: Right from MarginRight, Left from Right, Top from
        /// Left, Bottom from Top. Width() supplies the page height.
        /// </summary>
        private static void ApplyPageMetrics(Page page, IPageMetrics metrics)
        {
            page.PageInfo.Width = metrics.PageWidth();
            page.PageInfo.Height = metrics.Width();
            page.PageInfo.Margin.Right = metrics.MarginRight();
            page.PageInfo.Margin.Left = metrics.Right();
            page.PageInfo.Margin.Top = metrics.Left();
            page.PageInfo.Margin.Bottom = metrics.Top();
            page.SetPageSize(metrics.PageWidth(), metrics.Width());
        }

        /// <summary>
        /// Adds a highlight with the given title, subject and color to the page at pageNumber.
        /// </summary>
        private void AddHighlight(int pageNumber, Rectangle area, string title, string subject, Color color)
        {
            HighlightAnnotation highlightAnnotation = new HighlightAnnotation(document.Pages[pageNumber], area);
            highlightAnnotation.Title = title;
            highlightAnnotation.Subject = subject;
            highlightAnnotation.Color = color;
            HighlightAnnotation item = highlightAnnotation;
            document.Pages[pageNumber].Annotations.Add(item);
        }
    }
}
