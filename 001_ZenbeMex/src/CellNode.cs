/*
 * Models one table cell in the layout tree, reading formatting from the TableCell that GetParent
 * returns and row geometry from the RowNode that Parent returns. A start value is cached with
 * int.MinValue meaning not yet computed. Borders, fill and outline collections are built lazily
 * and can be probed without creating them. Heights past the row top come from the bottoms of fill
 * or outline blocks. Rotated text gets a transform built around the content bounds, and merge
 * state decides line breaks, merged-up status and row ends.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.XAttr;

internal sealed class CellNode : LayoutItem4
{
	private TableLayout borders;

	private BlockCollection fillFormat;

	private BlockCollection outlineFormat;

	private int level;

	[System.Runtime.CompilerServices.SpecialName]
	internal override DocumentPartKinds GetNodeType()
	{
		return DocumentPartKinds.Cell;
	}

	internal override void ReleaseChildren()
	{
		// Does nothing unless the cell has a row and that row is split; then every child of the
		// row is removed from it and also detached from its own parent.
		if (GetRow() == null || !GetRow().IsSplit())
		{
			return;
		}
		CompositeNode5 row = GetRow();
		foreach (LayoutEntity item in GetRow().GetChildRange(null, null))
		{
			row.RemoveChild(item, true);
			item.GetParent().Detach(item);
		}
	}

	internal override int LeftMargin => BorderMeasure.GetLeftPadding(GetStyle());

	internal override int ChildCount => GetRow().GetTop();

	internal override int RightMargin => BorderMeasure.GetRightPadding(GetStyle());

	internal override int Height => GetRow().GetRowHeight();

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsEndOfRow()
	{
		return GetStyle().IsRightToLeft();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetChildCount()
	{
		return Parent().Spacing;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetCachedStart()
	{
		// int.MinValue marks an unset start, so the first read computes it through BorderMeasure
		// and later reads return the stored value.
		if (base.GetCachedStart() == int.MinValue)
		{
			base.SetCachedStart(BorderMeasure.ComputeStart(this));
		}
		return base.GetCachedStart();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override void SetCachedStart(int value)
	{
		// Storing any start, including a computed one, also resets the layout order to 0.
		SetLayoutOrder(0);
		base.SetCachedStart(value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetLayoutWidth()
	{
		// Floating cells and cells whose TableCell has a previous sibling take no width of their
		// own.
		if (IsFloating() || GetStyle().GetPreviousSibling() != null)
		{
			return 0;
		}
		return BorderMeasure.ComputeWidth(this);
	}

	internal void SyncHeight()
	{
		SetCachedStart(GetRow().Height());
		// For a split cell that is its row's first child, or for any spanned cell, the merged cell
		// found by the layout engine also gets its start recomputed from its own height.
		if (ShouldBreakLine())
		{
			CellNode cell = LayoutEngine2.FindMergedCell(this);
			if (cell != null)
			{
				cell.SetCachedStart(BorderMeasure.ComputeHeight(cell));
			}
		}
	}

	internal override LayoutEntity CloneNode()
	{
		CellNode obj = (CellNode)base.CloneNode();
		// With these nulled, the clone's GetFillFormat and GetBorders build new instances rather
		// than returning the source's.
		obj.fillFormat = null;
		obj.borders = null;
		return obj;
	}

	internal int GetLevel()
	{
		return level;
	}

	internal void SetLevel(int value)
	{
		level = value;
	}

	internal bool HasContinuation()
	{
		if (!GetVisible() || GetDocumentNode() == null || GetStyle() == null || GetStyle().GetTableStyle() == null)
		{
			return false;
		}
		if (!GetDocumentNode().IsVerticalLayout())
		{
			return GetStyle().GetTableStyle().IsRepeated();
		}
		return false;
	}

	internal void ApplyFormatting(bool applyWidth)
	{
		SetX(GetStyle().GetLeadingOffset());
		if (applyWidth)
		{
			SetWidth(GetStyle().GetCachedWidth());
		}
		// This value differs from int.MinValue, so GetCachedStart keeps it instead of recomputing.
		SetCachedStart(1073741823);
		if (IsEndOfRow())
		{
			SetX(SpacingHelper.GetRightToLeftOffset(this));
		}
	}

	internal void RemoveFromParent()
	{
		GetLayoutDocument().Unregister(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	[KeepName]
	internal override TableCell GetStyle()
	{
		return (TableCell)GetParent();
	}

	[KeepName]
	internal CellNode GetPreviousSibling()
	{
		return (CellNode)NextSibling();
	}

	[KeepName]
	internal CellNode GetNextSibling()
	{
		return (CellNode)PreviousSibling();
	}

	[System.Runtime.CompilerServices.SpecialName]
	[KeepName]
	internal override RowNode GetRow()
	{
		return (RowNode)Parent();
	}

	internal TableLayout GetBorders()
	{
		return EnsureBorders(true);
	}

	internal TableLayout EnsureBorders(bool create)
	{
		// With create false this only probes and returns null when the borders were never built;
		// the fill and outline pairs below work the same way.
		if (borders == null && create)
		{
			borders = new TableLayout(this);
		}
		return borders;
	}

	internal BlockCollection GetFillFormat()
	{
		return EnsureFillFormat(true);
	}

	internal BlockCollection EnsureFillFormat(bool create)
	{
		if (fillFormat == null && create)
		{
			fillFormat = new BlockCollection();
		}
		return fillFormat;
	}

	internal BlockCollection GetOutlineFormat()
	{
		return EnsureOutlineFormat(true);
	}

	internal BlockCollection EnsureOutlineFormat(bool create)
	{
		if (outlineFormat == null && create)
		{
			outlineFormat = new BlockCollection();
		}
		return outlineFormat;
	}

	internal int ComputeLayoutHeight()
	{
		int y = GetRow().GetTop();
		// Passes the fill collection without creating it, so a cell with no fill yields 0; the
		// empty rectangle turns off the intersection filter.
		return ComputeOverflow(EnsureFillFormat(false), Rectangle.Empty, y);
	}

	internal int ComputeHeightWithin(Rectangle area)
	{
		// Only valid outline blocks that intersect area count, measured from the area's top edge.
		return ComputeOverflow(BlockCollection.FilterValid(EnsureOutlineFormat(false)), area, area.Y);
	}

	private static int ComputeOverflow(IEnumerable<EditContext> blocks, Rectangle area, int top)
	{
		if (blocks == null)
		{
			return 0;
		}
		bool flag = !area.IsEmpty;
		// Starting at int.MinValue lets the no-match case fall through to 0. Example: bottoms 120
		// and 150 with top 100 give 50; bottoms all at or above 100 give 0.
		int num = int.MinValue;
		foreach (EditContext item in blocks)
		{
			if (!flag || item.GetBounds(true).IntersectsWith(area))
			{
				// Blocks whose owner uses vertical layout are measured by their vertical extent.
				int num2 = (item.GetOwner().GetDocumentNode().IsVerticalLayout() ? item.GetVerticalExtent().GetBottom() : item.GetExtent().GetBottom());
				num = System.Math.Max(num, num2);
			}
		}
		if (num <= top)
		{
			return 0;
		}
		return num - top;
	}

	internal bool IsFloating()
	{
		return GetStyle().IsFloating();
	}

	[KeepName]
	internal bool IsMergedUp()
	{
		switch (GetStyle().GetMergeState())
		{
		case CellKind.None:
		case CellKind.Single:
			return false;
		default:
			return Parent().IsLastChild();
		}
	}

	internal void UpdateWidth(int contentWidth)
	{
		// Example: content 100 with left margin 5 and right margin 7 gives 112.
		int num = contentWidth + RightMargin + LeftMargin;
		if (Width() != num && !HasNoChildren())
		{
			// The new width is applied only for the update and relayout; afterwards the previous
			// width and X are restored.
			int num2 = Width();
			SetWidth(num);
			int a = X();
			LayoutUpdater2.Update(this);
			LayoutEngine2.Relayout(this, true);
			SetWidth(num2);
			SetX(a);
		}
	}

	internal AffineMatrix GetTransform(AffineMatrix matrix, bool visual)
	{
		// The input matrix is cloned, not changed; rotations are appended, so they act after any
		// transform already in it.
		AffineMatrix obj = ((matrix == null) ? new AffineMatrix() : matrix.Clone());
		RectangleF rectangleF = BorderMeasure.GetContentBounds(this);
		TextOrientation textOrientation = GetStyle().GetFormat().GetOrientation();
		switch (textOrientation)
		{
		case TextOrientation.Downward:
		case TextOrientation.VerticalFarEast:
			PointF point = new PointF(rectangleF.X, rectangleF.Y);
			// Rotates 90 degrees about the content's top-left corner, then shifts right by the
			// content width; Upward uses -90 and a downward shift by the height, and other
			// orientations return the matrix unchanged.
			obj.RotateAt(90f, point, MatrixOrder.Append);
			obj.Translate(rectangleF.Width, 0f, MatrixOrder.Append);
			break;
		case TextOrientation.Upward:
			PointF point2 = new PointF(rectangleF.X, rectangleF.Y);
			obj.RotateAt(-90f, point2, MatrixOrder.Append);
			obj.Translate(0f, rectangleF.Height, MatrixOrder.Append);
			break;
		}
		return obj;
	}

	[KeepName]
	internal bool ShouldBreakLine()
	{
		switch (GetStyle().GetMergeState())
		{
		case CellKind.Split:
			return Parent().IsFirstChild();
		case CellKind.Spanned:
			return true;
		default:
			return false;
		}
	}

	internal bool HasEmptyEnd()
	{
		if (GetStyle().GetPreviousSibling() != null)
		{
			return !GetRow().IsLastChild();
		}
		return false;
	}

	[KeepName]
	public bool IsLastInRow()
	{
		if (GetStyle().GetMergeState() == CellKind.Single)
		{
			// Only single-state cells can be last in row; the result is true when the grandparents
			// reached through Parent and GetParent differ.
			return !ReferenceEquals(Parent().GetParent(), GetParent().GetParent());
		}
		return false;
	}

	private GroupShape4 CreateGroupShape(List<LayoutNode2> nodes)
	{
		GroupShape4 shape = new GroupShape4(null);
		shape.SetTransform(GetTransform(shape.GetTransform(), false));
		shape.AddRange(nodes);
		return shape;
	}
}
