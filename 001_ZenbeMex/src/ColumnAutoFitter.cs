/*
 * Writes table rows to an output after fitting them to cached glyph layouts and, when allowed,
 * recomputes row heights. GetCell fetches a row and applies a cached glyph collection to it if one
 * exists. Plain rows go through CellRecordApplier, while extended rows get per-cell side
 * adjustments, new padding and new outer edges. ApplyAll and ApplyToSelection serialize each row,
 * or an empty slot, in row order, then complete and flush the output. They invalidate the metrics
 * rows only if some height changed, and height updates are suppressed whenever the row-height
 * validator reports a secondary map.
 */
using System.IO;

internal sealed class ColumnAutoFitter : RowLayoutBase
{
    public ColumnAutoFitter(EndianBinaryReader physicalTable, PackageEntry outerCellsMargin, PackageEntry innerCellsMargin, bool forceBalancing,
        GlyphMetrics2 pureLogical, DeltaTable rowHeightValidator, FontTableReader2 sdtValidator, GlyphOptions tableValidator)
        : base(physicalTable, outerCellsMargin, innerCellsMargin, forceBalancing, pureLogical)
    {
        mRowHeightValidator = rowHeightValidator;
        mCurrentSdtValidator = sdtValidator;
        mCurrentTableValidator = tableValidator;
    }

    /// <summary>
    /// Each row index produces exactly one output entry, empty for null rows, so output positions
    /// stay aligned with row indices. The column count is set after Complete and before Flush.
    /// </summary>
    public override void ApplyAll()
    {
        GlyphMetrics2 pureLogical = GetTableSource().GetMetrics();
        bool needInvalidate = false;
        for (int i = 0; i < GetRowSource().GetCount(); i++)
        {
            LayoutRecord2 row = GetCell(i);
            if (row == null)
                GetOutput().AddEmpty();
            else
            {
                GetOutput().Add(Serialize(row));
                // The |= keeps the flag set once any row's height has been changed.
                needInvalidate |= this.UpdateRowHeight(i, row, pureLogical);
            }
        }
        GetOutput().Complete();

        GetOutput().GetHeader().SetColumnCount(GetRowSource().GetColumnCount());
        GetOutput().Flush();

        if (needInvalidate)
            this.InvalidateRows(pureLogical.GetRows());
    }

    public override void ApplyToSelection(IndexedList2<int> rows)
    {
        bool needInvalidate = false;
        GlyphMetrics2 pureLogical = GetTableSource().GetMetrics();
        // Get the indices in the current table pages.
        IndexedList2<int> localRows = ToLocalIndices(rows);
        for (int i = 0; i < GetRowSource().GetCount(); i++)
        {
            // Rows outside the selection, and selected rows without cells, still get an empty
            // slot, so the output keeps one entry per row.
            if (localRows.Contains(i) && GetRowSource().GetCellCount(i) != 0)
            {
                LayoutRecord2 row = GetCell(i);
                GetOutput().Add(Serialize(row));
                needInvalidate |= UpdateRowHeight(i, row, pureLogical);
            }
            else
                GetOutput().AddEmpty();
        }

        GetOutput().Complete();
        GetOutput().GetHeader().SetColumnCount(GetRowSource().GetColumnCount());
        GetOutput().Flush();

        if (needInvalidate)
            this.InvalidateRows(pureLogical.GetRows());
    }

    /// <summary>
    /// The row kind decides the cast: negative rows must be ExtendedRecordReader and all others
    /// GlyphMetricsTable, otherwise the cast throws.
    /// </summary>
    internal override LayoutRecord2 GetCell(int rowIndex)
    {
        LayoutRecord2 row = base.GetCell(rowIndex);
        if (row == null)
            return null;

        if (row.IsNegative())
            ApplyTable(rowIndex, (ExtendedRecordReader)row);
        else
            ApplyTable(rowIndex, (GlyphMetricsTable)row);

        return row;
    }

    private bool UpdateRowHeight(int rowIndex, LayoutRecord2 row, GlyphMetrics2 tbl)
    {
        // Returns true only when the computed height differs from the stored one and has been
        // written into tbl.
        if (!this.CanUpdateHeights())
            return false;

        short currentRowHeight = GetTableSource().GetRowHeight(rowIndex).GetValue();
        short rowHeight = CalculateHeight(row);
        if (currentRowHeight == rowHeight)
            return false;

        tbl.SetRowHeight(rowIndex, rowHeight);
        return true;
    }

    private bool CanUpdateHeights()
    {
        return (mRowHeightValidator == null || !mRowHeightValidator.HasSecondaryMap());
    }

    /// <summary>
    /// Computes width minus count, narrowed to short; for example, width 300 and count 20 give 280.
    /// </summary>
    private static short CalculateHeight(LayoutRecord2 row)
    {
        return (short)(row.GetWidth() - row.GetCount());
    }

    private void ApplyTable(int rowIndex, GlyphMetricsTable row)
    {
        // The cache is keyed by the row index narrowed to ushort, the glyph count and the table
        // options. A null or empty result leaves the row untouched.
        ItemCollection4 localTable = mCurrentSdtValidator.GetCachedGlyph((ushort)rowIndex, row.GetGlyphs().Length, mCurrentTableValidator);
        if (localTable == null || localTable.IsEmpty())
            return;

        CellRecordApplier.Apply(row, localTable);
    }

    private void ApplyTable(int rowIndex, ExtendedRecordReader udRow)
    {
        ItemCollection4 udTable = mCurrentSdtValidator.GetCachedGlyph((ushort)rowIndex, udRow.GetCells().Count, mCurrentTableValidator);
        if (udTable == null || udTable.IsEmpty())
            return;

        // Cells are adjusted first, then padding from the margin calculation, then the outer
        // edges.
        for (ushort i = 0; i < udRow.GetCells().Count; i++)
            ApplyCell(udRow.GetCells()[i], i, udTable);

        this.ApplyPadding(udRow);
        ApplyEdges(udRow, udTable);
    }

    private void ApplyPadding(ExtendedRecordReader udRow)
    {
        // Get actual padding values used to draw table.
        PointList currentMargins = new PointList();
        // The left, top, right and bottom margins are stored in width, height, depth and extra
        // respectively, each narrowed to short.
        this.CalculateMargins(udRow, currentMargins, new TransformMatrix());

        udRow.SetWidth((short)currentMargins.GetMargins().GetLeft());
        udRow.SetHeight((short)currentMargins.GetMargins().GetTop());
        udRow.SetDepth((short)currentMargins.GetMargins().GetRight());
        udRow.SetExtra((short)currentMargins.GetMargins().GetBottom());
    }

    private static void ApplyEdges(ExtendedRecordReader udRow, ItemCollection4 udTable)
    {
        // Reads totals at positions Count and Count+1, one and two past the last cell index, and
        // uses them to shift the row's count and index; for a row with three cells the positions
        // are 3 and 4.
        double left = udTable.ComputeTotal((ushort)udRow.GetCells().Count, true);
        double right = udTable.ComputeTotal((ushort)(udRow.GetCells().Count + 1), true);

        udRow.SetCount(PaddingMath.Adjust(udRow.GetCount(), left));
        udRow.SetIndex(PaddingMath.Adjust(udRow.GetIndex(), right));
    }

    /// <summary>
    /// Serializes the row to an array.
    /// </summary>
    private static byte[] Serialize(LayoutRecord2 row)
    {
        if (row == null)
            return ArrayUtil2.EmptyBytes;

        using (MemoryStream memoryStream = new MemoryStream())
        {
            RecordWriter5 writer = new RecordWriter5(memoryStream);
            row.WriteContent(writer);
            return memoryStream.ToArray();
        }
    }

    private static void ApplyCell(CellRecord udCell, ushort cellIndex, ItemCollection4 udTable)
    {
        // Non-resizable cells are left as they are. A cell is changed and committed only when at
        // least one of its two totals is non-zero, and the new sides start from the original
        // values rather than the current ones.
        if (!udCell.IsResizable())
            return;

        double cellLeft = udTable.ComputeTotal(cellIndex, true);
        double cellRight = udTable.ComputeTotal(cellIndex, false);
        if (!MathUtil.IsZero(cellLeft) || !MathUtil.IsZero(cellRight))
        {
            udCell.SetLeft(PaddingMath.Adjust(udCell.GetOriginalLeft(), cellLeft));
            udCell.SetRight(PaddingMath.Adjust(udCell.GetOriginalRight(), cellRight));
            udCell.Commit();
        }
    }

    /// <summary>
    /// Writes the row to the output as a side effect, then returns the stored height. When updates
    /// are allowed and the row exists, only the height value is replaced with the computed one and
    /// the rule is kept.
    /// </summary>
    protected override RowHeight GetAdjustedFormat(IndexedList2<int> drawRange, IndexedList2<int> indicesSource, int rowIndex)
    {
        LayoutRecord2 row = GetCell(rowIndex);

        this.WriteRow(drawRange, indicesSource, row);

        RowHeight result = GetTableSource().GetRowHeight(rowIndex);
        if (this.CanUpdateHeights() && row != null)
            result = new RowHeight(result.GetRule(), CalculateHeight(row));

        return result;
    }

    private void WriteRow(IndexedList2<int> drawRange, IndexedList2<int> indicesForCalculateHeight, LayoutRecord2 row)
    {
        if (row == null)
        {
            GetOutput().AddEmpty();
            return;
        }

        if (row.IsNegative())
        {
            foreach (CellRecord udCell in ((ExtendedRecordReader)row).GetCells())
            {
                // Each extended cell's left is overwritten with the position its right value maps
                // to through the draw range and index list, narrowed to ushort, before the row is
                // serialized.
                int index = RowLayoutBase.MapIndex(drawRange, indicesForCalculateHeight, udCell.GetRight());
                udCell.SetLeft((ushort)index);
            }
        }

        GetOutput().Add(Serialize(row));
    }

    /// <summary>
    /// A null validator allows height updates, and one that reports a secondary map blocks them.
    /// </summary>
    private readonly DeltaTable mRowHeightValidator;

    /// <summary>
    /// Supplies the cached glyph collections that ApplyTable applies.
    /// </summary>
    private readonly FontTableReader2 mCurrentSdtValidator;

    /// <summary>
    /// Passed as the glyph options with every cache lookup.
    /// </summary>
    private readonly GlyphOptions mCurrentTableValidator;
}
