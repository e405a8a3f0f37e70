/*
 * Positions a floating table, the owning LinkedShape, relative to its anchor line, enclosing cell,
 * page or header/footer by overriding the placement hooks of FloatingLayoutBase.
 * GetPlacementBounds prepares layout and offsets the stored original bounds by the computed left
 * and top, while the other overrides supply anchor spans, clamping limits, height bounds and
 * top/bottom anchoring flags. In rotated cells the horizontal and vertical computations swap
 * roles, with the text orientation deciding how each axis maps. Header/footer stories take
 * separate branches in most methods. ComputeWrapShift moves the anchor start past the right edge
 * of other active frames that wrap the anchor line.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Shaping;

using System;
using System.Drawing;

/// <summary>
/// Floating table.
/// </summary>
internal sealed class FloatingTableLayout : FloatingLayoutBase
{
	/// <summary>
	/// Unplaced table bounds; placement offsets this rectangle, and wrap calculations measure how
	/// far the table has moved from it.
	/// </summary>
	private LayoutRect originalBounds;

	/// <summary>
	/// Wrap-polygon bounds, used in place of the table bounds when the positioning uses a wrap
	/// polygon and moved by the same distance the table moved from originalBounds.
	/// </summary>
	private LayoutRect wrapBounds;

	private FloatingTableLayout(LinkedShape table) : base(table, table.GetSettings().GetPositioning(), table, table)
	{
	}

	internal override void ResetLayout()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int LayoutKind()
	{
		// GetFrameParagraph compares frames against this same value to recognise floating tables.
		return 25604;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsUnlinked()
	{
		// The table counts as unlinked when it has no span-parent paragraph box.
		ParagraphBox paragraphBox = OwnerTable().GetSpanParent();
		return paragraphBox == null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override StyledNode RootContainer()
	{
		return OwnerTable().GetLine();
	}

	internal override LayoutRect Bounds()
	{
		return CurrentBounds();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int OffsetX()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int OffsetY()
	{
		return 0;
	}

	/// <summary>
	/// Tight and Through wraps use 9 points; other wraps use 19.2 points for legacy text info and
	/// 18.3 otherwise, converted by UnitConverter.PointsToUnits. For example, a Square wrap on a
	/// non-legacy table returns PointsToUnits(18.3).
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override int WrapDistance()
	{
		ZenbeMex.Drawing.WrapType wrapType = OwnerTable().GetSettings().GetPositioning().GetWrapType();
		double num;
		switch (wrapType)
		{
		case ZenbeMex.Drawing.WrapType.Tight:
		case ZenbeMex.Drawing.WrapType.Through:
			num = 9.0;
			break;
		default:
			num = (OwnerTable().GetTextInfo().IsLegacy() ? 19.2 : 18.3);
			break;
		}
		return UnitConverter.PointsToUnits(num);
	}

	internal override bool SupportsWrapping()
	{
		return true;
	}

	/// <summary>
	/// Unrotated cells return the X position relative to the container. In a rotated cell the
	/// vertical base, taken relative to the cell top, is mapped onto X: Upward adds it to the
	/// cell's left offset, while Downward and VerticalFarEast subtract it and the table width from
	/// the cell extent, e.g. extent 5000, base 1200 and width 800 give 3000. Other orientations
	/// give 0. Container() is cast to CellNode on every call, so the container must be a cell.
	/// </summary>
	internal int ComputeVerticalPosition()
	{
		CellNode cell = (CellNode)Container();
		int num;
		if (!cell.GetTableCell().IsTextRotated())
		{
			num = ComputeRelativeX();
		}
		else
		{
			int num2 = ComputeVerticalBase();
			num2 -= cell.TopOffset;
			switch (cell.GetTableCell().GetCellFormat().GetOrientation())
			{
			case ZenbeMex.TextOrientation.Upward:
				num = cell.LeftOffset + num2;
				break;
			case ZenbeMex.TextOrientation.Downward:
			case ZenbeMex.TextOrientation.VerticalFarEast:
				num = cell.GetExtent() - num2 - OriginalBounds().Width();
				break;
			default:
				num = 0;
				break;
			}
		}
		return num;
	}

	/// <summary>
	/// Mirror of ComputeVerticalPosition: outside a rotated cell it returns the vertical base.
	/// Inside one, X relative to the cell's left is mapped: Upward subtracts it and the table
	/// height from the cell bottom space (4000 - 500 - 1000 = 2500), and Downward and
	/// VerticalFarEast add it to the cell's top offset.
	/// </summary>
	internal int ComputeHorizontalPosition()
	{
		int num;
		if (!IsInRotatedCell())
		{
			num = ComputeVerticalBase();
		}
		else
		{
			CellNode cell = (CellNode)Container();
			int num2 = ComputeRelativeX();
			num2 -= cell.LeftOffset;
			switch (cell.GetTableCell().GetCellFormat().GetOrientation())
			{
			case ZenbeMex.TextOrientation.Upward:
				num = ComputeCellBottomSpace() - num2 - OriginalBounds().Height();
				break;
			case ZenbeMex.TextOrientation.Downward:
			case ZenbeMex.TextOrientation.VerticalFarEast:
				num = cell.TopOffset + num2;
				break;
			default:
				num = 0;
				break;
			}
		}
		return num;
	}

	internal override DocumentPosition CreateRenderer(CellItem layoutEntity)
	{
		return new LineBreakFilter(layoutEntity, OwnerTable());
	}

	/// <summary>
	/// With a wrap polygon outside headers/footers, the wrap bounds keep their size but move by the
	/// table's shift from its original bounds; for example, original left 100, current left 160 and
	/// wrap left 90 give a rectangle left of 150.
	/// </summary>
	internal override Rectangle GetBoundsRectangle()
	{
		Rectangle result;
		if (Container().GetStory().IsHeaderFooter() || !Positioning().UsesWrapPolygon())
		{
			result = base.GetBoundsRectangle();
		}
		else
		{
			LayoutRect bounds = CurrentBounds();
			int num = bounds.Left() - OriginalBounds().Left();
			int num2 = bounds.Top() - OriginalBounds().Top();
			result = new Rectangle(WrapBounds().Left() + num, WrapBounds().Top() + num2, WrapBounds().Width(), WrapBounds().Height());
		}
		return result;
	}

	/// <summary>
	/// Floating tables are never split, whatever the height.
	/// </summary>
	internal override bool IsSplitAllowed(int height)
	{
		return false;
	}

	/// <summary>
	/// The base anchor adjustment applies only when ComputeInsideCell holds; otherwise left is
	/// returned unchanged.
	/// </summary>
	protected override int AdjustForAnchor(int left, int width)
	{
		if (!ComputeInsideCell())
		{
			return left;
		}
		return base.AdjustForAnchor(left, width);
	}

	/// <summary>
	/// A non-floating table gives false and a table in a cell gives true. In a header/footer the
	/// result is true only when the table follows text and is vertically relative to Paragraph, or
	/// to Line with a Column or Character horizontal reference. In the body it is true when the
	/// table is column-relative horizontally or paragraph-relative vertically.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	protected override bool IsBehindBody()
	{
		if (!IsFloating())
		{
			return false;
		}
		if (IsInCell())
		{
			return true;
		}
		bool result;
		if (OwnerTable().GetStory().IsHeaderFooter())
		{
			result = false;
			if (IsFollowingText())
			{
				switch (Positioning().GetVerticalRelativeTo())
				{
				case ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph:
					result = true;
					break;
				case ZenbeMex.Drawing.RelativeVerticalPosition.Line:
					result = (Positioning().GetHorizontalRelativeTo() == ZenbeMex.Drawing.RelativeHorizontalPosition.Column || Positioning().GetHorizontalRelativeTo() == ZenbeMex.Drawing.RelativeHorizontalPosition.Character);
					break;
				}
			}
			return result;
		}
		result = IsRelativeToColumnOrParagraph();
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool IsInsideCell()
	{
		return ComputeInsideCell();
	}

	/// <summary>
	/// In the body, a table in a cell whose row lies inside another cell and uses an AtLeast height
	/// rule is excluded first; otherwise being in a cell or column/paragraph-relative is enough. In
	/// a header/footer the table must follow text with a Paragraph or Line vertical reference.
	/// </summary>
	private bool ComputeInsideCell()
	{
		if (!IsFloating())
		{
			return false;
		}
		bool flag = Container().GetStory().IsHeaderFooter();
		if (!flag && IsInCell())
		{
			// A row whose container is a cell means this cell belongs to a nested table.
			ParagraphNode3 row = ((CellNode)Container()).GetRow();
			CellFormatProps props = row.Table().GetRowFormat();
			if (row.GetContainer().Kind() == LayoutElementKinds.Cell && props.GetHeightRule() == ZenbeMex.HeightRule.AtLeast)
			{
				return false;
			}
		}
		if (!flag)
		{
			return IsInCell() || IsRelativeToColumnOrParagraph();
		}
		return IsFollowingText() && (Positioning().GetVerticalRelativeTo() == ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph || Positioning().GetVerticalRelativeTo() == ZenbeMex.Drawing.RelativeVerticalPosition.Line);
	}

	private bool IsRelativeToColumnOrParagraph()
	{
		return Positioning().GetHorizontalRelativeTo() == ZenbeMex.Drawing.RelativeHorizontalPosition.Column || Positioning().GetVerticalRelativeTo() == ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph;
	}

	/// <summary>
	/// For Margin the alignment decides: Center and Bottom count as bottom, and Inside and Outside
	/// depend on page parity the same way as the InsideMargin and OutsideMargin cases, Inside on
	/// even pages and Outside on odd ones. BottomMargin is always bottom.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsBottomAnchored()
	{
		// Page parity is read for every reference, so the anchor needs a page ancestor here;
		// IsTopAnchored reads it only for Margin.
		bool flag = ((PageNode)Anchor().FindAncestor(LayoutElementKinds.Page)).IsOddNumbered();
		ZenbeMex.Drawing.RelativeVerticalPosition relativeVerticalPosition = Positioning().GetVerticalRelativeTo();
		bool result;
		switch (relativeVerticalPosition)
		{
		case ZenbeMex.Drawing.RelativeVerticalPosition.BottomMargin:
			result = true;
			break;
		case ZenbeMex.Drawing.RelativeVerticalPosition.Margin:
			switch (Positioning().GetVerticalAlignment())
			{
			case ZenbeMex.Drawing.VerticalAlignment.Center:
			case ZenbeMex.Drawing.VerticalAlignment.Bottom:
				result = true;
				break;
			case ZenbeMex.Drawing.VerticalAlignment.Inside:
				result = !flag;
				break;
			case ZenbeMex.Drawing.VerticalAlignment.Outside:
				result = flag;
				break;
			default:
				result = false;
				break;
			}
			break;
		case ZenbeMex.Drawing.RelativeVerticalPosition.InsideMargin:
			result = !flag;
			break;
		case ZenbeMex.Drawing.RelativeVerticalPosition.OutsideMargin:
			result = flag;
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	/// <summary>
	/// Under Margin, Bottom is false, Inside is top on odd pages, Outside on even pages, and all
	/// other alignments count as top. Center therefore counts as both top- and bottom-anchored;
	/// TopMargin is always top.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsTopAnchored()
	{
		ZenbeMex.Drawing.RelativeVerticalPosition relativeVerticalPosition = Positioning().GetVerticalRelativeTo();
		bool result;
		switch (relativeVerticalPosition)
		{
		case ZenbeMex.Drawing.RelativeVerticalPosition.Margin:
		{
			bool flag = ((PageNode)Anchor().FindAncestor(LayoutElementKinds.Page)).IsOddNumbered();
			switch (Positioning().GetVerticalAlignment())
			{
			case ZenbeMex.Drawing.VerticalAlignment.Bottom:
				result = false;
				break;
			case ZenbeMex.Drawing.VerticalAlignment.Inside:
				result = flag;
				break;
			case ZenbeMex.Drawing.VerticalAlignment.Outside:
				result = !flag;
				break;
			default:
				result = true;
				break;
			}
			break;
		}
		case ZenbeMex.Drawing.RelativeVerticalPosition.TopMargin:
			result = true;
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	/// <summary>
	/// PrepareLayout is called before any bounds are read; the results of ComputeLeft and
	/// ComputeTop are then passed to Offset on the original bounds, and PlacementHelper.Adjust
	/// produces the returned rectangle.
	/// </summary>
	protected override LayoutRect GetPlacementBounds()
	{
		this.PrepareLayout();
		int width = OriginalBounds().Width();
		int num = ComputeLeft(width, OriginalBounds().Left());
		int height = OriginalBounds().Height();
		int num2 = ComputeTop(height, OriginalBounds().Top());
		LayoutRect bounds = OriginalBounds().Offset(num, num2);
		return PlacementHelper.Adjust(this, bounds);
	}

	/// <summary>
	/// Keeps x at least half the cell's start border plus the text distance; for example, a 40
	/// border and a distance of 100 give a minimum of 120.
	/// </summary>
	protected override int ComputeMinimumX(int x, int textDistance)
	{
		int val = ((CellNode)Container()).GetTableCell().GetStartBorderWidth() / 2 + textDistance;
		return Math.Max(x, val);
	}

	/// <summary>
	/// Only a floating table in a cell is clamped, between shift plus the original left and the
	/// cell's right limit.
	/// </summary>
	protected override int ClampToBounds(int left, int shift)
	{
		if (!IsInCell() || !IsFloating())
		{
			return left;
		}
		int num = ComputeCellRightLimit();
		int num2 = shift + OriginalBounds().Left();
		return FloatingLayoutBase.Clamp(left, num2, num);
	}

	/// <summary>
	/// Content right edge of the anchor line's cell. The width is the cell width minus the larger
	/// of the summed paddings and summed half borders, and it is added to the larger of the left
	/// half border and left padding. For example, width 3000, borders 20 and 20, paddings 100 and
	/// 100 give 3000 - 200 = 2800, plus 100 = 2900.
	/// </summary>
	private int ComputeCellRightEdge()
	{
		CellNode cell = (CellNode)OwnerTable().GetLine().GetContainer();
		int num = cell.GetTableCell().GetStartBorderWidth() / 2;
		int b = cell.GetTableCell().GetEndBorderWidth() / 2;
		int num2 = num + b;
		int a = cell.GetTableCell().GetCellFormat().GetRightPadding();
		int num3 = cell.GetTableCell().GetCellFormat().GetLeftPadding();
		int val = cell.Width() - Math.Max(num3 + a, num2);
		return Math.Max(num, num3) + val;
	}

	/// <summary>
	/// Cell width minus the end half border, plus a correction when padding minus half border has
	/// opposite signs on the two sides, equal to the smaller magnitude. For example, width 3000,
	/// half borders 10 and 10 and paddings 0 and 50 give differences of -10 and 40, so the
	/// correction is 10 and the result 3000.
	/// </summary>
	private int ComputeCellRightLimit()
	{
		CellNode cell = (CellNode)Container();
		TableCellNode tableCell = cell.GetTableCell();
		int num = tableCell.GetStartBorderWidth() / 2;
		int num2 = tableCell.GetEndBorderWidth() / 2;
		int val = tableCell.GetCellFormat().GetLeftPadding();
		int val2 = tableCell.GetCellFormat().GetRightPadding();
		int num3 = 0;
		int num4 = val - num;
		int num5 = val2 - num2;
		if (num4 * num5 < 0)
		{
			num3 = Math.Min(Math.Abs(num4), Math.Abs(num5));
		}
		return cell.Width() - num2 + num3;
	}

	private LayoutRect OriginalBounds()
	{
		return originalBounds;
	}

	private LayoutRect WrapBounds()
	{
		return wrapBounds;
	}

	/// <summary>
	/// With a wrap polygon, the wrap bounds replace rect, moved by rect's offset from the original
	/// bounds. After AdjustForWrap, the distance margins are added unless a polygon left an empty
	/// rectangle in the body; body tables with a polygon get only the left and right distances,
	/// because top and bottom are zeroed.
	/// </summary>
	protected override LayoutRect ApplyWrapMargins(LayoutRect rect)
	{
		LayoutRect bounds = rect;
		if (Positioning().UsesWrapPolygon())
		{
			bounds = WrapBounds().Offset(rect.Left() - OriginalBounds().Left(), rect.Top() - OriginalBounds().Top());
		}
		bounds = bounds.AdjustForWrap(Positioning().GetWrapType(), ZenbeMex.Drawing.WrapType.Tight);
		if (!Positioning().UsesWrapPolygon() || (bounds.Height() > 0 && bounds.Width() > 0) || Container().GetOwner().GetStory().IsHeaderFooter())
		{
			int num = Positioning().GetDistanceTop();
			int num2 = Positioning().GetDistanceBottom();
			if (!Container().GetOwner().GetStory().IsHeaderFooter() && Positioning().UsesWrapPolygon())
			{
				num = 0;
				num2 = 0;
			}
			bounds = bounds.Inflate(Positioning().GetDistanceLeft(), num, Positioning().GetDistanceRight(), num2);
		}
		return bounds;
	}

	/// <summary>
	/// Advances through adjacent lines while the next link stays in the same container. The base
	/// comes from the effective line height, or in a rotated cell from the orientation: Upward uses
	/// the cell bottom space, and Downward and VerticalFarEast use the top offset. Merged lines add
	/// the line's style index; otherwise tables outside a cell add the container's Y offset.
	/// </summary>
	internal override int ComputeTopOffset()
	{
		LayoutNode2 line = OwnerTable().GetLine();
		while (line.GetAdjacentLine() != null && line.NextLink().GetContainer() == line.GetContainer())
		{
			line = line.GetAdjacentLine();
		}
		int num;
		if (!IsInRotatedCell())
		{
			num = TableHelper2.GetEffectiveHeight(line);
		}
		else
		{
			CellNode cell = (CellNode)Container();
			switch (cell.GetTableCell().GetCellFormat().GetOrientation())
			{
			case ZenbeMex.TextOrientation.Upward:
				num = ComputeCellBottomSpace();
				break;
			case ZenbeMex.TextOrientation.Downward:
			case ZenbeMex.TextOrientation.VerticalFarEast:
				num = cell.TopOffset;
				break;
			default:
				num = 0;
				break;
			}
		}
		if (TableHelper2.HasMerge(line))
		{
			return num + line.GetStyleIndex();
		}
		return num + (IsInCell() ? 0 : line.GetContainer().GetOffset().Y);
	}

	/// <summary>
	/// Outside a cell, a table that starts its line gets a zero-length span at the top of the
	/// line's style-data bounds.
	/// </summary>
	protected override Span GetStartPoint()
	{
		if (!IsInCell() && StartsLine())
		{
			int num = ((LinkedShape)Owner()).GetLine().GetStyleData().CurrentBounds().Top();
			int num2 = num;
			return new Span(num, num2);
		}
		return base.GetStartPoint();
	}

	/// <summary>
	/// Returns 0 unless the container is a cell. Otherwise the result is the cell content height
	/// minus the bottom of the owning row for a first merged cell, or of the cell's own row for any
	/// other cell.
	/// </summary>
	private int ComputeCellBottomSpace()
	{
		if (Container().Kind() != LayoutElementKinds.Cell)
		{
			return 0;
		}
		CellNode cell = (CellNode)Container();
		int num = TableLayoutMath.GetCellContentHeight(cell);
		ParagraphNode3 row = TableLayouter.GetOwningRow(cell);
		return num - ((cell.GetTableCell().GetPosition() == CellMergeType.First) ? row.GetBottom() : cell.GetRow().GetBottom());
	}

	protected override Point GetOffsetPoint(BoundsInfo shaper, bool leftToRight)
	{
		return shaper.GetPoint(FlowDirection.PastEndSkipParagraphMark, leftToRight);
	}

	/// <summary>
	/// Tables in a cell use the cell span. Otherwise the base span is adjusted. If an anchor frame
	/// is found, the start moves to the frame's left and the width is kept, so a span of 100 to 900
	/// with frame left 300 becomes 300 to 1100. A cell container that follows cell padding uses the
	/// padded cell edges. Otherwise a nonzero wrap shift moves the start while keeping the width,
	/// and outside headers/footers Left alignment adds the paragraph's left edge while Right
	/// alignment subtracts its right edge.
	/// </summary>
	protected override Span ComputeAnchorPoint()
	{
		if (IsInCell())
		{
			return ComputeCellAnchorPoint();
		}
		Span span = base.ComputeAnchorPoint();
		int num = span.BeginOffset();
		int num2 = span.EndOf();
		LayoutNode2 line = OwnerTable().GetLine();
		FloatingLayoutBase frame = FindAnchorFrame(line);
		if (frame != null)
		{
			int num3 = frame.CurrentBounds().Left();
			if (frame.LayoutKind() == 21595)
			{
				num3 += ((ParagraphNode3)frame.Anchor()).GetFirstCell().LeftOffset;
			}
			num2 += num3 - num;
			num = num3;
		}
		else
		{
			CellItem container = line.GetContainer();
			if (container.Kind() == LayoutElementKinds.Cell)
			{
				if (OwnerTable().FollowsCellPadding())
				{
					CellNode cell = (CellNode)container;
					int cellLeft = FloatingLayoutBase.GetAbsolutePosition(cell).X;
					num = cellLeft + cell.GetTableCell().GetCellFormat().GetLeftPadding();
					num2 = cellLeft + cell.Width() - cell.GetTableCell().GetCellFormat().GetRightPadding();
				}
			}
			else
			{
				int num4 = ComputeWrapShift(span.BeginOffset());
				if (num4 != 0)
				{
					int num5 = num2 - num;
					num = num4;
					num2 = num + num5;
				}
				if (!line.GetStory().IsHeaderFooter())
				{
					switch (Positioning().GetHorizontalAlignment())
					{
					case ZenbeMex.Drawing.HorizontalAlignment.Left:
						num += line.GetParagraphBox().ComputeLeftEdge();
						break;
					case ZenbeMex.Drawing.HorizontalAlignment.Right:
						num2 -= line.GetParagraphBox().ComputeRightEdge();
						break;
					}
				}
			}
		}
		return new Span(num, num2);
	}

	/// <summary>
	/// In an unrotated cell the start is the cell's left offset, or for right-to-left cells the
	/// larger of the right half border and left padding. The end is ComputeCellRightEdge, and a
	/// wrap shift moves both ends. In a rotated cell the span is a single point: the first line's
	/// effective height relative to the cell top, mapped by orientation.
	/// </summary>
	private Span ComputeCellAnchorPoint()
	{
		CellNode cell = (CellNode)OwnerTable().GetLine().GetContainer();
		int result;
		int result2;
		if (!cell.GetTableCell().IsTextRotated())
		{
			int num = TableLayoutMath.GetBorderWidth(cell.GetTableCell(), ZenbeMex.BorderType.Right) / 2;
			int num2 = cell.GetTableCell().GetCellFormat().GetLeftPadding();
			int num3 = cell.GetTableCell().IsRightToLeft() ? Math.Max(num, num2) : cell.LeftOffset;
			int num4 = ComputeCellRightEdge();
			int num5 = ComputeWrapShift(num3);
			if (num5 != 0)
			{
				int num6 = num4 - num3;
				num3 = num5;
				num4 = num3 + num6;
			}
			result = num3;
			result2 = num4;
		}
		else
		{
			int num7 = TableHelper2.GetEffectiveHeight(OwnerTable().GetLine().GetParagraphBox().GetFirstLine());
			num7 -= cell.TopOffset;
			switch (cell.GetTableCell().GetCellFormat().GetOrientation())
			{
			case ZenbeMex.TextOrientation.Upward:
				result = cell.LeftOffset + num7;
				break;
			case ZenbeMex.TextOrientation.Downward:
			case ZenbeMex.TextOrientation.VerticalFarEast:
				result = cell.GetExtent() - num7;
				break;
			default:
				result = 0;
				break;
			}
			result2 = result;
		}
		return new Span(result, result2);
	}

	/// <summary>
	/// Uses the style data of the outermost row enclosing the line through nested cells, or the
	/// line's own style data when it is not in a cell.
	/// </summary>
	private static FloatingLayoutBase FindAnchorFrame(LayoutNode2 cell)
	{
		ParagraphNode3 row = FindOutermostRow(cell);
		if (row != null)
		{
			return row.GetStyleData();
		}
		return cell.GetStyleData();
	}

	/// <summary>
	/// Climbs from cell to row to the row's container until the container is no longer a cell;
	/// returns null when the entity is not in a cell.
	/// </summary>
	private static ParagraphNode3 FindOutermostRow(LayoutEntity2 entity)
	{
		ParagraphNode3 row = null;
		CellItem container = entity.GetContainer();
		while (container.Kind() == LayoutElementKinds.Cell)
		{
			row = ((CellNode)container).GetRow();
			container = row.GetContainer();
		}
		return row;
	}

	private int ComputeRelativeX()
	{
		return ComputeHorizontalOrigin() - FloatingLayoutBase.GetAbsolutePosition(Container()).X;
	}

	/// <summary>
	/// Returns the table's absolute X unless the reference is Character on a non-special line. With
	/// legacy text info the last-child chain is walked: display elements set the flag, continuation
	/// shapes after one add their widths, and the walk stops at any other measurable, uncollapsed,
	/// non-separator item or at a display element once width was summed. The sum, or else the
	/// last-character position of the stopping item, is subtracted from the table X.
	/// </summary>
	internal int ComputeHorizontalOrigin()
	{
		if (Positioning().GetHorizontalRelativeTo() != ZenbeMex.Drawing.RelativeHorizontalPosition.Character)
		{
			Point point = FloatingLayoutBase.GetAbsolutePosition(OwnerTable());
			return point.X;
		}
		if (OwnerTable().GetLine().IsSpecialLine())
		{
			Point point = FloatingLayoutBase.GetAbsolutePosition(OwnerTable());
			return point.X;
		}
		int num = 0;
		if (OwnerTable().GetTextInfo().IsLegacy())
		{
			bool flag = false;
			int num2 = 0;
			LayoutEntity item = OwnerTable().GetLastChild();
			for (; item != null; item = item.GetLastChild())
			{
				if (item.IsDisplayElement())
				{
					if (num2 > 0)
					{
						break;
					}
					flag = true;
				}
				else if (item.IsMeasurable() && !item.IsCollapsed() && item.GetFontKind() != CharType.Separator)
				{
					LinkedShape shape = item as LinkedShape;
					if (shape == null || !shape.IsContinuation() || !flag)
					{
						break;
					}
					num2 += item.Width();
				}
			}
			num = ((num2 > 0) ? num2 : ((item != null) ? item.GetPositionAt(item.CharCount - 1) : 0));
		}
		Point point2 = FloatingLayoutBase.GetAbsolutePosition(OwnerTable());
		return point2.X - num;
	}

	private bool IsInRotatedCell()
	{
		return IsInCell() && ((CellNode)Container()).GetTableCell().IsTextRotated();
	}

	/// <summary>
	/// The start is 0 in a cell, the style index when the line has style data, or else the
	/// container's absolute Y. Headers/footers add the ascent; the body adds the exact or effective
	/// height plus the top minus the ascent, e.g. 500 + 240 + 20 - 180 = 580.
	/// </summary>
	private int ComputeVerticalBase()
	{
		LayoutNode2 line = OwnerTable().GetLine();
		int val;
		if (IsInCell())
		{
			val = 0;
		}
		else if (line.GetStyleData() != null)
		{
			val = line.GetStyleIndex();
		}
		else
		{
			val = FloatingLayoutBase.GetAbsolutePosition(line.GetContainer()).Y;
		}
		int b = line.GetAscent();
		int num;
		if (Container().GetStory().IsHeaderFooter())
		{
			num = b;
		}
		else
		{
			num = (line.HasExactHeight() ? line.GetExactHeight() : TableHelper2.GetEffectiveHeight(line));
			num += line.Top() - b;
		}
		return val + num;
	}

	internal LinkedShape OwnerTable()
	{
		return (LinkedShape)Owner();
	}

	/// <summary>
	/// Shifts left only, by the amount the outer right edge passes width; for example, width 5000
	/// and outer right 5300 give a shift of -300.
	/// </summary>
	internal void ShiftToFit(int width)
	{
		int num = CurrentBounds().OuterRight();
		int deltaX = width - num;
		if (deltaX < 0)
		{
			this.Shift(deltaX);
		}
	}

	/// <summary>
	/// True only for an active table that is outside a cell, follows text, allows overflow and lies
	/// in a header/footer, and whose bottom passes the page end position.
	/// </summary>
	internal bool ShouldExtendCell()
	{
		if (!IsActive())
		{
			return false;
		}
		if (IsInCell() || !IsFollowingText() || !Positioning().AllowsOverflow() || !OwnerTable().GetStory().IsHeaderFooter())
		{
			return false;
		}
		return CurrentBounds().Bottom() > OwnerTable().AsPage().EndPosition();
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool IsVisible()
	{
		// Frames in header/footer containers are hidden whatever the base returns.
		return base.IsVisible() && !Container().GetStory().IsHeaderFooter();
	}

	/// <summary>
	/// Returns 0 in headers/footers, when the table does not follow text, for empty or excluded
	/// lines, and when there is no grid. Otherwise it returns the largest right edge among active
	/// frames where subtracting the matching line or text rectangle from the wrap rectangle leaves
	/// pieces. Frames of the same paragraph are skipped only for section-break tables.
	/// </summary>
	private int ComputeWrapShift(int x)
	{
		LayoutNode2 line = OwnerTable().GetLine();
		if (line.GetStory().IsHeaderFooter() || !IsFollowingText())
		{
			return 0;
		}
		if (line.IsEmptyLine())
		{
			return 0;
		}
		if (GridBuilder.IsExcluded(line))
		{
			return 0;
		}
		GridBuilder grid;
		int val;
		Point point;
		if (IsInCell())
		{
			CellNode cell = (CellNode)line.GetParentContainer();
			grid = cell.GetGridBuilder(false);
			point = new Point(line.Left(), line.Top());
			val = cell.LeftOffset;
		}
		else
		{
			grid = line.AsPage().TrackerOrCreate(false);
			point = FloatingLayoutBase.GetAbsolutePosition(line);
			val = line.GetContainer().Left();
		}
		if (grid == null)
		{
			return 0;
		}
		int num = 0;
		int y = point.Y;
		int height = line.Height();
		int num2 = line.GetSpacing().Before();
		int num3 = line.GetSpacing().After();
		int num4 = y + num2;
		// Height left after the spacing before and after is clamped at 0, and collapsed lines use
		// height 1 for both rectangles.
		int num5 = Math.Max(0, height - num2 - num3);
		if (line.IsCollapsedLine())
		{
			height = 1;
			num5 = 1;
		}
		// Width is at least 1, so the rectangles never have zero or negative width when x is at or
		// past the line's X.
		int width = Math.Max(1, point.X - x);
		LayoutRect lineRect = new LayoutRect(x, y, width, height);
		LayoutRect textRect = new LayoutRect(x, num4, width, num5);
		int index = grid.StartIndex();
		while (index < grid.Frames().Count())
		{
			FloatingLayoutBase frame = grid.Frames().Get(index);
			if (frame.IsActive() && (line.GetParagraphBox() != GetFrameParagraph(frame) || !OwnerTable().IsSectionBreak()))
			{
				LayoutRect wrapRect = frame.WrapRectangle();
				LayoutRect rhs = frame.Positioning().UsesWrapPolygon() ? textRect : lineRect;
				LayoutRect[] rects = RectMath.Subtract(wrapRect, rhs);
				bool flag = rects != null && rects.Length != 0;
				bool flag2 = true;
				if (line.IsSpecialLine())
				{
					// On special lines a Square-wrapped frame counts only when its outer left is
					// within its wrap distance of the container left.
					flag2 = (wrapRect.OuterLeft() - val <= frame.WrapDistance() || frame.Positioning().GetWrapType() != ZenbeMex.Drawing.WrapType.Square);
				}
				if (flag & flag2)
				{
					int val2 = wrapRect.Right();
					if (val2 > num)
					{
						num = val2;
					}
				}
			}
			index++;
		}
		return num;
	}

	/// <summary>
	/// A table that is not inside a cell gets the fixed value 1073741823. In a cell the result is
	/// the page end minus either the container's absolute Y, when following text, or its
	/// header/footer offset plus the header distance. A header/footer table outside a cell gets the
	/// page end.
	/// </summary>
	protected override int GetAvailableHeight()
	{
		if (!IsInsideCell())
		{
			return 1073741823;
		}
		int result;
		if (IsInCell())
		{
			LayoutNode2 line = OwnerTable().GetLine();
			int val;
			if (IsFollowingText())
			{
				val = FloatingLayoutBase.GetAbsolutePosition(line.GetContainer()).Y;
			}
			else
			{
				int val2 = Page().GetMarker().GetPageSetup().GetHeaderDistance();
				val = LayoutEntity2.ComputeOffset(line.GetContainer(), Point.Empty, LayoutElementKinds.HeaderFooter, false, false).Y + val2;
			}
			result = Page().EndPosition() - val;
		}
		else if (Container().GetStory().IsHeaderFooter())
		{
			result = Page().EndPosition();
		}
		else
		{
			result = base.GetAvailableHeight();
		}
		return result;
	}

	/// <summary>
	/// A table that is not inside a cell gets int.MinValue, a table in a cell gets 0, and a
	/// header/footer table gets the page start.
	/// </summary>
	protected override int GetMinimumHeight()
	{
		if (!IsInsideCell())
		{
			return int.MinValue;
		}
		if (IsInCell())
		{
			return 0;
		}
		if (!Container().GetStory().IsHeaderFooter())
		{
			return base.GetMinimumHeight();
		}
		return Page().StartPosition();
	}

	/// <summary>
	/// Header/footer tables and tables for which ExceedsPageHeight holds are returned unclamped;
	/// any other table is clamped between shift and GetAvailableHeight.
	/// </summary>
	protected override int ClampToPage(int top, int shift)
	{
		if (Container().GetStory().IsHeaderFooter())
		{
			return top;
		}
		if (ExceedsPageHeight())
		{
			return top;
		}
		int marginTopBound = GetAvailableHeight();
		return FloatingLayoutBase.Clamp(top, shift, marginTopBound);
	}

	/// <summary>
	/// True only for a table in a top-level cell whose rows use an AtLeast height rule, whose cell
	/// lacks a visible top or bottom border, and whose row height is greater than the page's end
	/// position minus its start position.
	/// </summary>
	private bool ExceedsPageHeight()
	{
		CellNode cell = RootContainer().FindAncestor(LayoutElementKinds.Cell) as CellNode;
		if (cell == null)
		{
			return false;
		}
		if (cell.GetContainer().FindAncestor(LayoutElementKinds.Cell) != null)
		{
			return false;
		}
		if (cell.GetTableCell().Table().GetRowFormat().GetHeightRule() != ZenbeMex.HeightRule.AtLeast)
		{
			return false;
		}
		CellFormat2 format = cell.GetTableCell().GetCellFormat();
		if (format.GetBorders()[ZenbeMex.BorderType.Top] != null && !format.GetBorders()[ZenbeMex.BorderType.Top].IsNone() && format.GetBorders()[ZenbeMex.BorderType.Bottom] != null && !format.GetBorders()[ZenbeMex.BorderType.Bottom].IsNone())
		{
			return false;
		}
		int num = cell.GetTableCell().Table().GetRowFormat().GetHeight();
		PageNode page = cell.FindAncestor(LayoutElementKinds.Page) as PageNode;
		if (num <= page.EndPosition() - page.StartPosition())
		{
			return false;
		}
		return true;
	}

	private static ParagraphBox GetFrameParagraph(FloatingLayoutBase frame)
	{
		ParagraphBox paragraphBox = null;
		// Only frames of this class's layout kind yield a paragraph; any other frame gives null.
		if (frame.LayoutKind() == 25604)
		{
			paragraphBox = ((LinkedShape)frame.Owner()).GetBlockOwner();
		}
		return paragraphBox;
	}
}
