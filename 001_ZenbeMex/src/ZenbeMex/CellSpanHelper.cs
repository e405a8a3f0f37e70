/*
 * Measures cell positions and merge spans in table rows by walking linked cells. A cell's column
 * position is the sum of O().X() over the cells before it. GetVerticalSpan uses that position to
 * find the matching cell in each following row, while GetHorizontalSpan follows NextCell.
 */
using ZenbeMex.Tables;
using ZenbeMex.Themes;
using System;

namespace ZenbeMex
{
    /// <summary>
    /// Provides auxiliary methods for operating with cells
    /// </summary>
    internal static class CellSpanHelper
    {
        /// <summary>
        /// A First cell counts itself plus each later row's cell that starts exactly at its
        /// position and is marked Previous; any merge value other than None or First throws.
        /// </summary>
        internal static int GetVerticalSpan(Cell cell)
        {
            int height = 0;
            switch (cell.O().i())
            {
                case CellMerge.None:
                    height = 1;
                    break;

                case CellMerge.First:
                    Row row = cell.ParentRow;
                    int column = GetColumnPosition(cell);
                    do
                    {
                        height++;
                        row = row.NextRow;
                        cell = (row != null ? GetCellAtPosition(row, column) : null);
                    } while (cell != null && cell.O().i() == CellMerge.Previous);
                    break;

                default:
                    throw new InvalidOperationException();
            }
            return height;
        }

        /// <summary>
        /// For First, widths add along NextCell while cells are marked Previous, so widths 2, 1 and
        /// 1 give 4.
        /// </summary>
        internal static int GetHorizontalSpan(Cell cell)
        {
            int width = 0;
            switch (cell.O().L())
            {
                case CellMerge.None:
                    width = cell.O().X();
                    break;

                case CellMerge.First:
                    do
                    {
                        width += cell.O().X();
                        cell = cell.NextCell;
                    } while (cell != null && cell.O().L() == CellMerge.Previous);
                    break;

                default:
                    throw new InvalidOperationException();
            }
            return width;
        }

        internal static int GetColumnPosition(Cell cell)
        {
            Cell previous = cell.PreviousCell;
            int column = 0;
            while (previous != null)
            {
                column += previous.O().X();
                previous = previous.PreviousCell;
            }
            return column;
        }

        /// <summary>
        /// Returns the cell covering x together with its start, so widths 2 and 3 with x = 4 stop
        /// at the second cell with start 2. Past the row's end the cell is null.
        /// </summary>
        internal static ICx FindCellAtPosition(Row row, int x)
        {
            Cell cell = row.FirstCell;
            int width = 0;
            while (width + cell.O().X() <= x)
            {
                width += cell.O().X();
                cell = cell.NextCell;
                if (cell == null)
                    break;
            }
            return new ICx(cell, width);
        }

        internal static Cell GetCellAtPosition(Row row, int x)
        {
            ICx found = FindCellAtPosition(row, x);
            if (found.t() != x)
                return null;
            return found.c();
        }
    }
}
