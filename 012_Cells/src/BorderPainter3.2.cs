/*
 * Applies a table style's formats to a grid of per-cell format entries and, when bands are
 * present, to a two-column band grid, then runs ResolveBorderConflicts and
 * ResolveBorderConflictsOrdered over the results. ApplyRules runs the preparation steps and then
 * takes one of two branches: with a custom style it reads numbered format slots and merges them
 * cell by cell in a fixed order; otherwise it picks one of the built-in ApplyLayout methods by the
 * layout's type value. Every merge follows the same pattern: build a BorderOptions with position
 * flags, copy the cell's current entry with CreateSelection, merge the new format into that copy
 * with CellFormatMerger.MergeWithFlags, store the returned index in borderIndexes or bandIndex,
 * and write the merged format back through layout.Outline.bbws. Each step reads what earlier steps
 * wrote, so the order of the steps decides which format wins where regions overlap.
 */
using System;

internal sealed partial class BorderPainter3
{
    /// <summary>
    /// Runs the whole styling pass for the current layout. The early return, taken when a custom
    /// style has no style object, also skips the conflict-resolution calls at the end, so in that
    /// case the grids keep only what the preparation steps and ApplyRefFormulas produced. In the
    /// built-in branch, a type value that matches no case merges nothing but still reaches conflict
    /// resolution.
    /// </summary>
    internal void ApplyRules()
    {
        context.bcwg().apmv.zne();
        // The loops below index layout.amnk and borderIndexes by rowCount and columnCount, and
        // layout.RowOffsets and bandIndex by bandCount and 2. These sizes must agree by the time
        // either branch starts, or the indexing goes out of range.
        PrepareLayout();
        PrepareBands();
        PrepareIndexes();
        if (layout.HasCustomStyle)
        {
            // ApplyRefFormulas runs before the null-style check, so it takes effect even when the
            // method returns on the next lines.
            ApplyRefFormulas();
            if (layout.GetStyle() == null)
            {
                return;
            }

            // a and b are the row and column of the cell loop below. They are declared here,
            // outside the loop headers.
            int a, b;

            // Each slot is read the same way: look up the style's selection state for a numbered
            // slot, then take its selected item, or null when the slot has no state. A null format
            // skips every step that uses it. Slot 0 is merged into every band and every cell
            // before any other slot, so it lies under all the others.
            SelectionState e = layout.GetStyle().bqzo().bhnf((Context3)0);
            CellFormat7 wholeFormat = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)1);
            CellFormat7 firstBandFormat = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)2);
            CellFormat7 secondBandFormat = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)3);
            CellFormat7 firstColumnStripe = e != null ? e.FindSelectedItem() : null;
            // A stripe's width is the slot's level, but it defaults to 1 when the slot has no
            // format, so a missing stripe still takes up one column of the period. For example,
            // with no first stripe and a second stripe of level 2, the period is 3: offset 0 stays
            // unstriped and offsets 1 and 2 get the second stripe.
            int firstColumnStripeSize = firstColumnStripe != null ? e.GetLevel() : 1;
            e = layout.GetStyle().bqzo().bhnf((Context3)4);
            CellFormat7 secondColumnStripe = e != null ? e.FindSelectedItem() : null;
            int secondColumnStripeSize = secondColumnStripe != null ? e.GetLevel() : 1;
            int columnStripePeriod = firstColumnStripeSize + secondColumnStripeSize;
            // Column stripes start at column amlk - Top, one past firstColumnEnd, and at row
            // DataLeft - amle, one past headerRowEnd. The stripes therefore begin just after the
            // first-column and header-row ranges computed below.
            int columnStripeLeft = layout.amlk - layout.Top;
            int columnStripeTop = layout.DataLeft - layout.amle;
            e = layout.GetStyle().bqzo().bhnf((Context3)5);
            CellFormat7 firstRowStripe = e != null ? e.FindSelectedItem() : null;
            int firstRowStripeSize = firstRowStripe != null ? e.GetLevel() : 1;
            e = layout.GetStyle().bqzo().bhnf((Context3)6);
            CellFormat7 secondRowStripe = e != null ? e.FindSelectedItem() : null;
            int secondRowStripeSize = secondRowStripe != null ? e.GetLevel() : 1;
            int rowStripePeriod = firstRowStripeSize + secondRowStripeSize;
            // Row stripes start at column 0, so unlike column stripes they also run under the
            // first-column cells. Their first row is the same as the column stripes' first row.
            int rowStripeLeft = 0;
            int rowStripeTop = layout.DataLeft - layout.amle;
            e = layout.GetStyle().bqzo().bhnf((Context3)8);
            CellFormat7 firstColumnFormat = e != null ? e.FindSelectedItem() : null;
            int firstColumnEnd = layout.amlk - 1 - layout.Top;
            e = layout.GetStyle().bqzo().bhnf((Context3)9);
            CellFormat7 headerRowFormat = e != null ? e.FindSelectedItem() : null;
            // The header row covers rows 0 through headerRowEnd inclusive. With DataLeft - amle
            // equal to 2, that is rows 0 and 1.
            int headerRowEnd = layout.DataLeft - 1 - layout.amle;
            e = layout.GetStyle().bqzo().bhnf((Context3)11);
            CellFormat7 headerCornerFormat = e != null ? e.FindSelectedItem() : null;
            // The header corner stops one row above headerRowEnd and spans the same columns as the
            // first column. With DataLeft - amle equal to 2, it covers only row 0. With DataLeft -
            // amle equal to 1, headerCornerRowEnd is -1 and no cell can qualify.
            int headerCornerRowEnd = layout.DataLeft - 2 - layout.amle;
            int headerCornerColumnEnd = layout.amlk - 1 - layout.Top;
            e = layout.GetStyle().bqzo().bhnf((Context3)15);
            CellFormat7 columnSubheading1 = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)16);
            CellFormat7 columnSubheading2 = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)17);
            CellFormat7 columnSubheading3 = e != null ? e.FindSelectedItem() : null;
            // Column subheading labels are looked up from this column on: entry 0 of columnLabels
            // belongs to column amlk - Top.
            int columnHeadingLeft = layout.amlk - layout.Top;
            // The three formats keep slot order 15, 16, 17 in this array, which is handed to
            // ResolveRowLink together with each label's level.
            CellFormat7[] columnSubheadings = new CellFormat7[] { columnSubheading1, columnSubheading2, columnSubheading3 };
            e = layout.GetStyle().bqzo().bhnf((Context3)18);
            CellFormat7 blankRowFormat = e != null ? e.FindSelectedItem() : null;
            int blankRowTop = layout.DataLeft - layout.amle;
            e = layout.GetStyle().bqzo().bhnf((Context3)19);
            CellFormat7 rowSubheading1 = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)20);
            CellFormat7 rowSubheading2 = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)21);
            CellFormat7 rowSubheading3 = e != null ? e.FindSelectedItem() : null;
            // Row subheadings and blank rows share this first row: entry 0 of rowLabels belongs to
            // row DataLeft - amle.
            int rowHeadingTop = layout.DataLeft - layout.amle;
            e = layout.GetStyle().bqzo().bhnf((Context3)28);
            CellFormat7 totalColumnFormat = e != null ? e.FindSelectedItem() : null;
            e = layout.GetStyle().bqzo().bhnf((Context3)29);
            CellFormat7 totalRowFormat = e != null ? e.FindSelectedItem() : null;

            // Slot 10 serves as the total-row format only when slot 29 has none; if both exist,
            // slot 29 wins. The total-row merge below passes 29 to MergeWithFlags in either case.
            e = layout.GetStyle().bqzo().bhnf((Context3)10);
            CellFormat7 fallbackRowFormat = e != null ? e.FindSelectedItem() : null;
            if (totalRowFormat == null && fallbackRowFormat != null)
                totalRowFormat = fallbackRowFormat;

            // The band grid has bandCount rows and exactly two columns, held in layout.RowOffsets
            // with matching indexes in bandIndex. Each band row first gets the whole format on
            // both columns, then the first-band format on column 0 and the second-band format on
            // column 1.
            if (hasExtraBands)
            {
                for (int g = 0; g < bandCount; g++)
                {
                    for (int r = 0; r < 2; r++)
                    {
                        if (wholeFormat != null)
                        {
                            BorderOptions options = new BorderOptions();
                            // SetHorizontalFlags and SetVerticalFlags receive an index and the
                            // inclusive range it lies in. Here the range is the full band grid:
                            // rows 0 to bandCount - 1 and columns 0 to 1.
                            SetHorizontalFlags(options, g, 0, bandCount - 1);
                            SetVerticalFlags(options, r, 0, 1);
                            // CreateSelection copies the stored entry so the merge builds on what
                            // earlier steps left there. The index returned by MergeWithFlags
                            // replaces the old one, and the merged format is written back to the
                            // same position, so the next step sees the combined result.
                            CellFormat7 format = CreateSelection(layout.RowOffsets[g, r]);
                            bandIndex[g, r] = CellFormatMerger.MergeWithFlags(format, wholeFormat, options, 0, bandIndex[g, r]);
                            layout.RowOffsets[g, r] = layout.Outline.bbws(format);
                        }
                    }

                    if (firstBandFormat != null)
                    {
                        BorderOptions options = new BorderOptions();
                        // The band formats set kxs and kxt directly rather than calling
                        // SetVerticalFlags. The number passed to MergeWithFlags, 1 here and 2
                        // below, is the same as the slot the format was read from. This pattern
                        // holds for every fixed-slot merge in this method.
                        options.kxs = true;
                        options.kxt = true;
                        SetHorizontalFlags(options, g, 0, bandCount - 1);
                        CellFormat7 format = CreateSelection(layout.RowOffsets[g, 0]);
                        bandIndex[g, 0] = CellFormatMerger.MergeWithFlags(format, firstBandFormat, options, 1, bandIndex[g, 0]);
                        layout.RowOffsets[g, 0] = layout.Outline.bbws(format);
                    }

                    if (secondBandFormat != null)
                    {
                        BorderOptions options = new BorderOptions();
                        options.kxs = true;
                        options.kxt = true;
                        SetHorizontalFlags(options, g, 0, bandCount - 1);
                        CellFormat7 format = CreateSelection(layout.RowOffsets[g, 1]);
                        bandIndex[g, 1] = CellFormatMerger.MergeWithFlags(format, secondBandFormat, options, 2, bandIndex[g, 1]);
                        layout.RowOffsets[g, 1] = layout.Outline.bbws(format);
                    }
                }
            }

            // The cell loop goes row by row. For each cell it applies, in this order: the whole
            // format, column stripes, row stripes, first column, header row, header corner, column
            // subheadings, blank rows, row subheadings, total column, and total row. Each later
            // step merges on top of the earlier ones, so reordering them changes which format a
            // shared cell ends up with.
            for (a = 0; a < rowCount; a++)
            {
                for (b = 0; b < columnCount; b++)
                {
                    if (wholeFormat != null)
                    {
                        BorderOptions options = new BorderOptions();
                        SetHorizontalFlags(options, a, 0, rowCount - 1);
                        SetVerticalFlags(options, b, 0, columnCount - 1);
                        // The whole format's position flags span the full grid, rows 0 to rowCount
                        // - 1 and columns 0 to columnCount - 1.
                        CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                        borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, wholeFormat, options, 0, borderIndexes[a, b]);
                        layout.amnk[a, b] = layout.Outline.bbws(format);
                    }

                    // Column stripes need frozenRowsEnd, at least one stripe format, and either
                    // spanOffset or leadingCount above zero. The cell must also lie at or past
                    // both stripe starts.
                    if (frozenRowsEnd)
                    {
                        if (firstColumnStripe != null || secondColumnStripe != null)
                        {
                            if (spanOffset > 0 || leadingCount > 0)
                            {
                                if (b >= columnStripeLeft && a >= columnStripeTop)
                                {
                                    // Example: first stripe level 2, second level 1, period 3,
                                    // columnStripeLeft 1. Column 5 gives offset 4 and stripe 1,
                                    // the second column of the first stripe. Column 6 gives stripe
                                    // 2 and nextStripe 0, the first column of the second stripe.
                                    // Because b is never below columnStripeLeft, stripe is never
                                    // negative.
                                    int stripe = (b - columnStripeLeft) % columnStripePeriod;
                                    if (stripe >= 0 && stripe < firstColumnStripeSize)
                                    {
                                        if (firstColumnStripe != null)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            // Vertical flags are taken inside the one stripe, 0 to
                                            // its size - 1. Horizontal flags are taken over the
                                            // striped rows, from columnStripeTop to the last row.
                                            SetVerticalFlags(options, stripe, 0, firstColumnStripeSize - 1);
                                            SetHorizontalFlags(options, a, columnStripeTop, rowCount - 1);
                                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, firstColumnStripe, options, 3, borderIndexes[a, b]);
                                            layout.amnk[a, b] = layout.Outline.bbws(format);
                                        }
                                    }

                                    // For cells in the first stripe, nextStripe is negative, so at
                                    // most one of the two stripe branches matches any cell.
                                    int nextStripe = stripe - firstColumnStripeSize;
                                    if (nextStripe >= 0 && nextStripe < secondColumnStripeSize)
                                    {
                                        if (secondColumnStripe != null)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            SetVerticalFlags(options, nextStripe, 0, secondColumnStripeSize - 1);
                                            SetHorizontalFlags(options, a, columnStripeTop, rowCount - 1);
                                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, secondColumnStripe, options, 4, borderIndexes[a, b]);
                                            layout.amnk[a, b] = layout.Outline.bbws(format);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Row stripes mirror column stripes along rows. They need frozenColumnsEnd and
                    // either spanOffset or trailingCount above zero, where column stripes test
                    // leadingCount instead.
                    if (frozenColumnsEnd)
                    {
                        if (firstRowStripe != null || secondRowStripe != null)
                        {
                            if (spanOffset > 0 || trailingCount > 0)
                            {
                                if (a >= rowStripeTop && b >= rowStripeLeft)
                                {
                                    // Example: both row stripes at level 1, period 2, rowStripeTop
                                    // 2. Rows 2, 4 and 6 get the first stripe; rows 3, 5 and 7 get
                                    // nextStripe 0 and the second stripe.
                                    int stripe = (a - rowStripeTop) % rowStripePeriod;
                                    if (stripe >= 0 && stripe < firstRowStripeSize)
                                    {
                                        if (firstRowStripe != null)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            SetHorizontalFlags(options, stripe, 0, firstRowStripeSize - 1);
                                            // Vertical flags for row stripes span from
                                            // rowStripeLeft, which is 0, to the last column, so
                                            // every column of a striped row takes part.
                                            SetVerticalFlags(options, b, rowStripeLeft, columnCount - 1);
                                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, firstRowStripe, options, 5, borderIndexes[a, b]);
                                            layout.amnk[a, b] = layout.Outline.bbws(format);
                                        }
                                    }

                                    int nextStripe = stripe - firstRowStripeSize;
                                    if (nextStripe >= 0 && nextStripe < secondRowStripeSize)
                                    {
                                        if (secondRowStripe != null)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            SetHorizontalFlags(options, nextStripe, 0, secondRowStripeSize - 1);
                                            SetVerticalFlags(options, b, rowStripeLeft, columnCount - 1);
                                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, secondRowStripe, options, 6, borderIndexes[a, b]);
                                            layout.amnk[a, b] = layout.Outline.bbws(format);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The first-column format covers columns 0 through firstColumnEnd on every
                    // row. It needs frozenColumns and at least one leading or trailing field.
                    if (frozenColumns)
                    {
                        if (leadingCount > 0 || trailingCount > 0)
                        {
                            if (firstColumnFormat != null && b <= firstColumnEnd)
                            {
                                BorderOptions options = new BorderOptions();
                                SetHorizontalFlags(options, a, 0, rowCount - 1);
                                SetVerticalFlags(options, b, 0, firstColumnEnd);

                                // On the row equal to headerRowEnd, kxs and kxt are forced true
                                // after SetHorizontalFlags has run, overriding whatever it set for
                                // that row.
                                if (a == headerRowEnd)
                                {
                                    options.kxs = true;
                                    options.kxt = true;
                                }

                                CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, firstColumnFormat, options, 8, borderIndexes[a, b]);
                                layout.amnk[a, b] = layout.Outline.bbws(format);
                            }
                        }
                    }

                    if (columnPhase)
                    {
                        // The header row needs only columnPhase and a format. It covers rows 0
                        // through headerRowEnd across all columns, and it lands on top of the
                        // first-column result where the two overlap.
                        if (headerRowFormat != null && a <= headerRowEnd)
                        {
                            BorderOptions options = new BorderOptions();
                            SetHorizontalFlags(options, a, 0, headerRowEnd);
                            SetVerticalFlags(options, b, 0, columnCount - 1);

                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, headerRowFormat, options, 9, borderIndexes[a, b]);
                            layout.amnk[a, b] = layout.Outline.bbws(format);
                        }
                    }

                    if (frozenColumns && columnPhase)
                    {
                        if (trailingCount > 0)
                        {
                            // The header corner needs frozenColumns, columnPhase and trailingCount
                            // above zero. It is limited to rows 0 through headerCornerRowEnd and
                            // columns 0 through headerCornerColumnEnd, and is merged after the
                            // header row, so it wins in that block.
                            if (headerCornerFormat != null && a <= headerCornerRowEnd && b <= headerCornerColumnEnd)
                            {
                                BorderOptions options = new BorderOptions();
                                SetHorizontalFlags(options, a, 0, headerCornerRowEnd);
                                SetVerticalFlags(options, b, 0, headerCornerColumnEnd);
                                CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, headerCornerFormat, options, 11, borderIndexes[a, b]);
                                layout.amnk[a, b] = layout.Outline.bbws(format);
                            }
                        }
                    }

                    // Column subheadings need more than one trailing field and at least one of
                    // slots 15 to 17. For columns at or past columnHeadingLeft, the column's label
                    // decides whether the cell takes part: only labels that start with the pooled
                    // prefix do.
                    if (trailingCount > 1)
                    {
                        if (columnSubheading1 != null || columnSubheading2 != null || columnSubheading3 != null)
                        {
                            if (b >= columnHeadingLeft)
                            {
                                string label = (string)columnLabels[b - columnHeadingLeft];
                                if (label != null && label.StartsWith(StringPool.Lookup(-188061143)))
                                {
                                    // The level is the text after the first 14 characters of the
                                    // label. Substring throws if the label is shorter than 14
                                    // characters, and int.Parse throws if the rest is not an
                                    // integer, so every label with the prefix must carry a number
                                    // there.
                                    int level = int.Parse(label.Substring(14));

                                    // ResolveRowLink takes the level and the three subheading
                                    // formats and returns a two-item array: the format to merge
                                    // and the slot number to pass to MergeWithFlags. The slot is
                                    // therefore whatever was resolved, not a fixed number. A null
                                    // format in the result skips the merge.
                                    object[] link = ResolveRowLink(level, columnSubheadings);
                                    CellFormat7 linkedFormat = (CellFormat7)link[0];
                                    int slot = (int)link[1];

                                    // The subheading covers rows from the level's index to the
                                    // last row, so with level 2, rows 0 and 1 of that column are
                                    // left alone. Only horizontal flags are computed; kxs and kxt
                                    // are set directly.
                                    int firstRow = level;
                                    if (a >= firstRow)
                                    {
                                        if (linkedFormat != null)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            SetHorizontalFlags(options, a, firstRow, rowCount - 1);
                                            options.kxs = true;
                                            options.kxt = true;

                                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, linkedFormat, options, slot, borderIndexes[a, b]);
                                            layout.amnk[a, b] = layout.Outline.bbws(format);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Blank-row formatting needs more than one leading field. A row qualifies when
                    // its rowLabels entry, counted from blankRowTop, equals the pooled marker
                    // exactly. The whole row gets the format, with vertical flags across all
                    // columns and kxq and kxr set directly instead of horizontal flags.
                    if (leadingCount > 1)
                    {
                        if (blankRowFormat != null)
                        {
                            if (a >= blankRowTop)
                            {
                                string label = (string)rowLabels[a - blankRowTop];
                                if (label != null && label == StringPool.Lookup(-187869779))
                                {
                                    BorderOptions options = new BorderOptions();
                                    SetVerticalFlags(options, b, 0, columnCount - 1);
                                    options.kxq = true;
                                    options.kxr = true;
                                    CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                    borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, blankRowFormat, options, 18, borderIndexes[a, b]);
                                    layout.amnk[a, b] = layout.Outline.bbws(format);
                                }
                            }
                        }
                    }

                    // Row subheadings use the same label scheme along rows. The level comes after
                    // the first 11 characters, and ResolveColumnLink picks the format and slot
                    // from a freshly built array of slots 19 to 21.
                    if (leadingCount > 1)
                    {
                        if (rowSubheading1 != null || rowSubheading2 != null || rowSubheading3 != null)
                        {
                            if (a >= rowHeadingTop)
                            {
                                string label = (string)rowLabels[a - rowHeadingTop];
                                if (label != null && label.StartsWith(StringPool.Lookup(-188061077)))
                                {
                                    int level = int.Parse(label.Substring(11));
                                    object[] link = ResolveColumnLink(level, new CellFormat7[] { rowSubheading1, rowSubheading2, rowSubheading3 });
                                    CellFormat7 linkedFormat = (CellFormat7)link[0];
                                    int slot = (int)link[1];
                                    // The row's format starts at column CountVisibleBefore(level -
                                    // 1); cells to the left of that column keep their earlier
                                    // result. Vertical flags span from that column to the last
                                    // one.
                                    int firstColumn = CountVisibleBefore(level - 1);
                                    if (b >= firstColumn)
                                    {
                                        if (linkedFormat != null)
                                        {
                                            BorderOptions options = new BorderOptions();
                                            SetVerticalFlags(options, b, firstColumn, columnCount - 1);
                                            options.kxq = true;
                                            options.kxr = true;
                                            CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                            borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, linkedFormat, options, slot, borderIndexes[a, b]);
                                            layout.amnk[a, b] = layout.Outline.bbws(format);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The total column applies only when layout.ampg() is true. It is skipped when
                    // there is exactly one trailing field whose brvo() is true.
                    if (layout.ampg())
                    {
                        if (totalColumnFormat != null)
                        {
                            if (trailingCount != 1 || !layout.ColumnFields()[0].brvo())
                            {
                                // The region starts at row 1, or at row 0 when there are no
                                // trailing fields, and runs to the last row. It covers only the
                                // last column unless axis is (LayoutMode)2 and spanOffset is above
                                // 1; then it widens left to spanOffset columns. Example:
                                // columnCount 8 and spanOffset 3 give columns 5 to 7.
                                int top = 1;
                                if (trailingCount == 0)
                                {
                                    top = 0;
                                }

                                int bottom = rowCount - 1;
                                int right = columnCount - 1;
                                int left = right;
                                if (axis == (LayoutMode)2 && spanOffset > 1)
                                {
                                    left = left - spanOffset + 1;
                                }

                                if (a >= top && a <= bottom && b >= left && b <= right)
                                {
                                    BorderOptions options = new BorderOptions();
                                    SetHorizontalFlags(options, a, top, bottom);
                                    SetVerticalFlags(options, b, left, right);
                                    CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                    borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, totalColumnFormat, options, 28, borderIndexes[a, b]);
                                    layout.amnk[a, b] = layout.Outline.bbws(format);
                                }
                            }
                        }
                    }

                    if (layout.ampe())
                    {
                        if (totalRowFormat != null)
                        {
                            // The total row applies only when layout.ampe() is true, and not when
                            // there is exactly one leading field whose brvo() is true. It is also
                            // skipped when there are no leading fields and spanOffset is above 1.
                            if (leadingCount != 1 || !layout.RowFields()[0].brvo())
                            {
                                if (leadingCount != 0 || spanOffset <= 1)
                                {
                                    int left = 0;
                                    int right = columnCount - 1;
                                    int bottom = rowCount - 1;
                                    // The region covers every column of the last row. It widens
                                    // upward to spanOffset rows when axis is (LayoutMode)1 and
                                    // spanOffset is above 1. Example: rowCount 10 and spanOffset 2
                                    // give rows 8 and 9. It is merged after the total column, so
                                    // it lands last on the cells the two share.
                                    int top = bottom;
                                    if (axis == (LayoutMode)1 && spanOffset > 1)
                                    {
                                        top = top - spanOffset + 1;
                                    }

                                    if (a >= top && a <= bottom && b >= left && b <= right)
                                    {
                                        BorderOptions options = new BorderOptions();
                                        SetVerticalFlags(options, b, left, right);
                                        SetHorizontalFlags(options, a, top, bottom);
                                        CellFormat7 format = CreateSelection(layout.amnk[a, b]);
                                        borderIndexes[a, b] = CellFormatMerger.MergeWithFlags(format, totalRowFormat, options, 29, borderIndexes[a, b]);
                                        layout.amnk[a, b] = layout.Outline.bbws(format);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Slots 22 to 24 are read only after the whole cell loop and passed together to
            // ApplyRangeFormulas. The call is made when at least one of them has a format, so any
            // of the three arguments may be null.
            SelectionState firstLink = layout.GetStyle().bqzo().bhnf((Context3)22);
            SelectionState secondLink = layout.GetStyle().bqzo().bhnf((Context3)23);
            SelectionState thirdLink = layout.GetStyle().bqzo().bhnf((Context3)24);
            CellFormat7 firstItem = null,
                secondItem = null,
                thirdItem = null;
            {
                firstItem = firstLink != null ? firstLink.FindSelectedItem() : null;
                secondItem = secondLink != null ? secondLink.FindSelectedItem() : null;
                thirdItem = thirdLink != null ? thirdLink.FindSelectedItem() : null;
                if (firstItem != null || secondItem != null || thirdItem != null)
                    ApplyRangeFormulas(firstItem, secondItem, thirdItem);
            }

            // Slots 25 to 27 go to ApplyRowLinks in the same way, after ApplyRangeFormulas, so
            // where the two touch the same cells the row links are applied last.
            SelectionState firstRowLink = layout.GetStyle().bqzo().bhnf((Context3)25);
            SelectionState secondRowLink = layout.GetStyle().bqzo().bhnf((Context3)26);
            SelectionState thirdRowLink = layout.GetStyle().bqzo().bhnf((Context3)27);
            CellFormat7 firstRowItem = firstRowLink != null ? firstRowLink.FindSelectedItem() : null;
            CellFormat7 secondRowItem = secondRowLink != null ? secondRowLink.FindSelectedItem() : null;
            CellFormat7 thirdRowItem = thirdRowLink != null ? thirdRowLink.FindSelectedItem() : null;
            if (firstRowItem != null || secondRowItem != null || thirdRowItem != null)
                ApplyRowLinks(firstRowItem, secondRowItem, thirdRowItem);
        }
        else
        {
            // Without a custom style, the value of layout.amla.okp() picks one built-in layout.
            // Each case builds its formats from CellStyleFactory with the shared context and hands
            // them to the region methods.
            switch (layout.amla.okp())
            {
                case (ChartType3)12:
                    ApplyLayoutTwelve();
                    break;
                case (ChartType3)13:
                    ApplyLayoutThirteen();
                    break;
                case (ChartType3)14:
                    ApplyBorderFrame();
                    break;
                case (ChartType3)15:
                    ApplyInnerBorders();
                    break;
                case (ChartType3)16:
                    ApplyHeaderBorders();
                    break;
                case (ChartType3)17:
                    ApplyFooterBorders();
                    break;
                case (ChartType3)18:
                    ApplySummaryBorders();
                    break;
                case (ChartType3)19:
                    ApplyTotalBorders();
                    break;
                case (ChartType3)20:
                    ApplyPrimaryBorders();
                    break;
                case (ChartType3)21:
                    ApplySecondaryBorders();
                    break;
                case (ChartType3)1:
                    ApplyTertiaryBorders();
                    break;
                case (ChartType3)0:
                    ApplyHeaderBorders2();
                    break;
                case (ChartType3)2:
                    ApplyLayoutTwo();
                    break;
                case (ChartType3)3:
                    ApplyLayoutThree();
                    break;
                case (ChartType3)4:
                    ApplyLayoutFour();
                    break;
                case (ChartType3)5:
                    ApplyLayoutFive();
                    break;
                case (ChartType3)6:
                    ApplyLayoutSix();
                    break;
                case (ChartType3)7:
                    ApplyLayoutSeven();
                    break;
                case (ChartType3)8:
                    ApplyLayoutEight();
                    break;
                case (ChartType3)9:
                    ApplyLayoutNine();
                    break;
                case (ChartType3)10:
                    ApplyLayoutTen();
                    break;
                case (ChartType3)11:
                    ApplyLayoutEleven();
                    break;
            }
        }

        // Band conflicts are resolved only when bands were used, over bandCount rows and the fixed
        // two columns. The cell grid is resolved in both branches, after the bands.
        if (hasExtraBands)
        {
            ResolveBorderConflicts(layout.RowOffsets, bandIndex, bandCount, 2);
        }
        ResolveBorderConflictsOrdered(layout.amnk, borderIndexes, rowCount, columnCount);
    }

    /// <summary>
    /// Uses one format for both header borders, then one format each for the last-row edge above
    /// and the bottom-right corner. Eleven positional formats go to PropagateAllLinks, with
    /// positions 5, 10 and 11 left null. Unlike every other layout here, it adds ApplyColumnStyles
    /// after the column block step.
    /// </summary>
    private void ApplyLayoutTwo()
    {
        CellFormat7 spacedGrid = CellStyleFactory.BuildSpacedGrid(context);
        ApplyLeftHeaderBorder(spacedGrid);
        ApplyRightHeaderBorder(spacedGrid);
        CellFormat7 whiteBordered = CellStyleFactory.BuildWhiteBorderedCell(context);
        ApplyLastRowEdgeAbove(whiteBordered);
        CellFormat7 rightAligned = CellStyleFactory.BuildRightAlignedCell(context);
        ApplyBottomRightCorner(rightAligned);
        CellFormat7 header = CellStyleFactory.BuildHeaderCell(context);
        CellFormat7 headerWrapper = CellStyleFactory.BuildHeaderWrapper(context);
        CellFormat7 general = CellStyleFactory.BuildGeneralCell(context);
        CellFormat7 boldLeft = CellStyleFactory.BuildBoldLeftCell(context);
        CellFormat7 bold = CellStyleFactory.BuildBoldCell(context);
        CellFormat7 greyLeft = CellStyleFactory.BuildGreyLeftCell(context);
        CellFormat7 grey = CellStyleFactory.BuildGreyCell(context);
        CellFormat7 greyTop = CellStyleFactory.BuildGreyTopCell(context);

        this.PropagateAllLinks(header, headerWrapper, general, boldLeft, null, bold, greyLeft, grey, greyTop, null, null);
        CellFormat7 headerRow = CellStyleFactory.BuildHeaderRowCell(context);
        ApplyColumnBlockStyles(headerRow);

        CellFormat7 whiteBlack = CellStyleFactory.BuildWhiteBlackCell(context);
        ApplyColumnStyles(whiteBlack);
    }

    /// <summary>
    /// Starts with ApplyAllBorders, so the later region formats merge over that base. Three formats
    /// go to PropagateColumnLinks before the eleven positional ones, of which positions 2, 3, 5 and
    /// 8 are null. The layout ends with the column block format.
    /// </summary>
    private void ApplyLayoutThree()
    {
        CellFormat7 dualPanel = CellStyleFactory.CreateDualTitledPanel(context);
        ApplyAllBorders(dualPanel);
        CellFormat7 wrapped = CellStyleFactory.BuildWrappedSpacedCell(context);
        ApplyLeftHeaderBorder(wrapped);
        ApplyRightHeaderBorder(wrapped);
        CellFormat7 whiteOnBlack = CellStyleFactory.CreateWhiteOnBlack(context);
        ApplyLastRowEdgeAbove(whiteOnBlack);
        CellFormat7 whiteOnBlackRight = CellStyleFactory.CreateWhiteOnBlackRight(context);
        ApplyBottomRightCorner(whiteOnBlackRight);
        CellFormat7 yellowBox = CellStyleFactory.CreateYellowTitledBox(context);
        CellFormat7 visibleBox = CellStyleFactory.CreateVisibleBox(context);
        CellFormat7 grayPanel = CellStyleFactory.CreateGrayTitledPanel(context);

        this.PropagateColumnLinks(yellowBox, visibleBox, grayPanel);
        CellFormat7 yellowLeft = CellStyleFactory.CreateYellowLeftAligned(context);
        CellFormat7 leftAligned = CellStyleFactory.CreateLeftAligned(context);
        CellFormat7 minimal = CellStyleFactory.CreateMinimal(context);
        CellFormat7 darkGrayLeft = CellStyleFactory.CreateDarkGrayLeft(context);
        CellFormat7 darkGray = CellStyleFactory.CreateDarkGray(context);
        CellFormat7 darkGrayLeftPlain = CellStyleFactory.CreateDarkGrayLeftPlain(context);
        CellFormat7 darkGrayText = CellStyleFactory.CreateDarkGrayText(context);

        this.PropagateAllLinks(yellowLeft, null, null, leftAligned, null, minimal, darkGrayLeft, null, darkGray, darkGrayLeftPlain, darkGrayText);

        CellFormat7 blackPanel = CellStyleFactory.CreateBlackTitledPanel(context);
        ApplyColumnBlockStyles(blackPanel);
    }

    /// <summary>
    /// Has no ApplyAllBorders step. In PropagateAllLinks the same whiteGrayPanel object fills
    /// positions 1 and 3 and the same simpleBox fills positions 4 and 6; only position 5 is null.
    /// </summary>
    private void ApplyLayoutFour()
    {
        CellFormat7 defaultBox = CellStyleFactory.CreateDefaultBox(context);
        ApplyLeftHeaderBorder(defaultBox);
        ApplyRightHeaderBorder(defaultBox);

        CellFormat7 whitePanel = CellStyleFactory.CreateWhiteTitledPanel(context);
        ApplyLastRowEdgeAbove(whitePanel);
        CellFormat7 whiteRightPanel = CellStyleFactory.CreateWhiteTitledRightPanel(context);
        ApplyBottomRightCorner(whiteRightPanel);
        CellFormat7 whiteGrayPanel = CellStyleFactory.CreateWhiteGrayTitledPanel(context);
        CellFormat7 plainPanel = CellStyleFactory.CreatePlainTitledPanel(context);
        CellFormat7 simpleBox = CellStyleFactory.CreateSimpleBox(context);
        CellFormat7 silverPanel = CellStyleFactory.CreateSilverTitledPanel(context);
        CellFormat7 defaultPanel = CellStyleFactory.CreateDefaultTitledPanel(context);
        CellFormat7 visiblePanel = CellStyleFactory.CreateVisibleTitledPanel(context);
        this.PropagateAllLinks(whiteGrayPanel, plainPanel, whiteGrayPanel, simpleBox, null, simpleBox, silverPanel, defaultPanel, visiblePanel, null, null);

        CellFormat7 grayBox = CellStyleFactory.CreateGrayBoxWhiteTitle(context);
        ApplyColumnBlockStyles(grayBox);
    }

    /// <summary>
    /// Follows the same sequence as layout Three without ApplyAllBorders. Its three column-link
    /// formats come from the lavender and blue factory calls, and positions 2, 3, 5 and 8 of
    /// PropagateAllLinks are null.
    /// </summary>
    private void ApplyLayoutFive()
    {
        CellFormat7 fallbackBox = CellStyleFactory.CreateFallbackBox(context);
        ApplyLeftHeaderBorder(fallbackBox);
        ApplyRightHeaderBorder(fallbackBox);
        CellFormat7 slateWhite = CellStyleFactory.CreateSlateWhiteTitle(context);
        ApplyLastRowEdgeAbove(slateWhite);
        CellFormat7 slateRight = CellStyleFactory.CreateSlateRightAligned(context);
        ApplyBottomRightCorner(slateRight);
        CellFormat7 lavenderBox = CellStyleFactory.CreateLavenderBox(context);
        CellFormat7 bluePanel = CellStyleFactory.CreateBlueTitledPanel(context);
        CellFormat7 bluePanelWithBlue = CellStyleFactory.CreateBlueTitledPanelWithBlue(context);

        this.PropagateColumnLinks(lavenderBox, bluePanel, bluePanelWithBlue);
        CellFormat7 lavenderLeft = CellStyleFactory.CreateLavenderLeftBox(context);
        CellFormat7 slateLeftTitled = CellStyleFactory.CreateSlateLeftTitled(context);
        CellFormat7 blueLeft = CellStyleFactory.CreateBlueLeftBox(context);
        CellFormat7 blueBox = CellStyleFactory.CreateBlueBox(context);
        CellFormat7 slateLeft = CellStyleFactory.CreateSlateLeftBox(context);
        CellFormat7 slateBox = CellStyleFactory.CreateSlateBox(context);

        this.PropagateAllLinks(lavenderLeft, null, null, slateLeftTitled, null, null, blueLeft, null, blueBox, slateLeft, slateBox);
        CellFormat7 slateTitled = CellStyleFactory.CreateSlateTitledBox(context);
        ApplyColumnBlockStyles(slateTitled);
    }

    /// <summary>
    /// Like layout Five, but the altBox object is used for both ApplyLastRowEdgeAbove and
    /// ApplyFirstRowMirror, so the first and last row edges get the same format.
    /// </summary>
    private void ApplyLayoutSix()
    {
        CellFormat7 factoryBox = CellStyleFactory.CreateDefaultBoxFromFactory(context);
        ApplyLeftHeaderBorder(factoryBox);
        ApplyRightHeaderBorder(factoryBox);
        CellFormat7 altBox = CellStyleFactory.CreateAltFactoryBox(context);
        ApplyLastRowEdgeAbove(altBox);
        ApplyFirstRowMirror(altBox);
        CellFormat7 otherBox = CellStyleFactory.CreateOtherFactoryBox(context);
        ApplyBottomRightCorner(otherBox);
        CellFormat7 silverBox = CellStyleFactory.CreateSilverBox(context);
        CellFormat7 tipPanel = CellStyleFactory.CreateTitledPanelTip(context);
        CellFormat7 grayFlat = CellStyleFactory.CreateGrayTitledPanelFlat(context);

        this.PropagateColumnLinks(silverBox, tipPanel, grayFlat);

        CellFormat7 silverLeft = CellStyleFactory.CreateSilverLeftBox(context);
        CellFormat7 leftPanel = CellStyleFactory.CreateLeftTitledPanel(context);
        CellFormat7 visibleOnly = CellStyleFactory.CreateVisibleOnly(context);
        CellFormat7 grayLeft = CellStyleFactory.CreateGrayLeftBox(context);
        CellFormat7 grayBox = CellStyleFactory.CreateGrayBox(context);
        CellFormat7 darkGrayLeftOutline = CellStyleFactory.CreateDarkGrayLeftOutline(context);
        CellFormat7 darkGrayOutline = CellStyleFactory.CreateDarkGrayOutline(context);

        this.PropagateAllLinks(silverLeft, null, null, leftPanel, null, visibleOnly, grayLeft, null, grayBox, darkGrayLeftOutline, darkGrayOutline);

        CellFormat7 whiteBlackFrame = CellStyleFactory.CreateWhiteBlackFrame(context);
        ApplyColumnBlockStyles(whiteBlackFrame);
    }

    /// <summary>
    /// Starts with ApplyAllBorders and, like layout Six, reuses one format for the last-row edge
    /// and the first-row mirror. It fills every PropagateAllLinks position except the eighth.
    /// </summary>
    private void ApplyLayoutSeven()
    {
        CellFormat7 twoPartPanel = CellStyleFactory.CreateTwoPartTitledPanel(context);
        ApplyAllBorders(twoPartPanel);
        CellFormat7 styledBox = CellStyleFactory.CreateDefaultStyledBox(context);
        ApplyLeftHeaderBorder(styledBox);
        ApplyRightHeaderBorder(styledBox);
        CellFormat7 brownBox = CellStyleFactory.CreateBrownTitledBox(context);
        ApplyLastRowEdgeAbove(brownBox);
        ApplyFirstRowMirror(brownBox);
        CellFormat7 brownRight = CellStyleFactory.CreateBrownTitledRightBox(context);
        ApplyBottomRightCorner(brownRight);
        CellFormat7 navyLeft = CellStyleFactory.CreateNavyLeftBox(context);
        CellFormat7 navyBox = CellStyleFactory.CreateNavyBox(context);
        CellFormat7 navyGeneral = CellStyleFactory.CreateNavyGeneralBox(context);
        CellFormat7 brownLeft = CellStyleFactory.CreateBrownLeftPanel(context);
        CellFormat7 brownLeftAlt = CellStyleFactory.CreateBrownLeftPanelAlt(context);
        CellFormat7 generalGray = CellStyleFactory.CreateGeneralGrayPanel(context);
        CellFormat7 navyLeftTitled = CellStyleFactory.CreateNavyLeftTitledPanel(context);
        CellFormat7 navyTip = CellStyleFactory.CreateNavyTipBox(context);
        CellFormat7 navyLeftPanel = CellStyleFactory.CreateNavyLeftPanel(context);
        CellFormat7 navyHeader = CellStyleFactory.CreateNavyHeaderCell(context);

        this.PropagateAllLinks(navyLeft, navyBox, navyGeneral, brownLeft, brownLeftAlt, generalGray, navyLeftTitled, null, navyTip, navyLeftPanel, navyHeader);

        CellFormat7 navyGreyPair = CellStyleFactory.CreateNavyGreyPairCells(context);
        ApplyColumnBlockStyles(navyGreyPair);
    }

    /// <summary>
    /// Starts with ApplyAllBorders and then follows the same sequence as layout Three, with
    /// positions 2, 3, 5 and 8 of PropagateAllLinks null.
    /// </summary>
    private void ApplyLayoutEight()
    {
        CellFormat7 blackText = CellStyleFactory.CreateBlackTextCells(context);
        ApplyAllBorders(blackText);
        CellFormat7 sheetPlain = CellStyleFactory.CreateSheetCellPlain(context);
        ApplyLeftHeaderBorder(sheetPlain);
        ApplyRightHeaderBorder(sheetPlain);
        CellFormat7 variantF = CellStyleFactory.CreateSheetCellVariantF(context);
        ApplyLastRowEdgeAbove(variantF);
        CellFormat7 variantG = CellStyleFactory.CreateSheetCellVariantG(context);
        ApplyBottomRightCorner(variantG);
        CellFormat7 whiteBlackBold = CellStyleFactory.CreateWhiteBlackBoldCell(context);
        CellFormat7 greySilver = CellStyleFactory.CreateGreySilverCell(context);
        CellFormat7 boldCell = CellStyleFactory.CreateBoldCell(context);

        this.PropagateColumnLinks(whiteBlackBold, greySilver, boldCell);

        CellFormat7 whiteBlackBoldAlt = CellStyleFactory.CreateWhiteBlackBoldCellAlt(context);
        CellFormat7 silverText = CellStyleFactory.CreateSilverTextCells(context);
        CellFormat7 boldBlackPair = CellStyleFactory.CreateBoldBlackPair(context);
        CellFormat7 boldOnly = CellStyleFactory.CreateBoldOnlyCell(context);
        CellFormat7 navyBlackPair = CellStyleFactory.CreateNavyBlackPair(context);
        CellFormat7 plainBlack = CellStyleFactory.CreatePlainBlackCell(context);

        this.PropagateAllLinks(whiteBlackBoldAlt, null, null, silverText, null, null, boldBlackPair, null, boldOnly, navyBlackPair, plainBlack);

        CellFormat7 boldTitlePair = CellStyleFactory.CreateBoldTitleBlackPair(context);
        ApplyColumnBlockStyles(boldTitlePair);
    }

    /// <summary>
    /// Uses PropagateMixedLinks, which takes an explicit slot for each format: whitePurple goes to
    /// slot 19, boldBlackCellPair to slot 21 and greyBoldPair to slot 20, so the second and third
    /// formats do not follow slot order. CreateLeftBoldCell is called a second time for position 6
    /// rather than passing the first result again.
    /// </summary>
    private void ApplyLayoutNine()
    {
        CellFormat7 variantH = CellStyleFactory.CreateSheetCellVariantH(context);
        ApplyLeftHeaderBorder(variantH);
        ApplyRightHeaderBorder(variantH);
        CellFormat7 whiteDarkGrey = CellStyleFactory.CreateWhiteDarkGreyCell(context);
        ApplyLastRowEdgeAbove(whiteDarkGrey);
        CellFormat7 whiteDarkGreyRight = CellStyleFactory.CreateWhiteDarkGreyRightCell(context);
        ApplyBottomRightCorner(whiteDarkGreyRight);
        CellFormat7 whitePurple = CellStyleFactory.CreateWhitePurpleCell(context);
        CellFormat7 boldBlackCellPair = CellStyleFactory.CreateBoldBlackCellPair(context);
        CellFormat7 greyBoldPair = CellStyleFactory.CreateGreyBoldPair(context);

        this.PropagateMixedLinks(whitePurple, (Context3)19, boldBlackCellPair, (Context3)21, greyBoldPair, (Context3)20);
        CellFormat7 whitePurpleLeft = CellStyleFactory.CreateWhitePurpleLeftCell(context);
        CellFormat7 leftBold = CellStyleFactory.CreateLeftBoldCell(context);
        CellFormat7 leftBoldSecond = CellStyleFactory.CreateLeftBoldCell(context);
        CellFormat7 greyLeft = CellStyleFactory.CreateGreyLeftCell(context);
        CellFormat7 greyBold = CellStyleFactory.CreateGreyBoldCell(context);
        CellFormat7 greyLeftPlain = CellStyleFactory.CreateGreyLeftPlainCell(context);
        CellFormat7 greyPlain = CellStyleFactory.CreateGreyPlainCell(context);

        this.PropagateAllLinks(whitePurpleLeft, null, null, leftBold, null, leftBoldSecond, greyLeft, null, greyBold, greyLeftPlain, greyPlain);

        CellFormat7 boldBlackPairAlt = CellStyleFactory.CreateBoldBlackPairAlt(context);
        ApplyColumnBlockStyles(boldBlackPairAlt);
    }

    /// <summary>
    /// Has no column-link step. PropagateAllLinks gets the same whiteGrey object in positions 1 and
    /// 2, and null in positions 3, 6, 9 and 11.
    /// </summary>
    private void ApplyLayoutTen()
    {
        CellFormat7 variantV = CellStyleFactory.CreateSheetCellVariantV(context);
        ApplyLeftHeaderBorder(variantV);
        ApplyRightHeaderBorder(variantV);
        CellFormat7 whiteBlackBoldRight = CellStyleFactory.CreateWhiteBlackBoldRightCell(context);
        ApplyLastRowEdgeAbove(whiteBlackBoldRight);
        CellFormat7 whiteBlackBoldRightAlt = CellStyleFactory.CreateWhiteBlackBoldRightAltCell(context);
        ApplyBottomRightCorner(whiteBlackBoldRightAlt);
        CellFormat7 whiteGrey = CellStyleFactory.CreateWhiteGreyCell(context);
        CellFormat7 silverBlack = CellStyleFactory.CreateSilverBlackCell(context);
        CellFormat7 silver = CellStyleFactory.CreateSilverCell(context);
        CellFormat7 whiteBlackFont = CellStyleFactory.CreateWhiteBlackFontCell(context);
        CellFormat7 blackPairBold = CellStyleFactory.CreateBlackPairWithBoldCells(context);
        CellFormat7 boldFlag = CellStyleFactory.CreateBoldFlagCell(context);

        this.PropagateAllLinks(whiteGrey, whiteGrey, null, silverBlack, silver, null, whiteBlackFont, blackPairBold, null, boldFlag, null);
        CellFormat7 whiteBlackBoldB = CellStyleFactory.CreateWhiteBlackBoldCellB(context);
        ApplyColumnBlockStyles(whiteBlackBoldB);
    }

    /// <summary>
    /// Starts with ApplyAllBorders. PropagateAllLinks gets leftBlack in both positions 7 and 8 and
    /// null only in position 2. The layout ends with the column block format.
    /// </summary>
    private void ApplyLayoutEleven()
    {
        CellFormat7 oliveSheet = CellStyleFactory.CreateOliveSheetCell(context);
        ApplyAllBorders(oliveSheet);
        CellFormat7 variantF2 = CellStyleFactory.CreateSheetCellVariantF2(context);
        ApplyLeftHeaderBorder(variantF2);
        ApplyRightHeaderBorder(variantF2);
        CellFormat7 whiteBlackFontB = CellStyleFactory.CreateWhiteBlackFontCellB(context);
        ApplyLastRowEdgeAbove(whiteBlackFontB);
        CellFormat7 whiteBlackRight = CellStyleFactory.CreateWhiteBlackRightCell(context);
        ApplyBottomRightCorner(whiteBlackRight);
        CellFormat7 boldTallLeft = CellStyleFactory.CreateBoldTallLeftCell(context);
        CellFormat7 boldTall = CellStyleFactory.CreateBoldTallCell(context);
        CellFormat7 oliveLeft = CellStyleFactory.CreateOliveLeftCell(context);
        CellFormat7 oliveLeftSimple = CellStyleFactory.CreateOliveLeftSimpleCell(context);
        CellFormat7 oliveGeneral = CellStyleFactory.CreateOliveGeneralCell(context);
        CellFormat7 leftBlack = CellStyleFactory.CreateLeftBlackCell(context);
        CellFormat7 generalBlack = CellStyleFactory.CreateGeneralBlackCell(context);
        CellFormat7 oliveLeftAlt = CellStyleFactory.CreateOliveLeftAltCell(context);
        CellFormat7 oliveSimple = CellStyleFactory.CreateOliveSimpleCell(context);

        this.PropagateAllLinks(boldTallLeft, null, boldTall, oliveLeft, oliveLeftSimple, oliveGeneral, leftBlack, leftBlack,
             generalBlack, oliveLeftAlt, oliveSimple);

        CellFormat7 boldWhiteFont = CellStyleFactory.CreateBoldWhiteFontCell(context);

        ApplyColumnBlockStyles(boldWhiteFont);
    }

    /// <summary>
    /// The richest built-in layout. Besides the header and edge steps it applies column, row,
    /// corner, range, edge and header formulas, both link kinds and the outer columns and edge.
    /// Several formats depend on rowsClear, and ApplyFooterBorder reuses the wideBlock format that
    /// ApplyAllBorders applied first.
    /// </summary>
    private void ApplyLayoutTwelve()
    {
        CellFormat7 wideBlock = CellStyleFactory.CreateWideBlock(context);
        ApplyAllBorders(wideBlock);

        CellFormat7 rowPair = CellStyleFactory.CreateRowPairBlock(context);
        ApplyLeftHeaderBorder(rowPair);
        CellFormat7 paddedFramed = CellStyleFactory.CreatePaddedFramedBlock(context);
        ApplyFirstColumn(paddedFramed);
        CellFormat7 paddedOnly = CellStyleFactory.CreatePaddedOnlyBlock(context);
        ApplyLastRowEdgeAbove(paddedOnly);
        CellFormat7 threeRow = CellStyleFactory.CreateThreeRowBlock(context);
        ApplyColumnFormulas(threeRow);
        CellFormat7 fourRow = CellStyleFactory.CreateFourRowBlock(context);
        ApplyRowFormulas(fourRow);
        CellFormat7 dated = CellStyleFactory.CreateDatedBlock(context);
        ApplyCornerFormulas(dated);
        CellFormat7 compact = CellStyleFactory.CreateCompactBlock(context);
        this.PropagateRowLinks(compact, compact, compact);

        CellFormat7 styledWhite = CellStyleFactory.CreateStyledWhiteBlock(context);
        // The slot-22 format goes on a single row: row 1 when there are trailing fields, otherwise
        // row 0. It runs from column amlk - Top to the last column, and the loop does nothing if
        // that start is already at or past columnCount. The BorderOptions stay at their defaults,
        // with no position flags computed.
        int firstColumn = layout.amlk - layout.Top;
        int row = 0;
        if (trailingCount > 0)
            row = 1;
        int column = firstColumn;
        while (column < columnCount)
        {
            BorderOptions options = new BorderOptions();

            CellFormat7 format = CreateSelection(layout.amnk[row, column]);
            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(format, styledWhite, options, 22, borderIndexes[row, column]);
            layout.amnk[row, column] = layout.Outline.bbws(format);
            column++;
        }

        CellFormat7 framed = CellStyleFactory.CreateFramedBlock(context);
        CellFormat7 framedPadded = CellStyleFactory.CreateFramedPaddedBlock(context);
        // ApplyRangeFormulas receives the same framedPadded object as both its second and third
        // argument.
        CellFormat7 framedPaddedCopy = framedPadded;
        ApplyRangeFormulas(framed, framedPadded, framedPaddedCopy);

        CellStyleFactory.CreateCenteredPaddedBlock(context);

        ApplyFooterBorder(wideBlock);
        CellFormat7 highlightedFramed = CellStyleFactory.CreateHighlightedFramedBlock(context);
        ApplyOuterColumns(highlightedFramed);
        // rowsClear is computed once from the row fields. It selects the variant built by the
        // conditional factory calls and also decides whether the zero-row edge formulas run at
        // all.
        bool rowsClear = AllSpansClear(layout.RowFields());
        CellFormat7 conditional = CellStyleFactory.CreateConditionalBlock(context, rowsClear);
        CellFormat7 paddedConditional = CellStyleFactory.CreatePaddedConditionalBlock(context, rowsClear);
        CellFormat7 conditionalCopy = conditional;
        ApplyRowLinks(conditional, paddedConditional, conditionalCopy);
        CellFormat7 styledDated = CellStyleFactory.CreateStyledDatedBlock(context);
        CellFormat7 numbered = CellStyleFactory.CreateNumberedBlock(context);
        CellFormat7 numberedCompact = CellStyleFactory.CreateNumberedCompactBlock(context);
        PropagateColumnLinks(styledDated, numbered, numberedCompact);
        CellFormat7 zeroRow;
        // zeroRow is built and applied only when rowsClear is true; otherwise no edge formulas are
        // applied in this layout.
        if (rowsClear == true)
        {
            zeroRow = CellStyleFactory.BuildZeroRowCell(context);
            ApplyEdgeFormulas(zeroRow);
        }
        CellFormat7 singleRow = CellStyleFactory.CreateSingleRowBlock(context);
        this.ApplyOuterEdge(singleRow);
        CellFormat7 summary = CellStyleFactory.CreateSummaryBlock(context);
        ApplyRowStyles(summary);
        CellFormat7 titled = CellStyleFactory.CreateTitledBlock(context);
        ApplyHeaderFormulas(titled);

        CellFormat7 paddedSummary = CellStyleFactory.CreatePaddedSummaryBlock(context);
        ApplyColumnBlockStyles(paddedSummary);
    }

    /// <summary>
    /// Built like layout Twelve but in a different order: row formulas and column formulas come
    /// before the first column, ApplyRowLinks comes before ApplyOuterColumns, and
    /// PropagateColumnLinks comes near the end. It has no left header border, footer border or
    /// header formulas.
    /// </summary>
    private void ApplyLayoutThirteen()
    {
        CellFormat7 dualWide = CellStyleFactory.CreateDualCellRowWide(context);
        ApplyAllBorders(dualWide);
        CellFormat7 dualAlt = CellStyleFactory.CreateDualCellRowAlt(context);
        ApplyColumnFormulas(dualAlt);
        CellFormat7 dual = CellStyleFactory.CreateDualCellRow(context);
        ApplyRowFormulas(dual);
        CellFormat7 tripleTinted = CellStyleFactory.CreateTripleCellRowTinted(context);
        ApplyFirstColumn(tripleTinted);
        CellFormat7 quadTinted = CellStyleFactory.CreateQuadCellRowTinted(context);
        ApplyLastRowEdgeAbove(quadTinted);
        CellFormat7 dualCompact = CellStyleFactory.CreateDualCellRowCompact(context);
        ApplyCornerFormulas(dualCompact);

        CellFormat7 pair = CellStyleFactory.CreatePairCellRow(context);
        this.PropagateRowLinks(pair, pair, pair);

        CellFormat7 bordered = CellStyleFactory.CreateBorderedCell(context);
        // Writes the slot-22 format along one row, exactly as in layout Twelve: row 1 with
        // trailing fields, else row 0, from column amlk - Top to the last column, with default
        // options.
        int firstColumn = layout.amlk - layout.Top;
        int row = 0;
        if (trailingCount > 0)
            row = 1;
        int column = firstColumn;
        while (column < columnCount)
        {
            BorderOptions options = new BorderOptions();

            CellFormat7 format = CreateSelection(layout.amnk[row, column]);
            borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(format, bordered, options, 22, borderIndexes[row, column]);
            layout.amnk[row, column] = layout.Outline.bbws(format);
            column++;
        }
        CellFormat7 triple = CellStyleFactory.CreateTripleCellRow(context);
        CellFormat7 tripleBordered = CellStyleFactory.CreateTripleCellRowBordered(context);
        CellFormat7 tripleBorderedCopy = tripleBordered;
        ApplyRangeFormulas(triple, tripleBordered, tripleBorderedCopy);

        // As in layout Twelve, rowsClear chooses the conditional row variants and gates the
        // zero-row edge formulas further down.
        bool rowsClear = AllSpansClear(layout.RowFields());
        CellFormat7 conditionalRow = CellStyleFactory.CreateConditionalCellRow(context, rowsClear);
        CellFormat7 conditionalBordered = CellStyleFactory.CreateConditionalBorderedRow(context, rowsClear);
        CellFormat7 conditionalRowCopy = conditionalRow;
        ApplyRowLinks(conditionalRow, conditionalBordered, conditionalRowCopy);
        CellFormat7 borderedSingle = CellStyleFactory.CreateBorderedSingleCell(context);
        ApplyOuterColumns(borderedSingle);
        CellFormat7 tripleAlt = CellStyleFactory.CreateTripleCellRowAlt(context);
        ApplyRowStyles(tripleAlt);
        CellFormat7 zeroRow;
        if (rowsClear == true)
        {
            zeroRow = CellStyleFactory.BuildZeroRowCell(context);
            ApplyEdgeFormulas(zeroRow);
        }
        CellFormat7 singleRow = CellStyleFactory.CreateSingleRowBlock(context);
        this.ApplyOuterEdge(singleRow);
        CellFormat7 whiteBordered = CellStyleFactory.CreateWhiteBorderedCell(context);
        CellFormat7 borderedPair = CellStyleFactory.CreateBorderedPairCell(context);
        CellFormat7 pairSmall = CellStyleFactory.CreatePairCellRowSmall(context);
        PropagateColumnLinks(whiteBordered, borderedPair, pairSmall);
        CellFormat7 borderedQuad = CellStyleFactory.CreateBorderedQuadCellRow(context);
        ApplyColumnBlockStyles(borderedQuad);
    }
}
