/*
 * Normalizes the layout of tables in documents first loaded as Doc, Dot, DocPreWord60 or Rtf,
 * leaving other tables untouched. Normalize builds a Ycb from the table and stores a Vcb made from
 * it under key 5107, then walks every row through that same Ycb.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using System;

internal static class LegacyTableLayoutNormalizer
{
    internal static void Normalize(ZenbeMex.Tables.Table table)
    {
        if (!LegacyTableLayoutNormalizer.IsLegacySource(table))
        {
            return;
        }
        Ycb layout = new Ycb((ZenbeMex.Node)table);
        Vcb grid = new Vcb(layout.s());
        ((qY)table.J()).h(5107, (object)grid);
        LegacyTableLayoutNormalizer.ApplyToRows(table, layout);
    }

    internal static bool IsLegacySource(ZenbeMex.Node node)
    {
        Document document = node.Document as Document;
        // A node whose Document is not a Document counts as not legacy.
        if (document == null)
        {
            return false;
        }
        LoadFormat originalLoadFormat = document.OriginalLoadFormat;
        if (originalLoadFormat == LoadFormat.Doc || originalLoadFormat == LoadFormat.Dot || originalLoadFormat == LoadFormat.DocPreWord60 || originalLoadFormat == LoadFormat.Rtf)
        {
            return true;
        }
        return false;
    }

    private static void ApplyToRows(Table table, Ycb layout)
    {
        foreach (Row row in table.Rows)
        {
            // The row is given to the layout first, so the values read below belong to this row.
            layout.j(row);
            // Key 5104 is written only when the value differs.
            if (layout.n() != row.l().x())
            {
                ((qY)row.l()).h(5104, (object)layout.n());
            }
            foreach (Cell cell in row.Cells)
            {
                int level = layout.m();
                // Level zero also calls o() before the level is set.
                if (level == 0)
                {
                    cell.i().o();
                }
                cell.i().z(level);
            }
            LegacyTableLayoutNormalizer.UpdateRowFormat(row, layout.q(), layout.p());
        }
    }

    private static void UpdateRowFormat(Row row, int offset, int count)
    {
        cdb rowFormat = row.l();
        if (offset > 0)
        {
            // Count is kept at least 1, so offset 3 with count 0 stores 1.
            int num = Math.Max(1, count);
            ((qY)rowFormat).h(5105, (object)num);
            rowFormat.N(offset);
        }
        else
        {
            // With no positive offset, both values are reset to zero, each only if it is not
            // already zero.
            if (rowFormat.y() != 0)
            {
                ((qY)rowFormat).h(5105, (object)0);
            }
            if (rowFormat.B() != 0)
            {
                rowFormat.N(0);
            }
        }
    }
}
