/*
 * Draws comment markup for a page in two passes, unless comments are shown as annotations. Paint
 * fills a grey background, queues each comment's highlight pieces and records the rectangles of
 * its first and last segment. PaintFill draws the queued highlights that match the fill being
 * painted. PaintStroke scales the page down, draws balloons, brackets, arrows and dotted leader
 * lines, then clears both caches. PaintStroke reads segmentBounds filled by Paint, so Paint must
 * run first for the same page. Colors come from layout settings or, when the settings give azgs,
 * from a per-author palette.
 */
using System.Collections.Generic;
using ZenbeMex.Layout;

internal sealed class CommentRenderer : IPainter {
	[ZenbeMex.XAttr.xzi]
	private readonly LayoutOptions options;

	private readonly dug authorColors;

	/// <summary>
	/// Highlights queued by CollectHighlights and drawn by PaintFill; cleared at the end of
	/// PaintStroke.
	/// </summary>
	private readonly IList<jah> pendingHighlights = new List<jah>();

	/// <summary>
	/// Per table, a two-element array holding the first and the last segment rectangle.
	/// DrawConnector indexes it directly, so a table missing here makes it throw
	/// KeyNotFoundException.
	/// </summary>
	private readonly IDictionary<ckk, System.Drawing.RectangleF[]> segmentBounds = new Dictionary<ckk, System.Drawing.RectangleF[]>();

	internal CommentRenderer(LayoutOptions options)
	{
		this.options = options;
		authorColors = new dug();
	}

	private static readonly ColorValue BackgroundColor = new ColorValue(242, 242, 242);

	void IPainter.Paint(Document5 page, LayoutContext context)
	{
		// When comments are shown as annotations nothing is drawn, not even the background.
		if (page.detk.fdcw().aspq() == CommentDisplayMode.ShowInAnnotations)
		{
			return;
		}
		DrawPageBackground(page);
		// The background is already drawn at this point, so pages that fail this check still get
		// it.
		if (!page.detn(false) && !page.detv())
		{
			return;
		}
		page.dett();
		CollectHighlights(page, context);
	}

	void IPainter.PaintFill(FillData fill, FillOptions fillOptions)
	{
		foreach (jah highlight in pendingHighlights)
		{
			// Matching is by reference: a highlight is drawn only for the very fill object and
			// options object it was built for.
			if ((object)highlight.cedf().fary() == (object)fill && (object)highlight.cedf().aqhs().aqhs() == (object)fillOptions)
			{
				DrawHighlight(highlight);
			}
		}
	}

	void IPainter.PaintStroke(Document5 page, LayoutContext context)
	{
		if (page.detk.fdcw().aspq() == CommentDisplayMode.ShowInAnnotations)
		{
			return;
		}
		ScalePage(page);
		if (!page.detn(false) && !page.detv())
		{
			return;
		}
		foreach (TableRenderer renderer in page.dets())
		{
			// Only renderers whose parent row is this page's detp() get a balloon and their
			// content, but every renderer still gets its connector.
			if ((object)renderer.GetParentRow() == (object)page.detp())
			{
				DrawBalloon(renderer, context);
				renderer.Render((NodeVisitor)options);
			}
			DrawConnector(renderer, page, context);
		}
		// Clearing here keeps one page's highlights and segment rectangles out of the next page's
		// pass.
		pendingHighlights.Clear();
		segmentBounds.Clear();
	}

	private void CollectHighlights(Document5 page, LayoutContext context)
	{
		foreach (TableRenderer renderer in page.dets())
		{
			System.Drawing.RectangleF[] bounds;
			IList<jah> highlights;
			System.Drawing.RectangleF startSegment, endSegment;
			// GetSegments yields the highlight pieces and, through out parameters, the rectangles
			// of the first and last segment.
			highlights = renderer.GetSegments(page, false, out startSegment, out endSegment);
			// Renderers with a leading edge get no highlight fill, but their segments still supply
			// bounds for the arrow.
			if (!renderer.HasLeadingEdge())
			{
				ColorValue fillColor;
				GetColors(renderer, context, out fillColor);
				foreach (jah highlight in highlights)
				{
					highlight.cedf(fillColor);
					pendingHighlights.Add(highlight);
				}
			}
			bounds = new System.Drawing.RectangleF[2];
			bounds[0] = startSegment;
			bounds[1] = endSegment;
			// Assigning through the indexer overwrites an earlier entry for the same table, so the
			// last renderer for a table wins.
			segmentBounds[renderer.GetTable()] = bounds;
		}
	}

	private void DrawPageBackground(Document5 page)
	{
		// Stroke and fill share the light grey, so the outline from dety() is painted as one solid
		// area.
		Shape2 shape = new Shape2(new StrokeStyle(BackgroundColor));
		shape.ciot((Brush)new SolidBrush(BackgroundColor));
		PathFigure figure = new PathFigure();
		shape.ciov().cmct().Add(figure);
		figure.eqjs(true);
		figure.eqjs(page.dety());
		AddElement(shape);
	}

	private void DrawHighlight(jah highlight)
	{
		Shape2 shape = new Shape2(new StrokeStyle(highlight.cedh(), 0.2f));
		shape.ciot((Brush)new SolidBrush(highlight.cedh()));
		PathFigure figure = new PathFigure();
		shape.ciov().cmct().Add(figure);
		figure.eqjs(true);
		figure.eqjs(highlight.cedg());
		AddElement(shape);
	}

	private ColorValue GetColors(TableRenderer renderer, LayoutContext context)
	{
		ColorValue fillColor;
		return GetColors(renderer, context, out fillColor);
	}

	private ColorValue GetColors(TableRenderer renderer, LayoutContext context, out ColorValue fillColor)
	{
		gdm settings = context.cdyf().asqq();
		// With a leading edge the fill is azgn whatever the settings say.
		fillColor = renderer.HasLeadingEdge() ? ColorValue.azgn : settings.bnmw();
		ColorValue lineColor = settings.bnmx();
		// When the configured line color is azgs, both colors come from the author's palette
		// entry. The line uses that entry and the fill is derived from it by itn.ccuc, which also
		// replaces an azgn fill.
		if (lineColor == ColorValue.azgs)
		{
			string author = renderer.GetComment()?.Author;
			lineColor = GetAuthorColors().auyu(author);
			fillColor = itn.ccuc(lineColor);
		}
		return lineColor;
	}

	private void DrawBalloon(TableRenderer renderer, LayoutContext context)
	{
		ColorValue fillColor;
		ColorValue lineColor = GetColors(renderer, context, out fillColor);
		System.Drawing.RectangleF bounds = renderer.apzc();
		Shape2 shape = new Shape2(new StrokeStyle(lineColor, 0.5f));
		shape.ciot((Brush)new SolidBrush(fillColor));
		PathFigure figure = new PathFigure();
		shape.ciov().cmct().Add(figure);
		figure.eqjs(true);
		// Four 6-by-6 quarter arcs, one placed inside each corner, going clockwise from top-left.
		// For bounds at (10, 20) sized 100 by 50, the top-right arc box sits at (104, 20) and the
		// bottom-right one at (104, 64).
		AddCorner(figure, bounds.Location, 6f, 180f, 90f);
		AddCorner(figure, new System.Drawing.PointF(bounds.Right - 6f, bounds.Top), 6f, 270f, 90f);
		AddCorner(figure, new System.Drawing.PointF(bounds.Right - 6f, bounds.Bottom - 6f), 6f, 0f, 90f);
		AddCorner(figure, new System.Drawing.PointF(bounds.Left, bounds.Bottom - 6f), 6f, 90f, 90f);
		AddElement(shape);
	}

	private static void AddCorner(PathFigure figure, System.Drawing.PointF location, float size, float startAngle, float sweepAngle)
	{
		EllipseBuilder arc = new EllipseBuilder();
		arc.dkkr(new System.Drawing.SizeF(size, size));
		arc.dkku((double)startAngle);
		arc.dkky((double)sweepAngle);
		arc.dkkr(location);
		figure.eqjr(arc);
	}

	private void DrawConnector(TableRenderer renderer, Document5 page, LayoutContext context)
	{
		ColorValue color = GetColors(renderer, context);
		System.Drawing.RectangleF startSegment = segmentBounds[renderer.GetTable()][0];
		System.Drawing.RectangleF endSegment = segmentBounds[renderer.GetTable()][1];
		bool onRight = page.detz();
		// Leading-edge comments get a filled arrow and a leader line from the last segment to the
		// balloon, and no brackets.
		if (renderer.HasLeadingEdge())
		{
			Shape2 arrow = CreateArrow(color, endSegment, renderer.apzc(), renderer.HasTrailingEdge(), onRight);
			Shape2 line = CreateLeaderLine(color, endSegment, renderer.apzc(), renderer.HasTrailingEdge(), onRight);
			AddElement(arrow);
			AddElement(line);
			return;
		}
		// The two edge checks are independent, so one comment may get both brackets; only the
		// right bracket comes with a leader line.
		if (renderer.IsAtRightEdge(page))
		{
			Shape2 leftBracket = CreateLeftBracket(color, startSegment);
			AddElement(leftBracket);
		}
		if (renderer.IsAtLeftEdge(page))
		{
			Shape2 rightBracket = CreateRightBracket(color, endSegment);
			AddElement(rightBracket);
			Shape2 line = CreateLeaderLine(color, endSegment, renderer.apzc(), false, onRight);
			AddElement(line);
		}
	}

	private static Shape2 CreateLeaderLine(ColorValue color, System.Drawing.RectangleF segment, System.Drawing.RectangleF balloon, bool isTrailing, bool onRight)
	{
		float edgeX, elbowX;
		GetLeaderX(balloon, onRight, out edgeX, out elbowX);
		StrokeStyle stroke = new StrokeStyle(color, 0.25f);
		stroke.eiae(System.Drawing.Drawing2D.DashStyle.Dot);
		Shape2 shape = new Shape2(stroke);
		PathFigure figure = new PathFigure();
		shape.ciov().cmct().Add(figure);
		// When trailing, one segment runs from the elbow at the segment's top to the balloon edge
		// 3 units below its top. Otherwise three points: the segment's bottom-right corner, across
		// to the elbow at the same height, then to the balloon.
		if (isTrailing)
		{
			figure.eqjr(new System.Drawing.PointF[] { new System.Drawing.PointF(elbowX, segment.Top), new System.Drawing.PointF(edgeX, balloon.Y + 3f) }, false);
		}
		else
		{
			figure.eqjr(new System.Drawing.PointF[] { new System.Drawing.PointF(segment.Right, segment.Bottom), new System.Drawing.PointF(elbowX, segment.Bottom), new System.Drawing.PointF(edgeX, balloon.Y + 3f) }, false);
		}
		return shape;
	}

	private static Shape2 CreateArrow(ColorValue color, System.Drawing.RectangleF segment, System.Drawing.RectangleF balloon, bool isTrailing, bool onRight)
	{
		Shape2 shape = new Shape2(new StrokeStyle(color, 0.1f));
		shape.ciot((Brush)new SolidBrush(color));
		PathFigure figure = new PathFigure();
		shape.ciov().cmct().Add(figure);
		// A trailing arrow has its tip at elbowX - 2.6 on the segment top and a 2.6-tall base at
		// elbowX. Otherwise the tip is the segment's bottom-right corner, with a 2.6-wide base 2.6
		// above it.
		if (isTrailing)
		{
			float edgeX, elbowX;
			GetLeaderX(balloon, onRight, out edgeX, out elbowX);
			figure.eqjr(new System.Drawing.PointF[] { new System.Drawing.PointF(elbowX - 2.6f, segment.Top), new System.Drawing.PointF(elbowX, segment.Top - 1.3f), new System.Drawing.PointF(elbowX, segment.Top + 1.3f) }, false);
		}
		else
		{
			figure.eqjr(new System.Drawing.PointF[] { new System.Drawing.PointF(segment.Right, segment.Bottom), new System.Drawing.PointF(segment.Right - 1.3f, segment.Bottom - 2.6f), new System.Drawing.PointF(segment.Right + 1.3f, segment.Bottom - 2.6f) }, false);
		}
		return shape;
	}

	private static void GetLeaderX(System.Drawing.RectangleF balloon, bool onRight, out float edgeX, out float elbowX)
	{
		// Example: a balloon at X 400 and width 150 gives edgeX 550 and elbowX 580 when onRight,
		// otherwise edgeX 400 and elbowX 370.
		edgeX = onRight ? balloon.X + balloon.Width : balloon.X;
		elbowX = onRight ? edgeX + 30f : edgeX - 30f;
	}

	private static Shape2 CreateLeftBracket(ColorValue color, System.Drawing.RectangleF segment)
	{
		// The corner chamfer is 3% of the segment height, for example 0.6 for a height of 20.
		float inset = segment.Height * 0.03f;
		return CreatePolyline(color, 0.2f, new System.Drawing.PointF[] { new System.Drawing.PointF(segment.Left + inset, segment.Top), new System.Drawing.PointF(segment.Left, segment.Top + inset), new System.Drawing.PointF(segment.Left, segment.Bottom - inset), new System.Drawing.PointF(segment.Left + inset, segment.Bottom) });
	}

	private static Shape2 CreateRightBracket(ColorValue color, System.Drawing.RectangleF segment)
	{
		float inset = segment.Height * 0.03f;
		return CreatePolyline(color, 0.2f, new System.Drawing.PointF[] { new System.Drawing.PointF(segment.Right - inset, segment.Top), new System.Drawing.PointF(segment.Right, segment.Top + inset), new System.Drawing.PointF(segment.Right, segment.Bottom - inset), new System.Drawing.PointF(segment.Right - inset, segment.Bottom) });
	}

	private static Shape2 CreatePolyline(ColorValue color, float width, System.Drawing.PointF[] points)
	{
		Shape2 shape = new Shape2(new StrokeStyle(color, width));
		PathFigure figure = new PathFigure();
		shape.ciov().cmct().Add(figure);
		figure.eqjr(points, false);
		return shape;
	}

	private static void ScalePage(Document5 page)
	{
		// Both axes shrink by w/(w+deub): a width of 600 and deub of 200 give 0.75. With height
		// 800 the scaled height is 600 and offsetY is 100, which centers the page vertically. When
		// detz() is true offsetX is 150, pushing the page to the right.
		float scale = page.ajlr() / (page.ajlr() + page.deub());
		float scaledHeight = page.ajls() * scale;
		float offsetY = (page.ajls() - scaledHeight) / 2f;
		float offsetX = 0f;
		if (page.detz())
		{
			offsetX = page.ajlr() - page.ajlr() * scale;
		}
		// A missing transform is created first; otherwise the scale and then the translation are
		// appended to the existing one.
		if (page.apzf() == null)
		{
			page.apzg(new TransformMatrix());
		}
		page.apzf().cdow(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Append);
		page.apzf().cdov(offsetX, offsetY, System.Drawing.Drawing2D.MatrixOrder.Append);
	}

	private void AddElement(DrawingElement element)
	{
		// Each element is wrapped in a container from dnws().apwl() before it is passed to
		// dnwr().cdyc.
		Drawable container = options.dnws().apwl();
		container.bwow(element);
		options.dnwr().cdyc((DrawingElement)container);
	}

	private dug GetAuthorColors()
	{
		return authorColors;
	}
}
