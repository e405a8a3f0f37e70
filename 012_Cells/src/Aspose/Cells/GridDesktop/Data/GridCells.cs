using System;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
    /// <summary>Provides access to a collection of <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> objects.</summary>
    public class GridCells : IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CellGrid grid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Worksheet worksheet;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RangeStyler rangeStyler = new RangeStyler();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GridColumnCollection columns;

        /// <summary>
        /// Every accessor wraps grid data in new GridCell, GridRow or GridColumn objects, and only
        /// Columns is cached. The columns collection is not created here.
        /// </summary>
        internal GridCells(Worksheet sheet, CellGrid cellGrid)
        {
            grid = cellGrid;
            worksheet = sheet;
        }

        /// <summary>Combines the constant multiple cells to one cell.</summary>
        /// <param name="firstRow">Index of the first row</param>
        /// <param name="firstColumn">Index of the first column</param>
        /// <param name="totalRows">The total number of rows to cover.</param>
        /// <param name="totalColumns">The total number of columns to cover.</param>
        public void Merge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            grid.acle(firstRow, firstColumn, totalRows, totalColumns);
        }

        /// <summary>
        /// Gets the enumerator to enumerate all of the rows of the worksheet.
        /// </summary>
        public IEnumerator RowEnumerator
        {
            get
            {
                return new RowEnumerator(worksheet, grid.acjv());
            }
        }

        /// <summary>Provides access to the worksheet rows collection.</summary>
        public GridRowCollection Rows
        {
            get
            {
                return new GridRowCollection(worksheet, grid.acke());
            }
        }

        /// <summary>
        /// Gets a specific <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> object.
        /// </summary>
        /// <param name="row">A row index.</param>
        /// <param name="column">A column index.</param>
        /// <returns>A  <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> object.</returns>
        public GridCell GetCell(int row, int column)
        {
            // This returns null when ackm finds no cell. The indexers below never check and always
            // wrap what the grid returns.
            Cell cell = grid.ackm(row, column);
            if (cell != null)
                return new GridCell(worksheet, cell);
            return null;
        }

        /// <summary>Gets a specific .<see cref="T:Aspose.Cells.GridDesktop.Data.GridRow" /> object</summary>
        /// <param name="row">A row index.</param>
        /// <returns>A <see cref="T:Aspose.Cells.GridDesktop.Data.GridRow" /> object.</returns>
        public GridRow GetRow(int row)
        {
            return new GridRow(worksheet, grid.acke()[row]);
        }

        /// <summary>Gets a specific <see cref="T:Aspose.Cells.GridDesktop.Data.GridColumn" /> object.</summary>
        /// <param name="column">A column index.</param>
        /// <returns>A <see cref="T:Aspose.Cells.GridDesktop.Data.GridColumn" /> object.</returns>
        public GridColumn GetColumn(int column)
        {
            return new GridColumn(worksheet, grid.aclr()[column]);
        }

        /// <summary>
        /// The lookup is done within one row's data instead of the grid, and it returns null when
        /// that row has no cell at column.
        /// </summary>
        internal GridCell GetCellInRow(RowData rowData, int column)
        {
            Cell cell = rowData.xzd(column);
            if (cell == null)
                return null;
            return new GridCell(worksheet, cell);
        }

        /// <summary>
        /// Gets the specific <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> object.
        /// </summary>
        public GridCell this[int row, int column]
        {
            get
            {
                return new GridCell(worksheet, grid[row, column]);
            }
        }

        /// <summary>
        /// Gets the specific <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> object.
        /// </summary>
        public GridCell this[string cellName]
        {
            get
            {
                return new GridCell(worksheet, grid.acjx(cellName));
            }
        }

        /// <summary>
        /// Gets an enumerator for enumerating all of the cells.
        /// </summary>
        /// <returns>An enumerator over the cells.</returns>
        public IEnumerator GetEnumerator()
        {
            return new CellEnumerator(worksheet, grid.GetEnumerator());
        }

        /// <summary>Gets the number of cells in the range.</summary>
        public int Count
        {
            get
            {
                return grid.acjt();
            }
        }

        /// <summary>
        /// Gets the columns collection of the worksheet.
        /// </summary>
        public GridColumnCollection Columns
        {
            get
            {
                // The collection is created on first use and cached, so later calls return the
                // same object. Rows, by contrast, builds a new collection on every call.
                if (columns == null)
                    columns = new GridColumnCollection(worksheet, grid.aclr());
                return columns;
            }
        }

        /// <summary>
        /// Returns the single cell the focus jumps to along the focused row or column. Across a run
        /// of filled cells the move stops on the last filled cell of the run. From a filled cell
        /// next to a gap it skips ahead to the next filled cell. When nothing further qualifies, it
        /// stops at the sheet edge.
        /// </summary>
        internal CellRange MoveSelection(MoveDirection direction)
        {
            // The direction is stored before anything else, so it is recorded even when a locked
            // cell refuses the move.
            worksheet.SetMoveDirection(direction);
            CellRange cellRange = null;
            // With a selection present, the move starts from one of its edges rather than from the
            // focused cell, and each case below replaces row or column with that edge.
            CellRange lastSelection = worksheet.GetLastSelection();
            int row = worksheet.GetFocusedCellLocation().Row;
            int column = worksheet.GetFocusedCellLocation().Column;
            GridCell gridCell = null;
            switch (direction)
            {
                case MoveDirection.Left:
                    // For Left, the move starts from EndColumn when the selection reaches right of
                    // the focus, otherwise from StartColumn. For example, focus at 2 with
                    // selection 2 to 5 starts the move from column 5.
                    if (lastSelection != null)
                    {
                        if (lastSelection.EndColumn > column)
                            column = lastSelection.EndColumn;
                        else
                            column = lastSelection.StartColumn;
                    }
                    // If the neighbouring cell cannot take focus, the move ends at once and
                    // returns the start cell, which may be the selection edge rather than the
                    // focused cell.
                    if (worksheet.IsCellLockedFocus(row, column - 1))
                        return new CellRange(row, column, row, column);
                    // There are three cases. If the neighbour is empty, the scan runs past it to
                    // the next filled cell. If only the start cell is empty, the target is the
                    // neighbour. If both are filled, the scan looks for the first gap and stops
                    // just before it.
                    if (IsEmptyCell(row, column - 1))
                    {
                        for (int col = column - 2; col >= 0; --col)
                        {
                            if (!IsEmptyCell(row, col))
                            {
                                gridCell = new GridCell(worksheet, grid[row, col]);
                                break;
                            }
                        }
                    }
                    else if (IsEmptyCell(row, column))
                        gridCell = new GridCell(worksheet, grid[row, column - 1]);
                    else
                    {
                        for (int col = column - 2; col >= 0; --col)
                        {
                            if (IsEmptyCell(row, col))
                            {
                                gridCell = new GridCell(worksheet, grid[row, col + 1]);
                                break;
                            }
                        }
                    }
                    // The scan found no stop, so the move runs to column 0.
                    if (gridCell == null)
                        gridCell = new GridCell(worksheet, grid[row, 0]);
                    cellRange = new CellRange(row, gridCell.Column, row, gridCell.Column);
                    // A locked target also cancels the move, and the start cell is returned
                    // instead of any unlocked cell on the way.
                    if (worksheet.IsCellLockedFocus(row, gridCell.Column))
                        return new CellRange(row, column, row, column);
                    break;
                // Example: columns 0 to 3 are filled, 4 to 6 are empty and 7 is filled. From 1 the
                // move lands on 3, from 3 it lands on 7, and from 5 it also lands on 7. From 7,
                // with nothing filled beyond it, it lands on ColumnsCount - 1.
                case MoveDirection.Right:
                    // For Right, the move starts from StartColumn when the selection begins left
                    // of the focus, otherwise from EndColumn.
                    if (lastSelection != null)
                    {
                        if (lastSelection.StartColumn < column)
                            column = lastSelection.StartColumn;
                        else
                            column = lastSelection.EndColumn;
                    }
                    if (worksheet.IsCellLockedFocus(row, column + 1))
                        return new CellRange(row, column, row, column);
                    if (IsEmptyCell(row, column + 1))
                    {
                        // The scan stops at ColumnsCount - 1, so columns beyond the sheet's column
                        // count are never visited.
                        for (int col = column + 2; col <= worksheet.ColumnsCount - 1; ++col)
                        {
                            if (!IsEmptyCell(row, col))
                            {
                                gridCell = new GridCell(worksheet, grid[row, col]);
                                break;
                            }
                        }
                    }
                    else if (IsEmptyCell(row, column))
                        gridCell = new GridCell(worksheet, grid[row, column + 1]);
                    else
                    {
                        for (int col = column + 2; col <= worksheet.ColumnsCount - 1; ++col)
                        {
                            if (IsEmptyCell(row, col))
                            {
                                gridCell = new GridCell(worksheet, grid[row, col - 1]);
                                break;
                            }
                        }
                    }
                    // The scan found no stop, so the move runs to the last column.
                    if (gridCell == null)
                        gridCell = new GridCell(worksheet, grid[row, worksheet.ColumnsCount - 1]);
                    cellRange = new CellRange(row, gridCell.Column, row, gridCell.Column);
                    if (worksheet.IsCellLockedFocus(row, gridCell.Column))
                        return new CellRange(row, column, row, column);
                    break;
                case MoveDirection.Up:
                    // This mirrors Left on rows: the start is EndRow when the selection extends
                    // below the focus, otherwise StartRow.
                    if (lastSelection != null)
                    {
                        if (lastSelection.EndRow > row)
                            row = lastSelection.EndRow;
                        else
                            row = lastSelection.StartRow;
                    }
                    if (worksheet.IsCellLockedFocus(row - 1, column))
                        return new CellRange(row, column, row, column);
                    if (IsEmptyCell(row - 1, column))
                    {
                        for (int r = row - 2; r >= 0; --r)
                        {
                            if (!IsEmptyCell(r, column))
                            {
                                gridCell = new GridCell(worksheet, grid[r, column]);
                                break;
                            }
                        }
                    }
                    else if (IsEmptyCell(row, column))
                        gridCell = new GridCell(worksheet, grid[row - 1, column]);
                    else
                    {
                        for (int r = row - 2; r >= 0; --r)
                        {
                            if (IsEmptyCell(r, column))
                            {
                                gridCell = new GridCell(worksheet, grid[r + 1, column]);
                                break;
                            }
                        }
                    }
                    // The scan found no stop, so the move runs to row 0.
                    if (gridCell == null)
                        gridCell = new GridCell(worksheet, grid[0, column]);
                    cellRange = new CellRange(gridCell.Row, column, gridCell.Row, column);
                    if (worksheet.IsCellLockedFocus(gridCell.Row, column))
                        return new CellRange(row, column, row, column);
                    break;
                case MoveDirection.Down:
                    // This mirrors Right on rows: the start is StartRow when the selection begins
                    // above the focus, otherwise EndRow.
                    if (lastSelection != null)
                    {
                        if (lastSelection.StartRow < row)
                            row = lastSelection.StartRow;
                        else
                            row = lastSelection.EndRow;
                    }
                    if (worksheet.IsCellLockedFocus(row + 1, column))
                        return new CellRange(row, column, row, column);
                    if (IsEmptyCell(row + 1, column))
                    {
                        // The scan stops at RowsCount - 1, so rows beyond the sheet's row count
                        // are never visited.
                        for (int r = row + 2; r <= worksheet.RowsCount - 1; ++r)
                        {
                            if (!IsEmptyCell(r, column))
                            {
                                gridCell = new GridCell(worksheet, grid[r, column]);
                                break;
                            }
                        }
                    }
                    else if (IsEmptyCell(row, column))
                        gridCell = new GridCell(worksheet, grid[row + 1, column]);
                    else
                    {
                        for (int r = row + 2; r <= worksheet.RowsCount - 1; ++r)
                        {
                            if (IsEmptyCell(r, column))
                            {
                                gridCell = new GridCell(worksheet, grid[r - 1, column]);
                                break;
                            }
                        }
                    }
                    // The scan found no stop, so the move runs to the last row.
                    if (gridCell == null)
                        gridCell = new GridCell(worksheet, grid[worksheet.RowsCount - 1, column]);
                    cellRange = new CellRange(gridCell.Row, column, gridCell.Row, column);
                    if (worksheet.IsCellLockedFocus(gridCell.Row, column))
                        return new CellRange(row, column, row, column);
                    break;
            }
            // This is null only when direction is none of the four handled values.
            return cellRange;
        }

        /// <summary>
        /// A cell counts as empty both when ackn finds no cell and when the cell exists but its
        /// alad() returns null. MoveSelection treats the two cases alike.
        /// </summary>
        private bool IsEmptyCell(int row, int column)
        {
            bool flag = false;
            Cell cell = grid.ackn(row, column);
            if (cell != null)
            {
                if (cell.alad() == null)
                    flag = true;
            }
            else
                flag = true;
            return flag;
        }

        /// <summary>
        /// Checks the cell in the worksheet cells collection by the specified row and column.
        /// </summary>
        /// <param name="row">Row index(Zero based)</param>
        /// <param name="column">Column index(Zero based)</param>
        /// <returns>Return null if the cell does not exist. Else return a <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> object.</returns>
        public GridCell CheckCell(int row, int column)
        {
            // This uses ackn, the same lookup IsEmptyCell uses, and null means there is no cell at
            // that position.
            Cell cell = grid.ackn(row, column);
            if (cell != null)
                return new GridCell(worksheet, cell);
            return null;
        }

        /// <summary>
        /// Checks the row in the worksheet cells collection by the specified row index.
        /// </summary>
        /// <param name="row">Row index(Zero based)</param>
        /// <returns>Return null if the row does not exist. Else return a <see cref="T:Aspose.Cells.GridDesktop.Data.GridRow" /> object.</returns>
        public GridRow CheckRow(int row)
        {
            // This returns null when acko finds no data for the row, unlike GetRow, which always
            // builds a wrapper.
            RowData rowData = grid.acko(row);
            if (rowData != null)
                return new GridRow(worksheet, rowData);
            return null;
        }

        /// <summary>
        /// Checks whether the specified row is hidden inside the worksheet header.
        /// </summary>
        /// <param name="rowIndex">The zero-based index of the row to check.</param>
        /// <returns>
        /// <c>true</c> if the row is hidden; otherwise, <c>false</c>.
        /// </returns>
        public bool IsRowHidden(int rowIndex)
        {
            return grid.ackq(rowIndex);
        }

        /// <summary>
        /// Checks whether the specified column is hidden inside the worksheet header.
        /// </summary>
        /// <param name="columnIndex">The zero-based index of the column to check.</param>
        /// <returns>
        /// <c>true</c> if the column is hidden; otherwise, <c>false</c>.
        /// </returns>
        public bool IsColumnHidden(int columnIndex)
        {
            return grid.ackr(columnIndex);
        }

        /// <summary>
        /// Gets and sets the standard column width in inches.
        /// </summary>
        public double StandardWidthInch
        {
            get
            {
                return grid.ackv();
            }
            set
            {
                grid.acjq(value);
            }
        }

        /// <summary>
        /// Gets and sets the standard column width in pixels.
        /// </summary>
        public int StandardWidthPixels
        {
            get
            {
                return grid.ackw();
            }
            set
            {
                grid.ackx(value);
            }
        }

        /// <summary>
        /// Gets the standard column width of the worksheet.
        /// </summary>
        public double StandardWidth
        {
            get
            {
                return grid.acky();
            }
            set
            {
                grid.acjx(value);
            }
        }

        /// <summary>
        /// Gets the standard row height of the worksheet.
        /// </summary>
        public double StandardHeight
        {
            get
            {
                return grid.acla();
            }
            set
            {
                grid.ackx(value);
            }
        }

        /// <summary>
        /// Gets the standard row height of the worksheet in pixels.
        /// </summary>
        public int StandardHeightPixels
        {
            get
            {
                return grid.aclb();
            }
            set
            {
                grid.aclc(value);
            }
        }

        /// <summary>Cancels the specified merged cells.</summary>
        /// <param name="firstRow">Index of the first row</param>
        /// <param name="firstColumn">Index of the first column</param>
        /// <param name="totalRows">The total number of rows to cover.</param>
        /// <param name="totalColumns">The total number of columns to cover.</param>
        public void UnMerge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            grid.acjr(firstRow, firstColumn, totalRows, totalColumns);
        }

        /// <summary>
        /// Gets a <see cref="T:System.Collections.ArrayList" /> object that contains all merged cells in a worksheet.
        /// </summary>
        public ArrayList MergedCells
        {
            get
            {
                // A new list of new GridCellArea objects is built on every call. Adding to or
                // removing from the returned list leaves the grid's own list untouched.
                ArrayList mergedAreas = grid.celz;
                ArrayList result = new ArrayList();
                // An empty grid list gives an empty result, never null.
                int count = mergedAreas.Count;
                for (int index = 0; index < count; ++index)
                    result.Add(new GridCellArea((CellAreaBounds)mergedAreas[index]));
                return result;
            }
        }

        /// <summary>Hide a specified row.</summary>
        /// <param name="row">Row index.</param>
        public void HideRow(int row)
        {
            grid.acle(row);
        }

        /// <summary>Sets a specified row height.</summary>
        /// <param name="row">Row index.</param>
        /// <param name="height">Row's height.</param>
        public void SetRowHeight(int row, double height)
        {
            grid.ackx(row, height);
        }

        /// <summary>
        /// Sets the a specified row height by using pixel value.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <remarks>The pixel is an absolute length unit which equal to 0.75pt. Also you can set a negative pixels to hide the row.
        /// </remarks>
        /// <param name="pixels">Pixels value.</param>
        public void SetRowHeightPixel(int row, int pixels)
        {
            grid.aclc(row, pixels);
        }

        /// <summary>
        /// Sets the specified row height by using inch(1.0 inch = 72 points).
        /// </summary>
        /// <param name="row">Row's index.</param>
        /// <param name="inches">Row's height in inches.</param>
        public void SetRowHeightInch(int row, double inches)
        {
            grid.acjx(row, inches);
        }

        /// <summary>
        /// Gets a specified rowss height in worksheet.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <returns>The specified row's height.</returns>
        public double GetRowHeight(int row)
        {
            return grid.aclf(row);
        }

        /// <summary>Gets a specified row's height by pixels.</summary>
        /// <param name="row">Row index.</param>
        /// <returns>The row's height by pixel.</returns>
        public int GetRowHeightPixel(int row)
        {
            return grid.ackz(row);
        }

        /// <summary>Gets a specified row's height by inches.</summary>
        /// <param name="row">Row index.</param>
        /// <returns>The row's height by inches.</returns>
        public double GetRowHeightInch(int row)
        {
            return grid.aclh(row);
        }

        /// <summary> Sets the specified column's width</summary>
        /// <param name="column">Column index.</param>
        /// <param name="width">Column's width.</param>
        public void SetColumnWidth(int column, double width)
        {
            grid.acjr(column, width);
        }

        /// <summary>
        /// Sets the specified column's width by using pixel value.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <param name="pixel">Pixel value.</param>
        /// <remarks>Sets a negative pixel value means
        /// hide the column.
        /// </remarks>
        public void SetColumnWidthPixel(int column, int pixel)
        {
            grid.acjr(column, pixel);
        }

        /// <summary>Sets the specified column's width by using inch.</summary>
        /// <param name="column">Column index.</param>
        /// <param name="inches">Column's width in inches.</param>
        public void SetColumnWidthInch(int column, double inches)
        {
            grid.acle(column, inches);
        }

        /// <summary>Gets the specified column's width in pixel.</summary>
        /// <param name="column">Column index.</param>
        /// <returns>The specified column's width.</returns>
        public int GetViewColumnWidthPixel(int column)
        {
            return grid.acli(column);
        }

        /// <summary>
        /// Gets the specified column's width in current worksheet.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <returns>The specified column's width.</returns>
        public double GetColumnWidth(int column)
        {
            return grid.acjw(column);
        }

        /// <summary>
        /// Gets the specified column's width by using pixel.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <returns>The specified column's width in pixel.</returns>
        public int GetColumnWidthPixel(int column)
        {
            return grid.aclb(column);
        }

        /// <summary>
        /// Gets the specified column's width by using inch.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <returns>The specified column's width in inches.</returns>
        public double GetColumnWidthInch(int column)
        {
            return grid.acjt(column);
        }

        /// <summary>Shows the hidden row and set its height.</summary>
        /// <param name="row">Row index.</param>
        /// <param name="height">Row's height.</param>
        public void UnhideRow(int row, int height)
        {
            grid.acjq(row, (double)height);
        }

        /// <summary>Hides the rows from the worksheet.</summary>
        /// <param name="row">Start row index.</param>
        /// <param name="totalRows">Row number that will be hidden.</param>
        public void HideRows(int row, int totalRows)
        {
            grid.ackx(row, totalRows);
        }

        /// <summary>Unhide the multiple rows as the specified height.</summary>
        /// <param name="row">Row index.</param>
        /// <param name="totalRows">The total row number.</param>
        /// <param name="height">Row's height.</param>
        public void UnhideRows(int row, int totalRows, double height)
        {
            grid.acjq(row, totalRows, height);
        }

        /// <summary>Hide a specified column.</summary>
        /// <param name="column">Column index.</param>
        public void HideColumn(int column)
        {
            grid.acjr(column);
        }

        /// <summary>Unhide a specifid column by using a specified width.</summary>
        /// <param name="column">Column index.</param>
        /// <param name="width">Column width</param>
        public void UnhideColumn(int column, double width)
        {
            grid.aclc(column, width);
        }

        /// <summary>Hide the multiple columns.</summary>
        /// <param name="column">Start column index.</param>
        /// <param name="totalColumns">Column number that will be hidden.</param>
        public void HideColumns(int column, int totalColumns)
        {
            grid.acle(column, totalColumns);
        }

        /// <summary>Unhide the multiple columns with specified width.</summary>
        /// <param name="column">Start column index.</param>
        /// <param name="totalColumns"> The total column number</param>
        /// <param name="width">Column width.</param>
        public void UnhideColumns(int column, int totalColumns, double width)
        {
            grid.acjx(column, totalColumns, width);
        }

        /// <summary>Gets the minimum row index in a certain cells.</summary>
        public int MinRow
        {
            get
            {
                return grid.acli();
            }
        }

        /// <summary>
        /// Gets the index of the row which contains the first data in the worksheet.
        /// </summary>
        public int MinDataRow
        {
            get
            {
                return grid.acln();
            }
        }

        /// <summary>
        /// Gets the first column  number which contains data in the worksheet.
        /// </summary>
        public int MinDataColumn
        {
            get
            {
                return grid.aclp();
            }
        }

        /// <summary>Gets the minimum column index in a certain cells.</summary>
        public int MinColumn
        {
            get
            {
                return grid.acll();
            }
        }

        /// <summary>
        /// Gets the row index which contains the last data in the worksheet.
        /// </summary>
        public int MaxDataRow
        {
            get
            {
                return grid.aclo();
            }
        }

        /// <summary>Gets the maximum row index in the worksheet.</summary>
        public int MaxRow
        {
            get
            {
                return grid.aclk();
            }
        }

        /// <summary>
        /// Gets the last column number which contains data in the worksheet.
        /// </summary>
        public int MaxDataColumn
        {
            get
            {
                return grid.aclq();
            }
        }

        /// <summary>Gets the maximum column index in the worksheet.</summary>
        public int MaxColumn
        {
            get
            {
                return grid.aclm();
            }
        }

        /// <summary>
        /// Copies the column from source cells to the current cells collection.
        /// </summary>
        /// <param name="sourceCells">The source cells that contains the copied column's cells.</param>
        /// <param name="sourceColumnIndex">The source column index.</param>
        /// <param name="destinationColumnIndex">The destination column index.</param>
        public void CopyColumn(GridCells sourceCells, int sourceColumnIndex, int destinationColumnIndex)
        {
            grid.acjq(sourceCells.grid, sourceColumnIndex, destinationColumnIndex);
        }

        /// <summary>Copies multiple columns.</summary>
        /// <param name="sourceCells">The source cells that contains the copied column's cells.</param>
        /// <param name="sourceColumnIndex">The source column index.</param>
        /// <param name="destinationColumnIndex">The destination column index.</param>
        /// <param name="columnNumber">The total number of the source columns.</param>
        public void CopyColumns(GridCells sourceCells, int sourceColumnIndex, int destinationColumnIndex, int columnNumber)
        {
            grid.acjq(sourceCells.grid, sourceColumnIndex, destinationColumnIndex, columnNumber);
        }

        /// <summary>Copies a row from the source cells to it.</summary>
        /// <param name="sourceCells">The source cells that contains the copied column's cells.</param>
        /// <param name="sourceRowIndex">The source column index.</param>
        /// <param name="destinationRowIndex">The destination column index.</param>
        public void CopyRow(GridCells sourceCells, int sourceRowIndex, int destinationRowIndex)
        {
            grid.acjx(sourceCells.grid, sourceRowIndex, destinationRowIndex);
        }

        /// <summary>Copies the multiple rows as the specified rows type.</summary>
        /// <param name="sourceCells">The source cells that contains the copied column's cells.</param>
        /// <param name="sourceRowIndex">The source column index.</param>
        /// <param name="destinationRowIndex">The destination column index.</param>
        /// <param name="rowNumber">The total number of the source rows.</param>
        public void CopyRows(GridCells sourceCells, int sourceRowIndex, int destinationRowIndex, int rowNumber)
        {
            grid.acjx(sourceCells.grid, sourceRowIndex, destinationRowIndex, rowNumber);
        }

        /// <summary>
        /// Upgroups the columns with specified row index range.
        /// </summary>
        /// <param name="firstIndex">The first index in the group columns range.</param>
        /// <param name="lastIndex">The last index in the group columns range.</param>
        public void UngroupColumns(int firstIndex, int lastIndex)
        {
            grid.ackf(firstIndex, lastIndex);
        }

        /// <summary>
        /// Groups the columns with specified row index range.
        /// </summary>
        /// <param name="firstIndex">The first index in the group columns range.</param>
        /// <param name="lastIndex">The last index in the group columns range.</param>
        public void GroupColumns(int firstIndex, int lastIndex)
        {
            grid.ackj(firstIndex, lastIndex);
        }

        /// <summary>
        /// This overload has no doc of its own. isHidden is passed to the grid together with the
        /// index range.
        /// </summary>
        public void GroupColumns(int firstIndex, int lastIndex, bool isHidden)
        {
            grid.ackx(firstIndex, lastIndex, isHidden);
        }

        /// <summary>
        /// Ungroups the rows with specified row index range.
        /// </summary>
        /// <param name="firstIndex">The first row index which defines the rows range.</param>
        /// <param name="lastIndex">The last row index which defines the rows range.</param>
        public void UngroupRows(int firstIndex, int lastIndex)
        {
            grid.ackk(firstIndex, lastIndex);
        }

        /// <summary>
        /// Groups the rows with specified row index range.
        /// </summary>
        /// <param name="firstIndex">The first index in the group rows range.</param>
        /// <param name="lastIndex">The last index in the group rows range.</param>
        public void GroupRows(int firstIndex, int lastIndex)
        {
            grid.ackl(firstIndex, lastIndex);
        }

        /// <summary>Deletes the specified column.</summary>
        /// <param name="columnIndex">The index of the column.</param>
        /// <example>The following code demostrates deleting a column.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteColumn(1);
        /// </code></example>
        public void DeleteColumn(int columnIndex)
        {
            // The grid removes the column first. Column captions are shifted and merged ranges
            // cleared only after that.
            grid.ackd(columnIndex);
            worksheet.ApplyColumnCaptionShift(columnIndex, 1);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Deletes the specified column.</summary>
        /// <param name="columnIndex">The index of the column.</param>
        /// <param name="updateReference">True to update references from the worksheet cells. Set this to true only if no formula references are affected if you delete the column.</param>
        /// <example>The following code demostrates deleting a column.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteColumn(1, true);
        /// </code></example>
        public void DeleteColumn(int columnIndex, bool updateReference)
        {
            // This follows the same order as DeleteColumn(int): grid change first, then caption
            // shift, then merged ranges cleared.
            grid.acjx(columnIndex, updateReference);
            worksheet.ApplyColumnCaptionShift(columnIndex, 1);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Deletes some columns in the worksheet.</summary>
        /// <param name="columnIndex">The index of the first of the multiple columns.</param>
        /// <param name="totalColumns">The total number of the deleted columns.</param>
        /// <param name="updateReference">True to update references from the worksheet cells. Set this to true only if no formula references are affected if you delete the column.
        /// </param>
        /// <example>The following code demonstrates how to delete a column.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteColumns(1, 2, true);
        /// </code></example>
        public void DeleteColumns(int columnIndex, int totalColumns, bool updateReference)
        {
            // The caption shift uses totalColumns, where the single-column deletes pass 1.
            grid.acjr(columnIndex, totalColumns, updateReference);
            worksheet.ApplyColumnCaptionShift(columnIndex, totalColumns);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Inserts a blank column in the worksheet.</summary>
        /// <param name="columnIndex">The index of the first of the multiple columns you are going to insert.</param>
        /// <param name="totalColumns">The total number is the count of the columns that will be inserted.</param>
        public void InsertColumns(int columnIndex, int totalColumns)
        {
            grid.acko(columnIndex, totalColumns);
            // ceeg receives the same index and count as the grid insert, and runs after it.
            worksheet.ceeg(columnIndex, totalColumns);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Inserts a blank column in the worksheet.</summary>
        /// <param name="columnIndex">The index of the first of the multiple columns you are going to insert.</param>
        /// <param name="totalColumns">The total number is the count of the columns that will be inserted.</param>
        /// <param name="updateReference">True to update references from the worksheet cells. Set this to true only if no formula references are affected if you delete the column.
        /// </param>
        public void InsertColumns(int columnIndex, int totalColumns, bool updateReference)
        {
            grid.ackd(columnIndex, totalColumns, updateReference);
            worksheet.ceeg(columnIndex, totalColumns);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Inserts a new column before the specified column.</summary>
        /// <param name="columnIndex">The column index.</param>
        /// <param name="updateReference">True to update references from the worksheet cells. Set this to true only if no formula references are affected if you delete the column.
        /// </param>
        public void InsertColumn(int columnIndex, bool updateReference)
        {
            grid.aclc(columnIndex, updateReference);
            worksheet.ceeg(columnIndex, 1);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Inserts a blank column in the worksheet.</summary>
        /// <param name="columnIndex">The index of the column that will be inserted.</param>
        /// <example>The following code demostrates inserting a blank column.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.InsertColumnn(0);
        /// </code></example>
        public void InsertColumn(int columnIndex)
        {
            grid.ackj(columnIndex);
            worksheet.ceeg(columnIndex, 1);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Deletes some rows.</summary>
        /// <param name="rowIndex">The index of the first of the multiple rows.</param>
        /// <param name="totalRows">The total number of the deleted rows.</param>
        /// <example>The following code demostrats deleting two rows.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteRows(1, 2);
        /// </code></example>
        public bool DeleteRows(int rowIndex, int totalRows)
        {
            // Row deletes shift no captions; only merged ranges are cleared. The grid's result is
            // returned after that clearing.
            bool flag = grid.aclf(rowIndex, totalRows);
            worksheet.ClearMergedRanges();
            return flag;
        }

        /// <summary>Deletes some rows.</summary>
        /// <param name="rowIndex">The index of the first of the multiple rows.</param>
        /// <param name="totalRows">The total number of the deleted rows.</param>
        /// <param name="updateReference">True to update references.</param>
        /// <example>The following code demostrats deleting two rows.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteRows(1, 2,true);
        /// </code></example>
        public bool DeleteRows(int rowIndex, int totalRows, bool updateReference)
        {
            bool flag = grid.ackk(rowIndex, totalRows, updateReference);
            worksheet.ClearMergedRanges();
            return flag;
        }

        /// <summary>
        /// Deletes the specified row and shifts other rows to the top.
        /// </summary>
        /// <param name="rowIndex">The specified row.</param>
        /// <example>The following code demostrats deleting a row.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteRow(1);
        /// </code></example>
        public void DeleteRow(int rowIndex)
        {
            // Like every structural change in this class, this clears merged ranges after the grid
            // update.
            grid.ackf(rowIndex);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Inserts a blank row in the worksheet.</summary>
        /// <param name="rowIndex">The index of the first row of the multiple rows you are going to insert.</param>
        /// <param name="totalRows">The total number is the count of the rows that will be inserted.</param>
        /// <param name="updateReference">The reference update flag.</param>
        public void InsertRows(int rowIndex, int totalRows, bool updateReference)
        {
            grid.ackf(rowIndex, totalRows, updateReference);
            worksheet.ClearMergedRanges();
        }

        /// <summary>
        /// Inserts multiple rows and all the rows format below will down.
        /// </summary>
        /// <param name="rowIndex">The index of the first row of the multiple rows you are going to insert.</param>
        /// <param name="totalRows">The total number is the count of the rows that will be inserted.</param>
        /// <example>The following code demostrates inserting two blank rows.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.InsertRows(0, 2);
        /// </code></example>
        public void InsertRows(int rowIndex, int totalRows)
        {
            grid.ackp(rowIndex, totalRows);
            worksheet.ClearMergedRanges();
        }

        /// <summary>Inserts a blank row in the worksheet.</summary>
        /// <param name="rowIndex">The index of the first row to insert.</param>
        /// <example>The following code demostrats inserting a blank row.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.InsertRow(0);
        /// </code></example>
        public void InsertRow(int rowIndex)
        {
            grid.ackk(rowIndex);
            worksheet.ClearMergedRanges();
        }

        /// <summary>
        /// Deletes the blank columns of the worksheet where all of the cells are blank in the columns.
        /// </summary>
        /// <example>The following code demostrates deleting the blank columns.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteBlankColumns();
        /// </code></example>
        public void DeleteBlankColumns()
        {
            // Any number of columns may be removed here, so merged ranges are cleared every time.
            grid.ackn();
            worksheet.ClearMergedRanges();
        }

        /// <summary>
        /// Checks specified column is blank in current worksheet. If the specified column has not any cells data, the function will return true, else false.
        /// </summary>
        /// <param name="columnIndex">The zero based index of a column.</param>
        /// <returns>Return true if the specified column has not any cells data, else false.</returns>
        /// <example>The following code demostrates checks whether all of the cells in the specified column are blank.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// bool check = sheet.Cells.IsBlankColumn (5);
        /// </code></example>
        public bool IsBlankColumn(int columnIndex)
        {
            return grid.ackm(columnIndex);
        }

        /// <summary>Deletes the blank rows from the worksheet.</summary>
        /// <example>The following code demostrates deleting the blank columns.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.DeleteBlankRows();
        /// </code></example>
        public void DeleteBlankRows()
        {
            // Any number of rows may be removed here, so merged ranges are cleared every time.
            grid.acks();
            worksheet.ClearMergedRanges();
        }

        /// <overloads>Clears the data in the specified cell range from the spreadsheet.</overloads>
        /// <summary>
        /// Clears the cell's data in a specified cell area. It will not clear a cell's formatting.
        /// </summary>
        /// <param name="startRow">The start row index.</param>
        /// <param name="startColumn">The start column index.</param>
        /// <param name="endRow">The end row index.</param>
        /// <param name="endColumn">The end column index.</param>
        /// <example>The following code demostrates clear the cells' data including the fomrula and formatting.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.ClearRange(0, 0, 2, 2);
        /// </code></example>
        public void ClearRange(int startRow, int startColumn, int endRow, int endColumn)
        {
            grid.ackf(startRow, startColumn, endRow, endColumn);
        }

        /// <summary>Clears the cell's data in a specified cell area.</summary>
        /// <param name="range">The cells range</param>
        /// <example>The following code demostrates clear the cells' data including the fomrula and formatting.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.ClearRange(sheet.Cells.GetRange(0, 0, 2, 2));
        /// </code></example>
        public void ClearRange(GridCellArea range)
        {
            grid.acjq(range.ToNative());
        }

        internal void ApplyRange(CellRange range)
        {
            grid.acjq(range.ToRangeDataSnapshot());
        }

        /// <summary>
        /// Clears the cells' contents including value and formulas.
        /// This method will not clear cell's formatting setting.
        /// </summary>
        /// <param name="startRow">The start row index.</param>
        /// <param name="startColumn">The start column index.</param>
        /// <param name="endRow">The end row index.</param>
        /// <param name="endColumn">The end column index.</param>
        /// <example>The following code demostrates clearing all of the cells contents.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.ClearContents(0, 0, 2, 2);
        /// </code></example>
        public void ClearContents(int startRow, int startColumn, int endRow, int endColumn)
        {
            grid.ackk(startRow, startColumn, endRow, endColumn);
        }

        /// <summary>
        /// Clears the cells' contents including value and formulas.
        /// This method will not clear cell's formatting setting.
        /// </summary>
        /// <param name="range">The cells range.</param>
        /// <example>The following code demostrates clearing all of the cells contents.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.ClearContents(sheet.Cells.GetRange(0, 0, 2, 2));
        /// </code></example>
        public void ClearContents(GridCellArea range)
        {
            grid.acjx(range.ToNative());
        }

        internal void ResetRange(CellRange range)
        {
            grid.acjx(range.ToRangeDataSnapshot());
        }

        /// <summary>
        /// Clears the formats of the specified cell area.
        /// </summary>
        /// <param name="startRow">The start row index.</param>
        /// <param name="startColumn">The start column index.</param>
        /// <param name="endRow">The end row index.</param>
        /// <param name="endColumn">The end column index.</param>
        /// <example>The following code demostrates clearing all of the cells format.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.ClearFormats(0, 0, 2, 2);
        /// </code></example>
        public void ClearFormats(int startRow, int startColumn, int endRow, int endColumn)
        {
            grid.ackl(startRow, startColumn, endRow, endColumn);
        }

        /// <summary>
        /// Clears the formats of the specified cell area.
        /// </summary>
        /// <param name="range">The cells range.</param>
        /// <example>The following code demostrates clearing all of the cells format.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.ClearFormats(sheet.Cells.GetRange(0, 0, 2, 2));
        /// </code></example>
        public void ClearFormats(GridCellArea range)
        {
            grid.ackx(range.ToNative());
        }

        /// <summary>Sets the style to the specified cell range.</summary>
        /// <param name="firstRow">The row index of the first cell in the range.</param>
        /// <param name="firstColumn">The column index of the first cell in the range.</param>
        /// <param name="rowNumber">The total number of rows you want to update.</param>
        /// <param name="columnNumber">The total number of columns you want to update.</param>
        /// <param name="style">A  <see cref="T:Aspose.Cells.GridDesktop.Data.Style" /> object.</param>
        /// <example>
        /// This demostrates setting the cell range's style.
        /// <code>
        /// GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// GridStyleFlag flag = new GridStyleFlag();
        /// flag.Borders = true;
        /// GridStyle gridStyle = new GridStyle(flag);
        /// for (int i = 0; i &lt; 2; i++)
        /// {
        ///    gridStyle.Borders[i].LineStyle = GridLineStyleType.Thin;
        ///    gridStyle.Borders[i].Color = Color.Blue;
        /// }
        /// sheet.Cells.SetStyle(0, 0, 3, 3, gridStyle);
        /// </code></example>
        public void SetStyle(int firstRow, int firstColumn, int rowNumber, int columnNumber, Style style)
        {
            // rowNumber and columnNumber are counts, not end indexes, unlike the end values of the
            // CellRange overload.
            CellBlock range = grid.acjx(firstRow, firstColumn, rowNumber, columnNumber);
            this.ApplyStyle(style, range);
        }

        /// <summary>Sets the style to the specified cell range.</summary>
        /// <param name="cellRange">It consists of the name of the first cell, a colon, and then the name of the last cell.</param>
        /// <param name="style">A  <see cref="T:Aspose.Cells.GridDesktop.Data.Style" /> object.</param>
        /// <example>
        /// This demostrates setting the cell range's style by using cell name.
        /// <code>
        /// GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// GridStyleFlag flag = new GridStyleFlag();
        /// flag.Borders = true;
        /// GridStyle gridStyle = new GridStyle(flag);
        /// for (int i = 0; i &lt; 2; i++)
        /// {
        ///    gridStyle.Borders[i].LineStyle = GridLineStyleType.Thin;
        ///    gridStyle.Borders[i].Color = Color.Blue;
        /// }
        /// sheet.Cells.SetStyle("A1:C3",gridStyle);
        /// </code></example>
        public void SetStyle(string cellRange, Style style)
        {
            CellBlock range = grid.acjq(cellRange);
            this.ApplyStyle(style, range);
        }

        /// <summary>Sets the style to the specified cell range.</summary>
        /// <param name="cellRange">The CellRange object.</param>
        /// <param name="style">A  <see cref="T:Aspose.Cells.GridDesktop.Data.Style" /> object.</param>
        /// <example>
        /// This demostrates setting the cell range's style.
        /// <code>
        /// GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// GridStyleFlag flag = new GridStyleFlag();
        /// flag.Borders = true;
        /// GridStyle gridStyle = new GridStyle(flag);
        /// for (int i = 0; i &lt; 2; i++)
        /// {
        ///    gridStyle.Borders[i].LineStyle = GridLineStyleType.Thin;
        ///    gridStyle.Borders[i].Color = Color.Blue;
        /// }
        /// sheet.Cells.SetStyle(new CellRange(0, 0, 3, 3),gridStyle);
        /// </code></example>
        public void SetStyle(CellRange cellRange, Style style)
        {
            // CellRange ends are inclusive, so they are turned into counts here. For example, rows
            // 0 to 3 give 4 rows.
            CellBlock range = grid.acjx(cellRange.StartRow, cellRange.StartColumn, cellRange.EndRow - cellRange.StartRow + 1, cellRange.EndColumn - cellRange.StartColumn + 1);
            this.ApplyStyle(style, range);
        }

        /// <summary>Gets a cell's  style object.</summary>
        /// <param name="row">Row index.</param>
        /// <param name="column">Column index.</param>
        /// <returns>A <see cref="T:Aspose.Cells.GridDesktop.Data.Style" /> object.</returns>
        /// <example>The following code demostrates getting a style from the specified cell.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// GridStyle style = new GridStyle(new GridStyleFlag(true), 1, 0);
        /// </code></example>
        public Style GetCellStyle(int row, int column)
        {
            return new Style(grid.acjs(row, column));
        }

        /// <summary>
        /// Every SetStyle overload ends here once its block is built, and the flags object is
        /// created fresh on each call.
        /// </summary>
        internal void ApplyStyle(Style style, CellBlock range)
        {
            grid.acjh.aqmk();
            MemberFlags flags = new MemberFlags();
            flags.bwma(true);
            range.bqnu(style.ceam, flags);
        }

        /// <summary>
        /// Gets the first <see cref="T:Aspose.Cells.GridDesktop.Data.GridCell" /> object.
        /// </summary>
        public GridCell FirstCell
        {
            get
            {
                return new GridCell(worksheet, grid.acma());
            }
        }

        /// <summary>Gets the last cell of the cells range.</summary>
        public GridCell LastCell
        {
            get
            {
                return new GridCell(worksheet, grid.aclx());
            }
        }

        /// <summary>Deletes all the formulas.</summary>
        /// <example>The following code demostrates removing all the formulas.
        /// <code>GridWorksheet sheet = grid.Worksheets.ActiveSheet;
        /// sheet.Cells.RemoveFormulas();
        /// </code></example>
        public void RemoveFormulas()
        {
            grid.aclf();
        }

        /// <summary>
        /// Sorts data in the spreadsheet using specified sort key 1.
        /// </summary>
        public void Sort(int startRow, int startColumn, int rows, int columns, int index, bool isAsending, bool isCaseSensitive, bool islefttoright)
        {
            // rows and columns are counts, while the bounds hold inclusive last indexes. For
            // example, startRow 2 with rows 5 covers rows 2 to 6.
            CellAreaBounds range = new CellAreaBounds();
            range.avch = startColumn;
            range.avcf = startRow;
            range.avcg = startRow + rows - 1;
            range.avci = startColumn + columns - 1;
            SortSettings settings = grid.acjh.aqmk().boyo();
            if (isAsending)
                settings.xid(i.Ascending);
            else
                settings.xid(i.Descending);
            settings.xif(isCaseSensitive);
            settings.xie(islefttoright);
            settings.xid(index);
            // The undo action is created and queued before the sort is applied, so it is built
            // while the range still holds its unsorted data. With undo off, nothing is queued on
            // UndoManager.
            if (worksheet.GridDesktop.EnableUndo)
            {
                SortUndoAction cmdSortRange = SortUndoAction.zyg(worksheet, range, settings);
                worksheet.GridDesktop.UndoManager.cebz(cmdSortRange);
            }
            // The sort itself runs last, on the grid over the built range.
            settings.xid(grid, range);
        }

        /// <summary>
        /// Sorts data in the spreadsheet using specified sort key1Index to sortKey3Index.
        /// The default sort order is ascending. 
        /// </summary>
        public void Sort(int startRow, int startColumn, int rows, int columns, int[] indexes, SortOrder[] orders, SortOrientation orientation, bool isCaseSensitive)
        {
            // The bounds are inclusive, as in the other Sort overload: startColumn 1 with columns
            // 3 covers columns 1 to 3.
            CellAreaBounds range = new CellAreaBounds();
            range.avch = startColumn;
            range.avcf = startRow;
            range.avcg = startRow + rows - 1;
            range.avci = startColumn + columns - 1;
            SortSettings settings = grid.acjh.aqmk().boyo();
            // indexes and orders are paired by position. An orders array shorter than indexes
            // throws IndexOutOfRangeException, and an empty indexes adds no keys. Any order other
            // than SortOrder.Ascending becomes descending.
            for (int index = 0; index < indexes.Length; ++index)
                settings.xid(indexes[index], orders[index] == SortOrder.Ascending ? i.Ascending : i.Descending);
            settings.xif(isCaseSensitive);
            settings.xie(orientation == SortOrientation.SortLeftToRight);
            // As above, the undo action is queued before the data is sorted.
            if (worksheet.GridDesktop.EnableUndo)
            {
                SortUndoAction cmdSortRange = SortUndoAction.zyg(worksheet, range, settings);
                worksheet.GridDesktop.UndoManager.cebz(cmdSortRange);
            }
            settings.xid(grid, range);
        }

        /// <summary>
        /// Sorts data like numbers in the spreadsheet using specified sort key1Index to sortKey3Index.
        /// The default sort order is ascending. 
        /// </summary>
        public void SortAsNumber(int startRow, int startColumn, int rows, int columns, int[] indexes, SortOrder[] orders, SortOrientation orientation)
        {
            // The bounds are inclusive last indexes built from the counts, the same as in Sort.
            CellAreaBounds range = new CellAreaBounds();
            range.avch = startColumn;
            range.avcf = startRow;
            range.avcg = startRow + rows - 1;
            range.avci = startColumn + columns - 1;
            SortSettings settings = grid.acjh.aqmk().boyo();
            for (int index = 0; index < indexes.Length; ++index)
                settings.xid(indexes[index], orders[index] == SortOrder.Ascending ? i.Ascending : i.Descending);
            // Unlike the Sort overloads, this one never sets case sensitivity; it calls xig(true)
            // instead.
            settings.xig(true);
            settings.xie(orientation == SortOrientation.SortLeftToRight);
            // The undo action is queued before the sort runs, as in Sort.
            if (worksheet.GridDesktop.EnableUndo)
            {
                SortUndoAction cmdSortRange = SortUndoAction.zyg(worksheet, range, settings);
                worksheet.GridDesktop.UndoManager.cebz(cmdSortRange);
            }
            settings.xid(grid, range);
        }

        /// <summary>Clears all the cell data.</summary>
        public void Clear()
        {
            grid.ackq();
        }

        /// <summary>
        /// Converts the name of a column to its index.Like &quot;A&quot; to 0.
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <returns>The column index(Zero based)</returns>
        public static int ColumnNameToIndex(string columnName)
        {
            return CellNameParser.axcc(columnName);
        }

        /// <summary>Converts the index of a column to its name.</summary>
        /// <param name="column">Column index(Zero based)</param>
        /// <returns> Column name</returns>
        public static string ColumnIndexToName(int column)
        {
            return CellNameParser.axcd(column);
        }

        /// <summary>Converts a cell's position value to its name.</summary>
        /// <param name="row">Row index(Zero based)</param>
        /// <param name="column">Column index(Zero based)</param>
        /// <returns>Cell's name</returns>
        public static string CellIndexToName(int row, int column)
        {
            return CellNameParser.axcc(row, column);
        }

        /// <summary>
        /// Converts a cell's position name to the position value.
        /// </summary>
        /// <param name="cellName">Cell's position name</param>
        /// <param name="row">Row index(Zero based)</param>
        /// <param name="column">Column index(Zero based)</param>
        public static void CellNameToIndex(string cellName, out int row, out int column)
        {
            CellNameParser.axcc(cellName, out row, out column);
        }

        internal void ImportDataTable(System.Data.DataTable table, bool includeHeaders, int firstRow, int firstColumn)
        {
            // The row and column counts passed are those of table itself. A null table throws at
            // table.Rows.
            DataImportOptions options = new DataImportOptions();
            options.asqx(includeHeaders);
            options.asqt((string)null);
            options.asqu(false);
            options.asqv(true);
            options.asqt(table.Rows.Count);
            options.asqu(table.Columns.Count);
            grid.acjq(table, firstRow, firstColumn, options);
        }

        /// <summary>
        /// Unlike ImportDataTable, no options object is built here.
        /// </summary>
        internal void ImportDataView(System.Data.DataView dataView, int firstRow, int firstColumn)
        {
            grid.acjq(dataView, firstRow, firstColumn);
        }

        /// <summary>Copies the source range repeatedly into the target range of the given worksheet.</summary>
        /// <param name="sourceRange">The source cells range to copy</param>
        /// <param name="targetWorksheet">The worksheet that receives the copy</param>
        /// <param name="targetRange">The target range</param>
        /// <param name="options">The paste options</param>
        internal void CopyPatternRange(CellRange sourceRange, Worksheet targetWorksheet, CellRange targetRange, PasteOptions options)
        {
            CellBlock range = grid.acjx(sourceRange.StartRow, sourceRange.StartColumn, sourceRange.Rows, sourceRange.Columns);
            // The target must hold a whole number of copies of the source in both directions,
            // otherwise nothing is copied and no error is raised. For example, a 2 x 3 source
            // fills a 6 x 9 target as 3 x 3 tiles, but a 5 x 9 target is skipped. A source with
            // zero rows or columns throws DivideByZeroException here.
            if (targetRange.Rows % sourceRange.Rows != 0 || targetRange.Columns % sourceRange.Columns != 0)
                return;
            CellBlock target = targetWorksheet.GetSheetData().aqml().acjx(targetRange.StartRow, targetRange.StartColumn, targetRange.Rows, targetRange.Columns);
            // rangeStyler is a single instance shared by every call, so it is set from options
            // immediately before each copy.
            this.rangeStyler.acfk(options);
            target.bqnu(range, this.rangeStyler);
            // This runs only after the copy, and only on the target worksheet.
            targetWorksheet.ReleaseDrawingObjects();
        }
    }
}
