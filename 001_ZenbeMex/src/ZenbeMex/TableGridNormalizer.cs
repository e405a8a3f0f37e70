using System.Collections.Generic;

namespace ZenbeMex
{
    /// <summary>
    /// Normalizes the joining of table cells. Additional cells are added to fill the gaps in the table grid
    /// and merge ranges that overlap other cells are clipped.
    /// </summary>
    internal static class TableGridNormalizer
    {
        static internal void Normalize(bUC table)
        {
            // The map is built once and shared, so clipping marks cells as occupying the rows they
            // keep, and filling then sees those rows as taken.
            int[,] map = BuildCellMap(table);

            ClipMergeRanges(table.t(), map);
            FillMissingCells(table, map);
        }

        /// <summary>
        /// Builds a map of grid locations to the indices of the cells that occupy them.
        /// </summary>
        static private int[,] BuildCellMap(bUC table)
        {
            int cellIndex, row, column, gridColumn;
            int[,] map = new int[table.n(), table.B()];

            for (row = 0; row < table.n(); row++)
            {
                for (column = 0; column < table.B(); column++)
                {
                    // -1 marks a grid location that no cell occupies.
                    map[row, column] = -1;
                }
            }

            for (cellIndex = 0; cellIndex < table.t().Count; cellIndex++)
            {
                ZUP cell = table.t()[cellIndex];

                // Each cell covers grid columns T() up to but not including K() in its starting
                // row Y().
                for (gridColumn = cell.T(); gridColumn < cell.K(); gridColumn++)
                {
                    int cellRow = cell.Y();

                    map[cellRow, gridColumn] = cellIndex;
                }
            }

            return map;
        }

        /// <summary>
        /// Clips vertical merge ranges that run into rows already occupied by other cells.
        /// </summary>
        static private void ClipMergeRanges(List<ZUP> cells, int[,] map)
        {
            ZUP cell;
            int row;

            for (int cellIndex = 0; cellIndex < cells.Count; cellIndex++)
            {
                cell = cells[cellIndex];

                // Don't bother processing the group of a single cell.
                if (cell.e() > 1)
                {
                    // Scans the rows below the starting row, up to but not including M(), that the
                    // cell claims to cover.
                    for (row = cell.Y() + 1; row < cell.M(); row++)
                    {
                        int column, fillColumn;

                        bool occupied = false;

                        for (column = cell.T(); column < cell.K() && !occupied; column++)
                        {
                            occupied = map[row, column] >= 0;
                        }

                        if (occupied)
                        {
                            // Shortens the span to the rows before the first occupied one.
                            // Example: Y()=2 with a collision at row 4 gives a span of 2.
                            cell.I(row - cell.Y());

                            break;
                        }

                        // Claims the row for this cell so later cells clip against it.
                        for (fillColumn = cell.T(); fillColumn < cell.K(); fillColumn++)
                        {
                            map[row, fillColumn] = cellIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the table grid with cells we still don't track - to make processing later easier.
        /// </summary>
        static private void FillMissingCells(bUC table, int[,] map)
        {
            // The cells should go before the cell with index insertIndex.
            int insertIndex = table.t().Count;

            // Walks backwards so that insertIndex always points to the first cell that starts
            // after the current location, and each filler lands before it, keeping list order row
            // by row.
            for (int row = table.n() - 1; row >= 0; row--)
            {
                int endColumn = -1;

                for (int column = table.B() - 1; column >= 0; column--)
                {
                    if (map[row, column] >= 0)
                    {
                        if (table.t()[map[row, column]].Y() == row)
                        {
                            insertIndex = map[row, column];
                        }

                        continue;
                    }

                    if (endColumn < 0)
                    {
                        endColumn = column;
                    }

                    // A gap run ends at column 0 or at an occupied cell on the left. Example: free
                    // columns 3..5 give one filler at column 3 with width 3.
                    if (column == 0 || map[row, column - 1] >= 0)
                    {
                        // Cell is filling the missing grid location.
                        ZUP filler = NUC.B(row, column, endColumn - column + 1, false);

                        // Sets a(true) on the filler, marking it as added here.
                        filler.a(true);
                        table.t().Insert(insertIndex, filler);
                        endColumn = -1;
                    }
                }
            }
        }
    }
}
