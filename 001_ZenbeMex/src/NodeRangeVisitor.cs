/*
 * Classifies how a start and end node relate, then passes the pair to one of the abstract handlers
 * that a subclass supplies. ClassifyRelation tests in order for a single shape, a cell block, a
 * row range and a shared container, and returns None when nothing matches. ApplyRelation always
 * classifies without the cell-block checks, so for ElementKind.On it goes straight to
 * ProcessCellRange, which walks the rows and calls ProcessCellPair once per row.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal abstract class NodeRangeVisitor
{
    protected NodeRangeVisitor()
    {
    }

    /// <summary>
    /// The order of tests matters. For Off, the row test runs before the container test and uses
    /// useLastRow true. For other kinds, the container test wins and the later row test uses
    /// useLastRow false.
    /// </summary>
    internal static RelationKind ClassifyRelation(Node start, Node end, ElementKind kind, bool allowCellRange)
    {
        if (ReferenceEquals(start, end) && start.NodeType == NodeType.Shape)
        {
            return RelationKind.SameNode;
        }

        if (kind == ElementKind.On)
        {
            return ClassifyCellRelation(start, end, allowCellRange);
        }

        if (kind == ElementKind.Off && RowsShareTable(start, end, true))
        {
            return RelationKind.RowRange;
        }

        if (SharesContainer(start, end))
        {
            return RelationKind.SameContainer;
        }

        if (kind != ElementKind.Off && RowsShareTable(start, end, false))
        {
            return RelationKind.RowRange;
        }

        return RelationKind.None;
    }

    internal static bool IsInSameContainer(Node start, Node end, ElementKind kind)
    {
        // None gives false; any other relation than RowRange gives true. For a row range, the
        // result is whether the end node's cell sits in the boundary row chosen for this kind.
        RelationKind relation = ClassifyRelation(start, end, kind, false);
        if (relation == RelationKind.None)
        {
            return false;
        }
        if (relation != RelationKind.RowRange)
        {
            return true;
        }

        Node boundaryRow = TableNavigation.GetBoundaryRow(end, kind == ElementKind.Off);
        return TableNavigation.GetContainingCell(end).ParentRow == boundaryRow;
    }

    private static bool SharesContainer(Node start, Node end)
    {
        // Inside a structured document tag only an identical parent counts, so a node inside a tag
        // and a node outside it never share a container.
        if (start.ParentNode.NodeType == NodeType.StructuredDocumentTag ||
            end.ParentNode.NodeType == NodeType.StructuredDocumentTag)
        {
            return ReferenceEquals(start.ParentNode, end.ParentNode);
        }

        Node startStory = start.ParentNode.ParentNode;
        Node endStory = end.ParentNode.ParentNode;
        if (ReferenceEquals(startStory, endStory))
        {
            return true;
        }

        // Different stories still match when both are bodies of sections with the same parent, so
        // the bodies of sibling sections count as one container.
        CompositeNode startSection = startStory.ParentNode;
        CompositeNode endSection = endStory.ParentNode;
        return startStory.NodeType == NodeType.Body && startSection.NodeType == NodeType.Section &&
               endStory.NodeType == NodeType.Body && endSection.NodeType == NodeType.Section &&
               ReferenceEquals(startSection.ParentNode, endSection.ParentNode);
    }

    private static bool RowsShareTable(Node start, Node end, bool useLastRow)
    {
        Node startRow = TableNavigation.GetFirstCellRow(start);
        Node endRow = TableNavigation.GetBoundaryRow(end, useLastRow);
        // If either node has no row, the pair cannot form a row range.
        if (startRow != null && endRow != null)
        {
            return ReferenceEquals(startRow.ParentNode, endRow.ParentNode);
        }

        return false;
    }

    private static RelationKind ClassifyCellRelation(Node start, Node end, bool allowCellRange)
    {
        // Without allowCellRange the answer is CellRange with no checks at all, which is how
        // ApplyRelation always calls it.
        if (!allowCellRange)
        {
            return RelationKind.CellRange;
        }

        Cell startCell = TableNavigation.GetContainingCell(start);
        Cell endCell = TableNavigation.GetContainingCell(end);
        // With checks, the block must lie in one table and run from top-left to bottom-right, so a
        // start cell below or to the right of the end cell gives None.
        if (startCell == null || endCell == null || !ReferenceEquals(startCell.GetParentTable(), endCell.GetParentTable()))
        {
            return RelationKind.None;
        }

        if (startCell.GetRowIndex() > endCell.GetRowIndex())
        {
            return RelationKind.None;
        }

        int startColumn = CellGridHelper.GetColumnIndex(startCell);
        int endColumn = CellGridHelper.GetColumnIndex(endCell);
        if (startColumn > endColumn)
        {
            return RelationKind.None;
        }

        return RelationKind.CellRange;
    }

    /// <summary>
    /// Called once per row of a cell block with that row's first and last cell.
    /// </summary>
    protected abstract void ProcessCellPair(Cell first, Cell second);

    protected void ApplyRelation(Node start, Node end, ElementKind kind)
    {
        // None from a kind other than On reaches the default branch and throws.
        switch (ClassifyRelation(start, end, kind, false))
        {
            case RelationKind.SameContainer:
                ProcessNodePair(start, end);
                break;
            case RelationKind.RowRange:
                ProcessRowRange(start, end, kind == ElementKind.Off);
                break;
            case RelationKind.CellRange:
                ProcessCellRange(start, end);
                break;
            case RelationKind.SameNode:
                ProcessNode(start);
                break;
            default:
                throw new InvalidOperationException();
        }
    }

    private void ProcessCellRange(Node start, Node end)
    {
        Cell endCell;
        Row row;
        Cell startCell = TableNavigation.GetContainingCell(start);
        endCell = TableNavigation.GetContainingCell(end);
        int firstColumn = CellGridHelper.GetColumnIndex(startCell);
        // The last column includes the end cell's span, so an end cell at column 2 spanning 3
        // columns gives lastColumn 4.
        int lastColumn = CellGridHelper.GetColumnIndex(endCell) + CellGridHelper.GetColumnSpan(endCell) - 1;
        Row firstRow = startCell.ParentRow;
        Row lastRow = endCell.ParentRow;
        // For an end cell that is not horizontally merged, lastRow moves down by the row span less
        // one, so a span of 3 steps two rows down.
        if (!NodeCopier.IsHorizontallyMerged(endCell))
        {
            int rowSpan = CellGridHelper.GetRowSpan(endCell);
            for (int index = 1; index < rowSpan; index++)
            {
                lastRow = lastRow.NextRow;
            }
        }

        row = firstRow;
        Cell rowStartCell = startCell;
        while (true)
        {
            CellSpan span = CellGridHelper.GetCellSpanAt(row, lastColumn);
            Cell rowEndCell = span.GetCell();
            // Cells from different row nodes cannot form a pair, so the walk stops with an
            // exception.
            if (!ReferenceEquals(rowStartCell.ParentNode, rowEndCell.ParentNode))
            {
                throw new InvalidOperationException(
                    StringTable.GetString(1247367710));
            }

            ProcessCellPair(rowStartCell, rowEndCell);
            // The loop ends only on reaching lastRow through NextRow from firstRow.
            if (ReferenceEquals(row, lastRow))
            {
                break;
            }

            row = row.NextRow;
            // From the second row on, the start cell is the one found at firstColumn instead of
            // startCell.
            rowStartCell = CellGridHelper.GetCellSpanAt(row, firstColumn).GetCell();
        }
    }

    /// <summary>
    /// Receives start and end unchanged when they share a container.
    /// </summary>
    protected abstract void ProcessNodePair(Node start, Node end);

    /// <summary>
    /// useLastRow is true only for ElementKind.Off, which matches the boundary row used when
    /// ClassifyRelation chose RowRange.
    /// </summary>
    private void ProcessRowRange(Node start, Node end, bool useLastRow)
    {
        Node startRow = TableNavigation.GetFirstCellRow(start);
        Node endRow = TableNavigation.GetBoundaryRow(end, useLastRow);
        ProcessNodeRange(startRow, endRow);
    }

    /// <summary>
    /// Receives the two row nodes found for a row range.
    /// </summary>
    protected abstract void ProcessNodeRange(Node start, Node end);

    /// <summary>
    /// Receives the start node when it is a shape identical to the end node.
    /// </summary>
    protected abstract void ProcessNode(Node node);
}
