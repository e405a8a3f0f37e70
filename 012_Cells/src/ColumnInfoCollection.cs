/*
 * Keeps per-column settings for one worksheet as a list of entries sorted by column index, plus an
 * optional default entry that governs columns from its own index onward and a plain default width
 * for columns before that. Lookups go through FindColumnIndex and BinarySearchIndex, which return
 * an entry's position or a negative code for where it would be inserted. The indexer and
 * InsertColumn use that code to add entries in place, so the order holds, while AddColumn appends
 * and relies on ascending calls. Width queries, outline grouping, hiding, inserting or removing
 * columns, copying and record building all read the same three layers: explicit entry, default
 * entry, default width.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

internal sealed class ColumnInfoCollection : CollectionBase
{
    /// <summary>
    /// Upper column bound. InsertColumns drops entries shifted beyond it and a default entry
    /// shifted to it or beyond, and the hiding and summary methods create no neighbour entry past
    /// it.
    /// </summary>
    private const int MaxColumn = 16383;
    /// <summary>
    /// Style index given to entries created by the outline and hiding methods;
    /// ResolveColumnBoundary never looks up the alignment of a style index at or below it.
    /// </summary>
    private const int DefaultStyle = 15;

    /// <summary>
    /// Entry that applies to columns at or above its own index that have no explicit entry; null
    /// means those columns fall back to DefaultWidth. Most queries check GetIndex() &lt;= column
    /// before using it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ColumnInfo2 DefaultColumnInfo;

    /// <summary>
    /// Set by SetDefaultWidth and carried over by CopyFrom.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsWidthCustom;

    /// <summary>
    /// Width for columns that have no entry and lie before DefaultColumnInfo's index, or anywhere
    /// when it is null; also the starting width passed to each new ColumnInfo2.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double DefaultWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private Worksheet3 worksheet;

    /// <summary>
    /// Highest outline level among entries; raised by IncreaseOutlineLevels and SetHiddenRange and
    /// recomputed from scratch by ClearOutlineLevels.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte MaxOutlineLevel;

    /// <summary>
    /// Starts at -1; CopyFrom carries it over.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double StandardWidth = -1d;

    internal ColumnInfoCollection(Worksheet3 worksheet, double defaultWidth)
    {
        this.worksheet = worksheet;
        DefaultWidth = defaultWidth;
    }

    /// <summary>
    /// Creates the default entry lazily at column 0, so once called it covers every column that has
    /// no explicit entry.
    /// </summary>
    internal ColumnInfo2 GetDefaultColumn()
    {
        if (DefaultColumnInfo == null)
        {
            DefaultColumnInfo = new ColumnInfo2(0, worksheet, DefaultWidth);
        }
        return DefaultColumnInfo;
    }

    internal double GetDefaultWidth()
    {
        return DefaultWidth;
    }

    internal void SetDefaultWidth(double width)
    {
        IsWidthCustom = true;
        DefaultWidth = width;
    }

    /// <summary>
    /// Consults only the default entry, not explicit entries; returns -1 when there is no default
    /// entry, the column lies before its start, or it has no style.
    /// </summary>
    internal int GetStyleIndex(int column)
    {
        if (DefaultColumnInfo != null && DefaultColumnInfo.GetIndex() <= column && DefaultColumnInfo.HasStyle())
        {
            return DefaultColumnInfo.GetStyleIndex();
        }
        return -1;
    }

    /// <summary>
    /// Reads only the default entry, so a column hidden through its own entry still reports false
    /// here.
    /// </summary>
    internal bool IsHidden(int column)
    {
        if (DefaultColumnInfo == null || DefaultColumnInfo.GetIndex() > column)
        {
            return false;
        }
        return DefaultColumnInfo.IsHidden();
    }

    /// <summary>
    /// Skips explicit entries: before the default entry's start it gives DefaultWidth, and from
    /// there on the default entry's width, or 0 when that entry is hidden and includeHidden is
    /// false.
    /// </summary>
    internal double GetWidthOrDefault(int column, bool includeHidden)
    {
        if (DefaultColumnInfo == null || DefaultColumnInfo.GetIndex() > column)
        {
            return DefaultWidth;
        }
        if (includeHidden || !DefaultColumnInfo.IsHidden())
        {
            return DefaultColumnInfo.Width;
        }
        return 0d;
    }

    /// <summary>
    /// Sums per-column pixel widths for the inclusive range using only the default layers, without
    /// consulting explicit entries. It then scales by 1.05 when scaleForPrint is set and the sheet
    /// is printing, rounding half up. Example: three columns of 64 px give 192, times 1.05 is
    /// 201.6, plus 0.5 truncates to 202.
    /// </summary>
    internal int GetPixelWidth(int firstColumn, int lastColumn, bool includeHidden, bool scaleForPrint)
    {
        bool isPrinting = worksheet.GetPrintMode() == PrintMode.Printing;
        double scale = scaleForPrint & isPrinting ? 1.05 : 1d;
        int total = 0;
        for (int column = firstColumn; column <= lastColumn; column++)
        {
            double width = DefaultWidth;
            if (DefaultColumnInfo != null && DefaultColumnInfo.GetIndex() <= column)
            {
                if (includeHidden)
                {
                    width = DefaultColumnInfo.Width;
                }
                else
                {
                    width = DefaultColumnInfo.IsHidden() ? 0d : DefaultColumnInfo.Width;
                }
            }
            // Each column is converted to whole pixels before summing, so rounding happens per
            // column, not once on the total.
            total += UnitConverter.ToPixels(width, worksheet.workbook);
        }
        return (int)(total * scale + 0.5);
    }

    /// <summary>
    /// Takes a list position, not a column index, and behaves the same as GetEntryAt.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public ColumnInfo2 GetEntry(int index)
    {
        return (ColumnInfo2)InnerList[index];
    }

    public ColumnInfo2 GetEntryAt(int index)
    {
        return (ColumnInfo2)InnerList[index];
    }

    /// <summary>
    /// Returns null for a column with no explicit entry rather than creating one, unlike the
    /// indexer.
    /// </summary>
    internal ColumnInfo2 FindColumnInfo(int column)
    {
        int index = FindColumnIndex(column);
        if (index < 0)
        {
            return null;
        }
        return (ColumnInfo2)InnerList[index];
    }

    /// <summary>
    /// True only when an explicit entry exists and has a style; the default entry is ignored.
    /// </summary>
    internal bool HasCustomColumn(int column)
    {
        ColumnInfo2 info = FindColumnInfo(column);
        return info != null && info.HasStyle();
    }

    /// <summary>
    /// Reading the indexer has a side effect: a missing column gets a new entry inserted at its
    /// sorted position, so the list grows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ColumnInfo2 this[int column]
    {
        get
        {
            FormatUtilities.ValidateColumn(column);
            int index = FindColumnIndex(column);
            if (index < 0)
            {
                // -index - 1 decodes the insertion point from FindColumnIndex's negative result;
                // for example, -3 means insert at position 2.
                return InsertColumn(column, -index - 1);
            }
            return (ColumnInfo2)InnerList[index];
        }
    }

    /// <summary>
    /// Appends without searching, so callers must add columns in ascending order and without
    /// duplicates, or the binary search stops working; CopyFrom relies on this.
    /// </summary>
    internal ColumnInfo2 AddColumn(int column)
    {
        ColumnInfo2 info = new ColumnInfo2((short)column, worksheet, DefaultWidth);
        InnerList.Add(info);
        return info;
    }

    /// <summary>
    /// position must be the sorted insertion point for column, as decoded from a FindColumnIndex
    /// miss. The new entry is built with DefaultColumnInfo passed in, whereas AddColumn passes
    /// none.
    /// </summary>
    internal ColumnInfo2 InsertColumn(int column, int position)
    {
        ColumnInfo2 info = new ColumnInfo2((short)column, worksheet, DefaultWidth, DefaultColumnInfo);
        InnerList.Insert(position, info);
        return info;
    }

    /// <summary>
    /// Display width in pixels: an explicit entry's actual width is used. When that width is 0 for
    /// a hidden entry, the default layers are read with hidden ignored, so the hidden column
    /// reports a nonzero width. The result doubles when the worksheet uses double width.
    /// </summary>
    internal int GetDisplayWidth(int column)
    {
        FormatUtilities.ValidateColumn(column);
        int index = FindColumnIndex(column);
        double width;
        if (index > -1)
        {
            ColumnInfo2 info = GetEntryAt(index);
            width = info.GetActualWidth();
            if (width == 0d && info.IsHidden())
            {
                width = GetWidthOrDefault(column, true);
            }
        }
        else
        {
            width = GetWidthOrDefault(column, true);
        }
        int pixels = UnitConverter.ToPixels(width, worksheet.workbook);
        if (worksheet.UsesDoubleWidth())
        {
            return pixels << 1;
        }
        return pixels;
    }

    /// <summary>
    /// Returns the list position of the entry for column, or -(insertion point) - 1 when it is
    /// absent, so any negative result decodes with -result - 1. An empty list gives -1, which means
    /// insert at 0.
    /// </summary>
    internal int FindColumnIndex(int column)
    {
        if (Count == 0)
        {
            return -1;
        }
        return BinarySearchIndex(column, 0, Count - 1);
    }

    /// <summary>
    /// Searches positions low..high of the sorted list. Both early exits encode the insertion point
    /// the same way. Example: with entries at columns 2, 5 and 9, searching for 6 gives middle 1 (5
    /// &lt; 6), so low becomes 2. Then middle is 2 (9 &gt; 6, middle == low), so it returns -3,
    /// which means insertion point 2.
    /// </summary>
    internal int BinarySearchIndex(int column, int low, int high)
    {
        // An empty range returns the insertion point low, which is how MeasureRangeWidth and
        // ResolveColumnBoundary get a position when they search past the end.
        if (low > high || Count < 1)
        {
            return -low - 1;
        }
        while (true)
        {
            int middle = (low + high) / 2;
            ColumnInfo2 info = (ColumnInfo2)InnerList[middle];
            if (info.GetIndex() == column)
            {
                return middle;
            }
            if (info.GetIndex() < column)
            {
                if (middle == high)
                {
                    return -middle - 2;
                }
                low = middle + 1;
            }
            else
            {
                if (middle == low)
                {
                    return -middle - 1;
                }
                high = middle - 1;
            }
        }
    }

    /// <summary>
    /// Deletes columns column..column+count-1 and shifts later columns left. The default entry's
    /// start moves left by count, but not below column: with a start of 10, removing 3 at 5 gives
    /// 7, and removing 8 at 5 gives 5.
    /// </summary>
    internal void RemoveColumns(int column, int count)
    {
        if (count == 0)
        {
            return;
        }
        if (DefaultColumnInfo != null && DefaultColumnInfo.GetIndex() > column)
        {
            DefaultColumnInfo.SetIndex(Math.Max(column, DefaultColumnInfo.GetIndex() - count));
        }
        // With no entries, only the default entry needed adjusting.
        if (Count == 0)
        {
            return;
        }
        // Entries inside the removed range are deleted first, so the shift loop below meets only
        // entries at or beyond column + count.
        for (int i = 0; i < count; i++)
        {
            int index = FindColumnIndex(column + i);
            if (index > -1)
            {
                InnerList.RemoveAt(index);
            }
        }
        for (int i = 0; i < Count; i++)
        {
            ColumnInfo2 info = (ColumnInfo2)InnerList[i];
            if (info.GetIndex() > column)
            {
                info.SetIndex(info.GetIndex() - count);
            }
        }
    }

    /// <summary>
    /// Opens count empty columns at column. The default entry and each entry at or after column
    /// move right by count, and if the column just left of the insertion has an entry, the new
    /// columns get copies of it. Example: with entries at 4 and 5, inserting 2 at 5 moves 5 to 7
    /// and adds copies of 4 at 5 and 6.
    /// </summary>
    internal void InsertColumns(int column, int count)
    {
        if (count == 0)
        {
            return;
        }
        // A default entry starting exactly at column does not move; one that would reach MaxColumn
        // is dropped.
        if (DefaultColumnInfo != null && DefaultColumnInfo.GetIndex() > column)
        {
            if (DefaultColumnInfo.GetIndex() + count < MaxColumn)
            {
                DefaultColumnInfo.SetIndex(DefaultColumnInfo.GetIndex() + count);
            }
            else
            {
                DefaultColumnInfo = null;
            }
        }
        if (Count == 0)
        {
            return;
        }
        for (int i = 0; i < Count; i++)
        {
            ColumnInfo2 info = GetEntryAt(i);
            if (info.GetIndex() >= column)
            {
                // Entries are sorted, so once one would pass MaxColumn all following ones would
                // too; they are removed together through the collection's RemoveAt.
                if (info.GetIndex() + count > MaxColumn)
                {
                    while (i < Count)
                    {
                        RemoveAt(i);
                    }
                    break;
                }
                info.SetIndex(info.GetIndex() + count);
            }
        }
        // Copies go right after the entry at column - 1. Entries from column onward were already
        // shifted by count, so the positions previous+1 onward stay in ascending order.
        if (column > 0)
        {
            int previous = FindColumnIndex(column - 1);
            if (previous > -1)
            {
                ColumnInfo2 source = GetEntryAt(previous);
                for (int i = 0; i < count; i++)
                {
                    ColumnInfo2 inserted = new ColumnInfo2((short)(column + i), worksheet, DefaultWidth);
                    inserted.CopyFrom(source);
                    InnerList.Insert(previous + i + 1, inserted);
                }
            }
        }
    }

    /// <summary>
    /// Turns the entries into output records, one per run of consecutive columns with equal
    /// settings, and fills gaps from the default entry. The default entry takes part only when it
    /// has custom settings; a copy is used, and its start is capped at 256, which is also where the
    /// final record ends. Example: entries 0-2 alike, 5 different and a custom default at 10 give
    /// records [0,2], [5,5], then the default over [10,256].
    /// </summary>
    internal ArrayList BuildColumnRanges()
    {
        ArrayList records = new ArrayList();
        ColumnInfo2 defaultInfo = DefaultColumnInfo;
        int defaultStart = MaxColumn;
        if (defaultInfo != null)
        {
            if (defaultInfo.HasCustomSettings())
            {
                defaultInfo = new ColumnInfo2(defaultInfo.GetIndex(), worksheet, DefaultWidth, defaultInfo);
                defaultStart = defaultInfo.GetIndex();
                if (defaultStart > 256)
                {
                    defaultStart = 256;
                }
            }
            else
            {
                defaultInfo = null;
            }
        }

        int next = 0;
        for (int i = 0; i < Count; i++)
        {
            ColumnInfo2 info = GetEntryAt(i);
            // A gap record is written only for a gap above defaultStart; gaps before it get no
            // record. The record starts at next or defaultStart, whichever is later, and ends just
            // before the entry.
            if (info.GetIndex() - next != 0 && defaultInfo != null && info.GetIndex() > defaultStart)
            {
                if (next < defaultStart)
                {
                    next = defaultStart;
                }
                ResultRecordBuilder gap = new ResultRecordBuilder();
                gap.WriteRecord(defaultInfo, worksheet.workbook.Settings, UnitConverter.GetCharWidth(worksheet.workbook), next, info.GetIndex() - 1);
                records.Add(gap);
            }

            int start = info.GetIndex();
            int run = 0;
            // The inner loop extends the run while the following entry is the next column and
            // matches the run's first entry. On a mismatch, i is stepped back so the outer loop's
            // increment lands on that entry.
            i++;
            for (; i < Count; i++)
            {
                ColumnInfo2 following = GetEntryAt(i);
                if (following.GetIndex() != info.GetIndex() + run + 1 || !info.HasSameSettings(following))
                {
                    i--;
                    break;
                }
                run++;
            }

            ResultRecordBuilder record = new ResultRecordBuilder();
            record.WriteRecord(info, worksheet.workbook.Settings, UnitConverter.GetCharWidth(worksheet.workbook), start, start + run);
            records.Add(record);
            // next is the first column after the last record written, used for the gap and tail
            // starts.
            next = start + run + 1;
        }

        if (defaultInfo != null)
        {
            if (next < defaultStart)
            {
                next = defaultStart;
            }
            ResultRecordBuilder tail = new ResultRecordBuilder();
            tail.WriteRecord(defaultInfo, worksheet.workbook.Settings, UnitConverter.GetCharWidth(worksheet.workbook), next, 256);
            records.Add(tail);
        }
        return records;
    }

    /// <summary>
    /// Copies the source entries whose columns fall in sourceStart..sourceStart+count-1 to the same
    /// offsets from targetStart, creating target entries through the indexer. Source columns with
    /// no entry leave the target untouched. The scan stops at the first source entry past the
    /// range, relying on the source's order.
    /// </summary>
    internal void CopyColumnsFrom(ColumnInfoCollection source, int sourceStart, int targetStart, int count)
    {
        for (int i = 0; i < source.Count; i++)
        {
            ColumnInfo2 info = source.GetEntryAt(i);
            if (info.GetIndex() >= sourceStart)
            {
                if (info.GetIndex() >= sourceStart + count)
                {
                    break;
                }
                this[targetStart + info.GetIndex() - sourceStart].CopyFrom(info);
            }
        }
    }

    /// <summary>
    /// Rebuilds this collection as a copy of source. With a context that lacks KeepGaps, each
    /// column missing before the last source entry, and before the source's default start, gets a
    /// filler with the workbook's default style, and a default entry is made if source has none.
    /// With a null context, gaps stay empty and no default entry is added. Example: source entries
    /// at 2 and 5 give fillers at 0, 1, 3 and 4.
    /// </summary>
    internal void CopyFrom(ColumnInfoCollection source, CopyContext context)
    {
        MaxOutlineLevel = source.MaxOutlineLevel;
        StandardWidth = source.StandardWidth;
        IsWidthCustom = source.IsWidthCustom;
        DefaultWidth = source.DefaultWidth;
        // Entries are rebuilt with AddColumn in the source's ascending order, which keeps the list
        // sorted.
        InnerList.Clear();
        DefaultColumnInfo = null;

        int last = -1;
        for (int i = 0; i < source.Count; i++)
        {
            ColumnInfo2 info = source.GetEntryAt(i);
            if (info.GetIndex() - last != 1 && context != null && !context.KeepGaps)
            {
                for (int column = last + 1; column < info.GetIndex(); column++)
                {
                    ColumnInfo2 filler = AddColumn(column);
                    filler.SetStyle(source.worksheet.workbook.GetDefaultStyleIndex());
                    filler.ApplyStyle(source.worksheet, source.worksheet.GetDefaults().GetStyle());
                }
            }
            AddColumn(info.GetIndex()).CopyFrom(info, context);
            last = info.GetIndex();
        }

        if (source.DefaultColumnInfo != null)
        {
            ColumnInfo2 sourceDefault = source.DefaultColumnInfo;
            if (sourceDefault.GetIndex() - last != 1 && context != null && !context.KeepGaps)
            {
                for (int column = last + 1; column < sourceDefault.GetIndex(); column++)
                {
                    ColumnInfo2 filler = AddColumn(column);
                    filler.SetStyle(source.worksheet.workbook.GetDefaultStyleIndex());
                    filler.ApplyStyle(source.worksheet, source.worksheet.GetDefaults().GetStyle());
                }
            }
            // The copied default entry starts where the source's does; returning here skips the
            // synthesized default below.
            DefaultColumnInfo = new ColumnInfo2(source.DefaultColumnInfo.GetIndex(), worksheet, DefaultWidth);
            DefaultColumnInfo.CopyFrom(source.DefaultColumnInfo, context);
            return;
        }

        if (context != null && !context.KeepGaps)
        {
            // The synthesized default starts right after the last copied column, or at 0 when the
            // source is empty.
            DefaultColumnInfo = new ColumnInfo2(last + 1, worksheet, DefaultWidth);
            DefaultColumnInfo.SetStyle(source.worksheet.workbook.GetDefaultStyleIndex());
            DefaultColumnInfo.ApplyStyle(source.worksheet, source.worksheet.GetDefaults().GetStyle());
        }
    }

    /// <summary>
    /// Visible width of one column. An explicit entry gives 0 when hidden and its actual width
    /// otherwise; without one, the default layers are read with hidden columns counted as 0.
    /// </summary>
    internal double GetWidth(int column)
    {
        int index = FindColumnIndex(column);
        if (index > -1)
        {
            ColumnInfo2 info = (ColumnInfo2)InnerList[index];
            if (info.IsHidden())
            {
                return 0d;
            }
            return info.GetActualWidth();
        }
        return GetWidthOrDefault(column, false);
    }

    /// <summary>
    /// Total width of columns firstColumn..lastColumn inclusive, in the converter's integer units.
    /// Whole runs of entry-less columns are added by multiplication instead of column by column.
    /// Columns before the default entry's start use DefaultWidth, columns from it on use its width
    /// (0 when hidden), and explicit entries use their own width (0 when hidden).
    /// </summary>
    internal int MeasureRangeWidth(int firstColumn, int lastColumn, IScaleConverter converter)
    {
        // With an empty list the result has a closed form. Example: with the default entry at 5,
        // the range 2..7 gives 3 columns at DefaultWidth plus 3 at the default entry's width; a
        // hidden default leaves just the first 3.
        int count = Count;
        if (count < 1)
        {
            if (DefaultColumnInfo == null || lastColumn < DefaultColumnInfo.GetIndex())
            {
                return converter.ToInt(DefaultWidth) * (lastColumn - firstColumn + 1);
            }
            if (firstColumn >= DefaultColumnInfo.GetIndex())
            {
                if (DefaultColumnInfo.IsHidden())
                {
                    return 0;
                }
                return converter.ToInt(DefaultColumnInfo.Width) * (lastColumn - firstColumn + 1);
            }
            if (DefaultColumnInfo.IsHidden())
            {
                return converter.ToInt(DefaultWidth) * (DefaultColumnInfo.GetIndex() - firstColumn);
            }
            return converter.ToInt(DefaultWidth) * (DefaultColumnInfo.GetIndex() - firstColumn)
                + converter.ToInt(DefaultColumnInfo.Width) * (lastColumn - DefaultColumnInfo.GetIndex() + 1);
        }

        int total = 0;
        int index;
        // Start at the first entry at or after firstColumn; a miss is decoded to its insertion
        // point.
        if (firstColumn == 0)
        {
            index = 0;
        }
        else
        {
            index = FindColumnIndex(firstColumn);
            if (index < 0)
            {
                index = -index - 1;
            }
        }

        int unit;
        int column;
        // The whole range lies before any default entry, so gaps are priced at DefaultWidth. Each
        // entry adds the gap since firstColumn plus its own width, then firstColumn moves past it;
        // whatever is left after the last entry is added at the end.
        if (DefaultColumnInfo == null || lastColumn < DefaultColumnInfo.GetIndex())
        {
            unit = converter.ToInt(DefaultWidth);
            for (; index < count; index++)
            {
                ColumnInfo2 info = (ColumnInfo2)InnerList[index];
                column = info.GetIndex();
                if (column > lastColumn)
                {
                    break;
                }
                if (column > firstColumn)
                {
                    total += (column - firstColumn) * unit;
                }
                if (!info.IsHidden())
                {
                    total += converter.ToInt(info.Width);
                }
                if (column == lastColumn)
                {
                    return total;
                }
                firstColumn = column + 1;
            }
            return total + (lastColumn - firstColumn + 1) * unit;
        }

        // The range reaches the default entry's zone. Entries before its start are priced as above
        // up to end, the position of the first entry at or after that start, and the gap up to the
        // start is closed at DefaultWidth.
        column = DefaultColumnInfo.GetIndex();
        if (firstColumn < column)
        {
            unit = converter.ToInt(DefaultWidth);
            int end = BinarySearchIndex(column, index, count - 1);
            if (end < 0)
            {
                end = -end - 1;
            }
            for (; index < end; index++)
            {
                ColumnInfo2 info = (ColumnInfo2)InnerList[index];
                column = info.GetIndex();
                if (column > firstColumn)
                {
                    total += (column - firstColumn) * unit;
                }
                if (!info.IsHidden())
                {
                    total += converter.ToInt(info.Width);
                }
                firstColumn = column + 1;
            }
            column = DefaultColumnInfo.GetIndex();
            if (firstColumn < column)
            {
                total += (column - firstColumn) * unit;
                firstColumn = column;
            }
        }

        // From the default start on, gaps are priced at the default entry's width, or 0 when it is
        // hidden.
        unit = DefaultColumnInfo.IsHidden() ? 0 : converter.ToInt(DefaultColumnInfo.Width);
        for (; index < count; index++)
        {
            ColumnInfo2 info = (ColumnInfo2)InnerList[index];
            column = info.GetIndex();
            if (column > lastColumn)
            {
                break;
            }
            if (column > firstColumn)
            {
                total += (column - firstColumn) * unit;
            }
            if (!info.IsHidden())
            {
                total += converter.ToInt(info.Width);
            }
            if (column == lastColumn)
            {
                return total;
            }
            firstColumn = column + 1;
        }
        return total + (lastColumn - firstColumn + 1) * unit;
    }

    /// <summary>
    /// Writes the position triple used by GetWidthRun: the column, the offset into that column, and
    /// the width left after the offset.
    /// </summary>
    private static void SetPosition(int[] position, int column, int offset, int remaining)
    {
        position[0] = column;
        position[1] = offset;
        position[2] = remaining;
    }

    /// <summary>
    /// Moves a position across columns by a distance in the converter's units, updating position in
    /// place. On entry, position holds [column, offset, delta]: a non-negative delta moves right by
    /// delta from the offset, and a negative one moves left by -delta. On return it holds [column
    /// reached, offset within it, that column's width minus the offset]. Hidden columns have zero
    /// width and are stepped over.
    /// </summary>
    internal void GetWidthRun(int[] position, IScaleConverter converter)
    {
        int column = position[0];
        int steps;

        // Moving left: remaining is how far the target lies left of the current column's start.
        // Zero or less means the target stays in this column, so it is rewritten as a rightward
        // move from the column start; for example, offset 30 and delta -10 become offset 20.
        // Negating int.MinValue would overflow, hence the int.MaxValue case.
        if (position[2] < 0)
        {
            int remaining = -position[2] - position[1];
            if (remaining <= 0)
            {
                position[2] = remaining == int.MinValue ? int.MaxValue : -remaining;
                position[1] = 0;
                GetWidthRun(position, converter);
                return;
            }
            // Walking left of column 0 clamps to the start of column 0, with position[0] left as
            // given and the full width of column 0 as the width left.
            column--;
            if (column < 0)
            {
                position[1] = 0;
                position[2] = converter.ToInt(GetWidth(0));
                return;
            }

            // unit is the width of the entry-less columns being crossed: DefaultWidth before the
            // default start, the default entry's width after it, or -1 in a hidden default's zone.
            int unit = -1;
            if (Count > 0)
            {
                int defaultStart;
                if (DefaultColumnInfo != null)
                {
                    defaultStart = DefaultColumnInfo.GetIndex();
                    if (column < defaultStart)
                    {
                        unit = converter.ToInt(DefaultWidth);
                    }
                    else if (!DefaultColumnInfo.IsHidden())
                    {
                        unit = converter.ToInt(DefaultColumnInfo.Width);
                    }
                }
                else
                {
                    defaultStart = int.MaxValue;
                    unit = converter.ToInt(DefaultWidth);
                }

                // -index - 2 decodes a miss to the last entry left of column, which is the first
                // one the backward walk meets.
                int index = FindColumnIndex(column);
                if (index < 0)
                {
                    index = -index - 2;
                }
                for (; index > -1; index--)
                {
                    ColumnInfo2 info = (ColumnInfo2)InnerList[index];
                    int infoColumn = info.GetIndex();
                    // Crossing from the default zone into the columns before it: the default-zone
                    // columns from column down to defaultStart are consumed at unit, then unit
                    // switches to DefaultWidth.
                    if (column >= defaultStart && infoColumn < defaultStart)
                    {
                        if (unit > 0)
                        {
                            // steps counts whole columns to skip so that 0 < remaining <= unit
                            // afterwards; the point then lies unit - remaining into that column.
                            // Example: with unit 10 and remaining 25, steps is 2 and remaining
                            // becomes 5, giving offset 5 into column - 2.
                            steps = (remaining - 1) / unit;
                            if (column - steps >= defaultStart)
                            {
                                remaining -= steps * unit;
                                SetPosition(position, column - steps, unit - remaining, remaining);
                                return;
                            }
                            remaining -= (column - defaultStart + 1) * unit;
                        }
                        column = defaultStart - 1;
                        unit = converter.ToInt(DefaultWidth);
                    }
                    // Columns between this entry and column have no entry and are crossed at unit;
                    // if the target falls among them it is returned, otherwise their total width
                    // is subtracted.
                    if (infoColumn < column && unit > 0)
                    {
                        steps = (remaining - 1) / unit;
                        if (column - steps > infoColumn)
                        {
                            remaining -= steps * unit;
                            SetPosition(position, column - steps, unit - remaining, remaining);
                            return;
                        }
                        remaining -= (column - infoColumn) * unit;
                    }
                    // A visible entry either contains the target, at offset infoWidth - remaining,
                    // or has its width subtracted; hidden entries take no width.
                    if (!info.IsHidden())
                    {
                        int infoWidth = converter.ToInt(info.Width);
                        if (remaining <= infoWidth)
                        {
                            SetPosition(position, infoColumn, infoWidth - remaining, remaining);
                            return;
                        }
                        remaining -= infoWidth;
                    }
                    // Stepping left past the default entry's own start switches the gap width to
                    // DefaultWidth.
                    if (infoColumn == defaultStart)
                    {
                        unit = converter.ToInt(DefaultWidth);
                    }
                    column = infoColumn - 1;
                }
            }

            // After the last entry, the walk finishes in the default zone, then in the columns
            // before it at DefaultWidth.
            if (DefaultColumnInfo != null && column >= DefaultColumnInfo.GetIndex())
            {
                if (!DefaultColumnInfo.IsHidden())
                {
                    int start = DefaultColumnInfo.GetIndex();
                    if (unit < 0)
                    {
                        unit = converter.ToInt(DefaultColumnInfo.Width);
                    }
                    if (unit > 0)
                    {
                        steps = (remaining - 1) / unit;
                        if (column - steps >= start)
                        {
                            remaining -= steps * unit;
                            SetPosition(position, column - steps, unit - remaining, remaining);
                            return;
                        }
                        remaining -= (column - start + 1) * unit;
                    }
                    column = start - 1;
                }
                else
                {
                    column = DefaultColumnInfo.GetIndex() - 1;
                }
                unit = converter.ToInt(DefaultWidth);
            }
            else if (unit < 0)
            {
                unit = converter.ToInt(DefaultWidth);
            }

            // When the remaining columns have no width, the result is column 0 with offset
            // remaining and a negative width left, -remaining.
            if (unit < 1)
            {
                SetPosition(position, 0, remaining, -remaining);
                return;
            }
            steps = (remaining - 1) / unit;
            // Running past column 0 clamps to the start of column 0.
            if (column < steps)
            {
                SetPosition(position, 0, 0, unit);
                return;
            }
            remaining -= steps * unit;
            SetPosition(position, column - steps, unit - remaining, remaining);
            return;
        }

        // Moving right: offset is the distance from the current column's start to the target. A
        // distance exactly equal to a column's width stays in that column with 0 width left, since
        // the tests use <=.
        int offset = position[1] + position[2];
        int width = -1;
        int count = Count;
        if (count > 0)
        {
            // Start at the first entry at or after column.
            int index;
            if (column == 0)
            {
                index = 0;
            }
            else
            {
                index = BinarySearchIndex(column, 0, count - 1);
                if (index < 0)
                {
                    index = -index - 1;
                }
            }

            // width plays the same role as unit in the backward walk, with -1 in a hidden
            // default's zone.
            int defaultStart;
            if (DefaultColumnInfo != null)
            {
                defaultStart = DefaultColumnInfo.GetIndex();
                if (column < defaultStart)
                {
                    width = converter.ToInt(DefaultWidth);
                }
                else if (!DefaultColumnInfo.IsHidden())
                {
                    width = converter.ToInt(DefaultColumnInfo.Width);
                }
            }
            else
            {
                defaultStart = int.MaxValue;
                width = converter.ToInt(DefaultWidth);
            }

            for (; index < count; index++)
            {
                ColumnInfo2 info = (ColumnInfo2)InnerList[index];
                int infoColumn = info.GetIndex();
                // The default zone is reached before this entry: columns up to defaultStart are
                // crossed at DefaultWidth, then width becomes the default entry's width, or 0 if
                // it is hidden.
                if (column < defaultStart && infoColumn >= defaultStart)
                {
                    if (width > 0)
                    {
                        // Example: width 10 and offset 25 give steps 2, leaving offset 5 and width
                        // left 5 in column + 2. Offset 30 also gives steps 2 with offset 10, so
                        // the boundary stays in the earlier column.
                        steps = (offset - 1) / width;
                        if (column + steps < defaultStart)
                        {
                            offset -= steps * width;
                            SetPosition(position, column + steps, offset, width - offset);
                            return;
                        }
                        offset -= (defaultStart - column) * width;
                    }
                    column = defaultStart;
                    width = DefaultColumnInfo.IsHidden() ? 0 : converter.ToInt(DefaultColumnInfo.Width);
                }
                if (infoColumn > column && width > 0)
                {
                    steps = (offset - 1) / width;
                    if (column + steps < infoColumn)
                    {
                        offset -= steps * width;
                        SetPosition(position, column + steps, offset, width - offset);
                        return;
                    }
                    offset -= (infoColumn - column) * width;
                }
                if (!info.IsHidden())
                {
                    int infoWidth = converter.ToInt(info.Width);
                    if (offset <= infoWidth)
                    {
                        SetPosition(position, infoColumn, offset, infoWidth - offset);
                        return;
                    }
                    offset -= infoWidth;
                }
                // The column after an entry that sits just below defaultStart enters the default
                // zone, so width switches to the default entry's.
                column = infoColumn + 1;
                if (column == defaultStart)
                {
                    width = DefaultColumnInfo.IsHidden() ? 0 : converter.ToInt(DefaultColumnInfo.Width);
                }
            }
        }

        // Past the last entry with no default entry, every remaining column is DefaultWidth wide;
        // a zero width leaves the position at column with a negative width left.
        if (DefaultColumnInfo == null)
        {
            if (width < 0)
            {
                width = converter.ToInt(DefaultWidth);
            }
            if (width < 1)
            {
                SetPosition(position, column, offset, -offset);
                return;
            }
            steps = (offset - 1) / width;
            offset -= steps * width;
            SetPosition(position, column + steps, offset, width - offset);
            return;
        }

        // Past the last entry but before the default start, the columns up to it are crossed at
        // DefaultWidth. A hidden default then stops the walk at its start column with width left
        // -offset, since nothing beyond has width.
        int defaultColumn = DefaultColumnInfo.GetIndex();
        if (column < defaultColumn)
        {
            if (width < 0)
            {
                width = converter.ToInt(DefaultWidth);
            }
            if (width > 0)
            {
                steps = (offset - 1) / width;
                if (column + steps < defaultColumn)
                {
                    offset -= steps * width;
                    SetPosition(position, column + steps, offset, width - offset);
                    return;
                }
                offset -= (defaultColumn - column) * width;
            }
            if (DefaultColumnInfo.IsHidden())
            {
                SetPosition(position, defaultColumn, offset, -offset);
                return;
            }
            width = converter.ToInt(DefaultColumnInfo.Width);
            column = defaultColumn;
        }
        else
        {
            if (DefaultColumnInfo.IsHidden())
            {
                SetPosition(position, defaultColumn, offset, -offset);
                return;
            }
            if (width < 0)
            {
                width = converter.ToInt(DefaultColumnInfo.Width);
            }
        }

        if (width < 1)
        {
            SetPosition(position, column, offset, -offset);
            return;
        }
        steps = (offset - 1) / width;
        offset -= steps * width;
        SetPosition(position, column + steps, offset, width - offset);
    }

    /// <summary>
    /// For a column whose entry has an outline level of at least 1, returns the column just after
    /// the contiguous run of entries whose level is at least that level; otherwise returns column
    /// unchanged. Example: with levels 1, 2, 1 at columns 3, 4, 5 and nothing at 6, asking for 3
    /// returns 6.
    /// </summary>
    internal int GetLastOutlineColumn(int column)
    {
        int index = FindColumnIndex(column);
        if (index < 0)
        {
            return column;
        }
        int level = ((ColumnInfo2)InnerList[index]).GetOutlineLevel();
        if (level < 1)
        {
            return column;
        }
        int count = Count;
        index++;
        column++;
        while (index < count)
        {
            ColumnInfo2 info = (ColumnInfo2)InnerList[index];
            if (info.GetIndex() > column || info.GetOutlineLevel() < level)
            {
                return column;
            }
            index++;
            column++;
        }
        return column;
    }

    /// <summary>
    /// Resets the outline level of existing entries in the range, creating none, then rescans all
    /// entries for MaxOutlineLevel, since the cleared ones may have held the maximum. The default
    /// entry is not part of the scan.
    /// </summary>
    internal void ClearOutlineLevels(int firstColumn, int lastColumn)
    {
        for (int column = firstColumn; column <= lastColumn; column++)
        {
            int index = FindColumnIndex(column);
            if (index > -1)
            {
                GetEntryAt(index).SetOutlineLevel((byte)0);
            }
        }
        int maxLevel = 0;
        for (int i = 0; i < Count; i++)
        {
            ColumnInfo2 info = GetEntryAt(i);
            if (info.GetOutlineLevel() > maxLevel)
            {
                maxLevel = info.GetOutlineLevel();
            }
        }
        MaxOutlineLevel = (byte)maxLevel;
    }

    /// <summary>
    /// Raises the outline level of each column in the range by one, capped at 7. A column without
    /// an entry gets one at its sorted position, with style DefaultStyle and level 1.
    /// MaxOutlineLevel only grows here.
    /// </summary>
    internal void IncreaseOutlineLevels(int firstColumn, int lastColumn)
    {
        for (int column = firstColumn; column <= lastColumn; column++)
        {
            int index = FindColumnIndex(column);
            if (index < 0)
            {
                ColumnInfo2 info = InsertColumn(column, -index - 1);
                info.SetStyleIndex(DefaultStyle);
                info.SetOutlineLevel((byte)1);
                if (info.GetOutlineLevel() > MaxOutlineLevel)
                {
                    MaxOutlineLevel = info.GetOutlineLevel();
                }
            }
            else
            {
                ColumnInfo2 info = GetEntryAt(index);
                if (info.GetOutlineLevel() < 7)
                {
                    info.SetOutlineLevel((byte)(info.GetOutlineLevel() + 1));
                }
                if (info.GetOutlineLevel() > MaxOutlineLevel)
                {
                    MaxOutlineLevel = info.GetOutlineLevel();
                }
            }
        }
    }

    /// <summary>
    /// Groups and hides or shows a range: each column gets the same outline treatment as in
    /// IncreaseOutlineLevels, plus the hidden flag. When hiding with summary columns to the right,
    /// the collapsed flag goes on the last column and the one after it; otherwise it goes on the
    /// first column and the one before it. A missing neighbour is created with DefaultStyle.
    /// </summary>
    internal void SetHiddenRange(int firstColumn, int lastColumn, bool hidden)
    {
        for (int column = firstColumn; column <= lastColumn; column++)
        {
            int index = FindColumnIndex(column);
            ColumnInfo2 info;
            if (index < 0)
            {
                info = InsertColumn(column, -index - 1);
                info.SetStyleIndex(DefaultStyle);
                info.SetOutlineLevel((byte)1);
                info.SetHidden(hidden);
                if (info.GetOutlineLevel() > MaxOutlineLevel)
                {
                    MaxOutlineLevel = info.GetOutlineLevel();
                }
            }
            else
            {
                info = GetEntryAt(index);
                if (info.GetOutlineLevel() < 7)
                {
                    info.SetOutlineLevel((byte)(info.GetOutlineLevel() + 1));
                }
                info.SetHidden(hidden);
                if (info.GetOutlineLevel() > MaxOutlineLevel)
                {
                    MaxOutlineLevel = info.GetOutlineLevel();
                }
            }

            if (hidden)
            {
                if (column == lastColumn && worksheet.GetOutline().SummaryColumnRight)
                {
                    info.SetCollapsed(true);
                    // No neighbour entry is made past MaxColumn, and none left of column 0 in the
                    // other branch.
                    if (column < MaxColumn)
                    {
                        index = FindColumnIndex(column + 1);
                        if (index > -1)
                        {
                            info = GetEntryAt(index);
                        }
                        else
                        {
                            info = InsertColumn(column + 1, -index - 1);
                            info.SetStyleIndex(DefaultStyle);
                        }
                        info.SetCollapsed(true);
                    }
                }
                else if (column == firstColumn && !worksheet.GetOutline().SummaryColumnRight)
                {
                    info.SetCollapsed(true);
                    if (column > 0)
                    {
                        index = FindColumnIndex(column - 1);
                        if (index > -1)
                        {
                            info = GetEntryAt(index);
                        }
                        else
                        {
                            info = InsertColumn(column - 1, -index - 1);
                            info.SetStyleIndex(DefaultStyle);
                        }
                        info.SetCollapsed(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the outline group containing column; a column without an entry or at level 0
    /// does nothing. From its entry it walks right, then left, over entries in adjacent columns,
    /// setting hidden on each whose level is at least the group's and stopping at the first lower
    /// level. The column just past the far edge on the summary side gets collapsed set to hidden.
    /// </summary>
    internal void ApplySummaryFlag(int column, bool hidden)
    {
        int index = FindColumnIndex(column);
        if (index < 0)
        {
            return;
        }
        ColumnInfo2 group = GetEntryAt(index);
        if (group.GetOutlineLevel() == 0)
        {
            return;
        }

        ColumnInfo2 edge = null;
        for (int i = index; i < Count; i++)
        {
            ColumnInfo2 info = GetEntryAt(i);
            // Position i matches column group + (i - index) only while the columns have no gap;
            // once a gap appears, no later entry can match.
            if (info.GetIndex() == group.GetIndex() + i - index)
            {
                if (group.GetOutlineLevel() <= info.GetOutlineLevel())
                {
                    info.SetHidden(hidden);
                    edge = info;
                }
                else
                {
                    // When showing with summary columns to the right, the edge entry next to a
                    // lower-level neighbour has its collapsed flag cleared.
                    if (hidden || !worksheet.GetOutline().IsSummaryColumnRight() || edge == null)
                    {
                        break;
                    }
                    edge.SetCollapsed(false);
                    break;
                }
            }
        }
        // Only when the last hidden entry is at the group's own level does the column after it,
        // created if needed, take the collapsed flag.
        if (worksheet.GetOutline().IsSummaryColumnRight() && edge != null && edge.GetIndex() < MaxColumn && edge.GetOutlineLevel() == group.GetOutlineLevel())
        {
            this[edge.GetIndex() + 1].SetCollapsed(hidden);
        }

        // The leftward walk starts its edge at the group itself, so with no matching entries to
        // the left the flag lands on the column just left of the group's entry.
        edge = group;
        for (int i = index - 1; i >= 0; i--)
        {
            ColumnInfo2 info = GetEntryAt(i);
            if (info.GetIndex() == group.GetIndex() - (index - i))
            {
                if (group.GetOutlineLevel() <= info.GetOutlineLevel())
                {
                    info.SetHidden(hidden);
                    edge = info;
                }
                else
                {
                    if (hidden || worksheet.GetOutline().IsSummaryColumnRight() || edge == null)
                    {
                        break;
                    }
                    edge.SetCollapsed(false);
                    break;
                }
            }
        }
        if (!worksheet.GetOutline().IsSummaryColumnRight() && edge != null && edge.GetIndex() > 0 && edge.GetOutlineLevel() == group.GetOutlineLevel())
        {
            this[edge.GetIndex() - 1].SetCollapsed(hidden);
        }
    }

    /// <summary>
    /// Unhides the hidden columns among column..column+count-1 and gives them the normalized width.
    /// When width is 0 or less, they get the standard width instead, but only if their stored width
    /// is 0. Visible columns are left alone. A column hidden only through the default entry first
    /// gets its own entry via the indexer.
    /// </summary>
    internal void SetWidthRange(int column, int count, double width)
    {
        if (width > 0d)
        {
            width = UnitConverter.NormalizeWidth(width, worksheet.workbook);
        }
        for (int i = 0; i < count; i++)
        {
            // IsHidden reads only the default entry; entries hidden on their own are caught by the
            // else branch.
            if (IsHidden(column + i))
            {
                ColumnInfo2 info = this[column + i];
                info.SetHidden(false);
                if (width > 0d)
                {
                    info.SetWidth(width);
                }
                else if (info.Width == 0d)
                {
                    info.Width = worksheet.GetDefaults().GetStandardWidth();
                }
            }
            else
            {
                ColumnInfo2 info = FindColumnInfo(column + i);
                if (info != null && info.IsHidden())
                {
                    info.SetHidden(false);
                    if (width > 0d)
                    {
                        info.SetWidth(width);
                    }
                    else if (info.Width == 0d)
                    {
                        info.Width = worksheet.GetDefaults().GetStandardWidth();
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when the style's horizontal alignment is center-across.
    /// </summary>
    private static bool IsCenterAcross(CellFormatTable2 formats, int styleIndex)
    {
        return formats.GetFormat(styleIndex).GetHorizontalAlignment() == Alignment8.CenterAcross;
    }

    /// <summary>
    /// Finds where a horizontal run starting at column ends, scanning entries below limit. With
    /// centerAcross false, it returns the first column at or after column that is not a
    /// center-across-styled entry. With it true, it skips gaps and entries with a style index at or
    /// below DefaultStyle, then returns the first entry with another alignment, or limit. index is
    /// a position hint that gets corrected to column's position or encoded insertion point.
    /// </summary>
    internal int ResolveColumnBoundary(bool centerAcross, int column, int index, int limit)
    {
        int count = Count;
        // A negative hint is decoded, checked against the entry there, and either re-encoded as a
        // miss or refined by searching from that position; a hint past the end becomes a miss at
        // the end.
        if (index < 0)
        {
            index = -index - 1;
            if (index < count)
            {
                int found = ((ColumnInfo2)InnerList[index]).GetIndex();
                if (found > column)
                {
                    index = -index - 1;
                }
                else if (found < column)
                {
                    index = BinarySearchIndex(column, index, count - 1);
                }
            }
            else
            {
                index = -index - 1;
            }
        }
        else if (index < count)
        {
            int found = ((ColumnInfo2)InnerList[index]).GetIndex();
            if (found > column)
            {
                index = -index - 1;
            }
            else if (found < column)
            {
                index = BinarySearchIndex(column, index, count - 1);
            }
        }
        else
        {
            index = -count - 1;
        }

        CellFormatTable2 formats = worksheet.workbook.GetCellFormats();
        // This branch runs when there is no default entry, column already lies in its zone, its
        // style index is at or below DefaultStyle, or its center-across state equals centerAcross.
        // In the zone case, a styled default's alignment replaces the flag.
        if (DefaultColumnInfo == null || column >= DefaultColumnInfo.GetIndex() || DefaultColumnInfo.GetStyleIndex() <= DefaultStyle
            || IsCenterAcross(formats, DefaultColumnInfo.GetStyleIndex()) == centerAcross)
        {
            if (DefaultColumnInfo != null && column >= DefaultColumnInfo.GetIndex() && DefaultColumnInfo.GetStyleIndex() > DefaultStyle)
            {
                centerAcross = IsCenterAcross(formats, DefaultColumnInfo.GetStyleIndex());
            }
            if (index < 0)
            {
                if (!centerAcross)
                {
                    return column;
                }
                index = -index - 1;
            }
            for (; index < count; index++)
            {
                ColumnInfo2 info = (ColumnInfo2)InnerList[index];
                if (info.GetIndex() >= limit)
                {
                    break;
                }
                if (!centerAcross && info.GetIndex() > column)
                {
                    return column;
                }
                if (info.GetStyleIndex() <= DefaultStyle)
                {
                    if (!centerAcross)
                    {
                        return info.GetIndex();
                    }
                }
                else if (!IsCenterAcross(formats, info.GetStyleIndex()))
                {
                    return info.GetIndex();
                }
                column = info.GetIndex() + 1;
            }
            if (centerAcross)
            {
                return limit;
            }
            return column;
        }

        // Otherwise the default entry starts right of column, with a styled alignment that differs
        // from the flag, so the scan must notice when it crosses that start; passedDefault records
        // that it has.
        bool passedDefault = false;
        if (index < 0)
        {
            if (!centerAcross)
            {
                return column;
            }
            index = -index - 1;
        }
        for (; index < count; index++)
        {
            ColumnInfo2 info = (ColumnInfo2)InnerList[index];
            if (info.GetIndex() >= limit)
            {
                break;
            }
            // At the first gap after column: before the default start, a non-center-across run
            // ends there, while a center-across run continues and, if the gap spans the default
            // start, ends there unless the default is center-across. A gap inside the default zone
            // ends the run unless the default is center-across, which turns the flag on.
            if (!passedDefault && info.GetIndex() > column)
            {
                if (column < DefaultColumnInfo.GetIndex())
                {
                    if (!centerAcross)
                    {
                        return column;
                    }
                    if (info.GetIndex() > DefaultColumnInfo.GetIndex())
                    {
                        if (!IsCenterAcross(formats, DefaultColumnInfo.GetStyleIndex()))
                        {
                            return DefaultColumnInfo.GetIndex();
                        }
                        passedDefault = true;
                    }
                }
                else
                {
                    if (!IsCenterAcross(formats, DefaultColumnInfo.GetStyleIndex()))
                    {
                        return column;
                    }
                    centerAcross = true;
                    passedDefault = true;
                }
            }
            if (info.GetStyleIndex() <= DefaultStyle)
            {
                if (!centerAcross)
                {
                    return info.GetIndex();
                }
            }
            else if (!IsCenterAcross(formats, info.GetStyleIndex()))
            {
                return info.GetIndex();
            }
            column = info.GetIndex() + 1;
        }

        // After the entries, once the default zone has been crossed, the run reaches limit;
        // otherwise the default start and its alignment decide, as in the gap case.
        if (passedDefault)
        {
            return limit;
        }
        if (column < DefaultColumnInfo.GetIndex())
        {
            if (!centerAcross)
            {
                return column;
            }
            if (!IsCenterAcross(formats, DefaultColumnInfo.GetStyleIndex()))
            {
                return DefaultColumnInfo.GetIndex();
            }
            return limit;
        }
        if (!IsCenterAcross(formats, DefaultColumnInfo.GetStyleIndex()))
        {
            return column;
        }
        return limit;
    }
}
