/*
 * Turns positioned text fragments from a page into paragraph records and into coarse text-block
 * rectangles. BuildParagraphs is the main path: BuildLines cuts the fragment sequence into lines
 * wherever the next fragment starts below the current one, and GroupLines clusters those lines by
 * similar vertical gaps. BuildParagraphsFromGroups then splits each cluster at likely paragraph
 * breaks, and CreateParagraph turns each run of lines into a ChangeSet with one TextSegmentItem
 * per segment; bounds, alignment and empty-paragraph removal follow in that order. BuildTextBlocks
 * is a separate path that merges fragment rectangles into rows and rows into blocks. The class
 * holds no fields; state passes through the lists handed between steps and through ref parameters.
 */
using DraneZo;
using DraneZo.Text;
using GalnoRas.Comparison.Pdf.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Contains helper methods for text paragraphs and getting bounding rectangles
/// of sentences of characters.
/// </summary>
internal sealed class DocumentLayoutBuilder
{
    /// <summary>
    /// Keeps only fragments lying inside area, with 6 units of slack on every side, and builds
    /// paragraphs from them; page is passed along unchanged.
    /// </summary>
    internal List<IRecordSet> BuildParagraphsInArea(List<TextFragment> fragments, Rectangle area, IPageMetrics page)
    {
        List<TextFragment> inArea = FilterFragmentsInRect(fragments, area);
        List<IRecordSet> paragraphs = BuildParagraphs(inArea, page);
        return paragraphs;
    }

    internal static List<IRecordSet> BuildParagraphs(List<TextFragment> fragments, IPageMetrics page)
    {
        // Lines follow the order of the input fragments and nothing is sorted, so the fragments
        // must already be in reading order.
        List<TextLine2> lines = BuildLines(fragments);
        if (!GalnoRas.Comparison.License.IsTrialLicense && !GalnoRas.Comparison.License.IsLicenseExpired)
        {
            while (lines.Count > 10)
                lines.RemoveAt(lines.Count - 1);
        }
        // GroupLines removes blank lines from lines in place, so the count tested below is the
        // count after that removal.
        List<IRecordSet> paragraphs = BuildParagraphsFromGroups(GroupLines(lines));
        UpdateParagraphBounds(paragraphs);
        ApplyAlignment(paragraphs);
        RemoveEmptyParagraphs(paragraphs);
        // Every paragraph is marked with IsSelected(true) only when more than one non-blank line
        // remains; a single-line input leaves the paragraphs unmarked.
        if (lines.Count > 1)
        {
            foreach (IRecordSet paragraph in paragraphs)
            {
                ((ChangeSet)paragraph).IsSelected(true);
            }
        }
        return paragraphs;
    }

    /// <summary>
    /// Each fragment becomes a Quad built from its lower-left corner, width and height. Empty input
    /// returns an empty list at once, because the helpers below read element 0 without checking.
    /// </summary>
    internal List<ShapeStyleBase> BuildTextBlocks(List<TextFragment> fragments)
    {
        if (fragments.Count > 0)
        {
            List<ShapeStyleBase> rectangles = new List<ShapeStyleBase>();
            foreach (TextFragment fragment in fragments)
            {
                rectangles.Add(new Quad(fragment.Rectangle.LLX, fragment.Rectangle.LLY, fragment.Rectangle.Width, fragment.Rectangle.Height));
            }
            return GroupIntoBlocks(MergeRowRectangles(rectangles));
        }
        return new List<ShapeStyleBase>();
    }

    /// <summary>
    /// The outer loop runs until every row has been counted in processed. The inner loop resumes at
    /// start and counts rows while they stay close to the current block's reference edges. At the
    /// first row where both edge differences reach 50, the rows from start up to that row become a
    /// block and the references move to that row. For example, rows 0 to 2 within 50 and row 3 off
    /// by 60 on both sides give a block of rows 0 to 2, and the next pass begins at row 3.
    /// </summary>
    private static List<ShapeStyleBase> GroupIntoBlocks(List<ShapeStyleBase> rows)
    {
        int index;
        List<ShapeStyleBase> blocks = new List<ShapeStyleBase>();
        int processed;
        double blockLeft = rows[0].LineColor().X(), blockRight = rows[0].ShadowColor().X(), lastTop = rows[0].LineColor().Y();
        int start = 0;
        for (processed = 0; processed < rows.Count;)
        {
            for (index = start; index < rows.Count; index++)
            {
                // A row ends the block only when both edges differ by 50 or more; a row that
                // differs on one side only stays in the block.
                if (System.Math.Abs(blockLeft - rows[index].Radius()) >= 50 && System.Math.Abs(blockRight - rows[index].ShadowColor().X()) >= 50)
                {
                    AddBlock(rows, ref start, index, blocks, ref blockLeft, ref blockRight, ref lastTop);
                    break;
                }
                else
                {
                    processed++;
                    lastTop = rows[index].LineColor().Y();
                }
            }
        }
        // Whatever rows remain after the last break, from start to the end, form the final block.
        AddBlock(rows, ref start, rows.Count, blocks, ref blockLeft, ref blockRight, ref lastTop);
        RemoveSmallBlocks(blocks);
        return blocks;
    }

    /// <summary>
    /// The block spans rows[start] up to but not including rows[end]. It takes the smallest
    /// Radius() and Spacing() and the largest TextColor().X() and LineColor().Y() over those rows.
    /// It then moves start to end and, when a row exists there, reloads the reference values from
    /// it for the next comparison.
    /// </summary>
    private static void AddBlock(IList<ShapeStyleBase> rows, ref int start, int end, ICollection<ShapeStyleBase> blocks, ref double blockLeft, ref double blockRight, ref double lastTop)
    {
        int index;
        double left = rows[start].Radius(), bottom = rows[start].Spacing(), right = rows[start].Radius(), top = rows[start].Spacing();
        for (index = start; index < end; index++)
        {
            if (rows[index].Radius() < left)
                left = rows[index].Radius();
            if (rows[index].TextColor().X() > right)
                right = rows[index].TextColor().X();
            if (rows[index].Spacing() < bottom)
                bottom = rows[index].Spacing();
            if (rows[index].LineColor().Y() > top)
                top = rows[index].LineColor().Y();
        }
        // The bottom edge is lowered by 15 and the height grows by 15 to match. For example,
        // bottom 100 and top 140 give a Quad at 85 with height 55.
        blocks.Add(new Quad(left, bottom - 15, right - left, top - bottom + 15));
        start = end;
        if (end < rows.Count)
        {
            blockLeft = rows[end].LineColor().X();
            blockRight = rows[end].ShadowColor().X();
            lastTop = rows[end].LineColor().Y();
        }
    }

    /// <summary>
    /// Drops blocks whose Opacity() is at most 30 or whose Thickness() is at most 15. index
    /// advances only when a block is kept, because RemoveAt shifts the next block into the current
    /// slot.
    /// </summary>
    internal static void RemoveSmallBlocks(List<ShapeStyleBase> blocks)
    {
        int index = 0;
        while (index < blocks.Count)
        {
            if (blocks[index].Opacity() <= 30 || blocks[index].Thickness() <= 15)
                blocks.RemoveAt(index);
            else
                index++;
        }
    }

    /// <summary>
    /// Merges consecutive rectangles into rows. A rectangle joins the current row when its
    /// Spacing() is within 5 of the row's first Spacing(); the comparison is never made against the
    /// previous rectangle. Widths are summed from Opacity(). For example, Spacing 100, 101 and 120
    /// with Opacity 40, 30 and 50 give a row of width 70 at 100 and then a row of width 50 at 120.
    /// A rectangle that returns to an earlier row's level starts a new row.
    /// </summary>
    private static List<ShapeStyleBase> MergeRowRectangles(IList<ShapeStyleBase> rectangles)
    {
        int index;
        double width, rowBottom;
        List<ShapeStyleBase> rows = new List<ShapeStyleBase>();
        rowBottom = rectangles[0].Spacing();
        double rowLeft = rectangles[0].Radius();
        width = 0;
        for (index = 0; index < rectangles.Count; index++)
        {
            if (System.Math.Abs(rectangles[index].Spacing() - rowBottom) <= 5)
                width += rectangles[index].Opacity();
            else
            {
                // The row's height comes from the rectangle just before the one that broke the
                // row, which is the last member of the row being closed.
                rows.Add(new Quad(rowLeft, rowBottom, width > 0 ? width : rectangles[index].Opacity(), rectangles[index - 1].Thickness()));
                width = rectangles[index].Opacity();
                rowLeft = rectangles[index].Radius();
                rowBottom = rectangles[index].Spacing();
            }
        }
        // The open row is always emitted, so a non-empty input yields at least one row.
        rows.Add(new Quad(rowLeft, rowBottom, width > 0 ? width : rectangles[rectangles.Count - 1].Opacity(), rectangles[rectangles.Count - 1].Thickness()));
        return rows;
    }

    /// <summary>
    /// Builds paragraphs group by group. A one-line group becomes one paragraph. For larger groups,
    /// every line except the last is added to pending and tested for a break. A break turns pending
    /// into a paragraph; otherwise the gap to the next line is remembered as the line spacing.
    /// pending and lineSpacing live outside the group loop, and pending is cleared when each
    /// multi-line group closes.
    /// </summary>
    private static List<IRecordSet> BuildParagraphsFromGroups(IEnumerable<List<TextLine2>> groups)
    {
        List<TextLine2> group = default;
        Rectangle groupBounds = default;
        List<IRecordSet> groupParagraphs = default;
        List<double> leftEdges = default, rightEdges = default;
        TextLine2 line;
        List<TextLine2> pending = new List<TextLine2>();
        List<IRecordSet> result = new List<IRecordSet>();
        double lineSpacing = 0;
        foreach (List<TextLine2> current in groups)
        {
            groupParagraphs = new List<IRecordSet>();
            group = current;
            groupBounds = GetLinesBounds(group);
            if (group.Count > 0)
            {
                if (group.Count == 1)
                    groupParagraphs.Add(CreateParagraph(group));
                else
                {
                    leftEdges = new List<double>();
                    rightEdges = new List<double>();
                    CollectLineEdges(group, leftEdges, rightEdges);
                    for (int i = 0; i < group.Count - 1; i++)
                    {
                        // A line made of a single " " fragment is skipped completely: it is never
                        // added to pending and never tested. Only the last line of the group
                        // escapes this check.
                        if (group[i].Fragments().Count != 1 || group[i].Fragments()[0].Text != " ")
                        {
                            double wordWidth;
                            bool leftAligned, rightAligned;
                            line = group[i];
                            TextLine2 nextLine = group[i + 1];
                            TextLine2 previous;
                            pending.Add(line);
                            // The alignment flags are computed from the edges of the whole group,
                            // so they are the same for every line of that group.
                            leftAligned = IsLeftAligned(leftEdges);
                            rightAligned = IsRightAligned(rightEdges);
                            bool breakHere = false;
                            // For left-aligned or unaligned text, a break is taken when the first
                            // word of the next line would have fitted after this line inside the
                            // group's right edge. A break is also taken when this line plus that
                            // word still ends short of the next line's right edge. For example,
                            // URX 300, a word 40 wide, next URX 320 and group URX 400 give 340 >
                            // 320 and 340 < 400, so the paragraph breaks. Right-aligned text runs
                            // the same test on left edges.
                            if (leftAligned || rightAligned)
                            {
                                if (leftAligned)
                                {
                                    wordWidth = MeasureFirstWord(nextLine.Fragments());
                                    if (line.Bounds().URX + wordWidth > nextLine.Bounds().URX)
                                    {
                                        if (line.Bounds().URX + wordWidth < groupBounds.URX)
                                            breakHere = true;
                                    }
                                    else
                                        breakHere = true;
                                }
                                else
                                {
                                    double firstWordWidth;
                                    firstWordWidth = MeasureFirstWord(nextLine.Fragments());
                                    if (line.Bounds().LLX - firstWordWidth < nextLine.Bounds().LLX)
                                    {
                                        // The 2-unit slack lets a word that ends just past the
                                        // group's left edge still count as fitting.
                                        if (line.Bounds().LLX - firstWordWidth + 2 < groupBounds.LLX)
                                            breakHere = true;
                                    }
                                    else
                                        breakHere = true;
                                }
                            }
                            else
                            {
                                wordWidth = MeasureFirstWord(nextLine.Fragments());
                                if (line.Bounds().URX + wordWidth > nextLine.Bounds().URX)
                                {
                                    if (line.Bounds().URX + wordWidth + 2 < groupBounds.URX)
                                        breakHere = true;
                                }
                                else
                                    breakHere = true;
                            }
                            // Because the group has more than one line, the else branch is reached
                            // only for the first line. There the line's own last fragment is
                            // checked instead of the previous line's.
                            if (group.Count != 1 && i != 0)
                            {
                                previous = group[i - 1];
                                if (previous.Fragments()[previous.Fragments().Count - 1].Text == " ")
                                    breakHere = true;
                            }
                            else if (line.Fragments()[line.Fragments().Count - 1].Text == " ")
                                breakHere = true;
                            // A break is forced when the drop between the two tops, less 5,
                            // exceeds their average height. For example, tops 700 and 680 with
                            // heights of 12 give 15 > 12.
                            if (line.Bounds().URY - nextLine.Bounds().URY - 5 > (line.Bounds().Height + nextLine.Bounds().Height) / 2)
                                breakHere = true;
                            if (breakHere)
                            {
                                IRecordSet paragraph = CreateParagraph(pending);
                                // Overlapping lines give a negative gap, which is replaced by 2.
                                // After a break the spacing resets to 0, so a paragraph closed
                                // after a single line gets 0.
                                if (lineSpacing < 0)
                                    lineSpacing = 2;
                                ((IParagraphFormat2)paragraph.GetFormatting()).LineSpacing = lineSpacing;
                                lineSpacing = 0;
                                // The score is set to the group's right edge here and is replaced
                                // by the paragraph's own right edge in UpdateParagraphBounds.
                                paragraph.SetScore(groupBounds.URX);
                                groupParagraphs.Add(paragraph);
                                pending.Clear();
                            }
                            else
                                lineSpacing = line.Bounds().LLY - nextLine.Bounds().URY;
                        }
                    }
                    // The last line is always appended, even one made of a single space, so the
                    // final paragraph is never empty of lines.
                    pending.Add(group[group.Count - 1]);
                    if (pending.Count > 0)
                    {
                        IRecordSet lastParagraph = CreateParagraph(pending);
                        // With two or more pending lines, the spacing is measured again from the
                        // first two lines; with one line, the value left over from the loop is
                        // used.
                        if (pending.Count > 1)
                            lineSpacing = pending[0].Bounds().LLY - pending[1].Bounds().URY;
                        if (lineSpacing < 0)
                            lineSpacing = 2;
                        ((IParagraphFormat2)lastParagraph.GetFormatting()).LineSpacing = lineSpacing;
                        lastParagraph.SetScore(groupBounds.URX);
                        groupParagraphs.Add(lastParagraph);
                        pending.Clear();
                    }
                }
            }
            result.AddRange(groupParagraphs);
        }
        return result;
    }

    /// <summary>
    /// Uses the second edge as the reference, or the only edge when there is one. Each edge within
    /// 2 of the reference matches. A single mismatching edge is tolerated if it lies no more than
    /// 100 to the right of the reference, or anywhere to its left. For example, edges 120, 100, 101
    /// and 100 count as aligned. An empty list counts as aligned.
    /// </summary>
    private static bool IsLeftAligned(IList<double> edges)
    {
        double reference;
        bool aligned = true;
        if (edges.Count != 0)
        {
            bool firstMismatch = true;
            reference = edges.Count > 1 ? edges[1] : edges[0];
            foreach (double edge in edges)
            {
                if (reference < edge - 2 || reference > edge + 2)
                {
                    if (!firstMismatch || edge - 100 > reference)
                    {
                        aligned = false;
                        break;
                    }
                    else
                        firstMismatch = false;
                }
            }
        }
        return aligned;
    }

    /// <summary>
    /// Uses the first edge as the reference and allows only the last edge to differ by more than 2.
    /// For example, 500, 499, 501 and 420 count as aligned. An empty list counts as aligned.
    /// </summary>
    private static bool IsRightAligned(IList<double> edges)
    {
        bool aligned = true;
        if (edges.Count != 0)
        {
            double reference = edges[0];
            int position = 0;
            foreach (double edge in edges)
            {
                if (reference < edge - 2 || reference > edge + 2)
                {
                    if (position != edges.Count - 1)
                    {
                        aligned = false;
                        break;
                    }
                }
                position++;
            }
        }
        return aligned;
    }

    /// <summary>
    /// Appends each line's left and right edge in line order, so index i in both collections refers
    /// to line i. The one-line branch produces the same result as the loop.
    /// </summary>
    private static void CollectLineEdges(IList<TextLine2> lines, ICollection<double> leftEdges, ICollection<double> rightEdges)
    {
        if (lines.Count == 1)
        {
            leftEdges.Add(lines[0].Bounds().LLX);
            rightEdges.Add(lines[0].Bounds().URX);
        }
        else
        {
            for (int i = 0; i < lines.Count; i++)
            {
                leftEdges.Add(lines[i].Bounds().LLX);
                rightEdges.Add(lines[i].Bounds().URX);
            }
        }
    }

    /// <summary>
    /// Removes blank lines from the caller's list, then splits the lines into runs with similar
    /// spacing. Zero lines give no groups, and one line gives that same list as the only group.
    /// </summary>
    private static List<List<TextLine2>> GroupLines(List<TextLine2> lines)
    {
        RemoveBlankLines(lines);
        List<List<TextLine2>> groups = new List<List<TextLine2>>();
        List<double> gaps = new List<double>();
        if (HandleTrivialLines(lines, groups))
            return groups;
        int lineIndex, gapIndex;
        for (lineIndex = 0; lineIndex < lines.Count; lineIndex++)
            AddLineGap(lineIndex, lines, gaps);
        // One gap exists per adjacent pair of lines. The trailing 0 makes gaps as long as lines,
        // so gapIndex also indexes the line it belongs to.
        gaps.Add(0);
        List<TextLine2> currentGroup = new List<TextLine2>();
        bool merging = false;
        for (gapIndex = 0; gapIndex < gaps.Count; gapIndex++)
        {
            // ProcessGap may advance gapIndex itself when it takes two lines at once. It returns
            // true once the last line has been placed.
            if (ProcessGap(ref gapIndex, ref merging, groups, ref currentGroup, lines, gaps))
                break;
        }
        AddRemainingGroup(currentGroup, groups);
        return MergeSingleLineGroups(groups);
    }

    /// <summary>
    /// At the last index, the final line joins the current group and processing stops. Otherwise
    /// the line joins the current group while the next gap is less than 0.3 larger or less than 1
    /// smaller than this one. For example, gap 4.0 with next gap 3.5 continues the group, while
    /// next gap 4.5 closes it through CloseGroup.
    /// </summary>
    private static bool ProcessGap(ref int index, ref bool merging, List<List<TextLine2>> groups, ref List<TextLine2> currentGroup, List<TextLine2> lines, List<double> gaps)
    {
        if (index == gaps.Count - 1)
        {
            currentGroup.Add(lines[index]);
            return true;
        }
        else
        {
            double gap = gaps[index];
            double nextGap = gaps[index + 1];
            // The second half of the condition also covers the first, so the test means the next
            // gap lies strictly between gap - 1 and gap + 0.3.
            if (gap + 0.3 > nextGap && gap - 0.3 < nextGap || gap + 0.3 > nextGap && gap - 1 < nextGap)
            {
                currentGroup.Add(lines[index]);
                merging = true;
            }
            else
            {
                if (CloseGroup(currentGroup, groups, gaps, lines, ref index, ref merging))
                    return true;
                currentGroup = new List<TextLine2>();
            }
        }
        return false;
    }

    /// <summary>
    /// The gap is the absolute distance from a line's bottom to the next line's top, so the order
    /// of lines does not change its sign. The last line adds no gap.
    /// </summary>
    private static void AddLineGap(int index, IList<TextLine2> lines, ICollection<double> gaps)
    {
        if (index + 1 < lines.Count)
            gaps.Add(System.Math.Abs(lines[index].Bounds().LLY - lines[index + 1].Bounds().URY));
    }

    /// <summary>
    /// If the run was merging, the current and the next line both close the group, and index moves
    /// past the next line so that line is not used again. Otherwise only the current line closes
    /// it, which makes a one-line group when the run had not started merging. The group reference
    /// stays with the caller, so AddRemainingGroup can still add it after an early stop.
    /// </summary>
    private static bool CloseGroup(List<TextLine2> currentGroup, ICollection<List<TextLine2>> groups, ICollection gaps, IList<TextLine2> lines, ref int index, ref bool merging)
    {
        if (merging)
        {
            merging = false;
            currentGroup.Add(lines[index]);
            currentGroup.Add(lines[index + 1]);
            if (index == gaps.Count - 1)
                return true;
            else
                index = index + 1;
        }
        else
            currentGroup.Add(lines[index]);
        groups.Add(currentGroup);
        return false;
    }

    private static bool HandleTrivialLines(List<TextLine2> lines, ICollection<List<TextLine2>> groups)
    {
        if (lines.Count == 0)
            return true;
        if (lines.Count == 1)
        {
            groups.Add(lines);
            return true;
        }
        return false;
    }

    private static void AddRemainingGroup(List<TextLine2> currentGroup, ICollection<List<TextLine2>> groups)
    {
        if (currentGroup.Count > 0)
        {
            groups.Add(currentGroup);
        }
    }

    /// <summary>
    /// Joins each run of consecutive one-line groups into one group and keeps multi-line groups as
    /// they are, in order. For example, [A], [B], [C, D], [E] becomes [A, B], [C, D], [E].
    /// </summary>
    private static List<List<TextLine2>> MergeSingleLineGroups(IList<List<TextLine2>> groups)
    {
        List<TextLine2> singles = new List<TextLine2>();
        List<List<TextLine2>> merged = new List<List<TextLine2>>();
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i].Count == 1)
                singles.Add(groups[i][0]);
            else
            {
                if (singles.Count > 0)
                {
                    merged.Add(singles);
                    singles = new List<TextLine2>();
                }
                merged.Add(groups[i]);
            }
        }
        if (singles.Count > 0)
            merged.Add(singles);
        return merged;
    }

    /// <summary>
    /// Removes paragraphs whose text is whitespace only; i is stepped back so the item moved into
    /// the freed slot is checked too.
    /// </summary>
    private static void RemoveEmptyParagraphs(IList<IRecordSet> paragraphs)
    {
        for (int i = 0; i < paragraphs.Count; i++)
        {
            if (paragraphs[i].GetText().Trim().Equals(""))
            {
                paragraphs.Remove(paragraphs[i]);
                i--;
            }
        }
    }

    /// <summary>
    /// A line break is taken when the next fragment's top is at or below the current fragment's
    /// bottom plus 2.
    /// </summary>
    private static bool IsLineBreak(TextFragment current, TextFragment next)
    {
        return next.Rectangle.URY <= current.Rectangle.LLY + 2;
    }

    /// <summary>
    /// Copies the first row's run alignment onto the paragraph. It runs after UpdateParagraphBounds
    /// in BuildParagraphs and reads Rows()[0] without a count check.
    /// </summary>
    private static void ApplyAlignment(IEnumerable<IRecordSet> paragraphs)
    {
        foreach (IRecordSet paragraph in paragraphs)
        {
            ((IParagraphFormat2)paragraph.GetFormatting()).HorizontalAlignment = ((ITextRunFormat)paragraph.Rows()[0].GetFormatting()).Alignment;
        }
    }

    /// <summary>
    /// Paragraphs without rows are skipped. LeftIndent is set to the first row's left before the
    /// loop, replacing the value set by CreateParagraph. The layout then receives the smallest left
    /// and largest top over all rows, and the score receives the largest right edge.
    /// </summary>
    private static void UpdateParagraphBounds(IEnumerable<IRecordSet> paragraphs)
    {
        double left = default, right = default;
        foreach (IRecordSet paragraph in paragraphs)
        {
            if (paragraph.Rows().Count <= 0)
                continue;
            double firstLeft = paragraph.Rows()[0].GetLeft(), firstRight = paragraph.Rows()[0].GetLayout().TextColor().X(), top = paragraph.Rows()[0].GetLayout().ShadowColor().Y();
            left = firstLeft;
            right = firstRight;
            (paragraph.GetFormatting() as IParagraphFormat2).LeftIndent = left;
            foreach (StyleChangeBase row in paragraph.Rows())
            {
                if (row.GetLeft() < left)
                    left = row.GetLeft();
                if (row.GetLayout().ShadowColor().Y() > top)
                    top = row.GetLayout().ShadowColor().Y();
                if (row.GetLayout().TextColor().X() > right)
                    right = row.GetLayout().TextColor().X();
            }
            paragraph.GetLayout().LineColor().X(left);
            paragraph.GetLayout().LineColor().Y(top);
            paragraph.SetWeight(left);
            // The baseline is the top minus the first row's font size; for example, top 720 with
            // size 12 gives 708.
            paragraph.SetBaseline(top - ((ITextRunFormat)paragraph.Rows()[0].GetFormatting()).FontSize);
            paragraph.SetScore((float)right);
            (paragraph.GetFormatting() as IParagraphFormat2).XForm = new Bounds(paragraph.GetLayout().Thickness(), paragraph.GetLayout().Opacity(), paragraph.GetLayout().Radius(), paragraph.GetLayout().Spacing());
        }
    }

    /// <summary>
    /// A line counts as blank when every fragment trims to an empty string, which includes a line
    /// with no fragments. i is stepped back after each removal.
    /// </summary>
    private static void RemoveBlankLines(IList<TextLine2> lines)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            bool blank = true;
            foreach (TextFragment fragment in lines[i].Fragments())
            {
                if (fragment.Text.Trim() != "")
                {
                    blank = false;
                    break;
                }
            }
            if (blank)
            {
                lines.Remove(lines[i]);
                i--;
            }
        }
    }

    /// <summary>
    /// Copies the collection's fragments in order and skips null entries.
    /// </summary>
    internal static List<TextFragment> CollectNonNullFragments(TextFragmentCollection collection)
    {
        List<TextFragment> fragments = new List<TextFragment>();
        foreach (TextFragment fragment in collection)
        {
            if (fragment != null)
                fragments.Add(fragment);
        }
        return fragments;
    }

    /// <summary>
    /// Sums character widths across fragments until the first space, period, comma, exclamation
    /// mark or question mark. Each fragment's segment enumerator is disposed in the finally block,
    /// including when the method returns from inside the loop.
    /// </summary>
    private static double MeasureFirstWord(IEnumerable<TextFragment> fragments)
    {
        int charIndex;
        double width = 0;
        IEnumerator<TextSegment> segments = default;
        foreach (TextFragment fragment in fragments)
        {
            segments = fragment.Segments.GetEnumerator();
            try
            {
                while (segments.MoveNext())
                {
                    TextSegment segment = segments.Current;
                    // Segments and characters are indexed from 1, as these DraneZo collections
                    // are, while Substring uses charIndex - 1. The width includes the delimiter
                    // and per-character spacing. Without any delimiter, the width of all fragments
                    // is returned.
                    for (charIndex = 1; charIndex <= segment.Characters.Count; charIndex++)
                    {
                        string character = segment.Text.Substring(charIndex - 1, 1);
                        CharInfo info = segment.Characters[charIndex];
                        width += info.Rectangle.Width + segment.TextState.CharacterSpacing;
                        if (new List<string>() { " ", ".", ",", "!", "?" }.Contains(character))
                            return width;
                    }
                }
            }
            finally
            {
                if (segments != null)
                    segments.Dispose();
            }
        }
        return width;
    }

    /// <summary>
    /// Walks adjacent fragment pairs and closes a line whenever IsLineBreak holds. The first closed
    /// line gets SetGapLocked(true), and each later line measures its gap against the line before
    /// it. A line is marked at its end when any of its fragments has a web hyperlink with a null
    /// Url.
    /// </summary>
    private static List<TextLine2> BuildLines(IList<TextFragment> fragments)
    {
        List<TextLine2> lines = new List<TextLine2>();
        List<TextFragment> pending = new List<TextFragment>();
        TextLine2 lastLine;
        for (int i = 0; i < fragments.Count - 1; i++)
        {
            TextFragment current = fragments[i], next = fragments[i + 1];
            pending.Add(current);
            if (IsLineBreak(current, next))
            {
                TextLine2 line = new TextLine2();
                line.Fragments().AddRange(pending);
                line.UpdateBounds();
                if (lines.Count == 0)
                    line.SetGapLocked(true);
                else
                    line.UpdateGap(lines[lines.Count - 1]);
                line.SetMarkedEnd(HasEmptyHyperlink(pending));
                lines.Add(line);
                pending = new List<TextFragment>();
            }
            // The last fragment never becomes current in the loop, so it is added here and ends up
            // in the final line.
            if (i == fragments.Count - 2)
                pending.Add(next);
        }
        // This is reached only for a single fragment, because the loop does not run then. Zero
        // fragments produce no lines.
        if (pending.Count == 0 && fragments.Count > 0)
        {
            foreach (TextFragment fragment in fragments)
                pending.Add(fragment);
        }
        if (pending.Count > 0)
        {
            // The final line is marked as a start line and gets no gap lock, even when it is the
            // only line.
            TextLine2 created = new TextLine2();
            created.SetMarkedStart(true);
            lastLine = created;
            lastLine.Fragments().AddRange(pending);
            lastLine.UpdateBounds();
            if (lines.Count > 0)
                lastLine.UpdateGap(lines[lines.Count - 1]);
            lines.Add(lastLine);
        }
        return lines;
    }

    /// <summary>
    /// A fragment is kept only when all four edges lie inside area expanded by 6. For example, with
    /// area LLX 100, a fragment at 94 is kept and one at 93.9 is dropped.
    /// </summary>
    internal static List<TextFragment> FilterFragmentsInRect(List<TextFragment> fragments, Rectangle area)
    {
        List<TextFragment> inside = new List<TextFragment>();
        foreach (TextFragment fragment in fragments)
        {
            if (!(area.LLX - 6 <= fragment.Rectangle.LLX))
                continue;
            if (area.LLY - 6 <= fragment.Rectangle.LLY && area.URX + 6 >= fragment.Rectangle.URX && area.URY + 6 >= fragment.Rectangle.URY)
                inside.Add(fragment);
        }
        return inside;
    }

    /// <summary>
    /// Returns the union of all line bounds, grown edge by edge from the first line's cloned
    /// bounds; an empty list gives Rectangle.Empty.
    /// </summary>
    private static Rectangle GetLinesBounds(IList<TextLine2> lines)
    {
        if (lines.Count > 0)
        {
            Rectangle bounds = (Rectangle)lines[0].Bounds().Clone();
            foreach (TextLine2 line in lines)
            {
                if (line.Bounds().LLX < bounds.LLX)
                    bounds.LLX = line.Bounds().LLX;
                if (line.Bounds().URX > bounds.URX)
                    bounds.URX = line.Bounds().URX;
                if (line.Bounds().URY > bounds.URY)
                    bounds.URY = line.Bounds().URY;
                if (line.Bounds().LLY < bounds.LLY)
                    bounds.LLY = line.Bounds().LLY;
            }
            return bounds;
        }
        return Rectangle.Empty;
    }

    /// <summary>
    /// Builds a ChangeSet from the lines. left tracks the smallest fragment LLX, and the weight
    /// tracks the URX of that leftmost fragment. top tracks the largest URY. Every segment becomes
    /// a TextSegmentItem carrying its page number and formatting. Lines and fragments are read at
    /// index 0 without checks, so every line must hold a fragment.
    /// </summary>
    private static IRecordSet CreateParagraph(IList<TextLine2> lines)
    {
        TextLine2 line = default;
        int fragmentIndex = default;
        IRecordSet paragraph = new ChangeSet();
        int segmentIndex;
        double left, firstLineLeft, top = lines.Count != 0 ? lines[0].Fragments()[0].Rectangle.URY : 0;
        left = lines.Count != 0 ? lines[0].Fragments()[0].Rectangle.LLX : 0;
        firstLineLeft = lines.Count != 0 ? left : 0;
        paragraph.SetWeight(lines.Count != 0 ? lines[0].Fragments()[0].Rectangle.URX : 0);
        paragraph.GetLayout().LineColor().X(lines.Count != 0 ? lines[0].Fragments()[0].Rectangle.URX : 0);
        foreach (TextLine2 current in lines)
        {
            line = current;
            for (fragmentIndex = 0; fragmentIndex < line.Fragments().Count; fragmentIndex++)
            {
                if (line.Fragments()[fragmentIndex].Rectangle.LLX < left)
                {
                    paragraph.SetWeight((float)line.Fragments()[fragmentIndex].Rectangle.URX);
                    left = (float)line.Fragments()[fragmentIndex].Rectangle.LLX;
                }
                if (line.Fragments()[fragmentIndex].Rectangle.URY > top)
                    top = (float)line.Fragments()[fragmentIndex].Rectangle.URY;
                for (segmentIndex = 1; segmentIndex <= line.Fragments()[fragmentIndex].Segments.Count; segmentIndex++)
                {
                    // Only the last segment of a line's last fragment gets a trailing space, and
                    // only when NeedsTrailingSpace agrees. Segments are indexed from 1.
                    if (BoolArrays.AllTrue(new bool[] { fragmentIndex == line.Fragments().Count - 1, segmentIndex == line.Fragments()[fragmentIndex].Segments.Count, NeedsTrailingSpace(line.Fragments()[fragmentIndex].Segments[segmentIndex]) }))
                    {
                        try
                        {
                            line.Fragments()[fragmentIndex].Segments[segmentIndex].Text = line.Fragments()[fragmentIndex].Segments[segmentIndex].Text + " ";
                        }
                        catch (Exception ex)
                        {
                            // If setting the text fails, a warning is logged and the segment is
                            // used with its text unchanged.
                            LoggerHub.LogWarning("Exception occurred while setting text in paragraph helper" + ex.Message);
                        }
                    }
                    StyleChangeBase item = new TextSegmentItem(line.Fragments()[fragmentIndex].Segments[segmentIndex]);
                    item.SetDepth(line.Fragments()[fragmentIndex].Page.Number);
                    ApplySegmentFormatting((ChangeElement)item, line.Fragments()[fragmentIndex].Segments[segmentIndex]);
                    paragraph.Rows().Add(item);
                }
                ((ChangeElement)paragraph).SetDepth(line.Fragments()[fragmentIndex].Page.Number);
            }
            // firstLineLeft moves right to a line's start only when that start is less than 50 to
            // its right. For example, lines starting at 90 and then 72 give left 72, firstLineLeft
            // 90 and an indent of 18.
            if (line.Fragments()[0].Rectangle.LLX > firstLineLeft)
            {
                if (line.Fragments()[0].Rectangle.LLX - firstLineLeft < 50)
                    firstLineLeft = line.Fragments()[0].Rectangle.LLX;
            }
            // A single line marked at its end is enough to mark the whole paragraph expanded.
            if (line.IsMarkedEnd())
                (paragraph as ChangeSet).IsExpanded(true);
        }
        paragraph.SetBaseline(top);
        UpdateParagraphLayout(paragraph);
        double firstLineIndent = firstLineLeft - left;
        (paragraph.GetFormatting() as IParagraphFormat2).FirstLineIndent = firstLineIndent;
        (paragraph.GetFormatting() as IParagraphFormat2).LeftIndent = left;
        paragraph.SetRoot(Alignment3.Left);
        return paragraph;
    }

    /// <summary>
    /// Wraps the segment's text state as the element's formatting. A hyperlink also sets
    /// IsHyperlink and Underline; the URL is filled only for a WebHyperlink and is null for other
    /// link types.
    /// </summary>
    private static void ApplySegmentFormatting(ChangeElement element, TextSegment segment)
    {
        element.SetFormatting(new ComparisonTextState(segment.TextState));
        if (segment.Hyperlink != null)
        {
            ((ITextRunFormat)element.GetFormatting()).IsHyperlink = true;
            ((ITextRunFormat)element.GetFormatting()).HyperlinkUrl = (segment.Hyperlink as WebHyperlink)?.Url;
            ((ITextRunFormat)element.GetFormatting()).Underline = true;
        }
    }

    /// <summary>
    /// Returns true when the text is non-empty and does not end with a period, space, hyphen, comma
    /// or em dash; empty text returns false.
    /// </summary>
    private static bool NeedsTrailingSpace(TextSegment segment)
    {
        List<char> endings = new List<char>() { '.', ' ', '-', ',', '—' };
        char[] characters = segment.Text.ToCharArray();
        if (characters.Length != 0 && !endings.Contains(characters[characters.Length - 1]))
            return true;
        return false;
    }

    /// <summary>
    /// Sets the paragraph layout to a Quad spanning its rows: the smallest Radius() and Spacing(),
    /// and the largest TextColor().X() and LineColor().Y(), with no padding. A paragraph with no
    /// rows keeps its layout.
    /// </summary>
    private static void UpdateParagraphLayout(IRecordSet paragraph)
    {
        if (paragraph.Rows().Count > 0)
        {
            double left = paragraph.Rows()[0].GetLayout().Radius(), bottom = paragraph.Rows()[0].GetLayout().Spacing(), right = paragraph.Rows()[0].GetLayout().Radius(), top = paragraph.Rows()[0].GetLayout().Spacing();
            foreach (StyleChangeBase row in paragraph.Rows())
            {
                if (row.GetLayout().Radius() < left)
                    left = row.GetLayout().Radius();
                if (row.GetLayout().TextColor().X() > right)
                    right = row.GetLayout().TextColor().X();
                if (row.GetLayout().Spacing() < bottom)
                    bottom = row.GetLayout().Spacing();
                if (row.GetLayout().LineColor().Y() > top)
                    top = row.GetLayout().LineColor().Y();
            }
            ((ChangeElement)paragraph).SetLayout(new Quad(left, bottom, right - left, top - bottom));
        }
    }

    /// <summary>
    /// Looks only at web hyperlinks; other hyperlink types and fragments without a link are
    /// ignored.
    /// </summary>
    private static bool HasEmptyHyperlink(List<TextFragment> fragments)
    {
        foreach (TextFragment fragment in fragments)
        {
            if (fragment.Hyperlink == null)
                continue;
            WebHyperlink link = fragment.Hyperlink as WebHyperlink;
            if (link != null && link.Url == null)
                return true;
        }
        return false;
    }
}
