/*
 * Lays out the shapes attached to a paragraph, optionally with one table cell, into
 * IParagraphFormat entries sorted by IndentLeft then SpaceAfter. Each shape in the shared
 * OrderedShapeList that has items for the paragraph becomes a CellSpan, and the cell becomes an
 * extra span at the front. Spans are resolved against earlier overlapping spans and placed in row
 * batches until all are closed. Placed shapes are then removed from the list. A null paragraph in
 * BuildLines also appends page-relative shapes and clears the list.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class ParagraphLayoutBuilder2
{
    internal ParagraphLayoutBuilder2(OrderedShapeList shapes, ShapeWrapChecker wrapChecker, Paragraph paragraph)
    {
        this.shapes = shapes;
        this.wrapChecker = wrapChecker;
        this.paragraph = paragraph;
        this.overlapResolver = new LineOverlapResolver();
    }

    /// <summary>
    /// Returns null rather than an empty list when there are no shapes or nothing was placed. The
    /// resolver gets its layout context before any span is resolved. With a null paragraph,
    /// page-relative shapes are numbered from one past the last entry's IndentLeft, which is the
    /// largest after LayoutSpans' sort.
    /// </summary>
    internal List<IParagraphFormat> BuildLines(Paragraph paragraph, CellLayout2 cell, int startIndex)
    {
        if (this.shapes.GetCount() == 0)
        {
            return null;
        }
        List<IParagraphFormat> list = new List<IParagraphFormat>();
        this.overlapResolver.LayoutContext(this.GetLayoutContext());
        this.LayoutSpans(paragraph, cell, startIndex, list);
        if (paragraph == null)
        {
            if (list.Count > 0)
            {
                startIndex = list[list.Count - 1].GetIndentLeft() + 1;
            }
            this.AppendPageRelativeShapes(startIndex, list);
            this.shapes.Clear();
        }
        if (list.Count <= 0)
        {
            return null;
        }
        return list;
    }

    private void LayoutSpans(Paragraph paragraph, CellLayout2 cell, int startIndex, List<IParagraphFormat> result)
    {
        // A null argument falls back to the paragraph given at construction. The argument itself
        // still decides below which shapes are removed.
        Paragraph target = paragraph ?? this.paragraph;
        List<CellSpan> spans = this.CollectSpans(target);
        if (spans == null)
        {
            return;
        }
        bool floating = false;
        CellSpan cellSpan = null;
        // Pending shapes are first merged into the cell and dropped from the spans; if none
        // remain, the cell is not laid out. The cell span goes to index 0, so CollectOverlapping
        // finds no earlier span for it and it is started whenever resolved.
        if (cell != null)
        {
            MergeFloatingShapes(cell, spans);
            if (spans.Count == 0)
            {
                return;
            }
            cellSpan = this.CreateCellSpan(cell);
            spans.Insert(0, cellSpan);
            floating = cell.IsFloating();
        }
        int i = 0;
        // Each pass resolves open spans, then places every pending span in a batch as tall as the
        // tallest pending span, and advances the row offset by that height. PlaceSpan closes each
        // span it places. Example: startIndex 5 and a first batch height of 3 place the next batch
        // from row 8.
        do
        {
            this.ResolveSpans(spans);
            int count = GetMaxIndexCount(spans);
            PlaceSpans(spans, startIndex + i, count, floating, result);
            // Offsets are reset and the cell trimmed only after the first batch, and only when the
            // cell span is not locked; the cell check also guarantees cellSpan exists.
            if (i == 0 && cell != null && !cellSpan.GetLocked())
            {
                ResetOffsets(cell, result);
                TrimCellSpan(cellSpan, result);
            }
            i += count;
        }
        while (!AllClosed(spans));
        this.RemoveProcessedShapes(paragraph, spans);
        result.Sort(new LinePositionComparer());
    }

    /// <summary>
    /// Each open span is checked only against spans earlier in the list. It is started only if
    /// every earlier overlapping pending span is one the resolver handles, and only then are
    /// overlaps applied.
    /// </summary>
    private void ResolveSpans(List<CellSpan> spans)
    {
        List<CellSpan> list = new List<CellSpan>();
        foreach (CellSpan span in spans)
        {
            if (!span.GetClosed())
            {
                list.Clear();
                span.SetStarted(this.CollectOverlapping(span, spans, list));
                if (span.GetStarted())
                {
                    this.ApplyOverlaps(span, list);
                }
            }
        }
    }

    private static int GetMaxIndexCount(List<CellSpan> spans)
    {
        int num = 0;
        foreach (CellSpan span in spans)
        {
            if (span.IsPending())
            {
                num = Math.Max(num, span.GetIndexCount());
            }
        }
        return num;
    }

    private static bool AllClosed(List<CellSpan> spans)
    {
        foreach (CellSpan span in spans)
        {
            if (!span.GetClosed())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Applies only while at most one entry has been placed: the bottom offset is zeroed, and the
    /// top offset too for a floating cell.
    /// </summary>
    private static void ResetOffsets(CellLayout2 cell, List<IParagraphFormat> result)
    {
        if (result.Count > 1)
        {
            return;
        }
        cell.SetBottomOffset(0.0);
        if (cell.IsFloating())
        {
            cell.SetTopOffset(0.0);
        }
    }

    /// <summary>
    /// The cell's range starts at SpaceAfter and covers IndentRight columns. If narrowed at the
    /// start, each placed entry beginning inside the range moves the start to that entry's end; if
    /// narrowed only at the end, the length stops where the entry begins. Example: range 2, length
    /// 6, end-trimmed, with an entry at 6, gives length 4. Start-trimmed with an entry at 3 of
    /// width 2, it gives start 5 and length 3. Later entries are tested against the shrunken range.
    /// </summary>
    private static void TrimCellSpan(CellSpan span, List<IParagraphFormat> result)
    {
        CellLayout2 cell = (CellLayout2)span.GetItems()[0];
        int start = cell.GetSpaceAfter();
        int length = cell.GetIndentRight();
        bool trimStart = span.GetMinStart() > start;
        bool trimEnd = span.GetMaxEnd() < start + length - 1;
        if (!trimStart && !trimEnd)
        {
            return;
        }
        foreach (IParagraphFormat format in result)
        {
            if (format != cell)
            {
                if (format.GetSpaceAfter() >= start)
                {
                    if (format.GetSpaceAfter() < start + length)
                    {
                        if (trimStart)
                        {
                            int end = format.GetSpaceAfter() + format.GetIndentRight();
                            length = cell.GetSpaceAfter() + cell.GetIndentRight() - end;
                            start = end;
                        }
                        else
                        {
                            length = format.GetSpaceAfter() - start;
                        }
                        if (length > 0)
                        {
                            cell.SetIndentLeft(start);
                            cell.SetSpaceBefore(length);
                            cell.ResetCache();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overlaps the resolver recognises are resolved, stopping once that closes the span; any other
    /// collected span goes through TrimOverlap.
    /// </summary>
    private void ApplyOverlaps(CellSpan span, List<CellSpan> others)
    {
        foreach (CellSpan other in others)
        {
            if (overlapResolver.HasOverlap(span, other))
            {
                overlapResolver.ResolveOverlap(span, other);
                if (span.GetClosed())
                {
                    return;
                }
            }
            else
            {
                overlapResolver.TrimOverlap(span, other);
            }
        }
    }

    /// <summary>
    /// Stops at the span itself, so only earlier spans count. Returns false at the first
    /// overlapping pending span for which the resolver reports neither HasOverlap nor
    /// IsOverlapping.
    /// </summary>
    private bool CollectOverlapping(CellSpan span, List<CellSpan> spans, List<CellSpan> overlapping)
    {
        foreach (CellSpan other in spans)
        {
            if (span == other)
            {
                break;
            }
            if (other.IsPending() && span.Overlaps(other))
            {
                overlapping.Add(other);
                if (!overlapResolver.HasOverlap(span, other) && !overlapResolver.IsOverlapping(span, other))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Pending shapes are ordered by their first entry's dtov value, and each is merged into the
    /// cell via the current row of the first item of its last paragraph.
    /// </summary>
    private static void MergeFloatingShapes(CellLayout2 cell, List<CellSpan> spans)
    {
        List<ShapeContext3> list = ExtractPendingShapes(spans);
        list.Sort(new BoundsComparer());
        foreach (ShapeContext3 shape in list)
        {
            List<IParagraphFormat> items = shape.GetParagraphItems()[shape.GetLastParagraph()];
            cell.MergeIntoPrevious(((CellLayout2)items[0]).CurrentRow(), false);
        }
    }

    private static List<ShapeContext3> ExtractPendingShapes(List<CellSpan> spans)
    {
        List<ShapeContext3> list = new List<ShapeContext3>();
        // Walks backwards so RemoveAt does not shift indices still to be visited.
        for (int i = spans.Count - 1; i >= 0; i--)
        {
            ShapeContext3 shape = spans[i].GetTable();
            if (shape.IsPending())
            {
                list.Add(shape);
                spans.RemoveAt(i);
            }
        }
        return list;
    }

    /// <summary>
    /// Index -1 keeps RemoveProcessedShapes from removing anything for this span. Its width is
    /// fitted to the wrap checker's height of the cell's current row, using Left alignment when the
    /// cell has no paragraph.
    /// </summary>
    private CellSpan CreateCellSpan(CellLayout2 cell)
    {
        List<IParagraphFormat> list = new List<IParagraphFormat>(1);
        list.Add(cell);
        CellSpan result = new CellSpan(null, -1, list);
        double num = this.wrapChecker.GetItemHeight(cell.CurrentRow());
        ParagraphAlignment alignment = ((cell.GetParagraph() != null) ? cell.GetParagraph().ParagraphFormat.Alignment : ParagraphAlignment.Left);
        this.FitToWidth(result, alignment, num);
        return result;
    }

    /// <summary>
    /// Non-right alignments set the end at the first i where eqae from the start through i + 1
    /// exceeds width. Right alignment scans leftwards from the end and adjusts the start instead.
    /// If no range exceeds width, the span is unchanged. Example: start 0, width 10 and eqae 4, 8,
    /// 12 for ends 1, 2, 3 give AdjustEnd(2).
    /// </summary>
    private void FitToWidth(CellSpan span, ParagraphAlignment alignment, double width)
    {
        if (alignment != ParagraphAlignment.Right)
        {
            for (int i = span.GetMinStart(); i < span.GetMaxEnd(); i++)
            {
                if (width < this.GetLayoutContext().eqae(span.GetMinStart(), i + 1))
                {
                    span.AdjustEnd(i);
                    return;
                }
            }
            return;
        }
        for (int j = span.GetMaxEnd(); j > span.GetMinStart(); j--)
        {
            if (width < this.GetLayoutContext().eqae(j, span.GetMaxEnd() + 1))
            {
                span.AdjustStart(j);
                return;
            }
        }
    }

    /// <summary>
    /// Walks backwards for index stability. With a non-null paragraph, only shapes whose span
    /// belongs to that paragraph are removed.
    /// </summary>
    private void RemoveProcessedShapes(Paragraph paragraph, List<CellSpan> spans)
    {
        for (int i = spans.Count - 1; i >= 0; i--)
        {
            CellSpan span = spans[i];
            if (span.GetIndex() >= 0)
            {
                if (paragraph == null || paragraph == span.GetParagraph())
                {
                    this.shapes.RemoveAt(span.GetIndex());
                }
            }
        }
    }

    /// <summary>
    /// Page-relative shapes are left for AppendPageRelativeShapes. Each span keeps its list
    /// position for later removal, and the method returns null when nothing matches.
    /// </summary>
    private List<CellSpan> CollectSpans(Paragraph paragraph)
    {
        List<CellSpan> list = null;
        for (int i = 0; i < this.shapes.GetCount(); i++)
        {
            ShapeContext3 shape = this.shapes[i];
            List<IParagraphFormat> items;
            if (!ShapeWrapChecker.IsPageRelative(shape.GetShape()) && shape.GetParagraphItems().TryGetValue(paragraph, out items))
            {
                list = list ?? new List<CellSpan>();
                list.Add(new CellSpan(shape, i, items));
            }
        }
        return list;
    }

    private static void PlaceSpans(List<CellSpan> spans, int startRow, int rowCount, bool floating, List<IParagraphFormat> result)
    {
        foreach (CellSpan span in spans)
        {
            if (span.IsPending())
            {
                PlaceSpan(span, startRow, rowCount, floating, result);
            }
        }
    }

    /// <summary>
    /// The span is closed before the empty check, so an empty span still counts as done. Items keep
    /// their spacing from the first one: with startRow 10 and SpaceBefore values 4 and 5, they land
    /// on rows 10 and 11.
    /// </summary>
    private static void PlaceSpan(CellSpan span, int startRow, int rowCount, bool floating, List<IParagraphFormat> result)
    {
        span.SetClosed(true);
        if (span.GetItems().Count == 0)
        {
            return;
        }
        bool standalone = span.GetTable() == null;
        int maxRow;
        int lastIndex;
        int row;
        RowSpanTracker item;
        int first = span.GetItems()[0].GetSpaceBefore();
        maxRow = startRow;
        lastIndex = result.Count;
        foreach (IParagraphFormat format in span.GetItems())
        {
            row = startRow + format.GetSpaceBefore() - first;
            if (standalone || format.GetIndentLeft() < 0)
            {
                format.SetAlignment(row);
                result.Add(format);
                if (floating)
                {
                    format.GetLineSpacing().SetFloating(true);
                }
            }
            else
            {
                item = new RowSpanTracker(format, row);
                if (!span.GetTable().IsInTable())
                {
                    item.erky(true);
                }
                result.Add(item);
            }
            // The strict comparison keeps lastIndex at the first entry on the highest row. If
            // every item stays on startRow, lastIndex is where this span's entries begin.
            if (maxRow < row)
            {
                lastIndex = result.Count - 1;
                maxRow = row;
            }
        }
        // Fills the rest of the batch: with startRow 10, rowCount 3 and maxRow 11, row 12 gets
        // fillers.
        AddRowSpanFillers(maxRow + 1, startRow + rowCount - 1, result, lastIndex);
    }

    /// <summary>
    /// The upper bound is fixed before adding, so fillers copy only the original entries from
    /// firstIndex onward, once per row. Nothing is added when firstRow exceeds lastRow.
    /// </summary>
    private static void AddRowSpanFillers(int firstRow, int lastRow, List<IParagraphFormat> result, int firstIndex)
    {
        int num = result.Count - 1;
        for (int i = firstRow; i <= lastRow; i++)
        {
            for (int j = firstIndex; j <= num; j++)
            {
                result.Add(new RowSpanTracker(result[j].GetLineSpacing(), i));
            }
        }
    }

    /// <summary>
    /// Only page-relative shapes with items for the builder's own paragraph are appended. The next
    /// shape starts one past the last appended entry's IndentLeft.
    /// </summary>
    private void AppendPageRelativeShapes(int startIndex, List<IParagraphFormat> result)
    {
        foreach (ShapeContext3 shape in this.shapes)
        {
            List<IParagraphFormat> list;
            if (ShapeWrapChecker.IsPageRelative(shape.GetShape()) && shape.GetParagraphItems().TryGetValue(this.paragraph, out list))
            {
                int first = list[0].GetSpaceBefore();
                foreach (IParagraphFormat format in list)
                {
                    format.SetAlignment(format.GetSpaceBefore() - first + startIndex);
                    result.Add(format);
                }
                startIndex = result[result.Count - 1].GetIndentLeft() + 1;
            }
        }
    }

    private LayoutContext9 GetLayoutContext()
    {
        return this.wrapChecker.GetLayoutContext();
    }

    private readonly OrderedShapeList shapes;

    private readonly ShapeWrapChecker wrapChecker;

    private readonly Paragraph paragraph;

    private readonly LineOverlapResolver overlapResolver;

    private sealed class LinePositionComparer : IComparer<IParagraphFormat>
    {
        public int Compare(IParagraphFormat x, IParagraphFormat y)
        {
            if (x.GetIndentLeft() < y.GetIndentLeft())
            {
                return -1;
            }
            if (x.GetIndentLeft() > y.GetIndentLeft())
            {
                return 1;
            }
            return x.GetSpaceAfter() - y.GetSpaceAfter();
        }
    }

    /// <summary>
    /// Ascending by the dtov value of each shape's first entry; equal values compare as 0.
    /// </summary>
    private sealed class BoundsComparer : IComparer<ShapeContext3>
    {
        public int Compare(ShapeContext3 x, ShapeContext3 y)
        {
            double left = x.GetEntries()[0].dtov();
            double right = y.GetEntries()[0].dtov();
            if (left < right)
            {
                return -1;
            }
            if (left > right)
            {
                return 1;
            }
            return 0;
        }
    }
}
