/*
 * Row wraps one worksheet row: a ValueBuffer record (Data) that holds the row's packed flags,
 * style and height, plus a cell-access object (Cells) that turns column numbers into CellEditor
 * instances. The constructor picks that cell-access object, and the cell lookups here go through
 * it. Most public setters first call Sheet.MarkChanged. WriteValue and RemoveRow also clear the
 * calculator cache, reset Cells and invalidate the sheet cache. Most flag accessors read and
 * rewrite byte 0 of Data through BorderInfo helpers. The static helpers near the end apply the
 * same byte-0 and height encoding to a bare ValueBuffer or IMatrixSource, with no Row object
 * needed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
/// <summary>
/// Enumerating a Row yields its cells through CellIterator wrapped in EnumeratorAdapter. Two rows
/// are equal when they share a sheet and their Data buffers match or have the same Capacity.
/// </summary>
internal sealed class Row : IEnumerable {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal readonly RowCollection2 Book;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal readonly Worksheet2 Sheet;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly CursorBase2 Cells;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ValueBuffer Data;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsNew;
    /// <summary>
    /// Builds a row that did not exist in the sheet: Data is a fresh ReadOnlyTable made from index
    /// e and the sheet, and Cells is always a RecordFactory.
    /// </summary>
    internal  Row(Worksheet2 a, RowCollection2 b, int e) {
        Sheet = a;
        Book = b;
        Data = new ReadOnlyTable(e, a);
        IsNew = true;
        Cells = new RecordFactory(this);
    }
    /// <summary>
    /// Wraps an existing buffer. A sheet that UsesLightStore gets a RecordFactory even when g is
    /// true; otherwise g selects SharedCellStore over CacheIndex.
    /// </summary>
    internal  Row(Worksheet2 a, RowCollection2 b, ValueBuffer e, bool g) {
        Sheet = a;
        Book = b;
        Data = e;
        IsNew = false;
        if (a.UsesLightStore()) {
            Cells = new RecordFactory(this);
            return;
        }
        if (g) {
            Cells = new SharedCellStore(5, this);
            return;
        }
        Cells = new CacheIndex(this);
    }
    /// <summary>
    /// On a new row this does nothing; otherwise it only passes a to Data.SetCursor.
    /// </summary>
    internal void RemoveCell(int a) {
        if (IsNew) {
            return;
        }
        Data.SetCursor(a);
    }
    internal void ValidateRow() {
        if (IsNew) {
            return;
        }
        Data.TryMatch(0, 0);
    }
    /// <summary>
    /// A new row reports 0 without asking Data. HasCells below uses the same guard, so both agree
    /// for new rows.
    /// </summary>
    internal int GetCellCount() {
        return IsNew ? 0 : Data.Count();
    }
    internal bool HasCells() {
        return !IsNew && Data.Count() > 0;
    }
    internal CellEditor FetchCell(int a) {
        return Cells.GetNodeAt(a);
    }
    /// <summary>
    /// Public entry points call this before they touch cells. A negative Count2 raises
    /// FormulaException with InvalidData, and the message ends with Data.Capacity(). New rows skip
    /// the check.
    /// </summary>
    internal void EnsureLoaded() {
        if (IsNew) {
            return;
        }
        if (Data.Count2() < 0) {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188063792) + Data.Capacity().ToString());
        }
    }
    /// <summary>
    /// Turns column a into a buffer position with UpperBound, then writes through WriteValue.
    /// </summary>
    internal void SetValueAt(int a, int b) {
        WriteValue(Data.UpperBound(a), b);
    }
    /// <summary>
    /// Clears the calculator cache before the write, then resets Cells and invalidates the sheet
    /// cache after Data changes, so later lookups are rebuilt from the new contents.
    /// </summary>
    internal void WriteValue(int a, int b) {
        GetSheet().GetCalculator().ClearCache();
        Data.SetCursorRange(a, b);
        Cells.Reset();
        Sheet.InvalidateCache();
    }
    /// <summary>
    /// Uses the same cleanup steps as WriteValue, but runs them all before Data.RemoveAt(-1).
    /// </summary>
    internal void RemoveRow() {
        GetSheet().GetCalculator().ClearCache();
        Sheet.InvalidateCache();
        Cells.Reset();
        Data.RemoveAt(-1);
    }
    /// <summary>
    /// Get Cell
    /// </summary>
    public CellEditor GetCell(int a) {
        EnsureLoaded();
        // Unlike the indexer, this maps the column through UpperBound first and asks Cells for the
        // node at that buffer position.
        return FetchCell(Data.UpperBound(a));
    }
    /// <summary>
    /// Adds a cell record directly to Data, bypassing Cells, and binds the editor to the position
    /// that Add returns. The column is cast to short.
    /// </summary>
    internal CellEditor InsertCell(int a) {
        CellValue2 b = new CellValue2();
        b.Column = (short)a;
        int cell = Data.Add(-1, b);
        // Widens the sheet's column extent: with GetMaxColumn 15, inserting at column 20 calls
        // MarkChanged(20).
        if (a > Sheet.GetMaxColumn()) {
            Sheet.MarkChanged((short)a);
        }
        return new CellEditor(this, cell);
    }

    /// <summary>
    /// Gets a value indicating whether each cell of a collection of cells is empty.
    /// </summary>
    public bool IsEmpty() {
        EnsureLoaded();
        // Returns true when no cell passes NonEmptyTest(true); a row with no cells counts as
        // empty.
        return ContainsAll(Data, new NonEmptyTest(true));
    }
    /// <summary>
    /// Returns false as soon as any position matches b, and true when the buffer is empty or the
    /// cursor runs out. For example, if the cells are at positions 0 and 1 and only 1 matches, the
    /// result is false.
    /// </summary>
    internal static bool ContainsAll(ValueBuffer a, NonEmptyTest b) {
        if (a.Count() == 0) {
            return true;
        }
        Cursor cursor = a.GetFullRange();
        int x;
        for (;;) {
            x = cursor.Next();
            if (x < 0) {
                return true;
            }
            if (b.Matches(a, x)) {
                return false;
            }
        }
    }
    internal bool CanMerge() {
        EnsureLoaded();
        // Checks the row against the sheet's current Layer.
        return ValidateAgainst(Sheet, Data, Sheet.Layer);
    }
    /// <summary>
    /// First the header read with selector 13 must Match the sheet. Then every cell, extracted with
    /// selector 7, must be IsCompatible with that header's StyleIndex under layer e. A row with no
    /// cells passes once the header matches.
    /// </summary>
    internal static bool ValidateAgainst(Worksheet2 a, ValueBuffer b, LayerState e) {
        BorderInfo info = b.GetBit(new BorderInfo(), 13);
        if (!info.Matches(a)) {
            return false;
        }
        if (b.Count() != 0) {
            Cursor cursor = b.GetFullRange();
            int num;
            int num2 = info.StyleIndex;
            // A single CellValue2 is reused as the extraction target on each pass of the loop.
            CellValue2 value = new CellValue2();
            while ((num = cursor.Next()) >= 0) {
                if (!CellEditor.IsCompatible(b.Extract(num, value, 7), num2, e)) {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Gets the cell at the given index.
    /// </summary>
    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CellEditor this[int a] {
        get {
            // The column is validated before the load check. PeekCell makes the same LoadCell call
            // but skips both steps.
            FormatUtilities.ValidateColumn(a);
            EnsureLoaded();
            return LoadCell(a, false, true);
        }
    }
    /// <summary>
    /// Get Enumerator
    /// </summary>
    [ItemName("Cell")]
    public IEnumerator GetEnumerator() {
        EnsureLoaded();
        return new EnumeratorAdapter(new CellIterator(this));
    }
    /// <summary>
    /// Get Enumerator
    /// </summary>
    [ItemName("Cell")]
    public IEnumerator EnumerateCells(bool a, bool b) {
        EnsureLoaded();
        // The fixed arguments (-1, -1, false, 7) are followed by b and then a, so the caller's two
        // flags reach CellIterator in reverse order.
        return new EnumeratorAdapter(new CellIterator(this, -1, -1, false, 7, b, a));
    }
    internal CellEditor PeekCell(int a) {
        return LoadCell(a, false, true);
    }
    internal int GetCellStyleIndex(int a) {
        return Cells.FindIndex(a);
    }
    internal CellEditor LoadCell(int a, bool b, bool e) {
        return Cells.GetNode(a, b, e);
    }
    internal CellEditor CreateCell(RowCollection2 a, int b, int e, bool g, bool r) {
        // The third argument to FindOrInsert is fixed at false. When g is set, the new or found
        // cell gets a default style from ApplyDefaultStyle.
        CellEditor cell = Cells.FindOrInsert(b, e, false, r);
        if (g) {
            ApplyDefaultStyle(cell);
        }
        return cell;
    }
    internal CellEditor CreateCellWithBorder(RowCollection2 a, int b, bool e, bool g, bool r) {
        CellEditor cell = LoadCell(b, e, r);
        // The default style is applied only when g is set and the loaded cell exists and still has
        // StyleIndex -1.
        if (g && cell != null && cell.Cell.StyleIndex == -1) {
            ApplyDefaultStyle(cell);
        }
        return cell;
    }
    /// <summary>
    /// Priority order: the row's own style index if it has one, then the style of the column's
    /// entry. If an entry exists but has no style, nothing is set. If there is no entry,
    /// columns.GetStyleIndex supplies the value.
    /// </summary>
    private void ApplyDefaultStyle(CellEditor a) {
        if (HasValue()) {
            a.SetStyleIndex(Data.Version());
            return;
        }
        ColumnInfoCollection columns = Sheet.GetColumns();
        int num = a.GetColumn();
        int num2 = columns.FindColumnIndex(num);
        if (num2 > -1) {
            ColumnInfo2 item = columns.GetEntryAt(num2);
            if (item.HasStyle()) {
                a.SetStyleIndex(item.GetStyleIndex());
                return;
            }
        } else {
            a.SetStyleIndex(columns.GetStyleIndex(a.GetColumn()));
        }
    }
    /// <summary>
    /// Passes (true, false) to LoadCell, whereas the indexer passes (false, true).
    /// </summary>
    public CellEditor RequireCell(int a) {
        FormatUtilities.ValidateColumn(a);
        EnsureLoaded();
        return LoadCell(a, true, false);
    }
    internal int GetLastIndex() {
        return GetLastColumn(Data);
    }
    internal void SetStyleIndex(int a) {
        SetStyleRaw(Data, a);
    }
    internal void SetWidthRaw(ushort a) {
        // The value is clamped before storing: 9000 becomes 8190, and 500 stays 500.
        Data.RemoveAt2((int)((a > 8190) ? 8190 : a));
    }
    internal ushort GetWidthRaw() {
        return (ushort)Data.Size();
    }
    internal void SetWidth(ushort a) {
        // A positive width is stored through SetSpan; zero sets the byte-0 bit through SetBitTrue
        // instead.
        Sheet.MarkChanged(4);
        SetSpan(Data, (int)a);
    }
    public bool IsHidden() {
        // Each flag getter and setter below works on byte 0 of Data. A setter reads the byte,
        // changes one field through a BorderInfo write helper and stores the byte back.
        return BorderInfo.ReadShaded(Data.GetByte(0));
    }
    public void SetHidden(bool a) {
        Sheet.MarkChanged(4);
        Data.SetByte(0, BorderInfo.WriteShaded(Data.GetByte(0), a));
    }
    public double GetHeight() {
        return GetSpanValue(Data);
    }
    public void SetHeight(double a) {
        Sheet.MarkChanged(4);
        SetHeightValue(Sheet, Data, a);
    }
    public bool IsLocked() {
        return BorderInfo.ReadOutlined(Data.GetByte(0));
    }
    public void SetLocked(bool a) {
        Sheet.MarkChanged(4);
        Data.SetByte(0, BorderInfo.WriteOutlined(Data.GetByte(0), a));
    }
    internal double GetPoints() {
        // Converts raw size to points by dividing by 20; for example, 300 gives 15.0.
        return GetWidthRaw() / 20.0;
    }
    internal bool HasValue() {
        return BorderInfo.ReadEmphasized(Data.GetByte(0));
    }
    internal void SetVisible(bool a) {
        Data.SetByte(0, BorderInfo.WriteEmphasized(Data.GetByte(0), a));
    }
    public int GetCount() {
        // UpdateAdjacentBorders uses this value as the row's index when it looks up neighbouring
        // rows.
        return Data.Capacity();
    }
    internal byte GetByteValue() {
        return (byte)BorderInfo.ReadWeightCode(Data.GetByte(0));
    }
    internal void SetByteValue(byte a) {
        Sheet.MarkChanged(4);
        Data.SetByte(0, BorderInfo.WriteWeightCode(Data.GetByte(0), (int)a));
    }
    public byte GetByte() {
        // SetByte calls MarkChanged(4) and then SetByteValue, which calls it again.
        return GetByteValue();
    }
    public void SetByte(byte a) {
        Sheet.MarkChanged(4);
        SetByteValue(a);
    }
    public bool IsFormula() {
        return BorderInfo.ReadHidden(Data.GetByte(0));
    }
    public void SetFormula(bool a) {
        Sheet.MarkChanged(4);
        Data.SetByte(0, BorderInfo.WriteHidden(Data.GetByte(0), a));
    }
    internal CellFormat7 GetStyle() {
        // Returns whatever the style collection's Get returns, with no range check.
        // GetStyleOrDefault builds a new CellFormat7 and falls back to the default style when the
        // index is out of range.
        return ReadStyleOrDefault(Sheet, Data);
    }
    public CellFormat7 GetStyleOrDefault() {
        return ReadStyle(Sheet, Data);
    }
    public void ApplyStyle(CellFormat7 a) {
        Sheet.MarkChanged(4);
        // Sets the has-style bit before storing the index returned by AddStyle. SetStyleRaw sets
        // the same bit again for any index other than -1.
        SetVisible(true);
        SetStyleIndex(GetSheet().workbook.AddStyle(a));
    }
    public bool HasNonDefaultStyle() {
        // True only when the row carries its own style index and that index is not 15.
        return HasValue() && Data.Version() != 15;
    }
    /// <summary>
    /// Copies the source header, read with selector 15, into a fresh BorderInfo and writes it here
    /// with selector 13. When b is set and the two rows belong to different workbooks, the style is
    /// added to this workbook, so the index refers to this workbook's styles.
    /// </summary>
    public void CopyFrom(Row a, bool b) {
        Sheet.MarkChanged(4);
        BorderInfo info = new BorderInfo();
        BorderInfo source = a.Data.GetBit(info, 15);
        if (source != info) {
            info.CopyFrom(source);
        }
        if (b) {
            if (GetSheet().workbook != a.GetSheet().workbook) {
                info.StyleIndex = GetSheet().workbook.AddStyle(a.GetStyle());
            }
        }
        Data.SetBit(info, 13);
    }
    /// <summary>
    /// Same as CopyFrom with b fixed to true.
    /// </summary>
    internal void CopyCellFrom(Row a) {
        BorderInfo info = new BorderInfo();
        BorderInfo source = a.Data.GetBit(info, 15);
        if (source != info) {
            info.CopyFrom(source);
        }
        if (GetSheet().workbook != a.GetSheet().workbook) {
            info.StyleIndex = GetSheet().workbook.AddStyle(a.GetStyle());
        }
        Data.SetBit(info, 13);
    }
    /// <summary>
    /// Copies only Flags, Options and Height, and always stores style index 15.
    /// </summary>
    internal void CopyCellFormat(Row a) {
        BorderInfo info = new BorderInfo();
        BorderInfo source = a.Data.GetBit(info, 15);
        if (source != info) {
            info.Flags = source.Flags;
            info.Options = source.Options;
            info.Height = source.Height;
        }
        info.StyleIndex = 15;
        Data.SetBit(info, 13);
    }
    /// <summary>
    /// Returns Sheet.workbook, not Sheet itself. Callers then compare GetSheet().workbook to tell
    /// workbooks apart.
    /// </summary>
    internal Worksheet3 GetSheet() {
        return Sheet.workbook;
    }
    /// <summary>
    /// The style index is resolved in this order: kept as is when b asks for it or both rows share
    /// a workbook; otherwise taken from b.StyleMap; otherwise added to this workbook and recorded
    /// in the map. For example, source index 40 that is not yet mapped becomes the value from
    /// AddStyle, say 7, and later rows with 40 reuse 7.
    /// </summary>
    internal void CopyWithMap(Row a, CopyContext b) {
        BorderInfo info = new BorderInfo();
        BorderInfo source = a.Data.GetBit(info, 15);
        if (source != info) {
            info.CopyFrom(source);
        }
        // Rows with neither flag set keep whatever StyleIndex came from the copied header.
        if (a.HasValue() || a.IsFormula()) {
            if (b.KeepStyleIndices()) {
                info.StyleIndex = a.GetLastIndex();
            } else if (GetSheet().workbook == a.GetSheet().workbook) {
                info.StyleIndex = a.GetLastIndex();
            } else if (b.StyleMap[a.GetLastIndex()] != null) {
                info.StyleIndex = (int)b.StyleMap[a.GetLastIndex()];
            } else {
                int key = a.GetLastIndex();
                CellFormat7 format = a.GetStyle();
                // A null source style maps to 15, and that result is still stored in StyleMap
                // under the source index.
                if (format == null) {
                    info.StyleIndex = 15;
                } else {
                    info.StyleIndex = GetSheet().workbook.AddStyle(format);
                }
                b.StyleMap.Add(key, info.StyleIndex);
            }
        }
        Data.SetBit(info, 13);
    }
    /// <summary>
    /// Returns IndexOf of the first bound position. An empty row returns 0, the same value a real
    /// result of 0 would give.
    /// </summary>
    internal int GetLeftSpan() {
        if (GetCellCount() == 0) {
            return 0;
        }
        return Data.IndexOf(Data.FindBound(-1, false));
    }
    internal int GetRightSpan() {
        if (GetCellCount() == 0) {
            return 0;
        }
        return Data.IndexOf(Data.FindBound(-1, true));
    }
    public CellEditor GetFirstCell() {
        EnsureLoaded();
        if (GetCellCount() == 0) {
            return null;
        }
        return new CellEditor(this, Data.FindBound(-1, false));
    }
    /// <summary>
    /// Unlike GetFirstCell, this skips cells that fail NonEmptyTest(true) and returns null when
    /// every cell fails.
    /// </summary>
    public CellEditor FindFirstCell() {
        EnsureLoaded();
        if (GetCellCount() == 0) {
            return null;
        }
        NonEmptyTest test = new NonEmptyTest(true);
        int a = Data.FindBound(-1, false);
        if (test.Matches(Data, a)) {
            return new CellEditor(this, a);
        }
        Cursor cursor = Data.FindRangeBounded(-1, -1, false);
        // The first value from the cursor is discarded before the loop, because the bound position
        // was already tested above.
        cursor.Next();
        while ((a = cursor.Next()) >= 0) {
            if (test.Matches(Data, a)) {
                return new CellEditor(this, a);
            }
        }
        return null;
    }
    public CellEditor GetLastCell() {
        EnsureLoaded();
        if (GetCellCount() == 0) {
            return null;
        }
        return new CellEditor(this, Data.FindBound(-1, true));
    }
    public CellEditor FindLastCell() {
        EnsureLoaded();
        if (GetCellCount() == 0) {
            return null;
        }
        NonEmptyTest test = new NonEmptyTest(true);
        int a = Data.FindBound(-1, true);
        if (test.Matches(Data, a)) {
            return new CellEditor(this, a);
        }
        Cursor cursor = Data.FindRangeBounded(-1, -1, true);
        cursor.Next();
        while ((a = cursor.Next()) >= 0) {
            if (test.Matches(Data, a)) {
                return new CellEditor(this, a);
            }
        }
        return null;
    }
    /// <summary>
    /// Mirrors borders onto neighbouring rows. Flag3 or Flag26 lets a bottom border be copied to
    /// the top of row index + 1, which is only tried up to 1048575. Flag2 or Flag26 lets a top
    /// border be copied to the bottom of row index − 1, which is only tried down to 0. The
    /// neighbours are updated through WriteBorders, so the copy does not spread further and their
    /// sheet is not marked changed.
    /// </summary>
    private void UpdateAdjacentBorders(CellFormat7 a, FlagSet4 b) {
        int num = GetCount() + 1;
        if (1048575 >= num) {
            Row row = Sheet.GetRow(num);
            if (row != null) {
                if (b.Flag3() || b.Flag26()) {
                    if (a.HasBorderFlag(BorderFlags3.BottomBorder)) {
                        FlagSet4 flags = new FlagSet4();
                        flags.Flag2(true);
                        CellFormat7 format = new CellFormat7(a.GetSource());
                        format.GetBorders()[BorderSide.TopBorder].CopyFrom(a.GetBorders()[BorderSide.BottomBorder]);
                        row.WriteBorders(format, flags);
                    }
                }
            }
        }
        num = GetCount() - 1;
        if (0 <= num) {
            Row row2 = Sheet.GetRow(num);
            if (row2 != null) {
                if (b.Flag2() || b.Flag26()) {
                    if (a.HasBorderFlag(BorderFlags3.TopBorder)) {
                        FlagSet4 flags2 = new FlagSet4();
                        flags2.Flag3(true);
                        CellFormat7 format2 = new CellFormat7(a.GetSource());
                        format2.GetBorders()[BorderSide.BottomBorder].CopyFrom(a.GetBorders()[BorderSide.TopBorder]);
                        row2.WriteBorders(format2, flags2);
                    }
                }
            }
        }
    }
    public void ApplyBorders(CellFormat7 a, FlagSet4 b) {
        Sheet.MarkChanged(1);
        WriteBorders(a, b);
        UpdateAdjacentBorders(a, b);
    }
    /// <summary>
    /// Merges format a into the row and its cells. First, for a row without its own style, cells
    /// are materialised where the default column style differs. Next, Flag26 makes the merged
    /// format the row style and hands each cell's position together with that row style index to
    /// Data.Swap. Otherwise each cell's style is merged, cells are added for styled columns that
    /// have none, and the row style is merged last.
    /// </summary>
    internal void WriteBorders(CellFormat7 a, FlagSet4 b) {
        CellFormat7 format = null;
        EnsureLoaded();
        ColumnInfoCollection columns = Sheet.GetColumns();
        int num = -1;
        if (!HasValue()) {
            if (columns.DefaultColumnInfo != null) {
                if (columns.DefaultColumnInfo.HasStyle()) {
                    // The default column's style counts only when its column is below 8191.
                    // Indices -1 and 15 skip the materialising pass below.
                    if (columns.DefaultColumnInfo.GetColumn() < 8191) {
                        num = columns.DefaultColumnInfo.GetStyleIndex();
                    }
                }
            }
            if (num != -1) {
                if (num != 15) {
                    int num2 = -1;
                    {
                        foreach (ColumnInfo2 item in columns) {
                            ColumnInfo2 column = item;
                            if (num2 + 1 != column.GetColumn()) {
                                // Every column gap between consecutive column entries is loaded,
                                // and so is each entry whose style differs from the default index
                                // num.
                                for (int i = num2 + 1; i < column.GetColumn(); i++) {
                                    LoadCell(i, false, true);
                                }
                            }
                            if (column.GetStyleIndex() != num) {
                                LoadCell(column.GetColumn(), false, true);
                            }
                            num2 = column.GetColumn();
                        }
                    }
                    if (columns.DefaultColumnInfo != null) {
                        ColumnInfo2 last = columns.DefaultColumnInfo;
                        if (num2 + 1 != last.GetColumn()) {
                            for (int j = num2 + 1; j < last.GetColumn(); j++) {
                                LoadCell(j, false, true);
                            }
                        }
                        if (last.GetStyleIndex() != num) {
                            LoadCell(last.GetColumn(), false, true);
                        }
                    }
                }
            }
        }
        Cursor cursor = Data.GetFullRange();
        int num3;
        if (b.Flag26()) {
            ApplyStyle(a);
            int col = GetLastIndex();
            int num4;
            while ((num4 = cursor.Next()) >= 0) {
                Data.Swap(num4, col);
            }
            return;
        }
        // Maps an old style index to its merged index, so each distinct style is merged and added
        // only once. For example, three cells with style 22 lead to one Add, and the later two
        // reuse its result.
        Hashtable hashtable = new Hashtable();
        int num5 = 0;
        while ((num3 = cursor.Next()) >= 0) {
            num5 = CellEditor.GetStyleIndexAt(Sheet, Data, num3);
            if (hashtable[num5] != null) {
                Data.Swap(num3, (int)hashtable[num5]);
                continue;
            }
            format = new CellFormat7(Sheet.GetStyleSource());
            format.Copy(Sheet.GetStyleSource().GetStyles().Get(num5), null);
            ChartFactory.MergeFormat(a, format, b);
            int num6 = Sheet.GetStyleSource().GetStyles().Add(format);
            Data.Swap(num3, num6);
            hashtable.Add(num5, num6);
        }
        int col2 = GetLastIndex();
        for (int k = 0; k < columns.Count; k++) {
            ColumnInfo2 entry = columns.GetEntryAt(k);
            if (entry.HasStyle()) {
                num3 = Data.LowerBound(entry.GetColumn());
                // A negative LowerBound means the column has no cell. Then -num3-1 gives the
                // insertion position: for example, -3 becomes 2.
                if (num3 < 0) {
                    CellValue2 value = new CellValue2();
                    value.Column = (short)entry.GetColumn();
                    // New cells start from the row's style when it has one; otherwise they start
                    // from the column entry's style.
                    num5 = ((col2 < 0) ? entry.GetStyleIndex() : col2);
                    if (hashtable[num5] != null) {
                        value.StyleIndex = (int)hashtable[num5];
                    } else {
                        format = new CellFormat7(Sheet.GetStyleSource());
                        format.Copy(Sheet.GetStyleSource().GetStyles().Get(num5), null);
                        ChartFactory.MergeFormat(a, format, b);
                        value.StyleIndex = Sheet.GetStyleSource().GetStyles().Add(format);
                        hashtable[num5] = value.StyleIndex;
                    }
                    Data.Add(-num3 - 1, value);
                }
            }
        }
        // The base for the row style is the row's own style, or else the default column style when
        // num is neither -1 nor 15.
        if (HasValue() || num == -1 || num == 15) {
            format = GetStyleOrDefault();
        } else {
            format = new CellFormat7(Sheet.GetStyleSource());
            format.Copy(Sheet.GetStyleSource(), num);
        }
        ChartFactory.MergeFormat(a, format, b);
        ApplyStyle(format);
    }
    internal bool IsSameKind(Row a) {
        if (a == null) {
            // A null comparand counts as the same kind only when this row has no style of its own.
            return !HasValue();
        }
        return GetStyle().Equals(a.GetStyle());
    }
    public override bool Equals(object a) {
        if (a == this) {
            return true;
        }
        if (a is Row) {
            return EqualsRow((Row)a);
        }
        return false;
    }
    public bool EqualsRow(Row a) {
        if (a == this) {
            return true;
        }
        if (Sheet != a.Sheet) {
            return false;
        }
        if (Data != a.Data) {
            // Different buffers still compare equal when their Capacity, which GetCount reports,
            // is the same.
            return Data.Capacity() == a.Data.Capacity();
        }
        return true;
    }
    /// <summary>
    /// The static pairs below mirror the instance accessors: Outlined matches IsLocked, Hidden
    /// matches IsFormula, Emphasized matches HasValue, and Shaded matches IsHidden.
    /// </summary>
    internal static bool IsTrue(ValueBuffer a) {
        return BorderInfo.ReadOutlined(a.GetByte(0));
    }
    internal static void SetBitTrue(ValueBuffer a, bool b) {
        a.SetByte(0, BorderInfo.WriteOutlined(a.GetByte(0), b));
    }
    internal static bool IsTrueAt(IMatrixSource a, int b) {
        return BorderInfo.ReadOutlined(a.GetByteAt(b, 0));
    }
    internal static void SetBitFalse(ValueBuffer a, bool b) {
        a.SetByte(0, BorderInfo.WriteHidden(a.GetByte(0), b));
    }
    internal static bool IsFalse(ValueBuffer a) {
        return BorderInfo.ReadEmphasized(a.GetByte(0));
    }
    internal static void SetBitMask(ValueBuffer a, bool b) {
        a.SetByte(0, BorderInfo.WriteEmphasized(a.GetByte(0), b));
    }
    internal static bool IsFalseAt(IMatrixSource a, int b) {
        return BorderInfo.ReadEmphasized(a.GetByteAt(b, 0));
    }
    internal static byte GetLowNibble(ValueBuffer a) {
        return (byte)(a.GetByte(0) & 0xF);
    }
    /// <summary>
    /// Keeps the upper four bits of byte 0 and ORs in b. For example, 0xA3 with b = 5 gives 0xA5.
    /// </summary>
    internal static void SetLowNibble(ValueBuffer a, byte b) {
        int num = a.GetByte(0);
        num &= -16;
        num |= b;
        a.SetByte(0, (byte)num);
    }
    internal static void SetFlagBit(ValueBuffer a, bool b) {
        a.SetByte(0, BorderInfo.WriteShaded(a.GetByte(0), b));
    }
    internal static byte GetNibbleAt(IMatrixSource a, int b) {
        return (byte)(a.GetByteAt(b, 0) & 0xF);
    }
    /// <summary>
    /// Returns the row's style index when the has-style bit is set, otherwise -1. WriteBorders
    /// relies on that -1 to fall back to column styles.
    /// </summary>
    internal static int GetLastColumn(ValueBuffer a) {
        if (IsFalse(a)) {
            return a.Version();
        }
        return -1;
    }
    internal static void SetStyleRaw(ValueBuffer a, int b) {
        // Passing -1 removes 15 and leaves the has-style bit untouched. Any other index is removed
        // as given, and the bit is then set.
        if (b == -1) {
            a.Remove(15);
            return;
        }
        a.Remove(b);
        SetBitMask(a, true);
    }
    /// <summary>
    /// When the bit is cleared and no size is stored, the sheet's default height is written as the
    /// size.
    /// </summary>
    internal static void SetFlagWithDefault(Worksheet2 a, ValueBuffer b, bool e) {
        SetBitTrue(b, e);
        if (!e && b.Size() == 0) {
            b.RemoveAt2(a.GetDefaultHeight());
        }
    }
    /// <summary>
    /// Always returns a new CellFormat7. An index at or beyond the style count falls back to the
    /// default style, so index 50 with 40 styles gives a copy of the default.
    /// </summary>
    internal static CellFormat7 ReadStyle(Worksheet2 a, ValueBuffer b) {
        CellFormat7 format = new CellFormat7(a.workbook.workbook);
        if (!IsFalse(b)) {
            format.Copy(a.workbook.workbook.GetDefaultStyle(), null);
        } else {
            int num = b.Version();
            if (num < a.workbook.workbook.GetStyles().GetCount()) {
                format.Copy(a.workbook.workbook, num);
            } else {
                format.Copy(a.workbook.workbook.GetDefaultStyle(), null);
            }
        }
        return format;
    }
    /// <summary>
    /// Performs no range check on the index, unlike ReadStyle.
    /// </summary>
    internal static CellFormat7 ReadStyleOrDefault(Worksheet2 a, ValueBuffer b) {
        if (!IsFalse(b)) {
            return a.workbook.workbook.GetDefaultStyle();
        }
        return a.workbook.workbook.GetStyles().Get(b.Version());
    }
    internal static void SetSpan(ValueBuffer a, int b) {
        // Only a positive value is stored as Height with Outlined cleared; zero or a negative
        // value sets the byte-0 bit instead.
        if (0 < b) {
            BorderInfo info = a.GetBit(new BorderInfo(), 5);
            info.SetOutlined(false);
            info.Height = (short)b;
            a.SetBit(info, 5);
        } else {
            SetBitTrue(a, true);
        }
    }
    internal static double GetWidthUnits(ValueBuffer a) {
        return a.Size() / 20.0;
    }
    internal static double GetWidthAt(IMatrixSource a, int b) {
        return a.GetSizeAt(b) / 20.0;
    }
    internal static double GetSpanValue(ValueBuffer a) {
        // An Outlined header reads as height 0. Otherwise the stored Height is divided by 20, so
        // 300 gives 15.0.
        BorderInfo info = a.GetBit(new BorderInfo(), 5);
        if (info.IsOutlined()) {
            return 0.0;
        }
        return info.Height / 20.0;
    }
    internal static double GetSpanAt(IMatrixSource a, int b) {
        BorderInfo info = a.GetInfoAt(b, new BorderInfo(), 5);
        if (info.IsOutlined()) {
            return 0.0;
        }
        return info.Height / 20.0;
    }
    internal static int GetSpanInt(ValueBuffer a) {
        BorderInfo info = a.GetBit(new BorderInfo(), 5);
        if (info.IsOutlined()) {
            return 0;
        }
        return info.Height;
    }
    internal static int GetSpanIntAt(IMatrixSource a, int b) {
        BorderInfo info = a.GetInfoAt(b, new BorderInfo(), 5);
        if (info.IsOutlined()) {
            return 0;
        }
        return info.Height;
    }
    /// <summary>
    /// A height of zero or below sets Outlined and stores Height 0. Other values are rounded to
    /// twentieths: 15.33 × 20 + 0.5 = 307.1, which truncates to 307. Both branches clear the
    /// header's hidden field before writing.
    /// </summary>
    internal static void SetHeightValue(Worksheet2 a, ValueBuffer b, double e) {
        BorderInfo info = b.GetBit(new BorderInfo(), 5);
        if (e <= 0.0) {
            info.SetOutlined(true);
            info.Height = 0;
        } else {
            info.SetOutlined(false);
            info.Height = (short)(e * 20.0 + 0.5);
        }
        info.SetHidden(false);
        b.SetBit(info, 5);
    }
}
