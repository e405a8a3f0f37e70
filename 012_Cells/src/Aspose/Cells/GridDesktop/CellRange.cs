/*
 * Holds an inclusive rectangle of row and column indexes, optionally bound to a Worksheet, and
 * converts it to and from other range forms: CellBlock, CellAreaBounds, cell names and
 * CellLocation pairs. With a worksheet attached, each of the four bound setters does the following
 * when it changes a value: it stores a copy of the range in the worksheet's cedh field, then
 * invokes the delegate returned by the grid's cdwl(), if any, with a CellRangeEventArgs. Members
 * that reach the sheet data, names, cells or grid settings work through the attached worksheet.
 * Because bounds are inclusive, Rows and Columns are end minus start plus one.
 */
namespace Aspose.Cells.GridDesktop;

using System;
using System.Diagnostics;
using Aspose.Cells.GridDesktop.Data;

/// <summary>
/// <para>Represents a rectangular range of cells. </para>
/// </summary>
public class CellRange
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int startRow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int startColumn;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int endRow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int endColumn;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static CellRangeKind rangeKind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Worksheet worksheet;

    /// <summary>
    /// <para>CellRange constructor. </para>
    /// </summary>
    public CellRange()
    {
        // Starts as the one cell at row 0, column 0 with no worksheet, so setter changes raise no
        // notification.
        this.startRow = 0;
        this.startColumn = 0;
        this.endRow = 0;
        this.endColumn = 0;
    }

    /// <summary>
    /// <para>Class constructor </para>
    /// </summary>
    /// <param name="table">Grid control the range belongs to.</param>
    /// <param name="cellRegion">Cell block describing the range.</param>
    internal CellRange(GridDesktop table, CellBlock cellRegion)
    {
        // The block gives a start and a count, so the inclusive end is start plus count minus one:
        // start row 3 with bqnx() 4 gives rows 3 to 6. ToCellBlock makes the reverse conversion.
        this.startRow = cellRegion.bqny();
        this.startColumn = cellRegion.bqnz();
        this.endRow = this.startRow + cellRegion.bqnx() - 1;
        this.endColumn = this.startColumn + cellRegion.bqod() - 1;
        // Unlike the public constructors, this one attaches a worksheet, so later bound changes on
        // this range raise notifications.
        this.SetWorksheet(new Worksheet(table, cellRegion.bqow()));
    }

    /// <summary>
    /// <para>CellRange constructor. </para>
    /// </summary>
    /// <param name="cStartRow">Starting cell row.</param>
    /// <param name="cStartCol">Starting cell column.</param>
    /// <param name="cEndRow">Ending cell row.</param>
    /// <param name="cEndCol">Ending cell column.</param>
    public CellRange(int cStartRow, int cStartCol, int cEndRow, int cEndCol)
    {
        // Values are stored as given, with no check that start is at most end; callers must keep
        // that order for Rows and Columns to count cells.
        this.startRow = cStartRow;
        this.startColumn = cStartCol;
        this.endRow = cEndRow;
        this.endColumn = cEndCol;
    }

    /// <summary>
    /// <para>Class constructor. </para>
    /// </summary>
    /// <param name="startCellName">A string containing the name of the upper-left cell.</param>
    /// <param name="endCellName">A string containing the name of the bottom-right cell.</param>
    public CellRange(String startCellName, String endCellName)
    {
        int endCol;
        // The row goes straight into the field, while the column passes through the local endCol,
        // which is reused for both names.
        GridCells.CellNameToIndex(startCellName, out this.startRow, out endCol);
        this.startColumn = endCol;
        GridCells.CellNameToIndex(endCellName, out this.endRow, out endCol);
        this.endColumn = endCol;
    }

    /// <summary>
    /// a supplies the start corner and b the end corner; no worksheet is attached.
    /// </summary>
    internal CellRange(CellLocation a, CellLocation b)
    {
        this.startRow = a.Row;
        this.startColumn = a.Column;
        this.endRow = b.Row;
        this.endColumn = b.Column;
    }

    internal CellRange(CellAreaBounds pRange)
    {
        // The field mapping is avcf start row, avch start column, avcg end row, avci end column;
        // ToRangeData writes the fields back the same way.
        this.startRow = pRange.avcf;
        this.startColumn = pRange.avch;
        this.endRow = pRange.avcg;
        this.endColumn = pRange.avci;
    }

    internal CellRange(CellRange cr)
    {
        // A null source leaves the range at row 0, column 0 with no worksheet. Otherwise the
        // bounds are copied and the worksheet reference is shared.
        if (cr == null)
        {
            return;
        }

        this.startRow = cr.startRow;
        this.startColumn = cr.startColumn;
        this.endRow = cr.endRow;
        this.endColumn = cr.endColumn;
        this.worksheet = cr.worksheet;
    }

    /// <summary>
    /// <para>Gets the worksheet the range belongs to. </para>
    /// </summary>
    public Worksheet Worksheet
    {
        get
        {
            return worksheet;
        }
    }

    internal void SetWorksheet(Worksheet table)
    {
        this.worksheet = table;
    }

    /// <summary>
    /// True when every bound of this range is at or inside r's matching bound, edges included. For
    /// example, rows 2-4 lie inside rows 1-5 when the columns match. The worksheets are not
    /// compared.
    /// </summary>
    public bool Inside(CellRange r)
    {
        if (r.startRow <= this.startRow && r.endRow >= this.endRow && r.startColumn <= this.startColumn && r.endColumn >= this.endColumn)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a sheet-qualified reference from the sheet name, column names and one-based row
    /// numbers (index + 1). A one-cell range gives one cell; any other gives start and end cells.
    /// Without a worksheet it returns null, which getName relies on.
    /// </summary>
    internal String ToReferenceText()
    {
        if (this.worksheet == null)
        {
            return null;
        }

        if (IsSingleRow())
        {
            return worksheet.Name + StringTable.buhs(-1669566883) + GridCells.ColumnIndexToName(this.startColumn) + StringTable.buhs(-1669521524) + (this.startRow + 1).ToString();
        }
        else
        {
            return worksheet.Name + StringTable.buhs(-1669566883) + GridCells.ColumnIndexToName(this.startColumn) + StringTable.buhs(-1669521524) + (this.startRow + 1).ToString() + StringTable.buhs(-1669521795) + GridCells.ColumnIndexToName(this.endColumn) + StringTable.buhs(-1669521524) + (this.endRow + 1).ToString();
        }
    }

    /// <summary>
    /// <para>Gets the defined name that refers to this range, if any. </para>
    /// </summary>
    public Aspose.Cells.GridDesktop.Data.GridName getName()
    {
        // Looks first in the worksheet's cell tag table, keyed by the prefixed reference text. On
        // a miss it scans the workbook names for a RefersTo that equals the text exactly, with
        // case, and caches the hit in the tag table so later calls skip the scan. A miss is not
        // cached, so each one scans again.
        String target = ToReferenceText();
        if (target != null)
        {
            target = StringTable.buhs(-1669522754) + target;
            GridName name = (GridName)worksheet.GetCellTags()[target];
            if (name != null)
            {
                return name;
            }
            else
            {
                GridNameCollection names = worksheet.Workbook.Worksheets.Names;
                for (int i = 0; i < names.Count; i++)
                {
                    if (names[i].RefersTo.Equals(target))
                    {
                        worksheet.GetCellTags()[target] = names[i];
                        return names[i];
                    }
                }
            }
        }

        return null;
    }

    internal CellAreaBounds ToRangeData()
    {
        // Reads the fields directly; ToRangeDataSnapshot reads the same values through the
        // properties.
        CellAreaBounds bthRange = new CellAreaBounds();
        bthRange.avch = this.startColumn;
        bthRange.avcf = this.startRow;
        bthRange.avcg = this.endRow;
        bthRange.avci = this.endColumn;
        return bthRange;
    }

    /// <summary>
    /// <para>This method copies the contents of one CellRange into another. </para>
    /// </summary>
    /// <param name="cellRange">CellRange to copy</param>
    public void Copy(CellRange cellRange)
    {
        if (cellRange == null)
        {
            return;
        }

        this.startRow = cellRange.startRow;
        this.startColumn = cellRange.startColumn;
        this.endRow = cellRange.endRow;
        this.endColumn = cellRange.endColumn;
        this.worksheet = cellRange.worksheet;
    }

    /// <summary>
    /// Needs both the worksheets to compare equal with == and all four bounds to match; a null
    /// argument gives false.
    /// </summary>
    internal bool IsSameAs(CellRange cell)
    {
        if (cell == null)
        {
            return false;
        }

        return this.worksheet == cell.worksheet && this.startRow == cell.startRow && this.endRow == cell.endRow && this.startColumn == cell.startColumn && this.endColumn == cell.endColumn;
    }

    /// <summary>
    /// <para>Gets or sets the first row of the range. </para>
    /// </summary>
    public int StartRow
    {
        get
        {
            return startRow;
        }

        set
        {
            // Assigning the current value does nothing. The field is updated before new
            // CellRange(this) copies the bounds, so cedh and handlers see the new value, and the
            // copy is not affected by later changes to this object.
            if (this.startRow != value)
            {
                this.startRow = value;
                if (this.worksheet != null)
                {
                    worksheet.cedh = new CellRange(this);
                    if (this.worksheet.GridDesktop.cdwl() != null)
                    {
                        var ce_args = new CellRangeEventArgs(this);
                        this.worksheet.GridDesktop.cdwl()(this.worksheet.GridDesktop, ce_args);
                    }
                }
            }
        }
    }

    /// <summary>
    /// <para>Gets or sets the last row of the range. </para>
    /// </summary>
    public int EndRow
    {
        get
        {
            return endRow;
        }

        set
        {
            // Same pattern as StartRow: change the field, store a copy in cedh, then notify
            // through cdwl() if a delegate is set.
            if (this.endRow != value)
            {
                this.endRow = value;
                if (this.worksheet != null)
                {
                    worksheet.cedh = new CellRange(this);
                    if (this.worksheet.GridDesktop.cdwl() != null)
                    {
                        var ce_args = new CellRangeEventArgs(this);
                        this.worksheet.GridDesktop.cdwl()(this.worksheet.GridDesktop, ce_args);
                    }
                }
            }
        }
    }

    /// <summary>
    /// <para>Gets or sets the first column of the range. </para>
    /// </summary>
    public int StartColumn
    {
        get
        {
            return startColumn;
        }

        set
        {
            // Same pattern as StartRow, applied to the first column.
            if (this.startColumn != value)
            {
                this.startColumn = value;
                if (this.worksheet != null)
                {
                    worksheet.cedh = new CellRange(this);
                    if (this.worksheet.GridDesktop.cdwl() != null)
                    {
                        var ce_args = new CellRangeEventArgs(this);
                        this.worksheet.GridDesktop.cdwl()(this.worksheet.GridDesktop, ce_args);
                    }
                }
            }
        }
    }

    /// <summary>
    /// <para>Gets or sets the last column of the range. </para>
    /// </summary>
    public int EndColumn
    {
        get
        {
            return endColumn;
        }

        set
        {
            // Same pattern as StartRow, applied to the last column.
            if (this.endColumn != value)
            {
                this.endColumn = value;
                if (this.worksheet != null)
                {
                    worksheet.cedh = new CellRange(this);
                    if (this.worksheet.GridDesktop.cdwl() != null)
                    {
                        var ce_args = new CellRangeEventArgs(this);
                        this.worksheet.GridDesktop.cdwl()(this.worksheet.GridDesktop, ce_args);
                    }
                }
            }
        }
    }

    internal bool IsSingleRow()
    {
        // True only when start and end coincide in both row and column, that is, a one-cell range;
        // ToReferenceText uses this to choose its short form.
        if (this.startColumn == this.endColumn && this.startRow == this.endRow)
        {
            return true;
        }

        return false;
    }

    internal bool ContainsRow(int row)
    {
        // Inclusive on both ends: for rows 2-5, row 5 is contained and row 6 is not.
        if (row >= this.startRow && row <= this.endRow)
        {
            return true;
        }

        return false;
    }

    internal bool ContainsColumn(int col)
    {
        if (col >= this.startColumn && col <= this.endColumn)
        {
            return true;
        }

        return false;
    }

    internal bool Contains(CellLocation cell)
    {
        int row = cell.Row;
        int col = cell.Column;
        // The outcome depends on the static rangeKind, which every CellRange instance shares, as
        // well as on this range's bounds.
        switch (rangeKind)
        {
            case CellRangeKind.piBorderAll:
                // A negative column matches a row inside the range only when the range spans every
                // column (0 to ColumnsCount - 1), and a negative row matches likewise for all
                // rows. With columns 0 to ColumnsCount - 1 and rows 2-4, the cell (3, -1) is
                // contained.
                if (col < 0 && row >= this.startRow && row <= this.endRow && this.startColumn == 0 && this.endColumn == this.Worksheet.ColumnsCount - 1)
                {
                    return true;
                }

                if (row < 0 && col >= this.startColumn && col <= this.endColumn && this.startRow == 0 && this.endRow == this.Worksheet.RowsCount - 1)
                {
                    return true;
                }

                if (row < this.startRow || row > this.endRow)
                {
                    return false;
                }

                if (col < this.startColumn || col > this.endColumn)
                {
                    return false;
                }

                break;
            // Top and Left each test one axis only: Top tests the column span, Left tests the row
            // span.
            case CellRangeKind.piBorderTop:
                if (col < this.startColumn || col > this.endColumn)
                {
                    return false;
                }

                break;
            case CellRangeKind.piBorderBottom:
                // Bottom tests the column span, then rejects rows outside the row span only for
                // cells in the start column.
                if (col < this.startColumn || col > this.endColumn)
                {
                    return false;
                }

                if (col == this.startColumn && row < this.startRow)
                {
                    return false;
                }

                if (col == this.startColumn && row > this.endRow)
                {
                    return false;
                }

                break;
            case CellRangeKind.piBorderLeft:
                if (row < this.startRow || row > this.endRow)
                {
                    return false;
                }

                break;
            case CellRangeKind.piBorderRight:
                // Right tests the row span, then rejects columns outside the column span only for
                // cells in the start row.
                if (row < this.startRow || row > this.endRow)
                {
                    return false;
                }

                if (row == this.startRow && col < this.startColumn)
                {
                    return false;
                }

                if (row == this.startRow && col > this.endColumn)
                {
                    return false;
                }

                break;
        }

        // Any other kind, or a cell that passed the checks above, counts as contained.
        return true;
    }

    internal BorderFlags GetBorderFlags(CellLocation cell)
    {
        // Sets one flag for each range edge the cell lies on, by index equality alone; the cell
        // need not be inside the range. A one-cell range gives its cell all four flags. A middle
        // column of a one-row range gets Top and Bottom.
        BorderFlags borderType = 0;
        int row = cell.Row;
        int col = cell.Column;
        if (col == this.startColumn)
        {
            borderType |= BorderFlags.piBorderLeft;
        }

        if (col == this.endColumn)
        {
            borderType |= BorderFlags.piBorderRight;
        }

        if (row == this.startRow)
        {
            borderType |= BorderFlags.piBorderTop;
        }

        if (row == this.endRow)
        {
            borderType |= BorderFlags.piBorderBottom;
        }

        return borderType;
    }

    /// <summary>
    /// <para>Returns a string that describes the range. </para>
    /// </summary>
    public override String ToString()
    {
        // Gives the raw indexes in the order start row, end row, start column, end column, unlike
        // the sheet-qualified form of ToReferenceText.
        return StringTable.buhs(-1669545813) + this.startRow.ToString() + StringTable.buhs(-1669545797) + this.endRow.ToString() + StringTable.buhs(-1669545781) + this.startColumn.ToString() + StringTable.buhs(-1669545763) + this.endColumn.ToString();
    }

    public void AutoFill(CellRange target, Aspose.Cells.GridDesktop.Data.GridAutoFillType autoFillType)
    {
        // Both ranges are converted through ToCellBlock. The fill type is cast to AutoFillMode by
        // its underlying numeric value.
        var source = this.ToCellBlock();
        var target_r = target.ToCellBlock();
        var auto_fil_type = autoFillType;
        source.bqnu(target_r, (AutoFillMode)auto_fil_type);
    }

    internal CellBlock ToCellBlock()
    {
        CellGrid range = worksheet.GetSheetData().aqml();
        // Passes the start corner with row and column counts: rows 2-4 and column 1 alone give
        // counts 3 and 1.
        return range.acjx(this.startRow, this.startColumn, endRow - startRow + 1, endColumn - startColumn + 1);
    }

    public string Address
    {
        get
        {
            // The grid's R1C1 flag picks the notation. Both branches always write start and end,
            // even for a one-cell range.
            if (this.Worksheet.GridDesktop.R1C1)
            {
                return Worksheet.CellIndexToR1C1(this.startRow, this.startColumn) + StringTable.buhs(-1669521532) + Worksheet.CellIndexToR1C1(this.endRow, this.endColumn);
            }
            else
            {
                return Aspose.Cells.GridDesktop.Data.GridCells.CellIndexToName(this.startRow, this.startColumn) + StringTable.buhs(-1669521532) + Aspose.Cells.GridDesktop.Data.GridCells.CellIndexToName(this.endRow, this.endColumn);
            }
        }
    }

    internal CellAreaBounds ToRangeDataSnapshot()
    {
        CellAreaBounds bthRange = new CellAreaBounds();
        bthRange.avcf = StartRow;
        bthRange.avch = StartColumn;
        bthRange.avcg = EndRow;
        bthRange.avci = EndColumn;
        return bthRange;
    }

    internal void PasteFrom(Worksheet ws, CellRange pasteRange)
    {
        // Takes the grid's current PasteType, cast by numeric value to PasteOptions.
        // PasteFromWithOptions instead takes the option from the caller.
        var pasteType = (PasteOptions)ws.GridDesktop.PasteType;
        worksheet.Cells.CopyPatternRange(this, ws, pasteRange, pasteType);
    }

    internal void PasteFromWithOptions(Worksheet ws, CellRange pasteRange, PasteOptions pasteType)
    {
        worksheet.Cells.CopyPatternRange(this, ws, pasteRange, pasteType);
    }

    public int Rows
    {
        get
        {
            // With inclusive bounds, rows 3-7 give 5.
            return this.EndRow - this.StartRow + 1;
        }
    }

    public int Columns
    {
        get
        {
            return this.EndColumn - this.StartColumn + 1;
        }
    }

    internal CellRange Clone()
    {
        // Gives the same result as the copy constructor for a non-null source: bounds are copied
        // and the worksheet reference is shared.
        CellRange result = new CellRange(startRow, startColumn, endRow, endColumn);
        result.worksheet = this.worksheet;
        return result;
    }

    internal void ConvertNumericText()
    {
        for (var r = this.StartRow; r <= this.EndRow; r++)
        {
            // Walks every cell row by row, fetching each row's RowData once through bwfx before
            // visiting that row's columns.
            RowData header_row = this.worksheet.GetSheetData().aqml().acke().bwfx(r, true, true, true);
            for (var c = this.StartColumn; c <= this.EndColumn; c++)
            {
                CellItem cell_buf = this.worksheet.ceef(header_row, r, c);
                // A cell changes only when its format's blls() is 49, bwqi() is a string, and
                // GridDesktop.cdwe accepts bwqg().
                if (49 == cell_buf.bwqh().blls() && cell_buf.bwqi() is string && GridDesktop.cdwe(cell_buf.bwqg()))
                {
                    CellFormat cell_buf_style = cell_buf.bwqh();
                    // The format is changed with blkw(0) and written back first; then bwqg() is
                    // stored again with the flag true.
                    cell_buf_style.blkw(0);
                    this.worksheet.GetSheetData().aqml()[r, c].akxd(cell_buf_style);
                    this.worksheet.GetSheetData().aqml()[r, c].akxd(cell_buf.bwqg(), true);
                }
            }
        }
    }

    internal void ApplyStyles(System.Collections.ArrayList styleList, System.Collections.ArrayList typeList)
    {
        // A single running index walks both lists in row-major order, so each list needs at least
        // Rows * Columns entries. In a 2x3 range the indexes run 0-5, and index 3 is the first
        // cell of the second row.
        int x = 0;
        for (var r = this.StartRow; r <= this.EndRow; r++)
        {
            for (var c = this.StartColumn; c <= this.EndColumn; c++)
            {
                this.worksheet.Cells[r, c].SetStyle((Style)styleList[x]);
                this.worksheet.ceej(r, c, typeList[x]);
                x++;
            }
        }
    }
}
