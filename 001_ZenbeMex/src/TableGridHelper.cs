/*
 * Writes, reads and rebuilds the column grid of tables, a list of widths kept under property 5103.
 * WriteTableGrid emits the effective grid and, when atif holds, the original grid nested below it.
 * ReadTableProperties collects widths from child elements, recursing through ReadGridChange, and
 * keeps a copy under 5107. CollectRowTables gives a table a grid with a positive total if it lacks
 * one, then derives each cell's width from grid entries for the final view, and also for the
 * original view when atif holds.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Tables;

internal static class TableGridHelper
{
    internal static void WriteTableGrid(ElementWriter3 writer, Table table)
    {
        TableProperties properties = table.fiwd();
        IntList grid = GetGrid((ColumnPropertySource)properties.GetEffectiveProperties());
        IntList originalGrid = properties.atif() ? GetGrid((ColumnPropertySource)properties) : null;
        writer.efsg(StringTable2.Lookup(-2076271345));
        for (int i = 0; i < grid.dkxj(); i++)
        {
            // Each grid entry becomes one element whose single attribute carries that width.
            writer.cmuy(StringTable2.Lookup(-2076271297), new object[] { StringTable2.Lookup(-2076271313), grid[i] });
        }
        if (originalGrid != null)
        {
            // Each named efsg call here pairs with a parameterless efsg below, innermost first.
            writer.efsg(StringTable2.Lookup(-2076271323));
            writer.efsg(StringTable2.Lookup(-2076271345));
            for (int j = 0; j < originalGrid.dkxj(); j++)
            {
                writer.cmuy(StringTable2.Lookup(-2076271297), new object[] { StringTable2.Lookup(-2076271313), originalGrid[j] });
            }
            writer.efsg();
            writer.efsg();
        }
        writer.efsg();
    }

    internal static void ReadTableProperties(ReaderBase2 reader, TableProperties properties, ParseState3 state)
    {
        IntList grid = new IntList();
        // A fresh list is stored before reading, so an element with no column children still
        // leaves an empty grid.
        properties.bvuf(5103, grid);
        while (reader.bcub(StringTable2.Lookup(-2076398606)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076271281))
            {
                int width = 0;
                while (reader.HasAttributes())
                {
                    if (reader.GetLocalName() == StringTable2.Lookup(-2076887482))
                    {
                        width = reader.ReadIntPoints(state);
                    }
                }
                grid.dkxd(width);
            }
            else if (name == StringTable2.Lookup(-2076271239))
            {
                ReadGridChange(reader, properties, state);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
        StoreGridCopy(properties);
    }

    internal static void CollectRowTables(ZenbeMex.Tables.Row row, IList<Table> tables)
    {
        Table table = row.ParentTable;
        // A missing grid, an empty one, or one whose widths sum to 0 (such as [0, 0]) is rebuilt
        // from the first row, and the table is reported through the list.
        if (!HasPositiveGrid(table.fiwd()))
        {
            BuildGridFromFirstRow(table);
            tables.Add(table);
        }
        if (table.fiwd().atif())
        {
            ApplyCellWidths(row, ZenbeMex.RevisionsView.Original);
        }
        ApplyCellWidths(row, ZenbeMex.RevisionsView.Final);
    }

    private static bool HasPositiveGrid(TableProperties properties)
    {
        IntList grid = (IntList)properties[5103];
        if (grid == null || grid.dkxj() == 0)
        {
            return false;
        }
        int total = 0;
        for (int i = 0; i < grid.dkxj(); i++)
        {
            total += grid[i];
        }
        return total > 0;
    }

    private static void ApplyCellWidths(ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view)
    {
        IntList grid = (IntList)row.ParentTable.fiwd().atic(5103, view);
        if (row.IsFirstRow)
        {
            ExpandGrid(grid, row, view);
        }
        int gridBefore = (int)row.fiuj().atic(5104, view);
        ApplyGridBeforeWidth(grid, row, view);
        if (grid.dkxj() > 0)
        {
            int column = gridBefore;
            foreach (ZenbeMex.Node node in row.Cells)
            {
                ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)node;
                CellProperties cellProperties = cell.fisv();
                object span = cellProperties.atic(3900, view);
                int width = 0;
                // A cell's width is the sum of its spanned entries, clipped at the grid end. With
                // grid [100, 200, 300] and gridBefore 1, a span-2 cell gets 500 and the cell after
                // it gets 0.
                int end = Math.Min(column + (int)span, grid.dkxj());
                while (column < end)
                {
                    width += grid[column++];
                }
                // The final view writes through agwn(); the original view writes only when the
                // cell's atif holds.
                if (view == ZenbeMex.RevisionsView.Final)
                {
                    cellProperties.agwn().agvm(width);
                }
                else if (cellProperties.atif())
                {
                    cellProperties.agvm(width);
                }
            }
        }
    }

    private static void ExpandGrid(IntList grid, ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view)
    {
        object gridBefore = row.fiuj().atic(5104, view);
        object gridAfter = row.fiuj().atic(5105, view);
        // Required columns are gridBefore plus gridAfter plus every cell span. A grid that already
        // has that many entries is left alone.
        int columns = (int)gridBefore + (int)gridAfter;
        foreach (ZenbeMex.Tables.Cell cell in row.Cells)
        {
            columns += (int)cell.fisv().atic(3900, view);
        }
        if (columns <= grid.dkxj())
        {
            return;
        }
        // With autofit, dkxd() is called and the old total is shared in equal integer parts, so
        // 1000 over 3 columns gives 333 each and drops 1. Otherwise the fixed value 360 is
        // appended once per missing column.
        if (row.fiuj().GetAllowAutoFit())
        {
            int total = 0;
            for (int i = 0; i < grid.dkxj(); i++)
            {
                total += grid[i];
            }
            grid.dkxd();
            for (int j = 0; j < columns; j++)
            {
                grid.dkxd(total / columns);
            }
        }
        else
        {
            while (columns > grid.dkxj())
            {
                grid.dkxd(360);
            }
        }
    }

    /// <summary>
    /// Sums the first gridBefore entries, skipping positions past the grid end, so grid [100, 200]
    /// with gridBefore 3 gives 300. The sum goes to atil().cage() when the view is Final and atif
    /// holds, and to the row properties otherwise.
    /// </summary>
    private static void ApplyGridBeforeWidth(IntList grid, ZenbeMex.Tables.Row row, ZenbeMex.RevisionsView view)
    {
        int gridBefore = (int)row.fiuj().atic(5104, view);
        int width = 0;
        for (int i = 0; i < gridBefore; i++)
        {
            if (grid.dkxj() > i)
            {
                width += grid[i];
            }
        }
        ((view == ZenbeMex.RevisionsView.Final && row.fiuj().atif()) ? (TableProperties)row.fiuj().atil().cage() : row.fiuj()).SetCellWidthValue(width);
    }

    private static void BuildGridFromFirstRow(Table table)
    {
        IntList grid = new IntList();
        table.fiwd().bvuf(5103, grid);
        foreach (ZenbeMex.Tables.Cell cell in table.FirstRow.Cells)
        {
            // agvo runs before agvp is read. The grid gets one entry per first-row cell, with
            // spans not counted.
            cell.fisv().agvo();
            grid.dkxd(cell.fisv().agvp());
        }
    }

    private static void ReadGridChange(ReaderBase2 reader, TableProperties properties, ParseState3 state)
    {
        while (reader.bcub(StringTable2.Lookup(-2076271239)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076398606))
            {
                IntList grid = (IntList)properties[5103];
                // The current grid is stored under 5103 in atil().cage() before the nested read
                // stores a fresh list on properties. When atil() is absent, it first gets a
                // CellStyleInfo built with an empty string and DateTime.MinValue.
                if (properties.atil() == null)
                {
                    properties.atic(new CellStyleInfo(new TableProperties(), string.Empty, DateTime.MinValue));
                }
                properties.atil().cage().bvuf(5103, grid);
                ReadTableProperties(reader, properties, state);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
        StoreGridCopy(properties);
    }

    private static IntList GetGrid(ColumnPropertySource source)
    {
        return (IntList)source.bvuf(5103);
    }

    private static void StoreGridCopy(TableProperties properties)
    {
        IntList grid = (IntList)properties[5103];
        if (grid != null)
        {
            IntList copy = new IntList(grid.dkxj());
            copy.dkxd(grid);
            properties.bvuf(5107, new ValueWrapper(copy));
        }
    }
}
