/*
 * Static helpers for the document node tree. They test a node's ancestry, move children between
 * composite nodes while keeping their order, walk and merge table cells through the merge values
 * on each cell's `i()` object, and scan a paragraph's direct children for a page break.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal static class NodeHelper
{
	internal static bool IsInParagraph(Node node)
	{
		Node parentNode = node.ParentNode;
		if (parentNode != null)
		{
			return parentNode.NodeType == NodeType.Paragraph;
		}
		return false;
	}

	/// <summary>
	/// The walk starts at the parent, so `start` itself is never tested. It returns the nearest
	/// Shape whose `CanHaveImage` is true, or null once the root is passed.
	/// </summary>
	internal static Node GetImageShapeAncestor(Node start)
	{
		Node node = start.ParentNode;
		while (node != null && (node.NodeType != NodeType.Shape || !((Shape)node).CanHaveImage))
		{
			node = node.ParentNode;
		}
		return node;
	}

	/// <summary>
	/// The clone from `cloner.h` is inserted before `source` only when the parent's `r3ka...` call
	/// returns true. Children are then moved from the front of `source` until `stopNode` is first.
	/// For example, children A, B, C with `stopNode` C leave A and B in the clone and C in
	/// `source`. A null `stopNode` moves every child.
	/// </summary>
	internal static CompositeNode MoveLeadingChildrenToClone(CompositeNode source, Node stopNode, lab cloner, Bab options)
	{
		CompositeNode compositeNode = (CompositeNode)cloner.h(source, false, options);
		if (source.ParentNode.r3ka8zscesabkstb24kjjv9sml9wq7pw1RIA(compositeNode))
		{
			CompositeNode parentNode = source.ParentNode;
			parentNode.InsertBefore<CompositeNode>(compositeNode, source);
		}
		// The loop advances only because `AppendChild` takes the node out of `source`.
		while (source.FirstChild != stopNode)
		{
			Node firstChild = source.FirstChild;
			compositeNode.AppendChild<Node>(firstChild);
		}
		return compositeNode;
	}

	/// <summary>
	/// Taking the last child and prepending it keeps the original order. Source X, Y over target T
	/// gives X, Y, T.
	/// </summary>
	internal static void MoveChildrenToStart(CompositeNode source, CompositeNode target)
	{
		while (source.HasChildNodes)
		{
			Node lastChild = source.LastChild;
			target.PrependChild<Node>(lastChild);
		}
	}

	/// <summary>
	/// With `crossRows`, the last cell of a row continues to the first cell of the next row. The
	/// result is null after the last row.
	/// </summary>
	internal static Cell GetNextCell(Cell cell, bool crossRows)
	{
		Cell nextCell = cell.NextCell;
		if (nextCell == null && crossRows)
		{
			Row nextRow = cell.ParentRow.NextRow;
			if (nextRow != null)
			{
				return nextRow.FirstCell;
			}
			return null;
		}
		return nextCell;
	}

	internal static bool IsVerticallyMergedToPrevious(Cell cell)
	{
		return cell.i().C() == CellMerge.Previous;
	}

	internal static bool IsHorizontallyMergedToPrevious(Cell cell)
	{
		return cell.i().B() == CellMerge.Previous;
	}

	/// <summary>
	/// Without `acrossRows`, only the `E` values are set, to First and Previous.
	/// </summary>
	internal static void MergeCells(Cell first, Cell second, bool acrossRows)
	{
		if (!acrossRows)
		{
			first.i().E(CellMerge.First);
			second.i().E(CellMerge.Previous);
			NodeHelper.ClearMergedCell(second);
			return;
		}
		// When `second`'s `C` value is not First, only this pair gets the `D` values.
		if (second.i().C() != CellMerge.First)
		{
			first.i().D(CellMerge.First);
			second.i().D(CellMerge.Previous);
			NodeHelper.ClearMergedCell(second);
			return;
		}
		// Both column positions are taken once, so each following row is addressed at the same
		// positions. The loop goes on while the cell at `second`'s position has `C` equal to
		// Previous.
		Row row = second.ParentRow;
		int num = Ccb.c(second);
		int index = Ccb.c(first);
		do
		{
			first.i().D(CellMerge.First);
			second.i().D(CellMerge.Previous);
			// Resetting `E` to None lets `second` take part in the row chain alone.
			second.i().E(CellMerge.None);
			NodeHelper.ClearMergedCell(second);
		}
		while ((row = row.NextRow) != null && (first = Ccb.e(row, index)) != null && (second = Ccb.e(row, num))?.i().C() == CellMerge.Previous);
	}

	/// <summary>
	/// When `l()` returns a Paragraph, the cell is left with just that paragraph, emptied.
	/// Otherwise the cell is emptied and `EnsureMinimum` refills it.
	/// </summary>
	private static void ClearMergedCell(Cell cell)
	{
		CompositeNode paragraph = cell.l();
		if (paragraph != null && paragraph.NodeType == NodeType.Paragraph)
		{
			cell.RemoveAllChildren();
			cell.AppendChild<CompositeNode>(paragraph);
			paragraph.RemoveAllChildren();
		}
		else
		{
			cell.RemoveAllChildren();
			cell.EnsureMinimum();
		}
	}

	internal static bool IsInTable(Node node)
	{
		return node.GetAncestor(NodeType.Table) != null;
	}

	internal static bool IsCellOfTable(Node node, Table table)
	{
		if (node is Cell cell)
		{
			return cell.ParentRow.ParentTable == table;
		}
		return false;
	}

	/// <summary>
	/// Returns on the first cell whose `i().t()` exceeds 1.
	/// </summary>
	internal static bool HasMultiSpanCells(Table table)
	{
		foreach (Row row in table.Rows)
		{
			foreach (Cell cell in row.Cells)
			{
				if (cell.i().t() > 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Steps back past cells whose `B` value is Previous. The result is null if all of them are.
	/// </summary>
	internal static Cell GetLastUnmergedCell(Row row)
	{
		Cell cell = row.LastCell;
		while (cell != null && cell.i().B() == CellMerge.Previous)
		{
			cell = cell.PreviousCell;
		}
		return cell;
	}

	/// <summary>
	/// Only direct children are checked. A child counts if `wva.k` accepts it, or if it is a Run
	/// whose text matches `ControlChar.PageBreak` by `VO.F`.
	/// </summary>
	internal static bool HasPageBreak(Paragraph paragraph)
	{
		for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
		{
			if (wva.k(node))
			{
				return true;
			}
			if (node.NodeType == NodeType.Run && VO.F(node.GetText(), ControlChar.PageBreak, false))
			{
				return true;
			}
		}
		return false;
	}
}
