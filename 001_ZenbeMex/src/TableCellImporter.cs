/*
 * Imports one table cell from the context's reader into a row. When the cell is skipped, it only
 * walks the cell's attributes and then its child elements, logging a warning for each. Otherwise
 * it reads span and width attributes into a CellMergeInfo and resolves the cell style, falling
 * back to the row's label. It then copies the style's cell properties, reads the content, adds the
 * cell and pads the row with merged placeholders for the column span. The reader is shared
 * throughout: attributes must be consumed before MoveToElement moves on to the content.
 */
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Imports a table cell and reports the cell attributes and content that are not kept.
/// </summary>
internal static class TableCellImporter
{
    /// <summary>
    /// The skip path returns before anything is added, so the row's item count is unchanged for a
    /// skipped cell.
    /// </summary>
    internal static void ImportCell(DocumentContext9 context, SourceNode2 source, Scene row, bool skipCell)
    {
        if (skipCell)
        {
            WarnCellAttributes(context);
            WarnCellContent(context);
            return;
        }

        CellMergeInfo cellInfo = new CellMergeInfo();
        cellInfo.SetCell(new Cell(context.GetDocument()));

        // Clears any name left from earlier, so that if reading the attributes leaves it unset,
        // the check below falls back to the row's label.
        context.SetStyleName(null);
        ReadCellAttributes(context, cellInfo);
        if (!StringHelper.IsValid(context.GetStyleName()))
            context.SetStyleName(row.GetLabel());

        CellSink cellStyle = (CellSink)context.GetStyles()
            [context.GetStyleName(), StringTable2.Lookup(-2076434292), context.GetStyleScope(), true];

        // The lookup may give null or a style without cell properties; either way the new cell
        // keeps its default properties.
        if (cellStyle != null && cellStyle.GetCellProperties() != null)
            cellStyle.GetCellProperties().CopyEntriesTo(cellInfo.GetCell().GetCellProperties());

        ReadCellContent(context, cellInfo.GetCell());
        // The cell is added before its placeholders so that they follow it in the row.
        row.AddItem(cellInfo);

        AddMergedCells(source.GetOwner().GetColumnCount(), row, cellInfo);
    }

    private static void AddMergedCells(int colsToAdd, Scene cells, CellMergeInfo cloneCell)
    {
        // Example: colSpan 3, two items already in the row, colsToAdd 5: i=1 makes 3 items, i=2
        // makes 4, and the loop stops at i=3. If colsToAdd were 3, only one placeholder is added.
        // A span of 0 or 1 adds none.
        for (int i = 1; i < cloneCell.GetColSpan() && cells.GetItemCount() < colsToAdd; i++)
        {
            CellMergeInfo insertCell = new CellMergeInfo();
            // Each placeholder continues the previous cell horizontally and copies its vertical
            // merge and spans.
            insertCell.SetHorizontalMerge(CellMerge.Previous);
            insertCell.SetVerticalMerge(cloneCell.GetVerticalMerge());
            insertCell.SetColSpan(cloneCell.GetColSpan());
            insertCell.SetRowSpan(cloneCell.GetRowSpan());
            cells.AddItem(insertCell);
        }
    }

    private static void WarnCellAttributes(DocumentContext9 log)
    {
        PathDataStream enumerator = log.GetReader();
        // Nothing is stored: listed names are logged as formatting loss, and any other name is
        // logged as unsupported.
        while (enumerator.HasAttributes())
        {
            string curCellProperty = enumerator.GetLocalName();
            if (IsAnyOf(curCellProperty,
                    -2076304612, -2076295381, -2076295334, -2076298823,
                    -2076589139, -2076589105, -2076789748, -2076301011,
                    -2076295417, -2076890869, -2076295351, -2076847359,
                    -2076586743, -2076903949))
            {
                log.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076589079));
            }
            else
            {
                // Log that this cell property is not supported.
                log.WarnUnsupported(StringTable2.Lookup(-2076589079), enumerator.GetLocalName());
            }
        }
    }

    private static void ReadCellAttributes(DocumentContext9 context, CellMergeInfo cell)
    {
        PathDataStream enumerator = context.GetReader();
        while (enumerator.HasAttributes())
        {
            // Common attributes are handled by the context first, so a name it accepts never
            // reaches the checks below.
            if (context.TryReadCommonAttribute(enumerator))
                continue;

            string curCellProperty = enumerator.GetLocalName();
            if (curCellProperty == StringTable2.Lookup(-2076589558))
            {
                // A column span starts a horizontal merge at this cell; the placeholders from
                // AddMergedCells continue it.
                cell.SetColSpan(enumerator.ValueInt());
                cell.SetHorizontalMerge(CellMerge.First);
            }
            else if (curCellProperty == StringTable2.Lookup(-2076589515))
            {
                cell.SetRowSpan(enumerator.ValueInt());
                cell.SetVerticalMerge(CellMerge.First);
            }
            else if (curCellProperty == StringTable2.Lookup(-2076847359))
            {
                cell.SetWidth(enumerator.GetValue());
            }
            else if (IsAnyOf(curCellProperty,
                    -2076295381, -2076295334, -2076298823, -2076589139,
                    -2076589105, -2076789748, -2076301011, -2076295417,
                    -2076890869, -2076295351, -2076586743, -2076903949,
                    -2076589485, -2076589449))
            {
                // The width key is handled above, so it is absent from this list, unlike the skip
                // path's list.
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076589418));
            }
            else
            {
                // Log that this cell property is not supported.
                context.WarnUnsupported(StringTable2.Lookup(-2076589418), enumerator.GetLocalName());
            }
        }
    }

    private static void ReadCellContent(DocumentContext9 context, Cell cell)
    {
        PathDataStream enumerator = context.GetReader();
        // Moves from the attributes back to the cell element; this must follow the attribute loop
        // or the content read starts in the wrong place.
        enumerator.MoveToElement();
        // Content is filled in before the first paragraph is adjusted, so
        // RemoveFirstParagraphAttribute sees the finished cell.
        FieldResultUpdater.ProcessFieldCodes(context, enumerator.GetLocalName(), cell);

        RemoveFirstParagraphAttribute(context, cell);
    }

    private static void RemoveFirstParagraphAttribute(DocumentContext9 context, Cell cell)
    {
        if (context.PreserveParagraphAttributes())
            return;

        Paragraph curPara = cell.GetFirstChildNode() as Paragraph;
        // An empty cell, or one whose first child is not a paragraph, is left unchanged.
        if (curPara == null)
            return;

        curPara.GetParagraphAttributes().Remove(1220);
    }

    private static void WarnCellContent(DocumentContext9 log)
    {
        PathDataStream enumerator = log.GetReader();
        enumerator.MoveToElement();

        // Each child element up to the stop name is reported: the single-letter and listed names
        // as data loss with the flag set, and any others as unsupported.
        while (enumerator.ReadUntilElement(StringTable2.Lookup(-2076589353)))
        {
            string curProperty = enumerator.GetLocalName();
            if (curProperty == "a" || curProperty == "g" || curProperty == "h" || curProperty == "p" ||
                IsAnyOf(curProperty,
                    -2076301569, -2076798499, -2076873820, -2076442001,
                    -2077033537, -2076904243, -2076301660, -2076301654,
                    -2076890855, -2076799154, -2076303197, -2076288774,
                    -2076589377, -2076301671, -2076406256, -2076303138,
                    -2076282460, -2076795550, -2076937315, -2076717074,
                    -2076872756, -2076583666, -2076301995, -2076270647,
                    -2076303120, -2076282423, -2076282528, -2076282481,
                    -2076587694, -2076583653, -2076308451, -2076589393,
                    -2076282442, -2076282497))
            {
                log.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076589079));
            }
            else
            {
                // Log that this child node is not supported.
                log.WarnUnsupported(StringTable2.Lookup(-2076589079), enumerator.GetLocalName());
            }
        }
    }

    private static bool IsAnyOf(string name, params int[] keys)
    {
        // Without this, a null name would equal any lookup that returned null and count as a
        // match.
        if (name == null)
            return false;

        // Keys are looked up in order and the first equal one ends the search; an empty key list
        // gives false.
        foreach (int key in keys)
        {
            if (name == StringTable2.Lookup(key))
                return true;
        }

        return false;
    }
}
