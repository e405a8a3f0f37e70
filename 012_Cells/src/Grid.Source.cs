/*
 * Paints border and style formats onto a grid of cells, region by region: the frozen block, the
 * header rows, their corner, and rows or columns whose entry in rowLabels or columnLabels starts
 * with one of several pooled prefixes. Most painted cells follow one sequence: build a fresh
 * BorderOptions and set its edge flags, take a selection of the cell's current style with
 * CreateSelection, merge a source format into it with MergeWithFlags under a numeric channel,
 * store the returned value in borderIndexes, and register the selection in layout.Outline so
 * StyleIndexes points at the new entry. Each merge starts from the style index an earlier call
 * left in StyleIndexes, so the order in which these methods run decides what ends up on each cell.
 * The Resolve helpers map a label's level to one of three formats and a channel number.
 */
using System;

internal sealed partial class BorderPainter3
{
    /// <summary>
    /// Merges format under channel 8 into every cell of the block made of all rowCount rows and
    /// columns 0 through DataTop - 1 - Top. It runs only when frozenColumns is set and leadingCount
    /// or trailingCount is positive. Each cell's position is passed to the flag helpers relative to
    /// the whole block, with rows measured against 0..rowCount-1 and columns against 0..lastColumn.
    /// </summary>
    private void ApplyRowFormulas(CellFormat7 format)
    {
        if (frozenColumns)
        {
            if (leadingCount > 0 || trailingCount > 0)
            {
                // Example: DataTop 3 and Top 0 give lastColumn 2, and the inclusive loop covers
                // columns 0, 1 and 2. If DataTop equals Top, lastColumn is -1 and no column is
                // touched.
                int lastColumn = layout.DataTop - 1 - layout.Top;
                for (int row = 0; row < rowCount; row++)
                {
                    for (int column = 0; column <= lastColumn; column++)
                    {
                        // A new BorderOptions is built for every cell so that flags set for one
                        // cell never carry over to the next.
                        BorderOptions options = new BorderOptions();
                        SetHorizontalFlags(options, row, 0, rowCount - 1);
                        SetVerticalFlags(options, column, 0, lastColumn);
                        // For the compact chart type FixedTop is set after SetHorizontalFlags has
                        // run, so that edge ends up fixed whatever the helper decided.
                        if (layout.Definition.GetChartType() == ChartType3.Compact)
                        {
                            options.FixedTop = true;
                        }
                        // The cell's current style is selected and merged with format.
                        // MergeWithFlags also receives the cell's previous border index, and its
                        // result replaces that index. Outline.Add runs after the merge, so the
                        // selection is registered in the state the merge left it, and the returned
                        // index becomes the cell's new style.
                        CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                        borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 8, borderIndexes[row, column]);
                        layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Merges format under channel 9 into the header rows, 0 through DataLeft - 1 - Left, across
    /// every column. It runs only when columnPhase is set. Unlike the frozen block there is no
    /// chart-type override, and each cell's flags are measured against the full row and column
    /// ranges of the block.
    /// </summary>
    private void ApplyColumnFormulas(CellFormat7 format)
    {
        if (columnPhase)
        {
            // Example: DataLeft 2 and Left 0 give lastRow 1, so rows 0 and 1 are painted, because
            // the bound is inclusive.
            int lastRow = layout.DataLeft - 1 - layout.Left;
            for (int row = 0; row <= lastRow; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    BorderOptions options = new BorderOptions();
                    SetHorizontalFlags(options, row, 0, lastRow);
                    SetVerticalFlags(options, column, 0, columnCount - 1);
                    CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                    borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 9, borderIndexes[row, column]);
                    layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                }
            }
        }
    }

    /// <summary>
    /// Paints the corner where the frozen columns meet the header rows, under channel 11. It needs
    /// frozenColumns, columnPhase and a positive trailingCount all at once.
    /// </summary>
    private void ApplyCornerFormulas(CellFormat7 format)
    {
        if (frozenColumns && columnPhase && trailingCount > 0)
        {
            // The row bound subtracts 2, one more than ApplyColumnFormulas, so the corner stops
            // one row above the last header row. Example: DataLeft 3 and Left 0 give lastRow 1
            // here, while the header block reaches row 2.
            int lastRow = layout.DataLeft - 2 - layout.Left;
            int lastColumn = layout.DataTop - 1 - layout.Top;
            for (int row = 0; row <= lastRow; row++)
            {
                for (int column = 0; column <= lastColumn; column++)
                {
                    BorderOptions options = new BorderOptions();
                    SetHorizontalFlags(options, row, 0, lastRow);
                    SetVerticalFlags(options, column, 0, lastColumn);
                    CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                    borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 11, borderIndexes[row, column]);
                    layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                }
            }
        }
    }

    /// <summary>
    /// Runs only when trailingCount exceeds 1. For each data column whose label starts with the
    /// pooled prefix, it reads a level from the label text after its 14th character. It then paints
    /// that column downward from row level to the last row, using the format and channel
    /// ResolveRowLink picks. A level of zero or less yields no source and leaves the column
    /// untouched, and a level at or beyond rowCount gives an empty row loop.
    /// </summary>
    private void PropagateRowLinks(CellFormat7 first, CellFormat7 second, CellFormat7 third)
    {
        if (trailingCount > 1)
        {
            // columnLabels is indexed relative to the first data column, so column firstColumn
            // reads entry 0.
            int firstColumn = layout.DataTop - layout.Top;
            for (int column = firstColumn; column < columnCount; column++)
            {
                string label = (string)columnLabels[column - firstColumn];
                if (label != null && label.StartsWith(StringPool.Lookup(-188061143)))
                {
                    // Substring throws if the label has fewer than 14 characters, and int.Parse
                    // throws if the remaining text is not an integer. Either one aborts the whole
                    // pass.
                    int level = int.Parse(label.Substring(14));
                    object[] link = ResolveRowLink(level, new CellFormat7[] { first, second, third });
                    CellFormat7 source = (CellFormat7)link[0];
                    int channel = (int)link[1];
                    // A null source means the level resolved to nothing, and the column keeps its
                    // style.
                    if (source != null)
                    {
                        for (int row = level; row < rowCount; row++)
                        {
                            BorderOptions options = new BorderOptions();
                            // Flags are measured against the run from level to rowCount - 1.
                            // FixedTop and FixedBottom are then set on every cell of the run,
                            // whatever its position.
                            SetHorizontalFlags(options, row, level, rowCount - 1);
                            options.FixedTop = true;
                            options.FixedBottom = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a level to one of three formats and a channel. Levels 1, 2 and 3 pick formats[0], [1]
    /// and [2] with channels 15, 16 and 17. Deeper levels alternate by parity between the second
    /// and third entries: 4 gives formats[1] with 16, and 5 gives formats[2] with 17. Zero or
    /// negative levels return a null format with channel 0, which callers treat as nothing to
    /// paint. The pair is boxed in a two-element object array that callers cast back.
    /// </summary>
    private object[] ResolveRowLink(int level, CellFormat7[] formats)
    {
        CellFormat7 format = null;
        int channel = 0;
        if (level == 1)
        {
            format = formats[0];
            channel = 15;
        }
        else if (level == 2)
        {
            format = formats[1];
            channel = 16;
        }
        else if (level == 3)
        {
            format = formats[2];
            channel = 17;
        }
        else if (level > 0)
        {
            if (level % 2 == 0)
            {
                format = formats[1];
                channel = 16;
            }
            else
            {
                format = formats[2];
                channel = 17;
            }
        }
        return new object[] { format, channel };
    }

    /// <summary>
    /// Runs only when leadingCount exceeds 1. It paints every column of each data row whose label
    /// equals the pooled string exactly, merging format under channel 18. Column-based flags are
    /// set first, then left and right are forced fixed. Other methods test the same pooled string
    /// with StartsWith, so a label that only begins with it is handled there but not here.
    /// </summary>
    private void ApplyHeaderFormulas(CellFormat7 format)
    {
        if (leadingCount > 1)
        {
            // rowLabels is indexed relative to the first data row, DataLeft - Left, so that row
            // reads entry 0.
            int firstRow = layout.DataLeft - layout.Left;
            for (int row = firstRow; row < rowCount; row++)
            {
                string label = (string)rowLabels[row - firstRow];
                // The comparison is ordinal string equality, so a null label never matches.
                if (label != null && label == StringPool.Lookup(-187869779))
                {
                    for (int column = 0; column < columnCount; column++)
                    {
                        BorderOptions options = new BorderOptions();
                        SetVerticalFlags(options, column, 0, columnCount - 1);
                        options.FixedLeft = true;
                        options.FixedRight = true;
                        CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                        borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 18, borderIndexes[row, column]);
                        layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each data row whose label starts with the second pooled prefix, this parses the level
    /// from the text after the 11th character and resolves it through ResolveColumnLink. It then
    /// paints the row from the column CountVisibleBefore returns for field level - 1 through the
    /// last column. The painted cells form one horizontal run for SetVerticalFlags, and left and
    /// right are then forced fixed.
    /// </summary>
    private void PropagateColumnLinks(CellFormat7 first, CellFormat7 second, CellFormat7 third)
    {
        if (leadingCount > 1)
        {
            int firstRow = layout.DataLeft - layout.Left;
            for (int row = firstRow; row < rowCount; row++)
            {
                string label = (string)rowLabels[row - firstRow];
                if (label != null && label.StartsWith(StringPool.Lookup(-188061077)))
                {
                    int level = int.Parse(label.Substring(11));
                    object[] link = ResolveColumnLink(level, new CellFormat7[] { first, second, third });
                    CellFormat7 source = (CellFormat7)link[0];
                    int channel = (int)link[1];
                    if (source != null)
                    {
                        // Example: level 2 selects the second format with channel 20, and the run
                        // starts at CountVisibleBefore(1). If that start lies past the last
                        // column, nothing is painted.
                        int startColumn = CountVisibleBefore(level - 1);
                        for (int column = startColumn; column < columnCount; column++)
                        {
                            BorderOptions options = new BorderOptions();
                            SetVerticalFlags(options, column, startColumn, columnCount - 1);
                            options.FixedLeft = true;
                            options.FixedRight = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Selection and level resolution match PropagateColumnLinks, but each run stops at column
    /// DataTop - 1 - Top. Only the frozen part of each matching row is painted, and the data
    /// columns keep their styles.
    /// </summary>
    private void PropagateSpanLinks(CellFormat7 first, CellFormat7 second, CellFormat7 third)
    {
        if (leadingCount > 1)
        {
            int firstRow = layout.DataLeft - layout.Left;
            for (int row = firstRow; row < rowCount; row++)
            {
                string label = (string)rowLabels[row - firstRow];
                if (label != null && label.StartsWith(StringPool.Lookup(-188061077)))
                {
                    int level = int.Parse(label.Substring(11));
                    object[] link = ResolveColumnLink(level, new CellFormat7[] { first, second, third });
                    CellFormat7 source = (CellFormat7)link[0];
                    int channel = (int)link[1];
                    if (source != null)
                    {
                        int startColumn = CountVisibleBefore(level - 1);
                        // Example: DataTop 3, Top 0 and a start column of 1 paint only columns 1
                        // and 2, and their flags treat them as a two-cell run.
                        int lastColumn = layout.DataTop - 1 - layout.Top;
                        for (int column = startColumn; column <= lastColumn; column++)
                        {
                            BorderOptions options = new BorderOptions();
                            SetVerticalFlags(options, column, startColumn, lastColumn);
                            options.FixedLeft = true;
                            options.FixedRight = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like PropagateColumnLinks, but the caller supplies the channel for each of the three
    /// formats as a Context3 value cast to int. The caller therefore decides which merge channel
    /// each level uses.
    /// </summary>
    private void PropagateMixedLinks(CellFormat7 first, Context3 firstChannel, CellFormat7 second, Context3 secondChannel, CellFormat7 third, Context3 thirdChannel)
    {
        if (leadingCount > 1)
        {
            int firstRow = layout.DataLeft - layout.Left;
            for (int row = firstRow; row < rowCount; row++)
            {
                string label = (string)rowLabels[row - firstRow];
                if (label != null && label.StartsWith(StringPool.Lookup(-188061077)))
                {
                    int level = int.Parse(label.Substring(11));
                    object[] link = ResolveMixedLink(level, new CellFormat7[] { first, second, third },
                        new int[] { (int)firstChannel, (int)secondChannel, (int)thirdChannel });
                    CellFormat7 source = (CellFormat7)link[0];
                    int channel = (int)link[1];
                    if (source != null)
                    {
                        int startColumn = CountVisibleBefore(level - 1);
                        for (int column = startColumn; column < columnCount; column++)
                        {
                            BorderOptions options = new BorderOptions();
                            SetVerticalFlags(options, column, startColumn, columnCount - 1);
                            options.FixedLeft = true;
                            options.FixedRight = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same level rules as ResolveRowLink, but the channel is read from channels at the
    /// same position as the chosen format. Level 6 therefore yields formats[1] with channels[1],
    /// and level 7 yields formats[2] with channels[2]. A level of zero or less gives a null format
    /// and channel 0.
    /// </summary>
    private object[] ResolveMixedLink(int level, CellFormat7[] formats, int[] channels)
    {
        CellFormat7 format = null;
        int channel = 0;
        if (level == 1)
        {
            format = formats[0];
            channel = channels[0];
        }
        else if (level == 2)
        {
            format = formats[1];
            channel = channels[1];
        }
        else if (level == 3)
        {
            format = formats[2];
            channel = channels[2];
        }
        else if (level > 0)
        {
            if (level % 2 == 0)
            {
                format = formats[1];
                channel = channels[1];
            }
            else
            {
                format = formats[2];
                channel = channels[2];
            }
        }
        return new object[] { format, channel };
    }

    /// <summary>
    /// Uses the same level rules as ResolveRowLink with channels 19, 20 and 21. Deeper even levels
    /// reuse the second pair and odd ones the third, so level 4 returns formats[1] with 20.
    /// </summary>
    private object[] ResolveColumnLink(int level, CellFormat7[] formats)
    {
        CellFormat7 format = null;
        int channel = 0;
        if (level == 1)
        {
            format = formats[0];
            channel = 19;
        }
        else if (level == 2)
        {
            format = formats[1];
            channel = 20;
        }
        else if (level == 3)
        {
            format = formats[2];
            channel = 21;
        }
        else if (level > 0)
        {
            if (level % 2 == 0)
            {
                format = formats[1];
                channel = 20;
            }
            else
            {
                format = formats[2];
                channel = 21;
            }
        }
        return new object[] { format, channel };
    }

    /// <summary>
    /// Runs two passes over the header rows, and only when columnPhase is set and trailingCount is
    /// positive. The first pass paints each labelled data column vertically from row level down to
    /// the last header row. The second pass walks header rows from 1 onward and paints each one
    /// horizontally. It splits the row into runs around columns whose label level is at most the
    /// row number, and those columns are left out of that row.
    /// </summary>
    private void ApplyRangeFormulas(CellFormat7 first, CellFormat7 second, CellFormat7 third)
    {
        if (columnPhase && trailingCount > 0)
        {
            int firstColumn = layout.DataTop - layout.Top;
            CellFormat7 source = null;
            int channel;
            for (int column = firstColumn; column < columnCount; column++)
            {
                channel = 0;
                string label = (string)columnLabels[column - firstColumn];
                if (label != null && label.StartsWith(StringPool.Lookup(-188061143)))
                {
                    int level = int.Parse(label.Substring(14));
                    // ResolveSpanLink supplies channel 22, 23 or 24 depending on the level.
                    object[] link = ResolveSpanLink(level, new CellFormat7[] { first, second, third });
                    if (link != null)
                    {
                        source = (CellFormat7)link[0];
                        channel = (int)link[1];
                    }
                    if (source != null)
                    {
                        int lastRow = layout.DataLeft - 1 - layout.Left;
                        // Example: a label with level 2 and lastRow 3 paints rows 2 and 3 of that
                        // column. Flags are measured against the run 2..3, and top and bottom are
                        // forced fixed.
                        for (int row = level; row <= lastRow; row++)
                        {
                            BorderOptions options = new BorderOptions();
                            SetHorizontalFlags(options, row, level, lastRow);
                            options.FixedTop = true;
                            options.FixedBottom = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }

            // The second pass keeps the header row bound but recomputes the last data column. When
            // column totals are shown, a Columns axis with trailingCount above 1 trims spanOffset
            // columns, and any other axis trims one. Example: columnCount 10, totals shown,
            // Columns axis, trailingCount 2 and spanOffset 2 give lastColumn 7, while the other
            // axis gives 8.
            int endRow = layout.DataLeft - 1 - layout.Left;
            source = null;
            channel = 0;
            int lastColumn = columnCount - 1;
            if (layout.ShowColumnTotals())
            {
                if (axis == LayoutMode.Columns)
                {
                    if (trailingCount > 1)
                    {
                        lastColumn -= spanOffset;
                    }
                }
                else
                {
                    lastColumn--;
                }
            }
            // Row 0 is not painted here. Each later header row uses its own row number as the
            // level, so row 1 takes the first format, row 2 the second and row 3 the third, and
            // deeper rows alternate.
            for (int row = 1; row <= endRow; row++)
            {
                object[] link = ResolveSpanLink(row, new CellFormat7[] { first, second, third });
                if (link != null)
                {
                    source = (CellFormat7)link[0];
                    channel = (int)link[1];
                }
                if (source != null)
                {
                    // pending, skipNext, rangeStart and rangeEnd split the row into runs. A
                    // qualifying column is left unpainted, and a new run starts after it. When the
                    // next column qualifies, the current cell closes its run at itself and that
                    // next column is skipped. Example: columns 2 to 6 with only column 4
                    // qualifying give columns 2 and 3 the run 2..3, skip column 4, and give
                    // columns 5 and 6 the run 5..6.
                    int pending = -1;
                    int rangeStart = firstColumn;
                    int rangeEnd = lastColumn;
                    bool skipNext = false;
                    for (int column = firstColumn; column <= lastColumn; column++)
                    {
                        if (skipNext)
                        {
                            skipNext = false;
                            continue;
                        }
                        // A run start recorded on an earlier column takes effect here, reopening
                        // the run up to lastColumn until another split shortens it.
                        if (pending != -1)
                        {
                            rangeStart = pending;
                            rangeEnd = lastColumn;
                            pending = -1;
                        }
                        string label = (string)columnLabels[column - firstColumn];
                        if (label != null && label.StartsWith(StringPool.Lookup(-188061143)) && int.Parse(label.Substring(14)) <= row)
                        {
                            pending = column + 1;
                        }
                        else
                        {
                            // Looking one column ahead lets the last cell before a split know it
                            // ends its run before its flags are computed. The last column has no
                            // neighbour to check.
                            if (column < lastColumn)
                            {
                                label = (string)columnLabels[column + 1 - firstColumn];
                                if (label != null && label.StartsWith(StringPool.Lookup(-188061143)) && int.Parse(label.Substring(14)) <= row)
                                {
                                    skipNext = true;
                                    pending = column + 2;
                                    rangeEnd = column;
                                }
                            }
                            BorderOptions options = new BorderOptions();
                            SetVerticalFlags(options, column, rangeStart, rangeEnd);
                            options.FixedLeft = true;
                            options.FixedRight = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same level rules as ResolveRowLink with channels 22, 23 and 24. The returned array
    /// is never null, and a level of zero or less gives a null format with channel 0.
    /// </summary>
    private object[] ResolveSpanLink(int level, CellFormat7[] formats)
    {
        CellFormat7 format = null;
        int channel = 0;
        if (level == 1)
        {
            format = formats[0];
            channel = 22;
        }
        else if (level == 2)
        {
            format = formats[1];
            channel = 23;
        }
        else if (level == 3)
        {
            format = formats[2];
            channel = 24;
        }
        else if (level > 0)
        {
            if (level % 2 == 0)
            {
                format = formats[1];
                channel = 23;
            }
            else
            {
                format = formats[2];
                channel = 24;
            }
        }
        return new object[] { format, channel };
    }

    /// <summary>
    /// Runs only when frozenColumns is set and leadingCount exceeds 1. The first phase gives each
    /// row field except the last a frozen column and paints it down the data rows with the format
    /// PickStyleSlot chooses by field index. Runs are split at group labels found in rowLabels. The
    /// second phase styles rows whose label starts with the fourth pooled prefix, for the collapsed
    /// fields that label lists.
    /// </summary>
    private void ApplyRowLinks(CellFormat7 first, CellFormat7 second, CellFormat7 third)
    {
        if (frozenColumns && leadingCount > 1)
        {
            int firstRow = layout.DataLeft - layout.Left;
            int lastRow = rowCount - 1;
            // When row totals are shown, the Rows axis trims spanOffset rows from the end and any
            // other axis trims one. Example: rowCount 12 and spanOffset 2 on the Rows axis give
            // lastRow 9.
            if (layout.ShowRowTotals())
            {
                if (axis == LayoutMode.Rows)
                {
                    if (leadingCount > 1)
                    {
                        lastRow -= spanOffset;
                    }
                }
                else
                {
                    lastRow--;
                }
            }
            // targetColumn is the frozen column the current field paints, and startRow is the
            // first row it covers. Both advance as fields are walked, so the column a field lands
            // on depends on earlier collapsed or hidden fields. Example: if field 0 is collapsed
            // but not hidden, field 1 paints column 1, starting one row below firstRow.
            int targetColumn = 0;
            int startRow = firstRow;
            for (int field = 0; field < leadingCount - 1; field++)
            {
                ColumnInfo5 info = layout.RowFields()[field];
                if (!info.IsCollapsed())
                {
                    CellFormat7 source = null;
                    int channel = 0;
                    object[] slot = PickStyleSlot(field, new CellFormat7[] { first, second, third });
                    if (slot != null)
                    {
                        source = (CellFormat7)slot[0];
                        channel = (int)slot[1];
                    }
                    // A field with no format still uses up its column, so later fields keep their
                    // positions.
                    if (source == null)
                    {
                        targetColumn++;
                    }
                    else
                    {
                        // Rows labelled with the second prefix at level field + 1 or less, and
                        // rows with the third prefix, are not painted, and a new run starts after
                        // them. The one-row look-ahead closes the current run before such a row
                        // and skips it.
                        int pending = -1;
                        bool skipNext = false;
                        int rangeStart = startRow;
                        int rangeEnd = lastRow;
                        for (int row = startRow; row <= lastRow; row++)
                        {
                            if (skipNext)
                            {
                                skipNext = false;
                                continue;
                            }
                            if (pending != -1)
                            {
                                rangeStart = pending;
                                rangeEnd = lastRow;
                                pending = -1;
                            }
                            string label = (string)rowLabels[row - firstRow];
                            if (label != null)
                            {
                                if (label.StartsWith(StringPool.Lookup(-188061077)))
                                {
                                    if (int.Parse(label.Substring(11)) <= field + 1)
                                    {
                                        pending = row + 1;
                                        continue;
                                    }
                                }
                                else if (label.StartsWith(StringPool.Lookup(-187869779)))
                                {
                                    pending = row + 1;
                                    continue;
                                }
                            }
                            if (row < lastRow)
                            {
                                label = (string)rowLabels[row + 1 - firstRow];
                                if (label != null)
                                {
                                    if (label.StartsWith(StringPool.Lookup(-188061077)))
                                    {
                                        if (int.Parse(label.Substring(11)) <= field + 1)
                                        {
                                            skipNext = true;
                                            pending = row + 2;
                                            rangeEnd = row;
                                        }
                                    }
                                    else if (label.StartsWith(StringPool.Lookup(-187869779)))
                                    {
                                        skipNext = true;
                                        pending = row + 2;
                                        rangeEnd = row;
                                    }
                                    else if (label.StartsWith(StringPool.Lookup(-188060775)))
                                    {
                                        // When the next row has the fourth prefix, its text after
                                        // the 11th character is split on '+' and passed to
                                        // ParseIndices. If any parsed level is at most field + 1,
                                        // the current row ends its run. The next row is still
                                        // painted, as the first row of a new run. A null result
                                        // from ParseIndices leaves the run alone.
                                        int[] levels = ParseIndices(label.Substring(11).Split(new char[] { '+' }));
                                        if (levels != null)
                                        {
                                            for (int i = 0; i < levels.Length; i++)
                                            {
                                                if (levels[i] <= field + 1)
                                                {
                                                    pending = row + 1;
                                                    rangeEnd = row;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            BorderOptions options = new BorderOptions();
                            SetHorizontalFlags(options, row, rangeStart, rangeEnd);
                            options.FixedTop = true;
                            options.FixedBottom = true;
                            // Only the cell in targetColumn is merged here. The same run flags
                            // apply down the whole column for this field.
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, targetColumn]);
                            borderIndexes[row, targetColumn] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, targetColumn]);
                            layout.StyleIndexes[row, targetColumn] = layout.Outline.Add(cellFormat);
                            // When GetStyleKind returns 0 and targetColumn equals DataTop - 2, the
                            // same source is also merged into columns targetColumn + 1 through
                            // layout.Bottom of this row. Those cells reuse the horizontal flags,
                            // but top and bottom are no longer forced. Example: DataTop 3 and
                            // targetColumn 1 extend the merge from column 2 to Bottom.
                            if (layout.GetStyleKind() == 0 && targetColumn + 2 == layout.DataTop)
                            {
                                options.FixedTop = false;
                                options.FixedBottom = false;
                                for (int extra = targetColumn + 1; extra <= layout.Bottom; extra++)
                                {
                                    CellFormat7 extraFormat = CreateSelection(layout.StyleIndexes[row, extra]);
                                    borderIndexes[row, extra] = CellFormatMerger.MergeWithFlags(extraFormat, source, options, channel, borderIndexes[row, extra]);
                                    layout.StyleIndexes[row, extra] = layout.Outline.Add(extraFormat);
                                }
                            }
                        }
                        targetColumn++;
                    }
                }
                else
                {
                    startRow++;
                    if (!info.IsHidden())
                    {
                        targetColumn++;
                    }
                }
            }

            // Second phase: rows whose label starts with the fourth prefix get formats for each
            // collapsed field they list. A list holding only leadingCount is skipped. Entries
            // before the last get a single cell at the field's visible column, with all four edges
            // fixed. The last entry, unless it equals leadingCount, spans from that column to the
            // last column, or to DataTop - 1 - Top when IsTailExpanded holds for the field.
            for (int row = firstRow; row <= lastRow; row++)
            {
                string label = (string)rowLabels[row - firstRow];
                if (label != null && label.StartsWith(StringPool.Lookup(-188060775)))
                {
                    int[] levels = ParseIndices(label.Substring(11).Split(new char[] { '+' }));
                    if (levels != null)
                    {
                        if (levels.Length != 1 || levels[levels.Length - 1] != leadingCount)
                        {
                            for (int i = 0; i < levels.Length; i++)
                            {
                                // Listed levels are 1-based. Field levels[i] - 1 is looked up, so
                                // each level must lie between 1 and the number of row fields.
                                if (layout.RowFields()[levels[i] - 1].IsCollapsed())
                                {
                                    CellFormat7 source = null;
                                    int channel = 0;
                                    object[] slot = PickStyleSlot(levels[i] - 1, new CellFormat7[] { first, second, third });
                                    if (slot != null)
                                    {
                                        source = (CellFormat7)slot[0];
                                        channel = (int)slot[1];
                                    }
                                    if (source != null)
                                    {
                                        int startColumn = CountVisibleBefore(levels[i] - 1);
                                        if (i != levels.Length - 1)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            options.FixedLeft = true;
                                            options.FixedRight = true;
                                            options.FixedTop = true;
                                            options.FixedBottom = true;
                                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, startColumn]);
                                            borderIndexes[row, startColumn] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, startColumn]);
                                            layout.StyleIndexes[row, startColumn] = layout.Outline.Add(cellFormat);
                                        }
                                        else if (levels[i] != leadingCount)
                                        {
                                            // The span reaches the final column by default.
                                            // IsTailExpanded narrows it to the end of the frozen
                                            // block, and the span's flags follow whichever bound
                                            // applies.
                                            int endColumn = columnCount - 1;
                                            if (IsTailExpanded(levels[i] - 1))
                                            {
                                                endColumn = layout.DataTop - 1 - layout.Top;
                                            }
                                            for (int column = startColumn; column <= endColumn; column++)
                                            {
                                                BorderOptions options = new BorderOptions();
                                                SetVerticalFlags(options, column, startColumn, endColumn);
                                                options.FixedLeft = true;
                                                options.FixedRight = true;
                                                CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                                                borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                                                layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only when leadingCount exceeds 1. It paints data rows that sit directly above a group
    /// label. A row qualifies when it is not itself a second- or third-prefix row and the next row
    /// starts with the second or third prefix, or starts with the fourth prefix and lists any level
    /// at most leadingCount - 1. Qualifying rows merge format under DefaultLimit with only
    /// FixedRight set, across columns DataTop - 1 - Top to the last column.
    /// </summary>
    private void ApplyEdgeFormulas(CellFormat7 format)
    {
        if (leadingCount > 1)
        {
            int firstColumn = layout.DataTop - 1 - layout.Top;
            int lastColumn = columnCount - 1;
            int firstRow = layout.DataLeft - layout.Left;
            // lastLevel + 1 equals leadingCount - 1. With leadingCount 3, a fourth-prefix list
            // containing 1 or 2 qualifies, but a list holding only 3 does not.
            int lastLevel = leadingCount - 2;
            for (int row = firstRow; row < rowCount; row++)
            {
                bool closesGroup = false;
                string label = (string)rowLabels[row - firstRow];
                // && binds tighter than ||, so the test reads: no label, or a label starting with
                // neither the second nor the third prefix.
                if (label == null || !label.StartsWith(StringPool.Lookup(-188061077)) && !label.StartsWith(StringPool.Lookup(-187869779)))
                {
                    // The final row never has a following label, so it is never painted by this
                    // pass.
                    if (row < rowCount - 1)
                    {
                        label = (string)rowLabels[row + 1 - firstRow];
                        if (label != null)
                        {
                            if (label.StartsWith(StringPool.Lookup(-188061077)))
                            {
                                closesGroup = true;
                            }
                            else if (label.StartsWith(StringPool.Lookup(-187869779)))
                            {
                                closesGroup = true;
                            }
                            else if (label.StartsWith(StringPool.Lookup(-188060775)))
                            {
                                int[] levels = ParseIndices(label.Substring(11).Split(new char[] { '+' }));
                                if (levels != null)
                                {
                                    for (int i = 0; i < levels.Length; i++)
                                    {
                                        if (levels[i] <= lastLevel + 1)
                                        {
                                            closesGroup = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (closesGroup)
                    {
                        BorderOptions options = new BorderOptions();
                        options.FixedRight = true;
                        for (int column = firstColumn; column <= lastColumn; column++)
                        {
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            // Only FixedRight is set, and no position-based flags are computed, so
                            // every cell in the row receives the same options.
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, DefaultLimit, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds alignment formats for group label rows, whatever leadingCount is. For a fourth-prefix
    /// row this is done for each listed level, and for a second-prefix row for its single level.
    /// The cell at CountVisibleBefore(level - 1) is merged under channel 25 with default options.
    /// The format comes from CellStyleFactory.CreateAligned, using CountVisibleAfter(level - 1) and
    /// the right-to-left setting. A row whose label equals the fifth pooled string gets the same
    /// treatment at column 0, with depth 0 under channel 29.
    /// </summary>
    private void ApplyRefFormulas()
    {
        int firstRow = layout.DataLeft - layout.Left;
        int lastRow = rowCount - 1;
        // When AllSpansClear holds for the row fields, cells whose depth is 0 are left alone. The
        // exact-match case, whose depth is always 0, is then skipped entirely.
        bool allClear = AllSpansClear(layout.RowFields());
        for (int row = firstRow; row <= lastRow; row++)
        {
            string label = (string)rowLabels[row - firstRow];
            if (label != null)
            {
                if (label.StartsWith(StringPool.Lookup(-188060775)))
                {
                    int[] levels = ParseIndices(label.Substring(11).Split(new char[] { '+' }));
                    for (int i = 0; i < levels.Length; i++)
                    {
                        int column = CountVisibleBefore(levels[i] - 1);
                        int depth = CountVisibleAfter(levels[i] - 1);
                        if (!allClear || depth != 0)
                        {
                            // A new aligned format is built for each cell, because its depth
                            // depends on the level being styled.
                            CellFormat7 format = CellStyleFactory.CreateAligned(context, depth, parseContext.IsRightToLeft());
                            BorderOptions options = new BorderOptions();
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 25, borderIndexes[row, column]);
                            layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                        }
                    }
                }
                else if (label.StartsWith(StringPool.Lookup(-188061077)))
                {
                    int level = int.Parse(label.Substring(11));
                    int column = CountVisibleBefore(level - 1);
                    int depth = CountVisibleAfter(level - 1);
                    if (!allClear || depth != 0)
                    {
                        CellFormat7 format = CellStyleFactory.CreateAligned(context, depth, parseContext.IsRightToLeft());
                        BorderOptions options = new BorderOptions();
                        CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                        borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 25, borderIndexes[row, column]);
                        layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                    }
                }
                else if (label == StringPool.Lookup(-188060787))
                {
                    // The exact-match label always targets the first column.
                    int column = 0;
                    if (!allClear)
                    {
                        CellFormat7 format = CellStyleFactory.CreateAligned(context, 0, parseContext.IsRightToLeft());
                        BorderOptions options = new BorderOptions();
                        CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                        borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 29, borderIndexes[row, column]);
                        layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only when frozenColumns is set and leadingCount exceeds 1. It is a fuller row header
    /// pass with separate format triples. The inner formats paint each expanded field's column as
    /// in ApplyRowLinks, except that a following fourth-prefix row does not split the run and
    /// nothing spreads past the column. The span formats stretch the last listed collapsed level of
    /// a fourth-prefix row across that row, and the edge formats go to the last column. totalFormat
    /// and totalEdgeFormat style entries equal to leadingCount.
    /// </summary>
    private void PropagateAllLinks(CellFormat7 innerFirst, CellFormat7 spanFirst, CellFormat7 edgeFirst,
        CellFormat7 innerSecond, CellFormat7 spanSecond, CellFormat7 edgeSecond,
        CellFormat7 innerThird, CellFormat7 spanThird, CellFormat7 edgeThird,
        CellFormat7 totalFormat, CellFormat7 totalEdgeFormat)
    {
        if (frozenColumns && leadingCount > 1)
        {
            int firstRow = layout.DataLeft - layout.Left;
            int lastRow = rowCount - 1;
            if (layout.ShowRowTotals())
            {
                if (axis == LayoutMode.Rows)
                {
                    if (leadingCount > 1)
                    {
                        lastRow -= spanOffset;
                    }
                }
                else
                {
                    lastRow--;
                }
            }
            int targetColumn = 0;
            int startRow = firstRow;
            for (int field = 0; field < leadingCount - 1; field++)
            {
                ColumnInfo5 info = layout.RowFields()[field];
                if (!info.IsCollapsed())
                {
                    CellFormat7 source = null;
                    int channel = 0;
                    // Only the inner triple feeds this first phase, and PickStyleSlot chooses from
                    // it by field index.
                    object[] slot = PickStyleSlot(field, new CellFormat7[] { innerFirst, innerSecond, innerThird });
                    if (slot != null)
                    {
                        source = (CellFormat7)slot[0];
                        channel = (int)slot[1];
                    }
                    if (source != null)
                    {
                        int pending = -1;
                        bool skipNext = false;
                        int rangeStart = startRow;
                        int rangeEnd = lastRow;
                        for (int row = startRow; row <= lastRow; row++)
                        {
                            if (skipNext)
                            {
                                skipNext = false;
                                continue;
                            }
                            if (pending != -1)
                            {
                                rangeStart = pending;
                                rangeEnd = lastRow;
                                pending = -1;
                            }
                            string label = (string)rowLabels[row - firstRow];
                            if (label != null)
                            {
                                if (label.StartsWith(StringPool.Lookup(-188061077)))
                                {
                                    if (int.Parse(label.Substring(11)) <= field + 1)
                                    {
                                        pending = row + 1;
                                        continue;
                                    }
                                }
                                else if (label.StartsWith(StringPool.Lookup(-187869779)))
                                {
                                    pending = row + 1;
                                    continue;
                                }
                            }
                            if (row < lastRow)
                            {
                                label = (string)rowLabels[row + 1 - firstRow];
                                if (label != null)
                                {
                                    if (label.StartsWith(StringPool.Lookup(-188061077)))
                                    {
                                        if (int.Parse(label.Substring(11)) <= field + 1)
                                        {
                                            skipNext = true;
                                            pending = row + 2;
                                            rangeEnd = row;
                                        }
                                    }
                                    else if (label.StartsWith(StringPool.Lookup(-187869779)))
                                    {
                                        skipNext = true;
                                        pending = row + 2;
                                        rangeEnd = row;
                                    }
                                }
                            }
                            BorderOptions options = new BorderOptions();
                            SetHorizontalFlags(options, row, rangeStart, rangeEnd);
                            options.FixedTop = true;
                            options.FixedBottom = true;
                            CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, targetColumn]);
                            borderIndexes[row, targetColumn] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, targetColumn]);
                            layout.StyleIndexes[row, targetColumn] = layout.Outline.Add(cellFormat);
                        }
                    }
                    // The column advances once for every expanded field, with or without a format,
                    // so later fields keep their positions.
                    targetColumn++;
                }
                else
                {
                    startRow++;
                    if (!info.IsHidden())
                    {
                        targetColumn++;
                    }
                }
            }

            // Second phase: each level listed in a fourth-prefix row is styled at the field's
            // visible column, which CountVisibleBefore gives for level - 1.
            for (int row = firstRow; row <= lastRow; row++)
            {
                string label = (string)rowLabels[row - firstRow];
                if (label != null && label.StartsWith(StringPool.Lookup(-188060775)))
                {
                    int[] levels = ParseIndices(label.Substring(11).Split(new char[] { '+' }));
                    for (int i = 0; i < levels.Length; i++)
                    {
                        int column = CountVisibleBefore(levels[i] - 1);
                        // A level equal to leadingCount refers to the last row field. totalFormat
                        // goes to its visible column and totalEdgeFormat to the last column, both
                        // with all four edges fixed under channel 27. Each is applied only when it
                        // is not null.
                        if (levels[i] == leadingCount)
                        {
                            if (totalFormat != null)
                            {
                                BorderOptions options = new BorderOptions();
                                options.FixedLeft = true;
                                options.FixedRight = true;
                                options.FixedTop = true;
                                options.FixedBottom = true;
                                CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                                borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, totalFormat, options, 27, borderIndexes[row, column]);
                                layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                            }
                            if (totalEdgeFormat != null)
                            {
                                BorderOptions options = new BorderOptions();
                                options.FixedLeft = true;
                                options.FixedRight = true;
                                options.FixedTop = true;
                                options.FixedBottom = true;
                                CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, columnCount - 1]);
                                borderIndexes[row, columnCount - 1] = CellFormatMerger.MergeWithFlags(cellFormat, totalEdgeFormat, options, 27, borderIndexes[row, columnCount - 1]);
                                layout.StyleIndexes[row, columnCount - 1] = layout.Outline.Add(cellFormat);
                            }
                        }
                        else if (layout.RowFields()[levels[i] - 1].IsCollapsed())
                        {
                            CellFormat7 source = null;
                            int channel = 0;
                            if (i != levels.Length - 1)
                            {
                                object[] slot = PickStyleSlot(levels[i] - 1, new CellFormat7[] { innerFirst, innerSecond, innerThird });
                                if (slot != null)
                                {
                                    source = (CellFormat7)slot[0];
                                    channel = (int)slot[1];
                                }
                                if (source != null)
                                {
                                    BorderOptions options = new BorderOptions();
                                    options.FixedLeft = true;
                                    options.FixedRight = true;
                                    options.FixedTop = true;
                                    options.FixedBottom = true;
                                    CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                                    borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                                    layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                                }
                                // source is cleared between steps, so when PickStyleSlot returns
                                // null for a later triple, an earlier step's format is not applied
                                // again.
                                source = null;
                            }
                            else
                            {
                                object[] slot = PickStyleSlot(levels[i] - 1, new CellFormat7[] { spanFirst, spanSecond, spanThird });
                                if (slot != null)
                                {
                                    source = (CellFormat7)slot[0];
                                    channel = (int)slot[1];
                                }
                                if (source != null)
                                {
                                    // Example: with IsTailExpanded true, DataTop 4 and Top 0, the
                                    // span runs from the start column to column 3. Otherwise it
                                    // reaches columnCount - 1.
                                    int endColumn = columnCount - 1;
                                    if (IsTailExpanded(levels[i] - 1))
                                    {
                                        endColumn = layout.DataTop - 1 - layout.Top;
                                    }
                                    for (int spanColumn = column; spanColumn <= endColumn; spanColumn++)
                                    {
                                        BorderOptions spanOptions = new BorderOptions();
                                        SetVerticalFlags(spanOptions, spanColumn, column, endColumn);
                                        spanOptions.FixedLeft = true;
                                        spanOptions.FixedRight = true;
                                        CellFormat7 spanFormat = CreateSelection(layout.StyleIndexes[row, spanColumn]);
                                        borderIndexes[row, spanColumn] = CellFormatMerger.MergeWithFlags(spanFormat, source, spanOptions, channel, borderIndexes[row, spanColumn]);
                                        layout.StyleIndexes[row, spanColumn] = layout.Outline.Add(spanFormat);
                                    }
                                    source = null;
                                }

                                slot = PickStyleSlot(levels[i] - 1, new CellFormat7[] { innerFirst, innerSecond, innerThird });
                                if (slot != null)
                                {
                                    source = (CellFormat7)slot[0];
                                    channel = (int)slot[1];
                                }
                                if (source != null)
                                {
                                    BorderOptions options = new BorderOptions();
                                    options.FixedLeft = true;
                                    options.FixedRight = true;
                                    options.FixedTop = true;
                                    options.FixedBottom = true;
                                    CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, column]);
                                    borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, column]);
                                    layout.StyleIndexes[row, column] = layout.Outline.Add(cellFormat);
                                    // This step applies to the outline chart type without a custom
                                    // style, when a next row exists in rowLabels and its label is
                                    // missing or does not contain the fourth pooled string
                                    // anywhere. The cells to the right of the start column then
                                    // take over the start cell's registered style. The first of
                                    // them keeps its own alignments. Every later column reuses
                                    // that single new index, so all of them share the first
                                    // neighbour's alignment.
                                    if (!layout.HasCustomStyle && layout.Definition.GetChartType() == ChartType3.Outline
                                        && row + 1 - firstRow < rowLabels.Count
                                        && (rowLabels[row + 1 - firstRow] == null
                                            || ((string)rowLabels[row + 1 - firstRow]).IndexOf(StringPool.Lookup(-188060775)) == -1))
                                    {
                                        int sharedIndex = 0;
                                        for (int nextColumn = column + 1; nextColumn < columnCount; nextColumn++)
                                        {
                                            if (sharedIndex == 0)
                                            {
                                                CellFormat7 nextFormat = CreateSelection(layout.StyleIndexes[row, nextColumn]);
                                                Alignment8 horizontal = nextFormat.GetHorizontalAlignment();
                                                Alignment8 vertical = nextFormat.GetVerticalAlignment();
                                                CellFormat7 baseFormat = layout.Outline[layout.StyleIndexes[row, column]];
                                                // Copy overwrites the selection from the start
                                                // cell's Outline entry, so both alignments are read
                                                // beforehand and written back afterwards.
                                                nextFormat.Copy(baseFormat, (CopyContext)null);
                                                nextFormat.SetHorizontalAlignment(horizontal);
                                                nextFormat.SetVerticalAlignment(vertical);
                                                sharedIndex = layout.Outline.Add(nextFormat);
                                            }
                                            // These cells get only a style index. borderIndexes is
                                            // not updated for them.
                                            layout.StyleIndexes[row, nextColumn] = sharedIndex;
                                        }
                                    }
                                }
                                source = null;

                                // The edge triple is applied last, so its merge sees everything
                                // the span and inner steps left on the final column.
                                slot = PickStyleSlot(levels[i] - 1, new CellFormat7[] { edgeFirst, edgeSecond, edgeThird });
                                if (slot != null)
                                {
                                    source = (CellFormat7)slot[0];
                                    channel = (int)slot[1];
                                }
                                if (source != null)
                                {
                                    BorderOptions options = new BorderOptions();
                                    options.FixedLeft = true;
                                    options.FixedRight = true;
                                    options.FixedTop = true;
                                    options.FixedBottom = true;
                                    CellFormat7 cellFormat = CreateSelection(layout.StyleIndexes[row, columnCount - 1]);
                                    borderIndexes[row, columnCount - 1] = CellFormatMerger.MergeWithFlags(cellFormat, source, options, channel, borderIndexes[row, columnCount - 1]);
                                    layout.StyleIndexes[row, columnCount - 1] = layout.Outline.Add(cellFormat);
                                    source = null;
                                    // For the tabular chart type without a custom style, columns
                                    // from DataTop - column up to the one before the last take the
                                    // last column's style index directly, without touching
                                    // borderIndexes. Example: DataTop 3 and column 1 copy into
                                    // columns 2 through columnCount - 2.
                                    if (!layout.HasCustomStyle && layout.Definition.GetChartType() == ChartType3.Tabular)
                                    {
                                        for (int fillColumn = layout.DataTop - column; fillColumn < columnCount - 1; fillColumn++)
                                        {
                                            layout.StyleIndexes[row, fillColumn] = layout.StyleIndexes[row, columnCount - 1];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
