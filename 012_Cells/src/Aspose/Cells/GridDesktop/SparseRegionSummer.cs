/*
 * Computes a sum over a rectangular area by making one pass per entry of aivj over the cells
 * yielded by aivr, keeping one double array per row relative to startRow and startColumn. On the
 * first pass, visited cells get aivt and skipped cells get aivq; later passes multiply the stored
 * values by those factors instead. Null rows are skipped when multiplying and summing. After each
 * pass but the last, TrimRegion shrinks the bounds to rows and columns still holding nonzero
 * values. Evaluate finally sums what remains.
 */
namespace Aspose.Cells.GridDesktop
{
    internal sealed class SparseRegionSummer : SolverBase
    {
        /// <summary>
        /// One array per region row, indexed from startRow; null marks a row holding no values,
        /// which adds nothing to the sum.
        /// </summary>
        private readonly double[][] rows;
        private readonly int startRow;
        private readonly int startColumn;
        /// <summary>
        /// Size of the area walked by scanRow and scanColumn in aivo mode; these do not bound the
        /// arrays.
        /// </summary>
        private readonly int areaHeight;
        private readonly int areaWidth;
        private double[] currentRow;
        /// <summary>
        /// Absolute position of the current top-left cell, kept in step with topRow and leftColumn
        /// after each trim.
        /// </summary>
        private int firstRow;
        private int firstColumn;
        /// <summary>
        /// Region bounds relative to the start: topRow, leftColumn and bottomRow are inclusive,
        /// columnEnd is exclusive.
        /// </summary>
        private int topRow;
        private int leftColumn;
        private int bottomRow;
        private int columnEnd;
        /// <summary>
        /// Cursor cell relative to the region start, set by Evaluate before MoveToTarget.
        /// </summary>
        private int targetRow;
        private int targetColumn;
        private int cursorRow;
        private int cursorColumn;
        /// <summary>
        /// Write position in rows; cells before it in this pass have already been filled or
        /// multiplied.
        /// </summary>
        private int row;
        private int column;
        /// <summary>
        /// Scan position in an areaWidth-wide grid, advanced by AdvanceScanCell.
        /// </summary>
        private int scanRow;
        private int scanColumn;

        public SparseRegionSummer(ICursor[] cursors, EvalContext context, int startRow, int startColumn, int endRow, int endColumn, int areaHeight, int areaWidth) : base(cursors, context)
        {
            this.startRow = startRow;
            this.startColumn = startColumn;
            this.areaHeight = areaHeight;
            this.areaWidth = areaWidth;
            this.firstRow = startRow;
            this.firstColumn = startColumn;
            this.topRow = 0;
            this.leftColumn = 0;
            // Example: startRow 10, endRow 14, startColumn 2, endColumn 4 give bottomRow 4,
            // columnEnd 3 and five row slots.
            this.bottomRow = endRow - startRow;
            this.columnEnd = ((endColumn - startColumn) + 1);
            this.rows = new double[this.bottomRow + 1][];
        }

        /// <summary>
        /// Resets positions at the start of each pass. No cell can come before absolute row 0, so a
        /// region starting there is entered at once through aivm.
        /// </summary>
        protected override void yza()
        {
            base.yza();
            this.row = 0;
            this.column = 0;
            this.scanRow = 0;
            this.scanColumn = 0;
            if (this.firstRow == 0)
            {
                this.aivm = true;
            }
            else
            {
                this.aivm = false;
            }
        }

        /// <summary>
        /// Completes the current row from column to columnEnd when the cursor moves on. With aivp,
        /// a partly written row is padded with aivq and an untouched row is dropped. On the first
        /// pass the row is created if needed and padded with aivq. Later passes multiply the
        /// remaining cells by aivq, and a null row stays null.
        /// </summary>
        private void FinishRow()
        {
            if (this.aivp)
            {
                if (this.column > this.leftColumn)
                {
                    ArrayHelper.Fill(this.currentRow, this.column, this.columnEnd, this.aivq);
                    return;
                }
                this.rows[this.row] = null;
                return;
            }
            if (this.aivl)
            {
                if (this.column == this.leftColumn)
                {
                    this.currentRow = new double[this.columnEnd];
                    this.rows[this.row] = this.currentRow;
                }
                ArrayHelper.Fill(this.currentRow, this.column, this.columnEnd, this.aivq);
                return;
            }
            if (this.column == this.leftColumn)
            {
                this.currentRow = this.rows[this.row];
                if (this.currentRow == null)
                {
                    return;
                }
            }
            do
            {
                this.currentRow[this.column] *= this.aivq;
                this.column++;
            }
            while (this.column < this.columnEnd);
        }

        /// <summary>
        /// Completes the rest of the region after the cursor leaves it or the pass ends, then marks
        /// the region done (aivm false, aivn true). Returns true only after aivu(), when aivp is
        /// set and no cell of the region was reached.
        /// </summary>
        private bool Finish()
        {
            if (this.aivp)
            {
                // With aivp, rows below are excluded by lowering bottomRow rather than filled: a
                // partly written row becomes the last row, otherwise the row before it does.
                if (this.column > this.leftColumn)
                {
                    this.bottomRow = this.row;
                    ArrayHelper.Fill(this.currentRow, this.column, this.columnEnd, this.aivq);
                }
                else if (this.row > this.topRow)
                {
                    this.bottomRow = this.row - 1;
                }
                else
                {
                    this.aivu();
                    return true;
                }
            }
            else if (this.aivl)
            {
                // First pass: the current row is padded, and each row below is allocated and
                // filled with aivq.
                if (this.column == this.leftColumn)
                {
                    this.currentRow = new double[this.columnEnd];
                    this.rows[this.row] = this.currentRow;
                }
                ArrayHelper.Fill(this.currentRow, this.column, this.columnEnd, this.aivq);
                while (this.row < this.bottomRow)
                {
                    this.row++;
                    this.currentRow = new double[this.columnEnd];
                    this.rows[this.row] = this.currentRow;
                    ArrayHelper.Fill(this.currentRow, this.leftColumn, this.columnEnd, this.aivq);
                }
            }
            else
            {
                if (this.column > this.leftColumn)
                {
                    do
                    {
                        this.currentRow[this.column] *= this.aivq;
                        this.column++;
                    }
                    while (this.column < this.columnEnd);
                }
                else
                {
                    // An untouched current row is stepped back so the loop below multiplies it
                    // from leftColumn, along with every later non-null row.
                    this.row--;
                }
                while (this.row < this.bottomRow)
                {
                    this.row++;
                    this.currentRow = this.rows[this.row];
                    if (this.currentRow != null)
                    {
                        this.column = this.leftColumn;
                        while (this.column < this.columnEnd)
                        {
                            this.currentRow[this.column] *= this.aivq;
                            this.column++;
                        }
                    }
                }
            }
            this.aivm = false;
            this.aivn = true;
            return false;
        }

        /// <summary>
        /// Handles a row that the cursor skipped entirely. On the first pass it is filled with aivq
        /// unless aivp is set. On later passes it is multiplied, unless an earlier pass nulled it.
        /// </summary>
        private void ProcessFullRow()
        {
            if (this.aivl)
            {
                if (!this.aivp)
                {
                    this.currentRow = new double[this.columnEnd];
                    this.rows[this.row] = this.currentRow;
                    ArrayHelper.Fill(this.currentRow, this.leftColumn, this.columnEnd, this.aivq);
                }
                return;
            }
            // On later passes, aivp drops the row instead of multiplying it.
            if (this.aivp)
            {
                this.rows[this.row] = null;
                return;
            }
            this.currentRow = this.rows[this.row];
            if (this.currentRow == null)
            {
                return;
            }
            this.column = this.leftColumn;
            while (this.column < this.columnEnd)
            {
                this.currentRow[this.column] *= this.aivq;
                this.column++;
            }
        }

        /// <summary>
        /// Moves the write position to the start of targetRow: finishes the current row, processes
        /// each row in between as fully skipped, and sets column to leftColumn. Example: at row 2,
        /// column 1 with targetRow 5, row 2 is finished from column 1, rows 3 and 4 are processed
        /// whole, and writing resumes at row 5.
        /// </summary>
        private void AdvanceToTargetRow()
        {
            this.FinishRow();
            this.row++;
            while (this.row < this.targetRow)
            {
                this.ProcessFullRow();
                this.row++;
            }
            this.column = this.leftColumn;
        }

        /// <summary>
        /// Treats cells from column up to, but not including, targetColumn as skipped. They are
        /// filled with aivq on the first pass, allocating the row when it starts at leftColumn, and
        /// multiplied by aivq later. It is called only when targetColumn &gt; column, which the
        /// do-while relies on. On later passes a null row is left alone and column does not move.
        /// </summary>
        private void AdvanceToTargetColumn()
        {
            if (this.aivl)
            {
                if (this.column == this.leftColumn)
                {
                    this.currentRow = new double[this.columnEnd];
                    this.rows[this.row] = this.currentRow;
                }
                ArrayHelper.Fill(this.currentRow, this.column, this.targetColumn, this.aivq);
                this.column = this.targetColumn;
                return;
            }
            if (this.column == this.leftColumn)
            {
                this.currentRow = this.rows[this.row];
                if (this.currentRow == null)
                {
                    return;
                }
            }
            do
            {
                this.currentRow[this.column] *= this.aivq;
                this.column++;
            }
            while (this.column < this.targetColumn);
        }

        /// <summary>
        /// Writes the cursor's cell: stores aivt on the first pass or multiplies the stored value
        /// by aivt later. It then advances column, wraps to the next row at columnEnd, and marks
        /// the region done after its last cell.
        /// </summary>
        private void ApplyAtTarget()
        {
            if (this.aivl)
            {
                if (this.targetColumn == this.leftColumn)
                {
                    this.currentRow = new double[this.columnEnd];
                    this.rows[this.targetRow] = this.currentRow;
                }
                this.currentRow[this.targetColumn] = this.aivt;
            }
            else
            {
                // A null row has nothing to multiply, so the position jumps to the next non-null
                // row without advancing column; the region is marked done when no such row
                // remains.
                if ((this.targetColumn == this.leftColumn) || (this.currentRow == null))
                {
                    this.currentRow = this.rows[this.row];
                    if (this.currentRow == null)
                    {
                        if (this.row == this.bottomRow)
                        {
                            this.aivm = false;
                            this.aivn = true;
                            return;
                        }
                        this.row++;
                        do
                        {
                            this.currentRow = this.rows[this.row];
                            if (this.currentRow != null)
                            {
                                this.column = this.leftColumn;
                                return;
                            }
                            this.row++;
                        }
                        while (this.row <= this.bottomRow);
                        this.aivm = false;
                        this.aivn = true;
                        return;
                    }
                }
                this.currentRow[this.targetColumn] *= this.aivt;
            }
            this.column++;
            if (this.column == this.columnEnd)
            {
                if (this.row == this.bottomRow)
                {
                    this.aivm = false;
                    this.aivn = true;
                    return;
                }
                this.row++;
                this.column = this.leftColumn;
            }
        }

        /// <summary>
        /// Runs after each pass. It completes any unfinished part of the region through Finish,
        /// then, except after the last pass, shrinks the bounds to rows and columns still holding
        /// nonzero values, nulling rows of zeros. Returns true when evaluation must stop: aivw()
        /// returned true, or aivu() was called because nothing remains.
        /// </summary>
        private bool TrimRegion()
        {
            this.aivl = false;
            if (this.aivm)
            {
                if (this.aivo && this.aivw())
                {
                    return true;
                }
                this.Finish();
            }
            else if (!this.aivn)
            {
                if (this.aivo && this.aivw())
                {
                    return true;
                }
                // With aivp and no cell of the region reached, aivu() is called, as Finish would
                // do from the top-left corner.
                if (this.aivp)
                {
                    this.aivu();
                    return true;
                }
                this.row = this.topRow;
                this.column = this.leftColumn;
                this.Finish();
            }
            else if (this.aivo && (this.row < this.areaHeight) && this.aivw())
            {
                return true;
            }
            // The last pass skips trimming; the final sum skips null rows, and zero cells add
            // nothing.
            if (this.aivk == this.aivj.Length - 1)
            {
                return false;
            }
            int lastColumn = this.columnEnd - 1;
            // Single-column region: null or zero rows are dropped from the top, then from the
            // bottom. The bottom loop stops at the latest at topRow, whose cell was just found
            // nonzero.
            if (this.leftColumn == lastColumn)
            {
                bool found = false;
                do
                {
                    if (this.rows[this.topRow] != null)
                    {
                        if (this.rows[this.topRow][this.leftColumn] != 0.0)
                        {
                            found = true;
                            break;
                        }
                        this.rows[this.topRow] = null;
                    }
                    this.topRow++;
                }
                while (this.topRow <= this.bottomRow);
                if (!found)
                {
                    this.aivu();
                    return true;
                }
                if (this.topRow < this.bottomRow)
                {
                    while (true)
                    {
                        if (this.rows[this.bottomRow] != null)
                        {
                            if (this.rows[this.bottomRow][this.leftColumn] != 0.0)
                            {
                                break;
                            }
                            this.rows[this.bottomRow] = null;
                        }
                        this.bottomRow--;
                    }
                }
            }
            else
            {
                // Multi-column region, scanned from the top. While searchLeft is set, each row's
                // leftmost nonzero cell can lower minColumn, its rightmost can raise maxColumn,
                // and a row with no nonzero cell is nulled. Once a nonzero sits in leftColumn the
                // left edge cannot move, so only the right edge is searched; once that reaches
                // lastColumn, only the bottom is trimmed.
                int minColumn = this.columnEnd;
                int maxColumn = this.leftColumn;
                int newTop = this.topRow;
                int newBottom = this.topRow - 1;
                bool firstPending = true;
                bool searchLeft = true;
                bool searchRight = true;
                for (int index = this.topRow; index <= this.bottomRow; index++)
                {
                    this.currentRow = this.rows[index];
                    if (this.currentRow == null)
                    {
                        continue;
                    }
                    if (searchLeft)
                    {
                        if (this.currentRow[this.leftColumn] != 0.0)
                        {
                            newBottom = index;
                            if (firstPending)
                            {
                                firstPending = false;
                                newTop = index;
                            }
                            minColumn = this.leftColumn;
                            searchLeft = false;
                        }
                        else
                        {
                            bool found = false;
                            // The do-while reads leftColumn + 1 before any bound check; this
                            // branch always has at least two columns, so that cell exists.
                            int col = this.leftColumn + 1;
                            do
                            {
                                if (this.currentRow[col] != 0.0)
                                {
                                    if (col < minColumn)
                                    {
                                        minColumn = col;
                                    }
                                    newBottom = index;
                                    if (firstPending)
                                    {
                                        firstPending = false;
                                        newTop = index;
                                    }
                                    found = true;
                                    break;
                                }
                                col++;
                            }
                            while (col != this.columnEnd);
                            if (!found)
                            {
                                this.rows[index] = null;
                            }
                        }
                        if (searchRight && (newBottom == index))
                        {
                            if (this.currentRow[lastColumn] != 0.0)
                            {
                                searchRight = false;
                                maxColumn = lastColumn;
                            }
                            else
                            {
                                int col = lastColumn - 1;
                                // Only columns right of the current maxColumn are checked, since
                                // nothing at or left of it can widen the region.
                                while (col > maxColumn)
                                {
                                    if (this.currentRow[col] != 0.0)
                                    {
                                        maxColumn = col;
                                        break;
                                    }
                                    col--;
                                }
                            }
                        }
                    }
                    else if (searchRight)
                    {
                        if (this.currentRow[lastColumn] != 0.0)
                        {
                            newBottom = index;
                            if (firstPending)
                            {
                                firstPending = false;
                                newTop = index;
                            }
                            maxColumn = lastColumn;
                            searchRight = false;
                        }
                        else
                        {
                            bool found = false;
                            int col = lastColumn - 1;
                            do
                            {
                                if (this.currentRow[col] != 0.0)
                                {
                                    if (col > maxColumn)
                                    {
                                        maxColumn = col;
                                    }
                                    newBottom = index;
                                    if (firstPending)
                                    {
                                        firstPending = false;
                                        newTop = index;
                                    }
                                    found = true;
                                    break;
                                }
                                col--;
                            }
                            while (col >= this.leftColumn);
                            if (!found)
                            {
                                this.rows[index] = null;
                            }
                        }
                    }
                    // Both edges are at their limits, so later rows cannot change the columns.
                    // All-zero rows are dropped from the bottom up to the first with a nonzero,
                    // stopping just above index, which holds one.
                    if (!searchLeft && !searchRight)
                    {
                        if (index >= this.bottomRow)
                        {
                            break;
                        }
                        newBottom = this.bottomRow;
                        do
                        {
                            if (this.rows[newBottom] != null)
                            {
                                if (this.RowHasNonZero(this.rows[newBottom]))
                                {
                                    break;
                                }
                                this.rows[newBottom] = null;
                            }
                            newBottom--;
                        }
                        while (newBottom != index);
                        break;
                    }
                }
                // Example: a 4×4 region with nonzero cells only at (1,2) and (2,1) has rows 0 and
                // 3 nulled, and its bounds become rows 1–2, leftColumn 1, columnEnd 3. If no row
                // held a nonzero, newTop stays above newBottom and aivu() is called.
                if (newTop > newBottom)
                {
                    this.aivu();
                    return true;
                }
                this.topRow = newTop;
                this.bottomRow = newBottom;
                this.leftColumn = minColumn;
                this.columnEnd = maxColumn + 1;
            }
            // Absolute start positions follow the trimmed bounds, so later passes compare cursor
            // rows against the new top row.
            this.firstRow = this.topRow + this.startRow;
            this.firstColumn = this.leftColumn + this.startColumn;
            this.aivl = false;
            return false;
        }

        /// <summary>
        /// Routes one cursor cell by its column relative to the region. Right of columnEnd, aivy()
        /// is consulted and the rest of the row counts as skipped. Left of leftColumn, aivy() is
        /// consulted and rows before targetRow are completed. Inside, aivx() is consulted, the gap
        /// up to the cell is processed, and ApplyAtTarget writes the cell. Returns true when
        /// evaluation must stop.
        /// </summary>
        private bool MoveToTarget()
        {
            if (this.targetColumn >= this.columnEnd)
            {
                if (this.aivy())
                {
                    return true;
                }
                if (this.targetRow == this.bottomRow)
                {
                    return this.Finish();
                }
                // targetRow is moved past the cursor's row, so AdvanceToTargetRow completes that
                // row too and stops at the start of the next; on bottomRow, Finish ends the region
                // instead.
                this.targetRow++;
                this.AdvanceToTargetRow();
            }
            else if (this.targetColumn < this.leftColumn)
            {
                if (this.aivy())
                {
                    return true;
                }
                if (this.targetRow > this.row)
                {
                    this.AdvanceToTargetRow();
                }
            }
            else
            {
                if (this.aivx())
                {
                    return true;
                }
                if (this.targetRow > this.row)
                {
                    this.AdvanceToTargetRow();
                }
                if (this.targetColumn > this.column)
                {
                    this.AdvanceToTargetColumn();
                }
                this.ApplyAtTarget();
            }
            return false;
        }

        /// <summary>
        /// Steps the scan position one cell in row-major order over a grid width cells wide; for
        /// example, width 3 turns (0, 2) into (1, 0).
        /// </summary>
        private void AdvanceScanCell(int width)
        {
            this.scanColumn++;
            if (this.scanColumn == width)
            {
                this.scanRow++;
                this.scanColumn = 0;
            }
        }

        /// <summary>
        /// Returns true when any cell of the row between leftColumn and columnEnd is nonzero.
        /// </summary>
        private bool RowHasNonZero(double[] values)
        {
            for (int col = this.leftColumn; col < this.columnEnd; col++)
            {
                if (values[col] != 0.0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs one pass per entry of aivj, starting with aivl set so the first pass fills the
        /// arrays. For each cursor cell, aivm sends it to MoveToTarget, aivn means the region is
        /// already done, and neither means the region has not been reached yet. Any helper
        /// returning true ends evaluation with aivs.
        /// </summary>
        public override Cell2 Evaluate()
        {
            this.aivk = 0;
            this.aivl = true;
            while (this.aivk < this.aivj.Length)
            {
                this.yza();
                while (this.aivr.MoveNext())
                {
                    // With aivo, each cell is first compared with the scan position. A cell ahead
                    // of it goes to aivw(), which can end evaluation; otherwise the scan position
                    // steps one cell.
                    if (this.aivo)
                    {
                        if (this.aivm)
                        {
                            this.cursorRow = this.aivr.CurrentRow();
                            if (this.cursorRow > this.scanRow)
                            {
                                if (this.aivw())
                                {
                                    return this.aivs;
                                }
                                this.targetRow = this.cursorRow - this.startRow;
                                // A cell below bottomRow means the region has been passed: aivy()
                                // handles the cell and Finish completes the region, and either
                                // returning true ends evaluation.
                                if (this.targetRow > this.bottomRow)
                                {
                                    if (!this.aivy() && !this.Finish())
                                    {
                                        continue;
                                    }
                                    return this.aivs;
                                }
                                this.cursorColumn = this.aivr.CurrentColumn();
                            }
                            else
                            {
                                // A cell not on a later row than the scan position is routed with
                                // the current write row as its target row.
                                this.targetRow = this.row;
                                this.cursorColumn = this.aivr.CurrentColumn();
                                if (this.cursorColumn > this.scanColumn)
                                {
                                    if (this.aivw())
                                    {
                                        return this.aivs;
                                    }
                                }
                                else
                                {
                                    this.AdvanceScanCell(this.areaWidth);
                                }
                            }
                            this.targetColumn = this.cursorColumn - this.startColumn;
                            if (this.MoveToTarget())
                            {
                                return this.aivs;
                            }
                        }
                        else if (this.aivn)
                        {
                            if ((this.aivr.CurrentRow() > this.scanRow) || (this.aivr.CurrentColumn() > this.scanColumn))
                            {
                                if (this.aivw())
                                {
                                    return this.aivs;
                                }
                            }
                            else
                            {
                                this.AdvanceScanCell(this.areaWidth);
                            }
                            if (this.aivy())
                            {
                                return this.aivs;
                            }
                        }
                        else
                        {
                            this.cursorRow = this.aivr.CurrentRow();
                            if (this.cursorRow > this.scanRow)
                            {
                                if (this.aivw())
                                {
                                    return this.aivs;
                                }
                                this.cursorColumn = this.aivr.CurrentColumn();
                            }
                            else
                            {
                                this.cursorColumn = this.aivr.CurrentColumn();
                                if (this.cursorColumn > this.scanColumn)
                                {
                                    if (this.aivw())
                                    {
                                        return this.aivs;
                                    }
                                }
                                else
                                {
                                    this.AdvanceScanCell(this.areaWidth);
                                }
                            }
                            // Cells above the region's first absolute row go to aivy(). The first
                            // cell at or below it enters the region by setting aivm and is routed
                            // through MoveToTarget.
                            if (this.cursorRow < this.firstRow)
                            {
                                if (this.aivy())
                                {
                                    return this.aivs;
                                }
                            }
                            else
                            {
                                this.targetRow = this.cursorRow - this.startRow;
                                if (this.targetRow > this.bottomRow)
                                {
                                    if (this.aivy() || this.Finish())
                                    {
                                        return this.aivs;
                                    }
                                }
                                else
                                {
                                    this.aivm = true;
                                    this.targetColumn = this.cursorColumn - this.startColumn;
                                    if (this.MoveToTarget())
                                    {
                                        return this.aivs;
                                    }
                                }
                            }
                        }
                    }
                    else if (this.aivm)
                    {
                        // Inside the region without aivo, every cell is routed directly by its
                        // position relative to the start.
                        this.targetRow = this.aivr.CurrentRow() - this.startRow;
                        this.targetColumn = this.aivr.CurrentColumn() - this.startColumn;
                        if (this.MoveToTarget())
                        {
                            return this.aivs;
                        }
                    }
                    else if (this.aivn)
                    {
                        // The region is done for this pass, so the remaining cells only go to
                        // aivy().
                        if (this.aivy())
                        {
                            return this.aivs;
                        }
                    }
                    else
                    {
                        this.cursorRow = this.aivr.CurrentRow();
                        if (this.cursorRow < this.firstRow)
                        {
                            if (this.aivy())
                            {
                                return this.aivs;
                            }
                        }
                        else
                        {
                            this.targetRow = this.cursorRow - this.startRow;
                            if (this.targetRow > this.bottomRow)
                            {
                                if (this.aivy() || this.Finish())
                                {
                                    return this.aivs;
                                }
                            }
                            else
                            {
                                this.aivm = true;
                                this.targetColumn = this.aivr.CurrentColumn() - this.startColumn;
                                if (this.MoveToTarget())
                                {
                                    return this.aivs;
                                }
                            }
                        }
                    }
                }
                if (this.TrimRegion())
                {
                    return this.aivs;
                }
                this.aivk++;
            }
            // Null rows add nothing, and each remaining row adds its cells from leftColumn up to
            // columnEnd. topRow serves as the loop counter and is advanced while summing.
            double sum = 0.0;
            while (this.topRow <= this.bottomRow)
            {
                if (this.rows[this.topRow] != null)
                {
                    sum += StatisticsHelper.Sum(this.rows[this.topRow], this.leftColumn, this.columnEnd);
                }
                this.topRow++;
            }
            return new NumberValue(sum);
        }
    }
}
