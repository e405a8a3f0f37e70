using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Holds the per-cell controls of one worksheet keyed by the packed grid index of their
    /// position, so each position maps to at most one control and the key must be recomputed
    /// whenever a control's row or column changes.
    /// </summary>
    public class CellRelativeCollection
    {
        #region cell
        /// <summary>
        /// The Worksheet whose cells are used to initialize this collection.
        /// </summary>
        internal Worksheet worksheet;
        /// <summary>
        /// The hashtable used to index the relative cells.
        /// </summary>
        internal Hashtable cellMap = new Hashtable();
        /// <summary>
        /// Constructs the collection using the Worksheet's cells.
        /// </summary>
        /// <param name="ws">The worksheet.</param>
        internal CellRelativeCollection(Worksheet ws)
        {
            worksheet = ws;
        }

        /// <summary>
        ///  find the user cell on row'th, column'th
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">column</param>
        /// <returns>Return User define cell</returns>
        internal CellRelative GetCell(int row, int col)
        {
            // Only the case where both indexes are negative is rejected; a negative row with a
            // non-negative column still builds a key and is looked up, which is how whole-column
            // controls with row -1 are found.
            if (row < 0 && col < 0)
            {
                return null;
            }

            // The same packing must be used on every add, lookup and removal, or a control becomes
            // unreachable under its old key.
            uint key = CellKey.GetGridIndex(row, col);

            // A missing position gives null rather than an exception, so callers must test for
            // null.
            if (cellMap.Contains(key))
            {
                return (CellRelative)cellMap[key];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Remove
        /// <summary>
        /// Method to remove a cell with given cell name
        /// </summary>
        /// <param name="cellName">It should be in "A1" format. Examples "A1", "E10" </param>
        public void Remove(string cellName)
        {

            int row, col;
            // The name is turned into zero-based indexes by the worksheet before removal.
            worksheet.ParseCellName(cellName, out row, out col);


            this.Remove(row, col);

        }

        /// <summary>
        /// Method to remove a cell at given row and col indexes.
        /// </summary>
        /// <param name="row">The row index of the cell.First row index is 0.</param>
        /// <param name="col">The column index of the cell.First col index is 0.</param>
        public virtual void Remove(int row, int col)
        {
            uint key = CellKey.GetGridIndex(row, col);

            // Repaint only when something was actually removed; removing an empty position does
            // nothing.
            if (cellMap.Contains(key))
            {
                //Gets the cell with index from the hashtable and removes it.
                cellMap.Remove(key);
                worksheet.GridDesktop.Invalidate();
            }
        }
        #endregion

        #region RemoveRow
        /// <summary>
        /// Delete the given row contain cell.
        /// </summary>
        /// <param name="row">The row of worksheet.</param>
        internal void RemoveRow(int row)
        {
            uint key;
            ArrayList arr = new ArrayList();
            // Matches are gathered first and removed afterwards because a Hashtable cannot be
            // changed while its keys are being enumerated.
            foreach (uint i in cellMap.Keys)
            {
                key = i;
                //Gets the item from the key.
                if (CellKey.GetRowByGridId(key) == row)
                {
                    //found one.
                    //save key.
                    arr.Add(cellMap[key]);
                }
            }
            foreach (CellRelative r in arr)
            {
                // Removal goes through Remove so each deleted control also triggers a repaint.
                this.Remove(r.GetRow(), r.GetColumn());
            }
        }
        #endregion

        #region RemoveColumn
        /// <summary>
        /// Delete the given column contain cell.
        /// </summary>
        /// <param name="col">The column of worksheet.</param>
        internal void RemoveColumn(int col)
        {
            uint key;
            ArrayList arr = new ArrayList();

            // Collected first for the same reason as in RemoveRow: the key collection must not
            // change during enumeration.
            foreach (uint i in cellMap.Keys)
            {
                key = i;
                //Gets the item from the key.
                if (CellKey.GetColByGridId(key) == col)
                {
                    //found one.
                    //save key.
                    arr.Add(cellMap[key]);
                }
            }
            foreach (CellRelative r in arr)
            {
                this.Remove(r.GetRow(), r.GetColumn());
            }
        }
        #endregion

        #region InsertCells
        /// <summary>
        /// Shifts the cells behind an inserted row or column.
        /// </summary>
        /// <param name="row">The inserted row index, negative when a column is inserted.</param>
        /// <param name="col">The inserted column index, negative when a row is inserted.</param>
        internal void InsertCells(int row, int col)
        {
            CellRelative r;
            ArrayList arr;
            uint key;

            // A negative row means a column was inserted, so every control at or to the right of
            // that column moves one column right; for example, inserting at column 2 moves a
            // control from column 5 to column 6.
            if (row < 0)
            {
                arr = new ArrayList();
                foreach (uint v in cellMap.Keys)
                {
                    key = (uint)v;
                    if (CellKey.GetColByGridId(key) >= col)
                    {
                        //found one
                        //add it to the removal list.
                        arr.Add(cellMap[key]);
                    }
                }
                // All moved entries are removed before any is re-added, otherwise a shifted key
                // could collide with an entry not yet moved and Hashtable.Add would throw on the
                // duplicate.
                foreach (CellRelative o in arr)
                {
                    //remove it from the hashtable.
                    key = CellKey.GetGridIndex(o.GetRow(), o.GetColumn());
                    cellMap.Remove(key);
                }
                foreach (CellRelative w in arr)
                {
                    r = w;
                    //change the column index
                    r.SetColumn(r.GetColumn() + 1);
                    key = CellKey.GetGridIndex(r.GetRow(), r.GetColumn());

                    //insert it again.
                    cellMap.Add(key, r);
                }
            }
            // A negative column means a row was inserted, so controls at or below that row move
            // down by one.
            if (col < 0)
            {
                arr = new ArrayList();
                foreach (uint v in cellMap.Keys)
                {
                    key = (uint)v;
                    if (CellKey.GetRowByGridId(key) >= row)
                    {
                        //found one
                        //add it to the removal list.
                        arr.Add(cellMap[key]);
                    }
                }
                foreach (CellRelative o in arr)
                {
                    key = CellKey.GetGridIndex(o.GetRow(), o.GetColumn());

                    //remove it from the hashtable.
                    cellMap.Remove(key);
                }
                foreach (CellRelative w in arr)
                {
                    r = w;
                    //change the row index
                    r.SetRow(r.GetRow() + 1);

                    key = CellKey.GetGridIndex(r.GetRow(), r.GetColumn());

                    //insert it again.
                    cellMap.Add(key, r);
                }
            }
        }
        #endregion

        #region DeleteCells
        /// <summary>
        /// Shifts the cells behind a deleted row or column.
        /// </summary>
        /// <param name="row">The deleted row index, negative when a column is deleted.</param>
        /// <param name="col">The deleted column index, negative when a row is deleted.</param>
        internal void DeleteCells(int row, int col)
        {
            CellRelative r;
            ArrayList arr;
            uint key;

            // For a deleted column only controls strictly right of it move left; controls in the
            // deleted column itself are expected to be cleared first with RemoveColumn, or they
            // would stay on the new occupant of that index.
            if (row < 0)
            {
                arr = new ArrayList();
                foreach (uint v in cellMap.Keys)
                {
                    key = (uint)v;
                    if (CellKey.GetColByGridId(key) > col)
                    {
                        //found one
                        //add it to the removal list.
                        arr.Add(cellMap[key]);
                    }
                }
                // Removing every key before re-adding keeps a control moving from column 6 to 5
                // from colliding with the one still sitting at 5.
                foreach (CellRelative o in arr)
                {
                    //remove it from the hashtable.
                    key = CellKey.GetGridIndex(o.GetRow(), o.GetColumn());
                    cellMap.Remove(key);
                }
                foreach (CellRelative w in arr)
                {
                    r = w;
                    //change the column index
                    r.SetColumn(r.GetColumn() - 1);
                    key = CellKey.GetGridIndex(r.GetRow(), r.GetColumn());

                    //insert it again.
                    cellMap.Add(key, r);
                }
            }
            // For a deleted row, controls strictly below it move up by one.
            if (col < 0)
            {
                arr = new ArrayList();
                foreach (uint v in cellMap.Keys)
                {
                    key = (uint)v;
                    if (CellKey.GetRowByGridId(key) > row)
                    {
                        //found one
                        //add it to the removal list.
                        arr.Add(cellMap[key]);
                    }
                }
                foreach (CellRelative o in arr)
                {
                    key = CellKey.GetGridIndex(o.GetRow(), o.GetColumn());

                    //remove it from the hashtable.
                    cellMap.Remove(key);
                }
                foreach (CellRelative w in arr)
                {
                    r = w;
                    //change the row index
                    r.SetRow(r.GetRow() - 1);

                    key = CellKey.GetGridIndex(r.GetRow(), r.GetColumn());

                    //insert it again.
                    cellMap.Add(key, r);
                }
            }
        }
        #endregion

        #region SwapCells

        /// <summary>
        /// It will exchange the two rows and columns indexes of the two given cells.
        /// </summary>
        /// <param name="row1">The Row index of the first cell.</param> 
        /// <param name="column1">The Column index of the first cell.</param> 
        /// <param name="row2">The Row index of the second cell.</param> 
        /// <param name="column2">The Column index of the second cell.</param> 
        internal void SwapCells(int row1, int column1, int row2, int column2)
        {
            // Both cells are read before either is removed, since removal clears the map entries
            // being swapped.
            CellRelative destRelative = GetCell(row1, column1);
            CellRelative sourceRelative = GetCell(row2, column2);

            if (destRelative != null)
            {
                // Copies are moved instead of the originals so the new entries do not share state
                // with objects that were just removed.
                destRelative = destRelative.Clone();
            }
            if (sourceRelative != null)
            {
                sourceRelative = sourceRelative.Clone();
            }

            // Both positions are cleared first so the two Add calls below cannot hit an existing
            // key; an empty side simply leaves the other position empty.
            Remove(row1, column1);
            Remove(row2, column2);

            if (destRelative != null)
            {
                destRelative.SetRow(row2);
                destRelative.SetColumn(column2);
                uint indexCode = CellKey.GetGridIndex(row2, column2);
                cellMap.Add(indexCode, destRelative);
            }

            if (sourceRelative != null)
            {
                sourceRelative.SetRow(row1);
                sourceRelative.SetColumn(column1);
                uint indexCode = CellKey.GetGridIndex(row1, column1);
                cellMap.Add(indexCode, sourceRelative);
            }
        }
        #endregion
    }
}
