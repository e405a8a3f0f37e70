/// <summary>
/// Iterates, probes and trims rectangular worksheet ranges for formula evaluation; SheetRangeCursor
/// walks the stored non-empty cells of an absolute, inclusive rectangle row by row through the
/// formula engine's row iterators and exposes everything relative to its top-left corner. Its
/// lazily computed used-cell bounds are shared by lookups, seeking and iteration, so once known
/// they narrow every later scan. The rest of the file holds a small end record, a layout data
/// holder, a writer for a drawing part built from label items, and point arithmetic in a
/// lambda-style projective form (X, L, Z) over a binary field. It also holds a numbered image-path
/// generator and a callout shape whose polygon is scaled from adjustment values on a 21600 grid.
/// </summary>
internal sealed class SheetRangeCursor : IRangeCursor
{
    private readonly int startRow;
    private readonly int endRow;
    private readonly int startColumn;
    private readonly int endColumn;
    private readonly FormulaEngine engine;
    /// <summary>
    /// Row iterator from the engine over the rows being walked; null until Reset or Contains
    /// creates one, and set back to null when Reset finds no usable row.
    /// </summary>
    private CellItem rowIterator;
    private bool flag;
    /// <summary>
    /// True once the used-cell bounds below are valid, or once the range is known to hold nothing;
    /// when true, lookups outside the bounds are answered without touching the engine.
    /// </summary>
    private bool boundsComputed;
    /// <summary>
    /// Per-row cursor over the buffer indexes of the current row's columns; Next returns a negative
    /// index when the row is exhausted.
    /// </summary>
    private Cursor cellCursor;
    /// <summary>
    /// Buffer of the current row; its Capacity() is read throughout as the absolute row number,
    /// which is how CurrentRow and Contains know which row is loaded.
    /// </summary>
    private ValueBuffer rowBuffer;
    /// <summary>
    /// One shared lookup key whose Column is overwritten before every engine lookup, so
    /// ResolveIndex and GetValue must not run concurrently on the same cursor.
    /// </summary>
    private readonly CellValue2 probe = new CellValue2();
    /// <summary>
    /// Used-cell bounds relative to startRow and startColumn, inclusive; -1 until computed, and
    /// firstRow stays -1 when the range holds no stored value.
    /// </summary>
    private int firstRow = -1;
    private int lastRow = -1;
    private int firstColumn = -1;
    private int lastColumn = -1;

    /// <summary>
    /// Coordinates are absolute sheet positions and both ends are inclusive; bounds start
    /// uncomputed, so the first iteration covers the whole rectangle.
    /// </summary>
    public SheetRangeCursor(EvalContext context, Worksheet2 worksheet, int startRow, int startColumn, int endRow, int endColumn)
        : base(context, worksheet.workbook)
    {
        this.engine = worksheet.GetCellStore().Engine;
        this.startRow = startRow;
        this.startColumn = startColumn;
        this.endRow = endRow;
        this.endColumn = endColumn;
    }

    public override ICursor Transpose()
    {
        return this.Slice(null);
    }

    public override ICursor Slice(EvalContext context)
    {
        // Builds the copy from this cursor's own context and worksheet, so the context argument
        // plays no part; the iteration position is not copied, only the state CopyStateFrom
        // carries and any computed bounds.
        SheetRangeCursor copy = new SheetRangeCursor(this.evalContext, this.sheet.GetWorksheet(), this.startRow, this.startColumn, this.endRow, this.endColumn);
        copy.CopyStateFrom(this);
        // Copying the bounds spares the copy another full ComputeBounds scan; without them the
        // copy recomputes lazily on first use.
        if (this.boundsComputed)
        {
            copy.boundsComputed = true;
            copy.firstRow = this.firstRow;
            copy.firstColumn = this.firstColumn;
            copy.lastRow = this.lastRow;
            copy.lastColumn = this.lastColumn;
        }
        return copy;
    }

    public override bool GetFlag()
    {
        return this.flag;
    }

    public override void SetFlag(bool value)
    {
        this.flag = value;
    }

    public override int RowCount()
    {
        // Inclusive count: a cursor over rows 10 to 20 reports 11 rows.
        return this.endRow - this.startRow + 1;
    }

    public override int ColumnCount()
    {
        return this.endColumn - this.startColumn + 1;
    }

    public override int CellCount()
    {
        return this.RowCount() * this.ColumnCount();
    }

    public override bool IsSingleCell()
    {
        return false;
    }

    public override bool IsRowWise()
    {
        return false;
    }

    public override bool IsColumnWise()
    {
        return false;
    }

    public override CellValue2 ResolveIndex(int row, int column)
    {
        // Coordinates are relative; outside the computed bounds no cell can be stored, so null is
        // returned without an engine lookup.
        if (this.boundsComputed && (row < this.firstRow || row > this.lastRow || column < this.firstColumn || column > this.lastColumn))
        {
            return null;
        }
        // Sums in long before narrowing to the short column key; the row goes to the engine as an
        // absolute number.
        this.probe.Column = (short)((long)this.startColumn + (long)column);
        return this.engine.LookupEntry(this.startRow + row, this.probe, 4);
    }

    public override Cell2 GetValue(int row, int column)
    {
        if (this.boundsComputed && (row < this.firstRow || row > this.lastRow || column < this.firstColumn || column > this.lastColumn))
        {
            // Same bounds shortcut as ResolveIndex, but missing cells come back as the empty
            // sentinel instead of null.
            return ArgumentSentinels.Empty2;
        }
        this.probe.Column = (short)((long)this.startColumn + (long)column);
        CellValue2 value = this.engine.LookupEntry(this.startRow + row, this.probe, 4);
        if (value == null)
        {
            return ArgumentSentinels.Empty2;
        }
        return this.ToCell(value);
    }

    /// <summary>
    /// Positions the cursor on the first row that yields a cell cursor; this must run before
    /// MoveNext, which reads cellCursor and rowIterator directly. Reuses an existing iterator, else
    /// builds one over the trimmed rows when bounds are known, else over the full row span.
    /// </summary>
    public override void Reset()
    {
        if (this.rowIterator != null)
        {
            this.rowIterator.Reset();
        }
        else if (this.boundsComputed)
        {
            // Computed bounds with lastRow below zero mean an empty range, so no iterator is
            // built; MoveNext then stops on its firstRow check.
            if (this.lastRow < 0)
            {
                return;
            }
            this.rowIterator = this.engine.CreateRangeIterator(this.startRow + this.firstRow, this.startRow + this.lastRow, false);
        }
        else
        {
            this.rowIterator = this.engine.CreateRangeIterator(this.startRow, this.endRow, false);
            if (this.rowIterator == null)
            {
                // A null iterator means the engine has no rows here; marking bounds computed with
                // firstRow still -1 makes MoveNext and lookups treat the range as empty.
                this.boundsComputed = true;
                return;
            }
        }
        // Each LoadRow takes the next row from the iterator, so this stops at the first row whose
        // column window resolves to a cursor.
        while (this.rowIterator.IsReady())
        {
            this.LoadRow();
            if (this.cellCursor != null)
            {
                return;
            }
        }
        // No row yielded a cursor: the range is treated as empty from now on, with bounds marked
        // computed and still at -1.
        this.rowIterator = null;
        this.boundsComputed = true;
    }

    /// <summary>
    /// Seeks the first stored non-empty cell at or after the relative position in row-major order
    /// and leaves the cursor on it, returning false when none remains. When the requested row is
    /// already loaded the existing cell cursor continues from where it is, so the column argument
    /// only takes effect when a new row is loaded.
    /// </summary>
    public override bool Contains(int row, int column)
    {
        if (this.boundsComputed)
        {
            if (row > this.lastRow)
            {
                return false;
            }
            // Positions before the used area jump to its first cell; a column past lastColumn
            // moves to the start of the next row, and running past lastRow ends the search.
            if (row < this.firstRow)
            {
                row = this.firstRow;
                column = this.firstColumn;
            }
            else if (column > this.lastColumn)
            {
                row++;
                if (row > this.lastRow)
                {
                    return false;
                }
                column = this.firstColumn;
            }
            if (this.rowIterator == null)
            {
                this.rowIterator = this.engine.CreateRangeIterator(this.startRow + this.firstRow, this.startRow + this.lastRow, false);
            }
        }
        else if (this.rowIterator == null)
        {
            this.rowIterator = this.engine.CreateRangeIterator(this.startRow, this.endRow, false);
            if (this.rowIterator == null)
            {
                this.boundsComputed = true;
                return false;
            }
        }
        // Reloads only when the buffer holds a different absolute row, then resolves columns from
        // the requested one to the trimmed or full right edge.
        if (this.rowBuffer == null || this.rowBuffer.Capacity() != row + this.startRow)
        {
            this.rowIterator.MoveToRow(row + this.startRow);
            if (!this.rowIterator.IsReady())
            {
                return false;
            }
            this.rowBuffer = this.rowIterator.GetCurrent();
            this.cellCursor = this.rowBuffer.ResolveRange(column + this.startColumn, this.boundsComputed ? (this.lastColumn + this.startColumn) : this.endColumn, false);
        }
        if (this.cellCursor != null && this.AdvanceToValue())
        {
            return true;
        }
        // The target row had nothing at or after the column, so later rows are scanned in order
        // from the column window's start.
        while (this.rowIterator.IsReady())
        {
            this.LoadRow();
            if (this.cellCursor != null && this.AdvanceToValue())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Splits a row-major relative index by the full column count: with 5 columns, index 12 becomes
    /// row 2, column 2.
    /// </summary>
    public override bool IsValidIndex(int index)
    {
        int columns = this.ColumnCount();
        int column = index % columns;
        int row = index / columns;
        return this.Contains(row, column);
    }

    /// <summary>
    /// Returns false at once for a range known to be empty; otherwise continues from the current
    /// row's cell cursor and then loads later rows. Requires a prior Reset or Contains so that
    /// cellCursor and rowIterator are set.
    /// </summary>
    public override bool MoveNext()
    {
        if (this.boundsComputed && this.firstRow < 0)
        {
            return false;
        }
        if (this.AdvanceToValue())
        {
            return true;
        }
        while (this.rowIterator.IsReady())
        {
            this.LoadRow();
            if (this.cellCursor != null && this.AdvanceToValue())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With computed bounds only the trimmed columns are resolved, skipping leading and trailing
    /// columns known to be empty in every row.
    /// </summary>
    private void LoadRow()
    {
        this.rowBuffer = this.rowIterator.GetCurrent();
        if (this.boundsComputed)
        {
            this.cellCursor = this.rowBuffer.ResolveRange(this.firstColumn + this.startColumn, this.lastColumn + this.startColumn, false);
            return;
        }
        this.cellCursor = this.rowBuffer.ResolveRange(this.startColumn, this.endColumn, false);
    }

    private bool AdvanceToValue()
    {
        int index;
        while ((index = this.cellCursor.Next()) >= 0)
        {
            if (this.TryTake(index))
            {
                return true;
            }
        }
        return false;
    }

    private bool TryTake(int index)
    {
        // A zero handle marks an allocated slot with no value, which is skipped rather than
        // reported.
        if (this.rowBuffer.GetHandle(index) == 0)
        {
            return false;
        }
        // The extracted value becomes the current value and the cached cell is cleared so it is
        // rebuilt from the new value.
        this.currentValue = this.rowBuffer.Extract(index, this.probe, this.valueMode);
        this.currentCell = null;
        return true;
    }

    public override int CurrentRow()
    {
        return this.rowBuffer.Capacity() - this.startRow;
    }

    public override int CurrentColumn()
    {
        return (int)this.currentValue.Column - this.startColumn;
    }

    public override int CurrentIndex()
    {
        // Row-major relative index over the full column count: with columns 2 to 6 and a current
        // cell at absolute row 12, column 5 in a range starting at row 10, the result is 2 * 5 + 3
        // = 13.
        return (this.rowBuffer.Capacity() - this.startRow) * (this.endColumn - this.startColumn + 1) + (int)this.currentValue.Column - this.startColumn;
    }

    /// <summary>
    /// Returns a one-row view of the relative row spanning all columns; a row the engine has no
    /// buffer for yields an empty 1 by ColumnCount view.
    /// </summary>
    public override ICursor Column(int row)
    {
        row += this.startRow;
        ValueBuffer buffer = this.engine.GetNodeByKey(row);
        if (buffer == null)
        {
            return new EmptyView(null, ValueKind4.Reference, 1, this.ColumnCount());
        }
        return new CellRange3(this.evalContext, this.sheet, buffer, this.startColumn, this.endColumn);
    }

    /// <summary>
    /// Like Column but limited to count columns starting at the relative column; the end column is
    /// inclusive, column + count - 1.
    /// </summary>
    public override ICursor SliceWithRange(int row, int column, int count, ValueKind4 kind)
    {
        row += this.startRow;
        ValueBuffer buffer = this.engine.GetNodeByKey(row);
        if (buffer == null)
        {
            return new EmptyView(null, ValueKind4.Reference, 1, count);
        }
        column += this.startColumn;
        return new CellRange3(this.evalContext, this.sheet, buffer, column, column + count - 1);
    }

    /// <summary>
    /// Builds a cursor over one absolute column spanning every row of this range.
    /// </summary>
    public override ICursor GetRow(int column)
    {
        return new ColumnRangeCursor(this.evalContext, this.sheet, column + this.startColumn, this.startRow, this.endRow);
    }

    public override ICursor ClipRange(int column, int row, int count, ValueKind4 kind)
    {
        row += this.startRow;
        return new ColumnRangeCursor(this.evalContext, this.sheet, column + this.startColumn, row, row + count - 1);
    }

    /// <summary>
    /// Picks the cheapest view for the requested shape: 1 by 1 becomes a scalar of that cell, a
    /// single row a row slice, a single column a column cursor, and anything larger a new range
    /// cursor. For a cursor starting at absolute (10, 2), SubRange(1, 1, 3, 2) yields rows 11 to 13
    /// and columns 3 to 4.
    /// </summary>
    public override ICursor SubRange(int row, int column, int rowCount, int columnCount, ValueKind4 kind)
    {
        if (rowCount == 1)
        {
            if (columnCount == 1)
            {
                return new ScalarTensorWrapper(this.GetValue(row, column), kind);
            }
            return this.SliceWithRange(row, column, columnCount, kind);
        }
        else
        {
            if (columnCount == 1)
            {
                return this.ClipRange(column, row, rowCount, kind);
            }
            row += this.startRow;
            column += this.startColumn;
            return new SheetRangeCursor(this.evalContext, this.sheet.GetWorksheet(), row, column, row + rowCount - 1, column + columnCount - 1);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsFiltered()
    {
        // Reports whether bounds are already known, not whether any cell is hidden.
        return this.boundsComputed;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstRow()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }
        return this.firstRow;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastRow()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }
        return this.lastRow;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstColumn()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }
        return this.firstColumn;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastColumn()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }
        return this.lastColumn;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstIndex()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }
        // Row-major index of the first used cell over the full width: with 5 columns and bounds
        // starting at relative (2, 1), this is 2 * 5 + 1 = 11.
        return this.firstRow * (this.endColumn - this.startColumn + 1) + this.firstColumn;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastIndex()
    {
        if (!this.boundsComputed)
        {
            this.ComputeBounds();
        }
        return this.lastRow * (this.endColumn - this.startColumn + 1) + this.lastColumn;
    }

    /// <summary>
    /// One pass over the stored rows that finds the relative rectangle enclosing every non-empty
    /// cell; the flag is set first so an early return still leaves the range marked as empty. For a
    /// range from (10, 2) to (20, 6) with values at absolute (12, 3) and (15, 5), the result is
    /// rows 2 to 5 and columns 1 to 3.
    /// </summary>
    private void ComputeBounds()
    {
        this.boundsComputed = true;
        int[] range = new int[2]
        {
            -1,
            -1
        };
        CellItem rows = this.engine.CreateRangeIterator(this.startRow, this.endRow, false);
        if (rows == null)
        {
            return;
        }
        // Starts one past the right edge so any found column lowers it; if it is still past the
        // edge at the end, nothing was found.
        this.firstColumn = this.endColumn + 1;
        while (rows.IsReady())
        {
            ValueBuffer row = rows.GetCurrent();
            // Rows with no entries, or whose buffer holds nothing between the range's columns, are
            // skipped; range then holds the buffer index span for those columns.
            if (row.Count() <= 0)
            {
                continue;
            }
            if (!row.TryFindRange(this.startColumn, this.endColumn, range))
            {
                continue;
            }
            Cursor cursor;
            int index;
            int column;
            // The leftmost column is not yet at the range's left edge, so the row is scanned
            // forward for its first valued slot, which may lower firstColumn, and then backward
            // from the end for its last, which may raise lastColumn.
            if (this.firstColumn > this.startColumn)
            {
                cursor = row.BuildRange(this.startColumn, range[0], this.endColumn, range[1], false);
                while ((index = cursor.Next()) >= 0 && row.GetHandle(index) == 0)
                {
                }
                if (index < 0)
                {
                    continue;
                }
                // Rows arrive in ascending order, so each row with a value becomes the new
                // lastRow, and only the first one sets firstRow.
                this.lastRow = row.Capacity();
                if (this.firstRow < 0)
                {
                    this.firstRow = this.lastRow;
                }
                column = row.IndexOf(index);
                if (column < this.firstColumn)
                {
                    this.firstColumn = column;
                }
                if (this.lastColumn < this.endColumn)
                {
                    if (index < range[1])
                    {
                        cursor = row.BuildRange(column, index, this.endColumn, range[1], true);
                        // Walks back from the row's end while slots are empty and still at or
                        // right of the current lastColumn; stopping left of it means this row
                        // cannot widen the right bound.
                        while ((column = row.IndexOf(index = cursor.Next())) >= this.lastColumn && row.GetHandle(index) == 0)
                        {
                        }
                        if (column < this.lastColumn)
                        {
                            continue;
                        }
                        this.lastColumn = column;
                    }
                    else if (this.lastColumn < column)
                    {
                        this.lastColumn = column;
                    }
                }
            }
            else if (this.lastColumn < this.endColumn)
            {
                cursor = row.BuildRange(this.startColumn, range[0], this.endColumn, range[1], true);
                while ((index = cursor.Next()) >= 0 && row.GetHandle(index) == 0)
                {
                }
                if (index < 0)
                {
                    continue;
                }
                this.lastRow = row.Capacity();
                column = row.IndexOf(index);
                if (this.lastColumn < column)
                {
                    this.lastColumn = column;
                }
            }
            else
            {
                // Both column bounds already span the full width, so only the last row can still
                // change; the rest of the rows are then searched from the end.
                cursor = row.BuildRange(this.startColumn, range[0], this.endColumn, range[1], false);
                while ((index = cursor.Next()) >= 0)
                {
                    if (row.GetHandle(index) == 0)
                    {
                        continue;
                    }
                    this.lastRow = row.Capacity();
                    break;
                }
                if (!rows.IsReady())
                {
                    break;
                }
                // The first valued row this iterator reports is taken as the final lastRow and the
                // whole scan stops.
                rows = this.engine.CreateRangeIterator(this.lastRow + 1, this.endRow, true);
                bool found = false;
                while (rows.IsReady())
                {
                    row = rows.GetCurrent();
                    cursor = row.ResolveRange(this.startColumn, this.endColumn, false);
                    if (cursor != null)
                    {
                        while ((index = cursor.Next()) >= 0)
                        {
                            if (row.GetHandle(index) == 0)
                            {
                                continue;
                            }
                            this.lastRow = row.Capacity();
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                break;
            }
        }
        // No valued cell was found, so firstColumn goes back to -1 with the other bounds still -1;
        // otherwise every bound is made relative to the range start.
        if (this.firstColumn > this.endColumn)
        {
            this.firstColumn = -1;
            return;
        }
        this.firstColumn -= this.startColumn;
        this.lastColumn -= this.startColumn;
        this.firstRow -= this.startRow;
        this.lastRow -= this.startRow;
    }
}

/// <summary>
/// A record with kind 10 and a declared size of zero, so it carries no payload.
/// </summary>
internal sealed class EndRecord : PayloadRecord
{
    internal EndRecord()
    {
        this.SetKind(10);
        this.SetSize(0);
    }
}

/// <summary>
/// Plain data holder for header text, formats, sizes, margins and transform values; items is
/// created in the constructor, so it is never null after construction.
/// </summary>
internal sealed class LayoutSettings
{
    internal CellFormat7 headerFormat;
    internal float headerWidth;
    internal float headerHeight;
    internal float headerOffset;
    internal string leftText;
    internal CellFormat7 leftFormat;
    internal string centerText;
    internal CellFormat7 centerFormat;
    internal string rightText;
    internal CellFormat7 rightFormat;
    internal float marginLeft;
    internal float marginTop;
    internal float marginRight;
    internal bool hasMargins;
    internal float marginBottom;
    internal float offsetX;
    internal float offsetY;
    internal float scaleX;
    internal float scaleY;
    internal float rotation;
    internal System.Collections.ArrayList items;

    public LayoutSettings()
    {
        this.items = new System.Collections.ArrayList();
    }
}

/// <summary>
/// Writes the drawing part from the build context's label items; the part is skipped entirely when
/// the document has no drawings.
/// </summary>
internal sealed class ManifestWriter3 : ContentBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private readonly BuildContext context;

    internal ManifestWriter3(BuildContext context)
    {
        this.context = context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetPartId()
    {
        return 99;
    }

    internal override void WritePart(ArchiveWriter archive)
    {
        // Nothing is written, not even an empty part, when the drawing collection is empty.
        if (this.context.Document.Drawings.IsEmpty())
        {
            return;
        }
        MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-187701697), archive, true, AppInfo.GetContentType());
        System.Collections.ArrayList items = this.context.VmlItems;
        ManifestWriter3.WriteDrawing(writer, items);
        writer.Flush();
    }

    /// <summary>
    /// Writes the root element with one qualified attribute, then one child per item: enabled
    /// labels become shape-type elements from Tag and Text, the others shape elements from Name and
    /// Text. Every item must be a LabelInfo or the cast throws InvalidCastException.
    /// </summary>
    internal static void WriteDrawing(MarkupWriter writer, System.Collections.ArrayList items)
    {
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-187850794));
        writer.WriteQualifiedAttribute(StringPool.Lookup(-187696177), null, StringPool.Lookup(-187850790));
        for (int i = 0; i < items.Count; i++)
        {
            LabelInfo label = (LabelInfo)items[i];
            if (label.IsEnabled)
            {
                ManifestWriter3.WriteShapeType(writer, label.Tag, label.Text);
            }
            else
            {
                ManifestWriter3.WriteShape(writer, label.Name, label.Text);
            }
        }
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Flush();
    }

    [ToggleAttribute(true)]
    internal static void WriteShapeType(MarkupWriter writer, string id, string style)
    {
        // Attributes go through the qualified-attribute call with a null namespace, unlike
        // WriteShape, which uses plain attributes.
        writer.WriteStartElement(StringPool.Lookup(-187695573));
        writer.WriteQualifiedAttribute(StringPool.Lookup(-187695559), null, id);
        writer.WriteQualifiedAttribute(StringPool.Lookup(-187696086), null, style);
        writer.WriteEndElement();
    }

    [ToggleAttribute(true)]
    internal static void WriteShape(MarkupWriter writer, string type, string style)
    {
        writer.WriteStartElement(StringPool.Lookup(-187695538));
        writer.WriteAttribute(StringPool.Lookup(-187695889), type);
        writer.WriteAttribute(StringPool.Lookup(-187696086), style);
        writer.WriteEndElement();
    }
}

internal sealed partial class LambdaPoint : NumericBase
{
    /// <summary>
    /// Builds a copy with no curve from the affine coordinates.
    /// </summary>
    protected override IPoint Detach()
    {
        FieldContext curve = null;
        FieldElement2 x = this.GetAffineXCoord();
        return new LambdaPoint(curve, x, this.GetAffineYCoord());
    }

    /// <summary>
    /// Derives y from the raw coordinates as (L + X) times X, divided by Z when Z is not one; the
    /// point at infinity and the x = 0 point return the raw second coordinate unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override FieldElement2 GetYCoord()
    {
        FieldElement2 x = this.GetRawXCoord();
        FieldElement2 l = this.GetRawYCoord();
        if (this.IsInfinity() || x.IsZero())
        {
            return l;
        }
        FieldElement2 y = l.Add(x).Multiply(x);
        FieldElement2 z = this.GetRawZCoords()[0];
        if (!z.IsOne())
        {
            y = y.Divide(z);
        }
        return y;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override bool GetCompressionYTilde()
    {
        FieldElement2 x = this.GetRawXCoord();
        // The x = 0 point always gives false; otherwise the flag is whether the lowest bits of the
        // raw second coordinate and X differ.
        return !x.IsZero() && this.GetRawYCoord().TestBitZero() != x.TestBitZero();
    }

    public override IPoint Add(IPoint other)
    {
        if (this.IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this;
        }
        FieldContext curve = this.GetCurve();
        FieldElement2 x1 = this.GetRawXCoord();
        FieldElement2 x2 = other.GetRawXCoord();
        // With this point at x = 0, adding two such points gives infinity, matching Negate, which
        // returns the x = 0 point itself; otherwise the operands are swapped so the receiver has a
        // nonzero x.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return curve.GetInfinity();
            }
            return other.Add(this);
        }
        FieldElement2 l1 = this.GetRawYCoord();
        FieldElement2 z1 = this.GetRawZCoords()[0];
        FieldElement2 l2 = other.GetRawYCoord();
        FieldElement2 z2 = other.GetRawZCoords()[0];
        bool z1IsOne = z1.IsOne();
        // Cross-multiplies by the other point's Z so both points share a denominator: u1 = X1·Z2,
        // u2 = X2·Z1, s1 = L1·Z2, s2 = L2·Z1, skipping a multiply wherever Z is one.
        FieldElement2 u2 = x2;
        FieldElement2 s2 = l2;
        if (!z1IsOne)
        {
            u2 = u2.Multiply(z1);
            s2 = s2.Multiply(z1);
        }
        bool z2IsOne = z2.IsOne();
        FieldElement2 u1 = x1;
        FieldElement2 s1 = l1;
        if (!z2IsOne)
        {
            u1 = u1.Multiply(z2);
            s1 = s1.Multiply(z2);
        }
        FieldElement2 b = s1.Add(s2);
        FieldElement2 a = u1.Add(u2);
        // Equal x values: equal second coordinates mean the same point, handled by Twice;
        // otherwise the points are negatives and sum to infinity.
        if (a.IsZero())
        {
            if (b.IsZero())
            {
                return this.Twice();
            }
            return curve.GetInfinity();
        }
        FieldElement2 x3;
        FieldElement2 l3;
        FieldElement2 z3;
        // When the other point has x = 0, this point is normalized and the sum is computed in
        // affine form with a slope, giving a result with Z = 1.
        if (x2.IsZero())
        {
            IPoint normalized = this.Normalize();
            x1 = normalized.GetXCoord();
            FieldElement2 y1 = normalized.GetYCoord();
            FieldElement2 lambda = y1.Add(l2).Divide(x1);
            x3 = lambda.Square().Add(lambda).Add(x1);
            // A zero x result is the special x = 0 point, which is stored with the curve's B value
            // as its second coordinate and no Z.
            if (x3.IsZero())
            {
                return new LambdaPoint(curve, x3, curve.GetB(), this.IsCompressed());
            }
            FieldElement2 y3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1);
            l3 = y3.Divide(x3).Add(x3);
            z3 = curve.FromBigInteger(BigNumber2.One);
        }
        else
        {
            // General case: x3, l3 and z3 come from the squared x difference and products with the
            // second-coordinate difference, with Z factors multiplied in only where they are not
            // one.
            a = a.Square();
            FieldElement2 au1 = b.Multiply(u1);
            FieldElement2 au2 = b.Multiply(u2);
            x3 = au1.Multiply(au2);
            if (x3.IsZero())
            {
                return new LambdaPoint(curve, x3, curve.GetB(), this.IsCompressed());
            }
            FieldElement2 abz2 = b.Multiply(a);
            if (!z2IsOne)
            {
                abz2 = abz2.Multiply(z2);
            }
            l3 = au2.Add(a).SquarePlusProduct(abz2, l1.Add(z1));
            z3 = abz2;
            if (!z1IsOne)
            {
                z3 = z3.Multiply(z1);
            }
        }
        return new LambdaPoint(curve, x3, l3, new FieldElement2[]
        {
            z3
        }, this.IsCompressed());
    }

    public override IPoint Twice()
    {
        if (this.IsInfinity())
        {
            return this;
        }
        FieldContext curve = this.GetCurve();
        FieldElement2 x1 = this.GetRawXCoord();
        // Doubling the x = 0 point gives infinity, since that point is its own negative.
        if (x1.IsZero())
        {
            return curve.GetInfinity();
        }
        FieldElement2 l1 = this.GetRawYCoord();
        FieldElement2 z1 = this.GetRawZCoords()[0];
        bool z1IsOne = z1.IsOne();
        // When Z1 is one, Z1 itself stands in for its square and fourth power, saving the
        // squarings.
        FieldElement2 z1Squared = z1IsOne ? z1 : z1.Square();
        FieldElement2 t;
        if (z1IsOne)
        {
            t = l1.Square().Add(l1);
        }
        else
        {
            t = l1.Add(z1).Multiply(l1);
        }
        // A zero T means the doubled point has x = 0, built in its special form with the curve's
        // B.
        if (t.IsZero())
        {
            return new LambdaPoint(curve, t, curve.GetB(), this.IsCompressed());
        }
        FieldElement2 x3 = t.Square();
        FieldElement2 z3 = z1IsOne ? t : t.Multiply(z1Squared);
        FieldElement2 l1PlusX1Squared = l1.Add(x1).Square();
        FieldElement2 z1Power = z1IsOne ? z1 : z1Squared.Square();
        FieldElement2 l3 = l1PlusX1Squared.Add(t).Add(z1Squared).Multiply(l1PlusX1Squared).Add(z1Power).Add(x3).Add(z3);
        return new LambdaPoint(curve, x3, l3, new FieldElement2[]
        {
            z3
        }, this.IsCompressed());
    }

    /// <summary>
    /// Computes twice this point plus other in one step; this needs other to have Z = 1 and a
    /// nonzero x, and any other case falls back to Twice followed by Add.
    /// </summary>
    public override IPoint TwicePlus(IPoint other)
    {
        if (this.IsInfinity())
        {
            return other;
        }
        if (other.IsInfinity())
        {
            return this.Twice();
        }
        FieldContext curve = this.GetCurve();
        FieldElement2 x1 = this.GetRawXCoord();
        // Twice the x = 0 point is infinity, so the result is just other.
        if (x1.IsZero())
        {
            return other;
        }
        FieldElement2 x2 = other.GetRawXCoord();
        FieldElement2 z2 = other.GetRawZCoords()[0];
        if (x2.IsZero() || !z2.IsOne())
        {
            return this.Twice().Add(other);
        }
        FieldElement2 l1 = this.GetRawYCoord();
        FieldElement2 z1 = this.GetRawZCoords()[0];
        FieldElement2 l2 = other.GetRawYCoord();
        FieldElement2 x1Squared = x1.Square();
        FieldElement2 l1Squared = l1.Square();
        FieldElement2 z1Squared = z1.Square();
        FieldElement2 l1z1 = l1.Multiply(z1);
        FieldElement2 t = l1Squared.Add(l1z1);
        FieldElement2 l2PlusOne = l2.AddOne();
        FieldElement2 a = l2PlusOne.Multiply(z1Squared).Add(l1Squared).MultiplyPlusProduct(t, x1Squared, z1Squared);
        FieldElement2 x2z1Squared = x2.Multiply(z1Squared);
        FieldElement2 b = x2z1Squared.Add(t).Square();
        // A zero B means twice this point and other share an x: a zero A as well means they are
        // equal, giving other doubled; otherwise they cancel to infinity.
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return other.Twice();
            }
            return curve.GetInfinity();
        }
        if (a.IsZero())
        {
            return new LambdaPoint(curve, a, curve.GetB(), this.IsCompressed());
        }
        FieldElement2 x3 = a.Square().Multiply(x2z1Squared);
        FieldElement2 z3 = a.Multiply(b).Multiply(z1Squared);
        FieldElement2 l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2PlusOne, z3);
        return new LambdaPoint(curve, x3, l3, new FieldElement2[]
        {
            z3
        }, this.IsCompressed());
    }

    /// <summary>
    /// Negation keeps X and Z and adds Z to the second coordinate; infinity and the x = 0 point are
    /// their own negatives.
    /// </summary>
    public override IPoint Negate()
    {
        if (this.IsInfinity())
        {
            return this;
        }
        FieldElement2 x = this.GetRawXCoord();
        if (x.IsZero())
        {
            return this;
        }
        FieldElement2 l = this.GetRawYCoord();
        FieldElement2 z = this.GetRawZCoords()[0];
        return new LambdaPoint(this.GetCurve(), x, l.Add(z), new FieldElement2[]
        {
            z
        }, this.IsCompressed());
    }
}

/// <summary>
/// Produces numbered image file paths beside a given file, and reduces other paths to a file name
/// joined to a base path.
/// </summary>
internal sealed class ImageFileNamer
{
    private readonly string directory;
    private readonly string basePath;
    private readonly string baseName;
    private int counter;

    internal ImageFileNamer(string fileName)
    {
        if (fileName == null)
        {
            // A null file name is rejected at construction, so the directory and base name are
            // always set.
            throw new System.NotSupportedException(StringPool.Lookup(-187852167));
        }
        // basePath is fixed to an empty string here and never reassigned.
        this.directory = System.IO.Path.GetDirectoryName(fileName);
        this.basePath = string.Empty;
        this.baseName = System.IO.Path.GetFileNameWithoutExtension(fileName);
    }

    /// <summary>
    /// The counter is increased before use, so the first call numbers 1: for "book.html" it returns
    /// the directory joined with "book." plus 1 written at width 3 plus the extension for the
    /// format.
    /// </summary>
    internal string NextImagePath(ImageFormatCode format)
    {
        this.counter++;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(16);
        stringBuilder.Append(this.baseName);
        stringBuilder.Append('.');
        StringConverter.AppendIntWithWidth(this.counter, 3, stringBuilder);
        stringBuilder.Append(BiffStreamReader.GetImageExtension(format));
        string path = stringBuilder.ToString();
        return System.IO.Path.Combine(this.directory, path);
    }

    internal string ResolvePath(string path)
    {
        // Paths with a drive separator are returned unchanged; others lose their directory part
        // and are joined to the empty basePath.
        if (UriPathHelper.ContainsDriveSeparator(path))
        {
            return path;
        }
        return UriPathHelper.JoinPath(this.basePath, System.IO.Path.GetFileName(path));
    }
}

internal sealed class ArrowCalloutShape : ShapeBase2
{
    internal ArrowCalloutShape(Canvas canvas, float x, float y, ElementContext context) : base(canvas, x, y, context)
    {
        // Flip modes 2, 3 and 4 save the canvas state and then apply a mirror transform; other
        // modes save nothing and apply no transform.
        switch (this.RenderContext.FlipMode)
        {
            case 2:
                // Maps y to height - y and leaves x alone, a vertical flip.
                System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix(1f, 0f, 0f, -1f, 0f, this.RenderContext.GetHeight());
                this.Canvas3.SaveState();
                this.Canvas3.ApplyTransform(matrix);
                return;
            case 3:
                // Maps x to width - x and y to height - y, flipping both axes.
                System.Drawing.Drawing2D.Matrix matrix2 = new System.Drawing.Drawing2D.Matrix(-1f, 0f, 0f, -1f, this.RenderContext.GetWidth(), this.RenderContext.GetHeight());
                this.Canvas3.SaveState();
                this.Canvas3.ApplyTransform(matrix2);
                return;
            case 4:
                // Maps x to width - x and leaves y alone, a horizontal flip.
                System.Drawing.Drawing2D.Matrix matrix3 = new System.Drawing.Drawing2D.Matrix(-1f, 0f, 0f, 1f, this.RenderContext.GetWidth(), 0f);
                this.Canvas3.SaveState();
                this.Canvas3.ApplyTransform(matrix3);
                return;
        }
    }

    /// <summary>
    /// Builds a closed 12-point polygon inside the bounds, shaped by up to three adjustment values.
    /// </summary>
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;
        float adjustX1 = 0f;
        float adjustX2 = 0f;
        float adjustX3 = 0f;
        float adjustY1 = 0f;
        float adjustY2 = 0f;
        float adjustY3 = 0f;
        // Each adjustment is divided by 21600 and scaled by width for the X value and by height
        // for the Y value, so the same raw value serves both axes: with width 200 a value of 10800
        // gives adjustX1 = 100. Adjustments not supplied take fixed defaults.
        if (this.RenderContext.Geometry.Adjustments.Count == 3)
        {
            adjustX1 = width * (System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[0]).GetValue()) / 21600f);
            adjustX2 = width * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[1]).GetValue()) / 21600f;
            adjustX3 = width * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[2]).GetValue()) / 21600f;
            adjustY1 = height * (System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[0]).GetValue()) / 21600f);
            adjustY2 = height * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[1]).GetValue()) / 21600f;
            adjustY3 = height * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[2]).GetValue()) / 21600f;
        }
        else if (this.RenderContext.Geometry.Adjustments.Count == 2)
        {
            adjustX1 = width * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[0]).GetValue()) / 21600f;
            adjustX2 = width * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[1]).GetValue()) / 21600f;
            adjustX3 = width * 6314f / 21600f;
            adjustY1 = height * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[0]).GetValue()) / 21600f;
            adjustY2 = height * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[1]).GetValue()) / 21600f;
            adjustY3 = height * 6314f / 21600f;
        }
        else if (this.RenderContext.Geometry.Adjustments.Count == 1)
        {
            adjustX1 = width * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[0]).GetValue()) / 21600f;
            adjustX2 = width * 18486f / 21600f;
            adjustX3 = width * 6314f / 21600f;
            adjustY1 = height * System.Convert.ToSingle(((ShapeAdjustment)this.RenderContext.Geometry.Adjustments[0]).GetValue()) / 21600f;
            adjustY2 = height * 18486f / 21600f;
            adjustY3 = height * 6314f / 21600f;
        }
        else
        {
            adjustX1 = width * 9146f / 21600f;
            adjustX2 = width * 18486f / 21600f;
            adjustX3 = width * 6314f / 21600f;
            adjustY1 = height * 9146f / 21600f;
            adjustY2 = height * 18486f / 21600f;
            adjustY3 = height * 6314f / 21600f;
        }
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        // The only left-edge vertex sits halfway between adjustY1 and the bottom, and the only
        // top-edge vertex sits halfway between adjustX1 and the right edge.
        System.Drawing.PointF[] points = new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(x, y + (height - adjustY1) / 2f + adjustY1),
            new System.Drawing.PointF(x + adjustX3, y + adjustY1),
            new System.Drawing.PointF(x + adjustX3, y + (height - adjustY2) + adjustY1),
            new System.Drawing.PointF(x + adjustX1 + (width - adjustX2), y + (height - adjustY2) + adjustY1),
            new System.Drawing.PointF(x + adjustX1 + (width - adjustX2), y + adjustY3),
            new System.Drawing.PointF(x + adjustX1, y + adjustY3),
            new System.Drawing.PointF(x + adjustX1 + (width - adjustX1) / 2f, y),
            new System.Drawing.PointF(x + width, y + adjustY3),
            new System.Drawing.PointF(x + adjustX2, y + adjustY3),
            new System.Drawing.PointF(x + adjustX2, y + adjustY2),
            new System.Drawing.PointF(x + adjustX3, y + adjustY2),
            new System.Drawing.PointF(x + adjustX3, y + height)
        };
        // AddPolygon closes the figure, so the last point joins back to the first.
        graphicsPath.AddPolygon(points);
        return graphicsPath;
    }
}
