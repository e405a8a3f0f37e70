using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data
{
    public class GridCells : System.Collections.IEnumerable
    {
        #region inscapsulation
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Worksheet2 cells;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Worksheet worksheet;
        #endregion

        #region constructor

        /// <summary>
        /// Wraps the worksheet and its cell store. Every GridCell, row and column handed out refers
        /// back to this worksheet.
        /// </summary>
        internal GridCells(Worksheet worksheet, Worksheet2 cells)
        {
            this.cells = cells;
            this.worksheet = worksheet;
        }
        #endregion
        /// <summary>
        /// Merges a range of cells into single cell.
        /// </summary>
        /// <param name="firstRow">The first row of the range.</param>
        /// <param name="firstColumn">The first column of the range.</param>
        /// <param name="totalRows">The total rows in the range.</param>
        /// <param name="totalColumns">The total columns in the range.</param>
        /// <example>
        /// This example shows how to merge a range of cells into single cell.
        /// <code>
        /// //Merges A1 through E10 cells range to make it one big cell
        /// myGridDesktop.WorkSheets[0].Cells.Merge(0, 0, 10, 5);
        /// </code>
        /// </example>
        public void Merge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            cells.Merge(firstRow, firstColumn, totalRows, totalColumns);
        }

        /// <summary>
        /// Gets RowEnumerator.
        /// </summary>
        public System.Collections.IEnumerator RowEnumerator
        {
            get
            {
                // A new enumerator is built over the current row list on every read, so rows added
                // later are seen by later reads.
                return new GridRowEnumerator(worksheet, cells.GetRowList());
            }
        }

        /// <summary>
        /// Gets GridRow collection.
        /// </summary>
        public GridRowCollection Rows
        {
            get
            {
                // A new collection is built on every read from the rows that are non-blank at that
                // moment.
                return new GridRowCollection(worksheet, cells.GetNonBlankRowArray());
            }
        }

        /// <summary>
        ///  Gets the cell at the specified row and column, or null if it does not exist.
        /// </summary>
        /// <param name="row">row </param>
        /// <param name="column">column </param>
        /// <returns> returns object hasing type GridCell.</returns>
        public GridCell GetCell(int row, int column)
        {
            // Unlike the indexers, this returns null when no cell exists at the position instead
            // of wrapping a missing cell.
            CellEditor cell = cells.GetCell(row, column);
            if (cell != null)
            {
                return new GridCell(worksheet, cell);
            }
            return null;
        }

        /// <summary>
        ///  Gets row.
        /// </summary>
        /// <param name="row">row </param>
        /// <returns> a GridRow representing row.</returns>
        public GridRow GetRow(int row)
        {
            // The argument is used as an index into the array of non-blank rows, not passed
            // through as a sheet row number.
            return new GridRow(worksheet, cells.GetNonBlankRowArray()[row]);
        }

        /// <summary>
        ///  Gets column.
        /// </summary>
        /// <param name="column">column </param>
        /// <returns> returns GridColumn object </returns>
        public GridColumn GetColumn(int column)
        {
            // The argument is used as an index into the array of non-blank columns.
            return new GridColumn(worksheet, cells.GetNonBlankColumnArray()[column]);
        }

        /// <summary>
        ///  Gets GridCell object for specific row and column.
        /// </summary>
        /// <param name="row">row </param>
        /// <param name="column">column </param>
        /// <returns> returns GridCell object </returns>
        public GridCell this[int row, int column]
        {
            get
            {
                // Wraps whatever the indexer returns. No null check is made, unlike GetCell and
                // CellAt.
                return new GridCell(worksheet, cells[row, column]);
            }
        }

        /// <summary>
        /// Looks up a column within an already fetched row, and returns null when that row has no
        /// cell there.
        /// </summary>
        internal GridCell CellAt(RowData rows, int column)
        {
            CellEditor cell = rows.GetCell(column);
            if (cell == null)
                return null;
            return new GridCell(worksheet, cell);
        }

        /// <summary>
        ///  Gets GridCell for specific name.
        /// </summary>
        /// <param name="cellName">The cell name.</param>
        /// <returns> GridCell object </returns>
        public GridCell this[string cellName]
        {
            get
            {
                // The name is resolved by GetCell, and the result is wrapped without a null check.
                return new GridCell(worksheet, cells.GetCell(cellName));
            }
        }


        /// <summary>
        ///  Gets an enumerator over the cells.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new GridCellEnumerator(worksheet, cells.GetEnumerator());
        }

        /// <summary>
        ///  Gets the count of Gridcells collection.
        /// </summary>
        public int Count
        {
            get
            {
                return cells.GetCount();
            }
        }

        /// <summary>
        ///  Gets the GridColumn collection.
        /// </summary>
        public GridColumnCollection Columns
        {
            get
            {
                // Built on first access and then reused. Nothing in this class resets it, so later
                // reads return the same instance even after columns are inserted or deleted.
                if (columns == null)
                {
                    columns = new GridColumnCollection(worksheet, cells.GetNonBlankColumnArray());
                }
                return columns;
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        GridColumnCollection columns = null;

        /// <summary>
        /// Moves the focus from the focused cell along one row or column, using cell blankness to
        /// decide where to stop, and returns the one-cell range to select. Only the four arrow
        /// directions are handled; any other value leaves the range null, and null is returned.
        /// </summary>
        internal CellRange NavigateToAdjacentRange(MoveDirection dir)
        {
            // The direction is recorded on the worksheet before any early return, so it is stored
            // even when the move is blocked by a locked cell.
            worksheet.SetMoveDirection(dir);
            int row, col;
            CellRange range = null;

            // The last selection, when present, replaces the focused position along the axis of
            // movement, so the move starts from one edge of that selection rather than from the
            // focused cell.
            CellRange LastCell = worksheet.GetLastSelection();

            // Row and column are read separately; only the coordinate along the axis of movement
            // is later changed by the last selection.
            row = worksheet.GetFocusedCellLocation().Row;
            col = worksheet.GetFocusedCellLocation().Column;

            // Stays null unless one of the scans below finds a target, in which case the fallback
            // to the sheet edge is used.
            GridCell dstCell = null;
            switch (dir)
            {
                case MoveDirection.VK_LEFT:
                    if (LastCell != null)
                    {
                        // For a left move, the start column is the selection edge that lies to the
                        // right of the focus if there is one, else its start column.
                        if (LastCell.EndColumn > col)
                        {
                            col = LastCell.EndColumn;
                        }
                        else
                        {
                            col = LastCell.StartColumn;
                        }
                    }

                    // A locked neighbour blocks the move entirely, and the start cell is returned
                    // as a one-cell range.
                    if (worksheet.IsCellLockedAt(row, col - 1))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    // Neighbour is blank: skip the run of blank cells and stop on the first
                    // non-blank one. Example, with columns 1 to 3 blank and column 0 filled,
                    // starting at 4: the scan from 2 down finds column 0.
                    if (BeSelected(row, col - 1))
                    {
                        for (int r = col - 2; r >= 0; r--)
                        {
                            if (!BeSelected(row, r))
                            {
                                dstCell = new GridCell(worksheet, cells[row, r]);
                                break;
                            }
                        }
                    }
                    else if (BeSelected(row, col))
                    {
                        dstCell = new GridCell(worksheet, cells[row, col - 1]);
                    }
                    else
                    {
                        for (int r = col - 2; r >= 0; r--)
                        {
                            if (BeSelected(row, r))
                            {
                                dstCell = new GridCell(worksheet, cells[row, r + 1]);
                                break;
                            }
                        }
                    }
                    // No stopping point was found, so the move goes to the first column of the
                    // row.
                    if (dstCell == null)
                    {
                        dstCell = new GridCell(worksheet, cells[row, 0]);
                    }

                    range = new CellRange(row, dstCell.Column, row, dstCell.Column);
                    // The target itself may be locked; then the move is abandoned and the start
                    // cell is returned instead.
                    if (worksheet.IsCellLockedAt(row, dstCell.Column))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }

                    break;
                case MoveDirection.VK_RIGHT:
                    // Mirrors the left case. The start column is the selection edge lying to the
                    // left of the focus if there is one, else its end column.
                    if (LastCell != null)
                    {
                        if (LastCell.StartColumn < col)
                        {
                            col = LastCell.StartColumn;
                        }
                        else
                        {
                            col = LastCell.EndColumn;
                        }
                    }

                    if (worksheet.IsCellLockedAt(row, col + 1))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    // Same three rules as the left case, scanning up to the last column index,
                    // ColumnsCount - 1.
                    if (BeSelected(row, col + 1))
                    {
                        for (int r = col + 2; r <= worksheet.ColumnsCount - 1; r++)
                        {
                            if (!BeSelected(row, r))
                            {
                                dstCell = new GridCell(worksheet, cells[row, r]);
                                break;
                            }
                        }
                    }
                    else if (BeSelected(row, col))
                    {
                        dstCell = new GridCell(worksheet, cells[row, col + 1]);
                    }
                    else
                    {
                        for (int r = col + 2; r <= worksheet.ColumnsCount - 1; r++)
                        {
                            if (BeSelected(row, r))
                            {
                                dstCell = new GridCell(worksheet, cells[row, r - 1]);
                                break;
                            }
                        }
                    }

                    // With no stopping point, the move goes to the last column the worksheet
                    // reports.
                    if (dstCell == null)
                    {
                        dstCell = new GridCell(worksheet, cells[row, worksheet.ColumnsCount - 1]);
                    }
                    range = new CellRange(row, dstCell.Column, row, dstCell.Column);
                    if (worksheet.IsCellLockedAt(row, dstCell.Column))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    break;
                case MoveDirection.VK_DOWN:
                    // The start row is taken from the last selection with the same edge rule as
                    // the left case. The scans below use decreasing row indexes.
                    if (LastCell != null)
                    {
                        if (LastCell.EndRow > row)
                        {
                            row = LastCell.EndRow;
                        }
                        else
                        {
                            row = LastCell.StartRow;
                        }
                    }

                    if (worksheet.IsCellLockedAt(row - 1, col))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    if (BeSelected(row - 1, col))
                    {
                        for (int r = row - 2; r >= 0; r--)
                        {
                            if (!BeSelected(r, col))
                            {
                                dstCell = new GridCell(worksheet, cells[r, col]);
                                break;
                            }
                        }
                    }
                    else if (BeSelected(row, col))
                    {
                        dstCell = new GridCell(worksheet, cells[row - 1, col]);
                    }
                    else
                    {
                        for (int r = (row - 2); r >= 0; r--)
                        {
                            if (BeSelected(r, col))
                            {
                                dstCell = new GridCell(worksheet, cells[r + 1, col]);
                                break;
                            }
                        }
                    }

                    // With no stopping point, the scan result falls back to row 0.
                    if (dstCell == null)
                    {
                        dstCell = new GridCell(worksheet, cells[0, col]);
                    }
                    range = new CellRange(dstCell.Row, col, dstCell.Row, col);
                    if (worksheet.IsCellLockedAt(dstCell.Row, col))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    break;
                case MoveDirection.VK_UP:
                    // The start row is taken from the last selection with the same edge rule as
                    // the right case. The scans below use increasing row indexes up to RowsCount -
                    // 1.
                    if (LastCell != null)
                    {
                        if (LastCell.StartRow < row)
                        {
                            row = LastCell.StartRow;
                        }
                        else
                        {
                            row = LastCell.EndRow;
                        }
                    }
                    if (worksheet.IsCellLockedAt(row + 1, col))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    if (BeSelected(row + 1, col))
                    {
                        for (int r = row + 2; r <= worksheet.RowsCount - 1; r++)
                        {
                            if (!BeSelected(r, col))
                            {
                                dstCell = new GridCell(worksheet, cells[r, col]);
                                break;
                            }
                        }
                    }
                    else if (BeSelected(row, col))
                    {
                        dstCell = new GridCell(worksheet, cells[row + 1, col]);
                    }
                    else
                    {
                        for (int r = row + 2; r <= worksheet.RowsCount - 1; r++)
                        {
                            if (BeSelected(r, col))
                            {
                                dstCell = new GridCell(worksheet, cells[r - 1, col]);
                                break;
                            }
                        }
                    }
                    // With no stopping point, the scan result falls back to the last row the
                    // worksheet reports.
                    if (dstCell == null)
                    {
                        dstCell = new GridCell(worksheet, cells[worksheet.RowsCount - 1, col]);
                    }
                    range = new CellRange(dstCell.Row, col, dstCell.Row, col);
                    if (worksheet.IsCellLockedAt(dstCell.Row, col))
                    {
                        range = new CellRange(row, col, row, col);
                        return range;
                    }
                    break;
            }
            return range;
        }

        /// <summary>
        /// Returns true when the position holds no cell, or holds a cell whose value is null. The
        /// navigation above treats true as a blank position.
        /// </summary>
        bool BeSelected(int row, int col)
        {
            bool flag = false;
            // PeekCell is used so that checking a position does not go through GetCell.
            CellEditor cell = cells.PeekCell(row, col);
            if (cell != null)
            {
                if (cell.GetValueObject() == null)
                {
                    flag = true;
                }
            }
            else
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Check if cell has value,if there have a GridCell instance,otherwise return null.
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="column">Column</param>
        /// <returns></returns>
        public GridCell CheckCell(int row, int column)
        {
            // Same behaviour as GetCell: null when no cell exists at the position.
            CellEditor cell = cells.GetCell(row, column);
            if (cell != null)
            {
                return new GridCell(worksheet, cell);
            }
            return null;
        }

        /// <summary>
        /// Indicates whether the given row is hidden. The hidden rows will not be rendered if any users interact with the worksheet.
        /// </summary>
        /// <param name="rowIndex">The index of row.</param>
        public bool IsRowHidden(int rowIndex)
        {
            return cells.IsRowHidden(rowIndex);
        }

        /// <summary>
        /// Indicates whether the given column is hidden. The hidden columns will not be rendered if any users interact with the worksheet.
        /// </summary>
        /// <param name="columnIndex">The index of column.</param>
        public bool IsColumnHidden(int columnIndex)
        {
            return cells.IsColumnHidden(columnIndex);
        }

        /// <summary>
        /// Gets or sets the standard width of all cells in inches.
        /// </summary>
        /// <example>
        /// This example shows how to set the standard width in inches in a grid control.
        /// <code>
        /// this.worksheet.Cells.StandardWidthInch = this.worksheet.Cells.StandardWidthInch + 0.5;
        /// </code>
        /// </example> 
        public double StandardWidthInch
        {
            get
            {
                return cells.GetStandardWidthInches();
            }
            set
            {
                cells.SetStandardWidthInches(value);
            }
        }

        /// <summary>
        /// Gets and sets the standard width of all cells in pixels. 
        /// </summary>
        /// <example>
        /// This example shows how to set and get the standard width of all cells in pixels in a grid control.
        /// <code>
        /// this.worksheet.Cells.StandardWidthPixels = this.worksheet.Cells.StandardWidthPixels + 20;
        /// </code>
        /// </example> 
        public int StandardWidthPixels
        {
            get
            {
                return cells.GetStandardWidthPixels();
            }
            set
            {
                cells.SetStandardWidthPixels(value);
            }
        }

        /// <summary>
        /// Gets or sets the standard width of all cells.
        /// </summary>
        public double StandardWidth
        {
            get
            {
                return cells.GetStandardWidth();
            }
            set
            {
                cells.SetStandardWidth(value);
            }
        }

        /// <summary>
        /// Gets or sets the standard height of all cells.
        /// </summary>
        public double StandardHeight
        {
            get
            {
                return cells.GetStandardHeight();
            }
            set
            {
                cells.SetStandardHeight(value);
            }
        }

        /// <summary>
        /// The standard height of all cells in pixels. 
        /// </summary>
        /// <example>
        /// This example shows how to set and get the standard height of all cells in pixels in a grid control.
        /// <code>
        /// this.worksheet.Cells.StandardHeightPixels = this.worksheet.Cells.StandardHeightPixels + 20;
        /// </code>
        /// </example> 
        public int StandardHeightPixels
        {
            get
            {
                return cells.GetStandardHeightPixels();
            }
            set
            {
                cells.SetStandardHeightPixels(value);
            }
        }

        /// <summary>
        /// Unmerges a range of cells which was merged previously.
        /// </summary>
        /// <param name="firstRow">The start cell which contains the first row of the range to unmerge.</param>
        /// <param name="firstColumn">The start cell which contains the first column of the range to unmerge.</param>
        /// <param name="totalRows">The number of rows in the range previously merged which is to be unmerged.</param>
        /// <param name="totalColumns">The number of columns in the range previously merged which is to be unmerged.</param>
        public void UnMerge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            cells.UnMerge(firstRow, firstColumn, totalRows, totalColumns);
        }

        /// <summary>
        /// Gets the list of merged ranges.
        /// </summary>
        public System.Collections.ArrayList MergedCells
        {
            get
            {
                // Each merged area is wrapped into a new list on every read, so adding or removing
                // items in the returned list does not change the merges.
                System.Collections.ArrayList mergedCells = cells.MergedAreaList;
                ArrayList list = new ArrayList();
                int num2 = mergedCells.Count;
                for (int num = 0; num < num2; num++)
                {
                    CellRange6 cellArea = (CellRange6)mergedCells[num];
                    list.Add(new GridCellArea(cellArea));
                }
                return list;
            }
        }

        /// <summary>
        /// Hides the row specified.
        /// </summary>
        /// <param name="row">The zero based index of the row to hide.</param>
        /// <example>
        /// This example shows how to hide a row of a worksheet
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.HideRow(0);
        /// </code>
        /// </example>
        public void HideRow(int row)
        {
            cells.HideRow(row);
        }

        /// <summary>
        /// Sets the height of specific row.
        /// </summary>
        /// <param name="row">The index of the row whose height is to be set.It is a zero based index.</param>
        /// <param name="height">The height of the row.</param>
        /// <example>
        /// This example shows how to set height to a row of a worksheet.
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.SetRowHeight(0, 40);
        /// </code>
        /// </example>
        public void SetRowHeight(int row, double height)
        {
            cells.SetRowHeight(row, height);
        }

        /// <summary>
        /// Sets the height of specific row based-on pixel.
        /// </summary>
        /// <param name="row">The index of the row whose height is to be set. It is a zero based index.</param>
        /// <param name="pixels">The height of the row measured in pixel.</param>
        public void SetRowHeightPixel(int row, int pixels)
        {
            cells.SetRowHeightPixel(row, pixels);
        }

        /// <summary>
        /// Sets the height of specific row based-on inch.
        /// </summary>
        /// <param name="row">The index of the row whose height is to be set.It is a zero based index.</param>
        /// <param name="inches">The height of the row measured in inch.</param>
        public void SetRowHeightInch(int row, double inches)
        {
            cells.SetRowHeightInch(row, inches);
        }

        /// <summary>
        /// Gets the height of the row based-on specified row index.
        /// </summary>
        /// <param name="row">The index of the row.It is a zero based index.</param>
        /// <returns>The height of the row is returned.</returns>
        public double GetRowHeight(int row)
        {
            return cells.GetRowHeight(row);
        }

        /// <summary>
        /// Gets the height of the row measured in pixel based-on specified row index.
        /// </summary>
        /// <param name="row">The index of the row.It is a zero based index.</param>
        /// <returns>The height of the row measured in pixel is returned.</returns>
        public int GetRowHeightPixel(int row)
        {
            return cells.GetRowHeightPixel(row);
        }

        /// <summary>
        /// Gets the height of the row measured in inch based-on specified row index.
        /// </summary>
        /// <param name="row">The index of the row.It is a zero based index.</param>
        /// <returns>The height of the row measured in inch is returned.</returns>
        public double GetRowHeightInch(int row)
        {
            return cells.GetRowHeightInch(row);
        }

        /// <summary>
        /// Sets the width of the column.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <param name="width">The width of the column.</param>
        /// <example>
        /// This example shows how to set the width of the first column of the first worksheet in a grid control
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.SetColumnWidth(0, 40);
        /// </code>
        /// </example> 
        public void SetColumnWidth(int column, double width)
        {
            cells.SetColumnWidth(column, width);
        }

        /// <summary>
        /// Sets the width of the column based-on pixel.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <param name="pixel">The width of the column measured in pixel.</param>
        /// <example>
        /// This example shows how to set the pixel width of the first column of the first worksheet in a grid control
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.SetColumnWidthPixel(0, 40);
        /// </code>
        /// </example> 
        public void SetColumnWidthPixel(int column, int pixel)
        {
            cells.SetColumnWidthPixel(column, pixel);
        }

        /// <summary>
        /// Sets the width of the column based-on inch.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <param name="inches">The width of the column measured in inch.</param>
        /// <example>
        /// This example shows how to set the inches width of the first column of the first worksheet in a grid control
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.SetColumnWidthInch(0, 40);
        /// </code>
        /// </example> 
        public void SetColumnWidthInch(int column, double inches)
        {
            cells.SetColumnWidthInch(column, inches);
        }

        /// <summary>
        /// Gets the width of the column in pixel.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <returns>return the width of speccified column in pixel</returns>
        public int GetViewColumnWidthPixel(int column)
        {
            return cells.GetViewWidthPixel64(column);
        }

        /// <summary>
        /// Gets the width of the column.
        /// </summary>
        /// <param name="column">The index of the column.It is a zero based index.For example, A is 0 and B is 1.</param>
        /// <returns>The width of the column is returned.</returns>
        public double GetColumnWidth(int column)
        {
            return cells.GetColumnWidth(column);
        }

        /// <summary>
        /// Gets the width of the column based-on pixel.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <returns>The width of the column measured in pixel is returned.</returns>
        public int GetColumnWidthPixel(int column)
        {
            return cells.GetColumnWidthPixel(column);
        }

        /// <summary>
        /// Gets the width of the column based-on inch
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <returns></returns>
        public double GetColumnWidthInch(int column)
        {
            return cells.GetColumnWidthInch(column);
        }

        /// <summary>
        /// Unhides the row and sets its height.
        /// </summary>
        /// <param name="row">The zero based index of the row to unhide.</param>
        /// <param name="height">The height of the row.</param>
        /// <example>
        /// This example shows how to unhide a row of a worksheet.
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.UnhideRow(0, 40);
        /// </code>
        /// </example>
        public void UnhideRow(int row, int height)
        {
            cells.UnhideRow(row, (double)height);
        }

        /// <summary>
        /// Hides range of rows
        /// </summary>
        /// <param name="row">The first row index of rows collection to be hidden.</param>
        /// <param name="totalRows">The total number of rows to be hidden.</param>
        /// <example>
        /// This example shows the way to hides range of rows.
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.HideRows(3, 5);
        /// </code>
        /// </example>
        public void HideRows(int row, int totalRows)
        {
            cells.HideRows(row, totalRows);
        }

        /// <summary>
        /// Unhide the hidden rows.
        /// </summary>
        /// <param name="row">Index of row from which its unhide.</param>
        /// <param name="totalRows">Number of rows to unhide.</param>
        /// <param name="height">Height for the unhidden rows.</param>
        public void UnhideRows(int row, int totalRows, double height)
        {
            cells.UnhideRows(row, totalRows, height);
        }

        /// <summary>
        /// Hides the column specified.
        /// </summary>
        /// <param name="column">The zero based index of the column to hide.</param>
        /// <example>
        /// This example shows how to hide a column.
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.HideColumn(0);
        /// </code>
        /// </example>
        public void HideColumn(int column)
        {
            cells.HideColumn(column);
        }

        /// <summary>
        /// Unhides the column and sets its width.
        /// </summary>
        /// <param name="column">The zero based index of the column to unhide.</param>
        /// <param name="width">The width to to set.</param>
        /// <example>
        /// This example shows how to unhide a column in gridcontrol.
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.UnhideColumn(0, 40);
        /// </code>
        /// </example>
        public void UnhideColumn(int column, double width)
        {
            cells.UnhideColumn(column, width);
        }

        /// <summary>
        /// Hides a range of columns.
        /// </summary>
        /// <param name="column">The column index of first column to be hidden.</param>
        /// <param name="totalColumns">The number of columns starting from first index to be hidden</param>
        public void HideColumns(int column, int totalColumns)
        {
            cells.HideColumns(column, totalColumns);
        }

        /// <summary>
        /// Unhide hidden columns.
        /// </summary>
        /// <param name="column">Column index from which to unhide.</param>
        /// <param name="totalColumns">Number of columns to unhide.</param>
        /// <param name="width">Width for unhidden columns.</param>
        public void UnhideColumns(int column, int totalColumns, double width)
        {
            cells.UnhideColumns(column, totalColumns, width);
        }

        /// <summary>
        /// Gets the min row index containing value.
        /// </summary>
        public int MinRow
        {
            get
            {
                return cells.GetMinRow();
            }
        }

        /// <summary>
        /// Gets the first row of rows collection carrying a data.
        /// </summary>
        public int MinDataRow
        {
            get
            {
                return cells.GetMinDataRow();
            }
        }

        /// <summary>
        /// Gets the first column of columns collection carrying a data.
        /// </summary>
        public int MinDataColumn
        {
            get
            {
                return cells.GetMinDataColumn();
            }
        }

        /// <summary>
        /// Gets the first column of the rows collection carrying a data.
        /// </summary>
        public int MinColumn
        {
            get
            {
                return cells.GetMinColumn();
            }
        }

        /// <summary>
        /// Gets the last row of rows collection carrying a data.
        /// </summary>
        public int MaxDataRow
        {
            get
            {
                return cells.GetMaxDataRow();
            }
        }

        /// <summary>
        /// Gets the max row index containing value.
        /// </summary>
        public int MaxRow
        {
            get
            {
                return cells.GetMaxRow();
            }
        }

        /// <summary>
        /// Gets the last column of columns collection carrying a data.
        /// </summary>
        public int MaxDataColumn
        {
            get
            {
                return cells.GetMaxDataColumn();
            }
        }

        /// <summary>
        /// Gets the max column index containing value.
        /// </summary>
        public int MaxColumn
        {
            get
            {
                return cells.GetMaxColumn();
            }
        }

        /// <summary>
        /// Copy column to the specified index of column collection.
        /// </summary>
        /// <param name="sourceCells">The source data can be copied from another worksheet.</param>
        /// <param name="sourceColumnIndex">The index of copied column in source data.</param>
        /// <param name="destinationColumnIndex">The index of the copy position.</param>
        public void CopyColumn(GridCells sourceCells, int sourceColumnIndex, int destinationColumnIndex)
        {
            // Only the inner cell store of the source is used, so the source may belong to another
            // worksheet.
            cells.CopyColumn(sourceCells.cells, sourceColumnIndex, destinationColumnIndex);
        }


        /// <summary>
        /// copy a number of columns at a time from the specified index of column collection of the source
        /// and continues copying them to the specified index of columns collection of the destination.
        /// </summary>
        /// <param name="sourceCells">The source columns collection which is to be copied</param>
        /// <param name="sourceColumnIndex">The start index of copy position.</param>
        /// <param name="destinationColumnIndex">	The start index of column for destination.</param>
        /// <param name="columnNumber">The number of columns to be copyied.</param>
        public void CopyColumns(GridCells sourceCells, int sourceColumnIndex, int destinationColumnIndex, int columnNumber)
        {
            cells.CopyColumns(sourceCells.cells, sourceColumnIndex, destinationColumnIndex, columnNumber);
        }

        /// <summary>
        /// Copy row to the specified index of rows collection.
        /// </summary>
        /// <param name="sourceCells">The source data , it can be copy from other worksheet.</param>
        /// <param name="sourceRowIndex"> The index of copied row in source data.</param>
        /// <param name="destinationRowIndex">The index of destination position.</param>
        public void CopyRow(GridCells sourceCells, int sourceRowIndex, int destinationRowIndex)
        {
            cells.CopyRow(sourceCells.cells, sourceRowIndex, destinationRowIndex);
        }


        /// <summary>
        /// Copy a number of rows at a time from the specified index of rows collection of the source
        /// and continues copying them to the specified index of rows collection of the destination.
        /// </summary>
        /// <param name="sourceCells">The source rows collection which is to be copyied.</param>
        /// <param name="sourceRowIndex">The start index of rows collection of the source.</param>
        /// <param name="destinationRowIndex">The start index of the destination.</param>
        /// <param name="rowNumber">The number of rows to be copied.</param>
        public void CopyRows(GridCells sourceCells, int sourceRowIndex, int destinationRowIndex, int rowNumber)
        {
            cells.CopyRows(sourceCells.cells, sourceRowIndex, destinationRowIndex, rowNumber);
        }

        /// <summary>
        /// Ungroups columns.
        /// </summary>
        public void UngroupColumns(int firstIndex, int lastIndex)
        {
            cells.UngroupColumns(firstIndex, lastIndex);
        }
        /// <summary>
        /// Groups columns into a group.
        /// </summary>
        public void GroupColumns(int firstIndex, int lastIndex)
        {
            cells.GroupColumns(firstIndex, lastIndex);
        }

        /// <summary>
        /// Groups columns into a group.
        /// </summary>
        /// <param name="firstIndex">First column index</param>
        /// <param name="lastIndex">Last column index</param>
        /// <param name="isHidden"></param>
        public void GroupColumns(int firstIndex, int lastIndex, bool isHidden)
        {
            cells.GroupColumns(firstIndex, lastIndex, isHidden);
        }

        /// <summary>
        /// Ungroups rows.
        /// </summary>
        public void UngroupRows(int firstIndex, int lastIndex)
        {
            cells.UngroupRows(firstIndex, lastIndex);
        }
        /// <summary>
        /// Groups rows into a group.
        /// </summary>
        public void GroupRows(int firstIndex, int lastIndex)
        {
            cells.GroupRows(firstIndex, lastIndex);
        }

        /// <summary>
        /// Deletes a column.
        /// </summary>
        public void DeleteColumn(int columnIndex)
        {
            // Cells are shifted first; the row maps are then shifted by the same index and count,
            // and the merges are rebuilt so that the displayed merged areas follow the new layout.
            cells.DeleteColumn(columnIndex);
            worksheet.RemoveRowMaps(columnIndex, 1);
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Delete a column by index, can update X reference.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="updateReference">If true, X reference will updated.</param>
        public void DeleteColumn(int columnIndex, bool updateReference)
        {
            cells.DeleteColumn(columnIndex, updateReference);
            worksheet.RemoveRowMaps(columnIndex, 1);
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Deletes a number of columns from worksheet at a time.
        /// </summary>
        /// <param name="columnIndex">The first column index of columns collection which is to be deleted</param>
        /// <param name="totalColumns">The total number of columns to be deleted.</param>
        /// <param name="updateReference"></param>
        public void DeleteColumns(int columnIndex, int totalColumns, bool updateReference)
        {
            cells.DeleteColumns(columnIndex, totalColumns, updateReference);
            // The same count is removed from the row maps as from the cells, which keeps them
            // aligned; a different count would leave them out of step.
            worksheet.RemoveRowMaps(columnIndex, totalColumns);
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Inserts a number of columns in worksheet at a time.
        /// </summary>
        /// <param name="columnIndex">Index of first column after inserted column.</param>
        /// <param name="totalColumns">The number of columns to insert.</param>
        public void InsertColumns(int columnIndex, int totalColumns)
        {
            cells.InsertColumns(columnIndex, totalColumns);
            // The row maps are shifted by the same index and count as the cells before the merges
            // are rebuilt.
            worksheet.InsertRowMaps(columnIndex, totalColumns);

            worksheet.ResetMerges();
        }

        /// <summary>
        /// Inserts a number of columns in worksheet at a time.
        /// </summary>
        /// <param name="columnIndex">Index of first column after inserted column.</param> 
        /// <param name="totalColumns">The number of columns to insert.</param>
        /// <param name="updateReference">If true,X reference will updated.</param>
        public void InsertColumns(int columnIndex, int totalColumns, bool updateReference)
        {
            cells.InsertColumns(columnIndex, totalColumns, updateReference);
            worksheet.InsertRowMaps(columnIndex, totalColumns);

            worksheet.ResetMerges();
        }

        /// <summary>
        /// Inserts a column in worksheet at a specified index.
        /// </summary>
        /// <param name="columnIndex">Index of column after inserted column.</param>
        /// <param name="updateReference">If true,X reference will updated.</param>
        public void InsertColumn(int columnIndex, bool updateReference)
        {
            cells.InsertColumn(columnIndex, updateReference);
            worksheet.InsertRowMaps(columnIndex, 1);

            worksheet.ResetMerges();
        }

        /// <summary>
        /// Inserts a column in worksheet at a specified index.
        /// </summary>
        /// <param name="columnIndex">The index of column after inserted column.</param>
        public void InsertColumn(int columnIndex)
        {
            cells.InsertColumn(columnIndex);
            worksheet.InsertRowMaps(columnIndex, 1);

            worksheet.ResetMerges();
        }

        /// <summary>
        /// Deletes rows.
        /// </summary>
        public bool DeleteRows(int rowIndex, int totalRows)
        {
            // Row changes only rebuild the merges; the row maps are adjusted only by column
            // inserts and deletes.
            bool result = cells.DeleteRows(rowIndex, totalRows);
            worksheet.ResetMerges();
            return result;
        }

        /// <summary>
        ///Deletes rows.
        /// </summary>
        public bool DeleteRows(int rowIndex, int totalRows, bool updateReference)
        {
            bool result = cells.DeleteRows(rowIndex, totalRows, updateReference);
            worksheet.ResetMerges();
            return result;
        }

        /// <summary>
        ///Deletes row.
        /// </summary>
        public void DeleteRow(int rowIndex)
        {
            cells.DeleteRow(rowIndex);

            worksheet.ResetMerges();
        }

        /// <summary>
        /// Inserts rows.
        /// </summary>
        public void InsertRows(int rowIndex, int totalRows, bool updateReference)
        {
            cells.InsertRows(rowIndex, totalRows, updateReference);
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Insert row of worksheet.
        /// </summary>
        /// <param name="rowIndex">Index of row after inserted row.</param>
        public void InsertRows(int rowIndex, int totalRows)
        {
            cells.InsertRows(rowIndex, totalRows);
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Inserts a row to the worksheet.
        /// </summary>
        /// <param name="rowIndex">Index of row after inserted row.</param>
        public void InsertRow(int rowIndex)
        {
            cells.InsertRow(rowIndex);
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Deletes all the blank columns.
        /// </summary>
        public void DeleteBlankColumns()
        {
            // Column positions may shift here without a matching row-map update, unlike
            // DeleteColumn.
            cells.DeleteBlankColumns();
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Check whether column is blank.
        /// </summary>
        /// <param name="columnIndex">Index of column to be checked.</param> 
        /// <returns>Return boolean values.True if column is blank.</returns>
        public bool IsBlankColumn(int columnIndex)
        {
            return cells.IsBlankColumn(columnIndex);
        }

        /// <summary>
        /// Delete all blank rows in gridcontrol.
        /// </summary>
        public void DeleteBlankRows()
        {
            cells.DeleteBlankRows();
            worksheet.ResetMerges();
        }

        /// <summary>
        /// Clears a range. 
        /// Clears all elements of a range: contents and format.
        /// </summary>
        /// <param name="startRow">The index of the first row.</param>
        /// <param name="startColumn">The index of the first column.</param>
        /// <param name="endRow">The index of the last row.</param>
        /// <param name="endColumn">The index of the last column.</param>
        public void ClearRange(int startRow, int startColumn, int endRow, int endColumn)
        {
            cells.ClearRange(startRow, startColumn, endRow, endColumn);
        }
        /// <summary>
        /// Clears a range of cells.
        /// Clears all elements of a range: contents and format.
        /// </summary>
        /// <param name="range">The range to be cleared.</param>
        public void ClearRange(GridCellArea range)
        {
            cells.ClearRange(range.ToRangeData());
        }

        /// <summary>
        /// Takes an inclusive CellRange and passes on its bounds.
        /// </summary>
        internal void ClearRangeInternal(CellRange range)
        {
            cells.ClearRange(range.GetBounds());
        }
        /// <summary>
        /// Clears contents in a range. 
        /// The values and formulas of the cells contained in the range are cleared. 
        /// However, the formatting of contained cells will be preserved.
        /// </summary>
        /// <param name="startRow">The index of the first row.</param>
        /// <param name="startColumn">The index of the first column.</param>
        /// <param name="endRow">The index of the last row.</param>
        /// <param name="endColumn">	The index of the last column.</param>
        public void ClearContents(int startRow, int startColumn, int endRow, int endColumn)
        {
            cells.ClearContents(startRow, startColumn, endRow, endColumn);
        }

        /// <summary>
        /// Clears contents in a range.
        /// 
        /// The values and formulas of the cells in this range are cleared only.
        /// However the formattings of contained cells will be preserved.
        /// </summary>
        /// <param name="range">The range.</param>
        public void ClearContents(GridCellArea range)
        {
            cells.ClearContents(range.ToRangeData());
        }

        internal void ClearRangeFormats(CellRange range)
        {
            cells.ClearContents(range.GetBounds());
        }

        /// <summary>
        /// Clears formats in a range. The formatting display of the cell is cleared
        /// in this range but its formulas or values are preserved.
        /// </summary>
        /// <param name="startRow">The index of the first row.</param>
        /// <param name="startColumn">The index of the first column.</param>
        /// <param name="endRow">The index of the last row.</param>
        /// <param name="endColumn">The index of the last column.</param>
        public void ClearFormats(int startRow, int startColumn, int endRow, int endColumn)
        {
            cells.ClearFormats(startRow, startColumn, endRow, endColumn);
        }

        /// <summary>
        /// Clears formats in a range.
        /// Clears the formatting display of the cell in the range but its formulae or values are preserved.
        /// </summary>
        /// <param name="range">The range to be cleared.</param>
        public void ClearFormats(GridCellArea range)
        {
            cells.ClearFormats(range.ToRangeData());
        }

        /// <summary>
        /// Sets the current cell style to specified reigon.
        /// </summary>
        /// <param name="firstRow">first index of the row which now style the reigon.</param>
        /// <param name="firstColumn">first index of the column which now style the reigon.</param>
        /// <param name="rowNumber">Total rows which a style is to be set.</param>
        /// <param name="columnNumber">Total columns which a style is to be set.</param>
        /// <param name="style">Style object which is being added.</param>
        public void SetStyle(int firstRow, int firstColumn, int rowNumber, int columnNumber, Style style)
        {
            // The arguments are counts of rows and columns, not end indexes.
            CellRange4 range = cells.GetSubrange(firstRow, firstColumn, rowNumber, columnNumber);
            ApplyStyle(style, range);
        }

        /// <summary>
        /// Sets the current cell style to specified reigon.
        /// </summary>
        /// <param name="cellRange">The name of the cell range, e.g. A1:B2.</param>
        /// <param name="style">Style object which is being added.</param>
        public void SetStyle(string cellRange, Style style)
        {
            CellRange4 range = cells.GetSubrangeWithCell(cellRange);
            ApplyStyle(style, range);
        }

        public void SetStyle(CellRange cellRange, Style style)
        {
            // Converts inclusive end indexes to counts. Example: StartRow 2 and EndRow 4 give 3
            // rows.
            CellRange4 range = cells.GetSubrange(cellRange.StartRow, cellRange.StartColumn, cellRange.EndRow - cellRange.StartRow + 1, cellRange.EndColumn - cellRange.StartColumn + 1);
            ApplyStyle(style, range);
        }

        /// <summary>
        /// Gets the style of the cell.
        /// </summary>
        /// <param name="row">The rowindex of cell.</param>
        /// <param name="column">The columnindex.</param>
        /// <returns></returns>
        public Style GetCellStyle(int row, int column)
        {
            return new Style(cells.GetStyle(row, column));
        }

        /// <summary>
        /// Applies the style through a flag set where only Flag26 is raised. The result of
        /// GetSettings is not used here.
        /// </summary>
        internal void ApplyStyle(Style style, CellRange4 range)
        {
            cells.workbook.GetSettings();
            FlagSet4 sc = new FlagSet4();
            sc.Flag26 = true;
            range.ApplyStyle(style.Native, sc);
        }

        /// <summary>
        ///  Gets the first GridCell instance.
        /// </summary>
        public GridCell FirstCell
        {
            get
            {
                return new GridCell(worksheet, cells.GetFirstCell());
            }
        }

        /// <summary>
        ///  Gets the last GridCell instance.
        /// </summary>
        public GridCell LastCell
        {
            get
            {
                return new GridCell(worksheet, cells.GetLastCell());
            }
        }

        /// <summary>
        /// Removes formulas from all cells in the worksheet.
        /// </summary>
        /// <example>
        /// <code>
        /// myGridDesktop.WorkSheets[0].Cells.RemoveFormulas();
        /// </code>
        /// </example>
        public void RemoveFormulas()
        {
            cells.RemoveFormulas();
        }

        #region sort

        /// <summary>
        /// Sorts a range.
        /// </summary>
        /// <param name="startRow">start row index of the sort region.</param>
        /// <param name="startColumn">start column index of the sort region.</param>
        /// <param name="rows">rows number of the sort region.</param>
        /// <param name="columns">columns number of the sort region.</param>
        /// <param name="index">The sort property index.if the orientation is SortLeftToRight the index indicate column index;
        /// if the orientation is SortTopToBottom, the index indicate row index.</param>
        /// <param name="isAsending">ascending sort or descending sort.</param>
        /// <param name="isCaseSensitive">A value specifying whether the sort should be case-sensitive.</param>
        /// <param name="islefttoright"></param>
        public void Sort(int startRow, int startColumn, int rows, int columns, int index, bool isAsending, bool isCaseSensitive, bool islefttoright)
        {
            // End indexes are inclusive. Example: startRow 3 with rows 4 gives EndRow 6, and a row
            // count of 0 gives an end before the start.
            CellRange6 area = default(CellRange6);
            area.StartColumn = startColumn;
            area.StartRow = startRow;
            area.EndRow = startRow + rows - 1;
            area.EndColumn = startColumn + columns - 1;

            // The sorter comes from the workbook settings; the options for this call are set on it
            // just before the sort is applied.
            SheetRangeFormatter options = cells.workbook.GetSettings().GetSorter();
            if (isAsending)
            {
                options.SetFirstKind(AlignmentKind2.Ascending);
            }
            else
            {
                options.SetFirstKind(AlignmentKind2.Descending);
            }
            // The isCaseSensitive argument is passed to SetSkipBlanks.
            options.SetSkipBlanks(isCaseSensitive);
            // The islefttoright argument is passed to SetVertical, and index becomes the single
            // sort key.
            options.SetVertical(islefttoright);
            options.SetFirstValue(index);
            // The undo entry is created before ApplyRange, so it is built while the range still
            // holds the unsorted data. With undo off, no entry is recorded.
            if (worksheet.GridDesktop.EnableUndo)
            {
                WorksheetChangeTracker undoRedo = WorksheetChangeTracker.Create(worksheet, area, options);
                worksheet.GridDesktop.UndoManager.AddUndoRedo(undoRedo);
            }
            options.ApplyRange(cells, area);
        }


        /// <summary>
        /// Sorts the data in a specific area.
        /// </summary>
        /// <param name="startRow">start row index of the sort region.</param>
        /// <param name="startColumn">start column index of the sort region.</param>
        /// <param name="rows">rows number of the sort region.</param>
        /// <param name="columns">columns number of the sort region.</param>
        /// <param name="indexes">The sort property index.if the orientation is sortLeftToRight the index indicate column index;
        /// if the orientation is SortTopToBottom, the index indicate row index.</param>
        /// <param name="orders">An array of objects which represents each index in the indexes subject to the sort property. Ex: Sort the items in the range by column 5, then sort the remaining unsorted items by column 4.
        /// orders[i] is the sorting type for indexes[i] index number.</param>
        /// <param name="orientation">The sort orientation.</param>
        /// <param name="isCaseSensitive">A value specifying whether the sort should be case-sensitive.</param>
        public void Sort(int startRow, int startColumn, int rows, int columns, int[] indexes, SortOrder[] orders, SortOrientation orientation, bool isCaseSensitive)
        {
            CellRange6 area = default(CellRange6);
            area.StartColumn = startColumn;
            area.StartRow = startRow;
            area.EndRow = startRow + rows - 1;
            area.EndColumn = startColumn + columns - 1;

            SheetRangeFormatter options = cells.workbook.GetSettings().GetSorter();
            // Keys and orders are paired by position. The orders array must be at least as long as
            // indexes or an IndexOutOfRangeException is thrown, and an empty indexes array adds no
            // keys.
            for (int i = 0; i < indexes.Length; i++)
            {
                options.AddEntry(indexes[i], (orders[i] == SortOrder.Ascending) ? (AlignmentKind2.Ascending) : (AlignmentKind2.Descending));
            }
            options.SetSkipBlanks(isCaseSensitive);
            // SortLeftToRight maps to SetVertical(true); every other orientation maps to false.
            options.SetVertical(orientation == SortOrientation.SortLeftToRight);
            if (worksheet.GridDesktop.EnableUndo)
            {
                WorksheetChangeTracker undoRedo = WorksheetChangeTracker.Create(worksheet, area, options);
                worksheet.GridDesktop.UndoManager.AddUndoRedo(undoRedo);
            }
            options.ApplyRange(cells, area);
        }

        /// <summary>
        /// Sort data as numbers in a specified area.
        /// </summary>
        /// <param name="startRow">start row index of the sort region.</param>
        /// <param name="startColumn">start column index of the sort region.</param>
        /// <param name="rows">rows number of the sort region.</param>
        /// <param name="columns">columns number of the sort region.</param>
        /// <param name="indexes">The sort property index.if the orientation is sortLeftToRight the index indicate column index;
        /// if the orientation is SortTopToBottom, the index indicate row index.</param>
        /// <param name="orders">An array of objects which represents each index in the indexes subject to the sort property. Ex: Sort the items in the range by column 5, then sort the remaining unsorted items by column 4.
        /// orders[i] is the sorting type for indexes[i] index number.</param>
        /// <param name="orientation">The sort orientation.</param>
        public void SortAsNumber(int startRow, int startColumn, int rows, int columns, int[] indexes, SortOrder[] orders, SortOrientation orientation)
        {
            CellRange6 area = default(CellRange6);
            area.StartColumn = startColumn;
            area.StartRow = startRow;
            area.EndRow = startRow + rows - 1;
            area.EndColumn = startColumn + columns - 1;

            SheetRangeFormatter options = cells.workbook.GetSettings().GetSorter();
            // Keys and orders are paired by position, as in Sort, and orders must be at least as
            // long as indexes.
            for (int i = 0; i < indexes.Length; i++)
            {
                options.AddEntry(indexes[i], (orders[i] == SortOrder.Ascending) ? (AlignmentKind2.Ascending) : (AlignmentKind2.Descending));
            }
            // Unlike Sort, this sets KeepGaps and makes no SetSkipBlanks call.
            options.SetKeepGaps(true);
            options.SetVertical(orientation == SortOrientation.SortLeftToRight);

            if (worksheet.GridDesktop.EnableUndo)
            {
                WorksheetChangeTracker undoRedo = WorksheetChangeTracker.Create(worksheet, area, options);
                worksheet.GridDesktop.UndoManager.AddUndoRedo(undoRedo);
            }
            options.ApplyRange(cells, area);
        }

        #endregion

        /// <summary>
        /// Clears the cell and its styles.
        /// Clears all contents and styles in cells contained in this Cells collection.
        /// </summary>
        public void Clear()
        {
            cells.Clear();
        }

        /// <summary>
        /// Gets the index of the column according to the column name. For example: A,B,C or Z.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <returns></returns>
        public static int ColumnNameToIndex(string columnName)
        {
            return DateConverter3.ColumnNameToIndex(columnName);
        }

        /// <summary>
        /// Gets the name of the column according to the column index.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <returns></returns>
        public static string ColumnIndexToName(int column)
        {
            return DateConverter3.ColumnIndexToName(column);
        }

        /// <summary>
        /// Converts the cell row column to cell name.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="column">The column index of the cell.</param>
        /// <returns></returns>
        public static string CellIndexToName(int row, int column)
        {
            return DateConverter3.CellIndexToName(row, column);
        }

        /// <summary>
        /// Converts cell name to cell row/column index.
        /// </summary>
        /// <param name="cellName">The cell name.</param>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="column">The column index of the cell.</param>
        public static void CellNameToIndex(string cellName, out int row, out int column)
        {
            DateConverter3.CellNameToIndex(cellName, out row, out column);
        }

        internal void ImportDataTable(System.Data.DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn)
        {
            // Depth and Offset are set to the full row and column counts, so the whole table is
            // imported.
            ParseState2 options = new ParseState2();
            // The isFieldNameShown argument goes into Modified; Label stays null.
            options.Modified = isFieldNameShown;
            options.Label = null;
            options.Recursive = false;
            options.Visible = true;
            options.Depth = dataTable.Rows.Count;
            options.Offset = dataTable.Columns.Count;
            cells.ImportTable(dataTable, firstRow, firstColumn, options);
        }

        internal void ImportDataView(System.Data.DataView dataView, int firstRow, int firstColumn)
        {
            cells.ImportTable(dataView, firstRow, firstColumn);
        }
        /// <summary>
        /// Copies cell formats from a range on another grid worksheet onto this range, and
        /// refreshes the source worksheet objects afterwards.
        /// </summary>
        internal void ApplyCopiedFormat(CellRange range, Worksheet gridWorksheet, CellRange tempRange, CopyOptions2 copyoptions)
        {
            CellRange4 thisrange = cells.GetSubrange(range.StartRow, range.StartColumn, range.Rows, range.Columns);
            // The copy runs only when the source row and column counts are exact multiples of the
            // target's. Example: a 2x3 target accepts a 4x6 source, while a 4x5 source copies
            // nothing. A target with zero rows or columns throws DivideByZeroException.
            if ((tempRange.Rows % range.Rows) == 0)
            {
                if ((tempRange.Columns % range.Columns) == 0)
                {
                    CellRange4 copyrange = gridWorksheet.GetSheetModel().GetCells().GetSubrange(tempRange.StartRow, tempRange.StartColumn, tempRange.Rows, tempRange.Columns);
                    // The shared flag instance is overwritten from copyoptions on each call before
                    // being used for the copy.
                    styleflaginstance.SetStatus(copyoptions);
                    copyrange.Copy(thisrange, styleflaginstance);
                    gridWorksheet.RefreshObjects();
                }
            }
        }
        /// <summary>
        /// One instance is kept per collection and reused by every ApplyCopiedFormat call.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ViewState2 styleflaginstance = new ViewState2();
    }
}
