/*
 * Applies save-time fixes to tables, rows and cells through visitor callbacks that each return
 * Continue. Three ExportFlags2 bits read at construction switch on merged-cell checks, automatic
 * cell widths and strict limits. A table can be reset from VisitTable or from VisitCell, and a
 * shared set limits each table to one reset. Rows registered with the document during VisitRowEnd
 * are passed to it again only when ApplyPendingRowRemovals is called afterwards.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class TableLayoutFixer2
{
    private readonly bool checkMergedCells;
    private readonly bool autoCellWidths;
    private readonly bool strictLimits;
    private readonly SaveContext context;
    /// <summary>
    /// Tables already reset; ResetTable skips any table for which ehts answers true.
    /// </summary>
    private readonly UniqueSet<Table> resetTables = new UniqueSet<Table>();
    private readonly UniqueSet<Row> pendingRows = new UniqueSet<Row>();

    internal TableLayoutFixer2(ExportFlags2 flags, SaveContext context)
    {
        strictLimits = (flags & ExportFlags2.ajsd) != 0;
        checkMergedCells = (flags & ExportFlags2.ajrw) != 0;
        autoCellWidths = (flags & ExportFlags2.ajsa) != 0;
        this.context = context;
    }

    /// <summary>
    /// FitTableWidth scales a table only when it overshoots its target by more than this
    /// one-millimetre slack.
    /// </summary>
    private static readonly int WidthTolerance = UnitConverter.dprs(ConvertUtil.MillimeterToPoint(1));

    internal ZenbeMex.VisitorAction VisitTable(Table table)
    {
        if (table.fivm())
        {
            if (checkMergedCells)
            {
                // ORed over all cells, so a single cell whose agvo is true is enough, and the
                // table is reset once.
                bool needsReset = false;
                foreach (Row row in table.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        needsReset |= cell.fisv().agvo();
                    }
                }
                if (needsReset)
                {
                    ResetTable(table);
                }
                table.fivn();
            }
            else
            {
                // Without the merged-cell flag, the table is reset only when zhz returns an empty
                // array.
                TableContext tableContext = new TableContext(table);
                if (tableContext.zhz().Length == 0)
                {
                    ResetTable(table);
                }
            }
            table.fivq();
            FitTableWidth(table);
            ApplyFirstRowPositioning(table);
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Returns true only on a table's first reset; VisitCell uses this to refit the width once.
    /// </summary>
    private bool ResetTable(Table table)
    {
        if (resetTables.ehts(table))
        {
            return false;
        }
        table.fivp();
        resetTables.Add(table);
        return true;
    }

    /// <summary>
    /// A horizontal alignment other than None sets 4170, and a vertical alignment other than None
    /// or Inline sets 4190.
    /// </summary>
    private static void ApplyFirstRowPositioning(Table table)
    {
        if (table.FirstRow == null)
        {
            return;
        }
        TableProperties properties = table.FirstRow.fiuj();
        if (properties.GetHorizontalAlignment() != HorizontalAlignment.None)
        {
            table.fivq(4170);
        }
        VerticalAlignment verticalAlignment = properties.GetVerticalAlignment();
        if (verticalAlignment != VerticalAlignment.None && verticalAlignment != VerticalAlignment.Inline)
        {
            table.fivq(4190);
        }
    }

    internal ZenbeMex.VisitorAction VisitRow(Row row)
    {
        // Only strict mode throws, and only above 63 cells; a row of exactly 63 cells passes but
        // still draws the warning below.
        if (strictLimits && row.Cells.Count > 63)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076692944));
        }
        // Heights above 31680 are capped to that value with a warning.
        if (row.fiuj().GetHeight() > 31680)
        {
            row.fiuj().SetHeight(31680);
            WarningReporter2.WarnUnknownSource(GetWarningCallback(), StringTable2.Lookup(-2076692888), Array.Empty<object>());
        }
        if (row.Cells.Count >= 63)
        {
            WarningReporter2.WarnUnknownSource(GetWarningCallback(), StringTable2.Lookup(-2076692810), Array.Empty<object>());
        }
        ContentValidator.dxqi(row);
        ClearNegativeIndents(row);
        row.fiuv();
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Removes 5104 and 5105 only when they are present and negative: -120 is removed, while 0
    /// stays.
    /// </summary>
    internal static void ClearNegativeIndents(Row row)
    {
        RemoveIfNegative(row.fiuj(), 5104);
        RemoveIfNegative(row.fiuj(), 5105);
    }

    private static void RemoveIfNegative(TableProperties properties, int key)
    {
        object value = properties.bvuf(key);
        // Null means the key is absent; a value that is present must be a boxed int.
        if (value != null && (int)value < 0)
        {
            properties.bfvw(key);
        }
    }

    internal ZenbeMex.VisitorAction VisitTableEnd(Table table)
    {
        if (table.FirstRow == null)
        {
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076696298));
            table.Remove();
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    internal ZenbeMex.VisitorAction VisitRowEnd(Row row)
    {
        // Empty rows are removed and the method returns, so the later steps always have a first
        // and last cell.
        if (row.FirstCell == null)
        {
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076691568));
            row.Remove();
            return ZenbeMex.VisitorAction.Continue;
        }
        Cell firstCell = row.FirstCell;
        // In a one-cell row both checks hit the same cell, so Previous becomes First and then
        // None.
        if (firstCell.fisv().agvr() == CellMerge.Previous)
        {
            firstCell.fisv().agvm(CellMerge.First);
        }
        Cell lastCell = row.LastCell;
        if (lastCell.fisv().agvr() == CellMerge.First)
        {
            lastCell.fisv().agvm(CellMerge.None);
        }
        InheritParagraphBorders(row);
        ClearUnusedPositioning(row.fiuj());
        if (RegisterPendingRow(row))
        {
            context.useCompatibility = true;
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Rows are registered only during VisitRowEnd, so this must run after those visits. With no
    /// rows registered it returns at once.
    /// </summary>
    internal void ApplyPendingRowRemovals()
    {
        if (pendingRows.ehtu() == 0)
        {
            return;
        }
        foreach (Row row in pendingRows)
        {
            row.Document.fcxy().azzz(row.fiuj());
        }
    }

    /// <summary>
    /// Only rows with key 5015 are registered. The last azzz argument is true when no Table lies
    /// above the row's parent table.
    /// </summary>
    private bool RegisterPendingRow(Row row)
    {
        if (!row.fiuj().bfvz(5015))
        {
            return false;
        }
        int value = (int)row.fiuj()[5015];
        row.Document.fcxy().azzz(row.fiuj(), value, !(row.ParentTable.GetAncestor(ZenbeMex.NodeType.Table) is Table));
        pendingRows.Add(row);
        return true;
    }

    /// <summary>
    /// Rows that are not floating drop five positioning keys, and left-aligned rows also drop 4180.
    /// </summary>
    private static void ClearUnusedPositioning(TableProperties properties)
    {
        if (properties.GetHorizontalAlignment() == HorizontalAlignment.Left)
        {
            properties.bfvw(4180);
        }
        if (!properties.IsFloating())
        {
            properties.bfvw(4160);
            properties.bfvw(4210);
            properties.bfvw(4220);
            properties.bfvw(4270);
            properties.bfvw(4280);
        }
    }

    /// <summary>
    /// Adds a border of type aywa when every cell's last paragraph answers atih and the row has no
    /// such border, and adds aywb the same way through atig. Both take their values from the first
    /// cell's last paragraph, which VisitRowEnd guarantees exists.
    /// </summary>
    private static void InheritParagraphBorders(Row row)
    {
        bool allFirst = true;
        bool allSecond = true;
        foreach (Cell cell in row.Cells)
        {
            allFirst &= cell.LastParagraph.fhfb().atih();
            allSecond &= cell.LastParagraph.fhfb().atig();
        }
        if (allFirst && !row.fiuj().atih())
        {
            row.fiuj().atid(new BorderDescriptor(BorderType2.aywa, row.FirstCell.LastParagraph.fhfb().atin().dzqp(), row.FirstCell.LastParagraph.fhfb().atin().dzqq()));
        }
        if (allSecond && !row.fiuj().atig())
        {
            row.fiuj().atic(new BorderDescriptor(BorderType2.aywb, row.FirstCell.LastParagraph.fhfb().atim().dzqp(), row.FirstCell.LastParagraph.fhfb().atim().dzqq()));
        }
    }

    internal ZenbeMex.VisitorAction VisitCell(Cell cell)
    {
        // With automatic widths on, a cell without its own 3020 setting gets Auto.
        if (autoCellWidths && !cell.fisv().bfvz(3020))
        {
            cell.fisv().agvn(PreferredWidth.Auto);
        }
        cell.EnsureMinimum();
        // The table returned by fiss is reset, and is refit only if this call performed its first
        // reset.
        if (cell.fisv().agvo())
        {
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076696265));
            if (ResetTable(cell.fiss()))
            {
                FitTableWidth(cell.fiss());
            }
        }
        NormalizeCellMargins(cell);
        ContentValidator.dxqi(cell);
        return ZenbeMex.VisitorAction.Continue;
    }

    private static void NormalizeCellMargins(Cell cell)
    {
        CellProperties properties = cell.fisv();
        NormalizeCellValue(properties, 3090);
        NormalizeCellValue(properties, 3100);
        NormalizeCellValue(properties, 3070);
        NormalizeCellValue(properties, 3080);
    }

    private static void NormalizeCellValue(CellProperties properties, int key)
    {
        if (!properties.bfvz(key))
        {
            return;
        }
        properties[key] = MathUtil.efpg((int)properties[key]);
    }

    /// <summary>
    /// For fivw tables, fiua or fity decides. Autofit tables fit unless the document's GrowAutofit
    /// is set, and all other tables follow fiua.
    /// </summary>
    private static bool NeedsWidthFit(Table table)
    {
        if (table.Rows.Count == 0)
        {
            return false;
        }
        if (table.fiwb())
        {
            return false;
        }
        if (table.fivw())
        {
            return table.PreferredWidth.fiua() || table.PreferredWidth.fity();
        }
        if (table.AllowAutoFit)
        {
            return !table.Document.fcyf().bydq.GrowAutofit;
        }
        return table.PreferredWidth.fiua();
    }

    private void FitTableWidth(Table table)
    {
        int tableWidth = table.fiwg();
        ZenbeMex.Section section = (ZenbeMex.Section)table.GetAncestor(ZenbeMex.NodeType.Section);
        // Without a section the page width is 0, so the 31680 cap still applies.
        int pageWidth = section != null ? section.fifw().ehoa() : 0;
        if (strictLimits || pageWidth <= 31680)
        {
            if (tableWidth > 31680)
            {
                ScaleTableWidth(table, 31680);
                tableWidth = table.fiwg();
            }
        }
        if (!NeedsWidthFit(table))
        {
            return;
        }
        int targetWidth = tableWidth;
        if (table.AllowAutoFit || table.PreferredWidth.Type == PreferredWidthType.Percent)
        {
            targetWidth = TableGeometry2.fasx(table);
        }
        // When fitz holds and fitv is at or above the target, the target becomes the smaller of
        // the width and 31680. A 20000-wide table then gets a target of 20000 and is not scaled.
        if (table.PreferredWidth.fitz() && table.PreferredWidth.fitv() >= targetWidth)
        {
            targetWidth = tableWidth < 31680 ? tableWidth : 31680;
        }
        if (tableWidth > targetWidth + WidthTolerance)
        {
            ScaleTableWidth(table, targetWidth);
        }
    }

    private void ScaleTableWidth(Table table, int targetWidth)
    {
        int rowWidth;
        double ratio;
        int lastWidth;
        int currentWidth = table.fiwg();
        // Only shrinking happens. A zero fiwg gives infinity or NaN, neither of which is below 1,
        // so nothing changes.
        ratio = (double)targetWidth / (double)currentWidth;
        if (ratio < 1)
        {
            if (table.fiwh())
            {
                return;
            }
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076696249));
            // Scaling 10000 to 9000 turns cells of 3333, 3333 and 3334 into 3000, 3000 and 3001, a
            // total of 9001. The last cell absorbs the difference and becomes 3000; a negative
            // result is not applied.
            foreach (Row row in table.Rows)
            {
                rowWidth = 0;
                foreach (Cell cell in row.Cells)
                {
                    cell.fisv().agvm((int)Math.Round(ratio * cell.fisv().agvp()));
                    rowWidth += cell.fisv().agvp();
                }
                lastWidth = row.LastCell.fisv().agvp() + (targetWidth - rowWidth);
                if (lastWidth >= 0)
                {
                    row.LastCell.fisv().agvm(lastWidth);
                }
            }
        }
    }

    private void Warn(ZenbeMex.WarningType type, string description)
    {
        // When there is no callback, the warning is dropped.
        if (GetWarningCallback() != null)
        {
            GetWarningCallback().Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Validator, description));
        }
    }

    private ZenbeMex.IWarningCallback GetWarningCallback()
    {
        return context.SourceDocument.WarningCallback;
    }
}
