/*
 * Reworks table formatting for documents first loaded as Doc, Dot, DocPreWord60 or Rtf. FixTable
 * builds a TableContext, stores its grid value on the table format, then walks every row. For each
 * row it syncs the cell width, top margin, each cell's width and the row width from the context.
 * The context advances with SelectRow per row and NextCellWidth per cell, so rows and cells must
 * be visited in order.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TableFormatter
{
    internal static void FixTable(Table table)
    {
        // Tables from other load formats, or without a first row, are left untouched.
        if (!IsRtfSource(table) || table.FirstRow == null)
        {
            return;
        }
        TableContext context = TableContext.Create(table);
        ValueWrapper grid = new ValueWrapper(context.GetGridValue());
        table.GetTableFormat().SetAttribute(5107, grid);
        UpdateRows(table, context);
    }
    internal static bool IsRtfSource(Node node)
    {
        // A node that does not belong to a Document returns false.
        if (!(node.Document is Document document))
        {
            return false;
        }
        switch (document.OriginalLoadFormat)
        {
            case LoadFormat.Doc:
            case LoadFormat.Dot:
            case LoadFormat.DocPreWord60:
            case LoadFormat.Rtf:
                return true;
        }
        return false;
    }
    private static void UpdateRows(Table table, TableContext context)
    {
        foreach (Row row in table.Rows)
        {
            context.SelectRow(row);
            // Auto cell widths are left alone. A differing width is copied from the context, or
            // its attribute is removed when the context reports 0.
            if (!row.GetProperties().GetCellWidth().IsAuto() && context.GetCellWidthValue() != row.GetProperties().GetCellWidthValue())
            {
                if (context.GetCellWidthValue() != 0)
                {
                    row.GetProperties().SetCellWidthValue(context.GetCellWidthValue());
                }
                else
                {
                    row.GetProperties().RemoveAttribute(4250);
                }
            }
            if (context.GetTopMargin() != row.GetProperties().GetTopCellMargin())
            {
                row.GetProperties().SetAttribute(5104, context.GetTopMargin());
            }
            foreach (Cell cell in row.Cells)
            {
                int width = context.NextCellWidth();
                if (width == 0)
                {
                    int current = cell.GetCellFormat().GetValue();
                    TableContext.CheckState();
                }
                // Each cell takes the next width from the context, even when that width is 0.
                cell.GetCellFormat().SetValue(width);
            }
            UpdateRowWidth(row, context.GetRowWidth(), context.GetBottomMargin());
        }
    }
    /// <summary>
    /// A positive width sets the bottom margin to at least 1 and sets the row width, unless the row
    /// width is a percentage. Otherwise the bottom margin and row width are zeroed where they are
    /// not already 0.
    /// </summary>
    private static void UpdateRowWidth(Row row, int width, int bottomMargin)
    {
        TableProperties properties = row.GetProperties();
        if (width > 0)
        {
            int margin = System.Math.Max(1, bottomMargin);
            properties.SetAttribute(5105, margin);
            properties.GetRowWidthValue();
            if (properties.GetRowWidth().Type != PreferredWidthType.Percent)
            {
                properties.SetRowWidthValue(width);
            }
        }
        else
        {
            if (properties.GetBottomCellMargin() != 0)
            {
                properties.SetAttribute(5105, 0);
            }
            if (properties.GetRowWidthValue() != 0)
            {
                properties.SetRowWidthValue(0);
            }
        }
    }
}
