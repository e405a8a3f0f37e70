/*
 * Walks document nodes to gather the tables to lay out, a sorted set of horizontal boundaries
 * taken from paragraph indents and accepted shapes, and direction flags. BuildTableGrid passes the
 * tables and boundaries to tmr.efwp and normalizes the resulting grid against the page width. It
 * then turns consecutive grid keys into column widths and assigns rows and cells to column
 * indexes. All state sits in instance fields that only grow, so a second call would add to what
 * the first one gathered.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;

internal sealed class TableLayoutVisitor : global::ZenbeMex.DocumentVisitor
{
	internal TableLayoutVisitor(snp layoutContext)
	{
		this.layoutContext = layoutContext;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::ZenbeMex.PageSetup pageSetup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int bidiTableCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasRtlSection;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasLtrParagraph;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hasRtlParagraph;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private snp layoutContext;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly global::System.Collections.Generic.List<global::ZenbeMex.Tables.Table> tables = new global::System.Collections.Generic.List<global::ZenbeMex.Tables.Table>();

	/// <summary>
	/// Boundaries are kept sorted in converted integer units, and AddBoundary keeps any two of them
	/// from lying within its tolerance.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IndexList boundaries = new IndexList();

	internal LayoutOptions4 BuildTableGrid(global::System.Collections.Generic.IEnumerable<global::ZenbeMex.Node> nodes)
	{
		foreach (global::ZenbeMex.Node node in nodes)
		{
			// The first node's parent is cast to Section, so it must be one; with no nodes
			// pageSetup stays null and reading its width below throws NullReferenceException.
			if (this.pageSetup == null)
			{
				this.pageSetup = ((global::ZenbeMex.Section)node.ParentNode).PageSetup;
			}

			node.Accept(this);
		}

		double pageWidth;
		pageWidth = this.pageSetup.fhki();

		// With no tables and at most one meaningful boundary, the page becomes a single column
		// spanning the full width, and no per-table map is passed on.
		if (this.tables.Count == 0 && IsSingleColumn(this.boundaries))
		{
			return new LayoutOptions4(new double[1]
			{
				pageWidth
			}, 0, this.IsRightToLeft(), this.pageSetup, null);
		}
		global::System.Collections.Generic.Dictionary<global::ZenbeMex.Tables.Table, IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>>> allowanceByTable;
		allowanceByTable = new global::System.Collections.Generic.Dictionary<global::ZenbeMex.Tables.Table, IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>>>();
		IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>> grid;
		grid = tmr.efwp(this.tables, this.boundaries, pageWidth, allowanceByTable);
		grid = this.NormalizeBoundaries(grid);
		double[] widths;
		// Widths are the differences of consecutive keys converted with dosq; keys 0, 1000 and
		// 3000 give first = dosq(0) and widths dosq(1000) and dosq(2000).
		widths = new double[grid.afbu() - 1];
		int previous;
		previous = grid.afbn(0);

		double first;
		first = UnitConverter4.dosq(previous);

		for (int i = 1; i < grid.afbu(); i++)
		{
			int current;
			current = grid.afbn(i);
			widths[i - 1] = UnitConverter4.dosq(current - previous);
			previous = current;
		}

		LayoutOptions4 options;
		options = new LayoutOptions4(widths, first, this.IsRightToLeft(), this.pageSetup, allowanceByTable);

		AssignColumns(grid, options);

		return options;
	}

	/// <summary>
	/// Zero or one boundary counts as single and three or more never do; with exactly two, only a
	/// first boundary at or below 113.38582677165356 qualifies.
	/// </summary>
	private static bool IsSingleColumn(IndexList boundaryList)
	{
		if (boundaryList.djhx() <= 1)
		{
			return true;
		}

		if (boundaryList.djhx() > 2)
		{
			return false;
		}

		return boundaryList[0] <= 113.38582677165356;
	}

	public override global::ZenbeMex.VisitorAction VisitSectionStart(global::ZenbeMex.Section section)
	{
		if (section.fimt().enjr())
		{
			this.hasRtlSection = true;
		}

		return global::ZenbeMex.VisitorAction.Continue;
	}

	public override global::ZenbeMex.VisitorAction VisitTableStart(global::ZenbeMex.Tables.Table table)
	{
		// Tables without rows, and tables inside a shape that layoutContext.dzun rejects, are not
		// collected.
		if (table.FirstRow == null)
		{
			return global::ZenbeMex.VisitorAction.SkipThisNode;
		}

		if (table.ParentNode.NodeType == global::ZenbeMex.NodeType.Shape && this.layoutContext.dzun((global::ZenbeMex.Drawing.Shape)table.ParentNode) == false)
		{
			return global::ZenbeMex.VisitorAction.SkipThisNode;
		}

		this.tables.Add(table);

		table.fjdn();

		if (table.Bidi)
		{
			this.bidiTableCount++;
		}

		// Collected tables also return SkipThisNode, so their own paragraphs, shapes and nested
		// tables add no boundaries or tables.
		return global::ZenbeMex.VisitorAction.SkipThisNode;
	}

	public override global::ZenbeMex.VisitorAction VisitParagraphStart(global::ZenbeMex.Paragraph paragraph)
	{
		// The direction is recorded before any early return, so every visited paragraph counts
		// toward IsRightToLeft.
		if (paragraph.ParagraphFormat.Bidi)
		{
			this.hasRtlParagraph = true;
		}
		else
		{
			this.hasLtrParagraph = true;
		}

		// When fhmx holds, only a list item whose fhna().fgnq() or ListLabel.fglq() is true goes
		// on to add boundaries.
		if (paragraph.fhmx())
		{
			if (!paragraph.IsListItem || (!paragraph.fhna().fgnq() && !paragraph.ListLabel.fglq()))
			{
				return global::ZenbeMex.VisitorAction.Continue;
			}
		}

		global::ZenbeMex.Drawing.Shape shape;
		shape = (global::ZenbeMex.Drawing.Shape)paragraph.GetAncestor(global::ZenbeMex.NodeType.Shape);

		double leftEdge;
		leftEdge = GetLeadingIndent(paragraph);

		double rightEdge;
		rightEdge = GetTrailingIndent(paragraph);

		// Inside a shape, each edge shifts by the shape's position relative to the left margin and
		// by its inner margin. The left shift applies only when it is at least zero, and the right
		// one only when the shape's right edge is within PageWidth.
		if (shape != null)
		{
			double shapeLeft = shape.Left - this.pageSetup.LeftMargin + shape.TextBox.InternalMarginLeft;

			if (shapeLeft >= 0)
			{
				leftEdge += shapeLeft;
			}

			double shapeRight;
			shapeRight = shape.Left - this.pageSetup.LeftMargin + shape.Width - shape.TextBox.InternalMarginRight;

			if (shapeRight <= this.pageSetup.PageWidth)
			{
				rightEdge += this.pageSetup.fhki() - shapeRight;
			}
		}

		this.AddBoundary(leftEdge);
		this.AddBoundary(this.pageSetup.fhki() - rightEdge);

		return global::ZenbeMex.VisitorAction.Continue;
	}

	internal static double GetLeadingIndent(global::ZenbeMex.Paragraph paragraph)
	{
		global::ZenbeMex.ParagraphFormat format;
		format = paragraph.ParagraphFormat;

		double hanging;
		// Only a negative first-line indent moves the edge left: LeftIndent 36 with
		// FirstLineIndent −18 gives 18, while FirstLineIndent 12 leaves 36.
		hanging = ((format.FirstLineIndent < 0) ? format.FirstLineIndent : 0);

		return (format.LeftIndent + hanging);
	}

	internal static double GetTrailingIndent(global::ZenbeMex.Paragraph paragraph)
	{
		return paragraph.ParagraphFormat.RightIndent;
	}

	private void AddBoundary(double position)
	{
		int value;
		value = UnitConverter4.dosp(position);

		int index;
		// djhs gives the index of an exact match or the complement of the insertion point, which
		// the ~index below relies on; an exact match adds nothing.
		index = this.boundaries.djhs(value);

		if (index >= 0)
		{
			return;
		}
		index = (~index);

		int tolerance;
		tolerance = MathUtil.adym(113.38582677165356);

		// A value within tolerance T of either sorted neighbour is dropped. With boundaries 1000
		// and 5000, the value 1050 is dropped when T is at least 50, while 2000 is inserted at
		// index 1 when T is below 1000.
		if (index > 0 && value - this.boundaries[index - 1] <= tolerance)
		{
			return;
		}

		if (index < this.boundaries.djhx() && this.boundaries[index] - value <= tolerance)
		{
			return;
		}

		this.boundaries.djht(index, value);
	}

	/// <summary>
	/// Group shapes, comments and footnotes are skipped whole, so nothing inside them adds tables
	/// or boundaries.
	/// </summary>
	public override global::ZenbeMex.VisitorAction VisitGroupShapeStart(global::ZenbeMex.Drawing.GroupShape groupShape)
	{
		return global::ZenbeMex.VisitorAction.SkipThisNode;
	}

	public override global::ZenbeMex.VisitorAction VisitShapeStart(global::ZenbeMex.Drawing.Shape shape)
	{
		if (this.layoutContext.dzun(shape))
		{
			// A shape whose fcvb node is a table goes on into its content without adding edges of
			// its own. Other accepted shapes add their snp.dzus and snp.dzut edges, and rejected
			// shapes are skipped along with their content.
			if (shape.fcvb().NodeType == global::ZenbeMex.NodeType.Table)
			{
				return global::ZenbeMex.VisitorAction.Continue;
			}

			double left;
			left = snp.dzus(shape);

			this.AddBoundary(left);

			double right;
			right = snp.dzut(shape);

			this.AddBoundary(right);

			return global::ZenbeMex.VisitorAction.Continue;
		}
		else
		{
			return global::ZenbeMex.VisitorAction.SkipThisNode;
		}
	}

	public override global::ZenbeMex.VisitorAction VisitCommentStart(global::ZenbeMex.Comment comment)
	{
		return global::ZenbeMex.VisitorAction.SkipThisNode;
	}

	public override global::ZenbeMex.VisitorAction VisitFootnoteStart(global::ZenbeMex.Notes.Footnote footnote)
	{
		return global::ZenbeMex.VisitorAction.SkipThisNode;
	}

	private IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>> NormalizeBoundaries(IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>> grid)
	{
		double pageWidth;
		pageWidth = this.pageSetup.fhki();

		int start;
		start = grid.afbn(0);

		// A first key beyond 226.7716535433071 gets a key 0 with no node list in front of it, and
		// offsets are then measured from 0.
		if (start > 226.7716535433071)
		{
			grid.afbf(0, default(global::System.Collections.Generic.List<global::ZenbeMex.Node>));
			start = 0;
		}

		int end;
		end = RoundBoundary(grid.afbn(grid.afbu() - 1) - start);

		int limit;
		limit = RoundBoundary(UnitConverter4.dosp(pageWidth));

		if (limit > UnitConverter4.dosp(pageWidth))
		{
			limit -= 15;
		}

		// When the grid ends more than 226.7716535433071 short of limit, a last key with no node
		// list is added at start + limit − 15.
		if ((limit - end) > 226.7716535433071)
		{
			end = (limit - 15);
			grid.afbg(start + end, default(global::System.Collections.Generic.List<global::ZenbeMex.Node>));
		}

		double scale;
		scale = 1;

		int gap;
		gap = limit - end;

		// If the grid overshoots limit − 15 by less than 283.46456692913387, positions are scaled
		// to end 15 short of limit; limit 9000 and end 8995 give gap 5, shortfall 10 and scale
		// 8985/8995. Larger overshoots stay unscaled.
		if (gap < 15 && (-gap) < 283.46456692913387)
		{
			int shortfall;
			shortfall = 15 - gap;
			scale = (double)(end - shortfall) / end;
		}

		IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>> resultBounds;
		resultBounds = new IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>>(grid.afbu());

		int last;
		last = int.MinValue;

		for (int i = 0; i < grid.afbu(); i++)
		{
			int key;
			key = grid.afbn(i);

			int scaled;
			scaled = MathUtil.adym(UnitConverter4.dorp(UnitConverter4.dosq(key - start) * scale));

			// Scaling and rounding can merge keys, so each one is pushed to one above the
			// previous; two keys landing on 400 become 400 and 401 and keep both node lists.
			if (scaled <= last)
			{
				scaled = last + 1;
			}

			last = scaled;

			resultBounds.afbg((UnitConverter4.dosc(scaled) + start), grid[key]);
		}

		return resultBounds;
	}

	private static int RoundBoundary(int value)
	{
		return UnitConverter4.dosc(UnitConverter4.dorx(value));
	}

	private bool IsRightToLeft()
	{
		// hasRtlSection decides at once, and so do bidi paragraphs with no LTR paragraphs when
		// there are no bidi tables. Otherwise bidi tables must be at least the table count divided
		// by two, using integer division: 2 of 5 passes, and 0 never does.
		if (this.hasRtlSection ||
			(this.bidiTableCount == 0 &&
			this.hasRtlParagraph &&
			!this.hasLtrParagraph))
		{
			return true;
		}

		return (this.bidiTableCount > 0) && (this.bidiTableCount >= this.tables.Count / 2);
	}

	private static void AssignColumns(IndexedList<global::System.Collections.Generic.List<global::ZenbeMex.Node>> grid, LayoutOptions4 options)
	{
		for (int column = 0; column < grid.afbu(); column++)
		{
			int key;
			key = grid.afbn(column);
			global::System.Collections.Generic.List<global::ZenbeMex.Node> intersectedNodes;
			intersectedNodes = grid[key];
			// Keys added by NormalizeBoundaries have no node list and are skipped, but they still
			// count as column positions.
			if (intersectedNodes == null)
			{
				continue;
			}

			foreach (global::ZenbeMex.Node node in intersectedNodes)
			{
				// The column is the key's position in grid order; rows and cells go to
				// options.diai, and all other node types are ignored.
				switch (node.NodeType)
				{
					case global::ZenbeMex.NodeType.Row:
						options.diai((global::ZenbeMex.Tables.Row)node, column);
						continue;
					case global::ZenbeMex.NodeType.Cell:
						options.diai((global::ZenbeMex.Tables.Cell)node, column);
						continue;
				}
			}
		}
	}
}
