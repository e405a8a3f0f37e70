/*
 * Walks a drawable tree as a visitor and paints text runs, shape groups, paths and images onto a
 * GDI+ Graphics. Every public entry point ends in RenderNodeToCanvas, which switches the surface
 * to points at scale 1, applies optional settings and visits the tree with a fresh font cache. It
 * then restores the caller's unit, scale and settings. The scaled and fitted variants first
 * install a transform that combines the caller's offset, a scale factor and the existing
 * transform. During the visit, groups, paths and text runs push the transform and clip onto stacks
 * and pop them on the way out, so every push must meet its pop.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Collections.Generic;
using ZenbeMex.Shaping;

/// <summary>
/// Renders drawables onto a GDI+ graphics surface.
/// </summary>
internal sealed class GraphicsRenderer : ChainedVisitor {
	/// <summary>
	/// Surface of the current render call; RenderNodeToCanvas sets it and every visit method draws
	/// on it.
	/// </summary>
	private Graphics graphics;
	private readonly ILogSink logSink;
	private readonly DrawingOptions drawingOptions;
	private readonly Options options;
	/// <summary>
	/// Exists only while a tree is being visited; it is disposed and cleared afterwards.
	/// </summary>
	private FontCache fontCache;
	private bool gdiInitialized;
	/// <summary>
	/// Static, so all renderers share it; a string format from GraphicsSettings replaces it for
	/// every instance until the saved one is put back.
	/// </summary>
	private static StringFormat stringFormat;
	private readonly GraphicsSettings graphicsSettings;
	/// <summary>
	/// Takes the log sink from source.GetFirst() and builds drawing options from source with text
	/// antialiasing on, without graphics settings.
	/// </summary>
	public GraphicsRenderer(IChainable source) : this(source.GetFirst(), CreateDrawingOptions(source), null) {
	}

	/// <summary>
	/// Each pushed matrix is the copy that Graphics.Transform returns; the stack owns it and
	/// disposes it when it is popped.
	/// </summary>
	private readonly Stack<Matrix> transformStack = new Stack<Matrix>();
	private readonly Stack<Region> clipStack = new Stack<Region>();
	private readonly RenderStateVisitor stateVisitor = new RenderStateVisitor();
	/// <summary>
	/// IsOutOfRange skips any element whose transformed bounds are not wholly inside this
	/// rectangle.
	/// </summary>
	private readonly RectangleF maxBounds = RectangleF.FromLTRB(-1.0737418e+09f, -1.0737418e+09f, 1.073742e+09f, 1.073742e+09f);
	/// <summary>Creates a new instance.</summary>
	/// <param name="logSink">The object to pass notifications to; the default sink is used when null.</param>
	/// <param name="drawingOptions">Drawing options.</param>
	/// <param name="graphicsSettings">Graphics settings to apply while rendering, or null.</param>
	public GraphicsRenderer(ILogSink logSink, DrawingOptions drawingOptions, GraphicsSettings graphicsSettings) {
		ILogSink sink;
		if (logSink == null) {
			sink = LogSinks.Default;
		} else {
			sink = logSink;
		}

		this.logSink = sink;
		this.drawingOptions = drawingOptions;
		options = new Options(this.drawingOptions);
		this.graphicsSettings = graphicsSettings;
		// Visits are dispatched through the state visitor, whose render state DrawImage passes on
		// for custom JPEG rendering.
		SetVisitor(stateVisitor);
	}

	static GraphicsRenderer() {
		// A copy of the typographic format with MeasureTrailingSpaces added, so trailing spaces
		// take part in layout.
		stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
	}

	private static DrawingOptions CreateDrawingOptions(IChainable source) {
		DrawingOptions drawingOptions = new DrawingOptions(source);
		drawingOptions.SetRenderFlags(RenderFlags.TextAntialiasing);

		return drawingOptions;
	}

	public void RenderNodeInContext(Drawable drawable, GraphicsCanvas canvas) {
		if (drawable == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076937485));

		if (canvas == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076937496));

		RenderNodeToCanvas(drawable, canvas.GetGraphics());
	}

	public void RenderNodeToCanvas(Drawable drawable, Graphics graphics) {
		if (drawable == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076937499));

		if (graphics == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076936942));

		if (Downloader.IsTransformRequired())
			drawable = TransformingVisitor.Apply(drawable, drawingOptions);

		// Drawable coordinates are in points, so the unit and scale are forced here and restored
		// afterwards; the caller's transform is left alone.
		GraphicsUnit savedUnit = graphics.PageUnit;
		graphics.PageUnit = GraphicsUnit.Point;
		float savedScale = graphics.PageScale;
		graphics.PageScale = 1.0f;
		this.graphics = graphics;
		// Captures the current settings before applying the requested ones. It returns null when
		// nothing is requested, which makes the closing ApplySettings do nothing.
		GraphicsSettings savedSettings = CaptureSettings(this.graphics, graphicsSettings);
		using ( fontCache = new FontCache() ) {
			drawable.Accept( GetVisitor() );
		}
		fontCache = null;
		graphics.PageScale = savedScale;
		graphics.PageUnit = savedUnit;
		ApplySettings(this.graphics, savedSettings);
	}

	/// <summary>
	/// Draws at a fixed scale. It returns size, read as page units of the graphics, converted to
	/// points and multiplied by scale: with PageUnit Point and PageScale 2, a width of 100 becomes
	/// 50 points and, at scale 3, 150.
	/// </summary>
	public SizeF RenderNodeScaled(Drawable drawable, SizeF size, Graphics graphics, float offsetX, float offsetY, float scale) {
		if (drawable == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076936945));

		if (graphics == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076936956));

		if (scale <= 0)
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076936911));

		using (Matrix transform = CreateTransform(graphics, offsetX, offsetY)) {
			// Prepending the scale means drawable coordinates are scaled first, then shifted by
			// the offset, then mapped by the caller's transform.
			transform.Scale(scale, scale, MatrixOrder.Prepend);
			using (Matrix saved = graphics.Transform) {
				graphics.Transform = transform;
				RenderNodeToCanvas(drawable, graphics);
				graphics.Transform = saved;
			}
		}
		// This runs after RenderNodeToCanvas has restored the caller's page unit and scale, so the
		// conversion uses those.
		PointF result = FromPageUnits(size.ToPointF(), graphics);
		return new SizeF(result.X * scale, result.Y * scale);
	}

	public float RenderNodeFitted(Drawable drawable, SizeF size, Graphics graphics, float offsetX, float offsetY, float width, float height) {
		if (drawable == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076936914));

		if (graphics == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076936869));

		if (width <= 0)
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076936880));

		if (height <= 0)
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076936883));

		// The target box is converted to page units and the smaller ratio wins, so the drawable
		// fits both ways and keeps its aspect. In points at scale 1, a 200 by 100 box and a 400 by
		// 100 size give min(0.5, 1) = 0.5.
		PointF pc = ToPageUnits(new PointF(width, height), graphics);
		float scale = Math.Min(pc.X / size.Width, pc.Y / size.Height);

		using (Matrix transform = CreateTransform(graphics, offsetX, offsetY)) {
			transform.Scale(scale, scale, MatrixOrder.Prepend);
			using (Matrix saved = graphics.Transform) {
				graphics.Transform = transform;
				RenderNodeToCanvas(drawable, graphics);
				graphics.Transform = saved;
			}
		}
		return scale;
	}

	/// <summary>
	/// Copies the linear part of the current transform, converts its translation with ToPageUnits
	/// and prepends the offset, also converted, so the offset applies before the existing
	/// transform. The caller disposes the returned matrix.
	/// </summary>
	private static Matrix CreateTransform(Graphics graphics, float offsetX, float offsetY) {
		using (Matrix existing = graphics.Transform) {
			PointF offset = ToPageUnits(new PointF(existing.OffsetX, existing.OffsetY), graphics);
			float[] elements = existing.Elements;
			Matrix result = new Matrix(elements[0], elements[1], elements[2], elements[3], offset.X, offset.Y);
			PointF pointUnits = ToPageUnits(new PointF(offsetX, offsetY), graphics);
			result.Translate(pointUnits.X, pointUnits.Y, MatrixOrder.Prepend);
			return result;
		}
	}

	/// <summary>Converts the specified PointF structure into page unit of the Graphics.</summary>
	private static PointF ToPageUnits(PointF point, Graphics graphics) {
		// World and Point need no unit change; any unit not listed throws
		// InvalidOperationException.
		switch (graphics.PageUnit) {
			case GraphicsUnit.Inch:
				point.X = (float) UnitConverter.PointToInch(point.X);
				point.Y = (float) UnitConverter.PointToInch(point.Y);
				break;
			case GraphicsUnit.Millimeter:
				point.X = (float) UnitConverter.PointToMillimeter(point.X);
				point.Y = (float) UnitConverter.PointToMillimeter(point.Y);
				break;
			case GraphicsUnit.Pixel:
				point.X = (float) UnitConverter.PointToPixel(point.X, graphics.DpiX);
				point.Y = (float) UnitConverter.PointToPixel(point.Y, graphics.DpiY);
				break;
			case GraphicsUnit.Display:
				// When both DPIs are 300 or more, Display is converted with a fixed 100 instead of
				// the surface DPI; otherwise it is treated like Pixel.
				if (graphics.DpiX >= 300 && graphics.DpiY >= 300) {
					point.X = (float) UnitConverter.PointToPixel(point.X, 100);
					point.Y = (float) UnitConverter.PointToPixel(point.Y, 100);
				} else {
					point.X = (float) UnitConverter.PointToPixel(point.X, graphics.DpiX);
					point.Y = (float) UnitConverter.PointToPixel(point.Y, graphics.DpiY);
				}
				break;
			case GraphicsUnit.Document:
				point.X = (float) UnitConverter.PointToPixel(point.X, 300);
				point.Y = (float) UnitConverter.PointToPixel(point.Y, 300);
				break;
			case GraphicsUnit.World:
			case GraphicsUnit.Point:
				break;
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076936838));
		}
		// PageScale applies after the unit conversion: with unit Point and scale 2, (1, 1) becomes
		// (2, 2).
		return new PointF(point.X*graphics.PageScale, point.Y*graphics.PageScale);
	}

	/// <summary>Converts the specified PointF structure from page unit of the Graphics into points.</summary>
	private static PointF FromPageUnits(PointF point, Graphics graphics) {
		// Converting (1, 1) gives the page units per point on each axis, and dividing by it
		// reverses ToPageUnits.
		PointF scale = ToPageUnits(new PointF(1, 1), graphics);
		return new PointF(point.X / scale.X, point.Y / scale.Y);
	}

	public override void VisitRun(ShapeNode2 node) {
		// Hidden runs, runs too small to show after transforms and runs with neither fill nor
		// outline are skipped before any state is pushed, so they need no pop.
		if (node.IsHidden())
			return;

		if (!IsVisibleSize(node.GetFont().GetSize(), node.GetFirstColor()))
			return;

		if (node.GetFillColor() == ColorValue2.Empty && node.GetOutlineColor() == ColorValue2.Empty)
			return;

		// Text runs always save the transform, because a vertical font transform may be prepended
		// below and PopRunState must undo it.
		PushRunState(node);
		// An out-of-range run still pops the state it just pushed, which keeps the stacks
		// balanced.
		if (IsOutOfRange(node.GetBounds())) {
			PopRunState(node);
			return;
		}

		PointF p = GetTextOrigin(node);
		if (node.GetFont().IsVertical()) {
			using (Matrix transform = BinaryValueEncoder.ToSystemMatrix(node.GetFontTransform())) {
				graphics.MultiplyTransform(transform, MatrixOrder.Prepend);
			}
		}

		using (Font font = FontFactory.CreateFont(node.GetFont(), fontCache)) {
			// If the created font's family differs from the requested name, a substitution warning
			// is logged and drawing goes on with the substitute.
			if (!StringHelper.AreEqual(font.Name, node.GetFont().GetName()))
				ReportFontSubstitution(font, node.GetFont());

			var clusters = GetClusters(node);
			if (clusters != null)
			{
				DrawClusters(node, clusters, font);
			}
			else
			{
				DrawText(node, p, font);
			}
		}
		PopRunState(node);
	}

	private static Cluster[] GetClusters(ShapeNode2 node)
	{
		// Clusters already on the node win. One named font gets symbol clusters built from the
		// text and locale. Every other run gets null and takes the string path.
		if (node.GetClusters() != null)
			return node.GetClusters();

		if (StringHelper.AreEqual(node.GetFont().GetName(), StringTable2.Lookup(-2076936859)))
			return node.GetFont().GetSymbolClusters(node.GetText(), node.GetLocale());

		return null;
	}

	private void DrawClusters(ShapeNode2 node, Cluster[] clusters, Font font)
	{
		if (node.GetFillColor() != ColorValue2.Empty) {
			using (Brush brush = BitmapFactory.CreateBrush(new SolidFill(node.GetFillColor()), RectangleF.Empty)) {
				GlyphRenderer.DrawShapedString(graphics, font, brush, node.GetFont(), clusters, node.GetLocation());
			}
		}
		if (node.GetOutlineColor() != ColorValue2.Empty) {
			GlyphSetShaper shaper = new GlyphSetShaper(node.GetFont(), clusters, false, false);
			using (Pen pen = PenFactory.CreatePen(new NodeWriter2(node.GetOutlineColor())))
			{
				// end is the pen position: each glyph is placed at its offsets from it, then end
				// moves by the glyph's width, so the glyphs follow one another.
				PointF end = node.GetLocation();
				foreach (Cluster cluster in clusters)
					foreach (Glyph glyph in cluster.Glyphs)
					{
						PointF location = GlyphPositioner.AdvanceByOffsets(glyph, node.GetFont(), end);
						end = GlyphPositioner.AdvanceByWidth(glyph, node.GetFont(), end);
						PathData outline = shaper.GetCachedGlyph(glyph.GlyphIndex);

						// The cached outline is moved to the glyph position before it is turned
						// into a GDI+ path and stroked.
						outline.Transform(new TransformMatrix(1, 0, 0, 1, location.X, location.Y));
						using (GraphicsPath shape = PathConverter.ToGraphicsPath(outline))
							graphics.DrawPath(pen, shape);
					}
			}
		}
	}

	private void DrawText(ShapeNode2 node, PointF p, Font font) {
		if (node.GetFillColor() != ColorValue2.Empty) {
			EnsureGdiInitialized();
			using (Brush brush = BitmapFactory.CreateBrush(new SolidFill(node.GetFillColor()), RectangleF.Empty)) {
				// Fonts that need it are drawn one code point at a time; all others are drawn in
				// one DrawString call with the shared format.
				if (NeedsPerCharDrawing(node.GetFont()))
					DrawCharByChar(node, p, font, brush);
				else
					graphics.DrawString(node.GetDisplayText(), font, brush, p, stringFormat);
			}
		}
		// The outline path is built from GetText, while the fill above draws GetDisplayText; the
		// finally block disposes the path even if building or stroking it throws.
		if (node.GetOutlineColor() != ColorValue2.Empty) {
			GraphicsPath path = new GraphicsPath();
			try {
				if (NeedsPerCharDrawing(node.GetFont()))
					AddCharsToPath(path, node, p, font);
				else
					path.AddString(node.GetText(), font.FontFamily, (int) font.Style, node.GetFont().GetSize(), p, stringFormat);
				using (Pen pen = PenFactory.CreatePen(new NodeWriter2(node.GetOutlineColor())))
					graphics.DrawPath(pen, path);
			}
			finally {
				path.Dispose();
			}
		}
	}

	/// <summary>
	/// Decides whether text of markFontSize stays larger than 0.01 on both axes after the surface
	/// transform and the optional node transform.
	/// </summary>
	private bool IsVisibleSize(float markFontSize, TransformMatrix transform) {
		if (markFontSize <= 0)
			return false;

		TransformMatrix worldTransform;
		bool result;
		using (Matrix saved = graphics.Transform) {
			worldTransform = BinaryValueEncoder.FromSystemMatrix(saved);
			if (transform != null)
				worldTransform.Multiply(transform, MatrixOrder.Prepend);

			// Without shear, the axes are independent, so size times each scale is enough: size 10
			// with scale X 0.0005 gives 0.005, which counts as invisible.
			if (MathUtil.IsZero(worldTransform.GetShearY()) && MathUtil.IsZero(worldTransform.GetShearX())) {
				result = IsNonZero(markFontSize*worldTransform.GetScaleX()) && IsNonZero(markFontSize*worldTransform.GetScaleY());
			}
			else {
				// With shear, a size-by-size square is transformed and the two edges from its
				// first corner are measured instead.
				PointF[] points = worldTransform.TransformRectangle(new RectangleF(0, 0, markFontSize, markFontSize));
				result = IsNonZero(GeometryHelper3.Distance(points[0], points[1])) && IsNonZero(GeometryHelper3.Distance(points[0], points[3]));
			}
		}
		return result;
	}

	private static bool IsNonZero(float d) {
		return Math.Abs(d) > 0.01f;
	}

	private void ReportFontSubstitution(Font font, FontBase info) {
		logSink.EmitWithValues(LogLevel.Warning, LogCategory.FontSubstitution, StringTable2.Lookup(-2076936810),
			info.GetRequestedFamily().ToDisplayString(), font.Name);
	}

	/// <summary>
	/// Once per renderer, draws a short string with a transparent brush at the origin under an
	/// identity transform, which leaves no visible mark. The finally block restores the caller's
	/// transform. The flag is set only after the draw succeeds, so a failure is retried on the next
	/// call.
	/// </summary>
	private void EnsureGdiInitialized() {
		if (gdiInitialized)
			return;
		Matrix saved = graphics.Transform;
		graphics.Transform = new Matrix();
		try {
			using (Font font = new Font(StringTable2.Lookup(-2076888577), 10, GraphicsUnit.Point)) {
				graphics.DrawString(StringTable2.Lookup(-2076844885), font, Brushes.Transparent, 0, 0);
			}
		}
		finally {
			graphics.Transform = saved;
		}
		gdiInitialized = true;
	}

	/// <summary>
	/// True for one named font and for any font with a custom encoding.
	/// </summary>
	private static bool NeedsPerCharDrawing(FontBase info) {
		if (StringHelper.AreEqual(info.GetName(), StringTable2.Lookup(-2076912855)))
			return true;

		if (info.HasCustomEncoding())
			return true;

		return false;
	}

	/// <summary>
	/// Draws each code point separately and moves the pen by the font's own advance for it, so
	/// spacing follows the document font's metrics. A surrogate pair is drawn as one string.
	/// </summary>
	private void DrawCharByChar(ShapeNode2 node, PointF p, Font font, Brush brush) {
		PointF x = p;
		foreach (int ch in new CodePointEnumerator(node.GetText())) {

			graphics.DrawString(UnicodeHelper2.CodePointToString(ch), font, brush, x, stringFormat);

			float advance = node.GetFont().GetCharAdvance(ch);
			x += new SizeF(advance, 0);
		}
	}

	/// <summary>
	/// Outline version of DrawCharByChar: adds each code point to the path and uses the same
	/// advances.
	/// </summary>
	private static void AddCharsToPath(GraphicsPath path, ShapeNode2 node, PointF p, Font font) {
		PointF x = p;
		foreach (int ch in new CodePointEnumerator(node.GetText())) {
			path.AddString(UnicodeHelper2.CodePointToString(ch), font.FontFamily, (int) font.Style, node.GetFont().GetSize(), x, stringFormat);

			float advance = node.GetFont().GetCharAdvance(ch);
			x += new SizeF(advance, 0);
		}
	}

	/// <summary>
	/// x is the run location. y is the baseline offset, except for one named font when managed
	/// outline mode is off, where y = -(size + 2*descent - ascent): size 10, descent 2 and ascent 8
	/// give -6.
	/// </summary>
	private static PointF GetTextOrigin(ShapeNode2 node) {
		float y = node.GetBaselineOffset();
		if (node.GetFont().GetName() == StringTable2.Lookup(-2076936750) && Downloader.IsManagedOutlineMode() == false) {
			y = -(node.GetFont().GetSize() + node.GetFont().GetDescent()*2 - node.GetFont().GetAscent());
		}
		return new PointF(node.GetLocation().X, y);
	}

	/// <summary>
	/// Pushes transform and clip as the node flags them; LeaveBox pops the same pair, so each entry
	/// must have its leave.
	/// </summary>
	public override void VisitBox(ShapeGroup node) {
		PushState(node);
	}

	public override void LeaveBox(ShapeGroup node) {
		PopState(node);
	}

	public override void VisitPath(DrawingShape node) {
		PushState(node);

		// The path bounds serve both for the range check and as the brush area for the fill.
		using (GraphicsPath path = PathConverter.ToGraphicsPath(node.GetOutline())) {
			RectangleF bounds = path.GetBounds();
			if (IsOutOfRange(bounds) == false) {
				// Gradients narrower than 0.0001 are skipped, both as fills and as stroke fills.
				if (node.GetFill() != null && IsDegenerateFill(node.GetFill()) == false) {
					using (Brush fill = BitmapFactory.CreateBrush(node.GetFill(), bounds))
						graphics.FillPath(fill, path);
				}
				if (node.GetStroke() != null && IsDegenerateFill(node.GetStroke().GetFill()) == false) {
					using (Pen pen = PenFactory.CreatePen(node.GetStroke())) {
						// A custom dash whose first entry is near zero is drawn as a solid line
						// instead.
						if (IsInvisibleDash(pen))
							pen.DashStyle = DashStyle.Solid;
						graphics.DrawPath(pen, path);
					}
				}
			}
		}

		// Popped even when the path was out of range, to match the push above.
		PopState(node);
	}

	/// <summary>
	/// Images push no state. If drawing throws, the fallback from Border3.CreateFallback is drawn
	/// instead, and an exception there is not caught.
	/// </summary>
	public override void VisitImage(Border3 image) {
		if (IsOutOfRange(image.GetBounds()) == false) {

			try {
				DrawImage(image);
			}
			catch {
				DrawImage(Border3.CreateFallback(image));
			}
		}
	}

	private void DrawImage(Border3 image) {
		// A JPEG goes to the configured image renderer, with the current render state, only when
		// custom image rendering is on and a renderer exists.
		if (ImageCodecHelper.IsJpegFormat(image.GetImageFormat()) && drawingOptions.IsCustomImageRendering()
			&& drawingOptions.GetImageRenderer() != null) {
			VisibilityCheck.DrawImage(image, GetVisitor(), options, stateVisitor.GetRenderState());
			return;
		}

		// Filters run on a clone, so the node's own image data is left as it was.
		Border3 copy = (Border3) image.Clone();
		FilterRunner.Run(copy, copy.GetFilters());
		// The stream stays open while the decoded image is in use, as Image.FromStream requires.
		using (MemoryStream memoryStream = new MemoryStream(copy.GetImageBytes())) {
			using (Image nativeImage = ImageCodecHelper.IsJpegFormat(image.GetImageFormat()) ? Image.FromStream(memoryStream) : ImageCodecHelper.LoadBitmapOrFallback(memoryStream))
			{
				RectangleF sourceRectangle;
				CropRectangle crop = copy.GetCrop();
				GraphicsUnit graphicsUnits = GraphicsUnit.Pixel;
				// GetBounds gives the source rectangle and sets graphicsUnits to its unit, which
				// DrawImage then receives.
				sourceRectangle = nativeImage.GetBounds(ref graphicsUnits);
				PointF[] destPoint;
				RectangleF imageRectangle = copy.GetBounds();
				// The three points are the target's top-left, top-right and bottom-left corners,
				// onto which GDI+ maps the source rectangle.
				destPoint = new PointF[] { imageRectangle.Location, new PointF(imageRectangle.X + imageRectangle.Width, imageRectangle.Y), new PointF(imageRectangle.X, imageRectangle.Y + imageRectangle.Height) };
				if (CropRectangle.IsNullOrZero(crop) == false)
					sourceRectangle = crop.Crop(sourceRectangle);

				using (ImageAttributes attributes = new ImageAttributes())
				{
					// && binds tighter than ||, so tile flip is set when the settings ask for it,
					// or whenever the image is tiny.
					if (graphicsSettings != null && graphicsSettings.UseTileFlip() || IsTinyImage(nativeImage.Size, image.GetOriginalSize().ToSize()))
						attributes.SetWrapMode(WrapMode.TileFlipXY);
					graphics.DrawImage(nativeImage, destPoint, sourceRectangle, graphicsUnits, attributes);
				}
			}
		}
	}

	/// <summary>
	/// Tiny means a side of at most 10 pixels that is also smaller than in the original: 8 by 200
	/// against an original of 16 by 200 qualifies.
	/// </summary>
	private static bool IsTinyImage(Size actualSize, Size originalSize) {
		return (actualSize.Height <= 10 && actualSize.Height < originalSize.Height) ||
				(actualSize.Width <= 10 && actualSize.Width < originalSize.Width);
	}

	private static bool IsDegenerateFill(FillSource2 fill) {
		// Only gradients can be degenerate; null and other fill kinds return false.
		if (fill != null && fill.GetKind() == ShapeKind2.Gradient) {
			if (((GradientSource) fill).GetSize().Width < 0.0001f)
				return true;
		}
		return false;
	}

	private void PushState(IColorPair node) {
		PushState(node, StateFlags.HasTransform(node), StateFlags.HasClip(node));
	}

	private void PushRunState(ShapeNode2 node) {
		PushState(node, true, StateFlags.HasClip(node));
	}

	private void PopRunState(ShapeNode2 node) {
		RestoreState(true, StateFlags.HasClip(node));
	}

	/// <summary>
	/// The transform is applied before the clip, so the clip path lies in the node's transformed
	/// coordinates; RestoreState undoes them in reverse order.
	/// </summary>
	private void PushState(IColorPair node, bool saveTransform, bool saveClip) {
		if (saveTransform) {
			transformStack.Push(graphics.Transform);
			// A missing node transform counts as identity, so a saved transform always gets its
			// matching pop.
			using (Matrix transform = BinaryValueEncoder.ToSystemMatrix(node.GetFirstColor() ?? new TransformMatrix())) {
				graphics.MultiplyTransform(transform, MatrixOrder.Prepend);
			}
		}
		if (saveClip) {
			clipStack.Push(graphics.Clip);
			using (GraphicsPath path = PathConverter.ToGraphicsPath(node.GetSecondColor())) {
				graphics.SetClip(path, CombineMode.Intersect);
			}
		}
	}

	private void PopState(IColorPair node) {
		RestoreState(StateFlags.HasTransform(node), StateFlags.HasClip(node));
	}

	private void RestoreState(bool restoreTransform, bool restoreClip) {
		if (restoreClip) {
			using (Region saved = clipStack.Pop())
				graphics.Clip = saved;
		}
		if (restoreTransform) {
			using (Matrix saved = transformStack.Pop())
				graphics.Transform = saved;
		}
	}

	/// <summary>
	/// Bounds are mapped through the current transform and tested against maxBounds; anything that
	/// reaches outside counts as out of range.
	/// </summary>
	private bool IsOutOfRange(RectangleF bounds) {
		using (Matrix transform = graphics.Transform)
			bounds = BinaryValueEncoder.FromSystemMatrix(transform).TransformBounds(bounds);
		return maxBounds.Contains(bounds) == false;
	}

	/// <summary>
	/// Only settings that carry a value are applied, and a supplied string format replaces the
	/// shared static one.
	/// </summary>
	private static void ApplySettings(Graphics target, GraphicsSettings settings) {
		if (settings == null || settings.HasValues() == false)
			return;

		if (settings.GetCompositingMode().HasValue)
			target.CompositingMode = settings.GetCompositingMode().Value;
		if (settings.GetCompositingQuality().HasValue)
			target.CompositingQuality = settings.GetCompositingQuality().Value;
		if (settings.GetInterpolationMode().HasValue)
			target.InterpolationMode = settings.GetInterpolationMode().Value;
		if (settings.GetSmoothingMode().HasValue)
			target.SmoothingMode = settings.GetSmoothingMode().Value;
		if (settings.GetTextRenderingHint().HasValue)
			target.TextRenderingHint = settings.GetTextRenderingHint().Value;
		if (settings.GetStringFormat() != null)
			stringFormat = settings.GetStringFormat();
	}

	/// <summary>
	/// Records the surface's current values, including the shared string format, and then applies
	/// the requested settings. When there is nothing to apply, it returns null without touching the
	/// surface.
	/// </summary>
	private static GraphicsSettings CaptureSettings(Graphics target, GraphicsSettings settings) {
		if (settings == null || settings.HasValues() == false)
			return null;

		GraphicsSettings savedSettings = new GraphicsSettings();
		savedSettings.SetCompositingMode(target.CompositingMode);
		savedSettings.SetCompositingQuality(target.CompositingQuality);
		savedSettings.SetInterpolationMode(target.InterpolationMode);
		savedSettings.SetSmoothingMode(target.SmoothingMode);
		savedSettings.SetTextRenderingHint(target.TextRenderingHint);
		savedSettings.SetStringFormat(stringFormat);
		ApplySettings(target, settings);

		return savedSettings;
	}

	/// <summary>
	/// Matches a custom dash of exactly two entries whose first length is at most 0.0001 and,
	/// multiplied by the pen width, under 0.001.
	/// </summary>
	private static bool IsInvisibleDash(Pen pen) {
		if (pen == null)
			return false;

		if (pen.DashStyle == DashStyle.Custom && pen.DashPattern[0]*pen.Width < 0.001f
		   && pen.DashPattern[0] <= 0.0001 && pen.DashPattern.Length == 2)
			return true;
		return false;
	}
}
