/*
 * Applies table property records from a binary stream to the cells of the current row. ReadRecord
 * is the entry point: it keeps the stream in a field that every helper reads from and dispatches
 * on the record code. Most helpers read index bytes, clamp them to the cell count and write keyed
 * values into CellProperties. ReadCellBoundaries and ReadUniformCells build the cells from the
 * same stream, so SetCells and a first ReadRecord call must come before them. The compatibility
 * setting picks the descriptor layout and decides whether preferred widths are derived and which
 * shading records are used.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Receives table sprms from the record reader and applies them to the cells of the current row.
/// </summary>
internal sealed class TableCellPropertyApplier : IRecordReader
{
    /// <summary>
    /// Its order is compared with &lt;= and &gt;=, so the enum order is what picks the layouts and
    /// branches below.
    /// </summary>
    private readonly CompatSettings compatSettings;
    private CellCollection2 cells;
    /// <summary>
    /// Set on each table record so that the private helpers and the two public cell readers can
    /// read the operand without taking the stream as a parameter.
    /// </summary>
    private BinaryReader reader;

    internal TableCellPropertyApplier(CompatSettings settings)
    {
        compatSettings = settings;
    }

    /// <summary>
    /// Non-table records return true at once without touching the stream. Table records return
    /// false when no cell collection is set or when the code is not handled, and true once the
    /// operand has been applied.
    /// </summary>
    bool IRecordReader.ReadRecord(SprmCode code, SprmType type, int length, BinaryReader input)
    {
        if (type != SprmType.Table)
            return true;

        reader = input;

        if (cells == null)
            return false;

        switch (code)
        {
            case SprmCode.TDefTableShd60:
                // A single shading read from the operand is given to every cell in the row, not to
                // each cell separately.
                Shading shading = ShadingReader.dcgr(reader, (Shading)null);
                if ((object)shading != null)
                {
                    for (int i = 0; i < cells.dhug(); i++)
                        cells[i].SetValue(3170, shading.fikt());
                }
                // Skips the operand bytes past the first two; for example, a length of 6 moves the
                // position forward by 4.
                if (length != 2)
                    input.BaseStream.Position += (length - 2);

                break;
            case SprmCode.TVertMerge:
                ApplyVerticalMerge();
                break;
            case SprmCode.TDefTableShd80:
            case SprmCode.TDefTableShd3rd:
            case SprmCode.TDefTableShd:
            case SprmCode.TDefTableShd2nd:
                // For Word 2002 or later these codes are skipped here, and only the raw shading
                // codes below set shading.
                if (!IsWord2002OrLater())
                {
                    this.ApplyShading(code, length);
                }
                break;
            case SprmCode.TDefTableShdRaw:
            case SprmCode.TDefTableShdRaw2nd:
            case SprmCode.TDefTableShdRaw3rd:
                this.ApplyShading(code, length);
                break;
            case SprmCode.TBrcTopCv:
            case SprmCode.TBrcLeftCv:
            case SprmCode.TBrcBottomCv:
            case SprmCode.TBrcRightCv:
                ApplyBorderColors(code, length);
                break;
            case SprmCode.TSetBrc60:
            case SprmCode.TSetBrc80:
            case SprmCode.TSetBrc:
                this.ApplyBorders(code);
                break;
            case SprmCode.TCellBrcType:
                ApplyBorderTypes(length);
                break;
            case SprmCode.TCellPadding:
                ApplyCellPadding();
                break;
            case SprmCode.TMerge:
                ApplyHorizontalMerge();
                break;
            case SprmCode.TFitText:
                // The 16-bit index holds the first cell in its low byte and the limit in its high
                // byte; SetCellRangeValue splits it.
                int cellIndex1 = input.ReadUInt16();
                bool fitText = input.ReadBoolean();
                SetCellRangeValue(cellIndex1, 3190, fitText);
                break;
            case SprmCode.TFCellNoWrap:
                int cellIndex2 = input.ReadUInt16();
                // The flag is stored negated, so key 3180 holds the opposite of the no-wrap bit.
                // This matches ReadCellDescriptor, which stores false when its no-wrap bit is set.
                bool noWrap = !input.ReadBoolean();
                SetCellRangeValue(cellIndex2, 3180, noWrap);
                break;
            case SprmCode.TCellHideMark:
                int cellIndex3 = input.ReadUInt16();
                bool hideEndOfCellMark = input.ReadBoolean();
                SetCellRangeValue(cellIndex3, 3220, hideEndOfCellMark);
                break;
            case SprmCode.TTextFlow:
                int cellIndex4 = input.ReadUInt16();
                TextOrientation textOrientation = (TextOrientation)input.ReadUInt16();
                SetCellRangeValue(cellIndex4, 3050, textOrientation);
                break;
            case SprmCode.TVertAlign:
                int cellIndex5 = input.ReadUInt16();
                CellVerticalAlignment cellVerticalAlignment = (CellVerticalAlignment)input.ReadByte();
                SetCellRangeValue(cellIndex5, 3060, cellVerticalAlignment);
                break;
            case SprmCode.TDxaCol:
                int cellIndex6 = input.ReadInt16();
                int width = input.ReadInt16();
                SetCellRangeValue(cellIndex6, 3010, width);
                // For Word 97 or earlier, a preferred width is also derived from the same raw
                // width, because those files carry no separate preferred width.
                if (compatSettings <= CompatSettings.Word97)
                    SetCellRangeValue(cellIndex6, 3020, PreferredWidth.fits(width));

                break;
            case SprmCode.TCellWidth:
                int cellIndex7 = input.ReadInt16();
                SetCellRangeValue(cellIndex7, 3020, ReadPreferredWidth(input));
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Reads a count byte, then count+1 signed 16-bit boundaries, and makes one cell per gap
    /// between boundaries. For example, count 2 with boundaries 100, 1540 and 2980 gives two cells
    /// 1440 wide and returns 100, the first boundary. Descriptors are read only while the bytes
    /// used since the start are below length, so later cells can have a width but no descriptor
    /// values. The reader and the cell collection must be set before this is called.
    /// </summary>
    internal int ReadCellBoundaries(int length)
    {
        long baseStreamPos = reader.BaseStream.Position;
        int cellCount = reader.ReadByte();
        int[] limits = new int[cellCount + 1];
        for (int i = 0; i < limits.Length; i++)
        {
            limits[i] = reader.ReadInt16();
        }
        int index = limits[0];
        for (int i = 0; i < cellCount; i++)
        {
            CellProperties cell = new CellProperties();
            if (reader.BaseStream.Position - baseStreamPos < length)
            {
                // The compatibility setting picks the short legacy descriptor or the full one, and
                // the two layouts differ in size.
                if (CompatHelper.IsWide(compatSettings))
                    ReadLegacyCellDescriptor(cell);
                else
                    ReadCellDescriptor(cell);
            }
            int cellWidth = limits[i + 1] - limits[i];
            cell.agvm(cellWidth);
            // Word 97 or earlier always derives a preferred width from the boundary width. Up to
            // Word 2000, it is derived only when the descriptor did not set key 3020.
            if (compatSettings <= CompatSettings.Word97)
                cell.agvn(PreferredWidth.fits(cellWidth));
            else if (compatSettings <= CompatSettings.Word2000 && !cell.ContainsKey(3020))
                cell.agvn(PreferredWidth.fits(cellWidth));

            cells.dhug(cell);
        }
        return index;
    }

    /// <summary>
    /// Skips one byte, then reads a cell count and a single width that every new cell shares; no
    /// descriptors are read for these cells.
    /// </summary>
    internal void ReadUniformCells()
    {
        reader.ReadByte();
        byte cellCount = reader.ReadByte();
        short width = reader.ReadInt16();
        for (int i = 0; i < cellCount; i++)
        {
            CellProperties cell = new CellProperties();
            cell.agvm(width);
            cells.dhug(cell);
        }

    }

    /// <summary>
    /// Layout: a 16-bit flag word in which bit 0 marks the first cell of a horizontal merge and bit
    /// 1 a continued cell, followed by four short borders. When both bits are set, First wins.
    /// </summary>
    private void ReadLegacyCellDescriptor(CellProperties e)
    {
        short flags = reader.ReadInt16();
        bool isFirstMerged = (flags & 0x0001) != 0;
        bool isPrevMerged = (flags & 0x0002) != 0;

        CellMerge cellMerge;
        if (isFirstMerged)
            cellMerge = CellMerge.First;
        else if (isPrevMerged)
            cellMerge = CellMerge.Previous;
        else
            cellMerge = CellMerge.None;

        // Only a real merge is stored, so cells that are not merged keep no key 3040.
        if (cellMerge != CellMerge.None)
            e.SetValue(3040, cellMerge);

        // The four borders are read in the order top, left, bottom, right; this is the same key
        // mapping that ApplyBorders uses for the edge flags.
        ReadShortBorder(e, 3110);
        ReadShortBorder(e, 3120);
        ReadShortBorder(e, 3130);
        ReadShortBorder(e, 3140);
    }

    /// <summary>
    /// Decodes the 16-bit flag word bit by bit. For example, 0x0245 gives a horizontal First merge,
    /// text orientation 1, a vertical First merge, top alignment (not stored) and preferred width
    /// type 1. Values that equal the default are not stored, so the key stays absent.
    /// </summary>
    private void ReadCellDescriptor(CellProperties d)
    {
        short flag = reader.ReadInt16();

        bool isFirstMerged = (flag & 0x0001) != 0;
        bool isPrevMerged = (flag & 0x0002) != 0;

        CellMerge cellMerge;
        if (isFirstMerged)
            cellMerge = CellMerge.First;
        else if (isPrevMerged)
            cellMerge = CellMerge.Previous;
        else
            cellMerge = CellMerge.None;

        if (cellMerge != CellMerge.None)
            d.SetValue(3040, cellMerge);

        TextOrientation textOrientation = (TextOrientation)((flag & 0x001C) >> 2);
        if (textOrientation != TextOrientation.Horizontal)
            d.SetValue(3050, textOrientation);

        bool isFirstVerMerged = (flag & 0x0040) != 0;
        bool isPrevVerMerged = (flag & 0x0020) != 0;

        CellMerge verCellMerge;
        if (isFirstVerMerged)
            verCellMerge = CellMerge.First;
        else if (isPrevVerMerged)
            verCellMerge = CellMerge.Previous;
        else
            verCellMerge = CellMerge.None;

        if (verCellMerge != CellMerge.None)
            d.SetValue(3030, verCellMerge);

        CellVerticalAlignment cellVerticalAlignment = (CellVerticalAlignment)((flag & 0x0180) >> 7);
        if (cellVerticalAlignment != CellVerticalAlignment.Top)
            d.SetValue(3060, cellVerticalAlignment);

        PreferredWidthType preferredWidthType = (PreferredWidthType)((flag & 0x0E00) >> 9);
        // The width is always read, even when the type is 0 and nothing is stored, so the four
        // borders that follow start at the right offset.
        short width = reader.ReadInt16();
        if (preferredWidthType != 0)
            d.SetValue(3020, PreferredWidth.fits(preferredWidthType, width));

        if ((flag & 0x1000) != 0)
            d.SetValue(3190, true);

        if ((flag & 0x2000) != 0)
            d.SetValue(3180, false);

        ReadBorder(d, 3110);
        ReadBorder(d, 3120);
        ReadBorder(d, 3130);
        ReadBorder(d, 3140);
    }

    private void ReadBorder(CellProperties e, int d)
    {
        Border border = BorderReader.epcd(reader, null);
        // A border is stored only if it has a line style or fckc() reports true; otherwise the key
        // stays absent.
        if (border.LineStyle != LineStyle.None || border.fckc() == true)
            e.SetValue(d, border);
    }

    /// <summary>
    /// Same rule as ReadBorder, but for the shorter border format that the legacy descriptor uses.
    /// </summary>
    private void ReadShortBorder(CellProperties e, int d)
    {
        Border border = BorderReader.epcc(reader, (Border)null);
        if (border.LineStyle != LineStyle.None || border.fckc() == true)
            e.SetValue(d, border);
    }

    /// <summary>
    /// The first cell becomes the merge start and every cell up to the clamped limit continues it.
    /// For example, start 1 and limit 4 mark cell 1 First and cells 2 and 3 Previous. Both bytes
    /// are read before the range check, so the stream stays aligned even when nothing is changed.
    /// </summary>
    private void ApplyHorizontalMerge()
    {
        int index = reader.ReadByte();
        int limit = reader.ReadByte();
        limit = Math.Min(limit, cells.dhug());
        if (index >= cells.dhug())
            return;
        cells[index].SetValue(3040, CellMerge.First);
        for (int i = index + 1; i < limit; i++)
            cells[i].SetValue(3040, CellMerge.Previous);
    }

    private void ApplyVerticalMerge()
    {
        int cellIndex = reader.ReadByte();
        byte cellMerge = reader.ReadByte();
        bool isPrevVerMerged = cellMerge == 0x01;
        // Operand 3 means First, 1 means Previous, and any other value stores None, which clears a
        // vertical merge set earlier.
        CellMerge verCellMerge = cellMerge == 0x03 ? CellMerge.First : (isPrevVerMerged ? CellMerge.Previous : CellMerge.None);

        // The bytes were already read, so returning here still leaves the stream at the end of the
        // operand.
        if (cells == null || cellIndex >= cells.dhug()) return;
        cells[cellIndex].SetValue(3030, verCellMerge);
    }

    /// <summary>
    /// Reads a start byte, a limit byte, an edge-flags byte and a three-byte preferred width. The
    /// padding is applied only when width.fitz() is true, and then goes to each flagged edge of the
    /// clamped range.
    /// </summary>
    private void ApplyCellPadding()
    {
        int cellIndex = reader.ReadByte();
        int cellLim = reader.ReadByte();
        BorderEdgeFlags flags = (BorderEdgeFlags)reader.ReadByte();
        PreferredWidth width = ReadPreferredWidth(reader);

        if (width.fitz())
        {
            cellIndex = Math.Min(cellIndex, cells.dhug());
            cellLim = Math.Min(cellLim, cells.dhug());

            int point = width.fitv();
            for (int i = cellIndex; i < cellLim; ++i)
            {
                CellProperties cell = cells[i];
                if ((flags & BorderEdgeFlags.Left) != 0)
                    cell.SetValue(3090, point);
                if ((flags & BorderEdgeFlags.Top) != 0)
                    cell.SetValue(3070, point);
                if ((flags & BorderEdgeFlags.Bottom) != 0)
                    cell.SetValue(3080, point);
                if ((flags & BorderEdgeFlags.Right) != 0)
                    cell.SetValue(3100, point);
            }
        }
    }

    /// <summary>
    /// The 80-format code uses 2 bytes per cell, starting at cell 0. The other codes use 10 bytes
    /// per entry, starting at PageSizeConverter.asta(code) times 22, so each of those codes fills
    /// its own block of 22 cells.
    /// </summary>
    private void ApplyShading(SprmCode d, int e)
    {
        int end;
        if (d == SprmCode.TDefTableShd80)
        {
            end = e / 2;
            for (int i = 0; i < end; i++)
            {
                if (i < cells.dhug())
                    ReadCellShading(reader, (ColumnPropertySource)cells[i], d);
                else
                    reader.BaseStream.Position += 2;
            }
        }
        else
        {
            // A remainder of 4 is treated as a length that needs 256 more: 254 becomes 510, which
            // gives 51 entries. Any other nonzero remainder throws.
            int stepFlag = e % 10;
            if (stepFlag != 0)
            {
                if (stepFlag == 4)
                {
                    e += 256;
                }
                else
                    throw new InvalidOperationException(StringTable2.Lookup(-2076330381));
            }

            int grpprlLen = PageSizeConverter.asta(d);
            int index = grpprlLen * 22;
            end = index + (e / 10);
            for (int i = index; i < end; i++)
            {
                // Entries outside the row are skipped over rather than read, so later entries keep
                // their offsets.
                if (i >= 0 && i < cells.dhug())
                    ReadCellShading(reader, (ColumnPropertySource)cells[i], d);
                else
                    reader.BaseStream.Position += 10;
            }
        }
    }

    /// <summary>
    /// Each cell takes 4 bytes, one line style each for top, left, bottom and right. The bytes for
    /// cells past the row end are skipped.
    /// </summary>
    private void ApplyBorderTypes(int d)
    {
        int end = d / 4;

        for (int index = 0; index < end; index++)
        {
            if (index >= cells.dhug())
            {
                reader.BaseStream.Position += 4;
                continue;
            }
            CellProperties cell = cells[index];
            SetBorderLineStyle(cell, 3110, (LineStyle)reader.ReadByte());
            SetBorderLineStyle(cell, 3120, (LineStyle)reader.ReadByte());
            SetBorderLineStyle(cell, 3130, (LineStyle)reader.ReadByte());
            SetBorderLineStyle(cell, 3140, (LineStyle)reader.ReadByte());
        }
    }

    /// <summary>
    /// Reads a start byte, a limit byte and an edge-flags byte, then a border in the format that
    /// the code selects. Each edge named in the flags gets border.fcjy() in every cell of the
    /// clamped range.
    /// </summary>
    private void ApplyBorders(SprmCode d)
    {
        Border border;
        BorderEdgeFlags flags;

        int start = reader.ReadByte();
        int lim = reader.ReadByte();
        flags = (BorderEdgeFlags)reader.ReadByte();

        switch (d)
        {
            case SprmCode.TSetBrc80:
                border = BorderReader.epcd(reader, null);
                break;
            case SprmCode.TSetBrc60:
                border = BorderReader.epcc(reader, (Border)null);
                break;
            default:
                // Only the three TSetBrc codes dispatched from ReadRecord reach this method; any
                // other code throws.
                if (d == SprmCode.TSetBrc)
                {
                    border = BorderReader.epce(reader, null);
                }
                else
                    throw new InvalidOperationException(StringTable2.Lookup(-2076330362));
                break;
        }

        start = Math.Min(start, cells.dhug());
        lim = Math.Min(lim, cells.dhug());

        for (int count = start; count < lim; count++)
        {
            CellProperties cell = cells[count];
            if ((flags & BorderEdgeFlags.Left) != 0)
                cell.SetValue(3120, border.fcjy());
            if ((flags & BorderEdgeFlags.Top) != 0)
                cell.SetValue(3110, border.fcjy());
            if ((flags & BorderEdgeFlags.Bottom) != 0)
                cell.SetValue(3130, border.fcjy());
            if ((flags & BorderEdgeFlags.Right) != 0)
                cell.SetValue(3140, border.fcjy());
            if ((flags & BorderEdgeFlags.Horizontal) != 0)
                cell.SetValue(3150, border.fcjy());
            if ((flags & BorderEdgeFlags.Vertical) != 0)
                cell.SetValue(3160, border.fcjy());
        }
    }
    /// <summary>
    /// The code picks the border key: top 3110, bottom 3130, left 3120, right 3140.
    /// </summary>
    private void ApplyBorderColors(SprmCode d, int e)
    {
        int types = 0;
        switch (d)
        {
            case SprmCode.TBrcTopCv:
                types = 3110;
                break;
            case SprmCode.TBrcBottomCv:
                types = 3130;
                break;
            case SprmCode.TBrcLeftCv:
                types = 3120;
                break;
            case SprmCode.TBrcRightCv:
                types = 3140;
                break;
        }

        // Each border color is stored in 4 bytes.
        int end = e / 4;
        // A color changes a border only when the operand has no more entries than there are cells
        // and the cell already has that border. Otherwise a descriptor of -1 on a cell in range
        // stores Border.fckb(). All descriptors are read either way, so the stream ends past the
        // operand.
        for (int i = 0; i < end; i++)
        {
            int descriptor = reader.ReadInt32();

            if (end <= cells.dhug() && cells[i].HasKey(types))
                ((Border)cells[i].GetValueOrDefault(types)).fcjg(ColorPalette.UnpackColor(descriptor));
            else if (descriptor == -1 && i < cells.dhug())
                cells[i].SetValue(types, Border.fckb());

        }
    }

    /// <summary>
    /// Passes the cell's current shading to the reader, which may build on it, and stores the
    /// result only if it is not null; a null result keeps the old shading.
    /// </summary>
    private static void ReadCellShading(BinaryReader e, ColumnPropertySource d, SprmCode code)
    {
        Shading pattern = (Shading)d.GetValue(3170);

        Shading repl = code == SprmCode.TDefTableShd80 ? ShadingReader.dcgr(e, pattern) : ShadingReader.dcgs(e, pattern);

        if (repl != null)
            d.SetValue(3170, repl);
    }

    /// <summary>
    /// Consumes exactly 3 bytes; ApplyCellPadding and TCellWidth rely on this to stay aligned.
    /// </summary>
    private static PreferredWidth ReadPreferredWidth(BinaryReader e)
    {
        // Used now 1 byte for the type and two bytes for the "width" measurement
        byte type = e.ReadByte();
        int width = e.ReadInt16();
        return PreferredWidth.fits((PreferredWidthType)type, width);
    }

    /// <summary>
    /// Changes only a border that already exists, so a cell with no border at that key is left
    /// without one.
    /// </summary>
    private static void SetBorderLineStyle(CellProperties e, int d, LineStyle lineStyle)
    {
        // For older sprm operand.
        Border border = (Border)e.GetValue(d);
        if (border == null)
            return;

        // 0xFF means no change, so the existing style is kept.
        if (lineStyle == (LineStyle)0xFF)
            return;

        // Set only style information.
        border.fcjg(lineStyle);
    }

    /// <summary>
    /// The low byte is the first cell and the high byte is the exclusive limit, both clamped to the
    /// cell count. For example, 0x0302 sets cell 2 only, and a limit at or below the start sets
    /// nothing.
    /// </summary>
    private void SetCellRangeValue(int e, int d, object value)
    {
        int cellIndex = e & 0xFF;
        int cellLim = e >> 8;

        cellIndex = Math.Min(cellIndex, cells.dhug());
        cellLim = Math.Min(cellLim, cells.dhug());

        for (int i = cellIndex; i < cellLim; ++i)
        {
            CellProperties cell = cells[i];
            cell.SetValue(d, value);
        }
    }

    internal CellCollection2 GetCells()
    {
        return cells;
    }

    /// <summary>
    /// Must be set before ReadRecord can apply anything, because a null collection makes every
    /// table record return false.
    /// </summary>
    internal void SetCells(CellCollection2 e)
    {
        cells = e;
    }

    private bool IsWord2002OrLater()
    {
        return compatSettings >= CompatSettings.Word2002;
    }
}
