/*
 * Draws a tree of drawing nodes onto a render context by walking it as a visitor. On entering a
 * node it pushes transforms, clips and stroke and fill styles onto stacks, and on leaving it pops
 * them. The recorded path is painted whenever a shape group starts or ends. RenderWith sets the
 * canvas to display units at scale 1 for the walk, and MeasureSize and ComputeFitScale wrap it
 * with a target matrix that places and scales the drawing inside an image rectangle. Textures go
 * through the canvas or, for raster modes, are combined byte by byte into a target bitmap. The
 * file also defines an opacity result and a parser for the orphans style property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// The transform and clip stacks are filled by ApplyState and emptied by RestoreState in matching
/// pairs. The style stacks are filled by PushStyles and emptied by PopStyles in matching pairs. A
/// node's exit callback must therefore see the same node state as its entry callback did.
/// </summary>
internal class BitmapRenderVisitor : VisualNode, IDisposable
{
	/// <summary>
	/// Used only by BlendBitmap, which does nothing while it is null; it is set through WithTarget.
	/// </summary>
	private RasterImage3 targetBitmap;

	private RenderContext2 context;

	/// <summary>
	/// Read once per instance; DrawTexture uses it to choose between the three-point blit and the
	/// rounded pixel-rectangle blit.
	/// </summary>
	private readonly bool platformSupported = PlatformFlags.IsPlatformSupported();

	/// <summary>
	/// Passed to every FontCache2.LoadFont call and released in Dispose.
	/// </summary>
	private TempFileManager tempFiles;

	/// <summary>
	/// Collects geometry between shape-group boundaries; PaintCurrentPath fills and strokes what it
	/// has recorded.
	/// </summary>
	private readonly PathRecorder2 pathRecorder = new PathRecorder2();

	/// <summary>
	/// Non-generic stack of cloned target matrices, so RestoreState casts each popped item back to
	/// AffineMatrix8.
	/// </summary>
	private readonly Stack transformStack = new Stack();

	/// <summary>
	/// Holds clones of the canvas GetPen value, taken before a clip is intersected and put back by
	/// RestoreState.
	/// </summary>
	private readonly Stack penStack = new Stack();

	/// <summary>
	/// Assigned only by ComputeFitScale, so RenderWith and MeasureSize reuse whatever token the
	/// last fit call left; the default token is never cancelled.
	/// </summary>
	private CancellationToken cancellationToken;

	private float lastScale = float.NaN;

	private readonly Stack<Brush3> fillStack = new Stack<Brush3>();

	/// <summary>
	/// The stroke, dash and alignment stacks are always pushed and popped together, so their Peek
	/// results belong to the same group.
	/// </summary>
	private readonly Stack<PenSettings> strokeStack = new Stack<PenSettings>();

	private readonly Stack<float[]> dashStack = new Stack<float[]>();

	private readonly Stack<float> alignmentStack = new Stack<float>();

	/// <summary>
	/// Shared by all instances and never disposed; callers clone it before changing flags so the
	/// shared copy stays unchanged.
	/// </summary>
	private static readonly RenderState3 textState;

	public BitmapRenderVisitor()
	{
		tempFiles = new TempFileManager();
	}

	static BitmapRenderVisitor()
	{
		textState = new RenderState3(RenderState3.GetReadOnlyDefault());
		// Adds MeasureTrailingSpaces to a copy of the read-only default, so trailing spaces count
		// when text is laid out.
		textState.SetHandle(textState.GetHandle() | TextFlags.MeasureTrailingSpaces);
	}

	public RasterImage3 GetTargetBitmap()
	{
		return targetBitmap;
	}

	private void SetTargetBitmap(RasterImage3 value)
	{
		targetBitmap = value;
	}

	public void RenderWith(NodeBase5 node, RenderContext2 renderContext)
	{
		if (node == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922790004));
		}
		if (renderContext == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922789999));
		}
		// Saves the canvas unit (read through GetColor) and scale (read through GetWidth), then
		// forces Display and 1 so node coordinates are used as they are; both are put back after
		// the walk.
		UnitKind pageUnit = renderContext.GetSettings().GetColor();
		renderContext.GetSettings().SetColor(UnitKind.Display);
		float pageScale = renderContext.GetSettings().GetWidth();
		renderContext.GetSettings().SetWidth(1f);
		// Must be set before Visit, because GetCanvas and VisitKlr read the canvas and bitmap from
		// this field during the walk.
		context = renderContext;
		node.Visit(this);
		renderContext.GetSettings().SetWidth(pageScale);
		renderContext.GetSettings().SetColor(pageUnit);
	}

	/// <summary>
	/// Renders the node with the zoom and image offset applied, then returns the given size
	/// converted back to the canvas unit and multiplied by zoom.
	/// </summary>
	public FloatPoint MeasureSize(NodeBase5 node, FloatPoint size, RenderContext2 renderContext, float imageLeft, float imageTop, float zoom)
	{
		if (node == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922790042));
		}
		if (renderContext == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922790037));
		}
		if (zoom <= 0f)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922790032));
		}
		AffineMatrix8 transform = CreateImageTransform(renderContext.GetSettings(), imageLeft, imageTop);
		// Prepend makes the zoom act on node coordinates before the image offset and the existing
		// canvas transform are applied.
		transform.Scale(zoom, zoom, MatrixOrder.Prepend);
		AffineMatrix8 previous = renderContext.GetSettings().GetTarget();
		renderContext.GetSettings().SetTarget(transform);
		RenderWith(node, renderContext);
		// The caller's target matrix is restored before returning, so the canvas transform is
		// unchanged afterwards.
		renderContext.GetSettings().SetTarget(previous);
		// size is taken in world units; dividing by the world size of one canvas unit turns it
		// back into the caller's units.
		Offset2D converted = FromWorldUnits(size.ToPointF(), renderContext.GetSettings());
		return new FloatPoint(converted.GetX() * zoom, converted.GetY() * zoom);
	}

	/// <summary>
	/// Picks the largest uniform scale at which size fits the image rectangle, renders with it, and
	/// returns it.
	/// </summary>
	public float ComputeFitScale(NodeBase5 node, FloatPoint size, RenderContext2 renderContext, float imageLeft, float imageTop, float imageWidth, float imageHeight, CancellationToken token)
	{
		if (node == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922790075));
		}
		if (renderContext == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922790070));
		}
		if (imageWidth <= 0f)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922790049));
		}
		if (imageHeight <= 0f)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922790108));
		}
		cancellationToken = token;
		AffineMatrix8 transform = CreateImageTransform(renderContext.GetSettings(), imageLeft, imageTop);
		Offset2D available = ToWorldUnits(new Offset2D(imageWidth, imageHeight), renderContext.GetSettings());
		float scaleX = available.GetX() / size.GetX();
		float scaleY = available.GetY() / size.GetY();
		// Taking the smaller ratio keeps the aspect ratio: an available area of 200×100 for a size
		// of 400×100 gives ratios 0.5 and 1, so the scale is 0.5. A zero size component yields an
		// infinite float ratio rather than an exception.
		float scale = Math.Min(scaleX, scaleY);
		transform.Scale(scale, scale, MatrixOrder.Prepend);
		AffineMatrix8 previous = renderContext.GetSettings().GetTarget();
		renderContext.GetSettings().SetTarget(transform);
		RenderWith(node, renderContext);
		renderContext.GetSettings().SetTarget(previous);
		return scale;
	}

	/// <summary>
	/// Keeps the linear part of the current target matrix but converts its translation into world
	/// units. It then prepends the image offset, so the offset is scaled by that linear part.
	/// </summary>
	private static AffineMatrix8 CreateImageTransform(RenderBridge canvas, float imageLeft, float imageTop)
	{
		AffineMatrix8 current = canvas.GetTarget();
		float[] elements = current.ToArray();
		Offset2D translation = ToWorldUnits(new Offset2D(current.GetTranslateX(), current.GetTranslateY()), canvas);
		AffineMatrix8 transform = new AffineMatrix8(elements[0], elements[1], elements[2], elements[3], translation.GetX(), translation.GetY());
		Offset2D offset = ToWorldUnits(new Offset2D(imageLeft, imageTop), canvas);
		transform.Translate(offset.GetX(), offset.GetY(), MatrixOrder.Prepend);
		return transform;
	}

	/// <summary>
	/// Turns a value in the canvas unit into points and then multiplies it by the canvas scale from
	/// GetWidth. Document units are read as pixels at a fixed 300 per inch. World, Display and
	/// Point are only scaled. Any other unit throws.
	/// </summary>
	private static Offset2D ToWorldUnits(Offset2D point, RenderBridge canvas)
	{
		switch (canvas.GetColor())
		{
		case UnitKind.Inch:
			point.SetX((float)UnitConverter3.InchesToPoints(point.GetX()));
			point.SetY((float)UnitConverter3.InchesToPoints(point.GetY()));
			return new Offset2D(point.GetX() * canvas.GetWidth(), point.GetY() * canvas.GetWidth());
		case UnitKind.Millimeter:
			point.SetX((float)UnitConverter3.MillimetersToPoints(point.GetX()));
			point.SetY((float)UnitConverter3.MillimetersToPoints(point.GetY()));
			return new Offset2D(point.GetX() * canvas.GetWidth(), point.GetY() * canvas.GetWidth());
		case UnitKind.Pixel:
			point.SetX((float)UnitConverter3.PixelsToPointsAtDpi(point.GetX(), canvas.GetOpacity()));
			// In Pixel mode, x is converted using GetOpacity as the resolution and y using
			// GetScale, so each axis can use its own value.
			point.SetY((float)UnitConverter3.PixelsToPointsAtDpi(point.GetY(), canvas.GetScale()));
			return new Offset2D(point.GetX() * canvas.GetWidth(), point.GetY() * canvas.GetWidth());
		case UnitKind.Document:
			point.SetX((float)UnitConverter3.PixelsToPointsAtDpi(point.GetX(), 300.0));
			point.SetY((float)UnitConverter3.PixelsToPointsAtDpi(point.GetY(), 300.0));
			return new Offset2D(point.GetX() * canvas.GetWidth(), point.GetY() * canvas.GetWidth());
		case UnitKind.World:
		case UnitKind.Display:
		case UnitKind.Point:
			return new Offset2D(point.GetX() * canvas.GetWidth(), point.GetY() * canvas.GetWidth());
		default:
			throw new InvalidOperationException(ResourceStrings2.GetString(-923561883));
		}
	}

	private static Offset2D FromWorldUnits(Offset2D point, RenderBridge canvas)
	{
		// The conversion is linear, so dividing by the world size of one unit inverts it. For
		// example, if one unit maps to 3, then a value of 12 becomes 4.
		Offset2D unit = ToWorldUnits(new Offset2D(1f, 1f), canvas);
		return new Offset2D(point.GetX() / unit.GetX(), point.GetY() / unit.GetY());
	}

	public override void VisitText(TextShape text)
	{
		// Text smaller than 0.1 is skipped entirely, including ApplyState and RestoreState, so the
		// stacks stay balanced.
		if (!(text.GetFont().GetSize() < 0.1f))
		{
			ApplyState(text);
			Offset2D origin = new Offset2D(text.GetPositionX(), text.GetLeftOffset());
			// Fills only when there is a brush that is not a fully transparent solid fill; kind 0
			// is treated as a SolidFill by the cast.
			if (text.GetLocation() != null && (text.GetLocation().GetKind() != 0 || ((SolidFill)text.GetLocation()).GetShape() != ArgbColor3.Transparent))
			{
				DisposableResource brush = BrushConverter2.CreateBrush(text.GetLocation());
				try
				{
					TextFont font = FontCache2.LoadFont(text.GetFont(), tempFiles, UnitKind.Pixel);
					try
					{
						RenderState3 state = textState;
						// When IsVisible is true, a clone of the shared state gets the
						// right-to-left changes, so textState itself is never modified.
						if (text.IsVisible())
						{
							state = state.Clone();
							SetRightToLeft(state);
						}
						try
						{
							GetCanvas().Export(text.GetText(), font, brush, origin, state);
						}
						finally
						{
							// Only a clone is disposed; the shared static state must remain usable
							// for later text.
							if (state != textState)
							{
								state.Dispose();
							}
						}
					}
					finally
					{
						if (font != null)
						{
							((IDisposable)font).Dispose();
						}
					}
				}
				finally
				{
					if (brush != null)
					{
						((IDisposable)brush).Dispose();
					}
				}
			}
			// The outline is stroked only when the bounds carry a path brush that is not a
			// transparent solid fill, using the same test as the fill.
			if (text.GetBounds() != null && text.GetBounds().GetPath() != null && (text.GetBounds().GetPath().GetKind() != 0 || ((SolidFill)text.GetBounds().GetPath()).GetShape() != ArgbColor3.Transparent))
			{
				using PathBuilder5 path = new PathBuilder5();
				using RenderState3 outlineState = textState.Clone();
				if (text.IsVisible())
				{
					SetRightToLeft(outlineState);
				}
				TextFont outlineFont = FontCache2.LoadFont(text.GetFont(), tempFiles, UnitKind.Pixel);
				try
				{
					// The outline path is built from the same font, origin, direction and alignment as
					// the fill, so the stroke lines up with the filled text.
					path.AddString(text.GetText(), outlineFont.GetFamily(), (int)outlineFont.GetStyle(), text.GetFont().GetSize(), origin, outlineState);
				}
				finally
				{
					if (outlineFont != null)
					{
						((IDisposable)outlineFont).Dispose();
					}
				}
				// The pen is built against the current target matrix, so its width follows the
				// active transform.
				Pen4 pen = RenderSettingsFactory.CreateStyle(text.GetBounds(), GetCanvas().GetTarget());
				try
				{
					GetCanvas().Bind(pen, path);
				}
				finally
				{
					if (pen != null)
					{
						((IDisposable)pen).Dispose();
					}
				}
			}
			// Runs for both filled and outlined text, undoing whatever ApplyState pushed for this
			// node.
			RestoreState(text);
		}
	}

	/// <summary>
	/// Sets the right-to-left flag on a text state and swaps its mode, as both the fill and the
	/// outline of right-to-left text need.
	/// </summary>
	private static void SetRightToLeft(RenderState3 state)
	{
		state.SetHandle(state.GetHandle() | TextFlags.DirectionRightToLeft);
		// Math.Abs(mode - 2) swaps 0 and 2 and leaves 1 as 1; for example, mode 0 becomes 2 and
		// mode 2 becomes 0.
		state.SetFrontMode((BrushStyle2)Math.Abs((int)state.GetFrontMode() - 2));
	}

	public override void Add4(VisitableNode2 node)
	{
		ApplyState(node);
	}

	public override void Remove4(VisitableNode2 node)
	{
		RestoreState(node);
	}

	/// <summary>
	/// Before this group's transform and styles are applied, the path recorded so far is painted
	/// with the enclosing group's settings. Cancellation is checked at every group start.
	/// </summary>
	public override void Add2(ShapeGroup group)
	{
		cancellationToken.ThrowIfCancellationRequested();
		PaintCurrentPath();
		ApplyState(group);
		PushStyles(group);
		pathRecorder.Add2(group);
	}

	/// <summary>
	/// Paints the group's own path while its styles and transform are still active, then unwinds
	/// the recorder, styles and state in reverse order of Add2.
	/// </summary>
	public override void Remove2(ShapeGroup group)
	{
		PaintCurrentPath();
		pathRecorder.Remove2(group);
		PopStyles(group);
		RestoreState(group);
	}

	/// <summary>
	/// Fills with the innermost fill and then strokes with the innermost stroke; an empty stack
	/// skips that step.
	/// </summary>
	private void PaintCurrentPath()
	{
		if (fillStack.Count > 0)
		{
			DisposableResource brush = BrushConverter2.CreateBrush(fillStack.Peek());
			try
			{
				GetCanvas().Embed(brush, pathRecorder.GetRecorder());
			}
			finally
			{
				if (brush != null)
				{
					((IDisposable)brush).Dispose();
				}
			}
		}
		if (strokeStack.Count <= 0)
		{
			return;
		}
		PenSettings stroke = strokeStack.Peek();
		// The dash pattern and alignment are the ones saved alongside this stroke in PushStyles.
		float[] dashPattern = dashStack.Peek();
		float alignment = alignmentStack.Peek();
		AdjustPenForWidth(stroke, GetCanvas(), dashPattern, alignment);
		Pen4 pen = RenderSettingsFactory.CreateStyle(stroke, GetCanvas().GetTarget());
		try
		{
			GetCanvas().Bind(pen, pathRecorder.GetRecorder());
		}
		catch (OutOfMemoryException)
		{
		}
		finally
		{
			if (pen != null)
			{
				((IDisposable)pen).Dispose();
			}
		}
	}

	/// <summary>
	/// A missing stroke or paint pushes nothing, and PopStyles tests the same conditions. The
	/// group's stroke and paint must therefore be the same at Remove2 as they were at Add2.
	/// </summary>
	private void PushStyles(ShapeGroup group)
	{
		if (group.GetStroke() != null)
		{
			strokeStack.Push(group.GetStroke());
			dashStack.Push(group.GetStroke().GetDashPattern());
			alignmentStack.Push(group.GetStroke().GetAlignment());
		}
		if (group.GetPaint() != null)
		{
			fillStack.Push(group.GetPaint());
		}
	}

	private void PopStyles(ShapeGroup group)
	{
		if (group.GetStroke() != null)
		{
			strokeStack.Pop();
			dashStack.Pop();
			alignmentStack.Pop();
		}
		if (group.GetPaint() != null)
		{
			fillStack.Pop();
		}
	}

	/// <summary>
	/// Geometry and segment callbacks only feed the recorder; nothing is drawn until the next group
	/// boundary.
	/// </summary>
	public override void Add3(PathGeometry3 geometry)
	{
		pathRecorder.Add3(geometry);
	}

	public override void Remove3(PathGeometry3 geometry)
	{
		pathRecorder.Remove3(geometry);
	}

	public override void SetTarget(PointSequence3 points)
	{
		pathRecorder.SetTarget(points);
	}

	public override void SetSource(BezierSegment segment)
	{
		pathRecorder.SetSource(segment);
	}

	/// <summary>
	/// Copies the six affine elements of the canvas target into a 4×4 matrix, one row per output
	/// coordinate with its offset. It then writes the group through a raster canvas onto the
	/// context's primary bitmap, not onto targetBitmap.
	/// </summary>
	public override void VisitKlr(DrawingGroup group)
	{
		float m11 = (float)GetCanvas().GetTarget().ToArray()[0];
		float m21 = (float)GetCanvas().GetTarget().ToArray()[2];
		float offsetX = (float)GetCanvas().GetTarget().ToArray()[4];
		float m12 = (float)GetCanvas().GetTarget().ToArray()[1];
		float m22 = (float)GetCanvas().GetTarget().ToArray()[3];
		float offsetY = (float)GetCanvas().GetTarget().ToArray()[5];
		RasterCanvas2 rasterCanvas = new RasterCanvas2(new Matrix42(m11, m21, 0f, offsetX, m12, m22, 0f, offsetY, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f), new PixelGridAdapter(context.GetPrimary()));
		rasterCanvas.Allocate();
		NodeDispatcher.WriteRoot(rasterCanvas, group);
	}

	/// <summary>
	/// On any exception the texture is retried once with a copy made by CloneWithoutPalette; a
	/// second failure propagates.
	/// </summary>
	public override void SetParent(BitmapTexture texture)
	{
		try
		{
			DrawTexture(texture);
		}
		catch
		{
			BitmapTexture fallback = BitmapTexture.CloneWithoutPalette(texture);
			DrawTexture(fallback);
		}
	}

	/// <summary>
	/// Three raster modes are combined pixel by pixel in device space by BlendBitmap. Any other
	/// mode is blitted through the canvas with an optional crop and mask colors.
	/// </summary>
	private void DrawTexture(BitmapTexture texture)
	{
		using (Canvas2 image = Canvas2.OpenStream(new MemoryStream(texture.GetPixelData())))
		{
			Margins4 crop = texture.GetPalette();
			UnitKind unit = UnitKind.Pixel;
			FloatRect sourceRect = image.MeasureBounds(ref unit);
			FloatRect placement = texture.BuildPlacement();
			if (texture.GetFlags() == ImageFormat2.SourcePaint || texture.GetFlags() == ImageFormat2.SourceAnd || texture.GetFlags() == ImageFormat2.SourceInvert)
			{
				FloatRect deviceArea = ToDevicePixels(placement);
				BlendBitmap(image, deviceArea, texture.GetFlags());
				return;
			}
			GraphicsState2 attributes = new GraphicsState2();
			try
			{
				if (texture.GetMask() != null)
				{
					attributes.SetPosition(texture.GetMask().GetLow().ToNativeColor(), texture.GetMask().GetHigh().ToNativeColor());
				}
				// Upper-left, upper-right and lower-left corners: three points fix the
				// parallelogram the image is mapped into.
				Offset2D[] points = new Offset2D[3]
				{
					placement.GetLocation(),
					new Offset2D(placement.GetX() + placement.GetWidth(), placement.GetY()),
					new Offset2D(placement.GetX(), placement.GetY() + placement.GetHeight())
				};
				// A null or all-zero crop leaves the full source rectangle.
				if (!Margins4.IsNullOrZero(crop))
				{
					sourceRect = crop.CropRectangle(sourceRect);
				}
				if (!platformSupported)
				{
					GetCanvas().Blit(image, points, sourceRect, unit, attributes);
					return;
				}
				attributes.SetData(WrapMode2.Clamp);
				var pixelRect = default(FloatRect);
				pixelRect.SetWidth((float)UnitConverter3.PointsToPixels(placement.GetWidth()));
				pixelRect.SetHeight((float)UnitConverter3.PointsToPixels(placement.GetHeight()));
				pixelRect.SetX((float)UnitConverter3.PointsToPixels(placement.GetLeft()));
				pixelRect.SetY((float)UnitConverter3.PointsToPixels(placement.GetTop()));
				IntRectangle destRect = IntRectangle.CreateRounded(pixelRect);
				// If rounding gives the pixel rectangle zero width or height, the canvas blit is
				// skipped. The placement is then retried in device pixels and copied by
				// BlendBitmap.
				if (destRect.GetWidth() != 0 && destRect.GetHeight() != 0)
				{
					GetCanvas().Blit(image, destRect, sourceRect.GetLeft(), sourceRect.GetTop(), sourceRect.GetWidth(), sourceRect.GetHeight(), UnitKind.Pixel, attributes);
					return;
				}
				IntRectangle deviceRect = IntRectangle.CreateRounded(ToDevicePixels(placement));
				if (deviceRect.GetWidth() != 0 && deviceRect.GetHeight() != 0)
				{
					BlendBitmap(image, (FloatRect)deviceRect, ImageFormat2.SourceCopy);
				}
			}
			finally
			{
				((IDisposable)attributes).Dispose();
			}
		}
	}

	/// <summary>
	/// Normalizes the area, resizes the source to the area's size, and then walks the overlap with
	/// the target bitmap as 32bpp ARGB. Only blue, green and red are combined; a transparent target
	/// pixel instead takes the source color with full alpha.
	/// </summary>
	public unsafe void BlendBitmap(Canvas2 source, FloatRect area, ImageFormat2 mode)
	{
		if (GetTargetBitmap() == null)
		{
			return;
		}
		if (area.GetWidth() < 0f)
		{
			// A negative width moves the origin to the other edge: x = 10 with width = -4 becomes
			// x = 6 with width = 4.
			area.SetX(area.GetX() + area.GetWidth());
			area.SetWidth(0f - area.GetWidth());
		}
		if (area.GetHeight() < 0f)
		{
			area.SetY(area.GetY() + area.GetHeight());
			area.SetHeight(0f - area.GetHeight());
		}
		// Returns early when the area lies wholly outside the target.
		if (area.GetX() > (float)GetTargetBitmap().GetWidth() || area.GetY() > (float)GetTargetBitmap().GetHeight() || area.GetRight() < 0f || area.GetBottom() < 0f)
		{
			return;
		}
		RasterImage3 resized = null;
		// Resizes when the truncated area size differs from the source or the source is not a
		// RasterImage3, which makes the cast below valid.
		if (source.GetWidth() != (int)area.GetWidth() || source.GetHeight() != (int)area.GetHeight() || !(source is RasterImage3))
		{
			source = resized = ResizeBitmap(source, (int)area.GetWidth(), (int)area.GetHeight());
		}
		RasterImage3 sourceBitmap = (RasterImage3)source;
		IndexRecord2 sourceData = sourceBitmap.LockBits(new IntRectangle(0, 0, sourceBitmap.GetWidth(), sourceBitmap.GetHeight()), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
		IndexRecord2 targetData = GetTargetBitmap().LockBits(new IntRectangle(0, 0, GetTargetBitmap().GetWidth(), GetTargetBitmap().GetHeight()), LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
		byte* sourceBase = (byte*)(void*)sourceData.Handle();
		byte* targetBase = (byte*)(void*)targetData.Handle();
		int sourceStride = sourceData.ThirdIndex();
		int targetStride = targetData.ThirdIndex();
		// Four bytes per pixel. With x = 5, the target starts 20 bytes in and the source at 0.
		// With x = -3, the target starts at 0 and the source skips 12 bytes. Rows work the same
		// way using the strides.
		int targetColumnOffset = (int)((!(area.GetX() < 0f)) ? area.GetX() : 0f) * 4;
		int targetRowOffset = (int)((!(area.GetY() < 0f)) ? area.GetY() : 0f) * targetData.ThirdIndex();
		int sourceColumnOffset = (int)((!(area.GetX() > 0f)) ? Math.Abs(area.GetX()) : 0f) * 4;
		int sourceRowOffset = (int)((!(area.GetY() > 0f)) ? Math.Abs(area.GetY()) : 0f) * sourceData.ThirdIndex();
		UnitKind unit = UnitKind.Pixel;
		// Rows and columns come from the intersection with the target bounds, so the loops stay
		// inside the target bitmap.
		FloatRect visible = FloatRect.Intersect(GetTargetBitmap().MeasureBounds(ref unit), area);
		int rows = (int)visible.GetHeight();
		int columns = (int)visible.GetWidth();
		try
		{
			for (int row = 0; row < rows; row++)
			{
				byte* sourcePixel = sourceBase + sourceRowOffset + sourceColumnOffset;
				byte* targetPixel = targetBase + targetRowOffset + targetColumnOffset;
				for (int column = 0; column < columns; column++)
				{
					byte* sourceBlue = sourcePixel++;
					byte* sourceGreen = sourcePixel++;
					byte* sourceRed = sourcePixel++;
					// Source alpha is skipped; only its color bytes are used.
					sourcePixel++;
					byte* targetBlue = targetPixel++;
					byte* targetGreen = targetPixel++;
					byte* targetRed = targetPixel++;
					byte* targetAlpha = targetPixel++;
					// A fully transparent target pixel takes the source color and full alpha
					// whatever the mode.
					if (*targetAlpha == 0)
					{
						*targetAlpha = byte.MaxValue;
						*targetBlue = *sourceBlue;
						*targetGreen = *sourceGreen;
						*targetRed = *sourceRed;
						continue;
					}
					switch (mode)
					{
					case ImageFormat2.SourceAnd:
						*targetBlue = (byte)(*sourceBlue & *targetBlue);
						*targetGreen = (byte)(*sourceGreen & *targetGreen);
						*targetRed = (byte)(*sourceRed & *targetRed);
						break;
					case ImageFormat2.SourceInvert:
						*targetBlue = (byte)(*sourceBlue ^ *targetBlue);
						*targetGreen = (byte)(*sourceGreen ^ *targetGreen);
						*targetRed = (byte)(*sourceRed ^ *targetRed);
						break;
					case ImageFormat2.SourcePaint:
						*targetBlue = (byte)(*sourceBlue | *targetBlue);
						*targetGreen = (byte)(*sourceGreen | *targetGreen);
						*targetRed = (byte)(*sourceRed | *targetRed);
						break;
					default:
						*targetBlue = *sourceBlue;
						*targetGreen = *sourceGreen;
						*targetRed = *sourceRed;
						break;
					}
				}
				// Only the row offsets advance; the column offsets stay fixed for every row.
				targetRowOffset += targetStride;
				sourceRowOffset += sourceStride;
			}
		}
		finally
		{
			sourceBitmap.UnlockBits(sourceData);
			GetTargetBitmap().UnlockBits(targetData);
			// Only the resized copy made here is disposed; the caller's source is left to the
			// caller.
			resized?.Dispose();
		}
	}

	/// <summary>
	/// Draws the whole source stretched into a new width×height bitmap with the source's resolution
	/// and high-quality settings.
	/// </summary>
	private static RasterImage3 ResizeBitmap(Canvas2 source, int width, int height)
	{
		IntRectangle destRect = new IntRectangle(0, 0, width, height);
		RasterImage3 bitmap = new RasterImage3(width, height);
		bitmap.SetResolution(source.GetDpiX(), source.GetDpiY());
		using (RenderBridge canvas = RenderBridge.FromHandle(bitmap))
		{
			canvas.SetFont(AlignmentKind.SourceCopy);
			canvas.SetTexture(Brush7.HighQuality);
			canvas.SetBounds(Clip.HighQualityBicubic);
			canvas.SetStyle(Image2.HighQuality);
			canvas.SetShader(HintMode.HighQuality);
			GraphicsState2 attributes = new GraphicsState2();
			try
			{
				attributes.SetData(WrapMode2.TileFlipXY);
				canvas.Blit(source, destRect, 0, 0, source.GetWidth(), source.GetHeight(), UnitKind.Pixel, attributes);
			}
			finally
			{
				((IDisposable)attributes).Dispose();
			}
		}
		return bitmap;
	}

	/// <summary>
	/// Transforms the two corners through the canvas target and converts them to pixels. Width and
	/// height are differences, so a flipping transform gives negative values, which BlendBitmap
	/// normalizes.
	/// </summary>
	private FloatRect ToDevicePixels(FloatRect rect)
	{
		Offset2D[] corners = new Offset2D[2]
		{
			rect.GetLocation(),
			new Offset2D(rect.GetRight(), rect.GetBottom())
		};
		GetCanvas().GetTarget().TransformPoints(corners);
		float left = (float)UnitConverter3.PointsToPixels(corners[0].GetX());
		float top = (float)UnitConverter3.PointsToPixels(corners[0].GetY());
		float right = (float)UnitConverter3.PointsToPixels(corners[1].GetX());
		float bottom = (float)UnitConverter3.PointsToPixels(corners[1].GetY());
		return new FloatRect(left, top, right - left, bottom - top);
	}

	private FloatRect ToDeviceSize(FloatRect rect)
	{
		Offset2D[] corners = new Offset2D[2]
		{
			rect.GetLocation(),
			new Offset2D(rect.GetWidth(), rect.GetHeight())
		};
		GetCanvas().GetTarget().TransformPoints(corners);
		float x = corners[0].GetX();
		float y = corners[0].GetY();
		float width = (float)UnitConverter3.PointsToPixels(corners[1].GetX());
		float height = (float)UnitConverter3.PointsToPixels(corners[1].GetY());
		return new FloatRect(x, y, width - x, height - y);
	}

	/// <summary>
	/// If the entry has a transform, the current target is saved and the transform is prepended. If
	/// it has a clip, the current value is saved and the clip is intersected. RestoreState undoes
	/// these in the opposite order.
	/// </summary>
	private void ApplyState(IHistoryEntry entry)
	{
		if (NodeTests.HasUnfinishedChild(entry))
		{
			transformStack.Push(GetCanvas().GetTarget().Clone());
			AffineMatrix8 transform = TransformHexConverter.ToMatrix(entry.GetCurrent());
			try
			{
				GetCanvas().Show(transform, MatrixOrder.Prepend);
			}
			finally
			{
				if (transform != null)
				{
					((IDisposable)transform).Dispose();
				}
			}
		}
		if (!NodeTests.HasNonZeroCount(entry))
		{
			return;
		}
		penStack.Push(GetCanvas().GetPen().Clone());
		GridSnapVisitor clipVisitor = new GridSnapVisitor();
		entry.GetClipPath().Visit(clipVisitor);
		GetCanvas().Save(clipVisitor.GetResult(), Brushes.Intersect);
	}

	private void RestoreState(IHistoryEntry entry)
	{
		if (NodeTests.HasNonZeroCount(entry))
		{
			GetCanvas().SetPen((StoreHandle)penStack.Pop());
		}
		if (NodeTests.HasUnfinishedChild(entry))
		{
			GetCanvas().SetTarget((AffineMatrix8)transformStack.Pop());
		}
	}

	/// <summary>
	/// Divides each saved dash entry and the saved alignment by the pen width, writing into the
	/// pen. For example, width 2 turns dashes {4, 2} into {2, 1} and alignment 1 into 0.5. A zero
	/// width is left unchanged to avoid dividing by zero.
	/// </summary>
	private void AdjustPenForWidth(PenSettings pen, RenderBridge canvas, float[] dashPattern, float alignment)
	{
		if (pen.GetWidth() != 0f)
		{
			if (dashPattern != null && dashPattern.Length != 0)
			{
				for (int i = 0; i < dashPattern.Length; i++)
				{
					pen.GetDashPattern()[i] = dashPattern[i] / pen.GetWidth();
				}
			}
			pen.SetAlignment(alignment / pen.GetWidth());
		}
	}

	/// <summary>
	/// Valid only after RenderWith has set context.
	/// </summary>
	internal RenderBridge GetCanvas()
	{
		return context.GetSettings();
	}

	internal RasterImage3 GetContextBitmap()
	{
		return context.GetPrimary();
	}

	/// <summary>
	/// Releases the temporary files used by loaded fonts.
	/// </summary>
	public void Dispose()
	{
		tempFiles?.Dispose();
	}

	/// <summary>
	/// Returns this instance so setting the target can be chained with a render call.
	/// </summary>
	public BitmapRenderVisitor WithTarget(RasterImage3 bitmap)
	{
		SetTargetBitmap(bitmap);
		return this;
	}

	/// <summary>
	/// Holds a stroke, a brush and a link to a parent frame, forming a chain through GetParent.
	/// </summary>
	private sealed class LayerFrame
	{
		private PenSettings layer;

		private Brush3 mask;

		private LayerFrame parent;

		public PenSettings GetLayer()
		{
			return layer;
		}

		public void SetLayer(PenSettings value)
		{
			layer = value;
		}

		public Brush3 GetMask()
		{
			return mask;
		}

		public void SetMask(Brush3 value)
		{
			mask = value;
		}

		public LayerFrame GetParent()
		{
			return parent;
		}

		public void SetParent(LayerFrame value)
		{
			parent = value;
		}
	}
}

/// <summary>
/// A result of kind Opacity that carries a single float amount, formatted with the shared culture
/// in ToString.
/// </summary>
internal sealed class OpacityEffect : ResultBase
{
	private readonly float amount;

	public OpacityEffect(float value)
		: base(ValueKind5.Opacity)
	{
		amount = value;
	}

	public float GetAmount()
	{
		return amount;
	}

	public override string ToString()
	{
		return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578623), amount);
	}
}

/// <summary>
/// Parses the orphans property: it is constant, its default is a shared primitive, and its coded
/// values map to inherit or a length value.
/// </summary>
internal sealed class OrphanRule : FallbackTokenParser
{
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513501);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.Orphans;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Default;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		// Short value 12 gives the shared inherit value and 13 builds a LengthValue from the
		// integer value; any other code throws.
		switch (accessor.GetShortValue())
		{
		case 12:
			return StyleCatalog.Primitives2.Inherit;
		case 13:
			return new LengthValue(accessor.GetIntValue(), 1);
		default:
			throw CharTables.CreateShortError(accessor.GetShortValue());
		}
	}
}
