/*
 * Resolves column widths for a table in two phases. Preprocess runs once per engine: it builds one
 * ColumnInfo per column, measures single-column cells into their column and defers cells spanning
 * several columns. It then spreads the deferred cells' widths over the spanned columns and sums
 * the columns into optimalEstimatedTableWidth, whose Width() holds the table's minimum and
 * Height() its maximum. With auto-fit on, ComputeLayout picks an available and a target width,
 * starts each column at its minimum, gives out or takes back the difference by column width type,
 * rounds, and writes the sums into the cells. Nested tables are measured by engines of their own.
 */
#region Using directives 

using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;

#endregion

/// <summary>
/// Resolves the widths of the columns of a table from the widths of its contents
/// and the preferred widths of the table, its columns and its cells.
/// </summary>
internal sealed class TableLayoutEngine2
{
    // The largest width in points that is applied to a cell or to the table.
    private const double MAX_POINT_WIDTH = 1584.0;

    /// <summary>
    /// Cell whose padded points width last set its column's preferred width; it is cleared when the
    /// end-of-column check resets that width to auto.
    /// </summary>
    private Cell preferredWidthCell;
    /// <summary>
    /// Single-column cell whose maximum last exceeded its column's running maximum; the
    /// end-of-column check compares it with preferredWidthCell.
    /// </summary>
    private Cell cellWithMaxMaximumWidth;
    /// <summary>
    /// Set when any single-column cell has a percent preferred width;
    /// DistributeExtraWidthToPercentColumns acts only when it is true.
    /// </summary>
    private bool hasPercentageCell;
    /// <summary>
    /// Largest table width implied by a spanning cell's maximum and its percent; it is reset by
    /// PrepareSpannedCells and becomes a floor for the table maximum.
    /// </summary>
    private double maxPercentBasedWidth;
    private readonly Table table;
    /// <summary>
    /// One entry per column, sized by table.fivo(); every pass reads and writes column data through
    /// it.
    /// </summary>
    private ColumnInfo[] columnWidths;
    /// <summary>
    /// Width the container offers the table, set by AutoFitToContents.
    /// </summary>
    private double availableWidth;
    /// <summary>
    /// Width the columns plus overhead must fill: the larger of the target width and the table's
    /// measured minimum.
    /// </summary>
    private double minimumWidth;
    /// <summary>
    /// Summed minimum (Width) and maximum (Height) widths of the whole table, returned by
    /// ComputeLayout.
    /// </summary>
    private Extent optimalEstimatedTableWidth;
    private ParagraphWidthMeasurer paragraphMeasurer;
    /// <summary>
    /// Cells spanning more than one column, put aside until every single-column cell has been
    /// measured.
    /// </summary>
    private List<CellPosition> cellsToBeSetFinalWidthsLater;
    /// <summary>
    /// Width still to hand out to columns when positive, or to take back when negative, during
    /// AutoFitNormal.
    /// </summary>
    private double extraWidth;
    /// <summary>
    /// These counts and sums are reset by PreProcessMinMaxColumn; the distribution steps read them,
    /// and some steps run the sums down as they go.
    /// </summary>
    private int noOfColumnsWithAutoSpecified;
    private int noOfColumnsWithFixedSpecified;
    private int noOfColumnsWithPercentSpecified;
    private double sumOfColumnOptimalWidth;
    private double sumOfColumnMaximumWidth;
    private double sumOfFixedColumnMaximumWidth;
    private double sumOfWidthBasedOnPercent;
    /// <summary>
    /// Target table width chosen by AutoFitToWindow.
    /// </summary>
    private double preferredWidth;
    /// <summary>
    /// Tables found inside cells while measuring; fivp is called on them after this table's own
    /// layout.
    /// </summary>
    private List<Table> nestedTables;
    /// <summary>
    /// True only for engines made by MeasureNode; they skip UpdateNestedTables.
    /// </summary>
    private readonly bool isNestedTableObtainWidth;
    /// <summary>
    /// Makes measuring happen once per engine, so a second ComputeLayout call reuses the measured
    /// columns.
    /// </summary>
    private bool needsPreprocessing = true;

    internal TableLayoutEngine2(Table table)
    {
        // A table with no parent node throws InvalidOperationException; layout later reads the
        // table's ancestors for its available width.
        if (table.ParentNode == null)
            throw new InvalidOperationException(StringTable2.Lookup(-2076703350));

        this.table = table;
    }

    private TableLayoutEngine2(Table table, bool isNestedTableObtainWidth) : this(table)
    {
        // Used by MeasureNode to measure a nested table without calling fivp on that table's own
        // nested tables.
        this.isNestedTableObtainWidth = isNestedTableObtainWidth;
    }

    /// <summary>
    /// Measures the table and, when it allows auto-fit, applies the resolved widths to its cells.
    /// </summary>
    internal Extent ComputeLayout()
    {
        // Measuring runs even when auto-fit is off, so the returned extent is always filled; with
        // auto-fit off, no cell of this table is given a width here.
        Preprocess();

        if (table.AllowAutoFit)
        {
            // The order matters: each step reads what the previous one set, first availableWidth,
            // then preferredWidth and minimumWidth, then the column widths that are applied to the
            // cells.
            AutoFitToContents();
            AutoFitToWindow();
            AutoFitNormal();
            ApplyCellWidths();
        }

        if (!isNestedTableObtainWidth)
            UpdateNestedTables();

        return optimalEstimatedTableWidth;
    }

    private void Preprocess()
    {
        if (!needsPreprocessing)
            return;

        // Each step reads what the one before it filled, so reordering them would work on empty or
        // partial column data.
        PreprocessVariables();
        RefreshCellsAndProcessOptimalColumnWidthSituations();
        ProcessMinMaxColumnsWidths();
        ComputeTableExtent();
        needsPreprocessing = false;
    }

    /// <summary>
    /// Initializes variables.
    /// </summary>
    private void PreprocessVariables()
    {
        paragraphMeasurer = new ParagraphWidthMeasurer();
        cellsToBeSetFinalWidthsLater = new List<CellPosition>();
        nestedTables = new List<Table>();
        preferredWidthCell = null;
        cellWithMaxMaximumWidth = null;
        hasPercentageCell = false;
        optimalEstimatedTableWidth = new Extent();

        // A table with zero columns leaves every later column loop empty.
        columnWidths = new ColumnInfo[table.fivo()];
        for (int i = 0; i < columnWidths.Length; i++)
            columnWidths[i] = new ColumnInfo();
    }

    /// <summary>
    /// Parses the table to extract column width states.
    /// </summary>
    private void RefreshCellsAndProcessOptimalColumnWidthSituations()
    {
        // Goes column by column, and within a column row by row, so a column's measurements are
        // complete before the end-of-column check below.
        for (int colIndex = 0; colIndex < columnWidths.Length; colIndex++)
        {
            ColumnInfo columnWidth = columnWidths[colIndex];

            for (int rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
            {
                // Null where no cell starts at this column index, for example inside a wider cell
                // or past the end of a shorter row.
                Cell cell = GetCellFromCollection(table, colIndex, rowIndex);
                if (cell == null)
                    continue;

                CellFormat cellFormat = cell.CellFormat;

                // Skip the continuation cells of a vertically merged cell.
                if (cellFormat.VerticalMerge == CellMerge.Previous)
                    continue;

                switch (cellFormat.HorizontalMerge)
                {
                    case CellMerge.None:
                    case CellMerge.First:
                        columnWidth.eiuu();
                        // A span above 1 defers the cell, so SetWidthForColumnSpanningCell only
                        // ever receives cells with a span of 1 or less.
                        if (TableGeometry2.fasy(cell) > 1)
                            // Put such cells aside. We will look at them after determining
                            // the widths for columns that only contain cells without column spans.
                            AddColumnSpannedCell(cell, colIndex);
                        else
                            SetWidthForColumnSpanningCell(cell, columnWidth);

                        break;
                    // Cells after the first one of a horizontal merge are not worth examining.
                    case CellMerge.Previous:
                        break;
                    default:
                        // Any merge value other than the three handled ones throws.
                        throw new InvalidOperationException(StringTable2.Lookup(-2076703293));
                }
            }

            // A column whose preferred width passes fitz falls back to auto when its largest
            // maximum exceeds that width and the cell that set the width is not the widest cell.
            if (columnWidth.eiur().fitz() &&
                columnWidth.eius().Height() > columnWidth.eiur().Value &&
                preferredWidthCell != cellWithMaxMaximumWidth)
            {
                columnWidth.eiuq(PreferredWidth.Auto);
                preferredWidthCell = null;
            }

            // Keeps the column's maximum at least its minimum; later passes divide by maximum
            // widths.
            columnWidth.eius().Height(Math.Max(columnWidth.eius().Width(), columnWidth.eius().Height()));
        }
    }

    /// <summary>
    /// Stores a cell that spans several columns to be processed after the other cells.
    /// </summary>
    private void AddColumnSpannedCell(Cell cell, int colIndex)
    {
        cellsToBeSetFinalWidthsLater.Add(new CellPosition(cell, colIndex));
    }

    /// <summary>
    /// Measures a cell that occupies a single column and merges its widths into the column.
    /// </summary>
    private void SetWidthForColumnSpanningCell(Cell cell, ColumnInfo originalWidth)
    {
        Extent cellWidth = MeasureCell(cell);

        // Compared before ExpandToFit, so the test is against the maximum from earlier rows of
        // this column only.
        if (cellWidth.Height() > originalWidth.eius().Height())
            cellWithMaxMaximumWidth = cell;

        originalWidth.eius().ExpandToFit(cellWidth);
        PreferredWidth cellPreferredWidth = cell.CellFormat.PreferredWidth;

        switch (cellPreferredWidth.Type)
        {
            case PreferredWidthType.Percent:
            {
                hasPercentageCell = true;

                // The larger percent wins: a column without a percent per fiua, or with a smaller
                // one, takes the cell's value, provided the cell's width passes fitx.
                if (cellPreferredWidth.fitx())
                {
                    if (!originalWidth.eiur().fiua() ||
                        cellPreferredWidth.Value > originalWidth.eiur().Value)
                        originalWidth.eiuq(PreferredWidth.fits(cellPreferredWidth.Value));
                }
                break;
            }
            case PreferredWidthType.Points:
            {
                if (cellPreferredWidth.fitx() && !originalWidth.eiur().fiua())
                {
                    // Left and right padding are added, so a 100 point width with 5 points of
                    // padding on each side gives the column 110.
                    double preferredWidthValue = cellPreferredWidth.Value + cell.CellFormat.LeftPadding + cell.CellFormat.RightPadding;
                    // When the column already has a width passing fitz, only a larger padded value
                    // replaces it; otherwise the cell's value is taken outright.
                    if (originalWidth.eiur().fitz())
                    {
                        if (preferredWidthValue > originalWidth.eiur().Value
                            || preferredWidthValue > originalWidth.eiur().Value && cell == cellWithMaxMaximumWidth)
                        {
                            originalWidth.eiuq(PreferredWidth.fitt(preferredWidthValue));
                            preferredWidthCell = cell;
                            return;
                        }
                    }
                    else
                    {
                        originalWidth.eiuq(PreferredWidth.fitt(preferredWidthValue));
                        preferredWidthCell = cell;
                        return;
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Distributes the widths of cells that span more than 1 column over the spanned columns.
    /// </summary>
    private void ProcessMinMaxColumnsWidths()
    {
        // Columns are reset and spans sorted first; each deferred cell is then spread in comparer
        // order and sees the widths that earlier spans already added.
        PrepareSpannedCells();

        for (int i = 0; i < cellsToBeSetFinalWidthsLater.Count; i++)
        {
            SpanCursor span = new SpanCursor();
            CellPosition position = cellsToBeSetFinalWidthsLater[i];
            Cell cell = position.GetCell();

            // bkwi holds the span count that AccumulateSpannedColumns counts down, bkwg the first
            // column, and bkwh the column it advances through, starting equal to bkwg.
            span.bkwi(TableGeometry2.fasy(cell));
            span.bkwg(position.GetColumnIndex());
            span.bkwh(span.bkwg());
            span.bkwg(cell.CellFormat.PreferredWidth);
            // A preferred width that fails fitx is replaced with auto before distribution.
            if (!span.bkwj().fitx())
                span.bkwg(PreferredWidth.Auto);

            span.bkwg(MeasureCell(cell));
            // One spacing is added here and one is removed per spanned column in
            // AccumulateSpannedColumns, so the cell loses (span − 1) spacings: span 3 with spacing
            // 2 turns 100 into 96.
            span.bkwp().Width(span.bkwp().Width() + table.CellSpacing);
            span.bkwp().Height(span.bkwp().Height() + table.CellSpacing);
            // Fresh sums for the spanned columns' minimums and maximums, read back through bkwq.
            span.bkwh(new Extent());

            // The three distribution steps use the sums and flags that AccumulateSpannedColumns
            // fills, so it must run first.
            AccumulateSpannedColumns(span);
            DistributeSpannedPercentWidth(span);
            DistributeSpannedMinimumWidth(span);
            DistributeSpannedMaximumWidth(span);
        }
    }

    private void PrepareSpannedCells()
    {
        maxPercentBasedWidth = 0;
        // Deferred cells are ordered by PositionComparer2, and every column's eiuq() is called
        // before any span is spread.
        cellsToBeSetFinalWidthsLater.Sort(new PositionComparer2());

        for (int i = 0; i < columnWidths.Length; i++)
            columnWidths[i].eiuq();
    }

    /// <summary>
    /// Collects the preferred widths and the measured widths of the columns spanned by a cell.
    /// </summary>
    private void AccumulateSpannedColumns(SpanCursor span)
    {
        // Stops at the last column even if the span reaches past it; a span of 3 starting at the
        // last of 4 columns adds only that column.
        while (span.bkwh() < columnWidths.Length && span.bkwi() > 0)
        {
            ColumnInfo column = columnWidths[span.bkwh()];

            switch (column.eiur().Type)
            {
                // Auto columns set the boolean flags that the distribution steps read through
                // bkwk, bkwl and bkwm, and have auto passed to eiuu.
                case PreferredWidthType.Auto:
                    span.bkwi(true);
                    span.bkwg(false);
                    span.bkwh(false);
                    column.eiuu(PreferredWidth.Auto);
                    break;
                case PreferredWidthType.Points:
                    // A points column passing fitx adds its value to the total read back by bkwo;
                    // one failing fitx is treated like an auto column.
                    if (column.eiur().fitx())
                    {
                        span.bkwh(span.bkwo() + column.eiur().Value);
                        span.bkwh(false);
                    }
                    else
                    {
                        span.bkwi(true);
                        span.bkwg(false);
                        span.bkwh(false);
                        column.eiuu(PreferredWidth.Auto);
                    }
                    break;
                case PreferredWidthType.Percent:
                    // Percent values add to the total read back by bkwn, which
                    // DistributeSpannedPercentWidth compares with the cell's own percent.
                    span.bkwg(span.bkwn() + column.eiur().Value);
                    span.bkwg(false);
                    break;
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076703255));
            }

            // Each spanned column's widths add to the bkwq sums, while the cell's own widths in
            // bkwp lose one cell spacing per column.
            span.bkwq().Width(span.bkwq().Width() + column.eiuv().Width());
            span.bkwq().Height(span.bkwq().Height() + column.eiuv().Height());
            span.bkwp().Width(span.bkwp().Width() - table.CellSpacing);
            span.bkwp().Height(span.bkwp().Height() - table.CellSpacing);
            span.bkwi(span.bkwi() - 1);
            span.bkwh(span.bkwh() + 1);
        }
    }

    /// <summary>
    /// Shares the percentage width of a spanning cell among the spanned columns that have no percentage width.
    /// </summary>
    private void DistributeSpannedPercentWidth(SpanCursor span)
    {
        // Acts only when the cell's width passes fiua; if the columns' percents already exceed the
        // cell's, or bkwl is set, the cell drops to auto and nothing is shared.
        if (span.bkwj().fiua())
        {
            if (span.bkwn() > span.bkwj().Value || span.bkwl())
            {
                span.bkwg(PreferredWidth.Auto);
                return;
            }

            double maximumWidth = Math.Max(span.bkwq().Height(), span.bkwp().Height());
            // Records the table width that would give this cell its percent: a maximum of 150 at
            // 30 percent implies 500, a floor used later by ComputeTableExtent.
            maxPercentBasedWidth = Math.Max(maxPercentBasedWidth, maximumWidth * 100d / span.bkwj().Value);

            double remainingPercent = span.bkwj().Value - span.bkwn();
            double sumOfMaximumWidth = 0;

            // The first pass sums the maximums of the spanned columns without a percent, so the
            // second pass can share the remaining percent in that proportion.
            for (int i = span.bkwg(); i < span.bkwh(); i++)
            {
                ColumnInfo column = columnWidths[i];
                if (!column.eiur().fiua())
                    sumOfMaximumWidth += column.eiuv().Height();
            }

            for (int i = span.bkwg(); i < span.bkwh() && sumOfMaximumWidth > 0; i++)
            {
                ColumnInfo column = columnWidths[i];
                if (!column.eiur().fiua())
                {
                    // Shares are truncated to whole percents and the running sums shrink each
                    // step, so the last column takes what truncation left: 40 percent over
                    // maximums 100 and 200 gives 13, then 27.
                    int percent = (int)(remainingPercent * column.eiuv().Height() / sumOfMaximumWidth);
                    sumOfMaximumWidth -= column.eiuv().Height();
                    remainingPercent -= percent;

                    // A zero share leaves the column auto rather than at 0 percent.
                    if (percent > 0)
                        column.eiuu(PreferredWidth.fits(percent));
                    else
                        column.eiuu(PreferredWidth.Auto);
                }
            }
        }
    }

    /// <summary>
    /// Widens the minimum widths of the spanned columns until they hold the minimum width of the spanning cell.
    /// </summary>
    private void DistributeSpannedMinimumWidth(SpanCursor span)
    {
        // Acts only when the cell's minimum exceeds the summed minimums of its columns.
        if (span.bkwp().Width() > span.bkwq().Width())
        {
            if (span.bkwk())
            {
                // The minimum is split by each column's points value, never below the column's own
                // minimum: 200 over values 60 and 40 with minimums of 50 gives 120, then 80.
                for (int i = span.bkwg(); i < span.bkwh() && span.bkwo() > 0; i++)
                {
                    ColumnInfo column = columnWidths[i];
                    double width = Math.Max(column.eiuv().Width(), span.bkwp().Width() * column.eiur().Value / span.bkwo());
                    span.bkwh(span.bkwo() - column.eiur().Value);
                    span.bkwp().Width(span.bkwp().Width() - width);
                    column.eiuv().Width(width);
                }
            }
            else
            {
                double sumOfMinimumWidth = span.bkwq().Width();
                double sumOfMaximumWidth = span.bkwq().Height();

                for (int i = span.bkwg(); i < span.bkwh() && sumOfMaximumWidth > 0; i++)
                {
                    ColumnInfo column = columnWidths[i];
                    // The first pass gives qualifying points columns their points value, at least
                    // their own minimum, and takes it off the cell's remaining minimum.
                    if (column.eiur().fitz() && span.bkwm() && span.bkwo() <= span.bkwp().Width())
                    {
                        double width = Math.Max(column.eiuv().Width(), column.eiur().Value);
                        span.bkwh(span.bkwo() - column.eiur().Value);
                        sumOfMinimumWidth -= column.eiuv().Width();
                        sumOfMaximumWidth -= column.eiuv().Height();
                        span.bkwp().Width(span.bkwp().Width() - width);
                        column.eiuv().Width(width);
                    }
                }

                // The rest is spread by maximum width, capped at the shortfall: 300 over minimums
                // 50 and 50 with maximums 100 and 300 gives 75, then 225. The pass stops once the
                // remaining minimums cover the remainder.
                for (int i = span.bkwg(); i < span.bkwh() && sumOfMinimumWidth < span.bkwp().Width() && sumOfMaximumWidth > 0; i++)
                {
                    ColumnInfo column = columnWidths[i];
                    if (!column.eiur().fitz() || !span.bkwm() || !(span.bkwo() <= span.bkwp().Width()))
                    {
                        double width = Math.Max(column.eiuv().Width(), span.bkwp().Width() * column.eiuv().Height() / sumOfMaximumWidth);
                        width = Math.Min(width, column.eiuv().Width() + (span.bkwp().Width() - sumOfMinimumWidth));
                        sumOfMinimumWidth -= column.eiuv().Width();
                        sumOfMaximumWidth -= column.eiuv().Height();
                        span.bkwp().Width(span.bkwp().Width() - width);
                        column.eiuv().Width(width);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Widens the maximum widths of the spanned columns until they hold the maximum width of the spanning cell.
    /// </summary>
    private void DistributeSpannedMaximumWidth(SpanCursor span)
    {
        // Without a percent per fiua, a larger cell maximum is spread by column maximums with no
        // column going down: 400 over maximums 100 and 100 gives 200 each.
        if (!span.bkwj().fiua())
        {
            if (span.bkwp().Height() > span.bkwq().Height())
            {
                for (int i = span.bkwg(); i < span.bkwh() && span.bkwq().Height() > 0; i++)
                {
                    ColumnInfo column = columnWidths[i];
                    double width = Math.Max(column.eiuv().Height(), span.bkwp().Height() * column.eiuv().Height() / span.bkwq().Height());
                    span.bkwq().Height(span.bkwq().Height() - column.eiuv().Height());
                    span.bkwp().Height(span.bkwp().Height() - width);
                    column.eiuv().Height(width);
                }
            }
        }
        else
        {
            // For a percent cell, each spanned column only has its eius Height raised to at least
            // its Width.
            for (int i = span.bkwg(); i < span.bkwh(); i++)
            {
                ColumnInfo column = columnWidths[i];
                column.eius().Height(Math.Max(column.eius().Width(), column.eius().Height()));
            }
        }
    }

    /// <summary>
    /// Sums the column widths into the minimum and maximum widths of the whole table.
    /// </summary>
    private void ComputeTableExtent()
    {
        double maxPercentWidth = 0;
        double sumOfNonPercentWidth = 0;
        double remainingPercent = 100;

        // Sums column minimums and maximums and, in the same pass, works out the table width that
        // each percent column's maximum implies.
        for (int i = 0; i < columnWidths.Length; i++)
        {
            ColumnInfo column = columnWidths[i];
            optimalEstimatedTableWidth.Width(optimalEstimatedTableWidth.Width() + column.eiuv().Width());
            optimalEstimatedTableWidth.Height(optimalEstimatedTableWidth.Height() + column.eiuv().Height());

            if (column.eiut().fiua())
            {
                // Percents are capped by what is left of 100, so columns of 70 and 50 count as 70
                // and 30; a 0 percent divides as 1 to avoid dividing by zero.
                double percent = Math.Min(column.eiut().Value, remainingPercent);
                double width = column.eiuv().Height() * 100d / Math.Max(percent, 1d);
                remainingPercent -= percent;
                maxPercentWidth = Math.Max(maxPercentWidth, width);
            }
            else
            {
                sumOfNonPercentWidth += column.eiuv().Height();
            }
        }

        // Applies only when CanExpandToContent finds no enclosing limit.
        if (CanExpandToContent())
        {
            // Scales the non-percent maximums up to the share that the percents leave, adding 50
            // first: 200 with 60 percent left gives 20050 / 60, about 334.2.
            sumOfNonPercentWidth = (sumOfNonPercentWidth * 100d + 50d) / Math.Max(remainingPercent, 1d);
            optimalEstimatedTableWidth.Height(Math.Max(optimalEstimatedTableWidth.Height(), sumOfNonPercentWidth));
            optimalEstimatedTableWidth.Height(Math.Max(optimalEstimatedTableWidth.Height(), maxPercentWidth));
        }

        // The floor from spanning percent cells applies in every case.
        optimalEstimatedTableWidth.Height(Math.Max(optimalEstimatedTableWidth.Height(), maxPercentBasedWidth));

        // The overhead from fatb is added after the percent scaling, so it is not scaled.
        double tableOverhead = TableGeometry2.fatb(table);
        optimalEstimatedTableWidth.Width(optimalEstimatedTableWidth.Width() + tableOverhead);
        optimalEstimatedTableWidth.Height(optimalEstimatedTableWidth.Height() + tableOverhead);

        // A table width passing fitz and fitx raises the minimum to that width and sets the
        // maximum equal to the minimum.
        if (table.PreferredWidth.fitz() && table.PreferredWidth.fitx())
        {
            optimalEstimatedTableWidth.Width(Math.Max(optimalEstimatedTableWidth.Width(), table.PreferredWidth.Value));
            optimalEstimatedTableWidth.Height(optimalEstimatedTableWidth.Width());
        }

        // Both widths are capped last, so the cap also bounds the table's preferred width.
        optimalEstimatedTableWidth.Width(Math.Min(optimalEstimatedTableWidth.Width(), MAX_POINT_WIDTH));
        optimalEstimatedTableWidth.Height(Math.Min(optimalEstimatedTableWidth.Height(), MAX_POINT_WIDTH));
    }

    /// <summary>
    /// Checks whether neither the table nor the cells enclosing it limit its width.
    /// </summary>
    private bool CanExpandToContent()
    {
        bool result = true;
        Table current = table;

        // Walks outward one table at a time; it ends with true once a table or its enclosing cell
        // has a width passing fitz, or no enclosing cell exists.
        while (current != null)
        {
            PreferredWidth currentPreferredWidth = current.PreferredWidth;
            if (!currentPreferredWidth.fitz())
            {
                Node node = current.ParentNode;
                while (node != null && node.NodeType != NodeType.Cell)
                    node = node.ParentNode;

                current = null;
                if (node != null && node.NodeType == NodeType.Cell)
                {
                    Cell cell = (Cell)node;
                    if (!cell.CellFormat.PreferredWidth.fitz())
                    {
                        // Ends with false when the inner width passes fiua, the cell spans
                        // columns, or the table from the cell's fiss passes fity; otherwise the
                        // walk continues with that table.
                        if (currentPreferredWidth.fiua())
                            result = false;
                        else if (TableGeometry2.fasy(cell) > 1 || cell.fiss().PreferredWidth.fity())
                            result = false;
                        else
                            current = cell.fiss();
                    }
                }
            }
            else
            {
                current = null;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the width available to the content of the given story or cell.
    /// </summary>
    internal static double GetAvailableWidth(CompositeNode node)
    {
        // The section is looked up first because most node types read its page setup.
        Section section = (Section)node.GetAncestor(NodeType.Section);
        double width;

        switch (node.NodeType)
        {
            case NodeType.Body:
                width = GetSectionTextWidth(section);
                break;
            case NodeType.Cell:
                width = ((Cell)node).CellFormat.Width;
                break;
            case NodeType.HeaderFooter:
            case NodeType.Comment:
                width = section.PageSetup.fhdo();
                break;
            case NodeType.Footnote:
                // Endnotes placed at the end of the document take their width from the document's
                // last section, not from the section holding the note.
                if (((Footnote)node).FootnoteType == FootnoteType.Endnote &&
                    section.PageSetup.EndnoteOptions.Position == EndnotePosition.EndOfDocument)
                    section = section.fgza().LastSection;

                width = section.PageSetup.fhdo();
                break;
            case NodeType.Shape:
            {
                Shape shape = (Shape)node;
                TextBoxLayout2 textBoxLayout = new TextBoxLayout2(shape);
                CompositeNode story = null;
                // A text box whose wrap mode is None takes the width of the body or header/footer
                // holding the shape, through a recursive call; otherwise exhk is used.
                if (textBoxLayout.exhi() == TextBoxWrapMode.None)
                    story = GetStory(shape);

                if (story != null)
                    width = GetAvailableWidth(story);
                else
                    width = textBoxLayout.exhk();
                break;
            }
            case NodeType.System:
                // Among System nodes only a FootnoteSeparator is accepted, using the first
                // section's setup; any other node type throws.
                if (node is FootnoteSeparator)
                {
                    section = node.fgza().FirstSection;
                    width = section.PageSetup.fhdo();
                }
                else
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076703722));
                }
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076703722));
        }

        return width;
    }

    /// <summary>
    /// Finds the body or the header/footer that contains the node.
    /// </summary>
    private static CompositeNode GetStory(Node node)
    {
        // Returns null when no ancestor is a body or header/footer.
        CompositeNode parent = node.ParentNode;
        while (parent != null && parent.NodeType != NodeType.Body && parent.NodeType != NodeType.HeaderFooter)
            parent = parent.ParentNode;

        return parent;
    }

    /// <summary>
    /// Gets the width of the text area of a section, limited by its narrowest text column.
    /// </summary>
    private static double GetSectionTextWidth(Section section)
    {
        PageSetup pageSetup = section.PageSetup;
        Document document = section.fgzb();
        // layoutFlag is passed to both ehmz and ehmy; their results are converted with dprt.
        bool layoutFlag = PageLayoutHelper.bljy(section.fifw(), document.fcyf(), document.FirstSection.fifw().ehnw());
        double width = UnitConverter.dprt(section.fifw().ehmz(layoutFlag));

        TextColumnCollection textColumns = pageSetup.TextColumns;
        // With no text columns, the full text width is returned.
        if (textColumns == null || textColumns.Count < 1)
            return width;

        // When ehoi is true, ehmy's width is divided evenly, so 3 columns each get a third;
        // otherwise the narrowest column wins if it is below the text width.
        if (section.fifw().ehoi())
        {
            width = UnitConverter.dprt(section.fifw().ehmy(layoutFlag) / textColumns.Count);
        }
        else
        {
            for (int i = 0; i < textColumns.Count; i++)
            {
                double columnWidth = textColumns[i].Width;
                if (columnWidth < width)
                    width = columnWidth;
            }
        }

        return width;
    }

    private void AutoFitToContents()
    {
        // The container's width less the table's left indent, plus the converted fata value, then
        // capped.
        availableWidth = GetAvailableWidth(table.fgyy()) - table.LeftIndent;
        availableWidth += UnitConverter.dprt(TableGeometry2.fata(table));
        availableWidth = Math.Min(availableWidth, UnitConverter.dprt(120000));
    }

    private void AutoFitToWindow()
    {
        // A points or percent table width passing fitx is taken as given, for example 50 percent
        // of 400 is 200; otherwise the table maximum is used, limited to the available width.
        PreferredWidth tablePreferredWidth = table.PreferredWidth;
        switch (tablePreferredWidth.Type)
        {
            case PreferredWidthType.Auto:
                preferredWidth = Math.Min(availableWidth, optimalEstimatedTableWidth.Height());
                break;
            case PreferredWidthType.Points:
                if (tablePreferredWidth.fitx())
                    preferredWidth = tablePreferredWidth.Value;
                else
                    preferredWidth = Math.Min(availableWidth, optimalEstimatedTableWidth.Height());
                break;
            case PreferredWidthType.Percent:
                if (tablePreferredWidth.fitx())
                    preferredWidth = availableWidth * tablePreferredWidth.Value / 100d;
                else
                    preferredWidth = Math.Min(availableWidth, optimalEstimatedTableWidth.Height());
                break;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076703255));
        }

        // A target below the measured minimum is raised to it, so content that cannot fit widens
        // the table instead of squeezing it.
        minimumWidth = Math.Max(preferredWidth, optimalEstimatedTableWidth.Width());
    }

    private void AutoFitNormal()
    {
        // The order sets priority: percent and fixed columns first reach their preferred widths,
        // then the leftover goes to auto, percent and fixed columns and finally to all columns
        // evenly.
        PreProcessMinMaxColumn();
        ApplyPercentWidths();
        ApplyFixedWidths();
        DistributeExtraWidthToAutoColumns();
        DistributeExtraWidthToPercentColumns();
        DistributeExtraWidthToFixedColumns();
        DistributeExtraWidthEvenly();

        // The columns do not fit, so take the missing width from auto, fixed and then percentage columns.
        if (extraWidth < 0)
        {
            ShrinkAutoColumns();
            ShrinkFixedColumns();
            ShrinkPercentColumns();
        }

        // Rounding runs whether or not any shrinking happened.
        RoundColumnWidths();
    }

    /// <summary>
    /// Starts every column at its minimum width and counts the columns of each width type.
    /// </summary>
    private void PreProcessMinMaxColumn()
    {
        // Starts from minimumWidth less the overhead and removes every column minimum: 500 with
        // overhead 10 and minimums 100 and 150 leaves 240.
        extraWidth = minimumWidth - TableGeometry2.fatb(table);
        noOfColumnsWithAutoSpecified = 0;
        noOfColumnsWithFixedSpecified = 0;
        noOfColumnsWithPercentSpecified = 0;
        sumOfColumnOptimalWidth = 0;
        sumOfColumnMaximumWidth = 0;
        sumOfFixedColumnMaximumWidth = 0;
        sumOfWidthBasedOnPercent = 0;

        for (int i = 0; i < columnWidths.Length; i++)
        {
            ColumnInfo cw = columnWidths[i];
            // The maximum is raised to at least the minimum before being summed and used as a
            // divisor.
            cw.eiuv().Height(Math.Max(cw.eiuv().Width(), cw.eiuv().Height()));
            // Every column starts at its minimum; eiuq sets the width that eiuw later reads.
            cw.eiuq(cw.eiuv().Width());

            extraWidth -= cw.eiuv().Width();

            switch (cw.eiut().Type)
            {
                case PreferredWidthType.Auto:
                    noOfColumnsWithAutoSpecified++;
                    sumOfColumnOptimalWidth += cw.eiuv().Width();
                    sumOfColumnMaximumWidth += cw.eiuv().Height();
                    break;
                case PreferredWidthType.Points:
                    noOfColumnsWithFixedSpecified++;
                    sumOfFixedColumnMaximumWidth += cw.eiuv().Height();
                    break;
                case PreferredWidthType.Percent:
                    noOfColumnsWithPercentSpecified++;
                    sumOfWidthBasedOnPercent += cw.eiut().Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Widens the percentage columns to their share of the table width.
    /// </summary>
    private void ApplyPercentWidths()
    {
        if (extraWidth > 0 && noOfColumnsWithPercentSpecified > 0)
        {
            // Shares come from minimumWidth less overhead, not from the leftover: a 25 percent
            // column in 400 gets at least 100, and extraWidth drops by each gain.
            double sumByPercent = minimumWidth - TableGeometry2.fatb(table);

            for (int i = 0; i < columnWidths.Length; i++)
            {
                ColumnInfo column = columnWidths[i];
                PreferredWidth pw = column.eiut();
                if (pw.fiua())
                {
                    double width = Math.Max(column.eiuv().Width(), pw.Value * sumByPercent / 100d);
                    extraWidth += column.eiuw() - width;
                    column.eiuq(width);
                }
            }
        }
    }

    /// <summary>
    /// Widens the fixed columns to their preferred widths.
    /// </summary>
    private void ApplyFixedWidths()
    {
        if (extraWidth > 0)
        {
            for (int i = 0; i < columnWidths.Length; i++)
            {
                ColumnInfo column = columnWidths[i];
                PreferredWidth pw = column.eiut();
                // Only raises widths; a points value below the current width is left alone, and
                // extraWidth may go negative here for the shrink steps to recover.
                if (pw.fitz() && pw.Value > column.eiuw())
                {
                    extraWidth += column.eiuw() - pw.Value;
                    column.eiuq(pw.Value);
                }
            }
        }
    }

    /// <summary>
    /// Shares the extra width among the auto columns in the ratio of their maximum widths.
    /// </summary>
    private void DistributeExtraWidthToAutoColumns()
    {
        if (extraWidth > 0 && noOfColumnsWithAutoSpecified > 0)
        {
            // Adds the auto minimums back and re-splits the pool by maximum, each column keeping
            // its width: 100 extra plus minimums 50 and 50 over maximums 100 and 300 gives 50,
            // then 150.
            extraWidth += sumOfColumnOptimalWidth;

            for (int i = 0; i < columnWidths.Length; i++)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fity() && sumOfColumnMaximumWidth != 0)
                {
                    double width = Math.Max(column.eiuw(), extraWidth * column.eiuv().Height() / sumOfColumnMaximumWidth);
                    extraWidth -= width;
                    sumOfColumnMaximumWidth -= column.eiuv().Height();
                    column.eiuq(width);
                }
            }
        }
    }

    /// <summary>
    /// Shares the extra width among the percentage columns in the ratio of their percentages.
    /// </summary>
    private void DistributeExtraWidthToPercentColumns()
    {
        // Needs a percent cell and percents totalling under 100: 90 over percents 20 and 10 gives
        // 60, then 30, and the loop stops when the pool or the percent left reaches 0.
        if (extraWidth > 0 && hasPercentageCell && sumOfWidthBasedOnPercent < 100)
        {
            for (int i = 0; i < columnWidths.Length; i++)
            {
                ColumnInfo column = columnWidths[i];
                PreferredWidth pw = column.eiut();

                if (pw.fiua())
                {
                    double width = extraWidth * pw.Value / sumOfWidthBasedOnPercent;
                    extraWidth -= width;
                    sumOfWidthBasedOnPercent -= pw.Value;
                    column.eiuq(column.eiuw() + width);
                    if (extraWidth == 0 || sumOfWidthBasedOnPercent == 0)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shares the extra width among the fixed columns in the ratio of their maximum widths.
    /// </summary>
    private void DistributeExtraWidthToFixedColumns()
    {
        if (extraWidth > 0 && noOfColumnsWithFixedSpecified > 0)
        {
            for (int i = 0; i < columnWidths.Length; i++)
            {
                ColumnInfo column = columnWidths[i];

                if (column.eiut().fitz())
                {
                    // Splits by maximum width with a shrinking divisor, so the last fixed column
                    // takes whatever remains.
                    double width = extraWidth * column.eiuv().Height() / sumOfFixedColumnMaximumWidth;
                    extraWidth -= width;
                    sumOfFixedColumnMaximumWidth -= column.eiuv().Height();
                    column.eiuq(column.eiuw() + width);
                }
            }
        }
    }

    /// <summary>
    /// Shares the remaining extra width evenly among all columns.
    /// </summary>
    private void DistributeExtraWidthEvenly()
    {
        if (extraWidth > 0)
        {
            // Goes from the last column down and divides the pool by the columns still to go, so
            // 100 over 3 columns gives 33.33 each.
            int i = columnWidths.Length;
            int tempIdx = i;

            while (tempIdx-- > 0)
            {
                double colWidth = extraWidth / i;

                extraWidth -= colWidth;
                i--;

                ColumnInfo column = columnWidths[tempIdx];
                column.eiuq(column.eiuw() + colWidth);
            }
        }
    }

    private void ShrinkAutoColumns()
    {
        if (extraWidth < 0)
        {
            // Sums how far each auto column is above its minimum, then takes the deficit in that
            // proportion from the last column backwards: −30 over excesses 40 and 20 gives −10 and
            // −20.
            double shrinkableWidth = 0;

            for (int i = columnWidths.Length - 1; i >= 0; i--)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fity())
                    shrinkableWidth += column.eiuw() - column.eiuv().Width();
            }

            for (int i = columnWidths.Length - 1; i >= 0 && shrinkableWidth > 0; i--)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fity())
                {
                    double reducibleWidth = column.eiuw() - column.eiuv().Width();
                    double delta = extraWidth * reducibleWidth / shrinkableWidth;
                    column.eiuq(column.eiuw() + delta);
                    extraWidth -= delta;
                    shrinkableWidth -= reducibleWidth;
                    if (extraWidth >= 0)
                        break;
                }
            }
        }
    }

    private void ShrinkFixedColumns()
    {
        if (extraWidth < 0)
        {
            // Uses the same proportional scheme as ShrinkAutoColumns, over the columns passing
            // fitz, and acts only on deficit that the auto step left.
            double shrinkableWidth = 0;

            for (int i = columnWidths.Length - 1; i >= 0; i--)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fitz())
                    shrinkableWidth += column.eiuw() - column.eiuv().Width();
            }

            for (int i = columnWidths.Length - 1; i >= 0 && shrinkableWidth > 0; i--)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fitz())
                {
                    double reducibleWidth = column.eiuw() - column.eiuv().Width();
                    double delta = extraWidth * reducibleWidth / shrinkableWidth;
                    column.eiuq(column.eiuw() + delta);
                    extraWidth -= delta;
                    shrinkableWidth -= reducibleWidth;
                    if (extraWidth >= 0)
                        break;
                }
            }
        }
    }

    private void ShrinkPercentColumns()
    {
        if (extraWidth < 0)
        {
            // Uses the same scheme over the columns passing fiua, as the last step.
            double shrinkableWidth = 0;

            for (int i = columnWidths.Length - 1; i >= 0; i--)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fiua())
                    shrinkableWidth += column.eiuw() - column.eiuv().Width();
            }

            for (int i = columnWidths.Length - 1; i >= 0 && shrinkableWidth > 0; i--)
            {
                ColumnInfo column = columnWidths[i];
                if (column.eiut().fiua())
                {
                    double reducibleWidth = column.eiuw() - column.eiuv().Width();
                    double delta = extraWidth * reducibleWidth / shrinkableWidth;
                    column.eiuq(column.eiuw() + delta);
                    extraWidth -= delta;
                    shrinkableWidth -= reducibleWidth;
                    if (extraWidth >= 0)
                        break;
                }
            }
        }
    }

    private void RoundColumnWidths()
    {
        for (int i = 0; i < columnWidths.Length; i++)
        {
            ColumnInfo column = columnWidths[i];
            // Every width makes a round trip through dprs and dprr; ApplyCellWidths uses dprs
            // again when writing cells.
            double roundedWidth = UnitConverter.dprs(column.eiuw());
            column.eiuq(UnitConverter.dprr(roundedWidth));
        }
    }

    /// <summary>
    /// Measures the minimum and maximum widths of the content of a cell.
    /// </summary>
    private Extent MeasureCell(Cell cell)
    {
        Extent extent = new Extent();
        // Only paragraphs, tables and structured document tags add to the extent; other child
        // kinds are ignored by MeasureNode.
        foreach (Node child in cell.GetChildNodes(NodeType.Any, false))
            MeasureNode(child, extent);

        extent.Height(Math.Max(extent.Width(), extent.Height()));

        PreferredWidth cellPreferredWidth = cell.CellFormat.PreferredWidth;
        // A preferred width passing fitz and fitx replaces the maximum with the larger of the
        // minimum and that width, so content from 50 to 300 with a preferred 100 becomes 50 to
        // 100.
        if (cellPreferredWidth.fitz() && cellPreferredWidth.fitx())
            extent.Height(Math.Max(extent.Width(), cellPreferredWidth.Value));

        // The Inflate by fasx comes after the preferred-width step, which therefore compares
        // against uninflated widths.
        extent.Inflate(TableGeometry2.fasx(cell));
        return extent;
    }

    private void MeasureNode(Node node, Extent extent)
    {
        switch (node.NodeType)
        {
            case NodeType.Paragraph:
            {
                Paragraph paragraph = (Paragraph)node;
                extent.ExpandToFit(paragraphMeasurer.MeasureParagraph(paragraph));
                return;
            }
            case NodeType.Table:
            {
                Table nestedTable = (Table)node;
                // The nested engine computes the inner table's widths and, with auto-fit, applies
                // them; the table is queued so that fivp is called on it later.
                TableLayoutEngine2 nestedEngine = new TableLayoutEngine2(nestedTable, true);
                Extent nestedExtent = nestedEngine.ComputeLayout();
                extent.ExpandToFit(nestedExtent);
                nestedTables.Add(nestedTable);
                return;
            }
            case NodeType.StructuredDocumentTag:
            {
                CompositeNode tag = (CompositeNode)node;
                // Walks the tag's children from fcoc via fgze while fgzg(tag) holds, recursing so
                // content inside tags counts toward the cell.
                for (Node child = tag.fcoc(); child != null && child.fgzg(tag); child = child.fgze())
                    MeasureNode(child, extent);
                return;
            }
        }
    }

    /// <summary>
    /// Applies the resolved column widths to the cells of the table.
    /// </summary>
    private void ApplyCellWidths()
    {
        for (int i = 0; i < table.Rows.Count; i++)
        {
            for (int j = 0; j < columnWidths.Length; j++)
            {
                // Probes every column index in every row, but a cell is found only at the index
                // where it starts, so a cell covering columns 1 to 3 is written once.
                Cell cell = GetCellFromCollection(table, j, i);
                if (cell != null)
                {
                    double finalWidth = CalculateCellWidth(cell, j);
                    finalWidth = Math.Min(finalWidth, MAX_POINT_WIDTH);
                    // The sum is capped, then converted with dprs before agvm stores it.
                    cell.fisv().agvm(UnitConverter.dprs(finalWidth));
                }
            }
        }
    }

    /// <summary>
    /// Calculates the width of the cell. The width is the sum of the widths
    /// of the columns that the cell spans.
    /// </summary>
    private double CalculateCellWidth(Cell cell, int columnIndex)
    {
        switch (cell.CellFormat.HorizontalMerge)
        {
            case CellMerge.None:
            case CellMerge.First:
                // A cell at column 1 with span 2 gets columns 1 and 2; merged continuation cells
                // get 0.
                int columnSpan = TableGeometry2.fasy(cell);
                return GetSumOfColumnWidths(columnIndex, columnSpan);
            case CellMerge.Previous:
                return 0;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076703293));
        }
    }

    /// <summary>
    /// Updates the nested tables widths.
    /// </summary>
    private void UpdateNestedTables()
    {
        // Runs after this table's widths are written, and only in engines not created for a nested
        // table.
        for (int i = 0; i < nestedTables.Count; i++)
            nestedTables[i].fivp();
    }

    private double GetSumOfColumnWidths(int startIdx, int columnSpan)
    {
        // Clamps the range to the existing columns, so a span past the table's edge sums only the
        // columns that exist.
        int start = Math.Max(startIdx, 0);
        int end = Math.Min(start + columnSpan, columnWidths.Length);

        double width = 0;

        for (int i = start; i < end; i++)
            width += columnWidths[i].eiuw();

        return width;
    }

    private static Cell GetCellFromCollection(Table table, int columnIndex, int rowIndex)
    {
        // Out-of-range rows or a negative column give null instead of throwing.
        if (rowIndex < 0 || rowIndex >= table.Rows.Count)
            return null;

        if (columnIndex < 0)
            return null;

        CellCollection cellsOfRow = table.Rows[rowIndex].Cells;
        int colIndex = 0;
        Cell returnedCell = null;

        foreach (Cell cell in cellsOfRow)
        {
            if (colIndex == columnIndex)
            {
                returnedCell = cell;
                break;
            }

            if (colIndex >= columnIndex)
                break;

            // Start positions add up each cell's agwp: with values 1, 2 and 1 the cells start at
            // 0, 1 and 3, and column 2 returns null because it falls inside the second cell.
            colIndex += cell.fisv().agwp();
        }

        return returnedCell;
    }
}
