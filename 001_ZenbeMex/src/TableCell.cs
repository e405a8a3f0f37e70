/*
 * Keeps a cell node's first and last layout entities, its row and column indices, links to
 * previous and next sibling cells, and two caches. The width cache uses int.MinValue as its empty
 * marker and fills on demand; border info is rebuilt by ComputeBorderInfo after Invalidate clears
 * it, which happens on format changes and on child insertion or removal while the cell has a
 * parent and grandparent. Unless the parent reports cell spacing, border sizes resolve this cell's
 * edges against its neighbours' edges, and in a right-to-left parent left and right swap.
 */
using System;

internal sealed class TableCell : LayoutCompositeBase
{
	public TableCell()
	{
	}
	internal override NodeOwnerKind GetOwnerKind()
	{
		return NodeOwnerKind.Cell;
	}
	internal override LayoutEntity GetFirstLayout()
	{
		return this.firstLayout;
	}
	internal override void SetFirstLayout(LayoutEntity layout)
	{
		this.firstLayout = layout;
	}
	internal override LayoutEntity GetLastLayout()
	{
		return this.lastLayout;
	}
	internal override void SetLastLayout(LayoutEntity layout)
	{
		this.lastLayout = layout;
	}
	/// <summary>
	/// Invalidation runs only when a parent exists, and it runs before the base setter stores the
	/// new format.
	/// </summary>
	internal override void SetFormat(StructuralHashBase format)
	{
		if (this.GetTableStyle() != null)
		{
			this.Invalidate();
		}
		base.SetFormat(format);
	}
	/// <summary>
	/// Replaces the format with a copy of the current borders through the base setter, so no
	/// invalidation happens.
	/// </summary>
	internal void DetachFormat()
	{
		base.SetFormat((StructuralHashBase)BorderSet.Copy(this.GetBorders()));
	}
	/// <summary>
	/// Cell-kind layouts go to the parent. A cell with no layout gets a new CellNode and returns
	/// it, and a single layout returns itself; otherwise the linked-layout chain is followed while
	/// it stays inside this cell, giving the first such layout's parent, and leaving the cell or
	/// reaching the chain's end falls back to the first layout.
	/// </summary>
	internal override CompositeNode5 FindContainer(LayoutEntity layout)
	{
		if (DocumentPartKinds.Cell == layout.Kind())
		{
			return this.GetTableStyle().FindContainer(layout);
		}
		if (this.GetFirstLayout() == null)
		{
			this.InsertLayout(null, null, new CellNode(), true);
			return (CompositeNode5)this.GetFirstLayout();
		}
		if (this.GetFirstLayout() == this.GetLastLayout())
		{
			return (CompositeNode5)this.GetFirstLayout();
		}
		while (true)
		{
			layout = ((LayoutCell)layout).GetLinkedLayout();
			if (layout == null)
			{
				break;
			}
			if (IsWithin(this, layout))
			{
				if (layout.Parent() == null)
				{
					continue;
				}
				return layout.Parent();
			}
			break;
		}
		return (CompositeNode5)this.GetFirstLayout();
	}
	/// <summary>
	/// Each pass removes the first layout from its parent and then detaches it; the loop ends only
	/// because DetachLayout changes what GetFirstLayout returns.
	/// </summary>
	internal override void ClearLayouts()
	{
		while (this.GetFirstLayout() != null)
		{
			this.GetFirstLayout().Parent().RemoveChild(this.GetFirstLayout(), true);
			this.DetachLayout(this.GetFirstLayout());
		}
		base.ClearLayouts();
	}
	/// <summary>
	/// Copies the format and indices only; children, layouts, sibling links and caches are not
	/// copied, and the clone's SetFormat skips invalidation because the clone has no parent.
	/// </summary>
	internal override DocumentNode CloneNode()
	{
		TableCell clone = new TableCell();
		clone.SetFormat(this.GetFormat());
		clone.SetRowIndex(this.GetRowIndex());
		clone.SetColumnIndex(this.GetColumnIndex());
		return clone;
	}
	/// <summary>
	/// Takes the row and column indices from the next node, which must be a TableCell; with no next
	/// node nothing changes, not even the base update.
	/// </summary>
	internal override void UpdateFromNext()
	{
		if (this.GetNextNode() == null)
		{
			return;
		}
		TableCell next = (TableCell)this.GetNextNode();
		this.SetRowIndex(next.GetRowIndex());
		this.SetColumnIndex(next.GetColumnIndex());
		base.UpdateFromNext();
	}
	/// <summary>
	/// Every insertion and removal under this cell invalidates first, before the base operation
	/// runs.
	/// </summary>
	internal override void InsertNode(DocumentNode parent, DocumentNode reference, DocumentNode node)
	{
		this.Invalidate();
		base.InsertNode(parent, reference, node);
	}
	internal override void RemoveNode(DocumentNode node)
	{
		this.Invalidate();
		base.RemoveNode(node);
	}
	internal CellNode GetFirstCellNode()
	{
		return (CellNode)this.GetFirstLayout();
	}
	internal CellNode GetLastCellNode()
	{
		return (CellNode)this.GetLastLayout();
	}
	[System.Runtime.CompilerServices.SpecialName]
	[ZenbeMex.XAttr.ParentProperty]
	internal override CellContext GetTableStyle()
	{
		return (CellContext)this.GetParent();
	}
	internal TableCell GetNextCell()
	{
		return (TableCell)this.GetNextNode();
	}
	internal TableCell GetPreviousCell()
	{
		return (TableCell)this.GetPreviousNode();
	}
	/// <summary>
	/// Left-to-right, the first cell starts the run; right-to-left, the cell just before the last
	/// starts it; IsEndOfRun mirrors this.
	/// </summary>
	internal bool IsStartOfRun()
	{
		if (!this.IsRightToLeft())
		{
			return this.IsFirst();
		}
		return this.IsBeforeLast();
	}
	internal bool IsEndOfRun()
	{
		if (!this.IsRightToLeft())
		{
			return this.IsBeforeLast();
		}
		return this.IsFirst();
	}
	private bool IsBeforeLast()
	{
		return !this.IsLast() && this.GetNextCell().IsLast();
	}
	internal BorderSet GetBorders()
	{
		return (BorderSet)this.GetFormat();
	}
	/// <summary>
	/// Gives the row index normally and the column index when the paragraph style reports vertical.
	/// </summary>
	internal int GetEffectiveIndex()
	{
		if (!this.GetTableStyle().GetParagraphStyle().IsVertical())
		{
			return this.GetRowIndex();
		}
		return this.GetColumnIndex();
	}
	internal int GetRowIndex()
	{
		return this.rowIndex;
	}
	internal void SetRowIndex(int value)
	{
		this.rowIndex = value;
	}
	internal int GetColumnIndex()
	{
		return this.columnIndex;
	}
	internal void SetColumnIndex(int value)
	{
		this.columnIndex = value;
	}
	internal TableCell GetPreviousSibling()
	{
		return this.previousSibling;
	}
	internal void SetPreviousSibling(TableCell cell)
	{
		this.previousSibling = cell;
	}
	internal TableCell GetNextSibling()
	{
		return this.nextSibling;
	}
	internal void SetNextSibling(TableCell cell)
	{
		this.nextSibling = cell;
	}
	/// <summary>
	/// Both links give Middle, only a previous link gives Last, only a next link gives First, and
	/// no links give None.
	/// </summary>
	internal CellKind GetMergeState()
	{
		if (this.GetPreviousSibling() != null)
		{
			if (this.GetNextSibling() != null)
			{
				return CellKind.Middle;
			}
			return CellKind.Last;
		}
		if (this.GetNextSibling() != null)
		{
			return CellKind.First;
		}
		return CellKind.None;
	}
	/// <summary>
	/// Follows previous links to the start of the chain; the walk ends only if the links form no
	/// cycle.
	/// </summary>
	internal TableCell GetFirstInRow()
	{
		TableCell cell = this;
		while (cell.GetPreviousSibling() != null)
		{
			cell = cell.GetPreviousSibling();
		}
		return cell;
	}
	internal TableCell GetLastInRow()
	{
		TableCell cell = this;
		while (cell.GetNextSibling() != null)
		{
			cell = cell.GetNextSibling();
		}
		return cell;
	}
	internal int GetLeadingOffset()
	{
		return BorderMeasure.ComputeLeadingOffset(this);
	}
	/// <summary>
	/// int.MinValue marks an empty cache, so SetCachedWidth(int.MinValue) forces the next read to
	/// recompute through BorderMeasure.
	/// </summary>
	internal int GetCachedWidth()
	{
		if (int.MinValue == this.cachedWidth)
		{
			this.cachedWidth = BorderMeasure.ComputeWidth(this);
		}
		return this.cachedWidth;
	}
	internal void SetCachedWidth(int value)
	{
		this.cachedWidth = value;
	}
	/// <summary>
	/// For example, a leading offset of 120 and a cached width of 2000 give 2120.
	/// </summary>
	internal int GetTotalWidth()
	{
		return this.GetLeadingOffset() + this.GetCachedWidth();
	}
	/// <summary>
	/// Starts from the parent's start column; a cell that is not first adds the effective index of
	/// every earlier cell from the parent's first cell. Start 1 with earlier indices 2 and 3 gives
	/// 6.
	/// </summary>
	internal int GetGridColumn()
	{
		int column = this.GetTableStyle().GetStartColumn();
		if (this.IsFirst())
		{
			return column;
		}
		for (DocumentNode node = this.GetTableStyle().GetFirstCell(); node != null && this != node; node = node.GetNextNode())
		{
			column += ((TableCell)node).GetEffectiveIndex();
		}
		return column;
	}
	/// <summary>
	/// Finds the cell at this cell's grid column in the row above; null when no such row exists.
	/// </summary>
	internal TableCell GetCellAbove()
	{
		if (this.GetTableStyle().GetRowAbove() != null)
		{
			return this.GetTableStyle().GetRowAbove().FindCellAt(this.GetGridColumn());
		}
		return null;
	}
	internal TableCell GetCellBelow()
	{
		if (this.GetTableStyle().GetRowBelow() != null)
		{
			return this.GetTableStyle().GetRowBelow().FindCellAt(this.GetGridColumn());
		}
		return null;
	}
	internal Bounds3 GetBorderInfo()
	{
		if (this.borderInfo == null)
		{
			this.ComputeBorderInfo();
		}
		return this.borderInfo;
	}
	internal int GetTopBorderWidth()
	{
		return this.GetBorderInfo().Bottom();
	}
	internal int GetBottomBorderWidth()
	{
		return this.GetBorderInfo().Right();
	}
	internal void ClearBorderInfo()
	{
		this.borderInfo = null;
	}
	/// <summary>
	/// False for the last cell and for both horizontal orientations; any other orientation counts
	/// as rotated text.
	/// </summary>
	internal bool HasTextOrientation()
	{
		if (this.IsLast())
		{
			return false;
		}
		ZenbeMex.TextOrientation orientation = this.GetBorders().GetTextOrientation();
		if (orientation == ZenbeMex.TextOrientation.Horizontal || orientation == ZenbeMex.TextOrientation.HorizontalRotatedFarEast)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Does nothing unless the cell has a parent and a grandparent; otherwise drops the cached
	/// border info and notifies the paragraph style with this cell, leaving the width cache
	/// unchanged.
	/// </summary>
	internal void Invalidate()
	{
		if (this.GetParent() == null || this.GetParent().GetParent() == null)
		{
			return;
		}
		this.ClearBorderInfo();
		this.GetTableStyle().GetParagraphStyle().NotifyChanged(this);
	}
	internal bool IsRightToLeft()
	{
		return this.GetTableStyle().IsBidi();
	}
	internal bool HasShading()
	{
		return this.GetLastLayoutNode().IsBreak();
	}
	internal ParagraphFormatter GetShading()
	{
		return (ParagraphFormatter)((ContainerNode4)this.GetLastChildNode()).GetEnd();
	}
	/// <summary>
	/// In a right-to-left parent the left edge measures the Right border type; GetRightBorderWidth
	/// mirrors this.
	/// </summary>
	internal int GetLeftBorderWidth()
	{
		ZenbeMex.BorderType type = this.IsRightToLeft() ? ZenbeMex.BorderType.Right : ZenbeMex.BorderType.Left;
		return BorderMeasure.ComputeBorderWidth(this, type);
	}
	internal int GetRightBorderWidth()
	{
		ZenbeMex.BorderType type = !this.IsRightToLeft() ? ZenbeMex.BorderType.Right : ZenbeMex.BorderType.Left;
		return BorderMeasure.ComputeBorderWidth(this, type);
	}
	/// <summary>
	/// After MeasureContent, the Top setter gets the larger of Bottom() and 6 plus the inset, and
	/// the Bottom setter the larger of Right() and Bottom(); ClampAll runs before caching. An inset
	/// of 100 gives a floor of 106.
	/// </summary>
	private void ComputeBorderInfo()
	{
		Bounds3 info = new Bounds3();
		this.MeasureContent(info);
		int minimum = 6 + this.ComputeInset();
		info.Top(System.Math.Max(info.Bottom(), minimum));
		info.Bottom(System.Math.Max(info.Right(), info.Bottom()));
		info.ClampAll();
		this.borderInfo = info;
	}
	/// <summary>
	/// Leaves info untouched when the paragraph style's settings are disabled or the borders are
	/// hidden; otherwise it folds each paragraph child's extents and each block child's size into
	/// info with Math.Max.
	/// </summary>
	private void MeasureContent(Bounds3 info)
	{
		if (!this.GetTableStyle().GetParagraphStyle().GetSettings().IsEnabled())
		{
			return;
		}
		if (this.GetBorders().IsHidden())
		{
			return;
		}
		int inset = this.ComputeInset();
		info.Left(inset);
		int textHeight = 0;
		int baseline = 0;
		if (this.HasTextOrientation())
		{
			info.Left(info.Top() + 6);
			baseline = info.Top();
			textHeight = baseline;
		}
		DocumentNode node;
		for (node = this.GetFirstChildNode(); node != null; node = node.GetNextNode())
		{
			NodeOwnerKind kind = node.GetOwnerKind();
			if (kind != NodeOwnerKind.Paragraph)
			{
				// Block children count only while Bottom() is below 31680; after that, further
				// blocks are ignored.
				if (kind == NodeOwnerKind.Block && info.Bottom() < 31680)
				{
					ContainerNode4 container = (ContainerNode4)node;
					if (this.HasTextOrientation())
					{
						textHeight += TabStopLayout.GetHeight(container);
						info.Top(System.Math.Max(info.Bottom(), baseline + GetRotatedHeight(container)));
					}
					else
					{
						int top = container.GetTop() + inset;
						int bottom = container.GetBottom() + inset;
						// A wrapping cell with a set width takes as top the larger of that width
						// plus the extra border width and the block's top, and keeps bottom at
						// least top; a wrapping cell without a width uses the block bottom for
						// both; a no-wrap cell keeps the block's own top and bottom.
						if (!this.GetBorders().IsNoWrap())
						{
							if (this.GetBorders().GetWidthSpec().IsSet())
							{
								top = System.Math.Max(this.GetBorders().GetWidthSpec().GetValue() + this.GetExtraBorderWidth(), top);
								bottom = System.Math.Max(bottom, top);
							}
							else
							{
								top = bottom;
							}
						}
						info.Top(System.Math.Max(info.Bottom(), top));
						info.Bottom(System.Math.Max(info.Right(), bottom));
					}
				}
			}
			else
			{
				ParagraphStyle paragraph = (ParagraphStyle)node;
				// Paragraph extents are shifted back by space-before and the converted cell
				// spacing, so a space-before of 120 and spacing converting to 60 give a shift of
				// -180.
				int shift = -paragraph.GetSettings().GetSpaceBefore();
				shift -= UnitConverter4.ToInteger(BorderMeasure.ComputeSpacing(this));
				info.Left(System.Math.Max(info.Top(), paragraph.GetFirstExtent() + shift));
				info.Top(System.Math.Max(info.Bottom(), paragraph.GetSecondExtent() + shift));
				info.Bottom(System.Math.Max(info.Right(), paragraph.GetThirdExtent() + shift));
			}
		}
		if (this.HasTextOrientation())
		{
			info.Top(System.Math.Max(info.Bottom(), textHeight));
		}
		// A cell holding only textboxes gets a floor of 1440 plus the inset when Bottom() is below
		// it.
		if (this.ContainsOnlyTextboxes())
		{
			int minimum = 1440 + inset;
			if (info.Bottom() < minimum)
			{
				info.Top(minimum);
			}
		}
	}
	private static int GetRotatedHeight(ContainerNode4 container)
	{
		return UnitConverter4.Round(TabStopLayout.GetWidth(container));
	}
	/// <summary>
	/// False for rotated text, for any child that is not a block, or for a block that fails
	/// HasOnlyTextboxes; a cell with no children gives true.
	/// </summary>
	private bool ContainsOnlyTextboxes()
	{
		if (this.HasTextOrientation())
		{
			return false;
		}
		for (DocumentNode node = this.GetFirstChildNode(); node != null; node = node.GetNextNode())
		{
			if (node.GetOwnerKind() == NodeOwnerKind.Block)
			{
				ContainerNode4 container = (ContainerNode4)node;
				if (!this.HasOnlyTextboxes(container))
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Scans from the container's start up to, but not including, its end, skipping invisible nodes
	/// and markers; the first other visible node ends the scan, and the result is true only if a
	/// textbox was seen and nothing else.
	/// </summary>
	private bool HasOnlyTextboxes(ContainerNode4 container)
	{
		bool hasTextbox = false;
		bool hasOther = false;
		for (LayoutNode11 node = container.GetStart(); node != container.GetEnd(); node = node.GetNext())
		{
			if (node.IsVisible() && !NodeTypes.IsMarker(node.StoryTypeCode))
			{
				if (TextboxNode.IsTextboxNode(node))
				{
					hasTextbox = true;
				}
				else
				{
					hasOther = true;
					break;
				}
			}
		}
		return hasTextbox && !hasOther;
	}
	/// <summary>
	/// With cell spacing, the inset is padding plus full borders; without it, the larger of padding
	/// and half the borders. Padding 100+100 and borders 40+40 give 200 without spacing and 280
	/// with it.
	/// </summary>
	private int ComputeInset()
	{
		int borders = this.GetLeftBorderSize() + this.GetRightBorderSize();
		int padding = this.GetBorders().GetLeftPadding() + this.GetBorders().GetRightPadding();
		return UnitConverter4.Round(this.GetTableStyle().HasCellSpacing() ? padding + borders : System.Math.Max(padding, borders / 2));
	}
	/// <summary>
	/// Without cell spacing, the left edge is resolved against the previous cell's right border
	/// through Border.Resolve, which replaces this cell's own width.
	/// </summary>
	private int GetLeftBorderSize()
	{
		BorderFormat2 left = this.GetBorders().GetBorderCollection()[ZenbeMex.BorderType.Left];
		int size = left.TotalWidth();
		if (!this.GetTableStyle().HasCellSpacing())
		{
			TableCell previous = this.GetPreviousCell();
			if (previous != null)
			{
				BorderFormat2 right = previous.GetBorders().GetBorderCollection()[ZenbeMex.BorderType.Right];
				size = ResolveBorderWidth(left, right);
			}
		}
		return size;
	}
	private static int ResolveBorderWidth(BorderFormat2 first, BorderFormat2 second)
	{
		ZenbeMex.Border border = ZenbeMex.Border.Resolve(BorderConverter.ToBorder(first), BorderConverter.ToBorder(second));
		return UnitConverter4.FromPoints(ZenbeMex.Border.GetEffectiveWidth(border.LineStyle, (float)border.LineWidth));
	}
	/// <summary>
	/// The next cell's left border takes part only when that next cell is not the last node.
	/// </summary>
	private int GetRightBorderSize()
	{
		BorderFormat2 right = this.GetBorders().GetBorderCollection()[ZenbeMex.BorderType.Right];
		int size = right.TotalWidth();
		if (!this.GetTableStyle().HasCellSpacing())
		{
			TableCell next = this.GetNextCell();
			if (next != null && !next.IsLast())
			{
				size = ResolveBorderWidth(next.GetBorders().GetBorderCollection()[ZenbeMex.BorderType.Left], right);
			}
		}
		return size;
	}
	/// <summary>
	/// Non-zero only for a wrapping cell with a set width whose paragraph settings include borders;
	/// it is then the rounded sum of the left and right total widths.
	/// </summary>
	private int GetExtraBorderWidth()
	{
		if (this.GetBorders().IsNoWrap())
		{
			return 0;
		}
		if (!this.GetBorders().GetWidthSpec().IsSet())
		{
			return 0;
		}
		if (!this.GetParagraphStyle().GetSettings().IncludesBorders())
		{
			return 0;
		}
		int left = this.GetBorders().GetBorderCollection()[ZenbeMex.BorderType.Left].TotalWidth();
		int right = this.GetBorders().GetBorderCollection()[ZenbeMex.BorderType.Right].TotalWidth();
		return UnitConverter4.Round(left + right);
	}
	/// <summary>
	/// Walks up the layout's ancestors; true when the given node is one of them.
	/// </summary>
	private static bool IsWithin(DocumentNode node, LayoutEntity layout)
	{
		for (DocumentNode current = layout.GetParent(); current != null; current = current.GetParent())
		{
			if (current == node)
			{
				return true;
			}
		}
		return false;
	}
	private int rowIndex;
	private int columnIndex;
	private LayoutEntity firstLayout;
	private LayoutEntity lastLayout;
	/// <summary>
	/// int.MinValue marks the width cache as empty.
	/// </summary>
	private int cachedWidth = -2147483648;
	/// <summary>
	/// Null until GetBorderInfo computes it; ClearBorderInfo and Invalidate reset it.
	/// </summary>
	private Bounds3 borderInfo;
	/// <summary>
	/// These two links form the chain that GetMergeState and the row walkers read; each setter
	/// updates only its own link, not the opposite one.
	/// </summary>
	[ZenbeMex.XAttr.LinkField]
	private TableCell previousSibling;
	private TableCell nextSibling;
}
