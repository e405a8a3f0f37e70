/*
 * Writes a cell block's area row by row as a bracketed list, with each row's cells in column
 * order. ExportOptions set the indent (anhh), and a non-empty indent also adds line breaks. They
 * also decide whether the first row supplies per-column keys (anhg), whether empty rows and empty
 * cells are written, and whether cells use display text or typed values. Each row is fetched from
 * the grid through bwfx.
 */
using System.IO;
using Aspose.Cells.GridDesktop;

internal sealed class JsonRangeWriter
{
    private CellBlock block;

    private ExportOptions options;

    internal JsonRangeWriter(CellBlock block, ExportOptions options)
    {
        this.block = block;
        this.options = options;
    }

    internal void Write(TextWriter writer)
    {
        CellAreaBounds area = block.bqob();
        // Holds one prefix per column, indexed by column minus firstColumn. For columns 2 to 4
        // there are 3 slots, and column 3 uses slot 1.
        string[] array = new string[area.avci - area.avch + 1];
        int row = area.avcf;
        int lastRow = area.avcg;
        int firstColumn = area.avch;
        int lastColumn = area.avci;
        CellGrid grid = block.bqnr;
        string obj = options.anhh;
        bool flag = !string.IsNullOrEmpty(obj);
        if (!flag)
        {
            obj = string.Empty;
        }
        // text is what a skipped empty row writes, and text2, the doubled indent, goes before each
        // key.
        string text = obj + StringTable.buhs(-1669523667);
        string text2 = obj + obj;
        if (options.anhg)
        {
            // The first row is used up as the header. An empty header cell gets a placeholder with
            // its 1-based column number, so column index 2 becomes 3. Other header cells use their
            // formatted text.
            RowData headerRow = grid.acke().bwfx(row, true, false, false);
            if (headerRow != null)
            {
                array = new string[area.avci - area.avch + 1];
                for (int i = firstColumn; i <= lastColumn; i++)
                {
                    Cell cell = headerRow.xzd(i);
                    if (cell == null || cell.akxi())
                    {
                        array[i - firstColumn] = text2 + StringTable.buhs(-1669459064) + (i + 1) + StringTable.buhs(-1669459050);
                    }
                    else
                    {
                        array[i - firstColumn] = text2 + Formatter.bwjc(cell.akxw()) + StringTable.buhs(-1669479165);
                    }
                }
            }
            // When the header was the only row, only the key list is written and the method
            // returns.
            row++;
            if (row > lastRow)
            {
                writer.Write('[');
                if (flag)
                {
                    writer.WriteLine();
                }
                for (int j = firstColumn; j <= lastColumn; j++)
                {
                    writer.Write(array[j - firstColumn]);
                    writer.Write(StringTable.buhs(-1669523667));
                    if (j != lastColumn)
                    {
                        writer.Write(StringTable.buhs(-1669523675));
                    }
                    if (flag)
                    {
                        writer.WriteLine();
                    }
                }
                writer.Write(']');
                writer.Flush();
                return;
            }
        }
        else
        {
            // Without header keys, every prefix is the empty string, so cells are written without
            // keys.
            for (int k = 0; k < array.Length; k++)
            {
                array[k] = "";
            }
        }
        writer.Write('[');
        if (flag)
        {
            writer.WriteLine();
        }
        for (; row <= lastRow; row++)
        {
            RowData rowData = grid.acke().bwfx(row, true, false, false);
            // A missing or empty row is skipped. When anht() is false, the row is written instead
            // as text followed by ','.
            if (rowData == null || rowData.pelvilia())
            {
                if (!options.anht())
                {
                    writer.Write(text);
                    writer.Write(',');
                    if (flag)
                    {
                        writer.WriteLine();
                    }
                }
                continue;
            }
            writer.Write((options.anhh + (options.anhg ? StringTable.buhs(-1669523699) : StringTable.buhs(-1669554582))));
            if (flag)
            {
                writer.WriteLine();
            }
            // Turns true after the first cell written in a row, so separators go only between
            // cells.
            bool flag2 = false;
            for (int l = firstColumn; l <= lastColumn; l++)
            {
                Cell cell2 = rowData.xzd(l);
                // Empty cells are written only when anib() is true, as the key followed by a fixed
                // string.
                if (cell2 == null || cell2.akxi())
                {
                    if (!options.anib())
                    {
                        continue;
                    }
                    if (flag2)
                    {
                        if (flag)
                        {
                            writer.WriteLine(StringTable.buhs(-1669523675));
                        }
                        else
                        {
                            writer.Write(StringTable.buhs(-1669523675));
                        }
                    }
                    flag2 = true;
                    writer.Write(array[l - firstColumn]);
                    writer.Write(StringTable.buhs(-1669523667));
                    continue;
                }
                // With anhi set, every cell is written as its formatted display text. Otherwise
                // booleans and numbers are written according to their type.
                if (options.anhi)
                {
                    if (flag2)
                    {
                        if (flag)
                        {
                            writer.WriteLine(StringTable.buhs(-1669523675));
                        }
                        else
                        {
                            writer.Write(StringTable.buhs(-1669523675));
                        }
                    }
                    flag2 = true;
                    writer.Write(array[l - firstColumn]);
                    writer.Write(Formatter.bwjc(cell2.akxw()));
                    continue;
                }
                if (flag2)
                {
                    if (flag)
                    {
                        writer.WriteLine(StringTable.buhs(-1669523675));
                    }
                    else
                    {
                        writer.Write(StringTable.buhs(-1669523675));
                    }
                }
                flag2 = true;
                writer.Write(array[l - firstColumn]);
                switch (cell2.akxr())
                {
                    case CellValueType.IsBool:
                        writer.Write(cell2.akyj() ? StringTable.buhs(-1669470555) : StringTable.buhs(-1669467376));
                        continue;
                    case CellValueType.IsNumeric:
                        writer.Write(Converter.aull(cell2.akyh()));
                        continue;
                }
                string obj2 = cell2.akxw();
                // A non-zero anhe replaces the text with the cell's hyperlink data: bgju() in
                // Mode.Text, and bgjp otherwise.
                if (options.anhe != 0)
                {
                    HyperlinkData hyperlink = cell2.alao();
                    if (hyperlink != null)
                    {
                        obj2 = hyperlink.bgjp;
                        if (options.anhe == Mode.Text)
                        {
                            obj2 = hyperlink.bgju();
                        }
                    }
                }
                writer.Write(Formatter.bwjc(obj2));
            }
            if (flag)
            {
                writer.WriteLine();
            }
            // Every row except the last gets a trailing separator after its closing text.
            string text3 = (options.anhg ? StringTable.buhs(-1669523608) : StringTable.buhs(-1669523616));
            if (row != lastRow)
            {
                text3 += StringTable.buhs(-1669523675);
            }
            writer.WriteLine((options.anhh + text3));
        }
        writer.Write(']');
        writer.Flush();
    }
}
