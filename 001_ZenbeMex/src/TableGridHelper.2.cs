/// <summary>
/// Writes and reads a table's column grid and spreads its widths over the cells of each row.
/// WriteTableGrid emits one element per grid entry, then a nested second grid when the properties
/// pass the l() check. ReadTableGrid builds a new grid under key 5103 and hands nested change
/// elements to ReadTableGridChange, which moves the grid read so far into revision properties and
/// calls ReadTableGrid again. Both readers finish by saving a copy under key 5107. ApplyGridToRow
/// rebuilds a missing or zero-width grid from the first row, then sums spanned grid columns into
/// each cell width, first for the Original view and then for the Final view.
/// </summary>
internal static class TableGridHelper {

    internal static void WriteTableGrid(rGa writer, ZenbeMex.Tables.Table table) {
        cdb tableProperties = table.J();
        nf grid = GetGrid(tableProperties.Qa());
        // originalGrid stays null unless l() holds, and then the nested block below is skipped.
        nf originalGrid = ((bwa)tableProperties).l() ? GetGrid(tableProperties) : null;
        writer.vJ1RIb(iEb.i(-612422698));
        for (int column = 0; column < grid.R(); column++) {
            writer.x(iEb.i(-612422714), new object[]{iEb.i(-612422858), grid[column]});
        }
        if (originalGrid != null) {
            writer.vJ1RIb(iEb.i(-612422880));
            writer.vJ1RIb(iEb.i(-612422698));
            for (int column = 0; column < originalGrid.R(); column++) {
                writer.x(iEb.i(-612422714), new object[]{iEb.i(-612422858), originalGrid[column]});
            }
            writer.vJ1RIi();
            writer.vJ1RIi();
        }
        writer.vJ1RIi();
    }

    /// <summary>
    /// Recursive read
    /// </summary>
    internal static void ReadTableGrid(Mua reader, cdb tableProperties, Rva context) {
        nf grid = new nf();
        ((qY)tableProperties).h(5103, grid);
        while (reader.d(iEb.i(-613305994))) {
            string elementName = reader.z();
            if (elementName == iEb.i(-612422890)) {
                // A column without the width attribute is still appended, with width 0.
                int width = 0;
                while (((Lua)reader).r()) {
                    if (reader.z() == iEb.i(-612983698)) {
                        width = reader.I(context);
                    }
                }
                grid.i(width);
            } else if (elementName == iEb.i(-612422908)) {
                ReadTableGridChange(reader, tableProperties, context);
            } else {
                // Any other element is skipped.
                reader.Lua1RIg();
            }
        }
        StoreGridSnapshot(tableProperties);
    }

    internal static void ApplyGridToRow(ZenbeMex.Tables.Row row, System.Collections.Generic.IList<ZenbeMex.Tables.Table> rebuiltTables) {
        ZenbeMex.Tables.Table table = row.ParentTable;
        // The grid is rebuilt when it is missing, has no entries, or its widths sum to zero, for
        // example {0, 0}; every rebuilt table is added to rebuiltTables.
        if (!HasGridWidths(table.J())) {
            BuildGridFromFirstRow(table);
            rebuiltTables.Add(table);
        }
        // The Original view is applied before the Final view, and only when l() holds.
        if (((bwa)table.J()).l()) {
            ApplyGridToRowView(row, ZenbeMex.RevisionsView.Original);
        }
        ApplyGridToRowView(row, ZenbeMex.RevisionsView.Final);
    }

    private static bool HasGridWidths(cdb tableProperties) {
        nf grid = (nf)tableProperties[5103];
        if (grid == null || grid.R() == 0) {
            return false;
        }
        int total = 0;
        for (int column = 0; column < grid.R(); column++) {
            total += grid[column];
        }
        return total > 0;
    }

    private static void ApplyGridToRowView(ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view) {
        nf grid = (nf)row.ParentTable.J().c(5103, view);
        if (row.IsFirstRow) {
            EnsureGridColumnCount(grid, row, view);
        }
        // Cells start at the gridBefore column rather than at column 0.
        int gridBefore = (int)row.l().c(5104, view);
        SetGridBeforeWidth(grid, row, view);
        if (grid.R() > 0) {
            int column = gridBefore;
            foreach (ZenbeMex.Tables.Cell cell in row.Cells) {
                zcb cellProperties = cell.i();
                int gridSpan = (int)cellProperties.c(3900, view);
                int width = 0;
                // Min stops a span at the grid's end: for a grid of {100, 200, 300}, gridBefore 1
                // and spans 1 and 3, the first cell gets 200 and the second only 300.
                int end = System.Math.Min(column + gridSpan, grid.R());
                while (column < end) {
                    width += grid[column++];
                }
                // Final writes through ca(); Original writes only when the cell properties pass
                // l().
                if (view == ZenbeMex.RevisionsView.Final) {
                    cellProperties.ca().u(width);
                } else if (((bwa)cellProperties).l()) {
                    cellProperties.u(width);
                }
            }
        }
    }

    private static void EnsureGridColumnCount(nf grid, ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view) {
        // The needed column count is the values under 5104 and 5105 plus the span of every cell.
        int columnCount = (int)row.l().c(5104, view) + (int)row.l().c(5105, view);
        foreach (ZenbeMex.Tables.Cell cell in row.Cells) {
            columnCount += (int)cell.i().c(3900, view);
        }
        if (columnCount > grid.R()) {
            // When T() holds, the old widths are summed and replaced by equal integer shares, so a
            // total of 1000 over 3 columns gives 333 each.
            if (row.l().T()) {
                int total = 0;
                for (int column = 0; column < grid.R(); column++) {
                    total += grid[column];
                }
                grid.e();
                for (int column = 0; column < columnCount; column++) {
                    grid.i(total / columnCount);
                }
                return;
            }
            // Otherwise existing widths are kept and 360 is appended for each missing column.
            while (columnCount > grid.R()) {
                grid.i(360);
            }
        }
    }

    private static void SetGridBeforeWidth(nf grid, ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view) {
        int gridBefore = (int)row.l().c(5104, view);
        int width = 0;
        for (int column = 0; column < gridBefore; column++) {
            // Columns beyond the grid's end add nothing to the width.
            if (grid.R() > column) {
                width += grid[column];
            }
        }
        // In the Final view, when l() holds, the width goes to the properties reached through
        // r().c(); otherwise it goes to row.l().
        cdb rowProperties = view == ZenbeMex.RevisionsView.Final && ((bwa)row.l()).l() ? (cdb)(object)((bwa)row.l()).r().c() : row.l();
        ((qY)rowProperties).h(4250, (object)width);
    }

    private static void BuildGridFromFirstRow(ZenbeMex.Tables.Table table) {
        nf grid = new nf();
        ((qY)table.J()).h(5103, grid);
        foreach (ZenbeMex.Tables.Cell cell in table.FirstRow.Cells) {
            cell.i().h();
            grid.i(cell.i().o());
        }
    }

    private static void ReadTableGridChange(Mua reader, cdb tableProperties, Rva context) {
        while (reader.d(iEb.i(-612422908))) {
            string elementName = reader.z();
            if (elementName == iEb.i(-613305994)) {
                nf currentGrid = (nf)tableProperties[5103];
                // A Vab with empty properties, an empty string and DateTime.MinValue is created
                // before r().c() is used.
                if (((bwa)tableProperties).r() == null) {
                    tableProperties.s(new Vab(new cdb(), string.Empty, System.DateTime.MinValue));
                }
                ((qY)((bwa)tableProperties).r().c()).h(5103, currentGrid);
                ReadTableGrid(reader, tableProperties, context);
            } else {
                reader.Lua1RIg();
            }
        }
        StoreGridSnapshot(tableProperties);
    }

    private static nf GetGrid(bwa properties) {
        return (nf)properties.e(5103);
    }

    private static void StoreGridSnapshot(cdb tableProperties) {
        nf grid = (nf)tableProperties[5103];
        if (grid == null) {
            return;
        }
        // A new nf filled through q is stored, not the grid itself.
        nf copy = new nf(grid.R());
        copy.q(grid);
        ((qY)tableProperties).h(5107, new Vcb(copy));
    }

}
