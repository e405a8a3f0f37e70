using System;
using System.Drawing;

internal sealed class BorderLayoutItem : LayoutElement
{
	/// <summary>
	/// Set only by the first constructor; items built with the second constructor keep false.
	/// </summary>
	private readonly bool isOuterBorder;

	private float indent;

	private BorderKind3 borderKind;

	/// <summary>
	/// Empty marks the bounds as not yet computed, so a genuinely empty result is recomputed on
	/// every call.
	/// </summary>
	private RectangleF cachedBounds = RectangleF.Empty;

	/// <summary>
	/// The border kind comes from the cell's merge position through InitBorderKind, which may throw
	/// for an unlisted position.
	/// </summary>
	internal BorderLayoutItem(CellNode d, bool e)
		: base(d)
	{
		isOuterBorder = e;
		InitBorderKind();
	}

	/// <summary>
	/// The kind is fixed to creFollow, and the item is shifted by the converted difference between
	/// e.ditk() and the source's adfd() coordinates. For example, if their agky values differ by
	/// 100, X drops by UnitConverter.dpqx(100).
	/// </summary>
	internal BorderLayoutItem(CellNode d, CellNode e)
		: base(d)
	{
		borderKind = BorderKind3.creFollow;
		SetX(GetX() - UnitConverter.dpqx(e.ditk().agky() - GetSource().adfd().agky()));
		SetY(GetY() - UnitConverter.dpqx(e.ditk().clcp() - GetSource().adfd().clcp()));
	}

	internal override void Layout(DocumentVisitor4 d)
	{
		// The visitor's aztd and azte calls always bracket this item. Children are laid out only
		// for creInCell or creFollow, so creAboveLine and creBelowLine items get just the two
		// bracketing calls.
		d.aztd(this);
		if (HasDrawableBorders())
		{
			LayoutChain(d, GetCellNode().eziq());
			LayoutItems(d, GetCellNode().ditf(false), int.MinValue);
		}
		d.azte(this);
	}

	internal override RectangleF Bounds => this.CachedBounds();

	internal RectangleF CachedBounds()
	{
		if (cachedBounds.IsEmpty)
		{
			cachedBounds = TableLayoutMath.GetContentBounds(GetCellNode());
		}
		return cachedBounds;
	}

	internal RectangleF GetAbsoluteBounds()
	{
		// Cached bounds are relative and are moved by the item's current X and Y, which the second
		// constructor may have shifted.
		RectangleF d = this.CachedBounds();
		return new RectangleF(d.X + GetX(), d.Y + GetY(), d.Width, d.Height);
	}

	internal bool HasShading()
	{
		return GetCellNode().dejy().IsTextRotated();
	}

	internal ZenbeMex.Shading CreateShading()
	{
		BorderCollection2 d = GetCellNode().dejy().GetCellFormat().bfbk();
		ZenbeMex.Shading e = new ZenbeMex.Shading();
		e.fikk(d.awhg());
		e.fike(d.awhh());
		e.Texture = d.awhf();
		return e;
	}

	internal CellNode GetCellNode() { return (CellNode)(object)GetSource(); }

	internal BorderKind3 GetBorderKind()
	{
		return borderKind;
	}

	internal bool HasDrawableBorders()
	{
		return GetBorderKind() == BorderKind3.creInCell || GetBorderKind() == BorderKind3.creFollow;
	}

	internal bool HasBorderPattern()
	{
		if (!(((CellNode)(object)GetSource()).ditk().agkv() > 0))
		{
			return false;
		}
		BorderKind3 d = GetBorderKind();
		// This range test relies on the declaration order of BorderKind3, so any kind declared
		// between creInCell and creBelowLine also counts.
		if (d >= BorderKind3.creInCell && d <= BorderKind3.creBelowLine)
		{
			return true;
		}
		return false;
	}

	internal static ZenbeMex.Border GetBorder(CellNode d, ZenbeMex.BorderType e)
	{
		TableCellNode @as = d.dejy();
		BorderLine x = GetBorderLine(e, d);
		// The flag passed to BorderBuilder is 16 when the table applies leading indent and 32
		// otherwise.
		LayoutElementKinds y = (LayoutElementKinds)(@as.Table().IsLeadingIndentApplied() ? 16 : 32);
		return BorderBuilder.cpfs(x, e, y);
	}

	internal static BorderLine GetBorderLine(ZenbeMex.BorderType d, CellNode e)
	{
		BorderLine x;
		CellMergeType y;
		bool @as;
		bool by;
		bool @do = e.dejy().Table().IsLeadingIndentApplied();
		// The cell format's border is the default. Top and Bottom always replace it, Left and
		// Right replace it only on the table edge, and any other side returns it unchanged.
		x = e.dejy().GetCellFormat().bfbl()[d];
		bool em = !e.adfe(LayoutElementKinds.Column | LayoutElementKinds.HeaderFooter | LayoutElementKinds.TextBox | LayoutElementKinds.Comment | LayoutElementKinds.Note).aqwy();
		y = e.dejy().GetPosition();
		switch (d)
		{
		case ZenbeMex.BorderType.Top:
			@as = e.ditk().doci() && !e.ditk().doco();
			by = y == CellMergeType.creFirstLastRowVertical || y == CellMergeType.creBandedRowVertical;
			x = ResolveEdgeBorder(d, e.dejy(), @as, by);
			break;
		case ZenbeMex.BorderType.Bottom:
			@as = e.ditk().docj() | em;
			by = y == CellMergeType.creFirstLastRowVertical || y == CellMergeType.creFirstLastRow;
			// A spanning cell's bottom border is forced to BorderLine.cade without consulting the
			// format.
			x = (IsSpanningBorder(e) ? BorderLine.cade : ResolveEdgeBorder(d, e.dejy(), @as, by));
			break;
		case ZenbeMex.BorderType.Left:
			// When cadv() holds for the format border on an indented table's leading edge, the
			// table's Vertical border is used instead.
			if (@do && x.cadv() && e.dejy().IsBeforeEdge())
			{
				x = e.dejy().Table().GetCellProperties().bojf()[ZenbeMex.BorderType.Vertical];
			}
			break;
		case ZenbeMex.BorderType.Right:
			if (@do && x.cadv() && e.dejy().IsTrailingEdge())
			{
				x = e.dejy().Table().GetCellProperties().bojf()[ZenbeMex.BorderType.Vertical];
			}
			break;
		}
		return x;
	}

	internal static bool IsSpanningBorder(CellNode d)
	{
		TableCellNode e = d.dejy();
		return e.Table().IsLeadingIndentApplied() && e.GetCellFormat().bfbd() < e.Table().GetLeftBorderCell().doch();
	}

	private static BorderLine ResolveEdgeBorder(ZenbeMex.BorderType d, TableCellNode e, bool x, bool y)
	{
		// Starting from cade when x is false and y true means the table fallback below is taken if
		// cade satisfies cadv(). The requested side is kept only when x is true and leading indent
		// is off; otherwise Horizontal is read. For example, x=false always reads Horizontal.
		BorderLine @as = ((!x && y) ? BorderLine.cade : e.GetCellFormat().bfbl()[d]);
		if (@as.cadv())
		{
			ZenbeMex.BorderType by = d;
			if (!x || e.Table().IsLeadingIndentApplied())
			{
				by = ZenbeMex.BorderType.Horizontal;
			}
			@as = e.Table().GetCellProperties().bojf()[by];
		}
		return @as;
	}

	private void InitBorderKind()
	{
		CellMergeType d = GetCellNode().dejy().GetPosition();
		switch (d)
		{
		case CellMergeType.creNone:
			borderKind = BorderKind3.creInCell;
			break;
		case CellMergeType.creFirstLastRow:
			borderKind = ((!GetCellNode().adfd().egyp()) ? BorderKind3.creAboveLine : BorderKind3.creInCell);
			break;
		case CellMergeType.creFirstLastRowVertical:
			borderKind = ((!GetCellNode().adfd().egyp()) ? BorderKind3.creAboveLine : BorderKind3.creBelowLine);
			break;
		case CellMergeType.creBandedRowVertical:
			borderKind = BorderKind3.creBelowLine;
			break;
		default:
			// The default case is reached by any merge position other than the four listed.
			throw new InvalidOperationException(StringTable2.Lookup(-2076982079));
		}
		TableCell e = GetCellNode().dejy().Table();
		// An above-line outer border becomes below-line when this table starts a vertical merge
		// that its previous cell does not.
		if (borderKind == BorderKind3.creAboveLine && e.HasVerticalMergeStart() && IsOuterBorder() && !e.dnwx() && !e.GetPreviousCell().HasVerticalMergeStart())
		{
			borderKind = BorderKind3.creBelowLine;
		}
		if (borderKind != BorderKind3.creAboveLine)
		{
			return;
		}
		// The first following sibling with agkv() > 0 ends the scan and keeps creAboveLine. An
		// earlier banded-vertical or egyp() sibling switches to creBelowLine. With no siblings,
		// the kind stays creAboveLine.
		for (TableCellNode next = GetCellNode().dejy().GetNextSibling(); next != null; next = next.GetNextSibling())
		{
			if (next.GetFirstCell().ditk().agkv() > 0)
			{
				break;
			}
			if (next.GetPosition() == CellMergeType.creBandedRowVertical || next.GetFirstCell().ditk().egyp())
			{
				borderKind = BorderKind3.creBelowLine;
				return;
			}
		}
	}

	internal bool IsOuterBorder()
	{
		return isOuterBorder;
	}

	/// <summary>
	/// The indent is only stored here and is never read elsewhere in this class.
	/// </summary>
	internal float GetIndent()
	{
		return indent;
	}

	internal void SetIndent(float d)
	{
		indent = d;
	}
}
