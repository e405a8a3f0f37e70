/// <summary>
/// Lays out a shape-like node as a span. It keeps the shape info built from the node, a child
/// collection and an extra object that are created only when asked for, and previous/next links
/// that chain spans into linked text boxes. Size and position members branch on the node's wrap and
/// relative-position settings: inline shapes use the base results, while cell positions walk up to
/// the outermost table row. Copying has two steps: KUiiFL3 clones this span's own state, and
/// KUiiFdr later rebuilds the next/previous links through the dictionary of originals to copies.
/// </summary>
internal sealed class oUi : KUi, yd, EUJ
{
	internal oUi(ZenbeMex.Node node)
	{
		// Starts at -1; KUiiFL3 carries the value over to copies unchanged.
		dzn = -1;
		dzl = UUq.t(node);
		// dzl must be assigned on the line above first, because GetShapeInfo only returns that
		// field.
		GetShapeInfo().UUqiFn(this);
	}

	static oUi()
	{
		m = new oU5();
	}

	internal override int d => 1;

	[System.Runtime.CompilerServices.SpecialName]
	internal override int OU5iFl()
	{
		// Inline shapes keep the base result; every other wrap type returns Z3() plus dK().
		if (nr().V().z() == ZenbeMex.Drawing.WrapType.Inline)
		{
			return base.OU5iFl();
		}
		return Z3() + dK();
	}

	internal override int v => Ru.C((float)GetShapeInfo().d);

	internal override int c
	{
		get
		{
			if (KUiiFw())
			{
				// The parent's OU5iFz is clamped at zero, so a negative parent width gives 0.
				return System.Math.Max(0, OU5iFg().OU5iFz());
			}
			return Ru.C(GetShapeInfo().v);
		}
	}

	internal override int t => base.M + O();

	[System.Runtime.CompilerServices.SpecialName]
	internal override int KUiiFh3()
	{
		if (KUiiFx())
		{
			// When KUiiFx is true the height is zero, skipping every other term.
			return 0;
		}
		// The base height counts only when cr().JK() is nonzero; for example, with KUiiFw true, JK
		// zero and O() at 100, the result is 2500 + 0 + 100 = 2600.
		int baseHeight = ((cr().JK() == 0) ? 0 : base.KUiiFh3());
		return GetExtraHeight() + baseHeight + O();
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool KUiiFj()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ZenbeMex.StoryType KUiiFQK()
	{
		return ZenbeMex.StoryType.Textbox;
	}

	internal override int n => 25604;

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool KUiiFg3()
	{
		return !nr().V().E();
	}

	internal override bool B => KUiiFXK() == (fU0)5121;

	internal override dUi KUiiFEK(bool create)
	{
		// Creates the collection only when create is true; with create false, a missing collection
		// comes back as null.
		if (dzm == null && create)
		{
			dzm = new dUi(this);
		}
		return dzm;
	}

	internal override KUi KUiiFL3()
	{
		// The copy is built from the same node, so it gets its own new shape info; next/previous
		// links are left for KUiiFdr to rebuild.
		oUi copy = new oUi(GetNode());
		copy.KK(mK());
		copy.dzn = dzn;
		copy.JUZiFB(JUZiFn());
		if (dzm != null)
		{
			// The child collection is cloned with the copy as its owner.
			copy.dzm = dzm.B(copy);
		}
		KUiiFsK(copy);
		return copy;
	}

	internal override void KUiiFdr(System.Collections.Generic.IDictionary<KUi, KUi> d, KUi v)
	{
		base.KUiiFdr(d, v);
		oUi original = (oUi)v;
		if (original.GetNext() != null)
		{
			// If the original's next span has no oUi copy in d, the links on this copy stay unset.
			oUi next = lE.d(d, original.GetNext()) as oUi;
			if (next != null)
			{
				SetNext(next);
				next.SetPrevious(this);
			}
		}
	}

	internal override System.Drawing.Point OU5iFW()
	{
		// When E() is set, the position comes from the anchor found by OUJ.N, and a missing anchor
		// gives Point.Empty.
		if (nr().V().E())
		{
			OUJ anchor = OUJ.N(this);
			if (anchor == null)
			{
				return System.Drawing.Point.Empty;
			}
			return anchor.V3();
		}
		return base.OU5iFW();
	}

	internal System.Drawing.PointF GetCellOffset(rUQ cell)
	{
		// Returns Empty in four cases: cell is Z(), HU5iFI is false, there is no enclosing row, or
		// the row's s() is false.
		if ((object)cell == Z())
		{
			return System.Drawing.PointF.Empty;
		}
		if (!JUZiFn().HU5iFI())
		{
			return System.Drawing.PointF.Empty;
		}
		qUQ row = FindOutermostRow(this);
		if (row == null)
		{
			return System.Drawing.PointF.Empty;
		}
		if (!row.JUZiFK().s())
		{
			return System.Drawing.PointF.Empty;
		}
		ZenbeMex.Drawing.RelativeHorizontalPosition horizontal = nr().V().W();
		ZenbeMex.Drawing.RelativeVerticalPosition vertical = nr().V().Z();
		// X uses the cell offset when the shape is anchored in the cell or is placed relative to a
		// column. Y uses it when anchored or placed relative to a line or paragraph. For example,
		// Page/Line without a cell anchor gives (0, the converted cell Y).
		bool useX = IsAnchoredInCell() || horizontal == ZenbeMex.Drawing.RelativeHorizontalPosition.Column;
		bool useY = IsAnchoredInCell() || vertical == ZenbeMex.Drawing.RelativeVerticalPosition.Line || vertical == ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph;
		float offsetX = Ru.C3(useX ? cell.j().X : 0);
		float offsetY = Ru.C3(useY ? cell.j().Y : 0);
		return new System.Drawing.PointF(offsetX, offsetY);
	}

	internal static bool IsMarkedShape(KUi span)
	{
		if (span == null)
		{
			return false;
		}
		// Any other span type returns false here, before the cast below.
		if (25604 != span.n)
		{
			return false;
		}
		return ((oUi)span).GetShapeInfo().UUqiFI();
	}

	private static qUQ FindOutermostRow(OU5 start)
	{
		OU5 current = start;
		qUQ row = null;
		// Each pass finds the nearest row above the current node and then continues from that
		// row's parent, so the last row found is the outermost. With no row above, the result is
		// null.
		do
		{
			current = current.OU5iFa(aUQ.Row);
			if (current != null)
			{
				row = (qUQ)current;
				current = current.OU5iFg();
			}
		}
		while (current != null);
		return row;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool KUiiFw()
	{
		return nr().e();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool KUiiFz()
	{
		ZenbeMex.Drawing.WrapType wrapType = nr().V().z();
		// Through, Tight, Square and TopBottom return true; every other wrap type returns false.
		if (wrapType != ZenbeMex.Drawing.WrapType.Through && wrapType != ZenbeMex.Drawing.WrapType.Tight && wrapType != ZenbeMex.Drawing.WrapType.Square)
		{
			return wrapType == ZenbeMex.Drawing.WrapType.TopBottom;
		}
		return true;
	}

	internal bool IsAnchoredInCell()
	{
		vUQ position = nr().V();
		// The containing node must be a cell, plus one of four conditions: nr().g(),
		// character-relative horizontal placement, line-relative vertical placement, or N().h3().
		return OU5iFn3().t().OU5iFu() == aUQ.Cell && (nr().g() || position.W() == ZenbeMex.Drawing.RelativeHorizontalPosition.Character || position.Z() == ZenbeMex.Drawing.RelativeVerticalPosition.Line || ((JUZ)this).N().h3());
	}

	internal ZenbeMex.Node GetNode()
	{
		return GetShapeInfo().UUqiFm();
	}

	internal oUi GetPrevious()
	{
		return dzo;
	}

	internal void SetPrevious(oUi previous)
	{
		dzo = previous;
	}

	internal oUi GetNext()
	{
		return dzp;
	}

	internal void SetNext(oUi next)
	{
		dzp = next;
	}

	internal oUi GetFirstInChain()
	{
		oUi first = this;
		// Follows the previous links to the head; a span with no previous span returns itself.
		while (first.GetPrevious() != null)
		{
			first = first.GetPrevious();
		}
		return first;
	}

	internal override void OU5iFb()
	{
		base.OU5iFb();
	}

	string EUJ.v => GetShapeInfo().UUqiFA();

	string EUJ.d => GetShapeInfo().UUqiFr();

	string EUJ.c => GetShapeInfo().UUqiFL();

	internal UUq GetShapeInfo()
	{
		return dzl;
	}

	internal GUQ GetOrCreateExtra()
	{
		return GetExtra(create: true);
	}

	internal void SetExtra(GUQ extra)
	{
		dzq = extra;
	}

	internal bool IsLinkedTextBox()
	{
		if (!(GetNode() is ZenbeMex.Drawing.Shape shape))
		{
			return false;
		}
		// A span counts as linked if the shape info flag is set or it has either neighbour; for
		// DML shapes, a linked result also calls shape.P().
		bool linked = GetShapeInfo().UUqiFY() || GetPrevious() != null || GetNext() != null;
		if (linked && shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Dml)
		{
			shape.P();
		}
		return linked;
	}

	internal bool IsInsideShape()
	{
		return GetNode().GetAncestor(ZenbeMex.NodeType.Shape) != null;
	}

	internal bool HasLinkedTextBox()
	{
		if (!IsLinkedTextBox())
		{
			// Passing null makes the search stop at the first linked descendant.
			return CollectLinkedTextBoxes(this, null);
		}
		return true;
	}

	private int GetExtraHeight()
	{
		if (!KUiiFw())
		{
			return 0;
		}
		return 2500;
	}

	internal static bool CollectLinkedTextBoxes(oUi span, System.Collections.Generic.IDictionary<EUe, oUi> found)
	{
		// Returns false at once when span.l() is true.
		if (span.l())
		{
			return false;
		}
		if (span.GetNode().NodeType == ZenbeMex.NodeType.GroupShape)
		{
			bool isDml = false;
			if (span.GetNode() is ZenbeMex.Drawing.ShapeBase { MarkupLanguage: ZenbeMex.Drawing.ShapeMarkupLanguage.Dml })
			{
				isDml = true;
			}
			// The child collection is created on demand only for DML groups.
			dUi children = span.KUiiFEK(isDml);
			children.X().t();
			while (children.X().g() && !children.X().T())
			{
				// With found null, the search stops at the first hit. With a dictionary, it walks
				// every child to fill it, and the group itself still returns false.
				if (CollectLinkedTextBoxes((oUi)children.X().B(), found) && found == null)
				{
					return true;
				}
			}
		}
		else if (span.GetPrevious() != null || span.GetShapeInfo().UUqiFY())
		{
			if (found != null)
			{
				// IDictionary.Add throws if the same node is already a key.
				found.Add((EUe)span.GetNode(), span);
			}
			return true;
		}
		return false;
	}

	internal GUQ GetExtra(bool create)
	{
		// Created only when create is true, in the same way as KUiiFEK.
		if (dzq == null && create)
		{
			dzq = new GUQ(this);
		}
		return dzq;
	}

	internal bool IsPlainOfficeMath()
	{
		if (GetNode().NodeType != ZenbeMex.NodeType.OfficeMath)
		{
			return false;
		}
		ZenbeMex.Math.OfficeMath math = (ZenbeMex.Math.OfficeMath)GetNode();
		// Plain means the math node has neither K() nor T() set.
		return !(math.K() || math.T());
	}

	int yd.d
	{
		get
		{
			// A value stored through the setter takes priority over nr().N() from then on.
			if (b != null)
			{
				return (int)b;
			}
			return nr().N();
		}
		set
		{
			b = value;
		}
	}
}
