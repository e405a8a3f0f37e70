using System;

using ZenbeMex.Fields;
using ZenbeMex.Tables;

/// <summary>
/// Spreads the difference between a row's preferred width and the cells' minimum widths, first to
/// grow cells and then, if it is negative, to shrink them. The calculator keeps state between
/// steps, so one instance should not be used for two rows at the same time.
/// </summary>
internal sealed class TableColumnWidthCalculator
{
    //Distributes the extra space over cell widths for a graceful expand of auto tables.
    internal void DistributeWidths(LayoutState8 row, bool modifyStoredMinWidth, int preferredWidth)
    {
        // This must run first: it resets the sums and sets every final width to the cell's
        // minimum.
        FindExtraSpaceToDistributeByMinimums(row, preferredWidth);
        
        // Each step runs only while space is left, and each one lowers extraWidth by the amount it
        // gives out.
        if (0 < this.extraWidth && 0 < this.percentCellCount)
            DistributeWidthToPercentAndPointsCells(row, preferredWidth);

        if (0 < this.extraWidth)
            ExtendPointCellsToPreferredWidth(row);

        if (0 < this.extraWidth && 0 < this.autoCellCount)
            DistributeExtraWidthToAutoCells(row);

        // The step is skipped when the percent values add up to zero or to 5000 or more, and when
        // the caller asks to keep the stored minimums.
        if ((0 < this.extraWidth) && modifyStoredMinWidth && (0 < this.percentValuesSum) && (this.percentValuesSum < 5000))
            DistributeExtraWidthToPercentWithWidthUnPaired(row);

        if (0 < this.extraWidth && 0 < this.pointCellCount)
            DistributeExtraWidthToPointCells(row);

        if (0 < this.extraWidth)
            DistributeExtraWidthToDesiredCells(row);
        
        // A negative extraWidth means the minimums overflow the preferred width. Auto cells shrink
        // first, then point cells, then percent cells, and no cell goes below its minimum.
        if (0 > this.extraWidth)
            DistributeNegativeExtraWidthBackToMinCells(row);

        if (0 > this.extraWidth)
            DistributeNegativeExtraWidthBackToPointCells(row);

        if (0 > this.extraWidth)
            DistributeNegativeExtraWidthBackToPercentCells(row);
    }

    //Scans all cells in the row and initializes the extra space array.
    private void FindExtraSpaceToDistributeByMinimums(LayoutState8 row, int preferredWidth)
    {
        //Iterate over all cells, find out the extra space, the points cells, the auto cells and the desired widths.
        this.extraWidth = preferredWidth - row.dxzj;

        this.autoCellCount = 0;
        this.pointCellCount = 0;
        this.percentCellCount = 0;
        this.autoMinWidthsSum = 0;
        this.autoPreferredWidthsSum = 0;
        this.pointPreferredWidthsSum = 0;
        this.percentValuesSum = 0;

        for(int i = 0; i < row.dxzs(); i++)
        {
            ColumnWidthState cell = row.dxzr(i);
            // The preferred width is raised to at least the minimum, so the proportional shares
            // below are never smaller than the minimum's share.
            cell.coyl = Math.Max(cell.coyl, cell.coyk);
            cell.coyg = cell.coyk; // set final widths to calculated minimum

            // For example, with a preferred width of 1000, a row offset of 0 and minimums of 200
            // and 300, extraWidth becomes 500.
            this.extraWidth -= cell.coyk;

            switch (cell.coym.Type)
            {
                case PreferredWidthType.Auto:
                    this.autoCellCount++;
                    this.autoMinWidthsSum += cell.coyk;
                    this.autoPreferredWidthsSum += cell.coyl;
                    break;
                case PreferredWidthType.Points:
                    this.pointCellCount++;
                    this.pointPreferredWidthsSum += cell.coyl;
                    break;
                case PreferredWidthType.Percent:
                    this.percentCellCount++;
                    this.percentValuesSum += cell.coym.fitu();
                    break;
            }
        }
    }

    //Extends all the percent values by the extra space. Only cells where the percentage would be more than the minimum.
    private void DistributeWidthToPercentAndPointsCells(LayoutState8 row, int prefferedWidth)
    {
        // The percent is taken from the full available width, not from what is left over. For
        // example, 25% of 800 is 200, unless the minimum is larger.
        int availableWidth = prefferedWidth - row.dxzj;

        for (int i = 0; i < row.dxzs(); i++)
        {
            ColumnWidthState cell = row.dxzr(i);
            if (cell.coym.fiua())
            {
                int percentWidth = Math.Max(cell.coyk, (int)(cell.coym.Value * availableWidth / 100d));
                // When the percent width is larger than the current width, extraWidth goes down by
                // the difference, and it can go negative.
                this.extraWidth += cell.coyg - percentWidth;
                cell.coyg = percentWidth;
            }
        }
    }

    private void ExtendPointCellsToPreferredWidth(LayoutState8 row)
    {
        //Make sure all points cells get at least their preferred size.
        for (int i = 0; i < row.dxzs(); i++)
        {
            ColumnWidthState cell = row.dxzr(i);
            if (cell.coym.fitz() && cell.coym.fitv() > cell.coyg)
            {
                // Raising a point cell to its preferred width uses up that much of the extra
                // width.
                this.extraWidth += cell.coyg - cell.coym.fitv();
                cell.coyg = cell.coym.fitv();
            }
        }
    }

    private void DistributeExtraWidthToAutoCells(LayoutState8 row)
    {
        // As we iterate, we'll subtract the width of the auto cells from the sum of the auto widths.
        // This will eventually reach zero, at which point we've distributed all the space and found all the auto cells.
        int autoWidthsSum = this.autoPreferredWidthsSum;

        //Because of the following line in the algorithm, expanding autocells might make themselves smaller.
        // 'let AUTO_SPACE = AUTO_SPACE + sum of the preferred widths of all the auto cells'
        this.extraWidth += this.autoMinWidthsSum;

        for (int i = 0; i < row.dxzs(); i++)
        {
            ColumnWidthState cell = row.dxzr(i);
            if (cell.coym.fity() && (autoWidthsSum != 0))
            {
                // The share is proportional to this cell's preferred width out of the auto
                // preferred widths still left, and never less than its current width. For example,
                // 600 * 100 / 300 = 200.
                int normalizedWidth = Math.Max(cell.coyg, this.extraWidth * cell.coyl / autoWidthsSum);

                this.extraWidth -= normalizedWidth;
                // The sum is lowered by the same coyl used in the share above.
                autoWidthsSum -= cell.coyl;
                cell.coyg = normalizedWidth;
            }
        }
    }

    // Distributes the extra space to percent cells in proportion to their percent values.
    private void DistributeExtraWidthToPercentWithWidthUnPaired(LayoutState8 row)
    {
        for (int i = 0; i < row.dxzs(); i++)
        {
            ColumnWidthState cell = row.dxzr(i);
            if (cell.coym.fiua())
            {
                // For example, with 90 extra and percents of 30 and 60, the first cell gets 90 *
                // 30 / 90 = 30. Because the sums shrink as they go, the last cell takes the rest.
                int width = this.extraWidth * cell.coym.fitu() / this.percentValuesSum;
                this.extraWidth -= width;
                this.percentValuesSum -= cell.coym.fitu();
                cell.coyg += width;

                // The loop stops once the space or the percent sum runs out, which also prevents
                // dividing by zero on a later pass.
                if ((this.extraWidth == 0) || (this.percentValuesSum == 0))
                    break;
            }
        }
    }

    //Distribute extra width to the cells with points width
    private void DistributeExtraWidthToPointCells(LayoutState8 row)
    {
        for (int i = 0; i < row.dxzs(); i++)
        {
            ColumnWidthState cell = row.dxzr(i);
            if (cell.coym.fitz() && (this.pointPreferredWidthsSum != 0))
            {
                // pointPreferredWidthsSum can be zero when point cells have a preferred width of
                // 0, and such cells are then skipped.
                int width = this.extraWidth * cell.coyl / this.pointPreferredWidthsSum;
                this.extraWidth -= width;
                this.pointPreferredWidthsSum -= cell.coyl;
                cell.coyg += width;
            }
        }
    }

    //Any remaining values we add back equally to each column even if it expands the column beyond what is necessary for contents
    private void DistributeExtraWidthToDesiredCells(LayoutState8 row)
    {
        int cellCount = row.dxzs();
        int leftCellCount = cellCount;
        // The loop walks right to left, so with remainders from integer division the leftmost
        // cells get the larger parts. For example, 10 over 3 cells gives 3, 3, 4 from the right.
        for (int i = cellCount - 1; 0 <= i; i--)
        {
            int width = this.extraWidth / leftCellCount;
            this.extraWidth -= width;
            leftCellCount--;
            row.dxzr(i).coyg += width;
        }
    }
    
    private void DistributeNegativeExtraWidthBackToMinCells(LayoutState8 row)
    {
        // Only the space above each auto cell's minimum counts as shrinkable.
        int shrinkableSpace = 0;

        // Find cells that can be shrinked
        for (int i = row.dxzs() - 1; i >= 0; i--)
        {
            ColumnWidthState cell = row.dxzr(i);

            if (cell.coym.fity())
                shrinkableSpace += (cell.coyg - cell.coyk);
        }

        // Shrink those cells only
        for (int i = row.dxzs() - 1; (i >= 0) && (shrinkableSpace > 0); i--)
        {
            ColumnWidthState cell = row.dxzr(i);

            if (cell.coym.fity())
            {
                int cellShrinkableSpace = cell.coyg - cell.coyk;
                // extraWidth is negative, so the share is negative and the cell gets narrower, in
                // proportion to how much room it has to shrink.
                int currentShrinkWidth = this.extraWidth * cellShrinkableSpace / shrinkableSpace;
                cell.coyg += currentShrinkWidth;
                this.extraWidth -= currentShrinkWidth;
                shrinkableSpace -= cellShrinkableSpace;

                // The loop stops as soon as the shortfall is covered. Any shortfall still left
                // passes to the next step.
                if (this.extraWidth >= 0)
                    break;
            }
        }
    }

    private void DistributeNegativeExtraWidthBackToPointCells(LayoutState8 row)
    {
        int shrinkablePointCellsWidth = 0;

        // Find point cells that can be shrinked
        for (int i = row.dxzs() - 1; i >= 0; i--)
        {
            ColumnWidthState cell = row.dxzr(i);

            if (cell.coym.fitz())
                shrinkablePointCellsWidth += (cell.coyg - cell.coyk);
        }

        // Shrink point cells
        for (int i = row.dxzs() - 1; (i >= 0) && (shrinkablePointCellsWidth > 0); i--)
        {
            ColumnWidthState cell = row.dxzr(i);

            if (cell.coym.fitz())
            {
                int cellShrinkablePointsWidth = cell.coyg - cell.coyk;
                // The same proportional shrink as for auto cells, applied only to point cells.
                int currentShrinkPointsWidth = this.extraWidth * cellShrinkablePointsWidth / shrinkablePointCellsWidth;
                cell.coyg += currentShrinkPointsWidth;
                this.extraWidth -= currentShrinkPointsWidth;
                shrinkablePointCellsWidth -= cellShrinkablePointsWidth;

                if (this.extraWidth >= 0)
                    break;
            }
        }
    }

    private void DistributeNegativeExtraWidthBackToPercentCells(LayoutState8 row)
    {
        int shrinkablePercentCellsWidth = 0;

        // Find percent cells that can be shrinked
        for (int i = row.dxzs() - 1; i >= 0; i--)
        {
            ColumnWidthState cell = row.dxzr(i);

            if (cell.coym.fiua())
                shrinkablePercentCellsWidth += (cell.coyg - cell.coyk);
        }

        // Shrink percent cells
        for (int i = row.dxzs() - 1; (i >= 0) && (shrinkablePercentCellsWidth > 0); i--)
        {
            ColumnWidthState cell = row.dxzr(i);

            if (cell.coym.fiua())
            {
                int cellShrinkablePercentWidth = cell.coyg - cell.coyk;
                // The same proportional shrink, applied only to percent cells, which are the last
                // to give way.
                int currentShrinkPercentWidth = this.extraWidth * cellShrinkablePercentWidth / shrinkablePercentCellsWidth;
                cell.coyg += currentShrinkPercentWidth;
                this.extraWidth -= currentShrinkPercentWidth;
                shrinkablePercentCellsWidth -= cellShrinkablePercentWidth;

                if (this.extraWidth >= 0)
                    break;
            }
        }
    }

    private int extraWidth;
    private int autoCellCount;
    private int pointCellCount;
    private int percentCellCount;
    private int autoMinWidthsSum;
    private int autoPreferredWidthsSum;
    private int pointPreferredWidthsSum;
    private int percentValuesSum;
}
