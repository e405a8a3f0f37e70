/*
 * Callbacks for a walk over tables, rows and cells. They drop empty tables and rows, repair merge
 * flags at row ends, clear negative or redundant row properties, call ThemeBorderResolver and
 * shrink over-wide tables. markedTables lets fjco() and the width fit triggered from VisitCell run
 * once per table. updatedRows holds rows whose key 5015 went to the document, so that
 * FlushRowUpdates can pass their formats again afterwards. The option flags are read once in the
 * constructor.
 */
#pragma warning disable 1591

/// <summary>
/// Executes different actions during cleanup, e.g.: deleting empty tables,
/// potentially removing node children.
/// </summary>
internal sealed class TableNormalizer
{
    private readonly bool processDeletedCells;
    private readonly bool autoCellWidth;
    private readonly bool strictMode;

    private readonly SaveContext2 context;
    private readonly UniqueSet<ZenbeMex.Tables.Table> markedTables = new UniqueSet<ZenbeMex.Tables.Table>();
    private readonly UniqueSet<ZenbeMex.Tables.Row> updatedRows = new UniqueSet<ZenbeMex.Tables.Row>();

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    internal TableNormalizer(
        ShapeOption options,
        SaveContext2 context)
    {
        strictMode = (options & ShapeOption.StrictLimits) != 0;
        processDeletedCells = (options & ShapeOption.RemoveDeletedCells) != 0;
        autoCellWidth = (options & ShapeOption.AutoCellWidth) != 0;
        this.context = context;
    }

    /// <summary>
    /// One millimetre converted through MillimeterToPoint and UnitConverter4.dosp; tables within
    /// this much of their target are not scaled.
    /// </summary>
    private static readonly int widthTolerance = UnitConverter4.dosp(ZenbeMex.ConvertUtil.MillimeterToPoint(1d));

    /// <summary>
    /// Passes "enabled" properties to a table.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitTable(ZenbeMex.Tables.Table table)
    {
        if (table.fjcl())
        {
            if (processDeletedCells)
            {
                // With deleted-cell removal on, a table is marked when any cell reports dlwb(),
                // and fjcm() runs either way.
                var hasDeletedCells = false;
                foreach (ZenbeMex.Tables.Row row in table.Rows)
                {
                    foreach (ZenbeMex.Tables.Cell cell in row.Cells)
                    {
                        hasDeletedCells |= cell.fizu().dlwb();
                    }
                }

                if (hasDeletedCells)
                {
                    MarkTable(table);
                }

                table.fjcm();
            }
            else
            {
                // Otherwise the table is marked when the nrz scanner's cyyn() returns an empty
                // array.
                nrz scanner = new nrz(table);
                if (scanner.cyyn().Length == 0)
                {
                    MarkTable(table);
                }
            }

            table.fjcp();
            FitTableWidth(table);
            ApplyFloatingAlignment(table);
        }

        return ZenbeMex.VisitorAction.Continue;
    }

    private bool MarkTable(ZenbeMex.Tables.Table table)
    {
        // Returns false for a table already in markedTables, so callers can tell a first marking
        // from a repeat.
        if (markedTables.eiea(table))
        {
            return false;
        }

        table.fjco();

        markedTables.eidy(table);
        return true;
    }

    private static void ApplyFloatingAlignment(ZenbeMex.Tables.Table table)
    {
        if (table.FirstRow == null)
        {
            return;
        }

        RowFormat rowFormat = table.FirstRow.fjbi();
        // Non-default horizontal alignment on the first row sets key 4170 on the table; a vertical
        // alignment other than Default or Inline sets key 4190.
        if (rowFormat.bjee() != ZenbeMex.Drawing.HorizontalAlignment.Default)
        {
            table.fjcp(4170);
        }

        ZenbeMex.Drawing.VerticalAlignment verticalAlignment = rowFormat.bjea();
        if (verticalAlignment != ZenbeMex.Drawing.VerticalAlignment.Default && verticalAlignment != ZenbeMex.Drawing.VerticalAlignment.Inline)
        {
            table.fjcp(4190);
        }
    }

    /// <summary>
    /// Passes "enabled" properties to a row.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitRow(ZenbeMex.Tables.Row row)
    {
        // Strict mode throws for more than 63 cells; at exactly 63 the row only gets the warning
        // below. A bjdl() above 31680 is clamped to 31680 with a warning.
        if (strictMode && row.Cells.Count > 63)
        {
            throw new System.InvalidOperationException(StringTable.cgza(1247347821));
        }

        if (row.fjbi().bjdl() > 31680)
        {
            row.fjbi().bjcj(31680);
            WarningDispatcher.dcsu(GetWarningCallback(), StringTable.cgza(1247347749), System.Array.Empty<object>());
        }

        if (row.Cells.Count >= 63)
        {
            WarningDispatcher.dcsu(GetWarningCallback(), StringTable.cgza(1247476707), System.Array.Empty<object>());
        }

        ThemeBorderResolver.ApplyThemeToRow(row);

        RemoveUnwantedBorders(row);
        row.fjbu();
        return ZenbeMex.VisitorAction.Continue;
    }

    internal static void RemoveUnwantedBorders(ZenbeMex.Tables.Row row)
    {
        ClearNegativeValue(row.fjbi(), 5104);
        ClearNegativeValue(row.fjbi(), 5105);
    }

    /// <summary>
    /// Clears a negative (unset) value of the given property.
    /// </summary>
    private static void ClearNegativeValue(RowFormat format, int key)
    {
        object value = format.eekw(key);
        // Absent or null values are left alone; for example, -1 is removed, while 0 and 5 stay.
        if (value != null && (int)value < 0)
        {
            format.bedi(key);
        }
    }

    /// <summary>
    /// Checks empty tables.
    /// </summary>
    internal ZenbeMex.VisitorAction RemoveEmptyTable(ZenbeMex.Tables.Table table)
    {
        if (table.FirstRow == null)
        {
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable.cgza(1247476611));
            table.Remove();
        }

        return ZenbeMex.VisitorAction.Continue;
    }

    /// <summary>
    /// Checks empty rows.
    /// </summary>
    internal ZenbeMex.VisitorAction FixMergedCellsInRow(ZenbeMex.Tables.Row row)
    {
        // A row with no cells is removed with a warning, and nothing else is checked.
        if (row.FirstCell == null)
        {
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable.cgza(1247349005));
            row.Remove();
            return ZenbeMex.VisitorAction.Continue;
        }

        ZenbeMex.Tables.Cell firstCell = row.FirstCell;
        // The first cell has nothing before it to merge into, so Previous becomes First. The last
        // cell has nothing after it, so a First there becomes None.
        if (firstCell.fizu().dlwe() == ZenbeMex.Tables.CellMerge.Previous)
        {
            firstCell.fizu().dlvz(ZenbeMex.Tables.CellMerge.First);
        }

        ZenbeMex.Tables.Cell lastCell = row.LastCell;
        if (lastCell.fizu().dlwe() == ZenbeMex.Tables.CellMerge.First)
        {
            lastCell.fizu().dlvz(ZenbeMex.Tables.CellMerge.None);
        }

        CopyParagraphMarkRevisions(row);
        ClearRowFormatting(row.fjbi());
        if (RegisterRowUpdate(row))
        {
            context.bxch = true;
        }

        return ZenbeMex.VisitorAction.Continue;
    }

    internal void FlushRowUpdates()
    {
        if (updatedRows.eiec() == 0)
        {
            return;
        }

        foreach (ZenbeMex.Tables.Row row in updatedRows)
        {
            // Each registered row's format is passed again to the document's fdeu().abik, this
            // time without the value and the nesting flag.
            row.Document.fdeu().abik(row.fjbi());
        }
    }

    private bool RegisterRowUpdate(ZenbeMex.Tables.Row row)
    {
        if (!row.fjbi().bedl(5015))
        {
            return false;
        }

        int value = (int)row.fjbi()[5015];

        // The last argument is true when the row's table has no Table ancestor, that is, when the
        // table is not nested.
        row.Document.fdeu().abik(row.fjbi(), value, !(row.ParentTable.GetAncestor(ZenbeMex.NodeType.Table) is ZenbeMex.Tables.Table));
        updatedRows.eidy(row);
        return true;
    }

    private static void ClearRowFormatting(RowFormat format)
    {
        // Left alignment is removed as key 4180, and when bjef() is false five more keys are
        // removed.
        if (format.bjee() == ZenbeMex.Drawing.HorizontalAlignment.Left)
        {
            format.bedi(4180);
        }

        if (!format.bjef())
        {
            format.bedi(4160);
            format.bedi(4210);
            format.bedi(4220);
            format.bedi(4270);
            format.bedi(4280);
        }
    }

    private static void CopyParagraphMarkRevisions(ZenbeMex.Tables.Row row)
    {
        // Both flags start true and are ANDed over every cell's last paragraph, so one cell
        // without the mark clears it.
        bool allInserted = true;
        bool allDeleted = true;
        foreach (ZenbeMex.Tables.Cell cell in row.Cells)
        {
            allInserted &= cell.LastParagraph.fhlv().aqxr();
            allDeleted &= cell.LastParagraph.fhlv().aqxq();
        }

        // The row gets an Insertion entry only if it has none yet, with erfb/erfc taken from the
        // first cell's last paragraph. Deletions follow the same rule.
        if (allInserted && !row.fjbi().aqxr())
        {
            row.fjbi().aqxm(
                new CloneableEntry(
                    FieldMarkerType.Insertion,
                    row.FirstCell.LastParagraph.fhlv().aqxx().erfb(),
                    row.FirstCell.LastParagraph.fhlv().aqxx().erfc()));
        }

        if (allDeleted && !row.fjbi().aqxq())
        {
            row.fjbi().aqxl(
                new CloneableEntry(
                    FieldMarkerType.Deletion,
                    row.FirstCell.LastParagraph.fhlv().aqxw().erfb(),
                    row.FirstCell.LastParagraph.fhlv().aqxw().erfc()));
        }
    }

    /// <summary>
    /// Passes "enabled" properties to a cell.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitCell(ZenbeMex.Tables.Cell cell)
    {
        if (autoCellWidth && !cell.fizu().bedl(3020))
        {
            cell.fizu().dlwa(ZenbeMex.Tables.PreferredWidth.Auto);
        }

        cell.EnsureMinimum();

        if (cell.fizu().dlwb())
        {
            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable.cgza(1247476588));
            // The parent table is fitted here only on its first marking, so a table with many such
            // cells is fitted once.
            if (MarkTable(cell.fizr()))
            {
                FitTableWidth(cell.fizr());
            }
        }

        NormalizeCellMargins(cell);
        ThemeBorderResolver.ApplyThemeToCell(cell);

        return ZenbeMex.VisitorAction.Continue;
    }

    private static void NormalizeCellMargins(ZenbeMex.Tables.Cell cell)
    {
        CellFormatting format = cell.fizu();
        NormalizeMargin(format, 3090);
        NormalizeMargin(format, 3100);
        NormalizeMargin(format, 3070);
        NormalizeMargin(format, 3080);
    }

    private static void NormalizeMargin(CellFormatting format, int key)
    {
        if (!format.bedl(key))
        {
            return;
        }

        // Only margins that are set are rewritten, through MathUtil.adye.
        format[key] = MathUtil.adye((int)format[key]);
    }

    private static bool ShouldFitWidth(ZenbeMex.Tables.Table table)
    {
        if (table.Rows.Count == 0)
        {
            return false;
        }

        if (table.fjda())
        {
            return false;
        }

        // The rule depends on fjcv(), AllowAutoFit and the document's GrowAutofit option. Autofit
        // tables without fjcv() are fitted only when GrowAutofit is off.
        if (table.fjcv())
        {
            return table.PreferredWidth.fjaz() || table.PreferredWidth.fjax();
        }
        else if (table.AllowAutoFit)
        {
            return !table.Document.fdfb().cwkz.GrowAutofit;
        }
        else
        {
            return table.PreferredWidth.fjaz();
        }
    }

    /// <summary>
    /// Checks width of a table assuming that it is 31680 twips wide on a page.
    /// </summary>
    private void FitTableWidth(ZenbeMex.Tables.Table table)
    {
        var totalWidth = table.fjdf();
        var section = (ZenbeMex.Section)table.GetAncestor(ZenbeMex.NodeType.Section);
        // A table with no Section ancestor counts as body width 0, which lets the 31680 cap apply.
        var totalBodyWidth = section?.fimt().enjc() ?? 0;

        // The cap applies in strict mode or when the body is no wider than 31680, and totalWidth
        // is re-read after scaling.
        if (strictMode || totalBodyWidth <= 31680)
        {
            if (totalWidth > 31680)
            {
                ScaleTable(table, 31680);
                totalWidth = table.fjdf();
            }
        }

        if (!ShouldFitWidth(table))
        {
            return;
        }

        int targetWidth = totalWidth;
        if (table.AllowAutoFit || table.PreferredWidth.Type == ZenbeMex.Tables.PreferredWidthType.Percent)
        {
            targetWidth = afm.acdf(table);
        }

        // When fjay() holds and fjau() is at least the target, the target becomes the current
        // width capped at 31680.
        if (table.PreferredWidth.fjay() && table.PreferredWidth.fjau() >= targetWidth)
        {
            targetWidth = totalWidth < 31680 ? totalWidth : 31680;
        }

        if (totalWidth > targetWidth + widthTolerance)
        {
            ScaleTable(table, targetWidth);
        }
    }

    private void ScaleTable(ZenbeMex.Tables.Table table, int targetWidth)
    {
        var totalWidth = table.fjdf();
        var scale = (double)targetWidth / (double)totalWidth;
        // Tables are only ever narrowed: a ratio of 1 or more, or fjdg() holding, leaves the
        // widths untouched.
        if (scale < 1.0)
        {
            if (table.fjdg())
            {
                return;
            }

            Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable.cgza(1247476540));
            foreach (ZenbeMex.Tables.Row row in table.Rows)
            {
                var totalRowBefore = 0;

                foreach (ZenbeMex.Tables.Cell cell in row.Cells)
                {
                    cell.fizu().dlvz((int)System.Math.Round(scale * cell.fizu().dlwc()));
                    totalRowBefore += cell.fizu().dlwc();
                }

                // The last cell takes up the rounding gap so that the row adds up to the target.
                // For example, a summed dlwc() of 99 for a target of 100, with the last cell
                // reading 33, sets it to 34. A negative result leaves the last cell unchanged.
                var remainderShift = row.LastCell.fizu().dlwc() + targetWidth - totalRowBefore;
                if (remainderShift >= 0)
                {
                    row.LastCell.fizu().dlvz(remainderShift);
                }
            }
        }
    }

    private void Warn(ZenbeMex.WarningType type, string message)
    {
        // Warnings are dropped when no callback is set.
        if (GetWarningCallback() != null)
        {
            GetWarningCallback().Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Validator, message));
        }
    }

    private ZenbeMex.IWarningCallback GetWarningCallback()
    {
        return context.bxbr.WarningCallback;
    }
}
