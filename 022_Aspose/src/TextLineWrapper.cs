/*
 * Breaks a list of text items into lines that fit a width and gives each item its origin.
 * BuildRuns groups items into runs that end after breakable whitespace or at certain style
 * changes. WrapRuns packs runs greedily into lines and splits runs wider than a line. ArrangeLines
 * and MeasureBounds then walk those lines to position the items or measure the block. Style
 * lookups use startIndex plus an item's list position, so startIndex must be the style-map index
 * of the first item.
 */
using Aspose.PSD;
using System;
using System.Collections.Generic;

internal sealed class TextLineWrapper {
    private List<TextLayoutInfo> items;
    private IndexedValueMap styles;
    /// <summary>
    /// Offset added to an item's list position before every style lookup.
    /// </summary>
    private int startIndex;

    public TextLineWrapper(List<TextLayoutInfo> items, IndexedValueMap styles, int startIndex = 0)
    {
        this.items = items;
        this.styles = styles;
        this.startIndex = startIndex;
    }

    /// <summary>
    /// Does nothing for a non-positive width. Each line is placed at the rounded running sum of the
    /// previous lines' heights times lineSpacing; for example, heights 10 and 12 with spacing 1.5
    /// put the first three lines at 0, 15 and 33.
    /// </summary>
    public void ArrangeLines(Size size, StringAlignment alignment, double lineSpacing)
    {
        if (size.Width > 0)
        {
            List<List<TextLayoutInfo>> lines = this.SplitLines(size, 0);
            double y = 0.0;
            int top = 0;
            foreach (List<TextLayoutInfo> line in lines)
            {
                int height = this.MeasureMaxHeight(line);
                int left = 0;
                switch (alignment)
                {
                    case StringAlignment.Near:
                        this.AlignLeft(size, line, (double) left, top);
                        break;

                    case StringAlignment.Center:
                        this.AlignCenter(size, line, (double) left, top);
                        break;

                    case StringAlignment.Far:
                        this.AlignRight(size, line, (double) left, top);
                        break;

                    // An alignment other than Near, Center or Far throws on the first line, before
                    // any item has been moved.
                    default:
                        throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109638292), alignment, StringTable.DecodeString(2109638275));
                }
                y += height * lineSpacing;
                top = Convert.ToInt32(y);
            }
        }
    }

    /// <summary>
    /// A non-positive width yields one line holding a copy of all items. Otherwise the items are
    /// grouped into runs and wrapped, with firstLineOffset as the starting x of the first line.
    /// </summary>
    public List<List<TextLayoutInfo>> SplitLines(Size size, int firstLineOffset)
    {
        if (size.Width <= 0)
        {
            return new List<List<TextLayoutInfo>> { new List<TextLayoutInfo>(this.items) };
        }
        List<TextRun2> runs = this.BuildRuns(this.items);
        return this.WrapRuns(runs, size, firstLineOffset);
    }

    public int MeasureWidth(List<TextLayoutInfo> line)
    {
        int width = 0;
        foreach (TextLayoutInfo item in line)
        {
            width += item.GetBounds().Width;
        }
        return width;
    }

    public int MeasureHeight(List<TextLayoutInfo> line)
    {
        double height = 0.0;
        double maxHeight = this.GetMaxTotalHeight(line);
        foreach (TextLayoutInfo item in line)
        {
            height = Math.Max(height, (double) ((item.GetBounds().Top + item.GetBounds().Height) + this.GetVerticalOffset(item, maxHeight)));
        }
        return Convert.ToInt32(height);
    }

    /// <summary>
    /// Uses GetSize heights rather than bounds, and returns 0 for an empty line.
    /// </summary>
    public int MeasureMaxHeight(List<TextLayoutInfo> line)
    {
        double height = 0.0;
        foreach (TextLayoutInfo item in line)
        {
            height = Math.Max(height, (double) item.GetSize().Height);
        }
        return Convert.ToInt32(height);
    }

    public double GetSpacing(List<TextLayoutInfo> line)
    {
        double spacing = 0.0;
        foreach (TextLayoutInfo item in line)
        {
            spacing += item.GetExtraWidth() + item.GetSpacing();
        }
        return spacing;
    }

    /// <summary>
    /// Width is the widest line, counting its extra widths and spacing when their sum is positive.
    /// Height sums the line heights, scaling every line but the last by lineSpacing; for example,
    /// heights 10, 10 and 12 with spacing 1.5 give 15 + 15 + 12 = 42.
    /// </summary>
    public Rectangle MeasureBounds(Size size, double lineSpacing)
    {
        int width = 0;
        int height = 0;
        List<List<TextLayoutInfo>> lines = this.SplitLines(size, 0);
        double y = 0.0;
        for (int i = 0; i < lines.Count; i++)
        {
            List<TextLayoutInfo> line = lines[i];
            double lineWidth = this.MeasureWidth(line);
            int lineHeight = this.MeasureMaxHeight(line);
            double spacing = this.GetSpacing(line);
            if (spacing > 0.0)
            {
                lineWidth += spacing;
            }
            double factor = 1.0;
            if (i < (lines.Count - 1))
            {
                factor = lineSpacing;
            }
            y += lineHeight * factor;
            height = Convert.ToInt32(y);
            width = (int) Math.Max((double) width, lineWidth);
        }
        return new Rectangle(0, 0, width, height);
    }

    /// <summary>
    /// Right-aligns by shifting every item by the box width minus GetTotalWidth. A line wider than
    /// the box is clamped to start at 0.
    /// </summary>
    private void AlignRight(Size size, List<TextLayoutInfo> line, double x, int top)
    {
        List<TextLayoutInfo> ordered = ItemHelper.GetOrdered(line);
        double maxHeight = this.GetMaxTotalHeight(ordered);
        double totalWidth = this.GetTotalWidth(ordered);
        int minTop = this.GetMinTop(ordered);
        double offsetX = Math.Max(0.0, size.Width - totalWidth);
        x = 0.0;
        foreach (TextLayoutInfo item in ordered)
        {
            // The gap of extra width plus spacing is added only once x is above 0, so the first
            // item starts flush. A zero-width first item also skips the second item's gap.
            if (x > 0.0)
            {
                x += item.GetExtraWidth() + item.GetSpacing();
            }
            item.SetOrigin(new Point((int) (x + offsetX), (top + this.GetVerticalOffset(item, maxHeight)) - minTop));
            x += item.GetBounds().Width;
        }
    }

    /// <summary>
    /// Same walk as AlignRight but without a horizontal shift, so the line starts at x = 0.
    /// </summary>
    private void AlignLeft(Size size, List<TextLayoutInfo> line, double x, int top)
    {
        List<TextLayoutInfo> ordered = ItemHelper.GetOrdered(line);
        double maxHeight = this.GetMaxTotalHeight(ordered);
        int minTop = this.GetMinTop(ordered);
        x = 0.0;
        foreach (TextLayoutInfo item in ordered)
        {
            if (x > 0.0)
            {
                x += item.GetExtraWidth() + item.GetSpacing();
            }
            item.SetOrigin(new Point((int) x, (top + this.GetVerticalOffset(item, maxHeight)) - minTop));
            x += item.GetBounds().Width;
        }
    }

    private void AlignCenter(Size size, List<TextLayoutInfo> line, double x, int top)
    {
        List<TextLayoutInfo> ordered = ItemHelper.GetOrdered(line);
        double maxHeight = this.GetMaxTotalHeight(ordered);
        double totalWidth = this.GetTotalWidth(ordered);
        int minTop = this.GetMinTop(ordered);
        double offsetX = Math.Max(0.0, (size.Width - totalWidth) / 2.0);
        x = 0.0;
        foreach (TextLayoutInfo item in ordered)
        {
            if (x > 0.0)
            {
                x += item.GetExtraWidth() + item.GetSpacing();
            }
            item.SetOrigin(new Point((int) (x + offsetX), (top + this.GetVerticalOffset(item, maxHeight)) - minTop));
            x += item.GetBounds().Width;
        }
    }

    private int GetMinTop(List<TextLayoutInfo> line)
    {
        if (line.Count <= 0)
        {
            return 0;
        }
        Rectangle rectangle = line[0].GetBounds();
        int minTop = rectangle.Top;
        foreach (TextLayoutInfo item in line)
        {
            minTop = Math.Min(minTop, item.GetBounds().Top);
        }
        return minTop;
    }

    private double GetTotalWidth(List<TextLayoutInfo> line)
    {
        double width = 0.0;
        foreach (TextLayoutInfo item in line)
        {
            width += item.GetExtraWidth() + item.GetSpacing() + item.GetBounds().Width;
        }
        return width;
    }

    private double GetMaxTotalHeight(List<TextLayoutInfo> line)
    {
        double height = 0.0;
        foreach (TextLayoutInfo item in line)
        {
            height = Math.Max(height, item.GetTotalHeight());
        }
        return height;
    }

    /// <summary>
    /// Pushes an item down by its own bounds top plus how much shorter its total height is than the
    /// tallest item in the line, so items line up at the bottom of their total height. For example,
    /// top 2 with totals 20 and 14 gives 2 + 6 = 8.
    /// </summary>
    private int GetVerticalOffset(TextLayoutInfo item, double maxHeight) => 
        (item.GetBounds().Top + Convert.ToInt32(maxHeight - item.GetTotalHeight()));

    /// <summary>
    /// Splits the items into runs, each recording its start position and whether a line may break
    /// after it. A breakable whitespace item ends a run that also takes in the whitespace following
    /// it. A run also ends at a style boundary where the item or the next one forbids breaking. The
    /// remaining tail forms the last run, which is breakable if its final index allows a break.
    /// </summary>
    private List<TextRun2> BuildRuns(List<TextLayoutInfo> source)
    {
        List<TextLayoutInfo> list = new List<TextLayoutInfo>(source);
        List<TextRun2> runs = new List<TextRun2>();
        int start = 0;
        for (int i = 0; i < list.Count; i++)
        {
            // Items already absorbed as trailing whitespace are skipped, because start has moved
            // past them.
            if (i >= start)
            {
                int index = this.startIndex + i;
                TextLayoutInfo item = list[i];
                if (ItemHelper.IsWhitespace(item) && this.CanBreakAt(index))
                {
                    // For example, with items a, space, space, b and breaking allowed everywhere,
                    // i = 1 finds one more whitespace item. The run therefore covers items 0 to 2,
                    // and the next run starts at 3.
                    int count = this.CountWhitespace(list, i + 1);
                    List<TextLayoutInfo> range = list.GetRange(start, ((i - start) + count) + 1);
                    runs.Add(new TextRun2(range, start, true));
                    start = (i + 1) + count;
                    continue;
                }
                if ((this.CanBreakAt(index) && this.CanBreakAt(index + 1)) || !this.IsStyleBoundary(index))
                {
                    continue;
                }
                List<TextLayoutInfo> segment = list.GetRange(start, (i - start) + 1);
                runs.Add(new TextRun2(segment, start, false));
                start = i + 1;
            }
        }
        if ((list.Count - start) > 0)
        {
            List<TextLayoutInfo> tail = list.GetRange(start, list.Count - start);
            runs.Add(new TextRun2(tail, start, this.CanBreakAt((this.startIndex + list.Count) - 1)));
        }
        return runs;
    }

    /// <summary>
    /// Greedy packing: a run joins the open line if x plus its GetTrimmedWidth fits, and x then
    /// grows by its full GetWidth. Otherwise the open line is flushed and the run starts the next
    /// one. If the run overflows even on its own, or no line was open, TextRun2.Split turns it into
    /// lines of its own, and the following run opens a fresh line at x = 0.
    /// </summary>
    private List<List<TextLayoutInfo>> WrapRuns(List<TextRun2> runs, Size size, int firstLineOffset)
    {
        List<List<TextLayoutInfo>> lines = new List<List<TextLayoutInfo>>();
        float x = firstLineOffset;
        List<TextRun2> current = new List<TextRun2>();
        foreach (TextRun2 run in runs)
        {
            if ((x + run.GetTrimmedWidth()) <= size.Width)
            {
                x += run.GetWidth();
                current.Add(run);
                continue;
            }
            if (current.Count > 0)
            {
                lines.Add(TextRun2.Flatten(current));
                // From here on lines start at 0, so firstLineOffset narrows only the first line.
                x = 0f;
                current.Clear();
                x += run.GetWidth();
                current.Add(run);
                if (x <= size.Width)
                {
                    continue;
                }
            }
            foreach (TextRun2 part in TextRun2.Split(run, size))
            {
                List<TextRun2> single = new List<TextRun2>();
                single.Add(part);
                lines.Add(TextRun2.Flatten(single));
            }
            current.Clear();
            x = 0f;
        }
        if (current.Count > 0)
        {
            lines.Add(TextRun2.Flatten(current));
            current.Clear();
        }
        return lines;
    }

    /// <summary>
    /// Counts the consecutive whitespace items that begin at start, stopping at the end of the
    /// list.
    /// </summary>
    private int CountWhitespace(List<TextLayoutInfo> list, int start)
    {
        for (int i = start; i < list.Count; i++)
        {
            if (!ItemHelper.IsWhitespace(list[i]))
            {
                return (i - start);
            }
        }
        return (list.Count - start);
    }

    /// <summary>
    /// Breaking is allowed when no style covers the index or the style found is not marked
    /// no-break.
    /// </summary>
    private bool CanBreakAt(int index)
    {
        CharacterProperties properties = this.styles.GetIndexAt(index);
        return ((properties == null) || !properties.IsNoBreak());
    }

    /// <summary>
    /// True when the style lookup returns a different object for index than for index + 1.
    /// </summary>
    private bool IsStyleBoundary(int index) => 
        (this.styles.GetIndexAt(index) != this.styles.GetIndexAt(index + 1));
}
