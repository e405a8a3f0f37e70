/*
 * Lays out a table row node and the nested tables and cells under it. LayoutTable prepares the row
 * and repeatedly updates layout until the bounds calculator reports Done. It then records whether
 * grid columns grew or bounds changed, using the dirty flag to signal that another pass is needed.
 * Static helpers handle row height changes, which shift vertically merged and nested rows in two
 * passes. Other helpers cover vertical alignment of cell content, merging with the previous row in
 * compat mode, and deciding whether a row can break within a given height.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableLayouter
{
	/// <summary>
	/// Read by callers through IsDirty after LayoutTable. It is true when grid columns were added
	/// or the calculator reported changes.
	/// </summary>
	private bool isDirty;

	private int pendingHeight;

	private ParagraphNode3 target;

	/// <summary>
	/// Bounds captured before layout, or Rectangle.Empty when the row was not primary. An empty
	/// value always counts as changed.
	/// </summary>
	private Rectangle previousBounds;

	internal TableLayouter()
	{
	}

	/// <summary>
	/// Runs between BeginUpdate and EndUpdate on the row. Both preparation and the final bounds
	/// comparison depend on target being set first.
	/// </summary>
	internal void LayoutTable(ParagraphNode3 d)
	{
		target = d;
		// The grid column count is taken before layout so ExtendGridColumns can add only the
		// columns that layout created.
		LayoutEntity2.BeginUpdate(target);
		PrepareTable();
		ResetCellLayout(target);
		CellBoundsCalculator calculator = new CellBoundsCalculator(target);
		int x = GetGridColumnCount(target);
		CellNode y;
		CellBoundsCalculator.CursorState state;
		// Each pass resets every cell and recomputes layout and bounds. Advance decides whether to
		// loop again, and on RecomputeWidth the width hint is refreshed first.
		do
		{
			for (y = target.FirstCell(); y != null; y = (CellNode)y.NextSibling())
			{
				CellHelper.ResetCell(y, false);
			}
			target.SetPrimary(true);
			target.UpdateLayout();
			target.UpdateBounds();
			state = calculator.Advance();
			if (state == CellBoundsCalculator.CursorState.RecomputeWidth)
			{
				RefreshWidthHint(target);
			}
		}
		while (state != CellBoundsCalculator.CursorState.Done);
		// Added grid columns make the row dirty and skip the bounds comparison below.
		SetDirty(ExtendGridColumns(target, x));
		// pendingHeight is reset to the same fixed value on every call.
		SetPendingHeight(1073741823);
		if (!IsDirty())
		{
			Rectangle rectangle = new Rectangle(target.Left(), target.Top(), target.Width(), target.Height());
			// Any change of position or size, or a missing previous rectangle, marks the row
			// through FlagPropagator.
			if (previousBounds.IsEmpty || !previousBounds.Equals(rectangle))
			{
				FlagPropagator.MarkExpression(target);
			}
			// A height change invalidates the row node only when the table has a vertical merge
			// start.
			if ((previousBounds.IsEmpty || previousBounds.Height != target.Height()) && target.Table().HasVerticalMergeStart())
			{
				target.Table().GetRowNode().Invalidate();
			}
			// Without grid changes, the dirty flag comes from the calculator alone.
			SetDirty(calculator.HasChanges());
		}
		LayoutEntity2.EndUpdate(target);
	}

	internal bool IsDirty()
	{
		return isDirty;
	}

	private void SetDirty(bool d)
	{
		isDirty = d;
	}

	internal int GetPendingHeight()
	{
		return pendingHeight;
	}

	private void SetPendingHeight(int d)
	{
		pendingHeight = d;
	}

	/// <summary>
	/// For the last cell in a row, the merge origin is formatted first by recursion. Collapsed
	/// nodes then stop before their children are visited.
	/// </summary>
	internal static void FormatNodeChildren(LayoutNode d)
	{
		if (d.Kind() == LayoutElementKinds.Cell)
		{
			CellNode cell = (CellNode)d;
			if (cell.IsLastInRow())
			{
				FormatNodeChildren(CellHelper.GetMergeOrigin(cell));
			}
		}
		if (d.IsCollapsed())
		{
			return;
		}
		for (StyledNode node = d.FirstChildNode(); node != null; node = (StyledNode)node.NextSibling())
		{
			if (node.Kind() == LayoutElementKinds.Row)
			{
				// FormatRows returns the last row of the chain, so the loop continues after the
				// whole chain instead of revisiting it.
				node = FormatRows((ParagraphNode3)node);
			}
		}
	}

	internal static void ResetCellLayout(ParagraphNode3 d)
	{
		for (CellNode cell = d.FirstCell(); cell != null; cell = (CellNode)cell.NextSibling())
		{
			CellHelper.ResetLayout(cell);
		}
	}

	/// <summary>
	/// e is the new total height. Example: e 500, base height 400 and spacing 20 give a growth of
	/// 100 and a first-pass shift of 80.
	/// </summary>
	internal static void ApplyRowHeight(ParagraphNode3 d, int e)
	{
		int y = e - d.GetBaseHeight();
		int num = y - d.GetSpacing();
		// The first pass shifts cells before the height is adjusted. The second pass uses the
		// adjusted height, so the two passes must stay in this order.
		ShiftCells(d, num, true);
		d.AdjustHeight(y);
		TableFloatLayout floatLayout = d.GetStyleData() as TableFloatLayout;
		floatLayout?.AdjustRectToParent();
		int id = d.Height() - d.GetSpacing();
		ShiftCells(d, id, false);
		// In compat mode, flag tracks whether any earlier cell in the row is visible. Merged cells
		// rerun the layout passes on their origin while it is suspended.
		if (d.GetFormat().IsCompatMode())
		{
			bool flag = false;
			for (CellNode cell = d.FirstCell(); cell != null && !cell.IsRowEnd(); cell = (CellNode)cell.NextSibling())
			{
				if (cell.GetTableCellNode().GetPosition() == CellMergeType.None)
				{
					flag |= !cell.IsCollapsed();
					continue;
				}
				CellNode obj = CellHelper.GetMergeOrigin(cell);
				if (obj != null && obj.GetContent() != null)
				{
					// The passes get true only when no visible cell comes before or after this one
					// in the row.
					bool obj2 = !(flag || HasVisibleFollowingCell(cell));
					obj.SetSuspended(true);
					LayoutPassRunner2.RunLayoutPasses(obj, obj2);
					obj.SetSuspended(false);
					flag |= !obj.IsCollapsed();
				}
			}
		}
	}

	/// <summary>
	/// Scans cells after d up to the row end and stops at the first visible one. Merged cells are
	/// judged by their origin's collapsed state.
	/// </summary>
	private static bool HasVisibleFollowingCell(CellNode d)
	{
		bool result = false;
		for (CellNode cell = (CellNode)d.NextSibling(); cell != null && !cell.IsRowEnd() && !result; cell = (CellNode)cell.NextSibling())
		{
			if (cell.GetTableCellNode().GetPosition() == CellMergeType.None)
			{
				result = !cell.IsCollapsed();
				continue;
			}
			CellNode cell2 = CellHelper.GetMergeOrigin(cell);
			if (cell2 != null)
			{
				result = !cell2.IsCollapsed();
			}
		}
		return result;
	}

	/// <summary>
	/// Each guard returns false: no parent, not compat mode, no row or no vertical merge start, a
	/// story-ending row under a broken span, a different container, or an end-marker previous row
	/// when e is true.
	/// </summary>
	internal static bool TryMergeWithPrevious(CellItem d, bool e)
	{
		if (!d.HasParent())
		{
			return false;
		}
		if (!d.GetOwner().GetFormat().IsCompatMode())
		{
			return false;
		}
		ParagraphNode3 row = d.GetParentNode() as ParagraphNode3;
		if (row == null || !row.Table().HasVerticalMergeStart())
		{
			return false;
		}
		if (row.EndsStory() && row.GetSpanParent().IsBroken())
		{
			return false;
		}
		ParagraphNode3 previousRow = row.Table().GetRowNode().GetPreviousTable().GetLeftBorderCell();
		if (previousRow.GetContainer() != row.GetContainer() || previousRow.IsEndMarker() && e)
		{
			return false;
		}
		// On success, d takes the previous row's table as its clone, and the previous row takes
		// d's owner data.
		d.SetClone((CellClone)previousRow.Table());
		previousRow.SetOwnerData(d.GetOwnerData());
		return true;
	}

	/// <summary>
	/// A cell with no next sibling belongs to its own row. Otherwise rows are walked forward until
	/// one has the table of the last sibling, stopping at the last row reached if a non-row or null
	/// comes first.
	/// </summary>
	internal static ParagraphNode3 GetOwningRow(CellNode d)
	{
		ParagraphNode3 row = d.GetRow();
		if (d.GetTableCellNode().GetNextSibling() == null)
		{
			return row;
		}
		TableCell table = d.GetTableCellNode().GetLastSibling().Table();
		while (row.Table() != table)
		{
			LayoutEntity2 node = row.NextSibling();
			if (node == null || node.Kind() != LayoutElementKinds.Row)
			{
				break;
			}
			row = (ParagraphNode3)node;
		}
		return row;
	}

	/// <summary>
	/// New-story rows are rebuilt when modified, and their merges and visibility are refreshed.
	/// Bounds are then captured before the width hint and left indent change them.
	/// </summary>
	private void PrepareTable()
	{
		if (target.StartsNewStory())
		{
			if (target.Table().IsModified())
			{
				target.GetRowNode().Rebuild();
			}
			target.Table().FixVerticalMerges();
			UpdateCellVisibility(target.Table());
		}
		if (target.IsPrimary())
		{
			int x = target.Left();
			int y = target.Top();
			int width = target.Width();
			int height = target.Height();
			previousBounds = new Rectangle(x, y, width, height);
		}
		else
		{
			previousBounds = Rectangle.Empty;
		}
		target.SetWidthHint(TableLayout.GetTotalWidth(target.Table()));
		target.SetLeft(TableLayout.GetIndent(target));
		target.ClearCache();
	}

	private static void UpdateCellVisibility(TableCell d)
	{
		for (TableCellNode cell = d.GetFirstCell(); cell != null; cell = cell.GetPreviousNode())
		{
			cell.GetStyle().SetCollapsed(d.IsVisible());
		}
		d.GetRowLayout().SetCollapsed(d.IsVisible());
	}

	private static void RefreshWidthHint(ParagraphNode3 d)
	{
		d.SetWidthHint(TableLayout.GetTotalWidth(d.Table()));
	}

	/// <summary>
	/// Merged cells of the previous row are shifted before nested rows inside this row.
	/// </summary>
	private static void ShiftCells(ParagraphNode3 d, int e, bool x)
	{
		ShiftMergedCells(d, e, x);
		ShiftNestedRows(d, e, x);
	}

	/// <summary>
	/// Runs only when the previous sibling is a row sharing this row's row node.
	/// </summary>
	private static void ShiftMergedCells(ParagraphNode3 d, int e, bool x)
	{
		ParagraphNode3 previousRow = d.GetPreviousSibling() as ParagraphNode3;
		if (previousRow == null)
		{
			return;
		}
		if (d.Table().GetRowNode() != previousRow.Table().GetRowNode())
		{
			return;
		}
		CellNode next;
		for (CellNode cell = previousRow.FirstCell(); cell != null && !cell.IsRowEnd(); cell = next)
		{
			next = (CellNode)cell.NextSibling();
			CellMergeType b = cell.GetTableCellNode().GetPosition();
			if (b == CellMergeType.None)
			{
				continue;
			}
			// Merged cells of other tables marked First are never shifted. The first pass (x true)
			// shifts only Last cells of this row's table, and the second pass shifts the rest.
			bool flag = d.Table() == cell.GetRow().Table();
			if (!flag && b == CellMergeType.First)
			{
				continue;
			}
			bool flag2 = flag && b == CellMergeType.Last;
			if (x != flag2)
			{
				continue;
			}
			CellHelper.ShiftCell(cell, e);
		}
	}

	/// <summary>
	/// The first pass handles unmerged and Last cells, and the second pass handles First and middle
	/// merged cells.
	/// </summary>
	private static void ShiftNestedRows(ParagraphNode3 d, int e, bool x)
	{
		for (CellNode cell = d.FirstCell(); cell != null && !cell.IsRowEnd(); cell = (CellNode)cell.NextSibling())
		{
			CellMergeType b = cell.GetTableCellNode().GetPosition();
			bool flag = b == CellMergeType.None || b == CellMergeType.Last;
			if (x != flag)
			{
				continue;
			}
			CellNode source = cell;
			int num = 0;
			// For a merged cell the nested row lives in the merge origin. The height is offset by
			// the distance between row tops: this row's top at 600 and the origin's at 400 add
			// 200.
			if (cell.GetTableCellNode().GetPosition() != CellMergeType.None)
			{
				source = CellHelper.GetMergeOrigin(cell);
				num = d.Top() - source.GetRow().Top();
			}
			StyledNode node = source.LastChildNode();
			if (node != null && node.Kind() == LayoutElementKinds.Row)
			{
				// Recursion into ApplyRowHeight repeats both shift passes for the nested table.
				ApplyRowHeight((ParagraphNode3)node, e + num);
			}
		}
	}

	/// <summary>
	/// Returns the last row formatted, or null for an empty chain.
	/// </summary>
	private static ParagraphNode3 FormatRows(ParagraphNode3 d)
	{
		ParagraphNode3 result = null;
		for (ParagraphNode3 row = d.FirstInChain(); row != null; row = row.NextInChain())
		{
			FormatRow(row);
			result = row;
		}
		return result;
	}

	private static void FormatRow(ParagraphNode3 d)
	{
		// The rotated-cell pass runs only for the row that equals the table's GetLeftBorderCell.
		if (d == d.Table().GetLeftBorderCell())
		{
			for (TableCellNode node = d.Table().GetFirstCell(); node != null; node = node.GetPreviousNode())
			{
				if (node.IsTextRotated() && !node.IsHidden() && node.GetPreviousSibling() == null)
				{
					CellNode cell = (CellNode)node.FirstChild();
					int num = TableLayoutMath.GetCellContentHeight(cell);
					// The content height is reduced by the cell's ContentIndent and by the owning
					// row's margin offset before being stored.
					num -= cell.ContentIndent;
					ParagraphNode3 row = GetOwningRow(cell);
					num -= row.GetMarginOffset();
					cell.SetContentHeight(num);
					cell.SetIndex(int.MinValue);
				}
			}
		}
		FormatCells(d);
	}

	/// <summary>
	/// Returns 0 unless the container is a Column and a grid already exists. FindGrid(false) is
	/// used here so nothing is created.
	/// </summary>
	private static int GetGridColumnCount(ParagraphNode3 d)
	{
		if (d.GetContainer().Kind() != LayoutElementKinds.Column)
		{
			return 0;
		}
		GridBuilder grid = d.AsPage().FindGrid(false);
		if (grid != null)
		{
			return grid.GetColumnSource().GetCount();
		}
		return 0;
	}

	/// <summary>
	/// Adds the columns from index e up to the new count. Example: e 2 and count 4 add columns 2
	/// and 3. Returns true only if the grid then holds items.
	/// </summary>
	private static bool ExtendGridColumns(ParagraphNode3 d, int e)
	{
		int x = GetGridColumnCount(d);
		if (x <= e)
		{
			return false;
		}
		GridBuilder grid = d.AsPage().GetOrCreateGrid();
		for (int num = e; num < x; num++)
		{
			FloatingLayoutBase column = grid.GetColumnSource().GetColumn(num);
			grid.AddColumn(column, false);
		}
		return grid.GetItemCount() > 0;
	}

	/// <summary>
	/// Stops at a start marker. Content alignment runs only for cells whose row starts a new story,
	/// and always before the cell's children are formatted.
	/// </summary>
	private static void FormatCells(ParagraphNode3 d)
	{
		for (CellNode cell = d.FirstCell(); cell != null && !cell.IsStartMarker(); cell = (CellNode)cell.NextSibling())
		{
			if (cell.GetRow().StartsNewStory())
			{
				AlignCellContent(cell);
			}
			FormatNodeChildren(cell);
		}
	}

	/// <summary>
	/// Stores a vertical alignment offset in the measured cell's Level. Comment stories, missing,
	/// collapsed or form-field cells, a non-zero Level, Top alignment, and a first child that
	/// differs from the cell range all leave it unchanged.
	/// </summary>
	private static void AlignCellContent(CellNode d)
	{
		if (d.GetStory().GetStoryType() == StoryType.Comments)
		{
			return;
		}
		object[] metrics = new object[3];
		GetContentMetrics(d, metrics);
		CellNode prevCell = (CellNode)metrics[0];
		if (prevCell == null || prevCell.IsCollapsed() || HasActiveFormFields(prevCell))
		{
			return;
		}
		int yps = (int)metrics[1];
		int num = (int)metrics[2];
		if (prevCell.Level != 0)
		{
			return;
		}
		CellFormat2 cellFormat = d.GetTableCellNode().GetCellFormat();
		bool flag = (object)prevCell.FirstChildNode() != (object)prevCell.GetTableCellNode().ToRange();
		if ((cellFormat.GetVerticalAlignment() == CellVerticalAlignment.Top) | flag)
		{
			return;
		}
		int num2 = 0;
		int num3 = 0;
		// For rotated text the available extent is the cell width. The compat path subtracts both
		// paddings and keeps a floor of 0. The other path subtracts one padding by orientation and
		// removes the floor, so the offset may go negative.
		if (d.GetTableCellNode().IsTextRotated())
		{
			num = d.Width();
			if (d.GetFormat().IsCompatMode())
			{
				num2 = d.LeadingPadding + d.TrailingPadding;
			}
			else
			{
				num2 = ((cellFormat.GetOrientation() == TextOrientation.Upward) ? d.LeadingPadding : d.TrailingPadding);
				num3 = int.MinValue;
			}
		}
		// Available minus used minus padding. Example: height 400 with extent 100 gives 300, or
		// 150 when centred.
		int num4 = num - yps - num2;
		num4 = Math.Max(num4, num3);
		if (cellFormat.GetVerticalAlignment() == CellVerticalAlignment.Center)
		{
			num4 /= 2;
		}
		prevCell.Level = num4;
	}

	/// <summary>
	/// Returns false unless the format is form protected. It scans only Line children and entities
	/// of kind 25604, stopping at the first active one.
	/// </summary>
	private static bool HasActiveFormFields(CellNode d)
	{
		if (!d.GetFormat().IsFormProtected())
		{
			return false;
		}
		bool result = false;
		for (LayoutEntity2 node = d.FirstChildNode(); node != null && !result; node = node.NextSibling())
		{
			if (node.Kind() != LayoutElementKinds.Line)
			{
				continue;
			}
			for (LayoutEntity entity = ((LayoutNode2)node).FirstEntity(); entity != null; entity = (LayoutEntity)entity.NextSibling())
			{
				if (entity.EntityKind != 25604)
				{
					continue;
				}
				LinkedShape shape = (LinkedShape)entity;
				// In mode 0 a field counts as active when its info has no field code and is not
				// empty. Other modes use IsActive.
				if ((int)shape.GetSettings().GetFieldOptions().GetMode() == 0)
				{
					result = !shape.GetFieldInfo().HasFieldCode && !shape.GetFieldInfo().IsEmpty();
				}
				else
				{
					result = shape.IsActive();
				}
				if (result)
				{
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Fills e with the measured cell, its content extent and the available height. Merged cells
	/// that are neither Last nor in a continuation row give null, 0, 0, which AlignCellContent
	/// treats as nothing to align.
	/// </summary>
	private static void GetContentMetrics(CellNode d, object[] e)
	{
		ParagraphNode3 row = d.GetRow();
		int height;
		int yNodeBaseForDefaultAlignment;
		CellNode cell;
		if (d.GetTableCellNode().GetPosition() != CellMergeType.None)
		{
			if (d.GetTableCellNode().GetPosition() != CellMergeType.Last && !row.IsContinuation())
			{
				e[0] = null;
				e[1] = 0;
				e[2] = 0;
				return;
			}
			CellHelper.GetVerticalMergeBounds(d, out CellNode cell2, out CellNode cell3);
			// For a merged cell the height spans from the merge's top row to this row's bottom,
			// less the top and bottom margins.
			height = row.Bottom() - cell3.GetRow().Top() - cell3.GetRow().GetTopMargin() - row.GetBottomMargin();
			cell = cell2;
		}
		else
		{
			height = row.Height() - row.GetTopMargin() - row.GetBottomMargin();
			cell = d;
		}
		// The extent is the largest of the stored extent, the measured content and the minimum
		// height.
		int containerMargin = cell.GetContentExtent();
		int top = cell.GetRow().GetTopMargin();
		Rectangle paragraphClientRectangle = new Rectangle(0, top, cell.Width(), height);
		yNodeBaseForDefaultAlignment = cell.MeasureContent(paragraphClientRectangle);
		containerMargin = Math.Max(containerMargin, yNodeBaseForDefaultAlignment);
		yNodeBaseForDefaultAlignment = cell.GetMinHeight();
		containerMargin = Math.Max(containerMargin, yNodeBaseForDefaultAlignment);
		e[0] = cell;
		e[1] = containerMargin;
		e[2] = height;
	}

	/// <summary>
	/// True only when GetBreakState returns 1. Both 0 (fits) and -1 (cannot break) give false.
	/// </summary>
	private static bool CanBreakAt(ParagraphNode3 d, int e)
	{
		return GetBreakState(d, e) > 0;
	}

	private static int GetBreakState(ParagraphNode3 d, int e)
	{
		// Returns 0 when the content already fits in e.
		if (d.ContentHeight() <= e)
		{
			return 0;
		}
		int num = d.GetRequiredHeight();
		if (!d.IsEndMarker())
		{
			// For non-end-marker rows the required height is the larger of the floating height and
			// the overlap extent. If that exceeds e, the row cannot break.
			num = Math.Max(d.GetFloatingHeight(), TableLayout.GetOverlapExtent(d, false));
		}
		if (num > e)
		{
			return -1;
		}
		bool num2 = d.AllowsBreak();
		for (CellNode cell = d.FirstCell(); cell != null && !cell.IsRowEnd(); cell = (CellNode)cell.NextSibling())
		{
			CellNode node = cell;
			int num3 = 0;
			// Last merged cells are checked through their start cell, offset by the row distance.
			// First and middle merged cells are skipped.
			switch (cell.GetTableCellNode().GetPosition())
			{
			case CellMergeType.Last:
				CellHelper.GetVerticalMergeBounds(cell, out CellNode start, out CellNode end);
				num3 = end.GetRow().Top() - d.Top();
				node = start;
				break;
			case CellMergeType.None:
				break;
			default:
				node = null;
				break;
			}
			StyledNode node2 = null;
			if (node != null)
			{
				node2 = GetLastContentNode(node);
			}
			if (node2 != null)
			{
				int num4 = num3 + node2.Bottom() + d.GetSpacing();
				// Splitting is considered only when the cell's last content ends below e and the
				// cell has more than one content node.
				if (e < num4 && node2.PreviousSibling() != null)
				{
					int y = node.FirstChildNode().Top() - node.ContentIndent;
					// A break is possible when the first content node fits within e or the row
					// allows breaks. It is also possible when the first node is a nested row whose
					// break mode is 0 or that can itself break in the remaining height.
					if (num3 + node.FirstContentNode().Bottom() - y + d.GetSpacing() <= e)
					{
						return 1;
					}
					if (num2)
					{
						return 1;
					}
					if (node.FirstContentNode().Kind() == LayoutElementKinds.Row)
					{
						ParagraphNode3 nestedRow = (ParagraphNode3)node.FirstContentNode();
						int num5 = e - nestedRow.Top() - d.GetSpacing();
						if ((int)nestedRow.Table().GetCellProperties().GetBreakMode() == 0 || CanBreakAt(nestedRow, num5))
						{
							return 1;
						}
					}
				}
				// Floating content extending below e also allows a break.
				if (HasFloatingContentBelow(node, e))
				{
					return 1;
				}
			}
		}
		// No cell offered a split point, so the row cannot break.
		return -1;
	}

	/// <summary>
	/// True when a floating element below e can move on. That holds for any non-table start, a
	/// split table spanning rows whose start row ends above e, or a split start row that can itself
	/// break in the remaining height.
	/// </summary>
	private static bool HasFloatingContentBelow(CellNode d, int e)
	{
		ElementCollection elements = d.GetFloatingElements(false);
		if (elements == null)
		{
			return false;
		}
		foreach (FloatingLayoutBase element in elements)
		{
			// Elements of kind 25604, and elements ending at or above e, are ignored.
			if (element.ElementId() == 25604 || element.GetLayoutRect().GetBottom() <= e)
			{
				continue;
			}
			if (!element.GetStartNode().IsEndMarker())
			{
				return true;
			}
			TableFloatLayout floatLayout = (TableFloatLayout)element;
			if (!floatLayout.IsSplitAcrossPages())
			{
				continue;
			}
			if (floatLayout.GetStartNode() != floatLayout.GetEndNode() && floatLayout.GetStartNode().Bottom() < e)
			{
				return true;
			}
			ParagraphNode3 row = (ParagraphNode3)floatLayout.GetStartNode();
			int remaining = e - row.Top();
			if (CanBreakAt(row, remaining))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// With a single child, that child is returned. Otherwise a trailing Line with a zero bottom is
	/// skipped in favour of its previous sibling.
	/// </summary>
	private static StyledNode GetLastContentNode(CellNode d)
	{
		StyledNode node = d.LastChildNode();
		if (d.FirstChildNode() == node)
		{
			return node;
		}
		if (node.Kind() == LayoutElementKinds.Line && node.Bottom() == 0)
		{
			node = (StyledNode)node.PreviousSibling();
		}
		return node;
	}
}
