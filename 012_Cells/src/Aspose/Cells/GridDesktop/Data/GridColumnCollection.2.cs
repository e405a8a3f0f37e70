/*
 * Presents a worksheet's columns by wrapping each entry of a column collection in a new GridColumn
 * on every access, including during enumeration. Two reads of the same column therefore give
 * separate wrapper objects over the same record. Two static helpers renumber the integer keys of a
 * SortedList of strings. ShiftKeysUp opens a gap when columns are inserted, and ShiftKeysDown
 * closes it when columns are removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
    #region class GridColumnCollection
    public class GridColumnCollection
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColumnInfoCollection m_ColumnCollection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet m_Worksheet;

        internal GridColumnCollection(Worksheet worksheet, ColumnInfoCollection columnCollection)
        {
            m_ColumnCollection = columnCollection;
            m_Worksheet = worksheet;
        }

        #region Properties
        public GridColumn this[int columnIndex]
        {
            // FilterIndex and _filterValue live in the wrapper, so values set on one returned
            // GridColumn are not seen on one fetched later.
            get { return new GridColumn(m_Worksheet, m_ColumnCollection[columnIndex]); }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new ColumnEnumerator(m_Worksheet, m_ColumnCollection.GetEnumerator());
        }

        public int Count
        {
            get { return m_ColumnCollection.Count; }
        }
        #endregion

        public GridColumn GetColumnByIndex(int index)
        {
            return new GridColumn(m_Worksheet, m_ColumnCollection.GetEntryAt(index));
        }

        /// <summary>
        /// Every key at or above colIndex moves up by count, and a null list is left untouched. For
        /// example, with colIndex 2 and count 1, keys 1, 2 and 3 become 1, 3 and 4.
        /// </summary>
        internal static void ShiftKeysUp(int colIndex, int count, System.Collections.SortedList sortedList)
        {
            int maxCol = 0;
            if (sortedList != null)
            {
                System.Collections.ArrayList indexList = new System.Collections.ArrayList();
                foreach (int col in sortedList.Keys)
                {
                    if (col < colIndex)
                        continue;
                    maxCol = col;
                    indexList.Add(maxCol);
                }

                // Keys are moved from highest to lowest. Going lowest first would move 2 onto 3
                // and overwrite the entry still waiting there.
                indexList.Sort();
                indexList.Reverse();

                foreach (int key in indexList)
                {
                    // Values must be strings, or the cast throws.
                    string text = (string)sortedList[key];
                    sortedList.Remove(key);
                    sortedList[key + count] = text;
                }
            }
        }

        /// <summary>
        /// Moves keys at or after colIndex + count down by count and drops keys from colIndex to colIndex + count - 1, for example
        /// with colIndex 2 and count 1, keys 2 and 5 become just 4.
        /// </summary>
        internal static void ShiftKeysDown(int colIndex, int count, System.Collections.SortedList sortedList)
        {
            int maxCol = 0;
            if (sortedList != null)
            {
                System.Collections.ArrayList indexList = new System.Collections.ArrayList();
                foreach (int col in sortedList.Keys)
                {
                    if (col < colIndex)
                        continue;
                    maxCol = col;
                    indexList.Add(maxCol);
                }
                // Ascending order means each target key below has already been removed or moved,
                // so no entry is overwritten.
                indexList.Sort();
                foreach (int key in indexList)
                {
                    string text = (string)sortedList[key];
                    sortedList.Remove(key);
                    // Keys inside the removed range are dropped rather than moved.
                    if (key >= colIndex + count) sortedList[key - count] = text;
                }
            }
        }
    }
    #endregion
}
