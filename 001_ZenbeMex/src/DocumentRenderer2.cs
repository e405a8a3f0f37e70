/*
 * Walks a laid-out document as a visitor and turns it into a tree of drawing groups held by a
 * FontProvider2 output. Each public entry point builds a fresh output and then calls Layout(this)
 * on a layout element, which calls back into the Visit/Leave overrides. Most Visit overrides open
 * a group on the output with etyf and the matching Leave closes it with the parameterless etyf, so
 * the pairs must stay balanced. The listener and nodeTracker are told when rows, cells and stories
 * begin and end. Borders are gathered in painters (one for stories, one for page borders, a stack
 * for table rows), and a clip stack bounds story shading inside cells.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DocumentRenderer2 : DocumentVisitor4
{
	internal DocumentRenderer2()
		: this(new NullRenderListener(), false, false)
	{
	}

	/// <summary>
	/// A null callback is replaced with a NullRenderListener, so the rest of the class can call
	/// listener without null checks.
	/// </summary>
	internal DocumentRenderer2(IPageRenderer callback, bool isPrintingPageBackgrounds, bool showComments)
	{
		if (callback == null)
		{
			callback = new NullRenderListener();
		}
		this.nodeTracker = new NodeTracker(this, callback);
		this.listener = callback;
		this.isPrintingPageBackgrounds = isPrintingPageBackgrounds;
		this.showComments = showComments;
		// Hashes the full name of InlineStory: start from a fixed seed, XOR in each character
		// times a running factor, and multiply the factor by 37 after each character. The result
		// is compared with a stored constant. When they differ, RenderPart skips its three
		// post-processing passes and Leave(BorderLayoutItem) inverts its border-pattern test.
		string typeName = typeof(InlineStory).FullName;
		int hash;
		if (typeName == null)
		{
			hash = 70609730;
		}
		else
		{
			hash = 1398191914;
			int factor = 1;
			for (int i = 0; i < typeName.Length; i++)
			{
				hash ^= typeName[i] * factor;
				factor *= 37;
			}
		}
		this.typeNamesAltered = hash != 1805296562;
	}

	/// <summary>
	/// Renders one part onto a new page. The page size comes from the layout node's size converted
	/// by UnitConverter.dpqs, along with its paper dimension and orientation. The listener is told
	/// about the page before rendering and again, through the parameterless auoy, after it.
	/// EnsureCommentLayout must run before RenderPart, because Visit(BalloonLayoutElement) uses
	/// commentLayout.
	/// </summary>
	internal BlockData RenderToImage(BalloonLayoutElement drawingList, RenderingState options)
	{
		BlockData page = new BlockData(UnitConverter.dpqs(drawingList.GetLayoutNode().Size()), drawingList.GetLayoutNode().PaperDimension(), drawingList.GetLayoutNode().IsLandscape());
		this.output = new FontProvider2(page, options);
		this.listener.auoy(page.aadv(), this.output);
		this.EnsureCommentLayout(options.GetCommentDisplayMode());
		this.RenderPart(drawingList);
		this.listener.auoy();
		return (BlockData)page.ahsv(null);
	}

	/// <summary>
	/// Renders a single node into a wrapper group and unwraps it when the wrapper ends up with
	/// exactly one child. For example, three children return the wrapper, one child returns
	/// group[0], and no children return the empty wrapper.
	/// </summary>
	internal ShapeGroup BuildOutputNode(NodeGuard variant)
	{
		ShapeGroup group = new ShapeGroup(null);
		this.output = new FontProvider2(group, variant.CurrentGroup().deju());
		if (variant.CurrentGroup().GetShading() != null)
		{
			this.output.etyf(variant.CurrentGroup().GetShading());
		}
		FontResolver2 fontResolver = variant.CurrentGroup().aqwz().elbv();
		// For HtmlFixed output this flag goes to ShapeRenderer2 where the other entry points pass
		// isPrintingPageBackgrounds.
		bool isHtmlFixed = variant.CurrentGroup().deju().FixedPageOptions().SaveFormat == SaveFormat.HtmlFixed;
		this.shapeRenderer = new ShapeRenderer2(this.output, this.listener, fontResolver, isHtmlFixed);
		this.storyBorderPainter = new BorderPainter(BorderMode.Paragraph);
		this.pageBorderPainter = new BorderPainter(BorderMode.Page);
		variant.Layout(this);
		if (group.ahss() > 1)
		{
			return group;
		}
		if (group.ahss() == 0)
		{
			return group;
		}
		return (ShapeGroup)group[0];
	}

	/// <summary>
	/// Unlike BuildOutputNode, this creates no border painters and always returns the wrapper
	/// group, however many children it holds.
	/// </summary>
	internal Drawable BuildSectionNode(ShapeOffsetVisitor shape)
	{
		ShapeGroup group = new ShapeGroup(null);
		this.output = new FontProvider2(group, shape.GetSource().deju());
		this.shapeRenderer = new ShapeRenderer2(this.output, this.listener, shape.GetSource().aqwz().elbv(), this.isPrintingPageBackgrounds);
		shape.Layout(this);
		return group;
	}

	private void RenderPart(BalloonLayoutElement item)
	{
		Document4 document = item.GetSource().aqwz();
		// If the document already reports elbu(), this throws before anything is drawn. Otherwise
		// elbk(true) stays set while the part renders, and the finally block resets it even when
		// rendering throws.
		if (document.elbu())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076758096));
		}
		try
		{
			item.GetSource().aqwz().elbk(true);
			LayoutEvents.dejw(item.GetSource(), PageLayoutEvent.PartRenderingStarted);
			ZenbeMex.Drawing.Shape backgroundShape = item.eibs.BackgroundShape;
			// A filled background shape pushes its shading before layout. The matching etyg
			// further down pops it only under the same hasBackground test.
			bool hasBackground = backgroundShape != null && backgroundShape.Filled;
			if (hasBackground)
			{
				Shading shading = backgroundShape.feol().aqur(null);
				this.output.etyf(shading);
			}
			FontResolver2 fontResolver = item.eibs.fclc();
			// The shape renderer and both border painters are rebuilt for every part, so nothing
			// gathered for one part leaks into the next.
			this.shapeRenderer = new ShapeRenderer2(this.output, this.listener, fontResolver, this.isPrintingPageBackgrounds);
			this.storyBorderPainter = new BorderPainter(BorderMode.Paragraph);
			this.pageBorderPainter = new BorderPainter(BorderMode.Page);
			item.Layout(this);
			// When balloon space is needed, Visit(BalloonLayoutElement) has opened an extra group,
			// so the drawn content is the first child of the root. The passes below work on that
			// child.
			DrawingBuilder root = item.NeedsBalloonSpace() ? (this.output.etyh()[0] as DrawingBuilder) : this.output.etyh();
			if (!this.typeNamesAltered)
			{
				oqg.dexj(root);
				hmw.bqqn(root, item.GetLayoutNode(), item.GetSource().dejv().eeed());
				sfe.dxom(root);
			}
			this.ApplyColorMode();
			if (hasBackground)
			{
				this.output.etyg();
			}
			LayoutEvents.dejw(item.GetSource(), PageLayoutEvent.PartRenderingFinished);
		}
		finally
		{
			document.elbk(false);
		}
	}

	/// <summary>
	/// Normal leaves colours alone, Grayscale runs a filter over the whole output root, and any
	/// other mode throws ArgumentOutOfRangeException.
	/// </summary>
	private void ApplyColorMode()
	{
		ColorMode colorMode = this.output.etyi().FixedPageOptions().ColorMode;
		if (colorMode != ColorMode.Normal)
		{
			if (colorMode != ColorMode.Grayscale)
			{
				throw new ArgumentOutOfRangeException();
			}
			FilterRunner.bkmg(this.output.etyh(), new DefaultOptionsVisitor());
		}
	}

	/// <summary>
	/// Places two parts on one page. A page whose width is at least its height is split left and
	/// right; otherwise it is split top and bottom. halfSize is half the longer side. The behind
	/// part is pushed against the split line. For example, on an 800×600 page halfSize is 400, and
	/// a behind part 350 wide gets dx = 50. The front part starts at the split, 400.
	/// </summary>
	internal BlockData RenderPairedImage(BalloonLayoutElement behindText, BalloonLayoutElement frontText, SizeF pageSize, int horizontalResolution, RenderingState options)
	{
		bool isWide = pageSize.Width >= pageSize.Height;
		float halfSize = Math.Max(pageSize.Width, pageSize.Height) / 2f;
		BlockData page = new BlockData(pageSize, horizontalResolution, !isWide);
		this.output = new FontProvider2(page, options);
		this.listener.auoy(page.aadv(), this.output);
		this.EnsureCommentLayout(options.GetCommentDisplayMode());
		if (behindText != null)
		{
			float dx;
			float dy;
			if (isWide)
			{
				dx = DocumentRenderer2.ClampOffset(halfSize - behindText.GetWidth());
				dy = 0f;
			}
			else
			{
				dx = 0f;
				dy = DocumentRenderer2.ClampOffset(halfSize - behindText.GetHeight());
			}
			this.RenderPartAt(behindText, dx, dy);
		}
		if (frontText != null)
		{
			float dx;
			float dy;
			if (isWide)
			{
				dx = halfSize;
				dy = 0f;
			}
			else
			{
				dx = 0f;
				dy = halfSize;
			}
			this.RenderPartAt(frontText, dx, dy);
		}
		this.listener.auoy();
		return page;
	}

	/// <summary>
	/// Values no lower than -0.0001 are treated as rounding noise and clamped to zero or above, so
	/// -0.00005 becomes 0 and 3 stays 3. Clearly negative values such as -5 pass through, which
	/// shifts an oversized part past the page edge.
	/// </summary>
	private static float ClampOffset(float d)
	{
		if (d >= -0.0001f)
		{
			return Math.Max(0f, d);
		}
		return d;
	}

	/// <summary>
	/// Wraps the part in a group translated by (dx, dy) and closes that group once the part is
	/// done. A null part is skipped.
	/// </summary>
	private void RenderPartAt(BalloonLayoutElement item, float dx, float dy)
	{
		if (item == null)
		{
			return;
		}
		this.output.etyf(new PointF(dx, dy), StringTable2.Lookup(-2076758065));
		this.RenderPart(item);
		this.output.etyf();
	}

	internal override void Visit(BalloonLayoutElement drawingItem)
	{
		// The extra origin group opened here is closed at the end of Leave, after the transform
		// has been applied to it.
		if (drawingItem.NeedsBalloonSpace())
		{
			this.output.etyf(new PointF(0f, 0f), StringTable2.Lookup(-2076758037));
		}
		this.RenderStoryBorders(drawingItem);
		if (drawingItem.NeedsBalloonSpace())
		{
			this.commentLayout.Apply(drawingItem, this.output);
		}
		// Page borders are drawn here, beneath the content, when faef() is false. Leave draws them
		// after the content when faef() is true. Each border set is drawn once.
		if (drawingItem.GetLayoutNode().FirstSegment() != null)
		{
			BorderSet6 borders = drawingItem.GetLayout();
			if (borders != null && !borders.faef())
			{
				this.RenderPageBorders(borders);
			}
		}
	}

	internal override void Leave(BalloonLayoutElement drawingItem)
	{
		if (drawingItem.GetLayoutNode().FirstSegment() != null)
		{
			BorderSet6 borders = drawingItem.GetLayout();
			if (borders != null && borders.faef())
			{
				this.RenderPageBorders(borders);
			}
		}
		// Floating shapes are aligned only after all the page content has been visited.
		FloatingShapeAligner.AlignFloatingShapes(drawingItem, this.output, this);
		if (drawingItem.NeedsBalloonSpace())
		{
			this.commentLayout.Refresh(drawingItem, this.output);
		}
		// The insertion-colour rectangle over the whole item is added only when that colour's
		// dicj() is false.
		if (!this.output.etyi().GetInsertionColor().dicj())
		{
			this.output.etyf(new RectangleF(drawingItem.GetX(), drawingItem.GetY(), drawingItem.GetWidth(), drawingItem.GetHeight()), this.output.etyi().GetInsertionColor());
		}
		if (drawingItem.NeedsBalloonSpace())
		{
			(this.output.etyh() as IHasPrimaryColor).SetPrimaryColor(drawingItem.GetTransform());
			this.output.etyf();
		}
	}

	/// <summary>
	/// Resets the page painter, loads it with the border set's five values, and draws only when
	/// ccjq() reports something to draw.
	/// </summary>
	private void RenderPageBorders(BorderSet6 notch)
	{
		if (notch == null)
		{
			return;
		}
		this.pageBorderPainter.ccjj();
		this.pageBorderPainter.ccjj(notch.faee(), notch.faea(), notch.faeb(), notch.faec(), notch.faed());
		if (!this.pageBorderPainter.ccjq())
		{
			return;
		}
		this.DrawBorders(this.pageBorderPainter);
	}

	internal override void Visit(AnnotationNode paragraph)
	{
		this.output.etyf(paragraph.GetPosition(), StringTable2.Lookup(-2076758471));
	}

	internal override void Leave(AnnotationNode paragraph)
	{
		this.output.etyf();
	}

	internal override void Visit(TableNode redline)
	{
		this.output.etyf(redline.GetPosition(), StringTable2.Lookup(-2076758489));
	}

	internal override void Leave(TableNode redline)
	{
		// Story borders left loaded by RenderStoryBorders are drawn before the group closes, so
		// they land inside it. The deletion overlay and the change bars follow outside the group.
		this.storyBorderPainter.ccjj(this.output);
		this.output.etyf();
		if (!this.output.etyi().GetDeletionColor().dicj())
		{
			this.output.etyf(new RectangleF(redline.GetX(), redline.GetY(), redline.GetWidth(), redline.GetHeight()), this.output.etyi().GetDeletionColor());
		}
		this.RenderChangeBars(redline);
	}

	private void RenderChangeBars(TableNode redline)
	{
		int position = redline.elqe();
		// int.MinValue as the position means there are no change bars. Otherwise each span becomes
		// one vertical line at that x, running from the span's start to its end after unit
		// conversion.
		if (position == -2147483648)
		{
			return;
		}
		IList<Span> spans = redline.elqf();
		float x = UnitConverter.dpqx(position);
		foreach (Span span in spans)
		{
			DrawingShape line = DrawingShape.dbyc(new PointF(x, UnitConverter.dpqx(span.GetStart())), new PointF(x, UnitConverter.dpqx(span.GetEnd())));
			line.dbyc(new NodeWriter2(ColorValue2.dhwv));
			this.output.etyf(line);
		}
	}

	internal override void Visit(LayoutElement drawingContainer)
	{
		// A container can match several of these tests and then gets several notifications. Leave
		// sends the matching end calls in the same order after it closes the group.
		if (drawingContainer.IsTlsNode())
		{
			this.listener.auoy(drawingContainer);
		}
		if (drawingContainer.IsDmbNode())
		{
			this.listener.aupc(drawingContainer);
		}
		if (drawingContainer.IsWyaNode())
		{
			this.listener.aupa(drawingContainer);
		}
		if (drawingContainer.IsInHeaderOrFooter())
		{
			this.listener.auoy(drawingContainer);
		}
		// The group name is a looked-up prefix followed by the runtime type name. The bounds, when
		// present, become the group's clip path.
		ShapeGroup group = this.output.etyf(drawingContainer.GetPosition(), StringTable2.Lookup(-2076758456) + drawingContainer.GetType().Name);
		if (drawingContainer.HasBounds())
		{
			group.bcgk(PathData.aegy(drawingContainer.Bounds));
		}
		if (drawingContainer.GetTransform() != null)
		{
			group.SetPrimaryColor(drawingContainer.GetTransform());
		}
	}

	internal override void Leave(LayoutElement drawingContainer)
	{
		this.output.etyf();
		if (drawingContainer.IsTlsNode())
		{
			this.listener.auoz(drawingContainer);
		}
		if (drawingContainer.IsDmbNode())
		{
			this.listener.aupd(drawingContainer);
		}
		if (drawingContainer.IsWyaNode())
		{
			this.listener.aupb(drawingContainer);
		}
		if (drawingContainer.IsInHeaderOrFooter())
		{
			this.listener.auoz(drawingContainer);
		}
	}

	internal override void Visit(BorderStyle2 footnotePainter)
	{
		this.listener.auoy(footnotePainter);
		this.output.etyf(footnotePainter.GetPosition(), StringTable2.Lookup(-2076758412)).bcgk(PathData.aegy(footnotePainter.Bounds));
	}

	internal override void Leave(BorderStyle2 footnotePainter)
	{
		this.storyBorderPainter.ccjj(this.output);
		this.output.etyf();
		// A cesp() item gets the table-border colour overlay, and any other item gets the shading
		// colour overlay. Either overlay is drawn only when that colour's dicj() is false.
		if (footnotePainter.cesp() && !this.output.etyi().GetTableBorderColor().dicj())
		{
			this.output.etyf(new RectangleF(footnotePainter.GetX(), footnotePainter.GetY(), footnotePainter.GetWidth(), footnotePainter.GetHeight()), this.output.etyi().GetTableBorderColor());
		}
		else if (!footnotePainter.cesp() && !this.output.etyi().GetShadingColor().dicj())
		{
			this.output.etyf(new RectangleF(footnotePainter.GetX(), footnotePainter.GetY(), footnotePainter.GetWidth(), footnotePainter.GetHeight()), this.output.etyi().GetShadingColor());
		}
		this.listener.auoz(footnotePainter);
	}

	internal override void Visit(ElementInfo row)
	{
		this.nodeTracker.acqs(row);
		this.listener.auoy(row);
		this.output.etyf(row.GetPosition(), StringTable2.Lookup(-2076758371));
		// Each row pushes its own table-mode painter. The cells in the row add their borders to it
		// through CurrentRowPainter, and Leave draws them all at once after the cells, then pops
		// the painter. Visit and Leave must stay paired, because Stack.Peek throws on an empty
		// stack.
		this.rowBorderPainters.Push(new BorderPainter(BorderMode.Table));
	}

	internal override void Leave(ElementInfo row)
	{
		this.DrawBorders(this.CurrentRowPainter());
		this.rowBorderPainters.Pop();
		this.output.etyf();
		this.listener.auoz(row);
		this.nodeTracker.acqt(row);
	}

	internal override void Visit(AttachArgs cell)
	{
		ParagraphNode3 source = (ParagraphNode3)cell.GetSource();
		// For doco() sources, the cells from vertically merged cells above are drawn first. They
		// go in a group shifted left by the difference in Left between the left-border cell and
		// its dobu() (zero when there is none) and up by the vertical offset, and clipped to
		// bounds built from that cell.
		if (source.doco())
		{
			int verticalOffset = source.bgpu().bgpz();
			ParagraphNode3 leftNode = source.bgpu().bgpa().GetLeftBorderCell();
			ParagraphNode3 previousNode = source.bgpu().bgpa().GetLeftBorderCell().dobu();
			int horizontalOffset = (previousNode == null) ? 0 : (leftNode.Left() - previousNode.Left());
			Point point = new Point(horizontalOffset, -verticalOffset);
			ShapeGroup group = this.output.etyf(UnitConverter.dpqs(point), StringTable2.Lookup(-2076758342));
			RectangleF bounds = UnitConverter.dpqs(BorderBuilder.cpfs(leftNode, cell.cgkp().efiy(), verticalOffset));
			group.bcgk(PathData.aegy(bounds));
			TableCell mergedCell = source.cxis().GetRowNode().bgpa();
			float position = UnitConverter.dpqx(source.efiy());
			// Walks back through previous cells while each one starts a vertical merge. It lays
			// out each cell's left-border element and stacks them downward: position starts at
			// source.efiy() and grows by each element's height.
			while (mergedCell != null && mergedCell.HasVerticalMergeStart())
			{
				AttachArgs child = new AttachArgs(mergedCell.GetLeftBorder(), true);
				child.SetY(position);
				child.Layout(this);
				position += UnitConverter.dpqx(mergedCell.GetLeftBorder().Height());
				mergedCell = mergedCell.GetPreviousCell();
			}
			this.CurrentRowPainter().ccjj(UnitConverter.dpqx(point.X), UnitConverter.dpqx(point.Y));
			this.output.etyf();
		}
		this.nodeTracker.acqs(cell);
		this.listener.auoy(cell);
		this.output.etyf(cell.GetPosition(), StringTable2.Lookup(-2076758307));
		this.CurrentRowPainter().ccjj();
		// With a leading indent applied, the cell adds its borders, pushes its shading, draws the
		// shading shape in a listener-supplied builder and pushes its bounds as the clip for story
		// shading. Leave repeats this test to pop the same entries, and the two tests must agree
		// or the stacks go out of balance.
		if (source.cxis().IsLeadingIndentApplied())
		{
			BorderBuilder.cpfs(source, cell.GetX(), cell.GetY(), this.CurrentRowPainter());
			Shading shading = source.cxis().GetCellProperties().bojg().awhi();
			this.output.etyf(shading);
			RectangleF rectangleF = TableLayout.GetBounds(source);
			DrawingShape shadingShape = qon.dqne(rectangleF, shading);
			if (shadingShape != null)
			{
				DrawingBuilder builder = this.listener.GetSize();
				builder.ahsr(shadingShape);
				this.output.etyf(builder);
			}
			this.clipBounds.Push(rectangleF);
		}
	}

	internal override void Leave(AttachArgs cell)
	{
		this.output.etyf();
		if (cell.cgkp().cxis().IsLeadingIndentApplied())
		{
			this.output.etyg();
		}
		this.listener.auoz(cell);
		this.nodeTracker.acqt(cell);
		if (cell.cgkp().cxis().IsLeadingIndentApplied())
		{
			this.clipBounds.Pop();
		}
	}

	internal override void Visit(BorderLayoutItem parameter)
	{
		this.nodeTracker.acqs(parameter);
		this.listener.auoy(parameter);
		// Without drawable borders, only a plain positioned group is opened, and Leave closes just
		// that one.
		if (!parameter.HasDrawableBorders())
		{
			this.output.etyf(parameter.GetPosition(), StringTable2.Lookup(-2076758332));
			return;
		}
		this.output.etyf(parameter.CreateShading());
		DrawingShape shadingShape = qon.dqne(parameter.GetAbsoluteBounds(), parameter.CreateShading());
		if (shadingShape != null)
		{
			DrawingBuilder builder = this.listener.GetSize();
			builder.ahsr(shadingShape);
			this.output.etyf(builder);
		}
		HitTestElement hitTest = this.output.etyf(LineStyle2.CellBorderGroup);
		ShapeGroup group = this.output.etyf(parameter.GetPosition(), StringTable2.Lookup(-2076761827));
		RectangleShape value = new RectangleShape(parameter.Bounds, group);
		hitTest.ctdb(value);
		// RenderShading clips against this rectangle. When the item has shading, an empty
		// rectangle is pushed, which turns that clipping off.
		RectangleF empty = parameter.CachedBounds();
		if (parameter.HasShading())
		{
			value.SetContainer(parameter.GetCellNode().dite(null, false));
			empty = RectangleF.Empty;
		}
		this.clipBounds.Push(empty);
	}

	internal override void Leave(BorderLayoutItem parameter)
	{
		this.output.etyf();
		if (parameter.HasDrawableBorders())
		{
			this.output.etyf();
		}
		bool flag = parameter.HasBorderPattern();
		if (this.typeNamesAltered)
		{
			flag = !flag;
		}
		// With a leading indent, only Cell-kind items draw borders at once, with their own
		// painter. Without one, the borders join the current row painter and are drawn when the
		// row ends.
		if (flag)
		{
			if (parameter.GetCellNode().dejy().Table().IsLeadingIndentApplied())
			{
				if (parameter.GetBorderKind() == BorderKind3.Cell)
				{
					RectangleF rect = TableLayoutMath.GetBorderBounds(parameter.GetCellNode());
					BorderPainter painter = new BorderPainter(BorderMode.Table);
					DocumentRenderer2.ApplyCellBorders(painter, parameter.GetCellNode(), rect);
					this.DrawBorders(painter);
				}
			}
			else
			{
				DocumentRenderer2.ApplyCellState(this.CurrentRowPainter(), parameter);
			}
		}
		else if (parameter.GetBorderKind() == BorderKind3.RowEnd && parameter.GetCellNode().dejy().Table().IsLeadingIndentApplied())
		{
			BorderPainter rowEndPainter = new BorderPainter(BorderMode.Table);
			CellNode cellNode = parameter.GetCellNode();
			int column = cellNode.dejy().GetOffset();
			ParagraphNode3 row = cellNode.GetRow();
			TableCellNode target = row.cxis().GetCellAtRensaVioact(column);
			CellNode current;
			// Finds the row's cell whose dejy() is the cell at this item's column offset, walking
			// siblings from row.dobm().
			for (current = row.dobm(); current.dejy() != target; current = (CellNode)current.NextSibling())
			{
			}
			BorderBuilder.cpfs(current, rowEndPainter, parameter.GetY());
			this.DrawBorders(rowEndPainter);
		}
		if (parameter.HasDrawableBorders())
		{
			this.output.etyg();
		}
		this.listener.auoz(parameter);
		this.nodeTracker.acqt(parameter);
		if (parameter.HasDrawableBorders())
		{
			this.clipBounds.Pop();
		}
		// A Continued item makes the following cell, taken from CellHelper.ebrr, lay itself out
		// now through this same visitor.
		this.VisitFollowingCell(parameter);
	}

	private void VisitFollowingCell(BorderLayoutItem endParameter)
	{
		if (endParameter.GetBorderKind() != BorderKind3.Continued)
		{
			return;
		}
		new BorderLayoutItem(CellHelper.ebrr(endParameter.GetCellNode()), endParameter.GetCellNode()).Layout(this);
	}

	internal static void ApplyCellState(BorderPainter builder, BorderLayoutItem parameter)
	{
		RectangleF rectangleF = DocumentRenderer2.ComputeCellBounds(parameter);
		// A positive indent replaces the Y coordinate rather than adding to it. For example, Y =
		// 120 with indent 30 becomes Y = 30.
		if (parameter.GetIndent() > 0f)
		{
			rectangleF = new RectangleF(rectangleF.X, parameter.GetIndent(), rectangleF.Width, rectangleF.Height);
		}
		DocumentRenderer2.ApplyCellBorders(builder, parameter.GetCellNode(), rectangleF);
	}

	/// <summary>
	/// Moves the cell's border bounds by the row's origin (Left, plus efiy for inner borders on
	/// Top), minus ElementInfo.bexc(row), plus the cell's own Left/Top, all converted to float
	/// units. For example, row Left 1000, bexc X 400 and cell Left 200 give dpqx(800) added to X.
	/// </summary>
	internal static RectangleF ComputeCellBounds(BorderLayoutItem parameter)
	{
		CellNode cellNode = parameter.GetCellNode();
		RectangleF result = TableLayoutMath.GetBorderBounds(cellNode);
		int left = cellNode.GetRow().Left();
		int top = cellNode.GetRow().Top();
		if (!parameter.IsOuterBorder())
		{
			top += cellNode.GetRow().efiy();
		}
		Point point = ElementInfo.bexc(cellNode.GetRow());
		int dx = left - point.X;
		int dy = top - point.Y;
		float offsetX = UnitConverter.dpqx(cellNode.Left() + dx);
		float offsetY = UnitConverter.dpqx(cellNode.Top() + dy);
		result.X += offsetX;
		result.Y += offsetY;
		return result;
	}

	internal static void ApplyCellBorders(BorderPainter builder, CellNode cell, RectangleF rect)
	{
		Border border;
		Border border2;
		// For cells in a merged range, the diagonal borders come from the range's last cell. The
		// four sides always come from the cell itself.
		if (cell.ditr())
		{
			CellHelper.ebro(cell, out CellNode firstCell, out CellNode lastCell);
			border = BorderLayoutItem.GetBorder(lastCell, BorderType.DiagonalDown);
			border2 = BorderLayoutItem.GetBorder(lastCell, BorderType.DiagonalUp);
		}
		else
		{
			border = BorderLayoutItem.GetBorder(cell, BorderType.DiagonalDown);
			border2 = BorderLayoutItem.GetBorder(cell, BorderType.DiagonalUp);
		}
		CellMergeType mergeType = cell.dejy().GetPosition();
		if (mergeType != CellMergeType.None)
		{
			bool isEnd = cell.GetContainer().IsEndMarker();
			bool isStart = cell.GetContainer().IsStartMarker();
			// Normalises the merge type against the container's markers. Bottom with isEnd becomes
			// None, and so does Top with isStart. Both with only isEnd becomes Top, and any
			// remaining case with isStart becomes Bottom. Top with neither marker stays Top.
			if ((isEnd || mergeType == CellMergeType.Top) && (isStart || mergeType == CellMergeType.Bottom))
			{
				mergeType = CellMergeType.None;
			}
			else if (isEnd && mergeType == CellMergeType.Both)
			{
				mergeType = CellMergeType.Top;
			}
			else if (isStart)
			{
				mergeType = CellMergeType.Bottom;
			}
		}
		builder.ccjj(rect, BorderLayoutItem.GetBorder(cell, BorderType.Left), BorderLayoutItem.GetBorder(cell, BorderType.Right), BorderLayoutItem.GetBorder(cell, BorderType.Top), BorderLayoutItem.GetBorder(cell, BorderType.Bottom), border, border2, mergeType);
	}

	internal override void Visit(ChartAxisLayoutCache input)
	{
		this.nodeTracker.acqs(input);
		this.listener.auoy(input);
		this.output.etyf(LineStyle2.StoryGroup);
		this.RenderShading(input);
		if (this.commentLayout != null)
		{
			this.commentLayout.ApplyMetrics(input.GetSection(), input.GetSource().GetContainer());
		}
		// Comment metrics are applied before the story's positioned group opens, and only when a
		// comment layout exists.
		this.output.etyf(input.GetPosition(), input.IsNumbered(), StringTable2.Lookup(-2076761797));
		this.AddTocEntries(input.GetTocEntries());
	}

	private void RenderShading(ChartAxisLayoutCache input)
	{
		// The shading is pushed before any early return, so the etyg in
		// Leave(ChartAxisLayoutCache) always has an entry to pop.
		this.output.etyf(input.GetShading());
		if (input.GetCurrentNode().dhft())
		{
			return;
		}
		// Shading is skipped when the section flag is false and the output's etyg(shading) also
		// returns false.
		if (!input.GetSection().dynu().ddei().ewop() && !this.output.etyg(input.GetShading()))
		{
			return;
		}
		RectangleF rect = (this.clipBounds.Count > 0) ? this.clipBounds.Peek() : RectangleF.Empty;
		List<DrawingShape> list = new List<DrawingShape>(input.GetRegions().cutj());
		for (int i = 0; i < input.GetRegions().cutj(); i++)
		{
			RectangleF region = input.GetRegions()[i];
			// Each region is intersected with the innermost cell clip, when one is set. Regions
			// for which qon.dqne returns null are dropped.
			if (!rect.IsEmpty)
			{
				region = RectangleF.Intersect(region, rect);
			}
			DrawingShape shape = qon.dqne(region, input.GetShading());
			if (shape != null)
			{
				list.Add(shape);
			}
		}
		// The listener's aupd/Invalidate bracket is sent only when at least one shading shape is
		// emitted.
		if (list.Count == 0)
		{
			return;
		}
		this.listener.aupd();
		foreach (DrawingShape obj in list)
		{
			this.output.etyf(obj);
		}
		this.listener.Invalidate();
	}

	private void AddTocEntries(IList<EntryInfo> overrides)
	{
		if (overrides == null)
		{
			return;
		}
		foreach (EntryInfo entry in overrides)
		{
			// Skips null entries and any entry whose trimmed label StringHelper.IsValid rejects.
			// Each entry that passes is anchored at the output's current origin and passed to the
			// listener.
			if (entry != null && StringHelper.IsValid(entry.GetLabel().Trim()))
			{
				AnchoredPoint item = new AnchoredPoint(this.output.etyh(PointF.Empty), entry.GetIndex(), entry.GetLabel(), entry.GetLength());
				this.output.etyf(item);
				this.GetListener().auoy(item);
			}
		}
	}

	internal override void Leave(ChartAxisLayoutCache input)
	{
		// Closes the story content before the tab lines and borders, so those are drawn over it.
		// The etyg then pops the shading pushed in RenderShading, and the last etyf closes the
		// StoryGroup style opened in Visit.
		this.listener.aupa();
		this.nodeTracker.acqs();
		this.output.etyf();
		this.AddLines(input.GetTabLines());
		this.listener.aupd();
		this.RenderStoryBorders(input);
		this.listener.Invalidate();
		this.output.etyg();
		if (!this.output.etyi().GetCommentTextColor().dicj())
		{
			this.output.etyf(input.GetBounds2(), this.output.etyi().GetCommentTextColor());
		}
		this.output.etyf();
		this.listener.auoz(input);
		this.nodeTracker.acqt(input);
	}

	private void AddLines(IEnumerable<LineSegment5> nodes)
	{
		foreach (LineSegment5 segment in nodes)
		{
			this.output.etyf(DocumentRenderer2.MakeLine(segment.dgam(), segment.dgan()));
		}
	}

	/// <summary>
	/// Used for tab lines. It gives a plain segment the same ColorValue2.dhwv stroke that change
	/// bars use.
	/// </summary>
	internal static DrawingShape MakeLine(PointF startPoint, PointF endPoint)
	{
		DrawingShape line = DrawingShape.dbyc(startPoint, endPoint);
		line.dbyc(new NodeWriter2(ColorValue2.dhwv));
		return line;
	}

	private void RenderStoryBorders(ChartAxisLayoutCache story)
	{
		if (story.HasAnyBorder())
		{
			this.storyBorderPainter.ccjj();
			this.storyBorderPainter.ccjj(story.GetBoundingBox(), story.LeftBorder(), story.RightBorder(), story.TopBorder(), story.BottomBorder());
			// A story with a visible frame keeps its loaded borders until the enclosing
			// Leave(TableNode) or Leave(BorderStyle2) draws them into its group. A story without
			// borders draws whatever the painter already holds.
			if (!story.HasVisibleFrame())
			{
				this.storyBorderPainter.ccjj(this.output);
			}
		}
		else
		{
			this.storyBorderPainter.ccjj(this.output);
		}
	}

	/// <summary>
	/// Borders are drawn inside a fresh builder from the listener, which is pushed as its own group
	/// and then closed.
	/// </summary>
	private void DrawBorders(BorderPainter builder)
	{
		DrawingBuilder drawingBuilder = this.listener.GetSize();
		this.output.etyf(drawingBuilder);
		builder.ccjj(this.output);
		this.output.etyf();
	}

	internal override void Visit(ShapeOffsetVisitor shape)
	{
		LayoutEvents.dejw(shape.GetSource(), PageLayoutEvent.PartRenderingStarted);
		this.shapeRenderer.BeginPage(shape);
		this.nodeTracker.acqs(shape);
	}

	internal override void Leave(ShapeOffsetVisitor shape)
	{
		this.nodeTracker.acqt(shape);
		this.shapeRenderer.EndPage();
		LayoutEvents.dejw(shape.GetSource(), PageLayoutEvent.PartRenderingFinished);
	}

	internal override void Visit(FieldHandler shape)
	{
		this.shapeRenderer.AddElement(shape);
	}

	internal override void Visit(TextHandler shape)
	{
		this.shapeRenderer.AddElement(shape);
	}

	internal override void Visit(BookmarkHandler2 shape)
	{
		this.shapeRenderer.DrawHorizontalRule(shape);
	}

	internal override void Visit(ShapeHandler shape)
	{
		this.shapeRenderer.AddElement(shape);
	}

	internal override void Visit(ElementHandler shape)
	{
		this.shapeRenderer.RenderAnnotation(shape);
	}

	internal override void Visit(ShapeLayoutNode shape)
	{
		this.shapeRenderer.AddElement(shape);
	}

	internal override void Visit(RunHandler shape)
	{
		// Images are rendered only when ejju() is true.
		if (!shape.ejju())
		{
			return;
		}
		this.shapeRenderer.RenderImage(shape);
	}

	internal override void Visit(FormFieldBase shape)
	{
		this.shapeRenderer.RenderFormField(shape);
	}

	internal override void Visit(VisitorElement row)
	{
		// Pending shape elements are flushed before the next row is tracked.
		this.shapeRenderer.FlushElements();
		this.nodeTracker.acqs(row);
	}

	internal override void Visit(FlaggedNode textBox)
	{
		this.shapeRenderer.RenderOleObject(textBox);
	}

	internal override void Visit(LineStyle2 node)
	{
		this.output.etyf(node);
	}

	internal override void Leave(LineStyle2 node)
	{
		this.output.etyf();
	}

	private BorderPainter CurrentRowPainter()
	{
		return this.rowBorderPainters.Peek();
	}

	internal FontProvider2 GetOutput()
	{
		return this.output;
	}

	internal IPageRenderer GetListener()
	{
		return this.listener;
	}

	internal override bool RenderDraft()
	{
		return this.isPrintingPageBackgrounds;
	}

	private void EnsureCommentLayout(CommentDisplayMode displayMode)
	{
		// The first call chooses the comment layout, and later display modes are ignored.
		// CommentExporter is used only when comments are shown and the mode is ShowInAnnotations;
		// every other case gets CommentMarkerRenderer.
		if (this.commentLayout != null)
		{
			return;
		}
		this.commentLayout = ((this.showComments && displayMode == CommentDisplayMode.ShowInAnnotations) ? (ILayoutApplier)new CommentExporter(this) : new CommentMarkerRenderer(this));
	}

	/// <summary>
	/// Replaced by every entry point before any visiting starts.
	/// </summary>
	private FontProvider2 output;

	private ShapeRenderer2 shapeRenderer;

	private BorderPainter storyBorderPainter;

	private BorderPainter pageBorderPainter;

	private readonly Stack<BorderPainter> rowBorderPainters = new Stack<BorderPainter>();

	private readonly IPageRenderer listener;

	private ILayoutApplier commentLayout;

	private readonly NodeTracker nodeTracker;

	private readonly bool isPrintingPageBackgrounds;

	private readonly bool showComments;

	/// <summary>
	/// Clip rectangles for shading: cell bounds, or Empty meaning no clip. RenderShading looks only
	/// at the top entry.
	/// </summary>
	private readonly Stack<RectangleF> clipBounds = new Stack<RectangleF>();

	private readonly bool typeNamesAltered;
}
