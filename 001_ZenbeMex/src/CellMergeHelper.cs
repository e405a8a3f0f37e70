/*
 * Reconciles a grid's region list with a row-by-column table of region indexes, where -1 means
 * empty. Each region's start row is marked, then multi-row regions are extended down until they
 * meet an occupied cell, then each remaining empty run gets a filler region. All three steps share
 * the one table, so their order matters.
 */
using System.Collections.Generic;

internal static class CellMergeHelper
{
    internal static void ApplyMerges(ayb grid)
    {
        int[,] cells = BuildOccupancy(grid);
        ExtendVerticalSpans(grid.ahcx(), cells);
        FillGaps(grid, cells);
    }

    private static int[,] BuildOccupancy(ayb grid)
    {
        int[,] array = new int[grid.ahcy(), grid.ahcz()];
        for (int i = 0; i < grid.ahcy(); i++)
        {
            for (int j = 0; j < grid.ahcz(); j++)
            {
                array[i, j] = -1;
            }
        }
        for (int k = 0; k < grid.ahcx().Count; k++)
        {
            bwh region = grid.ahcx()[k];
            for (int l = region.aoaw(); l < region.aoax(); l++)
            {
                int m = region.aoau();
                array[m, l] = k;
            }
        }
        return array;
    }

    private static void ExtendVerticalSpans(List<bwh> regions, int[,] cells)
    {
        for (int i = 0; i < regions.Count; i++)
        {
            bwh region = regions[i];
            // Earlier regions in the list claim cells first. Meeting an occupied row cuts the
            // span: a region at row 2 with span 3 that finds row 4 taken keeps span 2.
            if (region.aoas() <= 1)
            {
                continue;
            }
            int row = region.aoau() + 1;
            while (row < region.aoav())
            {
                bool occupied = false;
                for (int j = region.aoaw(); j < region.aoax() && !occupied; j++)
                {
                    occupied = cells[row, j] >= 0;
                }
                if (occupied)
                {
                    region.aoas(row - region.aoau());
                    break;
                }
                for (int k = region.aoaw(); k < region.aoax(); k++)
                {
                    cells[row, k] = i;
                }
                row++;
            }
        }
    }

    private static void FillGaps(ayb grid, int[,] cells)
    {
        int insertIndex = grid.ahcx().Count;
        // Rows are scanned bottom-up and columns right to left, and gapEnd holds the rightmost
        // empty column of the current run. With columns 1 to 3 empty and column 0 occupied, the
        // filler starts at column 1 with width 3. It is inserted before the most recent region
        // passed in the scan that starts on its own row, or appended if there is none.
        for (int i = grid.ahcy() - 1; i >= 0; i--)
        {
            int gapEnd = -1;
            for (int j = grid.ahcz() - 1; j >= 0; j--)
            {
                if (cells[i, j] >= 0)
                {
                    if (grid.ahcx()[cells[i, j]].aoau() == i)
                    {
                        insertIndex = cells[i, j];
                    }
                    continue;
                }
                if (gapEnd < 0)
                {
                    gapEnd = j;
                }
                if (j != 0 && cells[i, j - 1] < 0)
                {
                    continue;
                }
                bwh filler = ModelFactory.CreateBorderFormat(i, j, gapEnd - j + 1, false);
                filler.aoaw(true);
                grid.ahcx().Insert(insertIndex, filler);
                gapEnd = -1;
            }
        }
    }
}
