/*
 * Builds one shared set of horizontal column positions for a group of tables. ArrangeTables turns
 * each table into a map from position to the rows and cells that start or end there, using
 * ArrangeTable, which runs GetColumns, ApplyPreferredWidth and ApplyAlignment in that order. It
 * then merges the maps into one result in the order ColumnCountComparer gives, with positions
 * taken from the supplied widths merged last. During the merge each position either snaps onto an
 * existing result position found by FindColumn and accepted by IsShiftAllowed, or is added as a
 * new one. The caller's dictionary also receives the map of each table that has a shape ancestor.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Layout;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Shaping;

namespace ZenbeMex.Layout.Core
{
    /// <summary>
    /// Arranges the columns of several tables into one shared set of column positions.
    /// </summary>
    internal static class TableColumnArranger
    {
        /// <summary>
        /// Arranges tables inside a shape.
        /// </summary>
        internal static Ig<List<Node>> ArrangeTables(
            List<Table> tables, sg metrics, double columnWidthTwips, Dictionary<Table, Ig<List<Node>>> convertedTables)
        {
            int columnPos;
            int lastColumnIndex;
            List<Ig<List<Node>>> arrangedTables = new List<Ig<List<Node>>>(tables.Count);
            foreach (Table table in tables)
            {
                Ig<List<Node>> arrangedTable = TableColumnArranger.ArrangeTable(table, columnWidthTwips);
                arrangedTables.Add(arrangedTable);
                // Only tables with a Shape ancestor are recorded, and Dictionary.Add throws on a
                // repeated key, so the same table must not appear twice in the list.
                if (table.GetAncestor(NodeType.Shape) != null)
                    convertedTables.Add(table, arrangedTable);
            }
            // The comparer puts maps with a larger j() first, so those are merged before the
            // others.
            arrangedTables.Sort(new TableColumnArranger.ColumnCountComparer());
            if (metrics.q() > 0)
            {
                Ig<List<Node>> metricColumns = new Ig<List<Node>>();
                // These positions carry null lists; null lists are why the merge below checks for
                // null before adding nodes.
                foreach (int metricPos in metrics.P())
                    metricColumns.u(metricPos, (List<Node>)null);
                arrangedTables.Add(metricColumns);
            }
            Ig<List<Node>> result = new Ig<List<Node>>();
            foreach (Ig<List<Node>> columns in arrangedTables)
            {
                // -1 lets FindColumn search the whole result; after each placement it holds the
                // placed index, so later columns of this table are only matched to positions after
                // it and keep their left-to-right order.
                int pos = -1;
                // The table's last position is the anchor for the scaling below: distances are
                // measured back from it, so the anchor itself never moves.
                lastColumnIndex = columns.V(columns.j() - 1);
                int prevPos = columns.V(0);
                double scale = 1.0;
                for (int columnIndex = 0; columnIndex < columns.j(); ++columnIndex)
                {
                    int desiredPos = columns.V(columnIndex);
                    List<Node> tab = columns[desiredPos];
                    // With last 1000 and desired 400, scale 1 gives 1000 - YJ.F(600.0); after
                    // scale drops to 0.5 it gives 1000 - YJ.F(300.0), which pulls the column
                    // toward the anchor.
                    columnPos = lastColumnIndex - YJ.F((double)(lastColumnIndex - desiredPos) * scale);
                    // The left space is the distance from where the previous column of this table
                    // actually landed; the right space is the distance still left to the anchor.
                    int foundIndex = TableColumnArranger.FindColumn(result, columnPos, pos, columnPos - prevPos, lastColumnIndex - columnPos);
                    if (foundIndex < 0)
                    {
                        // No acceptable match, so the position becomes a new result entry together
                        // with its nodes.
                        result.u(columnPos, tab);
                        pos = result.U(columnPos);
                    }
                    else
                    {
                        pos = foundIndex;
                        int foundPos = result.V(foundIndex);
                        // Snapping changes the distance to the anchor, and every later column of
                        // the table is rescaled by the same ratio: last 1000, wanted 400 and found
                        // 500 give scale 500/600, about 0.83. The guard skips the case where the
                        // column is the anchor itself, which would divide by zero.
                        if (lastColumnIndex - columnPos != 0)
                            scale *= (double)(lastColumnIndex - foundPos) / (double)(lastColumnIndex - columnPos);
                        columnPos = foundPos;
                        if (tab != null)
                        {
                            // A position added from the width metrics has a null list, so the
                            // first real list replaces it instead of being appended.
                            if (result[columnPos] == null)
                                result[columnPos] = tab;
                            else
                                result[columnPos].AddRange((IEnumerable<Node>)tab);
                        }
                    }
                    // Storing the snapped position, not the desired one, keeps the next column's
                    // left space measured from where this one ended up.
                    prevPos = columnPos;
                }
            }
            return result;
        }

        private static Ig<List<Node>> CreateEmptyColumns(ZenbeMex.Drawing.Shape shape)
        {
            return new Ig<List<Node>>();
        }

        /// <summary>
        /// Identifies a column to place a table in.
        /// </summary>
        /// <param name="tabsByColumn">Column keeping tables by left indents.</param>
        /// <param name="desiredLeftIndent">Table's left indent.</param>
        /// <param name="curIndex">Column index to look from. -1 is no limit.</param>
        /// <param name="available">Space available for table display to the left from the table left indent column.</param>
        /// <param name="availableRight">Space available for the table display to the right from the table left indent column.</param>
        private static int FindColumn(
            Ig<List<Node>> tabsByColumn, int desiredLeftIndent, int curIndex, int available, int availableRight)
        {
            // If the search would start at or past the final entry, there is nothing left to
            // match.
            if (curIndex >= tabsByColumn.j() - 1)
                return -1;
            int bestIndex = -1;
            int bestDelta = int.MaxValue;
            int columnPos;
            int delta;
            // The loop walks forward and stops at the first entry at or right of the desired
            // position, or at the final entry. Because bestDelta starts at int.MaxValue, the first
            // candidate wins unless its distance is just as large.
            do
            {
                ++curIndex;
                columnPos = tabsByColumn.V(curIndex);
                int bestDistance = Math.Abs(bestDelta);
                delta = columnPos - desiredLeftIndent;
                // A closer entry wins. An entry to the right can also beat a left one if the left
                // one squeezes the space more than the right one stretches it. For example, with
                // available 1000, bestDelta -300 and delta 400: 300/700 is about 0.43, which is
                // greater than 400/1000 = 0.4, so the right entry is taken.
                if (Math.Abs(delta) < bestDistance || available > 0 && delta > 0 && bestDelta < 0 && (double)bestDistance / (double)(available + bestDelta) > (double)delta / (double)available)
                {
                    bestDelta = delta;
                    bestIndex = curIndex;
                }
            }
            while (columnPos < desiredLeftIndent && curIndex < tabsByColumn.j() - 1);
            if (bestIndex < 0)
                return -1;
            // The shift must pass on both sides: the left space sees delta, and the right space
            // sees the opposite shift.
            if (TableColumnArranger.IsShiftAllowed(available, bestDelta) && TableColumnArranger.IsShiftAllowed(availableRight, -bestDelta))
                return bestIndex;
            return -1;
        }

        /// <summary>
        /// Checks if a table can be displayed to the left or right of the given indent row.
        /// </summary>
        /// <param name="available">Space available for display to the left from the table left indent column.
        /// If 0 then table indent can be waived to zero.</param>
        /// <param name="delta">Delta between desired and the actual position of the table left indent column: >0 if the column
        /// is to the right of the desired position, &lt;0 otherwise.</param>
        /// <returns>True if allowed.</returns>
        private static bool IsShiftAllowed(int available, int delta)
        {
            // A leftward shift larger than half of a positive left space is refused: available 400
            // with delta -250 fails because 250 > 200.
            if (available > 0 && -delta > available / 2)
                return false;
            // Shifts smaller than 57 in size are accepted whatever the space.
            if (Math.Abs(delta) < 57)
                return true;
            // The ratio is 1 or more for either direction: available 1000 with delta -200 gives
            // 1000/800 = 1.25, and with delta +200 it gives 1200/1000 = 1.2.
            double ratio = delta > 0 ? (double)(available + delta) / (double)available : (double)available / (double)(available + delta);
            // The allowed ratio tightens as the space grows: below 2 up to 283, below 1.5 up to
            // 567, below 1.25 up to 1134, and below 1.1 beyond that. So the 1.25 example above is
            // refused, and 1.2 is accepted only because 1000 is no more than 1134.
            if (available <= 283)
                return (double)ratio < 2.0;
            if (available <= 567)
                return (double)ratio < 1.5;
            return available <= 1134 ? (double)ratio < 1.25 : (double)ratio < 1.1;
        }

        /// <summary>
        /// Arranges a table inside a column based on it's width.
        /// </summary>
        /// <param name="table">Table to process.</param>
        /// <param name="columnWidthTwips">Full column width in twips.</param>
        private static Ig<List<Node>> ArrangeTable(Table table, double columnWidthTwips)
        {
            // Scaling runs before alignment, so the width is measured from the unshifted positions
            // and alignment then moves the scaled set as a whole.
            return TableColumnArranger.ApplyAlignment(TableColumnArranger.ApplyPreferredWidth(TableColumnArranger.GetColumns(table), table, columnWidthTwips), table.Alignment, columnWidthTwips);
        }

        private static Ig<List<Node>> ApplyPreferredWidth(Ig<List<Node>> tabsByColumn, Table table, double columnWidthTwips)
        {
            // An empty map, or a table where PreferredWidth.V() is false, is returned as it is.
            if (tabsByColumn.j() == 0 || !table.PreferredWidth.V())
                return tabsByColumn;
            int lastIndex = tabsByColumn.j() - 1;
            // The value is used as a percentage of the converted column width: 10000 at 50 gives
            // 5000.
            double preferredWidth = Ru.E(columnWidthTwips) * table.PreferredWidth.Value / 100.0;
            double totalWidth = preferredWidth + (double)(2 * GetHalfCellSpacing(table.FirstRow.FirstCell));
            if (!table.U() && !table.Document.O3().H3.Y())
                totalWidth += (double)OCx.e(table.FirstRow.FirstCell) + (double)OCx.N(table.FirstRow.FirstCell);
            // The scale maps the current span from first to last position onto the target width,
            // which may include spacing and, on the condition above, the first cell's OCx.e and
            // OCx.N values.
            int currentWidth = tabsByColumn.V(lastIndex) - tabsByColumn.V(0);
            double scale = totalWidth / (double)currentWidth;
            Ig<List<Node>> scaledColumns = new Ig<List<Node>>(tabsByColumn.j());
            int pos = tabsByColumn.V(0);
            scaledColumns.g(pos, tabsByColumn[pos]);
            for (int columnIndex = 1; columnIndex < tabsByColumn.j(); ++columnIndex)
            {
                int size = tabsByColumn.V(columnIndex);
                // Each position is scaled by its distance from the first one, which stays fixed:
                // first 100, position 1100 and scale 0.5 give 100 + YJ.F(500.0).
                int newPos = YJ.F((double)(size - pos) * scale) + pos;
                scaledColumns.g(newPos, tabsByColumn[size]);
            }
            return scaledColumns;
        }

        private static Ig<List<Node>> ApplyAlignment(
            Ig<List<Node>> tabsByColumn, TableAlignment alignment, double columnWidthTwips)
        {
            if (alignment == TableAlignment.Left)
                return tabsByColumn;
            int lastPos = tabsByColumn.V(tabsByColumn.j() - 1);
            // Free space is measured from the last position to the column width.
            int freeSpace = Ru.E(columnWidthTwips) - lastPos;
            int shift;
            switch (alignment)
            {
                case TableAlignment.Center:
                    int firstPos = tabsByColumn.V(0);
                    // This centres the span between first and last position. With width 10000,
                    // first 400 and last 6000, freeSpace is 4000 and shift is 4000 - 2200 = 1800,
                    // leaving 2200 on each side; the division is integer division.
                    shift = freeSpace - (freeSpace + firstPos) / 2;
                    break;
                case TableAlignment.Right:
                    // A right-aligned table's last position lands exactly on the column width.
                    shift = freeSpace;
                    break;
                default:
                    return tabsByColumn;
            }
            Ig<List<Node>> shiftedColumns = new Ig<List<Node>>(tabsByColumn.j());
            for (int columnIndex = 0; columnIndex < tabsByColumn.j(); ++columnIndex)
            {
                int pos = tabsByColumn.V(columnIndex);
                shiftedColumns.g(pos + shift, tabsByColumn[pos]);
            }
            return shiftedColumns;
        }

        /// <summary>
        /// Initializes TabsByColumn with the column locations.
        /// </summary>
        private static Ig<List<Node>> GetColumnLocations(Table table)
        {
            Ig<List<Node>> tabsByColumn = new Ig<List<Node>>();
            sg metrics = TableColumnArranger.GetColumnWidths(table);
            int firstColumnLocation = TableColumnArranger.GetFirstColumnLocation(table);
            // Each boundary gets an empty list. The Y check keeps an existing list when a zero
            // width repeats a position.
            if (!tabsByColumn.Y(firstColumnLocation))
                tabsByColumn[firstColumnLocation] = new List<Node>();
            int pos = firstColumnLocation;
            for (int index = 0; index < metrics.q(); ++index)
            {
                int width = metrics[index];
                // Boundaries accumulate from the first column location: start 0 with widths 1000
                // and 2000 gives keys 0, 1000 and 3000.
                pos += width;
                if (!tabsByColumn.Y(pos))
                    tabsByColumn[pos] = new List<Node>();
            }
            return tabsByColumn;
        }

        /// <summary>
        /// Gets the column widths of the specified table.
        /// </summary>
        private static sg GetColumnWidths(Table table)
        {
            kCx grid = table.R().z3();
            // A grid whose t() equals (HCx)2 supplies the widths directly; otherwise the table
            // attributes are tried in turn, and an empty sg is the last fallback.
            if (grid != null && grid.t() == (HCx)2)
                return grid.u();
            RCx rcx = (RCx)table.R().n(5107);
            sg widths = rcx != null ? rcx.d : (sg)table.R().n(5103);
            if (widths == null)
                widths = new sg();
            // Whichever list was chosen, including the new empty one, goes through PCx.K before it
            // is returned.
            PCx.K(widths);
            return widths;
        }

        /// <summary>
        /// Gets columns structure allowing columns to spread in the different rows.
        /// </summary>
        private static Ig<List<Node>> GetColumns(Table table)
        {
            Ig<List<Node>> tabsByColumn = TableColumnArranger.GetColumnLocations(table);
            sg metrics = TableColumnArranger.GetColumnWidths(table);
            int firstColumnLocation = TableColumnArranger.GetFirstColumnLocation(table);
            foreach (Row row in table.Rows)
            {
                int columnIndex = 0;
                int length = row.N().p();
                int left = 0;
                // The row's entry is placed after row.N().p() columns counted from column 0, and
                // cells continue from there.
                int rowPos = TableColumnArranger.GetColumnPosition(metrics, columnIndex, left, length);
                int pos1 = rowPos + firstColumnLocation;
                if (!tabsByColumn.Y(pos1))
                    tabsByColumn[pos1] = new List<Node>();
                tabsByColumn[pos1].Add((Node)row);
                int nextColumnIndex = columnIndex + length;
                left = rowPos;
                foreach (ZenbeMex.Tables.Cell cell in row.Cells)
                {
                    // Each cell is keyed at its right edge: with widths 1000 and 2000, p() of 0
                    // and single-column cells, the row goes at 0 and the cells at 1000 and 3000.
                    length = cell.O().X();
                    int x = TableColumnArranger.GetColumnPosition(metrics, nextColumnIndex, left, length);
                    int pos2 = x + firstColumnLocation;
                    if (!tabsByColumn.Y(pos2))
                        tabsByColumn[pos2] = new List<Node>();
                    tabsByColumn[pos2].Add((Node)cell);
                    nextColumnIndex += length;
                    left = x;
                }
            }
            return tabsByColumn;
        }

        /// <summary>
        /// Gets the position of a first column of a table in a row considering header indent.
        /// </summary>
        private static int GetFirstColumnLocation(Table table)
        {
            int next = TableColumnArranger.GetLeftIndent(table, false);
            ZenbeMex.Drawing.Shape ancestor = (ZenbeMex.Drawing.Shape)table.GetAncestor(NodeType.Shape);
            // A table inside a shape is offset further by the converted mC8.N value of that shape.
            if (ancestor != null)
                next += Ru.E(mC8.N(ancestor));
            return next;
        }

        private static int GetHalfCellSpacing(ZenbeMex.Tables.Cell cell)
        {
            return YJ.Z(OCx.O(cell), 2);
        }

        private static int GetLeftIndent(Table table, bool ignoreNegativeIndent)
        {
            int next = table.FirstRow.N().j();
            // Only the row's own indent is clamped; the cell offset added afterwards can still
            // make the result negative.
            if (ignoreNegativeIndent && next < 0)
                next = 0;
            int cellOffset = TableColumnArranger.GetFirstCellOffset(table);
            return next + cellOffset;
        }

        private static int GetFirstCellOffset(Table table)
        {
            int offset = 0;
            ZenbeMex.Tables.Cell firstCell = table.FirstRow.FirstCell;
            if (firstCell != null)
                offset = table.Document.O3().H3.Y() ? TableColumnArranger.GetHalfCellSpacing(firstCell) : TableColumnArranger.GetCellOffset(firstCell);
            return offset;
        }

        private static int GetCellOffset(ZenbeMex.Tables.Cell cell)
        {
            int offset;
            if (cell.n().U())
            {
                offset = TableColumnArranger.GetHalfCellSpacing(cell);
            }
            else
            {
                int val1 = OCx.e(cell);
                int val2 = TableColumnArranger.GetHalfCellSpacing(cell);
                // The offset is the negative of the larger value: OCx.e of 108 against a half
                // spacing of 50 gives -108.
                offset = -Math.Max(val1, val2);
            }
            return offset;
        }

        /// <summary>
        /// Returns the x-position in twips of a column located at the specified index.
        /// The first column has index 0.
        /// </summary>
        private static int GetColumnPosition(sg metrics, int firstColumn, int left, int length)
        {
            int pos = left;
            for (int index = 0; index < length; ++index)
            {
                int i = firstColumn + index;
                bool hasWidth = i < metrics.q();
                // Columns beyond the known widths count 360 each: widths [1000], start 0, length 3
                // and left 0 give 1720; a length of 0 returns left unchanged.
                pos += hasWidth ? metrics[i] : 360;
            }
            return pos;
        }

        private sealed class ColumnCountComparer : IComparer<Ig<List<Node>>>
        {
            internal ColumnCountComparer()
            {
            }

            public int Compare(Ig<List<Node>> d, Ig<List<Node>> v)
            {
                // Subtracting in this order puts the map with the larger j() first.
                return v.j() - d.j();
            }
        }
    }
}
