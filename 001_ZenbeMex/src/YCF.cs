/*
 * Static helpers for walking and editing a document node tree: parent and ancestor checks,
 * splitting and moving child nodes, and table cell navigation and merging. The merge helpers call
 * ClearMergedCell to empty each cell that becomes a merge continuation. Most checks return false
 * or null when a parent, row or cell is missing rather than throwing.
 */
using System.Linq;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Markup;
using ZenbeMex.Tables;
using ZenbeMex.Notes;
using ZenbeMex.Fields;
using ZenbeMex.Drawing;

internal static class YCF
{
	/// <summary>
	/// A node with no parent is never inline. A direct Paragraph parent or an inline-level
	/// StructuredDocumentTag parent counts.
	/// </summary>
	internal static bool IsInlineNode(Node node)
	{
		Node parentNode = node.ParentNode;
		return parentNode != null && (parentNode.NodeType == NodeType.Paragraph || IsParentInlineSdt(node));
	}

	internal static bool IsParentInlineSdt(Node node)
	{
		Node parentNode = node.ParentNode;
		if (parentNode == null)
		{
			return false;
		}
		return parentNode.NodeType == NodeType.StructuredDocumentTag && ((StructuredDocumentTag)parentNode).Level == MarkupLevel.Inline;
	}

	/// <summary>
	/// Only the nearest StructuredDocumentTag ancestor is tested. An inline tag above a non-inline
	/// one is not found.
	/// </summary>
	internal static bool HasInlineSdtAncestor(Node node)
	{
		StructuredDocumentTag structuredDocumentTag = (StructuredDocumentTag)node.GetAncestor(NodeType.StructuredDocumentTag);
		return structuredDocumentTag != null && structuredDocumentTag.Level == MarkupLevel.Inline;
	}

	/// <summary>
	/// The search starts at the parent, so the node itself is never returned.
	/// </summary>
	internal static Node GetImageShapeAncestor(Node node)
	{
		Node node2 = node.ParentNode;
		while (node2 != null)
		{
			if (node2.NodeType == NodeType.Shape && ((Shape)node2).CanHaveImage)
			{
				return node2;
			}
			node2 = node2.ParentNode;
		}
		return null;
	}

	/// <summary>
	/// Children of node before start move, in order, into the clone, which is returned. Start must
	/// be a child of node.
	/// </summary>
	internal static CompositeNode SplitBefore(CompositeNode node, Node start, xCS cloner, mCF targetDoc)
	{
		CompositeNode compositeNode = (CompositeNode)cloner.m(node, false, targetDoc);
		if (node.ParentNode.r3ka8zscesabkstb24kjjv9sml9wq7pwiFA(compositeNode))
		{
			node.P(compositeNode);
		}
		while (node.FirstChild != start)
		{
			compositeNode.AppendChild(node.FirstChild);
		}
		return compositeNode;
	}

	/// <summary>
	/// Taking from the end and prepending keeps the order. For example, source [a,b] and target [c]
	/// become [a,b,c].
	/// </summary>
	internal static void MoveChildrenToStart(CompositeNode source, CompositeNode target)
	{
		while (source.HasChildNodes)
		{
			target.PrependChild(source.LastChild);
		}
	}

	internal static bool IsInFlaggedParagraph(Node node)
	{
		// The node itself if it is a Paragraph, else its direct parent if that is one. Deeper
		// ancestors are not checked.
		Node node2 = ((node.NodeType != NodeType.Paragraph) ? ((node.ParentNode.NodeType != NodeType.Paragraph) ? ((Node)null) : node.ParentNode) : node);
		return node2 != null && (int)((Hw)((Paragraph)node2).l()).B(1120) != 0;
	}

	/// <summary>
	/// With tryParent, the end of a row falls through to the first cell of the next row. Null comes
	/// back after the last row.
	/// </summary>
	internal static Cell GetNextCell(Cell cell, bool tryParent)
	{
		Cell cell2 = cell.NextCell;
		if (cell2 != null || !tryParent)
		{
			return cell2;
		}
		Row nextRow = cell.ParentRow.NextRow;
		if (nextRow == null)
		{
			return null;
		}
		return nextRow.FirstCell;
	}

	internal static bool IsVerticallyMergedWithPrevious(Cell cell)
	{
		return cell.O().i() == CellMerge.Previous;
	}

	internal static bool IsHorizontallyMergedWithPrevious(Cell cell)
	{
		return cell.O().L() == CellMerge.Previous;
	}

	internal static void MergeCells(Cell cellA, Cell cellB, bool isVertical)
	{
		if (!isVertical)
		{
			cellA.O().Q(CellMerge.First);
			cellB.O().Q(CellMerge.Previous);
			ClearMergedCell(cellB);
			return;
		}
		// When cellB starts its own vertical run, that whole run is folded in. For each following
		// row, the cells at the original two indexes are processed while cellB there is still
		// Previous.
		if (cellB.O().i() != CellMerge.First)
		{
			cellA.O().f(CellMerge.First);
			cellB.O().f(CellMerge.Previous);
			ClearMergedCell(cellB);
			return;
		}
		Row parentRow = cellB.ParentRow;
		int cellIndex = FCx.c(cellB);
		int cellIndex2 = FCx.c(cellA);
		do
		{
			cellA.O().f(CellMerge.First);
			cellB.O().f(CellMerge.Previous);
			cellB.O().Q(CellMerge.None);
			ClearMergedCell(cellB);
			parentRow = parentRow.NextRow;
			if (parentRow == null)
			{
				break;
			}
			cellB = FCx.n(parentRow, cellIndex);
			cellA = FCx.n(parentRow, cellIndex2);
		}
		while (cellA != null && cellB != null && cellB.O().i() == CellMerge.Previous);
	}

	private static void ClearMergedCell(Cell cell)
	{
		// A paragraph from e is kept but emptied. Otherwise the cell is reset with EnsureMinimum.
		CompositeNode paragraph = cell.e();
		if (paragraph == null || paragraph.NodeType != NodeType.Paragraph)
		{
			cell.RemoveAllChildren();
			cell.EnsureMinimum();
		}
		else
		{
			cell.RemoveAllChildren();
			cell.AppendChild(paragraph);
			paragraph.RemoveAllChildren();
		}
	}

	internal static bool IsInTable(Node node)
	{
		return node.GetAncestor(NodeType.Table) != null;
	}

	internal static bool IsCellOfTable(Node curNode, Table prevTable)
	{
		Cell cell = curNode as Cell;
		return cell != null && cell.ParentRow.ParentTable == prevTable;
	}

	internal static bool HasSpanningCells(Table table)
	{
		foreach (Row row in table.Rows)
		{
			foreach (Cell cell in row.Cells)
			{
				if (cell.O().X() > 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Walks back past trailing Previous cells. Returns null if every cell is Previous.
	/// </summary>
	internal static Cell GetLastUnmergedCell(Row row)
	{
		Cell cell = row.LastCell;
		while (cell != null && cell.O().L() == CellMerge.Previous)
		{
			cell = cell.PreviousCell;
		}
		return cell;
	}

	internal static bool CheckNodeOrder(Node node, Node fieldNode)
	{
		// The arguments go to Node.d3 in swapped order: fieldNode first.
		return Node.d3(fieldNode, node);
	}
}
