/*
 * Builds a tree of math layout objects by walking a math region of a document with a visitor.
 * BuildMathLayout is the entry point: it creates the shared context, builds a root (merging
 * consecutive math paragraphs into one root where needed), and then fixes the root's bounds.
 * During the walk, each math start pushes a new object and each math end pops one, so `current` is
 * always the innermost open object. Runs, line breaks, shapes and check boxes are appended to that
 * object. Field results are walked in place, with fdid called at each field start and fdie at its
 * separator or end.
 */
using System.Collections.Generic;

internal sealed partial class LayoutBuildingVisitor : ZenbeMex.DocumentVisitor
{
	/// <summary>
	/// The innermost open math object, which receives every appended child.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private FormFieldBase current;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private MathContext context;

	/// <summary>
	/// Open math objects with the root at the bottom; VisitOfficeMathEnd restores current from the
	/// top.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Stack<FormFieldBase> stack = new System.Collections.Generic.Stack<FormFieldBase>();

	public override ZenbeMex.VisitorAction VisitOfficeMathStart(ZenbeMex.Math.OfficeMath officeMath)
	{
		// The previous current is passed in as the parent argument, and the new object then
		// becomes current.
		current = MathObjectBuilder.CreateMathObject(officeMath, current, context);
		stack.Push(current);
		return ZenbeMex.VisitorAction.Continue;
	}

	public override ZenbeMex.VisitorAction VisitOfficeMathEnd(ZenbeMex.Math.OfficeMath officeMath)
	{
		// Peek throws on an empty stack, so the root pushed by BuildRoot or MergeParagraphs must
		// stay beneath every object pushed by VisitOfficeMathStart.
		stack.Pop();
		current = stack.Peek();
		return ZenbeMex.VisitorAction.Continue;
	}

	public override ZenbeMex.VisitorAction VisitRun(ZenbeMex.Run run)
	{
		// While fdif() is true the run adds nothing. A line break goes into current.bcqn() when
		// run.fhgc() holds and that object exists; otherwise it goes into current.
		if (!fdif())
		{
			if (run.Text == ZenbeMex.ControlChar.LineBreak)
			{
				if (run.fhgc() && current.bcqn() != null)
				{
					current.bcqn().aclu(new NoOpContainer(context));
				}
				else
				{
					current.aclu(new NoOpContainer(context));
				}
			}
			else
			{
				// Other text is split by bqwk, using the run's ym property, into layouts that are
				// appended in order.
				foreach (MathTextLayout item in bqwk(run.Text, run.fgfd(ContentKey.ym)))
				{
					current.aclu(item);
				}
			}
		}
		return ZenbeMex.VisitorAction.Continue;
	}

	public override ZenbeMex.VisitorAction VisitShapeStart(ZenbeMex.Drawing.Shape shape)
	{
		current.aclu(new agz(context, current.bcry(), shape.feup(), shape));
		return ZenbeMex.VisitorAction.Continue;
	}

	public override ZenbeMex.VisitorAction VisitFieldStart(ZenbeMex.Fields.FieldStart fieldStart)
	{
		// A check-box form field becomes a CheckBoxShape and any other field has its result
		// walked. In both cases fdid follows, paired with fdie at the separator or, when there is
		// none, at the field end.
		if (fieldStart.FieldType == ZenbeMex.Fields.FieldType.FieldFormCheckBox)
		{
			current.aclu(new CheckBoxShape(context, current.bcry(), fieldStart.fgfg(), fieldStart.ffqv()));
		}
		else
		{
			this.WalkFieldResult(fieldStart);
		}
		fdid();
		return ZenbeMex.VisitorAction.Continue;
	}

	private void WalkFieldResult(ZenbeMex.Fields.FieldStart fieldStart)
	{
		ZenbeMex.Fields.Field field = fieldStart.GetField();
		// There is no walk when ffdk() holds, or when the result range is absent, sits at a
		// structure boundary or spans a single node.
		if (field.ffdk())
		{
			return;
		}
		NodeRange range = field.ffcp();
		if (range == null || range.IsAtStructureBoundary() || range.IsSingleNodeRange())
		{
			return;
		}
		range.WalkRange(this, new RangeVisitorAdapter(range, false), VisitOptions.bmgc);
	}

	public override ZenbeMex.VisitorAction VisitFieldSeparator(ZenbeMex.Fields.FieldSeparator fieldSeparator)
	{
		fdie();
		return ZenbeMex.VisitorAction.Continue;
	}

	public override ZenbeMex.VisitorAction VisitFieldEnd(ZenbeMex.Fields.FieldEnd fieldEnd)
	{
		// Fields without a separator get their fdie call here instead.
		if (!fieldEnd.HasSeparator)
		{
			fdie();
		}
		return ZenbeMex.VisitorAction.Continue;
	}

	internal FormFieldBase BuildMathLayout(ZenbeMex.Math.OfficeMath officeMath)
	{
		context = new MathContext(officeMath.Document);
		// When fhes() holds and fkws is an OMathPara, a bare FormFieldBase is returned with no
		// walk, no bounds handling and no bcqg call.
		if (officeMath.fhes() && IsMathParagraph(((ZenbeMex.Node)officeMath).fkws))
		{
			return new FormFieldBase(context, officeMath);
		}
		BuildRoot(officeMath);
		current.bcpx();
		// An empty result with bcrx() true gets a square box whose side comes from dosg of the
		// outline level.
		if (current.bcrx() && current.bcsb().IsEmpty)
		{
			float size = (float)UnitConverter4.dosg(officeMath.fhfd().OutlineLevel());
			current.bcpx(new System.Drawing.RectangleF(0f, 0f, size, size));
		}
		// The height is raised to bcrk. For example, height 10 and bcrk 14 give an offset of 4:
		// fjwz grows by 4, the box moves up 4 and becomes 14 tall, and a translation of 4 is
		// prepended to the transform, which is created first if absent.
		if (current.bcsb().Height < current.bcrk())
		{
			System.Drawing.RectangleF bounds = current.bcsb();
			float offset = current.bcrk() - bounds.Height;
			current.fjwz += offset;
			current.bcpx(new System.Drawing.RectangleF(bounds.X, bounds.Y - offset, bounds.Width, current.bcrk()));
			if (current.bcqs().aifb() == null)
			{
				current.bcqs().aifb(new AffineMatrix());
			}
			current.bcqs().aifb().Translate(0f, offset, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		}
		current.bcqg();
		return current;
	}

	private void BuildRoot(ZenbeMex.Math.OfficeMath officeMath)
	{
		// Without fhes(), the root is built from a new OfficeMath over an empty OMathObject
		// instead of from officeMath.
		ZenbeMex.Math.OfficeMath source = (officeMath.fhes() ? officeMath : new ZenbeMex.Math.OfficeMath(officeMath.Document, new OMathObject()));
		// When officeMath and its fkwr are both math paragraphs, they are merged under one root.
		// Otherwise the root gets the available width and officeMath is walked.
		if (IsMathParagraph(officeMath) && IsMathParagraph(((ZenbeMex.Node)officeMath).fkwr))
		{
			FormFieldBase root = MathObjectBuilder.CreateMathObject(source, null, context);
			current = MergeParagraphs(officeMath, root);
			stack.Push(current);
			return;
		}
		current = MathObjectBuilder.CreateMathObject(source, null, context);
		stack.Push(current);
		current.bcqa(GetAvailableWidth(officeMath));
		officeMath.Accept(this);
	}

	private static bool IsMathParagraph(ZenbeMex.Node node)
	{
		return node != null && node.NodeType == ZenbeMex.NodeType.OfficeMath && (node as ZenbeMex.Math.OfficeMath).MathObjectType == ZenbeMex.Math.MathObjectType.OMathPara;
	}

	private FormFieldBase MergeParagraphs(ZenbeMex.Math.OfficeMath officeMath, FormFieldBase target)
	{
		// officeMath is built and walked on its own stack entry, and its content is then moved
		// into target.
		current = MathObjectBuilder.CreateMathObject(officeMath, null, context);
		stack.Push(current);
		current.bcqa(GetAvailableWidth(officeMath));
		officeMath.Accept(this);
		// An empty target takes current's first child whole; otherwise the leaf's children are
		// moved into target's leaf.
		if (target.bcqt().Count == 0)
		{
			target.aclu(current.bcqt()[0]);
		}
		else
		{
			FormFieldBase source = FindSingleChild(current);
			FormFieldBase destination = FindSingleChild(target);
			// If either side lacks a single-child chain, merging stops here and later paragraphs
			// along fkwr are not visited.
			if (destination == null || source == null)
			{
				return target;
			}
			foreach (FormFieldBase item in source.bcqt())
			{
				destination.aclu(item);
			}
		}
		// Recurses along fkwr while the next node is still a math paragraph, always merging into
		// the same target.
		if (IsMathParagraph(((ZenbeMex.Node)officeMath).fkwr))
		{
			MergeParagraphs(((ZenbeMex.Node)officeMath).fkwr as ZenbeMex.Math.OfficeMath, target);
		}
		return target;
	}

	private static FormFieldBase FindSingleChild(FormFieldBase parent)
	{
		// Descends through OMathPara objects with exactly one child until it reaches a child with
		// bcsa() true; any other shape gives null.
		if (parent.bcrt() != ZenbeMex.Math.MathObjectType.OMathPara || parent.bcqt().Count != 1)
		{
			return null;
		}
		FormFieldBase child = parent.bcqt()[0];
		if (child.bcsa())
		{
			return child;
		}
		return FindSingleChild(child);
	}

	private static float GetAvailableWidth(ZenbeMex.Math.OfficeMath officeMath)
	{
		ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)officeMath.GetAncestor(ZenbeMex.NodeType.Cell);
		ZenbeMex.Section section = (ZenbeMex.Section)officeMath.GetAncestor(ZenbeMex.NodeType.Section);
		float width;
		// Inside a cell, the width is the cell width less both paddings, e.g. 200 − 5 − 5 = 190.
		// Outside a cell it is the column width when the section has several text columns, else
		// fhki(). It is NaN with neither a cell nor a section. The paragraph indent, converted by
		// doso, is then subtracted.
		if (cell != null)
		{
			ZenbeMex.Tables.CellFormat cellFormat = cell.CellFormat;
			width = (float)(cellFormat.Width - cellFormat.LeftPadding - cellFormat.RightPadding);
		}
		else
		{
			if (section == null)
			{
				return float.NaN;
			}
			width = ((section.PageSetup.TextColumns.Count > 1) ? ((float)section.PageSetup.TextColumns.Width) : section.PageSetup.fhki());
		}
		float indent = GetParagraphIndent(officeMath);
		width -= (float)UnitConverter4.doso(indent);
		return width;
	}

	private static float GetParagraphIndent(ZenbeMex.Math.OfficeMath officeMath)
	{
		float indent;
		ZenbeMex.DocumentBase document = officeMath.ParentParagraph.Document;
		ParagraphFormat3 paragraphFormat = officeMath.ParentParagraph.fhlu();
		// Starts from the paragraph's own cghu + cgib. When key 1000 is set, the style it
		// identifies adds its own two values, each only when the paragraph lacks key 1160 or 1150
		// respectively and MathUtil.adyg(value) is false.
		indent = paragraphFormat.cghu() + paragraphFormat.cgib();
		bool applyFirst = !paragraphFormat.bedl(1160);
		bool applySecond = !paragraphFormat.bedl(1150);
		if (!paragraphFormat.bedl(1000))
		{
			return indent;
		}
		ZenbeMex.Style style = document.Styles.fiwt((int)paragraphFormat[1000], false);
		if (style == null)
		{
			return indent;
		}
		indent += IndentOrZero((float)style.fiuu().cghu(), applyFirst);
		return indent + IndentOrZero((float)style.fiuu().cgib(), applySecond);
	}

	private static float IndentOrZero(float value, bool apply)
	{
		if (!apply || MathUtil.adyg(value))
		{
			return 0f;
		}
		return value;
	}

	/// <summary>
	/// Emits a layout for the gathered text, flagged with strokesRotated, and skips empty text. The
	/// caller must continue with the fresh builder returned.
	/// </summary>
	private System.Text.StringBuilder FlushRun(PropertyBag4 properties, bool strokesRotated, System.Text.StringBuilder runBuilder, System.Collections.Generic.IList<MathTextLayout> results)
	{
		if (runBuilder.Length > 0)
		{
			MathTextLayout layout = new MathTextLayout(context, runBuilder.ToString(), properties);
			layout.bcqe(strokesRotated);
			results.Add(layout);
		}
		return new System.Text.StringBuilder();
	}
}
