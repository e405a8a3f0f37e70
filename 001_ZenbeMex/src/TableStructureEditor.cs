/*
 * Edits the table structure around the node returned by eeln(). ApplyChanges moves its content
 * into the column after eelp(), cloning one when none follows, and then removes the node.
 * TryRemoveColumn moves matching items into a neighbour column and removes the node only once it
 * is empty. RestoreCells moves each cell of the parent column back under the node and relinks the
 * footnotes.
 */
using System.Collections.Generic;

using ZenbeMex;

internal sealed class TableStructureEditor : TableEditBase
{
    public TableStructureEditor()
    {
    }

    protected override void ApplyChanges()
    {
        if (!eeln().HasNoChildren())
        {
            ColumnNode column = (ColumnNode)eelp().NextSibling() ?? ((ColumnNode)eelp().CloneAndInsert());
            LayoutNodeBase child = eeln().GetParentContainer().avkj(column, true);
            eeln().FirstChild().Detach(child);
        }

        eeln().Remove();
    }

    protected override bool TryRemoveColumn()
    {
        if (eeln().HasNoChildren())
        {
            return false;
        }

        // The neighbour depends on how the parent column ends; see FindNeighbourColumn.
        ColumnNode column = FindNeighbourColumn((ColumnNode)eeln().Parent());
        if (column == null)
        {
            return false;
        }

        List<FootnoteItem> items = eels();
        // Only items whose column ancestor is the neighbour are moved, last to first; if the node
        // still has children afterwards the method returns false without removing it.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if (items[i].FindAncestor(DocumentPartKinds.Column) == column)
            {
                TableCellInfo cellInfo = (TableCellInfo)items[i].Section();
                LayoutNodeBase child = cellInfo.abuc().avkj(column, true);
                cellInfo.abtz().dcod(child, true);
            }
        }

        if (!eeln().HasNoChildren())
        {
            return false;
        }

        eeln().Remove();
        return true;
    }

    protected override void RestoreCells()
    {
        if (eelu())
        {
            return;
        }

        List<FootnoteItem> items = ((ColumnNode)eeln().Parent()).eixl();
        foreach (FootnoteItem item in items)
        {
            TableCellInfo cellInfo = (TableCellInfo)item.Section();
            if (cellInfo.abtz() != cellInfo.abua())
            {
                cellInfo.abtz(true);
            }

            if (cellInfo.abtz().Parent() != eeln())
            {
                cellInfo.abtz().dcod(eeln(), false);
            }
        }

        ((FootnoteArea)eeln()).LinkFootnotes(items);
    }

    private void MoveTrailingContent(FootnoteArea cell)
    {
        if (cell.HasNoChildren())
        {
            return;
        }

        // Moves elements one at a time while the last element's dcoe() exists and shares its
        // parent, stopping at the first one from a different parent.
        while (cell.GetLastElement().dcoe() != null && cell.GetLastElement().GetParent() == cell.GetLastElement().dcoe().GetParent())
        {
            cell.GetLastElement().dcoe().dcod(cell, false);
        }
    }

    private ColumnNode FindNeighbourColumn(ColumnNode parent)
    {
        if (parent.HasNoChildren() || parent.LastChild() is RowNode)
        {
            return parent.eixg();
        }

        LayoutNode11 node = ((ParagraphContext)parent.LastChild()).bdcb();
        while (node != null)
        {
            // Codes 21788 and 10528 select eiwf(false); codes 0 and 21537 are passed over to
            // fasb(); any other code ends the walk and falls back to eixg().
            if (node.fkvs == 21788 || node.fkvs == 10528)
            {
                return parent.eiwf(false);
            }

            if (node.fkvs != 0 && node.fkvs != 21537)
            {
                break;
            }

            node = node.fasb();
        }

        return parent.eixg();
    }
}
