/*
 * Finds the cell and row around a node, and builds replacement nodes by mode. The containing cell
 * is the node's parent after fhfs(), and a node whose resolved parent is not a cell has none, so
 * the row lookups return null for it. GetNodeByMode returns one of four things: nothing, an
 * emptied run clone, a NodeCopier clone, or one of two NodeCloneTable clones.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using System;

internal static class TableNavigation
{
    internal static Node GetFirstCellRow(Node node)
    {
        Cell cell = GetContainingCell(node);
        if (cell == null)
        {
            return null;
        }
        if (!cell.IsFirstCell)
        {
            return null;
        }
        return cell.ParentRow;
    }
    internal static Node GetBoundaryRow(Node node, bool preferCurrent)
    {
        Cell cell = GetContainingCell(node);
        if (cell == null)
        {
            return null;
        }
        // isLast compares the cell with NodeCopier.ctgx of its row. Example: for a one-cell row,
        // preferCurrent returns that row; without it, being first wins and the previous row is
        // returned.
        bool isFirst = cell.IsFirstCell;
        bool isLast = (object)NodeCopier.ctgx(cell.ParentRow) == (object)cell;
        if (isFirst & isLast && preferCurrent)
        {
            return cell.ParentRow;
        }
        if (isFirst)
        {
            return cell.ParentRow.PreviousRow;
        }
        if (isLast)
        {
            return cell.ParentRow;
        }
        // A cell that is neither first nor last gives null.
        return null;
    }
    internal static Cell GetContainingCell(Node node)
    {
        node = node.ParentNode.fhfs();
        if (node.NodeType != NodeType.Cell)
        {
            return null;
        }
        return (Cell)node;
    }
    internal static Node GetNodeByMode(NodeSource2 mode, Node node)
    {
        return ResolveNode(mode, node);
    }
    private static Node ResolveNode(NodeSource2 mode, Node node)
    {
        switch (mode)
        {
            case NodeSource2.None:
                return null;
            case NodeSource2.EmptyRun:
                return CloneEmptyRun(node);
            case NodeSource2.Clone:
                return NodeCopier.ctha(node);
            case NodeSource2.TableClone:
                return NodeCloneTable.eitz(node);
            case NodeSource2.TableCloneDeep:
                return NodeCloneTable.eiua(node);
            default:
                throw new InvalidOperationException();
        }
    }
    /// <summary>
    /// The shallow clone gets empty text and is passed to fhfw on the original before being
    /// returned. The node must be a Run, or the cast throws.
    /// </summary>
    private static Node CloneEmptyRun(Node node)
    {
        Run run = (Run)node.Clone(false);
        run.Text = string.Empty;
        node.fhfw(run);
        return run;
    }
    internal static Node GetContainerNode(Node node)
    {
        if (node == null)
        {
            return null;
        }
        // Inside a structured document tag, the enclosing paragraph is returned instead of the
        // tag. A null node gives null.
        if (node.ParentNode.NodeType == NodeType.StructuredDocumentTag)
        {
            return node.GetAncestor(NodeType.Paragraph);
        }
        return node.ParentNode;
    }
}
