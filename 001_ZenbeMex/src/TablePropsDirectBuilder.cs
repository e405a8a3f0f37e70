/*
 * Appends table-row property records (sprms) for the cells of a CellCollection2 to a
 * TaggedBinaryWriter. SetWriter and SetTable have to be called before any Write method, since
 * those methods read mTable and emit into mSemanticRecord. Most records carry a field id, often a
 * size byte, a start cell, an exclusive end cell and a value, and many records are skipped when
 * the value is the default. WriteTableWith swaps mTable for one shading pass, and the IRangeWriter
 * members let CellRangeWriter emit ranged records through the Measure and Render callbacks.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Generate the SPRM's for a table definition.
/// </summary>
internal sealed class TablePropsDirectBuilder : IRangeWriter
{
    /// <summary>
    /// Newer shading records split a row into sets of 22 cells, so set k covers cells 22k through
    /// 22k+21.
    /// </summary>
    private const int MaxCellsPerSprm = 22;

    /// <summary>
    /// Attribute keys looked up on CellProperties; Measure maps border edges to the border keys.
    /// </summary>
    private const int CellWidthKey = 3020;
    private const int CellShadingKey = 3170;
    private const int TableTopBorderKey = 3070;
    private const int TableBottomBorderKey = 3080;
    private const int TableLeftBorderKey = 3090;
    private const int TableRightBorderKey = 3100;
    private const int CellTopBorderKey = 3110;
    private const int CellLeftBorderKey = 3120;
    private const int CellBottomBorderKey = 3130;
    private const int CellRightBorderKey = 3140;
    private const int CellDiagonalDownBorderKey = 3150;
    private const int CellDiagonalUpBorderKey = 3160;

    private TaggedBinaryWriter mSemanticRecord;
    private CellCollection2 mTable;

    // Defaults written for cells without shading or borders.
    private readonly static Shading DefaultShading = new Shading();
    private readonly static Border DefaultBorder = new Border();

    /// <summary>
    /// Returns the attribute key of the border edge used by the sprm.
    /// </summary>
    int IRangeWriter.Measure(SprmCode sprm, BorderEdgeFlags borderType)
    {
        // TSetBrc maps the edge to a cell border key, and TCellPadding maps it to a table border
        // key, where diagonals give 0. Any other sprm throws with its numeric code in the message.
        switch (sprm)
        {
            case SprmCode.TSetBrc:
                return GetCellBorderKey(borderType);

            case SprmCode.TCellPadding:
                return GetTableBorderKey(borderType);

            default:
                throw new InvalidOperationException(String.Format(StringTable2.Lookup(-2076356125), (int)sprm));
        }
    }

    /// <summary>
    /// Builds a table cell sprm.
    /// </summary>
    void IRangeWriter.Render(SprmCode sprm, int iStart, int cell, BorderEdgeFlags borderType, object value)
    {
        switch (sprm)
        {
            // Most cases write nothing for the default value, so an absent record means the
            // default.
            case SprmCode.TTextFlow:
                TextOrientation orientation = (TextOrientation)value;
                if (orientation != TextOrientation.Horizontal)
                {
                    mSemanticRecord.WriteFieldId(SprmCode.TTextFlow);

                    mSemanticRecord.Write((byte)iStart);
                    mSemanticRecord.Write((byte)cell);

                    mSemanticRecord.Write((ushort)orientation);
                }
                break;

            case SprmCode.TVertAlign:
                CellVerticalAlignment cellVAlign = (CellVerticalAlignment)value;
                // Top is the default alignment and is skipped; any other value writes size 3, then
                // start, end and the alignment byte.
                if (cellVAlign != CellVerticalAlignment.Top)
                {
                    mSemanticRecord.WriteFieldId(SprmCode.TVertAlign);
                    mSemanticRecord.Write((byte)3);
                    mSemanticRecord.Write((byte)iStart);
                    mSemanticRecord.Write((byte)cell);
                    mSemanticRecord.Write((byte)cellVAlign);
                }
                break;

            case SprmCode.TFitText:
                if ((bool)value)
                {
                    mSemanticRecord.WriteFieldId(SprmCode.TFitText);

                    mSemanticRecord.Write((byte)iStart);
                    mSemanticRecord.Write((byte)cell);
                    mSemanticRecord.Write((byte)1);
                }
                break;

            case SprmCode.TCellHideMark:
                if ((bool)value)
                {
                    mSemanticRecord.WriteFieldId(SprmCode.TCellHideMark);
                    mSemanticRecord.Write((byte)3);
                    mSemanticRecord.Write((byte)iStart);
                    mSemanticRecord.Write((byte)cell);
                    mSemanticRecord.Write((byte)1);
                }
                break;

            case SprmCode.TFCellNoWrap:
                // Written with 1 only when value is false, matching WriteCellDefinition, which
                // sets 8192 when GetWrapText is false.
                if (!(bool)value)
                {
                    mSemanticRecord.WriteFieldId(SprmCode.TFCellNoWrap);
                    mSemanticRecord.Write((byte)3);
                    mSemanticRecord.Write((byte)iStart);
                    mSemanticRecord.Write((byte)cell);
                    mSemanticRecord.Write((byte)1);
                }
                break;

            case SprmCode.TSetBrc:
                this.WriteTableBorder(iStart, cell, (Border)value, borderType, SprmCode.TSetBrc);
                break;

            case SprmCode.TDxaCol:
                // Unlike the cases above, TDxaCol is always written, with the position cut to a
                // short.
                int cellPos = (int)value;
                mSemanticRecord.WriteFieldId(SprmCode.TDxaCol);
                mSemanticRecord.Write((byte)iStart);
                mSemanticRecord.Write((byte)cell);
                mSemanticRecord.Write((short)cellPos);
                break;

            case SprmCode.TCellPadding:
                this.WriteTablePadding(SprmCode.TCellPadding, iStart, cell, borderType, (int)value);
                break;

            case SprmCode.TCellWidth:
                // value is ignored here: the unit and twips come from the preferred width of cell
                // iStart and apply to the whole range.
                this.WriteTableCellWidth(iStart, cell, (int)mTable[iStart].GetPreferredWidth().Type, mTable[iStart].GetPreferredWidth().GetTwips());
                break;

            default:
                throw new InvalidOperationException(String.Format(StringTable2.Lookup(-2076356125), (int)sprm));
        }
    }

    /// <summary>
    /// Writes the insert sprm for the cells of the current table.
    /// </summary>
    internal void WriteInsertMark(bool write2000Only)
    {
        // The operand is the cell count shifted left 8 bits plus a fixed constant, so 4 cells add
        // 1024. Nothing is written when write2000Only is true.
        if (write2000Only == false)
            mSemanticRecord.WriteIntField(SprmCode.TInsert, (CurrentTable().GetCount() << 8) + 23592960);
    }

    /// <summary>
    /// Writes the horizontal merge ranges of the row.
    /// </summary>
    internal void WriteCellMerges()
    {
        // Start of the open horizontal merge run, or −1 when no run is open.
        int iLastCount = -1;

        for (int cell = 0; cell < mTable.GetCount(); cell++)
        {
            CellMerge mergeCell = mTable[cell].GetHorizontalMerge();

            // Cells with other merge values, such as Previous, extend the open run. Example:
            // [First, Previous, Previous, None, First, Previous] writes (0, 3) at the None and (4,
            // 6) after the loop, while [First, None] writes the one-cell range (0, 1).
            if (mergeCell == CellMerge.First || mergeCell == CellMerge.None)
            {
                if (iLastCount >= 0)
                    WriteHorizontalMerge(iLastCount, cell);

                iLastCount = (mergeCell == CellMerge.First) ? cell : -1;
            }
        }

        if (iLastCount >= 0)
            WriteHorizontalMerge(iLastCount, mTable.GetCount());
    }

    /// <summary>
    /// Writes the preferred widths of the cells.
    /// </summary>
    internal void WriteCellWidths(bool asRanges)
    {
        if (asRanges)
        {
            CellRangeWriter.WriteRanges(mTable, CellWidthKey, SprmCode.TCellWidth, this);
            return;
        }

        for (int cell = 0; cell < mTable.GetCount(); cell++)
        {
            // Per-cell mode covers only cells with a direct width attribute. Each one is written
            // as a one-cell range with unit 3 and GetWidth, rather than the preferred width.
            if (mTable[cell].HasDirectAttr(CellWidthKey))
                WriteTableCellWidth(cell, cell + 1, 3, mTable[cell].GetWidth());
        }
    }

    /// <summary>
    /// Writes the vertical merge declarations.
    /// </summary>
    internal void WriteVerticalMerges()
    {
        for (int cell = 0; cell < mTable.GetCount(); cell++)
        {
            // First writes 3 and Previous writes 1; cells outside a vertical merge get no record.
            if (mTable[cell].GetVerticalMerge() == CellMerge.First)
                WriteVerticalMerge(cell, 3);
            else if (mTable[cell].GetVerticalMerge() == CellMerge.Previous)
                WriteVerticalMerge(cell, 1);
        }
    }

    /// <summary>
    /// Writes the shading declarations for the cells of the specified table.
    /// </summary>
    internal void WriteTableWith(CellCollection2 table, SprmCode sprm)
    {
        CellCollection2 oldTable = mTable;

        // Just write sprms for cells comming from the specified table.
        mTable = table;

        WriteShadings(sprm);

        // Restore the old table.
        mTable = oldTable;
    }

    /// <summary>
    /// Writes the shading descriptors of the cells covered by the sprm.
    /// </summary>
    /// <param name="sprm">The shading sprm.</param>
    internal void WriteShadings(SprmCode sprm)
    {
        // Nothing is written when no cell in the covered set inherits shading.
        if (HasShadingsInSet(sprm) == false)
            return;

        int sprmSet = PageSizeConverter.GetSprmSet(sprm);
        // Every sprm other than TDefTableShd80 uses the split-by-22 layout; the older sprm covers
        // the whole row at once.
        bool is2000 = sprm != SprmCode.TDefTableShd80;

        int startCell;
        int endCell;
        if (is2000)
        {
            // Example for a 30-cell row: set 0 covers cells 0–21 and set 1 covers cells 22–29,
            // while set 2 would start at 44 and writes nothing.
            startCell = sprmSet * MaxCellsPerSprm;

            if (startCell >= mTable.GetCount())
                return;

            endCell = Math.Min(mTable.GetCount(), (sprmSet + 1) * MaxCellsPerSprm);
        }
        else
        {
            startCell = 0;
            endCell = mTable.GetCount();
        }

        int shadingSprmSize = (endCell - startCell) * ShadingReader.GetDescriptorSize(is2000);
        // The check runs before the field id is written, so an oversized range leaves no partial
        // record.
        if (shadingSprmSize > 220)
            throw new InvalidOperationException(StringTable2.Lookup(-2076356602));

        mSemanticRecord.WriteFieldId(sprm);
        mSemanticRecord.Write((byte)shadingSprmSize);

        // Write a shading descriptor for every cell of the range.
        for (int cell = startCell; cell < endCell; cell++)
        {
            Shading shad = (Shading)mTable[cell].FetchInheritedAttr(CellShadingKey);

            // Cells without shading, or with default shading, get DefaultShading, so each cell in
            // the range has a descriptor and the declared size holds.
            if (shad == null || shad.IsDefault())
                shad = DefaultShading;

            ShadingReader.WriteDescriptor(shad, mSemanticRecord, is2000);
        }
    }

    private bool HasShadingsInSet(SprmCode sprm)
    {
        int rowCode = PageSizeConverter.GetSprmSet(sprm);

        bool is2000 = sprm != SprmCode.TDefTableShd80;
        int start = is2000 ? rowCode * MaxCellsPerSprm : 0;
        // Checks the cells the newer sprm for this set would cover, or the whole row for the older
        // sprm.
        int end = is2000 ? Math.Min(mTable.GetCount(), (rowCode + 1) * MaxCellsPerSprm) : mTable.GetCount();

        for (int cell = start; cell < end; cell++)
        {
            // Stops at the first cell that inherits shading.
            if (mTable[cell].HasInheritedAttr(CellShadingKey))
                return true;
        }

        return false;
    }

    internal void WriteTableDefinition(bool interleaveWrite, int iTotalWidth, int tableLeftInd, int firstHalfGap)
    {
        // Table width declaration.
        mSemanticRecord.WriteFieldId(SprmCode.TDefTable);
        // The size counts the cell-count byte, n+1 two-byte boundary positions, 20 bytes per cell
        // descriptor and one more byte. For 3 cells that is 1 + 8 + 60 + 1 = 70.
        int size = 1 + (mTable.GetCount() + 1) * 2 + mTable.GetCount() * 20 + 1;
        mSemanticRecord.Write((short)size);

        mSemanticRecord.Write((byte)mTable.GetCount());   // number of cells in row

        // Write the cell boundary positions.
        int cellPos = (interleaveWrite ? tableLeftInd : iTotalWidth) + firstHalfGap;
        // Boundaries start at tableLeftInd or iTotalWidth plus firstHalfGap and accumulate the
        // cell widths. For example, a start of 0, a gap of 108 and widths of 1000 and 2000 give
        // 108, 1108 and 3108.
        mSemanticRecord.Write((short)cellPos);

        for (int cell = 0; cell < mTable.GetCount(); cell++)
        {
            cellPos += mTable[cell].GetWidth();
            mSemanticRecord.Write((short)cellPos);
        }

        // Write the cell descriptors.
        for (int cell = 0; cell < mTable.GetCount(); cell++)
            WriteCellDefinition(mTable[cell]);
    }

    /// <summary>
    /// Writes one colour record per edge, in the order top, left, bottom, right; diagonal borders
    /// get no colour record here.
    /// </summary>
    internal void WriteAllBorders()
    {
        // Table border definitions.
        WriteBorderColors(SprmCode.TBrcTopCv, CellTopBorderKey);
        WriteBorderColors(SprmCode.TBrcLeftCv, CellLeftBorderKey);
        WriteBorderColors(SprmCode.TBrcBottomCv, CellBottomBorderKey);
        WriteBorderColors(SprmCode.TBrcRightCv, CellRightBorderKey);
    }

    private void WriteBorderColors(SprmCode sprm, int borderKey)
    {
        if (mTable == null)
            return;

        // Write header.
        mSemanticRecord.WriteFieldId(sprm);
        // Four bytes per cell, each the packed colour of that cell's border; a missing or empty
        // border uses DefaultBorder's colour.
        mSemanticRecord.Write((byte)(mTable.GetCount() * 4));

        // Write the border color of every cell in the row.
        for (int cell = 0; cell < mTable.GetCount(); cell++)
        {
            Border bdr = (Border)mTable[cell].FetchInheritedAttr(borderKey);
            if (bdr == null || bdr.IsEmpty())
                bdr = DefaultBorder;

            mSemanticRecord.Write(ColorPalette.PackColor(bdr.GetColorInternal()));
        }
    }

    /// <summary>
    /// Writes the width of the specified cell.
    /// </summary>
    private void WriteTableCellWidth(int iStart, int cell, int unit, int width)
    {
        // Size 5 covers the start, end and unit bytes plus the two-byte width.
        mSemanticRecord.WriteFieldId(SprmCode.TCellWidth);
        mSemanticRecord.Write((byte)5); // size
        mSemanticRecord.Write((byte)iStart);
        mSemanticRecord.Write((byte)cell);
        mSemanticRecord.Write((byte)unit);
        mSemanticRecord.Write((short)width);
    }

    /// <summary>
    /// Writes a horizontal merge of the specified cell range.
    /// </summary>
    private void WriteHorizontalMerge(int start, int end)
    {
        // No size byte is written. The end is exclusive, so (0, 3) merges cells 0 to 2.
        mSemanticRecord.WriteFieldId(SprmCode.TMerge);
        mSemanticRecord.Write((byte)start);
        mSemanticRecord.Write((byte)end);
    }

    /// <summary>
    /// Writes a vertical merge value for the specified cell.
    /// </summary>
    private void WriteVerticalMerge(int cell, int mergeValue)
    {
        mSemanticRecord.WriteFieldId(SprmCode.TVertMerge);
        // Size 2 covers the cell byte and the merge value byte.
        mSemanticRecord.Write((byte)2);
        mSemanticRecord.Write((byte)cell);
        mSemanticRecord.Write((byte)mergeValue);
    }

    internal void WriteCellBorders()
    {
        if (mTable == null)
            return;

        for (int cell = 0; cell < mTable.GetCount(); cell++)
        {
            CellProperties cellProp = mTable[cell];

            // Each diagonal is written twice, once with TSetBrc80 and once with TSetBrc, whose
            // descriptor sizes and formats differ. A null border writes neither record.
            WriteTableBorder(cell, cell + 1, (Border)cellProp[CellDiagonalDownBorderKey],
                BorderEdgeFlags.DiagonalDown, SprmCode.TSetBrc80);

            WriteTableBorder(cell, cell + 1, (Border)cellProp[CellDiagonalDownBorderKey],
                BorderEdgeFlags.DiagonalDown, SprmCode.TSetBrc);

            WriteTableBorder(cell, cell + 1, (Border)cellProp[CellDiagonalUpBorderKey],
                BorderEdgeFlags.DiagonalUp, SprmCode.TSetBrc80);

            WriteTableBorder(cell, cell + 1, (Border)cellProp[CellDiagonalUpBorderKey],
                BorderEdgeFlags.DiagonalUp, SprmCode.TSetBrc);
        }
    }

    private void WriteTableBorder(int iStart, int cell, Border border, BorderEdgeFlags borderType, SprmCode sprm)
    {
        if (border == null)
            return;

        // The size byte counts 3 bytes for start, end and edge, plus a descriptor sized by whether
        // the sprm is TSetBrc; the same test picks the descriptor format.
        mSemanticRecord.WriteFieldId(sprm);

        // size of the sprm.
        int iSprmSize = 3 + BorderReader.GetDescriptorSize(sprm == SprmCode.TSetBrc);
        mSemanticRecord.Write((byte)iSprmSize);

        mSemanticRecord.Write((byte)iStart);
        mSemanticRecord.Write((byte)cell);
        mSemanticRecord.Write((byte)borderType);

        BorderReader.WriteDescriptor(border, mSemanticRecord, false, sprm == SprmCode.TSetBrc);
    }

    private static int GetCellBorderKey(BorderEdgeFlags borderType)
    {
        switch (borderType)
        {
            case BorderEdgeFlags.Left:
                return CellLeftBorderKey;
            case BorderEdgeFlags.Right:
                return CellRightBorderKey;
            case BorderEdgeFlags.Top:
                return CellTopBorderKey;
            case BorderEdgeFlags.Bottom:
                return CellBottomBorderKey;
            case BorderEdgeFlags.DiagonalUp:
                return CellDiagonalUpBorderKey;
            case BorderEdgeFlags.DiagonalDown:
                return CellDiagonalDownBorderKey;
            default:
                throw new InvalidOperationException();
        }
    }

    private static int GetTableBorderKey(BorderEdgeFlags borderType)
    {
        switch (borderType)
        {
            case BorderEdgeFlags.Left:
                return TableLeftBorderKey;
            case BorderEdgeFlags.Right:
                return TableRightBorderKey;
            case BorderEdgeFlags.Top:
                return TableTopBorderKey;
            case BorderEdgeFlags.Bottom:
                return TableBottomBorderKey;
            case BorderEdgeFlags.DiagonalDown:
            case BorderEdgeFlags.DiagonalUp:
                return 0;
            default:
                throw new InvalidOperationException();
        }
    }

    private void WriteCellDefinition(CellProperties cell)
    {
        int flags = 0;
        // Bit layout: 1 horizontal first, 2 horizontal previous, orientation from bit 2, 32 for
        // any vertical merge, 64 vertical first, alignment from bit 7, width unit from bit 9, 4096
        // fit text, 8192 no wrap. A wrapping, horizontal-first cell that starts a vertical merge,
        // with alignment value 1 and other fields 0, gives 1 + 32 + 64 + 128 = 225.
        flags |= cell.GetHorizontalMerge() == CellMerge.First ? 1 : 0;
        flags |= cell.GetHorizontalMerge() == CellMerge.Previous ? 2 : 0;
        flags |= (int)cell.GetTextOrientation() << 2;
        flags |= cell.GetVerticalMerge() != CellMerge.None ? 32 : 0;
        flags |= cell.GetVerticalMerge() == CellMerge.First ? 64 : 0;
        flags |= (int)cell.GetVerticalAlignment() << 7;
        flags |= (int)cell.GetPreferredWidth().Type << 9;
        flags |= cell.GetFitText() ? 4096 : 0;
        flags |= cell.GetWrapText() ? 0 : 8192;

        mSemanticRecord.Write((short)flags);
        mSemanticRecord.Write((short)cell.GetPreferredWidth().GetTwips());

        // The four border entries follow in top, left, bottom, right order, the same order as the
        // colour records.
        WriteCellBorder(cell, CellTopBorderKey);
        WriteCellBorder(cell, CellLeftBorderKey);
        WriteCellBorder(cell, CellBottomBorderKey);
        WriteCellBorder(cell, CellRightBorderKey);
    }

    internal void WriteOperand(SprmCode sprm, BorderEdgeFlags borderType, object value)
    {
        // Applies the padding to the range 0–1 for the given edge.
        WriteTablePadding(sprm, 0, 1, borderType, value);
    }

    private void WriteTablePadding(SprmCode sprm, int iStart, int cell, BorderEdgeFlags borderType, object value)
    {
        // A null value writes nothing.
        if (value == null)
            return;

        mSemanticRecord.WriteFieldId(sprm);
        // Size 6 covers the start, end, edge and unit bytes plus the two-byte padding; the unit
        // byte is always 3.
        mSemanticRecord.Write((byte)6);
        mSemanticRecord.Write((byte)iStart);
        mSemanticRecord.Write((byte)cell);
        mSemanticRecord.Write((byte)borderType);
        mSemanticRecord.Write((byte)3);
        int padding = (int)value;
        mSemanticRecord.Write((short)padding);
    }

    private void WriteCellBorder(CellProperties cell, int borderKey)
    {
        Border border = (Border)cell.FetchInheritedAttr(borderKey);
        // A missing or empty border writes a zero word, an explicit none writes a word with all
        // bits set, and any other border writes its full descriptor.
        if (border == null || border.IsEmpty())
        {
            mSemanticRecord.Write(0u);
            return;
        }

        if (border.LineStyle == LineStyle.None && border.IsExplicitNone())
        {
            mSemanticRecord.Write(uint.MaxValue);
            return;
        }

        BorderReader.WriteDescriptor(border, mSemanticRecord, false);
    }

    internal CellCollection2 CurrentTable()
    {
        return mTable;
    }

    internal void SetTable(CellCollection2 table)
    {
        mTable = table;
    }

    internal void SetWriter(TaggedBinaryWriter writer)
    {
        mSemanticRecord = writer;
    }
}
