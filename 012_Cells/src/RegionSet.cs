using System;

using System.Collections;
using System.Text;

/// <summary>
/// Maintains a set of cells, kept as single cells grouped under a short key and as rectangular ranges.
/// </summary>
internal sealed class RegionSet
{
    /*
    Single cells are kept per key: cellsIndicesSTORE holds the sorted keys, and for each of them
    cellDataSTORE holds an array whose element 0 is the number of values and whose following
    elements are the sorted values. Runs of adjacent cells are folded into rectangles kept in
    rangesDataSTORE, sorted by their start.
    */

    #region Private fields

    /// <summary>
    /// Maintains the number of rectangles.
    /// </summary>
    private int rangeDataSz = 0;

    /// <summary>
    /// Sorted short keys, one for each element of cellDataSTORE.
    /// </summary>
    private short[] cellsIndicesSTORE;

    /// <summary>
    /// For each key, element 0 holds the number of values and the following elements hold the sorted values.
    /// </summary>
    private int[][] cellDataSTORE;

    /// <summary>
    /// Maintains the number of elements stored in the cellsIndicesSTORE and cellDataSTORE structures.
    /// Indices to these structures are never valid value of cellsIndicesSz or higher.
    /// </summary>
    private int cellsIndicesSz = 0;

    /// <summary>
    /// Array of rectangles.
    /// </summary>
    private CellRange6[] rangesDataSTORE;

    /// <summary>
    /// Whether cells were added since the contents were last reorganized.
    /// </summary>
    private bool organized = false;

    #endregion

    #region Internal methods

    /// <summary>
    /// Determines if the specified cell is in this area.
    /// </summary>
    /// <param name="row">The row for the cell.</param>
    /// <param name="col">The column for the cell.</param>
    /// <returns>Whether the cell (row, col) is in this area.</returns>
    public bool Contains(int row, int col)
    {
        // Single cells are checked first because a key lookup is a binary search; the rectangles
        // may need a linear scan.
        if (cellsIndicesSz > 0)
        {
            // The column is cast to short because keys are stored as shorts; a column outside the
            // short range wraps and can match a different key.
            int index = System.Array.BinarySearch(cellsIndicesSTORE, 0, cellsIndicesSz, (short)col);
            if (index > -1) // found column
            {
                int[] cs = cellDataSTORE[index];
                // The search covers positions 1 to cs[0] only, so element 0 (the count) is never
                // mistaken for a row value.
                if (System.Array.BinarySearch(cs, 1, cs[0], row) > -1) // found row in index
                {
                    return true;
                }
            }
        }
        if (rangeDataSz > 0)
        {
            for (int i = 0; i < rangeDataSz; i++)
            {
                // Rectangles are tested as row span bhlw..bhlx and column span bhly..bhlz.
                CellRange6 bbyw = rangesDataSTORE[i];
                if (bbyw.bhlw > row) // range starts beyond here; all other entries start later, because the list is sorted
                {
                    return false;
                }
                // Both bounds are inclusive on each axis, so a rectangle with bhlw == bhlx and
                // bhly == bhlz covers one cell.
                if (bbyw.bhlx >= row && bbyw.bhly <= col && bbyw.bhlz >= col)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether there are any cells in the specified row in this area.
    /// </summary>
    /// <param name="row">The row for the cell.</param>
    /// <returns>Whether there are any cells in this row in this area.</returns>
    public bool ContainsColumn(int row)
    {
        // The single cells are not sorted by value across keys, so every key must be searched;
        // this is linear in the number of keys.
        if (cellsIndicesSz > 0)
        {
            for (int i = 0; i < cellsIndicesSz; i++)
            {
                int[] cs = cellDataSTORE[i];
                if (System.Array.BinarySearch(cs, 1, cs[0], row) > -1) // found row in this entry
                {
                    return true;
                }
            }
        }
        if (rangeDataSz > 0)
        {
            for (int i = 0; i < rangeDataSz; i++)
            {
                CellRange6 bbyw = rangesDataSTORE[i];
                if (bbyw.bhlw > row) // range starts beyond here; all other entries start later, because the list is sorted
                {
                    return false;
                }
                // The row is already known to be at or after the start, so an end at or after it
                // means the row lies inside this rectangle, whatever its columns.
                if (bbyw.bhlx >= row) // row is within this element, so match
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether there are any cells in the specified column in this area.
    /// </summary>
    /// <param name="col">The column for the cell.</param>
    /// <returns>Whether there are any cells in this column in this area.</returns>
    public bool IntersectsRow(int col)
    {
        // A key only exists while its entry holds at least one value, so finding the key is enough
        // to report a match.
        if (cellsIndicesSz > 0 && System.Array.BinarySearch(cellsIndicesSTORE, 0, cellsIndicesSz, (short)col) > -1)
        {
            return true;
        }
        if (rangeDataSz > 0)
        {
            for (int i = 0; i < rangeDataSz; i++)
            {
                CellRange6 bbyw = rangesDataSTORE[i];
                // The column test is delegated to the rectangle; the list is not ordered by
                // column, so no early exit is possible here.
                if (bbyw.bhmd(col))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Adds the specified cell to this area.
    /// </summary>
    /// <param name="row">The row for the cell.</param>
    /// <param name="col">The column for the cell.</param>
    /// <returns>Whether the cell was not yet in this area.</returns>
    public bool Add(int row, int col)
    {
        // With no single cells stored, the new cell may extend a one-column rectangle directly
        // above or below it instead of starting the cell store.
        if (cellsIndicesSz < 1)
        {
            if (rangeDataSz > 0)
            {
                bool unmerged = true;
                CellRange6 merged = CellRange6.bhlv;
                for (int i = 0; i < rangeDataSz; i++)
                {
                    CellRange6 range = rangesDataSTORE[i];
                    if (range.bhlw > row)
                    {
                        // only a range that starts right after the cell can still be extended
                        if (!unmerged || range.bhlw != row + 1 || !range.bhmf() || range.bhly != col)
                        {
                            break;
                        }

                        unmerged = false;
                        // The cell becomes the new top of the rectangle: row..bhlx in the same
                        // column.
                        merged = CellRange6.bhma(row, col, range.bhlx, col);
                    }
                    else
                    {
                        if (range.bhlx >= row && range.bhly <= col && range.bhlz >= col)
                        {
                            return false; // already present
                        }

                        // A rectangle ending one row above the cell in the same single column can
                        // be extended downward to include it.
                        if (unmerged && range.bhlx == row - 1 && range.bhmf() && range.bhly == col)
                        {
                            unmerged = false;
                            // The merged rectangle keeps the old start and ends at the new row.
                            merged = CellRange6.bhma(range.bhlw, col, row, col);
                        }
                    }
                }

                if (!unmerged)
                {
                    // The merged rectangle replaces the old one inside MergeRange, which sees it
                    // as a superset with the same start or as adjoining.
                    return MergeRange(merged);
                }
            }

            // The key and value arrays are allocated together and must always have the same
            // length, since key i owns value list i.
            if (cellsIndicesSTORE == null)
            {
                cellsIndicesSTORE = new short[4];
                cellDataSTORE = new int[cellsIndicesSTORE.Length][];
            }

            // The size is set to 1 rather than incremented because the store was empty; old value
            // lists beyond the size are reused to avoid new allocations.
            cellsIndicesSz = 1;
            cellsIndicesSTORE[0] = (short)col;
            int[] first = cellDataSTORE[0];
            if (first == null)
            {
                first = new int[4];
                cellDataSTORE[0] = first;
            }

            // Each value list starts at length 4, giving room for 3 values before it must grow.
            first[0] = 1;
            first[1] = row;
            return true;
        }

        int index = System.Array.BinarySearch(cellsIndicesSTORE, 0, cellsIndicesSz, (short)col);
        if (index > -1)
        {
            int[] data = cellDataSTORE[index];
            int count = data[0];
            // The result of a failed search is the bitwise complement of the insertion point,
            // turned back into a position just below.
            int pos = System.Array.BinarySearch(data, 1, count, row);
            if (pos > -1) // already present
            {
                return false;
            }

            // pos is now the position the row would occupy, from 1 to count + 1.
            pos = -pos - 1;

            // find the run of adjacent values that ends right before the cell
            int start = pos;
            // Position 1 has no predecessor, so the backward walk is only done when pos > 1.
            if (pos > 1)
            {
                int value = row - 1;
                // start steps back to test the value just before the insertion point; if it is row
                // - 1 the walk continues while the values keep dropping by one.
                start--;
                if (data[start] == value)
                {
                    start--;
                    for (; start > 0; start--)
                    {
                        value--;
                        if (data[start] != value)
                        {
                            break;
                        }
                    }
                }

                // The loop leaves start one step past the run, or on a non-matching value, so it
                // is moved forward to the first run member; with no run start ends back at pos.
                start++;
            }

            // and the run that starts right after it
            int end = pos;
            // pos <= count guarantees data[end] is a stored value and not past the live part of
            // the list.
            if (pos <= count && data[end] == row + 1)
            {
                int value = row + 1;
                end++;
                // After the loop end is the position after the last run member, so start..end-1 is
                // the run below plus the run above.
                for (; end <= count; end++)
                {
                    value++;
                    if (data[end] != value)
                    {
                        break;
                    }
                }
            }

            // end - start counts the stored neighbours in the run; with 4 or more, the run plus
            // the new row is at least 5 cells and is moved out to a rectangle.
            if (end - start >= 4)
            {
                // long horizontal run: keep it as a range instead
                CellRange6 run = CellRange6.bhma(start == pos ? row : data[start], col, end == pos ? row : data[end - 1], col);
                // The neighbours are removed before merging so no cell is stored both as a single
                // value and inside a rectangle.
                RemoveSpan(index, start, end);
                return MergeRange(run);
            }

            // A vertical run across keys needs at least 4 neighbouring keys besides this one, so
            // with fewer than 5 keys the search is skipped.
            if (cellsIndicesSz >= 5)
            {
                IntList positions = null;
                int below = 0;
                // Neighbouring keys must differ by exactly one; the cast keeps the comparison in
                // the short key space.
                if (index > 0 && cellsIndicesSTORE[index - 1] == (short)(col - 1))
                {
                    positions = new IntList(4);
                    // CollectBelow records, from nearest to farthest, the position of row in each
                    // consecutive lower key, stopping at the first gap.
                    CollectBelow(index - 1, (short)(col - 1), row, positions);
                    // below counts the lower neighbours; their positions occupy the first below
                    // entries of positions.
                    below = positions.GetCount();
                }

                if (index < cellsIndicesSz - 1 && cellsIndicesSTORE[index + 1] == (short)(col + 1))
                {
                    if (positions == null)
                    {
                        positions = new IntList(4);
                        // No lower neighbours were found, so below stays 0 and positions holds
                        // only upper neighbours.
                        below = 0;
                    }

                    // The current key already holds other values and is at index, so the upper
                    // walk starts at index + 1.
                    CollectAbove(index + 1, (short)(col + 1), row, positions);
                }

                // Four neighbours plus the new cell give a run of at least 5 keys, which is kept
                // as a rectangle.
                if (positions != null && positions.GetCount() >= 4)
                {
                    // long vertical run: keep it as a range instead
                    CellRange6 run = CellRange6.bhma(row, col - below, row, col + positions.GetCount() - below);
                    // target is the first slot freed by an entry that becomes empty; once set,
                    // later surviving entries are moved down to it so the key arrays stay packed
                    // and sorted.
                    int target = -1;
                    int next = index;
                    if (below > 0)
                    {
                        // The lower neighbours are visited from farthest to nearest, which is why
                        // their positions are read back in reverse as index - next - 1.
                        for (next = index - below; next < index; next++)
                        {
                            // An entry whose only value is the row becomes empty once the row
                            // moves into the rectangle, so it is dropped rather than shortened.
                            if (cellDataSTORE[next][0] == 1)
                            {
                                if (target < 0)
                                {
                                    target = next;
                                }
                            }
                            else
                            {
                                RemoveAt(next, positions[index - next - 1]);
                                if (target > -1)
                                {
                                    cellsIndicesSTORE[target] = cellsIndicesSTORE[next];
                                    cellDataSTORE[target] = cellDataSTORE[next];
                                    target++;
                                }
                            }
                        }

                        if (target > -1)
                        {
                            // When the loop ends, next equals index, so the current key's entry is
                            // moved down as well once a slot has been freed.
                            cellsIndicesSTORE[target] = cellsIndicesSTORE[next];
                            cellDataSTORE[target] = cellDataSTORE[next];
                            target++;
                        }
                    }

                    // Upper neighbours exist only when the total number of neighbours exceeds the
                    // lower count.
                    if (below < positions.GetCount())
                    {
                        next = index + positions.GetCount() - below;
                        // The upper entries are visited in order from index + 1, matching the
                        // order in which CollectAbove stored their positions from positions[below]
                        // onward.
                        for (int j = index + 1; j <= next; j++)
                        {
                            if (cellDataSTORE[j][0] == 1)
                            {
                                if (target < 0)
                                {
                                    target = j;
                                }
                            }
                            else
                            {
                                RemoveAt(j, positions[below]);
                                if (target > -1)
                                {
                                    cellsIndicesSTORE[target] = cellsIndicesSTORE[j];
                                    cellDataSTORE[target] = cellDataSTORE[j];
                                    target++;
                                }
                            }

                            // below doubles as the read position into positions while walking the
                            // upper neighbours.
                            below++;
                        }
                    }

                    if (target > -1)
                    {
                        // next is the last upper neighbour here, so the copy of the remaining
                        // entries starts one after it.
                        next++;
                        for (; next < cellsIndicesSz; next++)
                        {
                            cellsIndicesSTORE[target] = cellsIndicesSTORE[next];
                            cellDataSTORE[target] = cellDataSTORE[next];
                            target++;
                        }

                        // The store shrinks by the number of entries that became empty.
                        cellsIndicesSz = target;
                    }

                    // The new cell itself was never stored, so only the rectangle needs to be
                    // added.
                    return MergeRange(run);
                }
            }

            // Before storing the cell, the rectangles are scanned so a cell already covered by a
            // rectangle is not also kept as a single cell.
            if (rangeDataSz > 0)
            {
                for (int i = 0; i < rangeDataSz; i++)
                {
                    CellRange6 range = rangesDataSTORE[i];
                    if (range.bhlw > row)
                    {
                        break;
                    }

                    if (range.bhlx >= row && range.bhly <= col && range.bhlz >= col)
                    {
                        return false; // already present
                    }
                }
            }

            // The count is raised before the list grows, so count == data.Length means the new
            // value would land past the end.
            count++;
            data[0] = count;
            if (count == data.Length)
            {
                // The list doubles; values before pos are copied unchanged and the rest are copied
                // one slot higher, leaving pos free.
                int[] grown = new int[data.Length << 1];
                System.Array.Copy(data, 0, grown, 0, pos);
                if (pos < count)
                {
                    // count - pos values are moved: the old values from pos to count - 1, since
                    // count was already raised.
                    System.Array.Copy(data, pos, grown, pos + 1, count - pos);
                }

                data = grown;
                cellDataSTORE[index] = data;
            }
            else if (pos < count)
            {
                // Shifting from pos up by one frees the insertion slot while keeping the list
                // sorted.
                System.Array.Copy(data, pos, data, pos + 1, count - pos);
            }

            data[pos] = row;
            // Adding a single cell leaves the store unreorganized, so ToRects must fold runs
            // again.
            organized = true;
            return true;
        }

        // The key was not found, so index becomes the position a new key must take to keep the
        // keys sorted.
        index = -index - 1;
        // Here the current key has no entry yet, so 4 existing keys are enough to allow a run of 5
        // with the new cell.
        if (cellsIndicesSz >= 4)
        {
            IntList positions = null;
            int below = 0;
            if (index > 0 && cellsIndicesSTORE[index - 1] == (short)(col - 1))
            {
                positions = new IntList(4);
                CollectBelow(index - 1, (short)(col - 1), row, positions);
                below = positions.GetCount();
            }

            // The upper neighbour, if any, is already at index because the new key would be
            // inserted before it.
            if (index < cellsIndicesSz && cellsIndicesSTORE[index] == (short)(col + 1))
            {
                if (positions == null)
                {
                    positions = new IntList(4);
                    below = 0;
                }

                // The upper walk starts at index, not index + 1, since the new key is not in the
                // arrays.
                CollectAbove(index, (short)(col + 1), row, positions);
            }

            if (positions != null && positions.GetCount() >= 4)
            {
                // long vertical run: keep it as a range instead
                CellRange6 run = CellRange6.bhma(row, col - below, row, col + positions.GetCount() - below);
                int target = -1;
                int next = index;
                if (below > 0)
                {
                    for (next = index - below; next < index; next++)
                    {
                        int[] data = cellDataSTORE[next];
                        if (data[0] == 1)
                        {
                            if (target < 0)
                            {
                                target = next;
                            }
                        }
                        else
                        {
                            RemoveAt(next, positions[index - next - 1]);
                            if (target > -1)
                            {
                                cellsIndicesSTORE[target] = cellsIndicesSTORE[next];
                                cellDataSTORE[target] = data;
                                target++;
                            }
                        }
                    }
                }

                if (below < positions.GetCount())
                {
                    next = index + positions.GetCount() - below;
                    // Upper entries are index through next - 1 because no entry for the new key
                    // sits between them.
                    for (int j = index; j < next; j++)
                    {
                        int[] data = cellDataSTORE[j];
                        if (data[0] == 1)
                        {
                            if (target < 0)
                            {
                                target = j;
                            }
                        }
                        else
                        {
                            RemoveAt(j, positions[below]);
                            if (target > -1)
                            {
                                cellsIndicesSTORE[target] = cellsIndicesSTORE[j];
                                cellDataSTORE[target] = data;
                                target++;
                            }
                        }

                        below++;
                    }
                }

                if (target > -1)
                {
                    // next is already the first entry after the last upper neighbour, so no
                    // increment is needed before copying the rest.
                    for (; next < cellsIndicesSz; next++)
                    {
                        cellsIndicesSTORE[target] = cellsIndicesSTORE[next];
                        cellDataSTORE[target] = cellDataSTORE[next];
                        target++;
                    }

                    cellsIndicesSz = target;
                }

                return MergeRange(run);
            }
        }

        // A cell already inside a rectangle must not also be stored as a new single-cell key.
        if (rangeDataSz > 0)
        {
            for (int i = 0; i < rangeDataSz; i++)
            {
                CellRange6 range = rangesDataSTORE[i];
                if (range.bhlw > row)
                {
                    break;
                }

                if (range.bhlx >= row && range.bhly <= col && range.bhlz >= col)
                {
                    return false; // already present
                }
            }
        }

        // When the arrays are full they double, and the copies leave slot index empty for the new
        // key.
        if (cellsIndicesSz == cellsIndicesSTORE.Length)
        {
            short[] keys = new short[cellsIndicesSTORE.Length << 1];
            int[][] values = new int[keys.Length][];
            // With index 0 all existing entries move up one slot; otherwise entries before index
            // stay and the rest move up.
            if (index > 0)
            {
                System.Array.Copy(cellsIndicesSTORE, 0, keys, 0, index);
                System.Array.Copy(cellDataSTORE, 0, values, 0, index);
                if (index < cellsIndicesSz)
                {
                    System.Array.Copy(cellsIndicesSTORE, index, keys, index + 1, cellsIndicesSz - index);
                    System.Array.Copy(cellDataSTORE, index, values, index + 1, cellsIndicesSz - index);
                }
            }
            else
            {
                System.Array.Copy(cellsIndicesSTORE, 0, keys, 1, cellsIndicesSz);
                System.Array.Copy(cellDataSTORE, 0, values, 1, cellsIndicesSz);
            }

            cellsIndicesSTORE = keys;
            cellDataSTORE = values;
        }
        else if (index < cellsIndicesSz)
        {
            // The entries from index onward move up one slot to make room, keeping the keys
            // sorted.
            System.Array.Copy(cellsIndicesSTORE, index, cellsIndicesSTORE, index + 1, cellsIndicesSz - index);
            System.Array.Copy(cellDataSTORE, index, cellDataSTORE, index + 1, cellsIndicesSz - index);
        }

        cellsIndicesSz++;
        cellsIndicesSTORE[index] = (short)col;
        // A new key always gets a fresh list, since moving entries up may leave an old list still
        // referenced in a higher slot.
        int[] added = new int[4];
        cellDataSTORE[index] = added;
        added[0] = 1;
        added[1] = row;
        organized = true;
        return true;
    }

    /// <summary>
    /// Removes the values from position from up to, but not including, position to of an entry.
    /// The entry itself is removed when no value remains.
    /// </summary>
    /// <param name="index">The index of the entry.</param>
    /// <param name="from">The first position to remove.</param>
    /// <param name="to">The position after the last one to remove.</param>
    private void RemoveSpan(int index, int from, int to)
    {
        int[] data = cellDataSTORE[index];
        int count = data[0];
        // to > count means the span reaches the end of the live values, so nothing needs moving.
        if (to > count)
        {
            // Removing from position 1 to the end empties the entry, so the key and its list are
            // both taken out of the arrays.
            if (from == 1)
            {
                cellsIndicesSz--;
                if (index < cellsIndicesSz)
                {
                    System.Array.Copy(cellsIndicesSTORE, index + 1, cellsIndicesSTORE, index, cellsIndicesSz - index);
                    System.Array.Copy(cellDataSTORE, index + 1, cellDataSTORE, index, cellsIndicesSz - index);
                }
            }
            else
            {
                // Only the tail is dropped, leaving from - 1 values.
                data[0] = from - 1;
            }
        }
        else
        {
            // count - to + 1 values remain from position to through count and are moved down to
            // from.
            count -= to;
            System.Array.Copy(data, to, data, from, count + 1);
            // The new count is (count - to + 1) + (from - 1); for count 6, from 2 and to 5 it is
            // 3.
            count += from;
            data[0] = count;
        }
    }

    /// <summary>
    /// Removes the value at the specified position of an entry.
    /// </summary>
    /// <param name="index">The index of the entry.</param>
    /// <param name="position">The position of the value.</param>
    private void RemoveAt(int index, int position)
    {
        int[] data = cellDataSTORE[index];
        // The last value needs no shifting; lowering the count is enough to drop it.
        if (position < data[0])
        {
            System.Array.Copy(data, position + 1, data, position, data[0] - position);
        }

        // The entry is never removed here even if its count reaches 0; callers drop such entries
        // themselves.
        data[0]--;
    }

    /// <summary>
    /// Walks down through entries with consecutive keys that hold the value and collects its positions.
    /// </summary>
    /// <param name="index">The index of the first entry to test.</param>
    /// <param name="key">The key expected at that index.</param>
    /// <param name="value">The value to look for.</param>
    /// <param name="positions">Receives the positions of the value.</param>
    private void CollectBelow(int index, short key, int value, IntList positions)
    {
        // Each step moves one index and one key down, so the walk stops at the first gap in the
        // keys or the first entry lacking the value.
        while (index > -1)
        {
            if (cellsIndicesSTORE[index] != key)
            {
                break;
            }

            int[] data = cellDataSTORE[index];
            // The positions found are 1-based list positions, ready for RemoveAt.
            int pos = System.Array.BinarySearch(data, 1, data[0], value);
            if (pos < 0)
            {
                break;
            }

            positions.Add(pos);
            key--;
            index--;
        }
    }

    /// <summary>
    /// Walks up through entries with consecutive keys that hold the value and collects its positions.
    /// </summary>
    /// <param name="index">The index of the first entry to test.</param>
    /// <param name="key">The key expected at that index.</param>
    /// <param name="value">The value to look for.</param>
    /// <param name="positions">Receives the positions of the value.</param>
    private void CollectAbove(int index, short key, int value, IntList positions)
    {
        // The walk stops at the size, not the array length, because entries past the size are
        // stale.
        while (index < cellsIndicesSz)
        {
            if (cellsIndicesSTORE[index] != key)
            {
                break;
            }

            int[] data = cellDataSTORE[index];
            int pos = System.Array.BinarySearch(data, 1, data[0], value);
            if (pos < 0)
            {
                break;
            }

            positions.Add(pos);
            key++;
            index++;
        }
    }

    /// <summary>
    /// Gets the parts of the range that lie in this area.
    /// </summary>
    /// <param name="a">The range to intersect with.</param>
    /// <returns>The parts of the range in this area, or null if there are none.</returns>
    public CellRange6[] Intersect(CellRange6 a)
    {
        // A range of one cell is answered with a membership test.
        if (a.bhmb())
        {
            CellRange6[] single = new CellRange6[] { a };
            if (!Contains(a.bhlw, a.bhly))
            {
                return null;
            }

            return single;
        }

        // total stays -1 until the first overlap, which also marks that parts has been created.
        ArrayList parts = null;
        int total = -1;
        int covered = 0;
        if (rangeDataSz > 0)
        {
            for (int i = 0; i < rangeDataSz; i++)
            {
                CellRange6 range = rangesDataSTORE[i];
                // Rectangles are sorted by start row, so none after one starting past the end of
                // the range can overlap it.
                if (range.bhlw > a.bhlx)
                {
                    break;
                }

                // Overlap test: the rectangle must reach the range on both axes, inclusive.
                if (range.bhlx >= a.bhlw && range.bhly <= a.bhlz && range.bhlz >= a.bhly)
                {
                    if (total < 0)
                    {
                        parts = new ArrayList(4);
                        total = a.bhmi();
                    }

                    // The overlap takes the larger start and smaller end on each axis.
                    CellRange6 overlap = CellRange6.bhma(System.Math.Max(a.bhlw, range.bhlw), System.Math.Max(a.bhly, range.bhly),
                        System.Math.Min(a.bhlx, range.bhlx), System.Math.Min(a.bhlz, range.bhlz));
                    covered += overlap.bhmi();
                    // When the pieces add up to the whole range, the range itself is returned;
                    // this assumes stored pieces do not overlap each other.
                    if (covered == total) // the whole range is covered
                    {
                        return new CellRange6[] { a };
                    }

                    parts.Add(overlap);
                }
            }
        }

        if (cellsIndicesSz > 0)
        {
            // The search starts at the first key not below the range's first column.
            int index = System.Array.BinarySearch(cellsIndicesSTORE, 0, cellsIndicesSz, (short)a.bhly);
            if (index < 0)
            {
                index = -index - 1;
            }

            if (index < cellsIndicesSz && cellsIndicesSTORE[index] <= a.bhlz)
            {
                // runStart is the index in parts where segments of the previous consecutive key
                // begin; only those can be extended by the current key.
                int runStart = -1;
                for (; index < cellsIndicesSz; index++)
                {
                    if (cellsIndicesSTORE[index] > a.bhlz) // beyond the end of the range
                    {
                        break;
                    }

                    // A gap in the keys ends the run, so no segment from an earlier key may be
                    // extended.
                    if (runStart > 0 && cellsIndicesSTORE[index] - 1 != cellsIndicesSTORE[index - 1])
                    {
                        runStart = -1;
                    }

                    int[] data = cellDataSTORE[index];
                    int count = data[0];
                    int pos = System.Array.BinarySearch(data, 1, count, a.bhlw);
                    if (pos < 0)
                    {
                        pos = -pos - 1;
                    }

                    // The first value at or after the range's start row is past the live list or
                    // past the range's end row, so this key adds nothing.
                    if (pos > count || data[pos] > a.bhlx)
                    {
                        runStart = -1;
                    }
                    else
                    {
                        if (total < 0)
                        {
                            parts = new ArrayList(4);
                            total = a.bhmi();
                            // Runs are tracked from parts index 0 when parts is first created
                            // here.
                            runStart = 0;
                        }
                        else if (runStart < 0)
                        {
                            runStart = parts.Count;
                        }

                        int key = cellsIndicesSTORE[index];
                        int value = data[pos];
                        CellRange6 segment = CellRange6.bhma(value, key, value, key);
                        // key is lowered so that segments of the previous key end on it, which is
                        // what the extension test compares against.
                        key--;
                        pos++;
                        // The walk stops once the value reaches the range's end row, keeping
                        // segments inside the range.
                        for (; pos <= count && value < a.bhlx; pos++)
                        {
                            value++;
                            if (data[pos] != value)
                            {
                                // value steps back to the last value of the run, which becomes the
                                // segment's end row.
                                value--;
                                segment.bhlx = value;
                                bool isNew = true;
                                if (runStart < parts.Count)
                                {
                                    // extend a matching segment of the previous key
                                    for (int j = parts.Count - 1; j >= runStart; j--)
                                    {
                                        CellRange6 previous = (CellRange6)parts[j];
                                        // A previous segment with the same rows that ended on the
                                        // previous key is widened by one key instead of adding a
                                        // new one.
                                        if (previous.bhlx == value && previous.bhlw == segment.bhlw && previous.bhlz == key)
                                        {
                                            // previous is a CellRange6 from an ArrayList; the
                                            // increment only affects the stored segment if
                                            // CellRange6 is a reference type.
                                            previous.bhlz++;
                                            isNew = false;
                                            break;
                                        }
                                    }
                                }

                                if (isNew)
                                {
                                    parts.Add(segment);
                                }

                                // Only this key's part of the segment is counted, whether it was
                                // added or merged into a wider one.
                                covered += segment.bhmg();
                                if (covered == total)
                                {
                                    return new CellRange6[] { a };
                                }

                                // The next run starts at the value that broke the sequence.
                                value = data[pos];
                                segment = CellRange6.bhma(value, key + 1, value, key + 1);
                            }
                        }

                        // The last run is closed here if its end lies in the range; the loop only
                        // closes runs at a break.
                        if (value <= a.bhlx)
                        {
                            segment.bhlx = value;
                            bool isNew = true;
                            if (runStart < parts.Count)
                            {
                                for (int j = parts.Count - 1; j >= runStart; j--)
                                {
                                    CellRange6 previous = (CellRange6)parts[j];
                                    if (previous.bhlx == value && previous.bhlw == segment.bhlw && previous.bhlz == key)
                                    {
                                        previous.bhlz++;
                                        isNew = false;
                                        break;
                                    }
                                }
                            }

                            if (isNew)
                            {
                                parts.Add(segment);
                            }

                            covered += segment.bhmg();
                            if (covered == total)
                            {
                                return new CellRange6[] { a };
                            }
                        }
                    }
                }
            }
        }

        // Returning null rather than an empty array is the documented result for no overlap.
        if (covered < 1 || parts == null)
        {
            return null;
        }

        CellRange6[] result = new CellRange6[parts.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (CellRange6)parts[i];
        }

        return result;
    }

    /// <summary>
    /// Adds all cells of the range to this area.
    /// </summary>
    /// <param name="a">The range to add.</param>
    /// <returns>Whether the area changed.</returns>
    public bool Remove(CellRange6 a)
    {
        // A single cell goes through Add so it can join stored runs.
        if (a.bhmb())
        {
            return Add(a.bhlw, a.bhly);
        }

        if (cellsIndicesSz > 0)
        {
            // Single cells inside the range are cleared first so no cell is stored both singly and
            // inside a rectangle.
            ClearCells(a);
        }

        return MergeRange(a);
    }

    /// <summary>
    /// Cleans out single cells in the area.
    /// </summary>
    /// <param name="a">The area to remove.</param>
    private void ClearCells(CellRange6 a)
    {
        // Keys are sorted, so if the first key is past the range or the last before it, no stored
        // cell can be inside.
        if (cellsIndicesSTORE[0] > a.bhlz || cellsIndicesSTORE[cellsIndicesSz - 1] < a.bhly)
        {
            return;       // optimization
        }

        int index = System.Array.BinarySearch(cellsIndicesSTORE, 0, cellsIndicesSz, (short)a.bhly);
        int k;
        int[] indData;
        int loIndex;
        int hiIndex;
        // When the range spans one key, only one entry can change.
        if (a.bhmf()) // the range covers a single key
        {
            if (index < 0)
            {
                return;
            }

            indData = cellDataSTORE[index];
            // A one-value entry is removed whole if the range holds its value, since RemoveAt
            // would leave an empty entry.
            if (indData[0] == 1)
            {
                // single element list -- remove the entry if the range holds it
                if (a.bhma(indData[1]))
                {
                    cellsIndicesSz--;
                    System.Array.Copy(cellsIndicesSTORE, index + 1, cellsIndicesSTORE,
                        index, cellsIndicesSz - index);
                    System.Array.Copy(cellDataSTORE, index + 1, cellDataSTORE,
                        index, cellsIndicesSz - index);
                }
                return;
            }

            // The values are sorted, so comparing the first and last to the range rejects entries
            // entirely outside it.
            if (indData[1] > a.bhlx || indData[indData[0]] < a.bhlw)
            {
                return; // quick rejection before the more expensive work below
            }

            // loIndex becomes the first position at or past the range's start row.
            loIndex = System.Array.BinarySearch(indData, 1, indData[0], a.bhlw);
            if (loIndex < 0) // not found
            {
                loIndex = -loIndex - 1;
                // The search for the end row starts at loIndex; the length includes up to position
                // count.
                hiIndex = System.Array.BinarySearch(indData, loIndex, indData[0] - loIndex + 1, a.bhlx);
            }
            else // found
            {
                hiIndex = System.Array.BinarySearch(indData, loIndex + 1, indData[0] - loIndex, a.bhlx);
            }

            if (hiIndex < 0) // not found
            {
                hiIndex = -hiIndex - 1;
            }
            else
            {
                // A found end row must be removed too, so the exclusive end moves past it.
                hiIndex++; // include this one
            }

            // RemoveSpan drops the entry when every value goes.
            RemoveSpan(index, loIndex, hiIndex);
        }
        else
        {
            // remove the values of each entry that fall into the range
            if (index < 0) // no such element is present, so first element is before the start
            {
                index = -index - 1;
            }

            // k is the first slot freed by an entry that becomes empty; later survivors are moved
            // down to it.
            k = -1;
            // For a range one row tall each entry can lose at most one value, so a single search
            // is enough.
            bool point = a.bhmc();
            for (; index < cellsIndicesSz; index++)
            {
                if (cellsIndicesSTORE[index] > a.bhlz) // completely beyond the end of the range
                {
                    break;
                }

                indData = cellDataSTORE[index];
                int last = indData[0];
                if (last == 1)
                {
                    if (a.bhma(indData[1]))
                    {
                        // this was the last remaining value with this key
                        if (k < 0)
                        {
                            // k only moves forward and stays at or behind index, so copying down
                            // never overwrites an entry still to be read.
                            k = index; // changing forward so there's no risk of overwriting
                        }
                        continue; // we've resolved this one
                    }
                }
                else
                {
                    // see if we can resolve it with no copying
                    if (indData[1] >= a.bhlw && indData[last] <= a.bhlx)
                    {
                        // the range holds all values of this entry, so we're done
                        if (k < 0)
                        {
                            k = index; // changing though the array, so there's no risk of overwriting
                        }
                        continue;
                    }

                    if (indData[1] > a.bhlx || indData[last] < a.bhlw)
                    {
                        // this isn't in the range, so nothing depends on it
                        if (k > -1)
                        {
                            cellsIndicesSTORE[k] = cellsIndicesSTORE[index];
                            cellDataSTORE[k] = indData;
                            k++;
                        }
                        continue;
                    }

                    loIndex = System.Array.BinarySearch(indData, 1, last, a.bhlw);
                    // In a one-row range only an exact match is removed.
                    if (point)
                    {
                        if (loIndex > -1)
                        {
                            RemoveAt(index, loIndex);
                        }
                    }
                    else
                    {
                        if (loIndex < 0) // not found
                        {
                            loIndex = -loIndex - 1;
                            hiIndex = System.Array.BinarySearch(indData, loIndex, indData[0] - loIndex + 1, a.bhlx);
                        }
                        else
                        {
                            hiIndex = System.Array.BinarySearch(indData, loIndex + 1, indData[0] - loIndex, a.bhlx);
                        }

                        if (hiIndex < 0) // not found
                        {
                            hiIndex = -hiIndex - 1;
                        }
                        else
                        {
                            hiIndex++; // include this one
                        }

                        RemoveSpan(index, loIndex, hiIndex);
                    }
                }

                // Entries that keep values are moved down to fill freed slots.
                if (k > -1)
                {
                    cellsIndicesSTORE[k] = cellsIndicesSTORE[index];
                    cellDataSTORE[k] = indData;
                    k++;
                }
            }

            // Entries past the last key in the range are moved down to follow the survivors.
            if (k > -1)
            {
                // shift the remaining elements up in the arrays
                if (index < cellsIndicesSz)
                {
                    // cellsIndicesSz becomes the number of entries from index to the end.
                    cellsIndicesSz -= index;
                    System.Array.Copy(cellsIndicesSTORE, index, cellsIndicesSTORE, k,
                        cellsIndicesSz);
                    System.Array.Copy(cellDataSTORE, index, cellDataSTORE, k,
                        cellsIndicesSz);
                    k += cellsIndicesSz;
                }

                cellsIndicesSz = k;
            }
        }
    }

    /// <summary>
    /// Adds a range to the rectangles, merging it with rectangles it adjoins or covers.
    /// </summary>
    /// <param name="a">The range to add.</param>
    /// <returns>Whether the rectangles changed.</returns>
    private bool MergeRange(CellRange6 a)
    {
        // this is the case when the newRange has to be inserted in empty range

        if (rangeDataSz < 1) // add element
        {
            // The array is created only once and reused when the set empties.
            if (rangesDataSTORE == null)
            {
                rangesDataSTORE = new CellRange6[4];
            }

            rangesDataSTORE[0] = a;
            rangeDataSz = 1;
            return true;
        }

        CellRange6 switchRange;
        // k is the first slot freed by a rectangle absorbed into the new one; later rectangles are
        // moved down to it to keep the array packed and sorted.
        int k = -1;     // whether we are reorganizing the array
        int insertIndex = -1;
        // failedToInsert is true until the new rectangle has taken a slot of one it replaces.
        bool failedToInsert = true;
        for (int i = 0; i < rangeDataSz; i++)
        {
            switchRange = rangesDataSTORE[i];
            if (switchRange.bhlw == a.bhlw) // match in start
            {
                if (switchRange.bhly == a.bhly)
                {
                    if (switchRange.bhlx == a.bhlx)
                    {
                        if (switchRange.bhlz >= a.bhlz) // already contains newRange, so no insert
                        {
                            return false;
                        }

                        // newRange is a superset: resolve this by replacing the rectangle and continuing
                        if (failedToInsert)
                        {
                            // The first rectangle the new one covers is overwritten in place; its
                            // start equals the new start, so the order is kept.
                            rangesDataSTORE[i] = a;
                            failedToInsert = false;
                        }
                        else if (k < 0)
                        {
                            // Any further covered rectangle is dropped by starting compaction at
                            // it.
                            k = i;
                        }

                        continue;
                    }

                    if (switchRange.bhlx < a.bhlx)
                    {
                        if (switchRange.bhlz <= a.bhlz)
                        {
                            // switchRange lies within newRange
                            if (failedToInsert)
                            {
                                rangesDataSTORE[i] = a;
                                failedToInsert = false;
                            }
                            else if (k < 0)
                            {
                                k = i;
                            }

                            continue;
                        }
                    }
                    else if (switchRange.bhlz >= a.bhlz)
                    {
                        return false; // is contained
                    }
                }
                else if (switchRange.bhly < a.bhly)
                {
                    if (switchRange.bhlx == a.bhlx)
                    {
                        if (switchRange.bhlz >= a.bhlz)
                        {
                            return false; // already contains this
                        }

                        // if newRange abuts or overlaps switchRange, remove switchRange and extend newRange
                        if (switchRange.bhlz >= a.bhly - 1)
                        {
                            if (k < 0)
                            {
                                // With no compaction running, the rectangle is removed at once;
                                // otherwise compaction is completed up to it.
                                RemoveRangeAt(i);
                            }
                            else
                            {
                                CompactRanges(k, i + 1);
                            }

                            k = -1;
                            insertIndex = -1;
                            failedToInsert = true;
                            // The new rectangle grows left to absorb the old one, and the scan
                            // restarts from the beginning since the grown rectangle may now adjoin
                            // or cover others.
                            a = CellRange6.bhma(a.bhlw, switchRange.bhly, a.bhlx,
                                a.bhlz);

                            // i is set to -1 so the loop increment restarts the scan at 0.
                            i = -1;
                            continue;
                        }
                    }
                    else if (switchRange.bhlx > a.bhlx && switchRange.bhlz >= a.bhlz)
                    {
                        // newRange lies within switchRange
                        return false;
                    }
                }
                else if (switchRange.bhlx == a.bhlx)
                {
                    if (switchRange.bhlz <= a.bhlz)
                    {
                        if (failedToInsert)
                        {
                            rangesDataSTORE[i] = a;
                            failedToInsert = false;
                        }
                        else if (k < 0)
                        {
                            k = i;
                        }

                        continue;
                    }

                    // The rectangle starts at or just after the new range's end column, so the two
                    // join.
                    if (switchRange.bhly <= a.bhlz + 1)
                    {
                        if (k < 0)
                        {
                            RemoveRangeAt(i);
                        }
                        else
                        {
                            CompactRanges(k, i + 1);
                        }

                        k = -1;
                        insertIndex = -1;
                        failedToInsert = true;
                        a = CellRange6.bhma(a.bhlw, a.bhly, a.bhlx,
                            switchRange.bhlz);

                        i = -1;
                        continue;
                    }
                }
                else if (switchRange.bhlx < a.bhlx && switchRange.bhlz <= a.bhlz)
                {
                    if (failedToInsert)
                    {
                        rangesDataSTORE[i] = a;
                        failedToInsert = false;
                    }
                    else if (k < 0)
                    {
                        k = i;
                    }

                    continue;
                }
            }
            else if (switchRange.bhlw < a.bhlw)
            {
                // A rectangle starting earlier and ending at or after the new range's end can hold
                // it only if it also spans its columns.
                if (switchRange.bhlx >= a.bhlx)
                {
                    // newRange contained within switchRange: ignore
                    if (switchRange.bhly <= a.bhly && switchRange.bhlz >= a.bhlz)
                    {
                        return false;
                    }
                }
                else if (switchRange.bhlx >= a.bhlw - 1 && switchRange.bhly == a.bhly &&
                    switchRange.bhlz == a.bhlz) // extending left
                {
                    // extend newRange left and remove switchRange

                    if (k < 0)
                    {
                        RemoveRangeAt(i);
                    }
                    else
                    {
                        CompactRanges(k,
                            i + 1);
                    }

                    k = -1;
                    insertIndex = -1;
                    failedToInsert = true;
                    a = CellRange6.bhma(switchRange.bhlw, a.bhly,
                        a.bhlx, a.bhlz);

                    i = -1;
                    continue;
                }
            }
            else // newRange has a lower start, and switchRange might overlap it
            {
                // The first rectangle starting after the new one is where it must go if nothing is
                // replaced.
                if (failedToInsert && insertIndex < 0)
                {
                    insertIndex = i; // first range that starts later, so inserting here keeps the order
                }

                if (switchRange.bhlx <= a.bhlx)
                {
                    // switchRange lies within newRange, so newRange replaces it
                    if (switchRange.bhly >= a.bhly && switchRange.bhlz <= a.bhlz)
                    {
                        if (failedToInsert)
                        {
                            rangesDataSTORE[i] = a;
                            failedToInsert = false;
                            continue;
                        }

                        if (k < 0)
                        {
                            k = i;
                        }

                        continue;
                    }
                }
                else if (switchRange.bhlw <= a.bhlx + 1 && switchRange.bhly == a.bhly &&
                         switchRange.bhlz == a.bhlz)
                {
                    // switchRange adjoins on the right and must be combined
                    if (k < 0)
                    {
                        RemoveRangeAt(i);
                    }
                    else
                    {
                        CompactRanges(k, i + 1);
                    }

                    k = -1;
                    insertIndex = -1;
                    failedToInsert = true;
                    a = CellRange6.bhma(a.bhlw, a.bhly,
                        switchRange.bhlx, a.bhlz);

                    i = -1;
                    continue;
                }
            }

            // Once compaction has started, every rectangle kept is moved down into the next free
            // slot.
            if (k > -1)
            {
                rangesDataSTORE[k++] = switchRange;
            }
        }

        if (failedToInsert) // didn't update newRange
        {
            CellRange6[] tmp;
            if (insertIndex < 0)
            {
                // With no later-starting rectangle, the new one is appended at the end.
                if (rangeDataSz == rangesDataSTORE.Length)
                {
                    tmp = new CellRange6[rangesDataSTORE.Length << 1];
                    System.Array.Copy(rangesDataSTORE, 0, tmp, 0, rangeDataSz);
                    rangesDataSTORE = tmp;
                }

                rangesDataSTORE[rangeDataSz++] = a;
            }
            else
            {
                if (rangeDataSz == rangesDataSTORE.Length)
                {
                    tmp = new CellRange6[rangesDataSTORE.Length << 1];
                    // When the array grows, the copies leave insertIndex empty for the new
                    // rectangle.
                    System.Array.Copy(rangesDataSTORE, 0, tmp, 0, insertIndex);
                    System.Array.Copy(rangesDataSTORE, insertIndex, tmp, insertIndex + 1,
                        rangeDataSz - insertIndex);
                    rangesDataSTORE = tmp;
                }
                else
                {
                    System.Array.Copy(rangesDataSTORE, insertIndex, rangesDataSTORE,
                        insertIndex + 1, rangeDataSz - insertIndex);
                }

                rangeDataSz++;
                rangesDataSTORE[insertIndex] = a;
            }
        }
        else if (k > -1)
        {
            // The new rectangle took a slot, so the size becomes the count of rectangles kept.
            rangeDataSz = k;
        }

        return true;
    }

    /// <summary>
    /// Removes the rectangle at the specified index, keeping the order of the others.
    /// </summary>
    /// <param name="index">The index of the rectangle to remove.</param>
    private void RemoveRangeAt(int index)
    {
        rangeDataSz--;
        // Removing the last rectangle needs no copy.
        if (rangeDataSz > index)
        {
            System.Array.Copy(rangesDataSTORE, index + 1, rangesDataSTORE, index,
                rangeDataSz - index);
        }
    }

    /// <summary>
    /// Moves the rectangles that follow the first rangeCount ones down to the specified index.
    /// </summary>
    /// <param name="index">The index that receives the first moved rectangle.</param>
    /// <param name="rangeCount">The index of the first rectangle to move.</param>
    private void CompactRanges(int index, int rangeCount)
    {
        // rangeDataSz becomes the number of rectangles from rangeCount to the end.
        rangeDataSz -= rangeCount;
        if (rangeDataSz > 0)
        {
            System.Array.Copy(rangesDataSTORE, rangeCount, rangesDataSTORE, index,
                rangeDataSz);
        }

        // The new size is the moved count plus the kept index; with 10 rectangles, index 3 and
        // rangeCount 5, it is 5 + 3 = 8.
        rangeDataSz += index;
    }

    /// <summary>
    /// Return all elements in the area as a set of ranges. The values are no longer sorted.
    /// </summary>
    /// <returns>The ranges, or null if the area is empty.</returns>
    public CellRange6[] ToRects()
    {
        // Folding runs into rectangles is only redone when single cells were added since the last
        // fold.
        if (organized && cellsIndicesSz > 0)
        {
            // turn runs of adjacent values into ranges
            int rangesIndex = -1;
            int rowLen; // length of row
            int colsLength;

            // per row...
            for (int i = 0; i < cellsIndicesSz; i++)
            {
                int[] r = cellDataSTORE[i];
                colsLength = r[0];
                // Two values one apart form a run; the entry empties and is dropped, since its
                // values go to a rectangle.
                if (colsLength == 2)
                {
                    if (r[1] + 1 == r[2])
                    {
                        // continuous range
                        if (rangesIndex < 0)
                        {
                            rangesIndex = i;
                        }

                        MergeRange(CellRange6.bhma(r[1], cellsIndicesSTORE[i],
                            r[2], cellsIndicesSTORE[i]));
                        continue;
                    }
                }
                else if (colsLength > 2)
                {
                    // rowLen is the next write position for values that stay; -1 means nothing has
                    // been removed yet, so values need not move.
                    rowLen = -1;

                    // per column...
                    for (int j = 1; j <= colsLength; j++)
                    {
                        int col = r[j] + 1;
                        int k = j + 1;
                        // For the last value there is no following value, so it is taken as a
                        // break.
                        if (k > colsLength || r[k] != col)
                        {
                            if (rowLen > 0)
                            {
                                // Once values have been removed, each value that stays is copied
                                // down to the write position.
                                r[rowLen++] = col - 1;
                            }

                            continue;
                        }

                        k++;
                        for (; k <= colsLength; k++)
                        {
                            col++;
                            if (r[k] != col)
                            {
                                break;
                            }
                        }

                        // When one run covers the whole entry, the entry is dropped, and rowLen =
                        // 1 marks that nothing stays.
                        if (j == 1 && k > colsLength)
                        {
                            // the whole entry is one run
                            rowLen = 1;
                        }
                        else
                        {
                            // The run is left out of the list; later values that stay are copied
                            // down to the write position.
                            if (rowLen < 0)
                            {
                                rowLen = j;
                            }
                        }

                        // k is moved back to the last value of the run.
                        k--;
                        MergeRange(CellRange6.bhma(r[j], cellsIndicesSTORE[i],
                            r[k], cellsIndicesSTORE[i]));
                        // j = k then the loop increment continue after the run; writes only land
                        // behind j, so r still holds the values still to be read.
                        j = k;
                    }

                    // An entry fully moved to a rectangle is not copied back.
                    if (rowLen == 1)
                    {
                        if (rangesIndex < 0)
                        {
                            rangesIndex = i;
                        }

                        continue;
                    }

                    if (rowLen > 0)
                    {
                        // The count becomes the number of values written, one less than the write
                        // position.
                        r[0] = rowLen - 1;
                    }
                }

                // Entries that stay are moved down to fill slots of entries that were dropped.
                if (rangesIndex > -1)
                {
                    cellsIndicesSTORE[rangesIndex] = cellsIndicesSTORE[i];
                    cellDataSTORE[rangesIndex] = r;
                    rangesIndex++;
                }
            }

            if (rangesIndex > -1)
            {
                cellsIndicesSz = rangesIndex;
            }

            // combine elements
            if (cellsIndicesSz > 1)
            {
                int[] cs;
                IntList colArr;
                // Keys are walked from the highest down, joining a value shared by consecutive
                // keys into a one-row rectangle.
                for (int i = cellsIndicesSz - 1; i > 0; i--)
                {
                    if (cellsIndicesSTORE[i - 1] == (short)(cellsIndicesSTORE[i] - 1))
                    {
                        cs = cellDataSTORE[i];
                        for (int j = cs[0]; j > 0; j--)
                        {
                            // colArr starts with this key's position so its entries cover keys i
                            // down to i - count + 1.
                            colArr = new IntList(System.Math.Min(i, 4));
                            colArr.Add(j);
                            CollectBelow(i - 1, (short)(cellsIndicesSTORE[i] - 1), cs[j], colArr);
                            // Two or more consecutive keys holding the same value form a run
                            // across keys.
                            if (colArr.GetCount() >= 2)
                            {
                                // rowLen is the index of the lowest key in the run.
                                rowLen = i - colArr.GetCount() + 1;
                                MergeRange(CellRange6.bhma(cs[j],
                                    cellsIndicesSTORE[rowLen], cs[j], cellsIndicesSTORE[i]));
                                rangesIndex = -1;
                                for (; rowLen <= i; rowLen++)
                                {
                                    if (cellDataSTORE[rowLen][0] == 1)
                                    {
                                        if (rangesIndex < 0)
                                        {
                                            rangesIndex = rowLen;
                                        }
                                    }
                                    else
                                    {
                                        // colArr is indexed by distance from key i, matching the
                                        // order in which CollectBelow filled it.
                                        RemoveAt(rowLen, colArr[i - rowLen]);
                                        if (rangesIndex > -1)
                                        {
                                            cellsIndicesSTORE[rangesIndex] = cellsIndicesSTORE[rowLen];
                                            cellDataSTORE[rangesIndex] = cellDataSTORE[rowLen];
                                            rangesIndex++;
                                        }
                                    }
                                }

                                if (rangesIndex > -1)
                                {
                                    if (i < cellsIndicesSz)
                                    {
                                        // Entries after the run are moved down to follow those
                                        // that stay.
                                        i++;
                                        cellsIndicesSz -= i;
                                        System.Array.Copy(cellsIndicesSTORE, i, cellsIndicesSTORE,
                                            rangesIndex, cellsIndicesSz);
                                        System.Array.Copy(cellDataSTORE, i, cellDataSTORE,
                                            rangesIndex, cellsIndicesSz);
                                        cellsIndicesSz += rangesIndex;
                                    }
                                    else
                                    {
                                        cellsIndicesSz = rangesIndex;
                                    }

                                    // Scanning resumes from the last entry kept; continuing is
                                    // only valid if its list is still cs and the key below is
                                    // consecutive.
                                    i = rangesIndex - 1;
                                    if (i >= 1 && cs == cellDataSTORE[i])
                                    {
                                        if ((short)(cellsIndicesSTORE[i] - 1) ==
                                            cellsIndicesSTORE[i - 1]) // another pair
                                        {
                                            continue;
                                        }
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // fold single cells that adjoin a range into that range
            if (cellsIndicesSz > 0 && rangeDataSz > 0)
            {
                rangesIndex = -1;
                int[] r;
                int length;
                int row;
                int column;

                for (int i = 0; i < cellsIndicesSz; i++)
                {
                    r = cellDataSTORE[i];
                    length = r[0];
                    row = cellsIndicesSTORE[i];
                    column = -1;
                    for (int j = 1; j <= length; j++)
                    {
                        bool remove = true;
                        int cv = r[j];
                        for (int k = 0; k < rangeDataSz; k++)
                        {
                            CellRange6 switchRange = rangesDataSTORE[k];
                            // A one-column rectangle can take a single cell in the same column
                            // just before or after its rows.
                            if (switchRange.bhmf())
                            {
                                if (switchRange.bhly == row)
                                {
                                    if (switchRange.bhlw == cv + 1) // would be continuous
                                    {
                                        remove = false;
                                        MergeRange(CellRange6.bhma(cv, row, switchRange.bhlx, row));
                                        break;
                                    }

                                    if (switchRange.bhlx == cv - 1) // would continue
                                    {
                                        remove = false;
                                        MergeRange(CellRange6.bhma(switchRange.bhlw, row, cv, row));
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A one-row rectangle can take a single cell in the same row just
                                // beside its columns.
                                if (switchRange.bhmc() && switchRange.bhlw == cv)
                                {
                                    // make the switchRange one cell larger rather than growing the cell storage
                                    if (switchRange.bhly == row + 1)
                                    {
                                        remove = false;
                                        MergeRange(CellRange6.bhma(cv, row, cv,
                                            switchRange.bhlz));
                                        break;
                                    }

                                    if (switchRange.bhlz == row - 1)
                                    {
                                        remove = false;
                                        MergeRange(CellRange6.bhma(cv, switchRange.bhly, cv,
                                            row));
                                        break;
                                    }
                                }
                            }
                        }

                        // Cells that stay are compacted to the write position once the first one
                        // has been folded.
                        if (remove)
                        {
                            if (column > 0)
                            {
                                r[column++] = cv;
                            }
                        }
                        else if (column < 0)
                        {
                            column = j;
                        }
                    }

                    // A write position above 1 means some values stay and the count is set to
                    // them.
                    if (column > 1)
                    {
                        r[0] = column - 1;
                        if (rangesIndex > -1)
                        {
                            cellsIndicesSTORE[rangesIndex] = (short)row;
                            cellDataSTORE[rangesIndex] = r;
                            rangesIndex++;
                        }
                    }
                    else if (column == 1)
                    {
                        // nothing remained in the row, so no need to increment
                        if (rangesIndex < 0)
                        {
                            rangesIndex = i;
                        }
                    }
                    else if (rangesIndex > -1)
                    {
                        cellsIndicesSTORE[rangesIndex] = (short)row;
                        cellDataSTORE[rangesIndex] = r;
                        rangesIndex++;
                    }
                }

                if (rangesIndex > -1)
                {
                    cellsIndicesSz = rangesIndex;
                }
            }

            organized = false;
        }

        // array returning
        if (cellsIndicesSz > 0)
        {
            int count = 0;
            for (int i = 0; i < cellsIndicesSz; i++)
            {
                {
                    count += cellDataSTORE[i][0];
                }
            }

            // The result holds the rectangles followed by one single-cell rectangle per stored
            // value.
            CellRange6[] resultSet = new CellRange6[count + rangeDataSz];
            if (rangeDataSz > 0)
            {
                System.Array.Copy(rangesDataSTORE, 0, resultSet, 0, rangeDataSz);
            }

            count = rangeDataSz;
            for (int i = 0; i < cellsIndicesSz; i++)
            {
                int[] r = cellDataSTORE[i];
                short row = cellsIndicesSTORE[i];
                int length = r[0];
                for (int j = 1; j <= length; j++)
                {
                    int col = r[j];
                    resultSet[count++] = CellRange6.bhma(col, row, col,
                        row);
                }
            }

            return resultSet;
        }
        else
        {
            if (rangeDataSz < 1)
            {
                return null;
            }

            CellRange6[] resultSet = new CellRange6[rangeDataSz];
            System.Array.Copy(rangesDataSTORE, 0, resultSet, 0, rangeDataSz);
            return resultSet;
        }
    }

    /// <summary>
    /// Tests whether cell store and range store are empty.
    /// </summary>
    /// <returns>Whether cell store and range  store are empty.</returns>
    public bool IsEmpty()
    {
        // the area is empty when neither cells nor ranges are stored
        return cellsIndicesSz == 0 && rangeDataSz == 0;
    }

    /// <summary>
    /// Gets encompassing range for this area.
    /// </summary>
    /// <returns>The encompassing range.</returns>
    public CellRange6 Bounds()
    {
        // An empty area returns the shared empty range value.
        if (cellsIndicesSz < 1 && rangeDataSz < 1)
        {
            return CellRange6.bhlv;
        }

        CellRange6 switchRange;
        int[] cs;

        int minC = int.MaxValue;
        // The maxima start at 0, so bounds are only right for coordinates that are not negative.
        int maxC = 0;

        int minR = int.MaxValue;
        int maxR = 0;

        if (cellsIndicesSz > 0)
        {
            // Keys are sorted, so the first and last give the key bounds.
            minR = cellsIndicesSTORE[0];
            maxR = cellsIndicesSTORE[cellsIndicesSz - 1];

            for (int i = 0; i < cellsIndicesSz; i++)
            {
                cs = cellDataSTORE[i];
                // Each value list is sorted, so its first and last values give its bounds.
                if (cs[1] < minC)
                {
                    minC = cs[1];
                }

                if (cs[cs[0]] > maxC)
                {
                    maxC = cs[cs[0]];
                }
            }
        }

        // merge rangesDataSTORE
        if (rangeDataSz > 0)
        {
            // Rectangles are sorted by start, so the first holds the smallest start.
            switchRange = rangesDataSTORE[0];
            if (switchRange.bhlw < minC)
            {
                minC = switchRange.bhlw;
            }

            for (int i = 0; i < rangeDataSz; i++)
            {
                switchRange = rangesDataSTORE[i];
                if (switchRange.bhlx > maxC)
                {
                    maxC = switchRange.bhlx;
                }

                if (switchRange.bhly < minR)
                {
                    minR = switchRange.bhly;
                }

                if (switchRange.bhlz > maxR)
                {
                    maxR = switchRange.bhlz;
                }
            }
        }

        return CellRange6.bhma(minC, minR, maxC, maxR);
    }

    /// <summary>
    /// Outputs the contents of the area to a StringBuilder.
    /// </summary>
    /// <param name="sb">The StringBuilder to receive the output.</param>
    public void AppendTo(System.Text.StringBuilder sb)
    {
        int i, j;
        if (cellsIndicesSz > 0)
        {
            // Entries are printed as the key, its converted form and the sorted values.
            sb.Append(StringPool.Lookup(-187727250));
            for (i = 0; i < cellsIndicesSz; i++)
            {
                sb.Append(cellsIndicesSTORE[i]);
                sb.Append('(');
                DateConverter3.bbyy(sb, cellsIndicesSTORE[i]);
                sb.Append(StringPool.Lookup(-187727240));
                int[] cs = cellDataSTORE[i];
                for (j = 1; j <= cs[0]; j++)
                {
                    sb.Append(cs[j]);
                    sb.Append(',');
                }

                sb.Append('\n');
            }
        }
        else
        {
            sb.Append(StringPool.Lookup(-187727294));
        }

        if (rangeDataSz > 0)
        {
            sb.Append(StringPool.Lookup(-187727278));
            CellRange6 switchRange;
            for (i = 0; i < rangeDataSz; i++)
            {
                switchRange = rangesDataSTORE[i];
                DateConverter3.bbyy(sb, switchRange.bhlw, switchRange.bhly);
                // A single-cell rectangle prints only its start.
                if (!switchRange.bhmb())
                {
                    sb.Append(':');
                    DateConverter3.bbyy(sb, switchRange.bhlx, switchRange.bhlz);
                }

                sb.Append(',');
            }

            sb.Append('\n');
        }
        else
        {
            sb.Append(StringPool.Lookup(-187727316));
        }
    }
    #endregion
}
