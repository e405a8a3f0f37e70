/// <summary>
/// Keeps a table's column grid, a ByteList of widths under property 5103, in step with its cells.
/// ReadTableProperties fills the grid from the reader and passes nested change elements to
/// ReadGridChange. CollectTables builds a missing grid from the first row's widths and derives each
/// cell's width from its span. WriteTableXml writes the grid back out.
/// </summary>
internal static class TableColumnHelper {
    internal static void WriteTableXml(IElementWriter2 writer, ZenbeMex.Tables.Table table) {
        int i, j;
        TableProperties props = table.fjdc();
        ByteList changedGrid;
        // The outer grid comes from bjeu(); props' own grid is written, nested two levels deeper,
        // only when aqxp() is true.
        ByteList grid = GetColumnWidths((PropertyCollection)props.bjeu());
        changedGrid = props.aqxp() ? GetColumnWidths((PropertyCollection)props) : null;
        writer.brdo(StringTable.cgza(1247785415));
        for (i = 0; i < grid.djhx(); i++) {
            writer.eycm(StringTable.cgza(1247785399), new object[]{StringTable.cgza(1247785383), grid[i]});
        }
        if (changedGrid != null) {
            writer.brdo(StringTable.cgza(1247785373));
            writer.brdo(StringTable.cgza(1247785415));
            for (j = 0; j < changedGrid.djhx(); j++) {
                writer.eycm(StringTable.cgza(1247785399), new object[]{StringTable.cgza(1247785383), changedGrid[j]});
            }
            writer.brdo();
            writer.brdo();
        }
        writer.brdo();
    }
    internal static void ReadTableProperties(WordsFieldReader reader, TableProperties props, CompatibilityFixer fixer) {
        ByteList grid = new ByteList();
        // Replaces any grid already stored at 5103.
        props.eekw(5103, grid);
        while (reader.aaux(StringTable.cgza(1247644878))) {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247785351)) {
                int width = 0;
                // A column without the width entry adds 0; if the entry repeats, the last value
                // wins.
                while (reader.aavb()) {
                    if (reader.aavj() == StringTable.cgza(1247022073)) {
                        width = reader.ReadRoundedLength(fixer);
                    }
                }
                grid.djhr(width);
            } else if (name == StringTable.cgza(1247785329)) {
                ReadGridChange(reader, props, fixer);
            } else {
                reader.ReportFormattingLoss();
            }
        }
        StoreGridCopy(props);
    }
    /// <summary>
    /// A grid is rebuilt and the table listed only when the grid is missing or sums to zero.
    /// Original widths are recomputed only when aqxp() is true, and Final widths always.
    /// </summary>
    internal static void CollectTables(ZenbeMex.Tables.Row row, System.Collections.Generic.IList<ZenbeMex.Tables.Table> tables) {
        ZenbeMex.Tables.Table table = row.ParentTable;
        if (!HasColumnWidths(table.fjdc())) {
            BuildGrid(table);
            tables.Add(table);
        }
        if (table.fjdc().aqxp()) {
            UpdateCellWidths(row, ZenbeMex.RevisionsView.Original);
        }
        UpdateCellWidths(row, ZenbeMex.RevisionsView.Final);
    }
    private static bool HasColumnWidths(TableProperties props) {
        ByteList grid = (ByteList)props[5103];
        // [0, 0] counts as having no widths, while [0, 1440] counts as having them.
        if (grid == null || grid.djhx() == 0) {
            return false;
        }
        int total = 0;
        for (int i = 0; i < grid.djhx(); i++) {
            total += grid[i];
        }
        return total > 0;
    }
    private static void UpdateCellWidths(ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view) {
        ByteList grid = (ByteList)row.ParentTable.fjdc().aqxl(5103, view);
        if (row.IsFirstRow) {
            EnsureGridColumns(grid, row, view);
        }
        int column;
        CellPropertyBag cellProps;
        int width;
        // Each cell's width sums the grid entries over its span, starting at the column after
        // gridBefore and cut at the grid end: grid [1000, 2000, 1500], gridBefore 1 and spans 1
        // and 2 give 2000 and 1500.
        int gridBefore = (int)row.fjbi().aqxl(5104, view);
        ApplyGridBeforeWidth(grid, row, view);
        if (grid.djhx() > 0) {
            column = gridBefore;
            foreach (ZenbeMex.Tables.Cell cell in row.Cells) {
                cellProps = cell.fizu();
                int span = (int)cellProps.aqxl(3900, view);
                width = 0;
                int end = System.Math.Min(column + span, grid.djhx());
                while (column < end) {
                    width += grid[column++];
                }
                // Original widths reach only cells whose aqxp() is true.
                if (view == ZenbeMex.RevisionsView.Final) {
                    cellProps.GetBaseProperties().SetWidthValue(width);
                } else if (cellProps.aqxp()) {
                    cellProps.SetWidthValue(width);
                }
            }
        }
    }
    private static void EnsureGridColumns(ByteList grid, ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view) {
        // The needed column count is the 5104 and 5105 row values plus all the cell spans.
        int required = (int)row.fjbi().aqxl(5104, view) + (int)row.fjbi().aqxl(5105, view);
        int i, total, j;
        foreach (ZenbeMex.Tables.Cell cell in row.Cells) {
            required += (int)cell.fizu().aqxl(3900, view);
        }
        if (required > grid.djhx()) {
            // required exceeds the count here, so it is at least 1 and the division cannot be by
            // zero. After djhr(), required equal shares of the old total are appended with the
            // remainder dropped: a total of 10 over 3 columns gives 3, 3, 3.
            if (row.fjbi().bjcz()) {
                total = 0;
                for (i = 0; i < grid.djhx(); i++) {
                    total += grid[i];
                }
                grid.djhr();
                for (j = 0; j < required; j++) {
                    grid.djhr(total / required);
                }
            } else {
                // Otherwise the grid is padded with 360 per entry: a grid of 2 entries with 4
                // required gains two.
                while (required > grid.djhx()) {
                    grid.djhr(360);
                }
            }
        }
    }
    private static void ApplyGridBeforeWidth(ByteList grid, ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view) {
        int gridBefore = (int)row.fjbi().aqxl(5104, view);
        int width = 0;
        // Indices past the grid end are skipped, so [500, 700] with gridBefore 3 gives 1200. In
        // the Final view with aqxp() true, the width goes to aqxv().clsr() instead of the row.
        for (int i = 0; i < gridBefore; i++) {
            if (grid.djhx() > i) {
                width += grid[i];
            }
        }
        (view == ZenbeMex.RevisionsView.Final && row.fjbi().aqxp() ? (TableProperties)row.fjbi().aqxv().clsr() : row.fjbi()).bjdc(width);
    }
    private static void BuildGrid(ZenbeMex.Tables.Table table) {
        ByteList grid = new ByteList();
        table.fjdc().eekw(5103, grid);
        // The default width is applied before the width is read.
        foreach (ZenbeMex.Tables.Cell cell in table.FirstRow.Cells) {
            cell.fizu().TryApplyDefaultWidth();
            grid.djhr(cell.fizu().GetWidthValue());
        }
    }
    private static void ReadGridChange(WordsFieldReader reader, TableProperties props, CompatibilityFixer fixer) {
        while (reader.aaux(StringTable.cgza(1247785329))) {
            if (reader.aavj() == StringTable.cgza(1247644878)) {
                // The grid read so far is stored in the aqxv().clsr() set, which is created empty
                // if absent, before ReadTableProperties installs a new list at 5103 for the nested
                // columns.
                ByteList grid = (ByteList)props[5103];
                if (props.aqxv() == null) {
                    props.aqxl(new kxf(new TableProperties(), string.Empty, System.DateTime.MinValue));
                }
                props.aqxv().clsr().eekw(5103, grid);
                ReadTableProperties(reader, props, fixer);
            } else {
                reader.ReportFormattingLoss();
            }
        }
        StoreGridCopy(props);
    }
    private static ByteList GetColumnWidths(PropertyCollection props) {
        return (ByteList)props.eekw(5103);
    }
    private static void StoreGridCopy(TableProperties props) {
        ByteList grid = (ByteList)props[5103];
        if (grid == null) {
            return;
        }
        // The copy is sized to the grid's count, filled by djhr and stored under 5107; a null grid
        // means nothing is stored.
        ByteList copy = new ByteList(grid.djhx());
        copy.djhr(grid);
        props.eekw(5107, new StyleContainer(copy));
    }
}
