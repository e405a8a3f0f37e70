/*
 * Finds the table cell that encloses a node, derives rows from the cell's position and resolves
 * the node that a label type refers to. GetContainingCell is the shared step: it climbs from the
 * node's grandparent past structured and field nodes, and it yields null when it stops at anything
 * but a cell.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TableCellNavigator
{
    /// <summary>
    /// Yields a row only for a node in the row's first cell.
    /// </summary>
    internal static Node GetFirstCellRow(Node node)
    {
        Cell cell = GetContainingCell(node);
        if (cell == null || !cell.IsFirstCell)
        {
            return null;
        }
        else
        {
            return cell.ParentRow;
        }
    }

    internal static Node GetAdjacentRow(Node node, bool flag)
    {
        Cell cell = GetContainingCell(node);
        if (cell == null)
        {
            return null;
        }

        bool isFirstCell = cell.IsFirstCell;
        bool isLastCell = WordNodeHelpers.GetLastUnmergedCell(cell.ParentRow) == cell;
        // A single-cell row is both first and last. With flag set it yields its own row; otherwise
        // it falls to the first-cell branch and yields the previous row, which can be null for the
        // first row. Cells in the middle yield null.
        if (isFirstCell && isLastCell && flag)
        {
            return cell.ParentRow;
        }

        if (isFirstCell)
        {
            return cell.ParentRow.PreviousRow;
        }
        if (isLastCell)
        {
            return cell.ParentRow;
        }
        return null;
    }

    internal static Cell GetContainingCell(Node node)
    {
        // Starting two levels up means the node needs a parent and a grandparent, or this throws
        // NullReferenceException.
        for (node = node.ParentNode.ParentNode;
                WordNodeHelpers.IsStructuredOrField(node.NodeType); node = node.ParentNode)
        {
            continue;
        }

        if (node.NodeType != NodeType.Cell)
        {
            return null;
        }

        return (Cell) node;
    }

    internal static object GetTargetNode(LabelType labelType, Node node)
    {
        return ResolveTarget(labelType, node);
    }

    private static Node ResolveTarget(LabelType labelType, Node node)
    {
        switch (labelType)
        {
            case LabelType.None:
                return null;

            case LabelType.Field:
                // Field labels change the document: an empty copy of the run is inserted before
                // the node and returned, and the cast throws if the node is not a Run.
                return InsertEmptyRunBefore(node);

            case LabelType.Shape:
                return WordNodeHelpers.FindDrawingAncestor(node);

            case LabelType.Markup:
                return DocumentTreeEditor.FindRootMarkupNode(node);

            case LabelType.Footnote:
                return DocumentTreeEditor.FindFootnoteNode(node);
        }
        throw new InvalidOperationException();
    }

    private static Node InsertEmptyRunBefore(Node node)
    {
        Run run = (Run) node.Clone(false);
        run.Text = string.Empty;
        node.ParentNode.InsertBefore(run, node);
        return run;
    }

    internal static Node GetParentNode(Node node)
    {
        if (node == null)
        {
            return null;
        }

        return node.ParentNode;
    }
}
