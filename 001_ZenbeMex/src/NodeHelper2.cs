using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal static class NodeHelper2
{
    /// <summary>
    /// Determines whether a node is "inline".
    /// A node is considered inline if its parent is a paragraph or an inline structured document tag.
    /// </summary>
    internal static bool IsParagraphChild(Node node)
    {
        // A node with no parent is never counted as inline.
        Node par = node.ParentNode;
        return par != null && (par.NodeType == NodeType.Paragraph || IsInInlineSdt(node));
    }

    /// <summary>
    /// Determines whether the parent of a node is an inline structured document tag.
    /// </summary>
    internal static bool IsInInlineSdt(Node node)
    {
        Node par = node.ParentNode;
        return par != null && par.NodeType == NodeType.StructuredDocumentTag
            && ((StructuredDocumentTag)par).Level == MarkupLevel.Inline;
    }

    /// <summary>
    /// Determines whether the closest structured document tag ancestor of a node is inline.
    /// </summary>
    internal static bool IsInInlineSdtAncestor(Node node)
    {
        // Only the nearest ancestor counts, even when an outer one has a different level.
        StructuredDocumentTag sdtAncestor = (StructuredDocumentTag)node.GetAncestor(NodeType.StructuredDocumentTag);
        return (sdtAncestor != null && (sdtAncestor.Level == MarkupLevel.Inline));
    }

    /// <summary>
    /// Get the closest parent shape up the tree that can have an image.
    /// </summary>
    internal static Node GetParentImageShape(Node node)
    {
        // The search starts at the parent, so node itself is never returned.
        for (Node parent = node.ParentNode; parent != null; parent = parent.ParentNode)
        {
            if (parent.NodeType == NodeType.Shape && ((ZenbeMex.Drawing.Shape)parent).CanHaveImage)
            {
                return parent;
            }
        }

        return null;
    }

    /// <summary>
    /// Moves children from the start up to, but not including, lastNodeFnd. A null lastNodeFnd
    /// moves them all. nodeSource must have a parent.
    /// </summary>
    internal static CompositeNode WrapChildrenUntil(CompositeNode nodeSource, Node lastNodeFnd, tyf importer,
        NodeRangeCopier context)
    {
        CompositeNode compositeNode = (CompositeNode)importer.eitp(nodeSource, false, context);
        if (nodeSource.ParentNode.afry(compositeNode))
        {
            nodeSource.fhfw(compositeNode);
        }

        while (nodeSource.FirstChild != lastNodeFnd)
        {
            compositeNode.AppendChild(nodeSource.FirstChild);
        }
        return compositeNode;
    }

    /// <summary>
    /// Moves all children from this node to the start of another node.
    /// </summary>
    internal static void MoveAllChildren(CompositeNode nodeSource, CompositeNode nodeDestination)
    {
        // Taking the last child each time keeps the order: for A, B, C, prepending C, then B, then
        // A leaves A, B, C ahead of the existing children.
        while (nodeSource.HasChildNodes)
        {
            nodeDestination.PrependChild(nodeSource.LastChild);
        }
    }

    internal static bool HasParagraphFlag(Node node)
    {
        Node par;
        // A node that is not a paragraph must have a parent, or this throws.
        par = node.NodeType == NodeType.Paragraph ? node :
            (node.ParentNode.NodeType == NodeType.Paragraph ? node.ParentNode : null);
        return par != null && (int)((Paragraph)par).fhlu().eeky(1120) != 0;
    }

    /// <summary>
    /// Gets the next cell in the same row or the first cell in next row if the end of the row is reached.
    /// If we in the last row of the table and <paramref name="wrap"/> is True then first row is assumed as the next.
    /// </summary>
    /// <param name="cell">The cell to get the next cell for.</param>
    /// <param name="wrap">True to wrap cells from last row to first when <paramref name="cell"/> is last table cell.
    /// False to return null when <paramref name="cell"/> is last table cell.</param>
    /// <returns><see cref="Cell"/>or <b>null</b> if <paramref name="cell"/> is the last cell at the table
    /// and <paramref name="wrap"/> is false.</returns>
    internal static Cell GetNextCell(Cell cell, bool wrap)
    {
        // Without wrap, the end of every row gives null, not only the last row. With wrap, the
        // last cell of the last row also gives null.
        Cell nextCell = cell.NextCell;
        if (nextCell == null && wrap)
        {
            Row nextRow = cell.ParentRow.NextRow;
            return nextRow == null ? null : nextRow.FirstCell;
        }

        return nextCell;
    }

    internal static bool IsHorizontallyMerged(Cell cell)
    {
        return cell.fizu().dlwf() == CellMerge.Previous;
    }

    internal static bool IsVerticallyMerged(Cell cell)
    {
        return cell.fizu().dlwe() == CellMerge.Previous;
    }

    /// <summary>
    /// Merges two adjacent cells; horizontally when <paramref name="horizontal"/> is true, otherwise vertically.
    /// </summary>
    internal static void MergeCells(Cell cellFirst, Cell cellSecond, bool horizontal)
    {
        // The vertical case sets the flag through dlwa. The horizontal cases use dlvz, which pairs
        // with the dlwf read in IsHorizontallyMerged.
        if (!horizontal)
        {
            cellFirst.fizu().dlwa(CellMerge.First);
            cellSecond.fizu().dlwa(CellMerge.Previous);
            ClearMergedCell(cellSecond);
        }
        else if (cellSecond.fizu().dlwf() != CellMerge.First)
        {
            cellFirst.fizu().dlvz(CellMerge.First);
            cellSecond.fizu().dlvz(CellMerge.Previous);
            ClearMergedCell(cellSecond);
        }
        else
        {
            // The second cell begins a horizontal range, so the same column pair is merged in each
            // following row. The loop stops when a row is missing, a cell is absent, or the second
            // cell no longer continues the range.
            Row row = cellSecond.ParentRow;
            // Positions are taken once from the starting row and reused for each following row.
            int idx = fii.bita(cellSecond);
            int idxCellFirst = fii.bita(cellFirst);
            do
            {
                cellFirst.fizu().dlvz(CellMerge.First);
                cellSecond.fizu().dlvz(CellMerge.Previous);
                // Also clears the vertical flag of each merged second cell.
                cellSecond.fizu().dlwa(CellMerge.None);
                ClearMergedCell(cellSecond);
                row = row.NextRow;
                if (row == null)
                {
                    break;
                }
                cellSecond = fii.bisz(row, idx);
                cellFirst = fii.bisz(row, idxCellFirst);
            }
            while (cellFirst != null && cellSecond != null
                && cellSecond.fizu().dlwf() == CellMerge.Previous);
        }
    }

    /// <summary>
    /// Completely clears a cell after it was merged with another cell.
    /// </summary>
    private static void ClearMergedCell(Cell cell)
    {
        CompositeNode node = cell.fcuz();

        // A leading paragraph is kept, emptied, so the cell keeps that paragraph's formatting.
        // Otherwise, EnsureMinimum restores the required content.
        if (node == null || node.NodeType != NodeType.Paragraph)
        {
            cell.RemoveAllChildren();
            cell.EnsureMinimum();
        }
        else
        {
            cell.RemoveAllChildren();
            cell.AppendChild(node);
            node.RemoveAllChildren();
        }
    }

    internal static bool IsInTable(Node node)
    {
        return node.GetAncestor(NodeType.Table) != null;
    }

    internal static bool IsCellOfTable(Node node, Table table)
    {
        Cell cell = node as Cell;
        // Assumes every cell has a parent row inside a table.
        return cell != null && cell.ParentRow.ParentTable == table;
    }

    internal static bool HasMultiRowCells(Table tbl)
    {
        // Returns on the first cell whose dlxc is greater than 1. A table with no rows gives
        // false.
        foreach (Row rowTemp in tbl.Rows)
        {
            foreach (Cell cellTemp in rowTemp.Cells)
            {
                if (cellTemp.fizu().dlxc() > 1)
                    return true;
            }
        }
        return false;
    }

    internal static Cell GetLastUnmergedCell(Row row)
    {
        Cell endCell = row.LastCell;
        // Skips trailing cells flagged Previous by dlwe. Returns null when every cell is flagged
        // or the row is empty.
        while (endCell != null && endCell.fizu().dlwe() == CellMerge.Previous)
        {
            endCell = endCell.PreviousCell;
        }
        return endCell;
    }

    internal static bool IsAncestorOf(Node node1, Node node2)
    {
        // The arguments are passed to fhga in reverse order.
        return Node.fhga(node2, node1);
    }
}
