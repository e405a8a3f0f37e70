/*
 * Lays out the line nodes of wrapped document blocks for one paragraph and returns them sorted by
 * row. Each block that passes the filter in CollectSpans becomes a SpanTracker; a span for an
 * existing parent line, if one is given, goes first. Rounds of overlap resolution and emission of
 * open spans then repeat until every span is closed, each round moving down by the widest emitted
 * span's column count. Blocks accepted by snp.dzuo skip those rounds and are appended afterwards
 * when no paragraph argument is given.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class WrappedLineBuilder
{
    private readonly ejn blocks;
    private readonly snp context;
    private readonly Paragraph paragraph;
    private readonly OverlapResolver resolver;

    internal WrappedLineBuilder(ejn blocks, snp context, Paragraph paragraph)
    {
        this.blocks = blocks;
        this.context = context;
        this.paragraph = paragraph;
        this.resolver = new OverlapResolver();
    }

    internal List<ILayoutNode> BuildLines(Paragraph paragraph, ILayoutParent parentLine, int row)
    {
        // With no blocks, null is returned. An empty result also becomes null below, so callers
        // never receive an empty list.
        if (this.blocks.ayqb() == 0)
        {
            return (List<ILayoutNode>)null;
        }
        List<ILayoutNode> list = new List<ILayoutNode>();
        this.resolver.Options(this.GetOptions());
        this.LayoutBlocks(paragraph, parentLine, row, list);
        // Only a call without a paragraph argument appends trailing blocks and then calls
        // blocks.aypy() with no index. LayoutBlocks has sorted the lines by Start(), so trailing
        // blocks begin one row below the last line, or at row if nothing was laid out.
        if (paragraph == null)
        {
            if (list.Count > 0)
            {
                row = list[list.Count - 1].Start() + 1;
            }
            this.AppendTrailingBlocks(row, list);
            this.blocks.aypy();
        }
        if (list.Count <= 0)
        {
            return (List<ILayoutNode>)null;
        }
        return list;
    }

    private void LayoutBlocks(Paragraph paragraph, ILayoutParent parentLine, int row, List<ILayoutNode> lines)
    {
        // A null argument falls back to the builder's paragraph for collecting spans, but
        // RemoveProcessed below still receives the original argument.
        Paragraph target = paragraph ?? this.paragraph;
        List<SpanTracker> spans = this.CollectSpans(target);
        if (spans == null)
        {
            return;
        }
        int markParents = 0;
        SpanTracker parentSpan = (SpanTracker)null;
        // Detached blocks are removed from the span list and handed to the parent line; if that
        // empties the list, nothing else is laid out. The parent's span goes to index 0.
        // CollectOverlapping only compares a span with earlier spans, so it finds none for this
        // one, and the parent span is started whenever it is not closed.
        if (parentLine != null)
        {
            WrappedLineBuilder.ApplyDetachedBlocks(parentLine, spans);
            if (spans.Count == 0)
            {
                return;
            }
            parentSpan = this.CreateParentSpan(parentLine);
            spans.Insert(0, parentSpan);
            markParents = parentLine.csha() ? 1 : 0;
        }
        // For example, widest column counts of 3 and then 2 place the two rounds at row and row +
        // 3. The parent line is reset and trimmed only after the first round, and only when its
        // span is not marked.
        int offset = 0;
        do
        {
            this.ResolveOverlaps(spans);
            int rowCount = WrappedLineBuilder.GetMaxColumnCount(spans);
            WrappedLineBuilder.EmitSpans(spans, row + offset, rowCount, markParents != 0, lines);
            if (offset == 0 && parentLine != null && !parentSpan.GetIsMarked())
            {
                WrappedLineBuilder.ResetLineIndents(parentLine, lines);
                WrappedLineBuilder.TrimParentLine(parentSpan, lines);
            }
            offset += rowCount;
        }
        while (!WrappedLineBuilder.AllClosed(spans));
        this.RemoveProcessed(paragraph, spans);
        lines.Sort((IComparer<ILayoutNode>)new LineOrderComparer());
    }

    private void ResolveOverlaps(List<SpanTracker> spans)
    {
        // One scratch list is cleared and reused for each span. A span is started only when
        // CollectOverlapping accepts it, and only started spans are resolved against their
        // overlapping spans.
        List<SpanTracker> overlapping = new List<SpanTracker>();
        foreach (SpanTracker span in spans)
        {
            if (!span.GetIsClosed())
            {
                overlapping.Clear();
                span.SetIsStarted(this.CollectOverlapping(span, spans, overlapping));
                if (span.GetIsStarted())
                {
                    this.ResolveWith(span, overlapping);
                }
            }
        }
    }

    private static int GetMaxColumnCount(List<SpanTracker> spans)
    {
        int count = 0;
        foreach (SpanTracker span in spans)
        {
            if (span.IsOpenStart())
            {
                count = Math.Max(count, span.CountColumns());
            }
        }
        return count;
    }

    private static bool AllClosed(List<SpanTracker> spans)
    {
        foreach (SpanTracker span in spans)
        {
            if (!span.GetIsClosed())
            {
                return false;
            }
        }
        return true;
    }

    private static void ResetLineIndents(ILayoutParent parentLine, List<ILayoutNode> lines)
    {
        if (lines.Count > 1)
        {
            return;
        }
        parentLine.csgn(0.0);
        if (!parentLine.csha())
        {
            return;
        }
        parentLine.csgo(0.0);
    }

    private static void TrimParentLine(SpanTracker span, List<ILayoutNode> lines)
    {
        // The parent span holds just the parent line, covering start through start + length - 1.
        // For example, start 10 and length 20 cover 10 to 29, and a span whose last row is 24 sets
        // trimEnd.
        ILayoutParent parentLine = (ILayoutParent)span.GetEntries()[0];
        int start = parentLine.StartOffset();
        int length = parentLine.EndOffset();
        bool trimStart = span.GetRowStart() > start;
        bool trimEnd = span.GetRowLast() < start + length - 1;
        if (!trimStart && !trimEnd)
        {
            return;
        }
        foreach (ILayoutNode line in lines)
        {
            if ((object)line != (object)parentLine && line.StartOffset() >= start && line.StartOffset() < start + length)
            {
                // With start 10 and length 20, trimming the end at a line starting at 18 leaves
                // length 8. Trimming the start after a line at 10 with EndOffset 5 moves the start
                // to 15 with length 15. The locals change even when length is not positive, so
                // later lines are tested against the narrowed range.
                if (trimStart)
                {
                    int end = line.StartOffset() + line.EndOffset();
                    length = parentLine.StartOffset() + parentLine.EndOffset() - end;
                    start = end;
                }
                else
                {
                    length = line.StartOffset() - start;
                }
                if (length > 0)
                {
                    parentLine.StartOffset(start);
                    parentLine.EndOffset(length);
                    parentLine.csgi();
                }
            }
        }
    }

    private void ResolveWith(SpanTracker span, List<SpanTracker> overlapping)
    {
        foreach (SpanTracker other in overlapping)
        {
            // Resolvable pairs are resolved, stopping as soon as the span closes; any other pair
            // only has its overlap trimmed.
            if (this.resolver.CanResolve(span, other))
            {
                this.resolver.Resolve(span, other);
                if (span.GetIsClosed())
                {
                    break;
                }
            }
            else
            {
                this.resolver.TrimOverlap(span, other);
            }
        }
    }

    private bool CollectOverlapping(SpanTracker span, List<SpanTracker> spans, List<SpanTracker> overlapping)
    {
        foreach (SpanTracker other in spans)
        {
            // The loop stops when it reaches the span itself, so only earlier spans are
            // considered. An open overlapping span for which both resolver.CanResolve and
            // resolver.Overlaps are false makes this return false at once.
            if (span != other)
            {
                if (other.IsOpenStart() && span.Overlaps(other))
                {
                    overlapping.Add(other);
                    if (!this.resolver.CanResolve(span, other) && !this.resolver.Overlaps(span, other))
                    {
                        return false;
                    }
                }
            }
            else
            {
                break;
            }
        }
        return true;
    }

    private static void ApplyDetachedBlocks(ILayoutParent parentLine, List<SpanTracker> spans)
    {
        List<IDocumentPart> list = WrappedLineBuilder.ExtractDetachedBlocks(spans);
        list.Sort((IComparer<IDocumentPart>)new BlockOrderComparer());
        foreach (IDocumentPart part in list)
        {
            parentLine.csgg(((ILayoutParent)part.cohp()[part.cohr()][0]).csgy(), false);
        }
    }

    private static List<IDocumentPart> ExtractDetachedBlocks(List<SpanTracker> spans)
    {
        List<IDocumentPart> list = new List<IDocumentPart>();
        // Walking backwards lets RemoveAt drop a span without shifting the spans not yet visited;
        // the extracted parts are sorted by the caller.
        for (int index = spans.Count - 1; index >= 0; --index)
        {
            IDocumentPart part = spans[index].GetOwner();
            if (part.cohq())
            {
                list.Add(part);
                spans.RemoveAt(index);
            }
        }
        return list;
    }

    private SpanTracker CreateParentSpan(ILayoutParent parentLine)
    {
        List<ILayoutNode> list = new List<ILayoutNode>(1);
        list.Add((ILayoutNode)parentLine);
        // A null owner and index -1 mark the parent span: EmitSpan places its entries directly and
        // RemoveProcessed skips it.
        SpanTracker span = new SpanTracker((IDocumentPart)null, -1, list);
        double width = this.context.dzun(parentLine.csgy());
        this.FitSpanWidth(span, parentLine.csgq() == null ? ParagraphAlignment.Left : parentLine.csgq().ParagraphFormat.Alignment, width);
        return span;
    }

    private void FitSpanWidth(SpanTracker span, ParagraphAlignment alignment, double width)
    {
        // Right alignment scans back from the last column and moves the start to the first column
        // whose diai range exceeds width. Every other alignment scans forward and moves the end
        // instead. For example, with RowStart 0 and RowLast 5, if diai(0, 3) is the first to
        // exceed width, the result is ShiftEnd(2). If no range exceeds width, the span is left
        // unchanged.
        if (alignment == ParagraphAlignment.Right)
        {
            for (int column = span.GetRowLast(); column > span.GetRowStart(); --column)
            {
                if (width < this.GetOptions().diai(column, span.GetRowLast() + 1))
                {
                    span.ShiftStart(column);
                    break;
                }
            }
        }
        else
        {
            for (int column = span.GetRowStart(); column < span.GetRowLast(); ++column)
            {
                if (width < this.GetOptions().diai(span.GetRowStart(), column + 1))
                {
                    span.ShiftEnd(column);
                    break;
                }
            }
        }
    }

    private void RemoveProcessed(Paragraph paragraph, List<SpanTracker> spans)
    {
        // CollectSpans adds spans in ascending block index, so walking backwards hands aypy the
        // indices in descending order. With a null paragraph every block span is passed; otherwise
        // only spans of that paragraph are passed.
        for (int index = spans.Count - 1; index >= 0; --index)
        {
            SpanTracker span = spans[index];
            if (span.GetIndex() >= 0)
            {
                Paragraph spanParagraph = span.GetParagraph();
                if (paragraph == null || paragraph == spanParagraph)
                {
                    this.blocks.aypy(span.GetIndex());
                }
            }
        }
    }

    private List<SpanTracker> CollectSpans(Paragraph paragraph)
    {
        List<SpanTracker> spans = (List<SpanTracker>)null;
        for (int index = 0; index < this.blocks.ayqb(); ++index)
        {
            IDocumentPart part = this.blocks[index];
            List<ILayoutNode> entries;
            // Blocks accepted by snp.dzuo are left to AppendTrailingBlocks. The list is created
            // only on the first match, so no match returns null.
            if (!snp.dzuo(part.cohn()) && part.cohp().TryGetValue(paragraph, out entries))
            {
                spans = spans ?? new List<SpanTracker>();
                spans.Add(new SpanTracker(part, index, entries));
            }
        }
        return spans;
    }

    private static void EmitSpans(List<SpanTracker> spans, int row, int rowCount, bool markParents, List<ILayoutNode> lines)
    {
        foreach (SpanTracker span in spans)
        {
            if (span.IsOpenStart())
            {
                WrappedLineBuilder.EmitSpan(span, row, rowCount, markParents, lines);
            }
        }
    }

    private static void EmitSpan(SpanTracker span, int row, int rowCount, bool markParents, List<ILayoutNode> lines)
    {
        // The span is closed before the empty check, so an empty span is closed as well.
        span.SetIsClosed(true);
        if (span.GetEntries().Count == 0)
        {
            return;
        }
        bool isParentSpan = span.GetOwner() == null;
        // Rows are relative to the first entry's Width(): widths 3, 4 and 6 emitted at row 10 give
        // entryRow 10, 11 and 13. lastIndex ends at the first line added at the greatest row seen.
        int firstRow = span.GetEntries()[0].Width();
        int lastRow = row;
        int lastIndex = lines.Count;
        foreach (ILayoutNode entry in span.GetEntries())
        {
            int entryRow = row + entry.Width() - firstRow;
            if (isParentSpan || entry.Start() < 0)
            {
                entry.ClearStart(entryRow);
                lines.Add(entry);
                if (markParents)
                    entry.Parent().csgo(true);
            }
            else
            {
                LayoutRunBuilder run = new LayoutRunBuilder(entry, entryRow);
                if (!span.GetOwner().cohs())
                    run.SetOverflow(true);
                lines.Add((ILayoutNode)run);
            }
            if (lastRow < entryRow)
            {
                lastIndex = lines.Count - 1;
                lastRow = entryRow;
            }
        }
        // Pads the rows after the span's last row up to the end of the round, each with runs built
        // from the Parent() of every line from lastIndex onward. For example, lines at 10 and 11
        // with rowCount 4 add runs for rows 12 and 13; count is fixed first, so added runs are not
        // copied again.
        WrappedLineBuilder.FillRows(lastRow + 1, row + rowCount - 1, lines, lastIndex);
    }

    private static void FillRows(int firstRow, int lastRow, List<ILayoutNode> lines, int startIndex)
    {
        int count = lines.Count;
        for (int row = firstRow; row <= lastRow; ++row)
        {
            for (int index = startIndex; index <= count - 1; ++index)
            {
                lines.Add((ILayoutNode)new LayoutRunBuilder((ILayoutNode)lines[index].Parent(), row));
            }
        }
    }

    private void AppendTrailingBlocks(int row, List<ILayoutNode> lines)
    {
        foreach (IDocumentPart part in this.blocks)
        {
            if (snp.dzuo(part.cohn()))
            {
                List<ILayoutNode> entries;
                if (part.cohp().TryGetValue(this.paragraph, out entries))
                {
                    // Entries keep their spacing relative to the first entry and start at row:
                    // with row 7 and widths 2 and 3, ClearStart receives 7 and 8. The next block
                    // then starts at the last line's Start() + 1.
                    int firstRow = entries[0].Width();
                    foreach (ILayoutNode entry in entries)
                    {
                        entry.ClearStart(entry.Width() - firstRow + row);
                        lines.Add(entry);
                    }
                    row = lines[lines.Count - 1].Start() + 1;
                }
            }
        }
    }

    private LayoutOptions4 GetOptions()
    {
        return this.context.dzun();
    }

    private sealed class LineOrderComparer : IComparer<ILayoutNode>
    {
        public int Compare(ILayoutNode left, ILayoutNode right)
        {
            if (left.Start() < right.Start())
            {
                return -1;
            }
            if (left.Start() > right.Start())
            {
                return 1;
            }
            return left.StartOffset() - right.StartOffset();
        }
    }

    private sealed class BlockOrderComparer : IComparer<IDocumentPart>
    {
        public int Compare(IDocumentPart left, IDocumentPart right)
        {
            // Parts are ordered by ajyz() of their first coho() entry. Equal positions, and NaN
            // against any value, compare as 0.
            double leftPosition = left.coho()[0].ajyz();
            double rightPosition = right.coho()[0].ajyz();
            if (leftPosition < rightPosition)
            {
                return -1;
            }
            if (leftPosition > rightPosition)
            {
                return 1;
            }
            return 0;
        }
    }
}
