/*
 * Lays out a list of measured text runs as wrapped lines and positions each run. Runs are first
 * cut into segments at hidden blank runs and at changes of frame index, looked up through the
 * frame map at startIndex plus the run's position. The segments are then packed greedily into
 * lines no wider than the target width, and a segment wider than that on its own is split by
 * TextLine. Align moves the runs themselves with SetLocation, while MeasureBounds only reads them.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Size = SelneNo.Size;

[LabelAttribute]
internal sealed class TextLineLayout
{
    private List<TextRunMetrics> runs;
    private FrameMap frameMap;
    private int startIndex;

    public TextLineLayout(List<TextRunMetrics> runs, FrameMap frameMap, int startIndex = 0)
    {
        this.runs = runs;
        this.frameMap = frameMap;
        this.startIndex = startIndex;
    }

    /// <summary>
    /// Returns without moving any run when the width is zero or negative. Each line's top is the
    /// running sum of earlier line heights times lineSpacing, so for heights 10 and 12 with spacing
    /// 1.5 the tops are 0 and 15.
    /// </summary>
    public void Align(Size size, StringAlignment alignment, double lineSpacing)
    {
        if (size.Width <= 0)
        {
            return;
        }

        List<List<TextRunMetrics>> lines = SplitIntoLines(size, 0);
        int top = 0;
        double position = 0;
        foreach (List<TextRunMetrics> line in lines)
        {
            // Line pitch uses GetSize().Height, while vertical placement inside the line uses
            // GetHeight and the bounds.
            int height = GetMaxHeight(line);
            int offset = 0;
            switch (alignment)
            {
                case StringAlignment.Near:
                    AlignNear(size, line, offset, top);
                    break;
                case StringAlignment.Center:
                    AlignCenter(size, line, offset, top);
                    break;
                case StringAlignment.Far:
                    AlignFar(size, line, offset, top);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522750559), alignment, StringTable.GetString(1522750528));
            }

            position += height * lineSpacing;
            // The running double is rounded, not the separate heights, so rounding errors do not
            // add up; Convert.ToInt32 rounds halves to even, so 22.5 becomes 22.
            top = Convert.ToInt32(position);
        }
    }

    /// <summary>
    /// With no positive width, every run comes back in one unwrapped line, a new list holding the
    /// same run objects. startWidth is the width already taken on the first line.
    /// </summary>
    public List<List<TextRunMetrics>> SplitIntoLines(Size size, int startWidth)
    {
        if (size.Width <= 0)
            return new List<List<TextRunMetrics>> { new List<TextRunMetrics>(runs) };

        List<TextLine> words = BuildLines(runs);
        return WrapLines(words, size, startWidth);
    }

    public int GetTotalWidth(List<TextRunMetrics> line)
    {
        int width = 0;
        foreach (TextRunMetrics run in line)
        {
            width += run.GetBounds().Width;
        }

        return width;
    }

    public int GetTotalHeight(List<TextRunMetrics> line)
    {
        double height = 0.0d;

        double maxHeight = GetMaxRunHeight(line);
        foreach (TextRunMetrics run in line)
        {
            height = Math.Max(height, run.GetBounds().Top + run.GetBounds().Height + GetBaselineOffset(run, maxHeight));
        }

        return Convert.ToInt32(height);
    }

    public int GetMaxHeight(List<TextRunMetrics> line)
    {
        double height = 0;
        foreach (TextRunMetrics run in line)
        {
            height = Math.Max(height, run.GetSize().Height);
        }

        return Convert.ToInt32(height);
    }

    public double GetTotalSpacing(List<TextRunMetrics> line)
    {
        double spacing = 0;
        foreach (TextRunMetrics run in line)
        {
            spacing += run.GetExtraWidth() + run.GetOffsetY();
        }

        return spacing;
    }

    /// <summary>
    /// Width is the widest line, counting spacing only when its total is positive. Height adds each
    /// line's maximum height, times lineSpacing for every line but the last: heights 10, 10 and 12
    /// with spacing 1.5 give 15, 30 and then 42. Unlike Align, a non-positive width is measured as
    /// one line.
    /// </summary>
    public Rectangle MeasureBounds(Size size, double lineSpacing)
    {
        int index;
        int width = 0;
        int lineHeight = 0;
        int height = 0;
        List<List<TextRunMetrics>> lines = SplitIntoLines(size, 0);
        double position = 0;
        for (index = 0; index < lines.Count; index++)
        {
            List<TextRunMetrics> line = lines[index];

            double lineWidth = GetTotalWidth(line);
            double spacing = GetTotalSpacing(line);
            if (spacing > 0)
            {
                lineWidth += spacing;
            }

            lineHeight = GetMaxHeight(line);
            double factor = 1;
            if (index < lines.Count - 1)
            {
                factor = lineSpacing;
            }

            position += lineHeight * factor;
            height = Convert.ToInt32(position);
            width = (int)Math.Max(width, lineWidth);
        }

        lineHeight = height;
        return new Rectangle(0, 0, width, lineHeight);
    }

    /// <summary>
    /// Shift is the free space after the line, clamped at 0 so an overlong line starts at the left;
    /// for width 200 and line width 150 every run moves right by 50.
    /// </summary>
    private void AlignFar(Size size, List<TextRunMetrics> line, double offset, int top)
    {
        List<TextRunMetrics> trimmed = ItemTrimmer.TrimTrailingItems(line);
        double maxHeight = GetMaxRunHeight(trimmed);
        double lineWidth = GetLineWidth(trimmed);
        int minTop = GetMinTop(trimmed);
        double shift = Math.Max(0, size.Width - lineWidth);
        offset = 0;
        foreach (TextRunMetrics run in trimmed)
        {
            // Spacing is added only after something has been placed, so the first run sits at the
            // start; a zero-width first run also leaves the next run without spacing.
            if (offset > 0)
            {
                offset += run.GetExtraWidth() + run.GetOffsetY();
            }

            // Runs shorter than the tallest are pushed down so their bottoms line up, then the
            // smallest top is subtracted. With heights 20 and 14 and tops 0 and 2, the baseline
            // offsets are 0 and 8, so the runs land at top and top + 8.
            run.SetLocation(new Point((int)(offset + shift), top + GetBaselineOffset(run, maxHeight) - minTop));
            offset += run.GetBounds().Width;
        }
    }

    private void AlignNear(Size size, List<TextRunMetrics> line, double offset, int top)
    {
        List<TextRunMetrics> trimmed = ItemTrimmer.TrimTrailingItems(line);
        double maxHeight = GetMaxRunHeight(trimmed);
        int minTop = GetMinTop(trimmed);
        offset = 0;
        foreach (TextRunMetrics run in trimmed)
        {
            if (offset > 0)
            {
                offset += run.GetExtraWidth() + run.GetOffsetY();
            }

            run.SetLocation(new Point((int)offset, top + GetBaselineOffset(run, maxHeight) - minTop));
            offset += run.GetBounds().Width;
        }
    }

    /// <summary>
    /// Shift is half the free space, clamped at 0; for width 200 and line width 150 it is 25.
    /// </summary>
    private void AlignCenter(Size size, List<TextRunMetrics> line, double offset, int top)
    {
        List<TextRunMetrics> trimmed = ItemTrimmer.TrimTrailingItems(line);
        double maxHeight = GetMaxRunHeight(trimmed);
        double lineWidth = GetLineWidth(trimmed);
        int minTop = GetMinTop(trimmed);
        double shift = Math.Max(0, (size.Width - lineWidth) / 2);
        offset = 0;
        foreach (TextRunMetrics run in trimmed)
        {
            if (offset > 0)
            {
                offset += run.GetExtraWidth() + run.GetOffsetY();
            }

            run.SetLocation(new Point((int)(offset + shift), top + GetBaselineOffset(run, maxHeight) - minTop));
            offset += run.GetBounds().Width;
        }
    }

    private int GetMinTop(List<TextRunMetrics> line)
    {
        if (line.Count <= 0)
        {
            return 0;
        }

        Rectangle bounds = line[0].GetBounds();
        int minTop = bounds.Top;
        foreach (TextRunMetrics run in line)
        {
            int current = minTop;
            bounds = run.GetBounds();
            minTop = Math.Min(current, bounds.Top);
        }

        return minTop;
    }

    private double GetLineWidth(List<TextRunMetrics> line)
    {
        double width = 0;
        foreach (TextRunMetrics run in line)
        {
            width += run.GetExtraWidth() + run.GetOffsetY() + run.GetBounds().Width;
        }

        return width;
    }

    private double GetMaxRunHeight(List<TextRunMetrics> line)
    {
        double height = 0;
        foreach (TextRunMetrics run in line)
        {
            height = Math.Max(height, run.GetHeight());
        }

        return height;
    }

    private int GetBaselineOffset(TextRunMetrics run, double maxHeight)
    {
        return run.GetBounds().Top + Convert.ToInt32(maxHeight - run.GetHeight());
    }

    /// <summary>
    /// A blank run whose frame is hidden ends a segment flagged true, and that segment also takes
    /// the blank runs that follow it. A change of frame index at the next position ends a segment
    /// flagged false. Any runs left at the end form a final segment, flagged by whether the last
    /// run is hidden.
    /// </summary>
    private List<TextLine> BuildLines(List<TextRunMetrics> source)
    {
        List<TextRunMetrics> items = new List<TextRunMetrics>(source);
        List<TextLine> result = new List<TextLine>();
        int start = 0;

        for (int i = 0; i < items.Count; i++)
        {
            if (i >= start)
            {
                int index = startIndex + i;

                if (ItemTrimmer.IsBlankItem(items[i]) && IsHidden(index))
                {
                    // For runs A, B, a hidden blank, a blank and C, the blank at position 2 finds
                    // one more blank, so the segment is A, B and both blanks, and the next segment
                    // starts at C.
                    int blankCount = CountBlankItems(items, i + 1);

                    List<TextRunMetrics> range = items.GetRange(start, i - start + blankCount + 1);
                    result.Add(new TextLine(range, start, true));
                    start = i + 1 + blankCount;
                    continue;
                }

                if (IsHidden(index) && IsHidden(index + 1))
                {
                    continue;
                }

                if (IsFrameBoundary(index))
                {
                    List<TextRunMetrics> range = items.GetRange(start, i - start + 1);

                    result.Add(new TextLine(range, start, false));
                    start = i + 1;
                }
            }
        }

        if (items.Count - start > 0)
        {
            List<TextRunMetrics> rest = items.GetRange(start, items.Count - start);

            result.Add(new TextLine(rest, start, IsHidden(startIndex + items.Count - 1)));
        }

        return result;
    }

    /// <summary>
    /// A segment joins the current line while the running width plus its trailing width stays
    /// within size.Width, and the running width then grows by its total width. At width 100,
    /// segments measuring 40, 50 and 30 give 40, then 90, then 90 + 30 does not fit, so the third
    /// segment starts a new line at 30.
    /// </summary>
    private List<List<TextRunMetrics>> WrapLines(List<TextLine> words, Size size, int startWidth)
    {
        List<TextLine> pending;

        float width;
        {
            List<List<TextRunMetrics>> result = new List<List<TextRunMetrics>>();
            width = startWidth;
            pending = new List<TextLine>();
            foreach (TextLine word in words)
            {
                if (width + word.GetTrailingWidth() <= size.Width)
                {
                    width += word.GetTotalWidth();
                    pending.Add(word);

                    continue;
                }

                if (pending.Count > 0)
                {
                    List<TextRunMetrics> line = TextLine.Combine(pending);
                    result.Add(line);
                    width = 0;
                    pending.Clear();

                    width += word.GetTotalWidth();
                    pending.Add(word);

                    if (width <= size.Width)
                    {
                        continue;
                    }
                }

                // Each piece of a split segment becomes its own line; the segment may also sit in
                // pending, so clearing pending afterwards keeps it from being emitted twice.
                foreach (TextLine part in TextLine.Split(word, size))
                {
                    List<TextRunMetrics> single = TextLine.Combine(new List<TextLine> { part });
                    result.Add(single);
                }

                pending.Clear();
                width = 0;
            }

            if (pending.Count > 0)
            {
                List<TextRunMetrics> last = TextLine.Combine(pending);
                result.Add(last);
                pending.Clear();
            }

            return result;
        }
    }

    private int CountBlankItems(List<TextRunMetrics> items, int start)
    {
        for (int i = start; i < items.Count; i++)
        {
            if (!ItemTrimmer.IsBlankItem(items[i]))
            {
                return i - start;
            }
        }

        return items.Count - start;
    }

    /// <summary>
    /// A position with no frame counts as hidden, as does one whose frame is not visible; callers
    /// also ask about index + 1, which can lie past the last run.
    /// </summary>
    private bool IsHidden(int index)
    {
        return frameMap.GetFrame(index) == null || !frameMap.GetFrame(index).IsVisible();
    }

    private bool IsFrameBoundary(int index)
    {
        return frameMap.GetFrameIndex(index) != frameMap.GetFrameIndex(index + 1);
    }
}
