/*
 * Classifies how an original node relates to a modified node and dispatches the pair to abstract
 * visit hooks. ClassifyRelation picks one relation by testing the same shape, table cells, parent
 * chains or row boundaries in a fixed order. ApplyRelation turns that relation into a visit of a
 * node pair, a block range, a single shape or a rectangle of cells. The cell case walks row by row
 * and pairs the left and right cells of each row. Node-pair classifications with an Unrelated
 * result make ApplyRelation throw, so callers should screen pairs with IsRelated first.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal abstract class RangeVisitorBase
{
	protected abstract void VisitCellPair(Cell originalCell, Cell modifiedCell);
	protected abstract void VisitNodePair(Node origNode, Node modNode);
	protected abstract void VisitNodeRange(Node origNode, Node modNode);
	protected abstract void VisitSingleNode(Node node);

	protected RangeVisitorBase()
	{
	}

	/// <summary>
	/// The order of tests matters. The same shape node wins first, and Cell mode then decides on
	/// cells alone. In Word mode the row-boundary comparison is tried before the parent chain; in
	/// other modes it comes after. Anything left over is Unrelated.
	/// </summary>
	internal static MergeOutcome ClassifyRelation(Node origNode, Node modNode, MergeMode mode, bool adjustTableCells)
	{
		if (origNode == modNode && origNode.NodeType == NodeType.Shape)
			return MergeOutcome.SameShape;

		if (mode == MergeMode.Cell)
			return GetCellRelationType(origNode, modNode, adjustTableCells);

		if (mode == MergeMode.Word && AreTheParentNodesEqual(origNode, modNode, true))
			return MergeOutcome.SameBlock;

		if (AreAnyParentsAreTheTableMemberNode(origNode, modNode))
			return MergeOutcome.SameParent;

		if (mode != MergeMode.Word && AreTheParentNodesEqual(origNode, modNode, false))
			return MergeOutcome.SameBlock;

		return MergeOutcome.Unrelated;
	}

	internal static bool IsRelated(Node origNode, Node modNode, MergeMode mode)
	{
		// An Unrelated pair is not related; any other relation except SameBlock is reported as
		// related outright; a SameBlock pair is related only when the modified node's containing
		// cell lies in the boundary row.
		MergeOutcome outcome = ClassifyRelation(origNode, modNode, mode, false);
		if (outcome == MergeOutcome.Unrelated)
			return false;
		if (outcome != MergeOutcome.SameBlock)
			return true;

		Node boundary = CellNavigation.GetRowBoundary(modNode, mode == MergeMode.Word);
		return CellNavigation.GetContainingCell(modNode).ParentRow == boundary;
	}

	/// <summary>
	/// When either parent is a structured document tag, only equal parents count. Otherwise equal
	/// grandparents count, or two bodies whose sections share one parent. Each node needs a parent
	/// and grandparent, and the grandparent needs a parent, or this throws.
	/// </summary>
	private static bool AreAnyParentsAreTheTableMemberNode(Node origNode, Node modNode)
	{
		if (origNode.ParentNode.NodeType == NodeType.StructuredDocumentTag || modNode.ParentNode.NodeType == NodeType.StructuredDocumentTag)
			return origNode.ParentNode == modNode.ParentNode;

		Node parentNode = origNode.ParentNode.ParentNode;
		Node parentNode2 = modNode.ParentNode.ParentNode;
		if (parentNode == parentNode2)
			return true;

		CompositeNode parentNode3 = parentNode.ParentNode;
		CompositeNode parentNode4 = parentNode2.ParentNode;
		return parentNode.NodeType == NodeType.Body && parentNode3.NodeType == NodeType.Section && parentNode2.NodeType == NodeType.Body && parentNode4.NodeType == NodeType.Section && parentNode3.ParentNode == parentNode4.ParentNode;
	}

	private static bool AreTheParentNodesEqual(Node origNode, Node modNode, bool useRowBoundary)
	{
		Node node = CellNavigation.GetFirstCellRow(origNode);
		Node node2 = CellNavigation.GetRowBoundary(modNode, useRowBoundary);
		return node != null && node2 != null && node.ParentNode == node2.ParentNode;
	}

	/// <summary>
	/// With adjustTableCells false this returns SameTable without inspecting cells. Otherwise both
	/// nodes must sit in cells of one table, and the original cell may not lie below or to the
	/// right of the modified one. Column position is measured as the summed width of the preceding
	/// cells.
	/// </summary>
	private static MergeOutcome GetCellRelationType(Node origNode, Node modNode, bool adjustTableCells)
	{
		if (!adjustTableCells)
			return MergeOutcome.SameTable;

		Cell parentCell = CellNavigation.GetContainingCell(origNode);
		Cell parentCell2 = CellNavigation.GetContainingCell(modNode);
		if (parentCell == null || parentCell2 == null || parentCell.GetParentTable() != parentCell2.GetParentTable())
			return MergeOutcome.Unrelated;

		if (parentCell.GetRowIndex() > parentCell2.GetRowIndex())
			return MergeOutcome.Unrelated;

		int cellIndex = TableCellMetrics.SumPreviousCellWidths(parentCell);
		int cellIndex2 = TableCellMetrics.SumPreviousCellWidths(parentCell2);
		if (cellIndex > cellIndex2)
			return MergeOutcome.Unrelated;

		return MergeOutcome.SameTable;
	}

	protected void ApplyRelation(Node origNode, Node modNode, MergeMode mode)
	{
		switch (ClassifyRelation(origNode, modNode, mode, false))
		{
			case MergeOutcome.SameParent:
				VisitNodePair(origNode, modNode);
				break;
			case MergeOutcome.SameBlock:
				AcceptBlockRange(origNode, modNode, mode == MergeMode.Word);
				break;
			case MergeOutcome.SameTable:
				AcceptCell(origNode, modNode);
				break;
			case MergeOutcome.SameShape:
				VisitSingleNode(origNode);
				break;
			default:
				throw new InvalidOperationException();
		}
	}

	/// <summary>
	/// The left edge is the original cell's offset and the right edge the modified cell's offset
	/// plus its span minus one. For example, offset 2 with span 2 gives column 3. A modified cell
	/// spanning 3 rows moves the last row down 2. Each row's left and right cells must share one
	/// row, or this throws.
	/// </summary>
	private void AcceptCell(Node origNode, Node modNode)
	{
		Cell parentCell = CellNavigation.GetContainingCell(origNode);
		Cell parentCell2 = CellNavigation.GetContainingCell(modNode);
		int cellIndex = TableCellMetrics.SumPreviousCellWidths(parentCell);
		int num = TableCellMetrics.SumPreviousCellWidths(parentCell2) + TableCellMetrics.GetHorizontalSpan(parentCell2) - 1;
		Row parentRow = parentCell.ParentRow;
		Row row = parentCell2.ParentRow;
		if (!CellAccess.IsSingleRowCell(parentCell2))
		{
			int num2 = TableCellMetrics.GetVerticalSpan(parentCell2);
			for (int i = 1; i < num2; i++)
			{
				row = row.NextRow;
			}
		}

		Row row2 = parentRow;
		Cell cell = parentCell;
		while (true)
		{
			Cell cell2 = TableCellMetrics.LocateCell(row2, num).GetCell();
			if (cell.ParentNode != cell2.ParentNode)
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2076673120));
			}

			VisitCellPair(cell, cell2);
			if (row2 == row)
				break;
			row2 = row2.NextRow;
			cell = TableCellMetrics.LocateCell(row2, cellIndex).GetCell();
		}
	}

	private void AcceptBlockRange(Node origNode, Node modNode, bool useRowBoundary)
	{
		Node parent = CellNavigation.GetFirstCellRow(origNode);
		Node parent2 = CellNavigation.GetRowBoundary(modNode, useRowBoundary);
		VisitNodeRange(parent, parent2);
	}
}

internal sealed class StyleRunInfo
{
	private readonly ElementNode4 mySource;
	private readonly double mySize;
	private readonly bool myEnabled;
	private readonly double myAscent;
	private readonly double myDescent;
	private readonly string myLabel;
	/// <summary>
	/// The descent comes before the ascent in the parameter order, the reverse of the field order,
	/// so callers must pass descent fourth.
	/// </summary>
	internal StyleRunInfo(ElementNode4 source, double size, bool enabled, double descent, double ascent, string label)
	{
		mySource = source;
		mySize = size;
		myEnabled = enabled;
		myAscent = ascent;
		myDescent = descent;
		myLabel = label;
	}

	internal ElementNode4 GetSource() { return mySource; }
	internal double GetSize() { return mySize; }
	internal bool GetEnabled() { return myEnabled; }
	internal double GetAscent() { return myAscent; }
	internal double GetDescent() { return myDescent; }
	internal string GetLabel() { return myLabel; }
}
