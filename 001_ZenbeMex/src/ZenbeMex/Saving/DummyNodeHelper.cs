/*
 * Finds the table row around a node's enclosing cell and creates or appends empty placeholder
 * nodes. GetParentCell underlies both row lookups, and CreateDummyNode picks how to create a node
 * from a pG value.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Settings;
using ZenbeMex.Tables;


namespace ZenbeMex.Saving;


internal static class DummyNodeHelper
{
    internal static Node GetRowForFirstCell(Node node)
    {
        if (!(GetParentCell(node) is Cell retrievedCell))
            return null;

        if (!retrievedCell.IsFirstCell)
            return null;

        return retrievedCell.ParentRow;
    }

    internal static Node GetRowAroundCell(Node node, bool isNodeAfterRange)
    {
        if (!(GetParentCell(node) is Cell retrievedCell))
            return null;

        bool isFirstCell = retrievedCell.IsFirstCell;
        // The last cell is found by comparing the reference returned by YCF.T for the row with
        // this cell.
        bool isLastCell = (object) YCF.T(retrievedCell.ParentRow) == (object) retrievedCell;

        // A single-cell row returns its own row only for a node after the range. Otherwise a first
        // cell gives the previous row, which may be null, and a cell in the middle gives null.
        if (isFirstCell && isLastCell && isNodeAfterRange)
            return retrievedCell.ParentRow;
        if (isFirstCell)
            return retrievedCell.ParentRow.PreviousRow;
        if (isLastCell)
            return retrievedCell.ParentRow;

        return null;
    }

    internal static Cell GetParentCell(Node node)
    {
        // The parent passes through B() before the Cell check, so the result is a cell only when
        // B() returns one.
        node = ((Node)node.ParentNode).B();
        return node.NodeType != NodeType.Cell ? null : (Cell) node;
    }

    internal static Node CreateDummyNode(pG dummyNodesHolder, Node node)
    {
        return CreateDummyNodeCore(dummyNodesHolder, node);
    }

    private static Node CreateDummyNodeCore(pG dummyNodesHolder, Node node)
    {
        switch (dummyNodesHolder)
        {
            // pG.g creates nothing, and values not listed here throw.
            case pG.g:
                return null;
            case pG.rx:
                return InsertEmptyRunAfter(node);
            case pG.ry:
                return YCF.B(node);
            case pG.rz:
                return xCS.g(node);
            case pG.fw:
                return xCS.e(node);
            default:
                throw new InvalidOperationException();
        }
    }

    private static Node InsertEmptyRunAfter(Node node)
    {
        // The copy comes from Clone(false) with its text emptied; node.P then places it, and it is
        // returned.
        Run newNode = (Run) node.Clone(false);
        newNode.Text = string.Empty;
        node.P(newNode);
        return newNode;
    }

    internal static Node AppendEmptyRunToCell(Table table, int rowIndex, int cellIndex)
    {
        Cell retrievedCell = FCx.t(table.Rows[rowIndex], cellIndex).c();
        // EnsureMinimum runs first so that LastParagraph exists to take the new run.
        retrievedCell.EnsureMinimum();

        Paragraph lastParagraph = retrievedCell.LastParagraph;

        Run newRun = new Run(lastParagraph.Document, string.Empty, zw.d<qCF>(lastParagraph.P()));
        return lastParagraph.AppendChild<Run>(newRun);
    }

    internal static Node GetEffectiveParent(Node node)
    {
        if (node == null)
            return null;

        // When the parent is a structured document tag, the enclosing paragraph is returned
        // instead.
        if (node.ParentNode.NodeType == NodeType.StructuredDocumentTag)
            return node.GetAncestor(NodeType.Paragraph);

        return node.ParentNode;
    }

}
