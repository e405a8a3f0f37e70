/*
 * Finds the table cell that encloses a node and answers questions about that cell's row.
 * GetContainingCell is the shared first step: it looks from the node's parent to its enclosing
 * node and returns a cell only when that node is one, so the row helpers return null outside a
 * cell. GetRelatedNode maps an operation kind either to a lookup or to inserting an empty cloned
 * run.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class CellNavigation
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

	/// <summary>
	/// A lone cell with includeWholeRow set yields its own row; otherwise a first cell yields the
	/// previous row, a last cell yields its own row, and a middle cell yields null.
	/// </summary>
	internal static Node GetRowBoundary(Node node, bool includeWholeRow)
	{
		Cell cell = GetContainingCell(node);
		if (cell == null)
		{
			return null;
		}
		bool isFirst = cell.IsFirstCell;
		bool isLast = CellAccess.GetLastCell(cell.ParentRow) == cell;
		if (isFirst && isLast && includeWholeRow)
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
		return null;
	}

	internal static Cell GetContainingCell(Node node)
	{
		node = node.ParentNode.GetEnclosingNode();
		if (node.NodeType != NodeType.Cell)
		{
			return null;
		}
		return (Cell)node;
	}

	internal static Node GetRelatedNode(OperationKind kind, Node node)
	{
		return CreateRelatedNode(kind, node);
	}

	private static Node CreateRelatedNode(OperationKind kind, Node node)
	{
		switch (kind)
		{
		case OperationKind.None:
			return null;
		case OperationKind.EmptyRun:
			return InsertEmptyRun(node);
		case OperationKind.CellNode:
			return CellAccess.FindCellNode(node);
		case OperationKind.Control:
			return ControlTracker.FindControlNode(node);
		case OperationKind.RootControl:
			return ControlTracker.FindRootControl(node);
		default:
			throw new InvalidOperationException();
		}
	}

	private static Node InsertEmptyRun(Node node)
	{
		Run run = (Run)node.Clone(false);
		run.Text = string.Empty;
		node.InsertSibling(run);
		return run;
	}

	internal static Node GetContainerNode(Node node)
	{
		if (node == null)
		{
			return null;
		}
		if (node.ParentNode.NodeType == NodeType.StructuredDocumentTag)
		{
			return node.GetAncestor(NodeType.Paragraph);
		}
		return node.ParentNode;
	}
}
