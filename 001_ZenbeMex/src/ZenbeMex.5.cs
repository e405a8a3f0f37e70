/*
 * Walks a shape tree as a ShapeVisitor and writes markup through cxvm(): one element per canvas,
 * group, image, text run, anchor, select list and selectable region. Shapes that are not simple
 * axis-aligned rectangles are not written at once. They are collected into pendingGroup and
 * emitted together as one nested canvas image by FlushPendingShapes, which the group, image, text,
 * anchor, rectangle and end-of-document paths call before writing, so output keeps the tree's
 * order. Groups are pushed on groupStack in Visit and popped in Leave. While the top group has
 * etjj set, visits of its descendants are skipped, because that group was already rendered whole,
 * either as nested markup or as a bitmap. ChunkKey, a small class in the same file, holds a
 * checked pair of byte-range numbers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

internal sealed partial class MarkupRenderer : ShapeVisitor
{
	/// <summary>
	/// Created on first use by GetBoundsCalculator and reused for every later bounds query.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BoundsCalculator boundsCalculator;

	/// <summary>
	/// Collects shapes that fail IsSimpleRectangle, and is null when nothing is pending;
	/// FlushPendingShapes writes its contents as one embedded canvas and resets it to null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GradientBrush pendingGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly RenderContext5 context;

	/// <summary>
	/// Groups currently open: pushed at the end of Visit(GradientBrush) and popped in Leave; its
	/// top decides IsInRasterizedGroup, IsTopFlagged and whether AddRootStyle applies.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack<GradientBrush> groupStack = new Stack<GradientBrush>();

	public MarkupRenderer(RenderContext5 d)
		: base(d)
	{
		context = d;
	}

	/// <summary>
	/// Opens the document-level element with the canvas size from bowq; EndDocument passes the same
	/// table entry to brdq, so the two calls bracket all visited content.
	/// </summary>
	internal override void Visit(Canvas2 d)
	{
		this.cxvm().brdo(StringTable.cgza(1247037694));
		this.cxvm().brdp(StringTable.cgza(1247103215), string.Format(StringTable.cgza(1247081418), context.douc(), context.doug()));
		SvgElement e = new SvgElement();
		e.dfxu(d.bowq());
		this.WriteStyle(e);
	}

	internal override void EndDocument()
	{
		// Pending shapes are written before the closing call so they land inside the document
		// element.
		this.FlushPendingShapes();
		this.cxvm().brdq(StringTable.cgza(1247037694));
		this.cxvm().brdu();
	}

	/// <summary>
	/// Empty groups (no children and no etjh) are skipped here and in Leave by the same test, so no
	/// push is left without a pop.
	/// </summary>
	internal override void Visit(GradientBrush d)
	{
		if (this.IsInRasterizedGroup() || (d.bwox() == 0 && d.etjh() == null))
		{
			return;
		}
		// Flushed first so shapes collected before this group are written ahead of it, not inside
		// it.
		this.FlushPendingShapes();
		this.cxvl(d.etjh(), false);
		if (ShapeVisitor.cxvm(d) && ShapeVisitor.cxvl(d) && d.aifb() != null)
		{
			SvgElement element = new SvgElement();
			element.agfk(StringTable.cgza(1247103616), StringTable.cgza(1247103601));
			element.dfxu(d.aifb());
			element.dfxu(d.etjh().eyss().Size);
			this.WriteStyle(element);
		}
		this.cxvm().brdo(StringTable.cgza(1247037694));
		this.cxvm().brdp(StringTable.cgza(1247103215), context.douc());
		SvgElement element2 = new SvgElement();
		// For a scaled image group the transform is left off the group element and applied to the
		// clip rectangle instead; IsScaledImageGroup demands positive cdpi and cdpl, so IsFlipped
		// is false whenever flag is true.
		bool flag = IsScaledImageGroup(d);
		if (d.aifb() != null && (!flag || IsFlipped(d)))
		{
			element2.dfxu(d.aifb());
		}
		if (PathFilter.ekpl(d))
		{
			RectangleF rectangleF = GeometryConverter.dwxl(d.aifc());
			if (d.aifb() != null && flag)
			{
				rectangleF = GeometryUtil.bplv(rectangleF, d.aifb());
			}
			// Clip height is extended by 1, so a clip of 0,0,100,40 is written as 0,0,100,41.
			rectangleF = new RectangleF(rectangleF.Left, rectangleF.Top, rectangleF.Width, rectangleF.Height + 1f);
			element2.dfxu(rectangleF);
		}
		if (d.etji())
		{
			element2.agfk(StringTable.cgza(1247103195), StringTable.cgza(1247079184));
		}
		this.WriteStyle(element2);
		this.WritePendingAttribute(false);
		if (d.etjj())
		{
			// Bounds of the whole group; a nonzero left or top is cancelled by prepending a
			// translation, so the nested rendering starts at the origin. WriteStyle has already
			// turned element2 into a string, so the written group attributes do not see this
			// shift.
			RectangleF rectangleF2 = this.GetBoundsCalculator().ejfk(d);
			if (!MathUtil.adyg(rectangleF2.Left) || !MathUtil.adyg(rectangleF2.Top))
			{
				if (d.aifb() == null)
				{
					d.aifb(new TransformMatrix());
				}
				d.aifb().cdov(-rectangleF2.Left, -rectangleF2.Top, System.Drawing.Drawing2D.MatrixOrder.Prepend);
			}
			// Chooses nested markup or a bitmap for the group, and either result is placed at
			// rectangleF2's location.
			if (context.douh().dqwh().dwwf())
			{
				this.RenderGroupAsMarkup(d, rectangleF2);
			}
			else
			{
				this.RenderGroupAsImage(d, rectangleF2);
			}
		}
		// Pushed only after the group is rendered, so the Visit(EmbeddedImage) call in
		// RenderGroupAsImage still sees the parent as top and is not suppressed by this group's
		// etjj flag.
		groupStack.Push(d);
	}

	internal override void Leave(GradientBrush d)
	{
		if (d.bwox() == 0 && d.etjh() == null)
		{
			return;
		}
		// Inside a rasterized group, only the group that set the flag closes its element and pops;
		// nested groups were never written or pushed, so they return here.
		if (this.IsInRasterizedGroup() && groupStack.Peek() != d)
		{
			return;
		}
		this.FlushPendingShapes();
		this.cxvm().brdq(StringTable.cgza(1247037694));
		groupStack.Pop();
		// Counterpart of the cxvl(etjh, false) call made when the group was visited.
		this.cxvl(d.etjh());
	}

	internal override void Visit(Shape2 d)
	{
		if (this.IsInRasterizedGroup())
		{
			return;
		}
		// Axis-aligned rectangles with plain fill and stroke become individual elements, while
		// every other shape is deferred into pendingGroup and later written as part of one canvas
		// image.
		if (IsSimpleRectangle(d))
		{
			this.WriteRectangleShape(d);
			return;
		}
		if (pendingGroup == null)
		{
			// The holder group is created with a null argument and lives until the next flush.
			pendingGroup = new GradientBrush(null);
		}
		pendingGroup.bwow(d.ciow());
	}

	internal override void Visit(EmbeddedImage d)
	{
		if (this.IsInRasterizedGroup())
		{
			return;
		}
		this.FlushPendingShapes();
		// The image rectangle is mapped through zwh when present, then converted by ToTargetRect
		// before its location and size are written.
		RectangleF rectangleF = d.zwe();
		if (d.zwh() != null)
		{
			rectangleF = d.zwh().eeas(rectangleF);
		}
		RectangleF rectangleF2 = this.ToTargetRect(rectangleF.Location, rectangleF.Size);
		this.cxvm().brdo(StringTable.cgza(1247103179));
		this.cxvm().brdp(StringTable.cgza(1247103215), context.doue());
		SvgElement element = new SvgElement();
		element.dfxu(rectangleF2.Location);
		element.dfxu(rectangleF2.Size);
		this.WriteStyle(element);
		this.cxvm().brdp(StringTable.cgza(1247103169), cevm().enly(d.zwf(), d.zwh(), System.Drawing.Size.Empty));
		// Passing true selects the image variant of the pending attribute name.
		this.WritePendingAttribute(true);
		this.cxvm().brdo();
	}

	/// <summary>
	/// WriteCanvas passes flush as false, because its callers have already flushed (Visit of a
	/// group) or are in the middle of flushing (FlushPendingShapes).
	/// </summary>
	internal void WriteImage(System.IO.Stream stream, PointF location, SizeF size, bool flush)
	{
		if (flush)
		{
			this.FlushPendingShapes();
		}
		RectangleF rectangleF = this.ToTargetRect(location, size);
		this.cxvm().brdo(StringTable.cgza(1247037694));
		this.cxvm().brdp(StringTable.cgza(1247103215), context.douc());
		SvgElement element = new SvgElement();
		element.dfxu(rectangleF.Location);
		// Size is written only when cgmc() on douh() is false; otherwise only the location is
		// written.
		if (!context.douh().cgmc())
		{
			element.dfxv(rectangleF.Size);
		}
		if (this.IsTopFlagged())
		{
			element.agfk(StringTable.cgza(1247103195), StringTable.cgza(1247079212));
		}
		element.agfk(StringTable.cgza(1247103544), StringTable.cgza(1247103167));
		this.WriteStyle(element);
		this.cxvm().brdk(context.doud(stream), true);
		this.cxvm().brdo();
	}

	internal override void Visit(TextRun d)
	{
		if (this.IsInRasterizedGroup())
		{
			return;
		}
		if (!TextUtilities.HasContent(d.aiey()))
		{
			return;
		}
		this.FlushPendingShapes();
		// A run with a transform for which cdpg is false gets a wrapping element holding that
		// transform, closed by the final brdo call below.
		bool flag = HasTransform(d);
		if (flag)
		{
			this.cxvm().brdo(StringTable.cgza(1247037694));
			this.cxvm().brdp(StringTable.cgza(1247103215), context.douc());
			SvgElement element = new SvgElement();
			element.dfxu(d.aifb());
			this.WriteStyle(element);
		}
		this.cxvl(d.aifj(), false);
		this.cxvm().brdo(StringTable.cgza(1247103157));
		this.cxvm().brdp(StringTable.cgza(1247103215), string.Format(StringTable.cgza(1247081418), context.doud(), context.douc(d.aieu())));
		SvgElement element2 = new SvgElement();
		element2.dfxu(StringTable.cgza(1247103544), d.aieu().ejkt(), 12f, StringTable.cgza(1247037521));
		ColorValue color = GetTextColor(d);
		element2.agfj(StringTable.cgza(1247139333), ColorFormatter.dkcx(color), StringTable.cgza(1247103566));
		AddSpacing(d, element2);
		PointF location = new PointF(d.aifi(), d.aiff());
		element2.dfxu(location);
		this.AddDirection(d, element2);
		// Text goes through TextEscaper.bncl only when aifa is true, the same flag that
		// AddDirection uses.
		string content = ((!d.aifa()) ? d.aiey() : TextEscaper.bncl(d.aiey()));
		// A single-character run in one of two specific fonts is replaced by its alphabet mapping
		// and gets an extra attribute; other runs keep their text.
		string text = MapSymbolText(content, d.aieu().ejks());
		if (text != null)
		{
			content = text;
			element2.agfk(StringTable.cgza(1247103138), StringTable.cgza(1247103120));
		}
		// Value is aifh minus aiff; for aifh 20 and aiff 14 that is 6.
		element2.dfxu(StringTable.cgza(1247103116), d.aifh() - d.aiff(), StringTable.cgza(1247037521));
		AddClip(d, element2);
		this.AddRootStyle(element2);
		this.WriteStyle(element2);
		this.cxvm().brdr(XmlHelper.EscapeXmlText(content));
		this.cxvm().brdo();
		this.cxvl(d.aifj());
		if (flag)
		{
			this.cxvm().brdo();
		}
		// Only unmapped text is reported to cevm().aphr; mapped symbol text is not.
		if (text == null)
		{
			cevm().aphr(content, d.aieu(), d.aifa(), d.aifo());
		}
	}

	internal override void Visit(NamedAnchor d)
	{
		this.FlushPendingShapes();
		this.cxvm().brdo(StringTable.cgza(1247024265));
		this.cxvm().brdp(StringTable.cgza(1247144043), this.cxvl(d.dgqv()));
		SvgElement element = new SvgElement();
		element.dfxu(d.dgqu());
		this.WriteStyle(element);
		this.cxvm().brdp();
	}

	internal override void Visit(SelectList d)
	{
		this.cxvm().brdo(StringTable.cgza(1247103090));
		SvgElement element = new SvgElement();
		element.agfk(StringTable.cgza(1247103616), StringTable.cgza(1247103601));
		// Direction is written only when it differs from the innermost open group's etji flag,
		// which already placed the same direction entry on that group's element.
		if (d.cryt() != this.IsTopFlagged())
		{
			string direction = ((!d.cryt()) ? StringTable.cgza(1247079212) : StringTable.cgza(1247079184));
			element.agfk(StringTable.cgza(1247103195), direction);
		}
		element.dfxu(d.crys());
		this.WriteStyle(element);
		this.cxvm().brdp(StringTable.cgza(1247144043), d.djta());
		for (int y = 0; y < d.cryq().Count; y++)
		{
			this.cxvm().brdo(StringTable.cgza(1247103085));
			// The option whose index equals cryr gets the attribute whose name and value are the
			// same table entry; with cryr outside 0 to Count-1, no option gets it.
			if (y == d.cryr())
			{
				this.cxvm().brdp(StringTable.cgza(1247103064), StringTable.cgza(1247103064));
			}
			this.cxvm().brdt(d.cryq()[y]);
			this.cxvm().brdq(StringTable.cgza(1247103085));
		}
		this.cxvm().brdq(StringTable.cgza(1247103090));
	}

	internal override void Visit(SelectableRegion d)
	{
		this.cxvm().brdo(StringTable.cgza(1247103049));
		SvgElement element = new SvgElement();
		element.agfk(StringTable.cgza(1247103616), StringTable.cgza(1247103601));
		element.dfxu(d.GetAnchorPoint());
		this.WriteStyle(element);
		this.cxvm().brdp(StringTable.cgza(1247136171), StringTable.cgza(1247103045));
		this.cxvm().brdp(StringTable.cgza(1247144043), d.djta());
		if (d.IsHighlighted())
		{
			this.cxvm().brdp(StringTable.cgza(1247103030), StringTable.cgza(1247103030));
		}
		this.cxvm().brdq(StringTable.cgza(1247103049));
	}

	/// <summary>
	/// False when no group is open; otherwise the etji flag of the innermost open group.
	/// </summary>
	internal bool IsTopFlagged()
	{
		return groupStack.Count > 0 && groupStack.Peek().etji();
	}

	/// <summary>
	/// Uses aiev unless aiev has azhc set and aiew does not, in which case aiew is used; when both
	/// or neither have azhc set, aiev wins.
	/// </summary>
	private static ColorValue GetTextColor(TextRun d)
	{
		if (!d.aiev().azhc() || d.aiew().azhc())
		{
			return d.aiev();
		}
		return d.aiew();
	}

	/// <summary>
	/// Adds the style only to text written outside every group.
	/// </summary>
	private void AddRootStyle(SvgElement d)
	{
		if (groupStack.Count == 0)
		{
			d.agfk(StringTable.cgza(1247103008), StringTable.cgza(1247029289));
		}
	}

	/// <summary>
	/// Adds the clip rectangle from aifc only when PathFilter.ekpj accepts it.
	/// </summary>
	private static void AddClip(TextRun d, SvgElement e)
	{
		if (PathFilter.ekpj(d.aifc()))
		{
			RectangleF rectangleF = GeometryConverter.dwxl(d.aifc());
			e.dfxu(rectangleF);
		}
	}

	private static void AddSpacing(TextRun d, SvgElement e)
	{
		if (!MathUtil.adyg(d.aifk()))
		{
			e.dfxu(StringTable.cgza(1247102994), d.aifk(), StringTable.cgza(1247037521));
		}
	}

	private void AddDirection(TextRun d, SvgElement e)
	{
		if (d.aifa() != this.IsTopFlagged())
		{
			e.agfk(StringTable.cgza(1247103195), GetDirection(d));
		}
	}

	private static string GetDirection(TextRun d)
	{
		if (!d.aifa())
		{
			return StringTable.cgza(1247079212);
		}
		return StringTable.cgza(1247079184);
	}

	private static bool HasTransform(TextRun d)
	{
		return d.aifb() != null && !d.aifb().cdpg();
	}

	/// <summary>
	/// The size is converted through PointConverter.dorv at 96 DPI, drawn into a 32-bit ARGB bitmap
	/// and encoded in the format from cevm().enlx().dqwe(). The result is re-emitted through
	/// Visit(EmbeddedImage) at e's location and size, so the bitmap's pixel size and the placed
	/// size can differ.
	/// </summary>
	private void RenderGroupAsImage(GradientBrush d, RectangleF e)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		Size size = PointConverter.dorv(e.Size, 1f, 96.0, 96.0);
		Bitmap bitmap = new Bitmap(size.Width, size.Height, 96f, 96f, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		Graphics2 graphics = new Graphics2(bitmap);
		// The graphics object is disposed before encoding, even if drawing throws.
		try
		{
			this.DrawGroup(graphics, d, size);
		}
		finally
		{
			((System.IDisposable)graphics).Dispose();
		}
		bitmap.efjc(memoryStream, cevm().enlx().dqwe());
		byte[] bytes = StreamBytes.facu(memoryStream);
		EmbeddedImage image = new EmbeddedImage(e.Location, e.Size, bytes);
		Visit(image);
	}

	private void DrawGroup(Graphics2 d, GradientBrush e, Size x)
	{
		d.btww();
		d.btwv();
		// Fills the whole bitmap area with ColorValue.azgn before the group is drawn over it.
		d.btwt(ColorValue.azgn, 0f, 0f, x.Width, x.Height);
		ShapeRenderer4 obj = new ShapeRenderer4(context.douh().evcc(), context.douh().dqwh(), null);
		obj.cjam(e, d);
	}

	private void RenderGroupAsMarkup(GradientBrush d, RectangleF e)
	{
		// Canvas sides are at least 11: a 4 by 30 group gets an 11 by 30 canvas, while WriteImage
		// still places it at e's location.
		Canvas2 canvas = new Canvas2(System.Math.Max(11f, e.Width), System.Math.Max(11f, e.Height));
		canvas.bwow(d);
		this.WriteCanvas(e, canvas);
	}

	private void FlushPendingShapes()
	{
		if (pendingGroup != null)
		{
			// Pending shapes are measured together, then translated by minus the bounds' X and Y
			// so their top-left lands at the canvas origin; for bounds starting at 50,20 every
			// shape moves by -50,-20.
			RectangleF rectangleF = this.GetBoundsCalculator().ejfk(pendingGroup);
			Canvas2 canvas = new Canvas2(System.Math.Max(11f, rectangleF.Width), System.Math.Max(11f, rectangleF.Height));
			// Any earlier transform on the holder is replaced, not combined.
			pendingGroup.aifb(new TransformMatrix());
			pendingGroup.aifb().cdov(-rectangleF.X, -rectangleF.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
			canvas.bwow(pendingGroup);
			// Cleared before writing so a later flush does not emit the same shapes twice.
			pendingGroup = null;
			this.WriteCanvas(rectangleF, canvas);
		}
	}

	/// <summary>
	/// Serializes the canvas into memory with a writer from context.douc, calling ekua, ekuc and
	/// ekub in that order, then rewinds the stream so WriteImage reads it from the start.
	/// </summary>
	private void WriteCanvas(RectangleF d, Canvas2 e)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		XmlWriter2 writer = context.douc(memoryStream);
		writer.ekua();
		writer.ekuc(e);
		writer.ekub();
		memoryStream.Position = 0L;
		this.WriteImage(memoryStream, d.Location, e.bowq(), false);
	}

	/// <summary>
	/// Writes a simple rectangle or line as one element with background and border attributes; it
	/// is reached only after IsSimpleRectangle, which requires GetSingleFigure to return a figure.
	/// </summary>
	private void WriteRectangleShape(Shape2 d)
	{
		Shape2 shape = CloneWithTransform(d);
		PathFigure figure = GetSingleFigure(shape);
		// Flushed after the copy is made but before any output, so deferred shapes come before
		// this element.
		this.FlushPendingShapes();
		RectangleF rectangleF = GetFigureBounds(figure);
		SolidBrush brush = shape.ciou() as SolidBrush;
		StrokeStyle stroke = GetStroke(shape, brush, rectangleF);
		float x = GetStrokeWidth(stroke, shape);
		rectangleF = AdjustForStroke(stroke, rectangleF, x);
		this.cxvm().brdo(StringTable.cgza(1247037694));
		this.cxvm().brdp(StringTable.cgza(1247103215), context.douc());
		SvgElement element = new SvgElement();
		element.dfxu(rectangleF.Location);
		element.dfxu(rectangleF.Size);
		AddBackground(brush, element);
		AddBorder(stroke, rectangleF, element, x);
		this.WriteStyle(element);
		this.cxvm().brdq(StringTable.cgza(1247037694));
	}

	private static RectangleF GetFigureBounds(PathFigure d)
	{
		return GeometryUtil.bplw(((FirstDeclaration)d.eqjv()[0]).dmlr());
	}

	/// <summary>
	/// When the shape has no stroke but has a solid fill and nonzero width and height (by
	/// MathUtil.adyg), a 0.1-wide stroke in the fill colour is created; lines, with one side zero,
	/// get none.
	/// </summary>
	private static StrokeStyle GetStroke(Shape2 d, SolidBrush e, RectangleF x)
	{
		StrokeStyle stroke = d.ciot();
		if (stroke == null && e != null && !MathUtil.adyg(x.Height) && !MathUtil.adyg(x.Width))
		{
			stroke = new StrokeStyle(e.cezw(), 0.1f);
		}
		return stroke;
	}

	/// <summary>
	/// The width is raised to at least 0.75 only for the shape's own positive-width stroke, so a
	/// created 0.1 stroke stays 0.1; an own 0.5 stroke gives 0.75 and an own 2 stroke gives 2.
	/// </summary>
	private static float GetStrokeWidth(StrokeStyle d, Shape2 e)
	{
		float num = ((d != null) ? d.eiai() : 0f);
		if (e.ciot() != null && d != null && d.eiai() > 0f)
		{
			num = System.Math.Max(d.eiai(), 0.75f);
		}
		return num;
	}

	/// <summary>
	/// A horizontal line has Y reduced by half the stroke, and a vertical line has X reduced.
	/// Otherwise, with stroke w and written width x, both offsets are x - w - w/2 and both sides
	/// shrink by 2x - w. For w 2 and x 2 this gives X-1, Y-1, W-2, H-2; for w 0.5 and x 0.75 there
	/// is no shift and the result is W-1, H-1.
	/// </summary>
	private static RectangleF AdjustForStroke(StrokeStyle d, RectangleF e, float x)
	{
		if (d != null)
		{
			float num = (0f - d.eiai()) / 2f;
			if (MathUtil.adyg(e.Height))
			{
				e = new RectangleF(e.X, e.Y + num, e.Width, e.Height);
			}
			else if (MathUtil.adyg(e.Width))
			{
				e = new RectangleF(e.X + num, e.Y, e.Width, e.Height);
			}
			else
			{
				float num2 = x - d.eiai();
				num += num2;
				float num3 = x + num2;
				e = new RectangleF(e.X + num, e.Y + num, e.Width - num3, e.Height - num3);
			}
		}
		return e;
	}

	/// <summary>
	/// The attribute name is one entry for a rectangle, another when height is zero and another
	/// when width is zero; if both are zero the width entry wins because it is checked last. The
	/// value combines the formatted width y with the stroke colour.
	/// </summary>
	private static void AddBorder(StrokeStyle d, RectangleF e, SvgElement x, float y)
	{
		if (d != null)
		{
			SolidBrush brush = (SolidBrush)d.eiam();
			string text = StringTable.cgza(1247103472);
			if (MathUtil.adyg(e.Height))
			{
				text = StringTable.cgza(1247102981);
			}
			if (MathUtil.adyg(e.Width))
			{
				text = StringTable.cgza(1247105012);
			}
			x.agfk(text, string.Format(StringTable.cgza(1247104986), SvgElement.dfxu(y, StringTable.cgza(1247037521)), ColorFormatter.dkcx(brush.cezw())));
		}
	}

	private static void AddBackground(SolidBrush d, SvgElement e)
	{
		if (d != null)
		{
			e.agfk(StringTable.cgza(1247104974), ColorFormatter.dkcx(d.cezw()));
		}
	}

	/// <summary>
	/// True only for a shape with no aifc, a solid or absent fill, and a stroke (if any) with an
	/// empty eias array and a solid or absent brush, whose transformed path is one axis-aligned
	/// segment.
	/// </summary>
	private static bool IsSimpleRectangle(Shape2 d)
	{
		if (d.aifc() != null)
		{
			return false;
		}
		if (!IsSolidOrNone(d.ciou()))
		{
			return false;
		}
		if (d.ciot() != null)
		{
			if (d.ciot().eias().Length != 0 || !IsSolidOrNone(d.ciot().eiam()))
			{
				return false;
			}
		}
		return IsAxisAligned(GetSingleFigure(CloneWithTransform(d)));
	}

	/// <summary>
	/// A transform whose cdpg is false is applied to the copy from ciow through ciot; a null
	/// transform, or one whose cdpg is true, leaves the copy as it is.
	/// </summary>
	private static Shape2 CloneWithTransform(Shape2 d)
	{
		Shape2 shape = d.ciow();
		TransformMatrix matrix = shape.aifb();
		if (matrix != null && !matrix.cdpg())
		{
			shape.ciot(matrix);
		}
		return shape;
	}

	/// <summary>
	/// Null counts as acceptable, so a shape without a fill or stroke brush can still qualify.
	/// </summary>
	private static bool IsSolidOrNone(Brush d)
	{
		return d == null || d.dfzd() == ElementKind2.vwh;
	}

	/// <summary>
	/// Returns null unless the path has exactly one figure whose only segment is a
	/// FirstDeclaration; IsAxisAligned treats null as not aligned.
	/// </summary>
	private static PathFigure GetSingleFigure(Shape2 d)
	{
		if (d.ciov().cmcv() != 1)
		{
			return null;
		}
		PathFigure figure = d.ciov().cmct()[0];
		if (figure.eqju() != 1 || !(figure.eqjv()[0] is FirstDeclaration))
		{
			return null;
		}
		return figure;
	}

	/// <summary>
	/// Two points pass when they share X or Y. Four points pass only if eqjw is true and each edge,
	/// including the closing edge from the fourth point back to the first, shares X or Y. For
	/// example, 0,0 10,0 10,5 0,5 passes, while 0,0 5,5 10,0 5,-5 fails. Any other point count
	/// gives false.
	/// </summary>
	private static bool IsAxisAligned(PathFigure d)
	{
		if (d == null)
		{
			return false;
		}
		FirstDeclaration segment = (FirstDeclaration)d.eqjv()[0];
		if (segment.dmlr().dkoq() == 2)
		{
			PointF pointF = segment.dmlr()[0];
			PointF pointF2 = segment.dmlr()[1];
			return MathUtil.adye(pointF.X, pointF2.X) || MathUtil.adye(pointF.Y, pointF2.Y);
		}
		if (segment.dmlr().dkoq() == 4)
		{
			PointF pointF3 = segment.dmlr()[0];
			PointF pointF4 = segment.dmlr()[1];
			PointF pointF5 = segment.dmlr()[2];
			PointF pointF6 = segment.dmlr()[3];
			if (d.eqjw())
			{
				if (MathUtil.adye(pointF3.X, pointF4.X) || MathUtil.adye(pointF3.Y, pointF4.Y))
				{
					if (MathUtil.adye(pointF4.X, pointF5.X) || MathUtil.adye(pointF4.Y, pointF5.Y))
					{
						if (MathUtil.adye(pointF5.X, pointF6.X) || MathUtil.adye(pointF5.Y, pointF6.Y))
						{
							return MathUtil.adye(pointF6.X, pointF3.X) || MathUtil.adye(pointF6.Y, pointF3.Y);
						}
					}
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Only a single-character string is mapped, and only when e equals one of two table entries;
	/// any other font gives a null alphabet and so a null result.
	/// </summary>
	private static string MapSymbolText(string d, string e)
	{
		if (!TextUtilities.HasContent(d))
		{
			return null;
		}
		if (d.Length > 1)
		{
			return null;
		}
		Alphabet alphabet = null;
		if (e == StringTable.cgza(1247146819))
		{
			alphabet = Alphabet.cvva;
		}
		else if (e == StringTable.cgza(1247146768))
		{
			alphabet = Alphabet.cvvb;
		}
		return MapToAlphabet(d, alphabet);
	}

	/// <summary>
	/// Builds the mapped text one code at a time through TextEscaper.bnck; any character for which
	/// cvve returns 0 makes the whole result null.
	/// </summary>
	private static string MapToAlphabet(string d, Alphabet e)
	{
		if (e == null || !TextUtilities.HasContent(d))
		{
			return null;
		}
		int i;
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(d.Length);
		string text = d;
		for (i = 0; i < text.Length; i++)
		{
			char c = text[i];
			int num = e.cvve(c);
			if (num == 0)
			{
				return null;
			}
			TextEscaper.bnck(stringBuilder, num);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// True for a group with exactly one child that is an EmbeddedImage, a transform with zero cdpj
	/// and cdpk and positive cdpi and cdpl, and an image whose zwg is neither vyj nor vwt.
	/// </summary>
	private static bool IsScaledImageGroup(GradientBrush d)
	{
		if (d == null)
		{
			return false;
		}
		if (d.bwox() != 1)
		{
			return false;
		}
		EmbeddedImage image = d[0] as EmbeddedImage;
		if (image == null)
		{
			return false;
		}
		TransformMatrix matrix = d.aifb();
		if (matrix == null)
		{
			return false;
		}
		return MathUtil.adyg(matrix.cdpj()) && MathUtil.adyg(matrix.cdpk()) && matrix.cdpi() > 0f && matrix.cdpl() > 0f && image.zwg() != CompressionMethod.vyj && image.zwg() != CompressionMethod.vwt;
	}

	/// <summary>
	/// True when cdpi or cdpl of the group's transform is negative.
	/// </summary>
	private static bool IsFlipped(GradientBrush d)
	{
		return d != null && d.aifb() != null && (d.aifb().cdpi() < 0f || d.aifb().cdpl() < 0f);
	}

	/// <summary>
	/// Writes the serialized element under one attribute name, and writes nothing when it
	/// serializes to an empty string.
	/// </summary>
	private void WriteStyle(SvgElement d)
	{
		string text = d.ToString();
		if (TextUtilities.HasContent(text))
		{
			this.cxvm().brdp(StringTable.cgza(1247103895), text);
		}
	}

	/// <summary>
	/// The context value is written at most once: after use it is reset to empty, so only the next
	/// group or image element receives it.
	/// </summary>
	private void WritePendingAttribute(bool d)
	{
		if (TextUtilities.HasContent(context.doui()))
		{
			string x = ((!d) ? StringTable.cgza(1247037779) : StringTable.cgza(1247104951));
			this.cxvm().brdp(x, context.doui());
			context.doui(string.Empty);
		}
	}

	private BoundsCalculator GetBoundsCalculator()
	{
		if (boundsCalculator == null)
		{
			boundsCalculator = new BoundsCalculator();
		}
		return boundsCalculator;
	}

	/// <summary>
	/// True when the innermost open group has etjj set, which means it was already rendered in full
	/// and its contents must not be written again.
	/// </summary>
	private bool IsInRasterizedGroup()
	{
		return groupStack.Count > 0 && groupStack.Peek().etjj();
	}
}

/// <summary>
/// Pairs a major and a minor number, each limited to 0 through 255, with value equality and shared
/// instances for major 8.
/// </summary>
internal sealed class ChunkKey
{
	private readonly short major;

	private readonly short minor;

	/// <summary>
	/// FromPacked splits the packed number into high and low parts; 2074 = 8 × 256 + 26, which
	/// matches case 26 returning Code2074 in FromMinorCode.
	/// </summary>
	public static readonly ChunkKey Code2074 = FromPacked(2074);

	public static readonly ChunkKey Code2075 = FromPacked(2075);

	public static readonly ChunkKey Code2076 = FromPacked(2076);

	public static readonly ChunkKey Code2055 = FromPacked(2055);

	public static readonly ChunkKey Code2056 = FromPacked(2056);

	public static readonly ChunkKey Code8x64 = Create(8, 64);

	public static readonly ChunkKey Code8x65 = Create(8, 65);

	public static readonly ChunkKey Code2052 = FromPacked(2052);

	public static readonly ChunkKey Code2053 = FromPacked(2053);

	public static readonly ChunkKey Code2054 = FromPacked(2054);

	public static readonly ChunkKey Code2057 = FromPacked(2057);

	public static readonly ChunkKey Code2058 = FromPacked(2058);

	public static readonly ChunkKey Code2059 = FromPacked(2059);

	public ChunkKey(short d, short e)
	{
		// Masking with 0xFF keeps only 0 through 255: 256 masks to 0 and -1 masks to 255, so both
		// fail the comparison and throw.
		if ((d & 0xFF) != d)
		{
			throw new System.ArgumentException(StringTable.cgza(1246213796), StringTable.cgza(1246213772));
		}
		if ((e & 0xFF) != e)
		{
			throw new System.ArgumentException(StringTable.cgza(1246213796), StringTable.cgza(1246213753));
		}
		major = d;
		minor = e;
	}

	/// <summary>
	/// Major 8 goes through FromMinorCode, which returns a shared static instance for the listed
	/// minors, while other majors always get a new object; Equals compares values, so the choice
	/// does not change equality.
	/// </summary>
	public static ChunkKey Make(short d, short e)
	{
		if (d == 8)
		{
			return FromMinorCode(e);
		}
		return Create(d, e);
	}

	private static ChunkKey FromMinorCode(short d)
	{
		switch (d)
		{
		case 7:
			return Code2055;
		case 8:
			return Code2056;
		case 64:
			return Code8x64;
		case 65:
			return Code8x65;
		case 4:
			return Code2052;
		case 5:
			return Code2053;
		case 6:
			return Code2054;
		case 9:
			return Code2057;
		case 10:
			return Code2058;
		case 11:
			return Code2059;
		case 26:
			return Code2074;
		case 27:
			return Code2075;
		case 28:
			return Code2076;
		// Minors that are not listed still pass through the constructor's range check.
		default:
			return Create(8, d);
		}
	}

	private static ChunkKey FromPacked(int d)
	{
		short high = ShortPacking.GetHighByte(d);
		short low = ShortPacking.GetLowByte(d);
		return Create(high, low);
	}

	private static ChunkKey Create(short d, short e)
	{
		return new ChunkKey(d, e);
	}

	public short Major()
	{
		return major;
	}

	public short Minor()
	{
		return minor;
	}

	public void WriteTo(System.IO.Stream d)
	{
		BinaryIO.eoqw(this.Major(), d);
		BinaryIO.eoqw(this.Minor(), d);
	}

	/// <summary>
	/// Reads the two values in the order WriteTo writes them, then uses Make so major-8 keys come
	/// back as shared instances.
	/// </summary>
	public static ChunkKey ReadFrom(System.IO.Stream d)
	{
		short high = BinaryIO.eoqw(d);
		short low = BinaryIO.eoqw(d);
		return Make(high, low);
	}

	public override bool Equals(object d)
	{
		if (!(d is ChunkKey))
		{
			return false;
		}
		ChunkKey other = (ChunkKey)d;
		return other.Major() == this.Major() && other.Minor() == this.Minor();
	}

	/// <summary>
	/// With both parts in 0 to 255, shifting major by 16 keeps the parts apart: major 8 and minor
	/// 26 give 524288 | 26 = 524314.
	/// </summary>
	public override int GetHashCode()
	{
		return this.Major() << 16 | this.Minor();
	}

	/// <summary>
	/// Major is formatted by NumberFormatter2.cuzx and minor by HexFormatter.cxvp, between three
	/// table entries.
	/// </summary>
	public override string ToString()
	{
		return StringTable.cgza(1247209827) + NumberFormatter2.cuzx(this.Major()) + StringTable.cgza(1247030383) + HexFormatter.cxvp(this.Minor()) + StringTable.cgza(1247157112);
	}
}
