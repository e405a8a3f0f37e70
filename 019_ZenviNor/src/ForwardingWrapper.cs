internal sealed partial class ForwardingWrapper : IGraphicsContext2, System.IDisposable
{
	/// <summary>
	/// The one drawing target for this wrapper, set once in the constructor. Every accessor and
	/// drawing call forwards to it, except the ApplyFilter overloads, GetHdc and the two ReleaseHdc
	/// overloads.
	/// </summary>
	private readonly Canvas3 canvas;

	/// <summary>
	/// Takes the canvas from document.GetMatrix() once; later changes to the document do not swap
	/// the canvas this wrapper draws on.
	/// </summary>
	public ForwardingWrapper(DocumentFile document)
	{
		canvas = document.GetMatrix();
	}

	/// <summary>
	/// Each SpecialName Get/Set pair below acts as a property accessor that reads or writes one
	/// canvas setting directly. The wrapper keeps no copy, so a getter returns whatever the canvas
	/// holds at the time of the call.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public Brush7 GetPen()
	{
		// The pen value comes from the canvas palette, and SetPen writes it back through
		// SetPalette.
		return canvas.GetPalette();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetPen(Brush7 value)
	{
		canvas.SetPalette(value);
	}

	/// <summary>
	/// The brush pair maps to the canvas font accessors, GetFont and SetFont, not to a brush on the
	/// canvas.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public AlignmentKind GetBrush()
	{
		return canvas.GetFont();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBrush(AlignmentKind value)
	{
		canvas.SetFont(value);
	}

	/// <summary>
	/// Read-only here: the clip bounds are the canvas's GetFillBrush result, and there is no
	/// matching setter in this class.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public FloatRect GetClipBounds()
	{
		return canvas.GetFillBrush();
	}

	/// <summary>
	/// Opacity is read from canvas.GetWidth() and has no setter here; callers that change opacity
	/// must do so on the canvas.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public float GetOpacity()
	{
		return canvas.GetWidth();
	}

	/// <summary>
	/// Scale is read from canvas.GetHeight() and, like opacity, is read-only through this wrapper.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public float GetScale()
	{
		return canvas.GetHeight();
	}

	/// <summary>
	/// The font pair works on the canvas string-format accessors, passing the Clip value through
	/// unchanged.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public Clip GetFont()
	{
		return canvas.GetStringFormat();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetFont(Clip value)
	{
		canvas.SetStringFormat(value);
	}

	/// <summary>
	/// Line width maps to the canvas DPI accessors; setting it through SetLineWidth changes the
	/// value that GetLineWidth returns next.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public float GetLineWidth()
	{
		return canvas.GetDpi();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetLineWidth(float value)
	{
		canvas.SetDpi(value);
	}

	/// <summary>
	/// The string-format pair reads and writes the canvas unit.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public UnitKind GetStringFormat()
	{
		return canvas.GetUnit();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetStringFormat(UnitKind value)
	{
		canvas.SetUnit(value);
	}

	/// <summary>
	/// The icon pair reads and writes the canvas smoothing setting as a HintMode.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public HintMode GetIcon()
	{
		return canvas.GetSmoothing();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetIcon(HintMode value)
	{
		canvas.SetSmoothing(value);
	}

	/// <summary>
	/// The origin is the canvas location, an integer point, so fractional origins cannot be set
	/// through this pair.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public IntPoint GetOrigin()
	{
		return canvas.GetLocation();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOrigin(IntPoint value)
	{
		canvas.SetLocation(value);
	}

	/// <summary>
	/// The image pair works on the canvas text renderer slot, typed as Image2.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public Image2 GetImage()
	{
		return canvas.GetTextRenderer();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetImage(Image2 value)
	{
		canvas.SetTextRenderer(value);
	}

	/// <summary>
	/// Quality maps to the canvas alpha as an int; no range check happens here, so any int reaches
	/// SetAlpha.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public int GetQuality()
	{
		return canvas.GetAlpha();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetQuality(int value)
	{
		canvas.SetAlpha(value);
	}

	/// <summary>
	/// The color matrix pair reads and writes the canvas compositing value.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public ColorMatrix3 GetColorMatrix()
	{
		return canvas.GetCompositing();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetColorMatrix(ColorMatrix3 value)
	{
		canvas.SetCompositing(value);
	}

	/// <summary>
	/// The region pair works on the canvas transform: GetRegion reads GetTransform and SetRegion
	/// writes through SetTransformMatrix.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public AffineMatrix8 GetRegion()
	{
		return canvas.GetTransform();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetRegion(AffineMatrix8 value)
	{
		canvas.SetTransformMatrix(value);
	}

	/// <summary>
	/// Disposes the canvas taken from the document. The wrapper must not be used after this, and
	/// anything else holding that same canvas sees it disposed too.
	/// </summary>
	public void Dispose()
	{
		canvas.Dispose();
	}

	/// <summary>
	/// Sets the canvas color from the given Color2 and draws nothing.
	/// </summary>
	public void ApplyMatrix(Color2 color)
	{
		canvas.SetColor(color);
	}

	/// <summary>
	/// All pen-based overloads pass Wrappers.WrapMatrix(pen) to the canvas instead of the Pen4
	/// itself. The wrapping happens on every call, so later changes to the Pen4 affect only later
	/// calls.
	/// </summary>
	public void DrawRectangle(Pen4 pen, FloatRect rect, float radiusX, float radiusY)
	{
		canvas.DrawRectangle(Wrappers.WrapMatrix(pen), rect, radiusX, radiusY);
	}

	/// <summary>
	/// Same as the FloatRect overload but with the rectangle given as separate x, y, width and
	/// height; both corner radii go through unchanged.
	/// </summary>
	public void DrawRectangle(Pen4 pen, float x, float y, float width, float height, float radiusX, float radiusY)
	{
		canvas.DrawRectangle(Wrappers.WrapMatrix(pen), x, y, width, height, radiusX, radiusY);
	}

	public void DrawBezier(Pen4 pen, Offset2D point1, Offset2D point2, Offset2D point3, Offset2D point4)
	{
		canvas.DrawBezier(Wrappers.WrapMatrix(pen), point1, point2, point3, point4);
	}

	public void DrawBezier(Pen4 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		canvas.DrawBezier(Wrappers.WrapMatrix(pen), x1, y1, x2, y2, x3, y3, x4, y4);
	}

	/// <summary>
	/// The point array, including its length, goes to the canvas as is; this wrapper checks neither
	/// the count nor null.
	/// </summary>
	public void DrawBeziers(Pen4 pen, Offset2D[] points)
	{
		canvas.DrawBeziers(Wrappers.WrapMatrix(pen), points);
	}

	public void DrawBeziers(Pen4 pen, IntPoint[] points)
	{
		canvas.DrawBeziers(Wrappers.WrapMatrix(pen), points);
	}

	/// <summary>
	/// Tension and fill mode go to the canvas unchanged. The overloads without them leave the
	/// choice of defaults to the canvas.
	/// </summary>
	public void DrawCurves(Pen4 pen, Offset2D[] points, float tension, PolygonFillMode mode)
	{
		canvas.DrawCurves(Wrappers.WrapMatrix(pen), points, tension, mode);
	}

	public void DrawCurves(Pen4 pen, Offset2D[] points)
	{
		canvas.DrawCurves(Wrappers.WrapMatrix(pen), points);
	}

	public void DrawCurves(Pen4 pen, IntPoint[] points, float tension, PolygonFillMode mode)
	{
		canvas.DrawCurves(Wrappers.WrapMatrix(pen), points, tension, mode);
	}

	public void DrawCurves(Pen4 pen, IntPoint[] points)
	{
		canvas.DrawCurves(Wrappers.WrapMatrix(pen), points);
	}

	public void DrawPolygon(Pen4 pen, Offset2D[] points)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points);
	}

	public void DrawPolygon(Pen4 pen, IntPoint[] points)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points);
	}

	public void DrawPolygon(Pen4 pen, IntPoint[] points, float value)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points, value);
	}

	/// <summary>
	/// The offset and count select a slice of points and are passed on without bounds checks, so
	/// range errors surface from the canvas.
	/// </summary>
	public void DrawPolygon(Pen4 pen, Offset2D[] points, int offset, int count)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points, offset, count);
	}

	public void DrawPolygon(Pen4 pen, Offset2D[] points, int offset, int count, float value)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points, offset, count, value);
	}

	public void DrawPolygon(Pen4 pen, IntPoint[] points, int offset, int count, float value)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points, offset, count, value);
	}

	public void DrawPolygon(Pen4 pen, Offset2D[] points, float value)
	{
		canvas.DrawPolygon(Wrappers.WrapMatrix(pen), points, value);
	}

	/// <summary>
	/// Fill overloads also wrap the Pen4 through WrapMatrix, so fills and outlines take the same
	/// wrapped argument.
	/// </summary>
	public void FillRectangle(Pen4 pen, FloatRect rect)
	{
		canvas.FillRectangle(Wrappers.WrapMatrix(pen), rect);
	}

	public void FillRectangle(Pen4 pen, float x, float y, float width, float height)
	{
		canvas.FillRectangle(Wrappers.WrapMatrix(pen), x, y, width, height);
	}

	/// <summary>
	/// All image overloads pass Wrappers.WrapBuffer(image) to the canvas in place of the Canvas2.
	/// </summary>
	public void DrawImage(Canvas2 image, int x, int y)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), x, y);
	}

	public void DrawImage(Canvas2 image, float x, float y)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), x, y);
	}

	public void DrawImage(Canvas2 image, IntPoint point)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), point);
	}

	public void DrawImage(Canvas2 image, IntPoint[] points)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), points);
	}

	public void DrawImage(Canvas2 image, Offset2D point)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), point);
	}

	public void DrawImage(Canvas2 image, Offset2D[] points)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), points);
	}

	public void DrawImage(Canvas2 image, int x, int y, int width, int height)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), x, y, width, height);
	}

	public void DrawImage(Canvas2 image, IntRectangle rect)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), rect);
	}

	public void DrawImage(Canvas2 image, FloatRect rect)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), rect);
	}

	public void DrawImage(Canvas2 image, float x, float y, float width, float height)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), x, y, width, height);
	}

	/// <summary>
	/// The source rectangle and unit go to the canvas unchanged; this wrapper does no unit
	/// conversion.
	/// </summary>
	public void DrawImage(Canvas2 image, int x, int y, IntRectangle srcRect, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), x, y, srcRect, unit);
	}

	public void DrawImage(Canvas2 image, float x, float y, FloatRect srcRect, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), x, y, srcRect, unit);
	}

	public void DrawImage(Canvas2 image, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destPoints, srcRect, unit);
	}

	public void DrawImage(Canvas2 image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destPoints, srcRect, unit);
	}

	/// <summary>
	/// Overloads that take a GraphicsState2 also wrap it, through Wrappers.WrapPoint, before
	/// handing it on.
	/// </summary>
	public void DrawImage(Canvas2 image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, GraphicsState2 state)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destPoints, srcRect, unit, Wrappers.WrapPoint(state));
	}

	public void DrawImage(Canvas2 image, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, GraphicsState2 state)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destPoints, srcRect, unit, Wrappers.WrapPoint(state));
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, IntRectangle srcRect, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destRect, srcRect, unit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind unit, GraphicsState2 state)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destRect, srcX, srcY, srcWidth, srcHeight, unit, Wrappers.WrapPoint(state));
	}

	public void DrawImage(Canvas2 image, FloatRect destRect, FloatRect srcRect, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destRect, srcRect, unit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destRect, srcX, srcY, srcWidth, srcHeight, unit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind unit)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destRect, srcX, srcY, srcWidth, srcHeight, unit);
	}

	public void DrawImage(Canvas2 image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind unit, GraphicsState2 state)
	{
		canvas.DrawImage(Wrappers.WrapBuffer(image), destRect, srcX, srcY, srcWidth, srcHeight, unit, Wrappers.WrapPoint(state));
	}

	/// <summary>
	/// The unscaled variants call the canvas DrawImageUnscaled overloads with the same wrapped
	/// image.
	/// </summary>
	public void DrawImageUnscaled(Canvas2 image, int x, int y)
	{
		canvas.DrawImageUnscaled(Wrappers.WrapBuffer(image), x, y);
	}

	public void DrawImageUnscaled(Canvas2 image, IntPoint point)
	{
		canvas.DrawImageUnscaled(Wrappers.WrapBuffer(image), point);
	}

	public void DrawImageUnscaled(Canvas2 image, IntRectangle rect)
	{
		canvas.DrawImageUnscaled(Wrappers.WrapBuffer(image), rect);
	}

	public void DrawImageUnscaled(Canvas2 image, int x, int y, int width, int height)
	{
		canvas.DrawImageUnscaled(Wrappers.WrapBuffer(image), x, y, width, height);
	}

	/// <summary>
	/// Draws through canvas.FillRegion with the wrapped image and target rectangle rather than a
	/// DrawImage call.
	/// </summary>
	public void DrawImageThumbnail(Canvas2 image, IntRectangle rect)
	{
		canvas.FillRegion(Wrappers.WrapBuffer(image), rect);
	}

	/// <summary>
	/// Line overloads differ only in point type, integer or float, and each is matched to the
	/// canvas overload with the same shape.
	/// </summary>
	public void DrawLine(Pen4 pen, IntPoint start, IntPoint end)
	{
		canvas.DrawLine(Wrappers.WrapMatrix(pen), start, end);
	}

	public void DrawLine(Pen4 pen, int x1, int y1, int x2, int y2)
	{
		canvas.DrawLine(Wrappers.WrapMatrix(pen), x1, y1, x2, y2);
	}

	public void DrawLine(Pen4 pen, Offset2D start, Offset2D end)
	{
		canvas.DrawLine(Wrappers.WrapMatrix(pen), start, end);
	}

	public void DrawLine(Pen4 pen, float x1, float y1, float x2, float y2)
	{
		canvas.DrawLine(Wrappers.WrapMatrix(pen), x1, y1, x2, y2);
	}

	public void DrawPolyline(Pen4 pen, Offset2D[] points)
	{
		canvas.DrawPolyline(Wrappers.WrapMatrix(pen), points);
	}

	public void DrawPolyline(Pen4 pen, IntPoint[] points)
	{
		canvas.DrawPolyline(Wrappers.WrapMatrix(pen), points);
	}

	/// <summary>
	/// Hands the wrapped pen and the PathBuilder5 path to canvas.DrawShape.
	/// </summary>
	public void FillWithColor(Pen4 pen, PathBuilder5 path)
	{
		canvas.DrawShape(Wrappers.WrapMatrix(pen), path);
	}

	public void DrawEllipse(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle)
	{
		canvas.DrawEllipse(Wrappers.WrapMatrix(pen), rect, startAngle, sweepAngle);
	}

	public void DrawEllipse(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		canvas.DrawEllipse(Wrappers.WrapMatrix(pen), x, y, width, height, startAngle, sweepAngle);
	}

	public void FillPolygon(Pen4 pen, IntPoint[] points)
	{
		canvas.FillPolygon(Wrappers.WrapMatrix(pen), points);
	}

	public void FillPolygon(Pen4 pen, Offset2D[] points)
	{
		canvas.FillPolygon(Wrappers.WrapMatrix(pen), points);
	}

	public void FillRectangle(Pen4 pen, int x, int y, int width, int height)
	{
		canvas.FillRectangle(Wrappers.WrapMatrix(pen), x, y, width, height);
	}

	public void FillRectangle(Pen4 pen, IntRectangle rect)
	{
		canvas.FillRectangle(Wrappers.WrapMatrix(pen), rect);
	}

	/// <summary>
	/// FillRectangle2 stays a separate canvas call from FillRectangle even though the float
	/// parameters are the same.
	/// </summary>
	public void FillRectangle2(Pen4 pen, float x, float y, float width, float height)
	{
		canvas.FillRectangle2(Wrappers.WrapMatrix(pen), x, y, width, height);
	}

	public void DrawRectangles(Pen4 pen, FloatRect[] rects)
	{
		canvas.DrawRectangles(Wrappers.WrapMatrix(pen), rects);
	}

	public void DrawRectangles(Pen4 pen, IntRectangle[] rects)
	{
		canvas.DrawRectangles(Wrappers.WrapMatrix(pen), rects);
	}

	/// <summary>
	/// The overload without arguments calls the canvas ResetClip with no arguments; the Batch
	/// overload below passes its batch on.
	/// </summary>
	public void ResetClip()
	{
		canvas.ResetClip();
	}

	public void ResetClip(Batch batch)
	{
		canvas.ResetClip(batch);
	}

	/// <summary>
	/// Save only calls canvas.EndFrame; the wrapper itself pushes no state.
	/// </summary>
	public void Save()
	{
		canvas.EndFrame();
	}

	/// <summary>
	/// Scale, Rotate and SetRotation forward their numbers as is. The overloads without a
	/// MatrixOrder leave the order to the canvas.
	/// </summary>
	public void Scale(float scaleX, float scaleY)
	{
		canvas.Scale(scaleX, scaleY);
	}

	public void Scale(float scaleX, float scaleY, MatrixOrder order)
	{
		canvas.Scale(scaleX, scaleY, order);
	}

	public void Rotate(float first, float second)
	{
		canvas.Rotate(first, second);
	}

	public void Rotate(float first, float second, MatrixOrder order)
	{
		canvas.Rotate(first, second, order);
	}

	public void SetRotation(float angle)
	{
		canvas.SetRotation(angle);
	}

	public void SetRotation(float angle, MatrixOrder order)
	{
		canvas.SetRotation(angle, order);
	}

	/// <summary>
	/// Takes an AffineMatrix8, the same type the region accessors use, and passes it with or
	/// without an explicit order.
	/// </summary>
	public void SetClipRegion(AffineMatrix8 matrix)
	{
		canvas.SetClipRegion(matrix);
	}

	public void SetClipRegion(AffineMatrix8 matrix, MatrixOrder order)
	{
		canvas.SetClipRegion(matrix, order);
	}

	/// <summary>
	/// Returns IntPtr.Zero without calling the canvas, so callers must be ready for a zero handle.
	/// </summary>
	public nint GetHdc()
	{
		return System.IntPtr.Zero;
	}

	/// <summary>
	/// Takes no action; no handle state is held, so calls in any number or order have no effect.
	/// </summary>
	public void ReleaseHdc(nint handle)
	{
	}

	public void ReleaseHdc()
	{
	}

	public void ApplyFilter(MetafileImage image, Offset2D point, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(image, point, visitor, handle, state);
	}

	/// <summary>
	/// The shorter ApplyFilter overloads fill in defaults step by step: a missing handle becomes
	/// IntPtr.Zero, a missing state becomes null, and integer geometry becomes float geometry
	/// before one of the terminal overloads is reached.
	/// </summary>
	public void ApplyFilter(MetafileImage image, Offset2D point, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, point, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, Offset2D[] points, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, points, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, IntPoint point, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, point, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, IntPoint point, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, point, visitor, handle, null);
	}

	/// <summary>
	/// Builds an Offset2D from GetX and GetY, so an IntPoint (3, 7) draws exactly like an Offset2D
	/// (3, 7).
	/// </summary>
	public void ApplyFilter(MetafileImage image, IntPoint point, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		ApplyFilter(image, new Offset2D(point.GetX(), point.GetY()), visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, FloatRect rect, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, rect, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, FloatRect rect, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, rect, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, FloatRect rect, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(image, rect, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, IntRectangle rect, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, rect, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, Offset2D point, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, point, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, Offset2D[] points, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, points, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, IntPoint[] points, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, points, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, IntPoint[] points, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, points, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		// Only indexes 0, 1 and 2 are read. An array shorter than three throws
		// IndexOutOfRangeException, and any further points are ignored.
		ApplyFilter(image, new Offset2D[]
		{
			new Offset2D(destPoints[0].GetX(), destPoints[0].GetY()),
			new Offset2D(destPoints[1].GetX(), destPoints[1].GetY()),
			new Offset2D(destPoints[2].GetX(), destPoints[2].GetY())
		}, new FloatRect(srcRect.GetLeft(), srcRect.GetTop(), srcRect.GetWidth(), srcRect.GetHeight()), unit, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, destPoints, srcRect, unit, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, IntPoint[] destPoints, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, destPoints, srcRect, unit, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(image, destPoints, srcRect, unit, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, destPoints, srcRect, unit, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, Offset2D[] destPoints, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, destPoints, srcRect, unit, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		ApplyFilter(image, new FloatRect(destRect.GetLeft(), destRect.GetTop(), destRect.GetWidth(), destRect.GetHeight()), new FloatRect(srcRect.GetLeft(), srcRect.GetTop(), srcRect.GetWidth(), srcRect.GetHeight()), unit, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, destRect, srcRect, unit, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, destRect, srcRect, unit, visitor, System.IntPtr.Zero);
	}

	/// <summary>
	/// The terminal points overload. Points arrive here either as given or, from integer callers,
	/// as three converted Offset2D values.
	/// </summary>
	public void ApplyFilter(MetafileImage image, Offset2D[] points, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(image, points, visitor, handle, state);
	}

	/// <summary>
	/// The terminal overload for a destination and a source rectangle; every IntRectangle variant
	/// ends here after conversion.
	/// </summary>
	public void ApplyFilter(MetafileImage image, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(image, destRect, srcRect, unit, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, destRect, srcRect, unit, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, IntPoint destPoint, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		ApplyFilter(image, new Offset2D(destPoint.GetX(), destPoint.GetY()), new FloatRect(srcRect.GetLeft(), srcRect.GetTop(), srcRect.GetWidth(), srcRect.GetHeight()), unit, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, IntPoint destPoint, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, destPoint, srcRect, unit, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, IntPoint destPoint, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, destPoint, srcRect, unit, visitor, System.IntPtr.Zero);
	}

	public void ApplyFilter(MetafileImage image, IntRectangle rect, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, rect, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, Offset2D destPoint, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		RasterRenderHelper.DrawImage(image, destPoint, srcRect, unit, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, Offset2D destPoint, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, destPoint, srcRect, unit, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, Offset2D destPoint, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor)
	{
		ApplyFilter(image, destPoint, srcRect, unit, visitor, System.IntPtr.Zero);
	}

	/// <summary>
	/// Copies exactly the first three IntPoints into Offset2D values, so shorter arrays throw and
	/// longer arrays lose their extra points.
	/// </summary>
	public void ApplyFilter(MetafileImage image, IntPoint[] points, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		ApplyFilter(image, new Offset2D[]
		{
			new Offset2D(points[0].GetX(), points[0].GetY()),
			new Offset2D(points[1].GetX(), points[1].GetY()),
			new Offset2D(points[2].GetX(), points[2].GetY())
		}, visitor, handle, state);
	}

	public void ApplyFilter(MetafileImage image, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor visitor, nint handle)
	{
		ApplyFilter(image, destRect, srcRect, unit, visitor, handle, null);
	}

	public void ApplyFilter(MetafileImage image, IntRectangle rect, RenderBridge.RenderVisitor visitor, nint handle, GraphicsState2 state)
	{
		ApplyFilter(image, new FloatRect(rect.GetLeft(), rect.GetTop(), rect.GetWidth(), rect.GetHeight()), visitor, handle, state);
	}

	/// <summary>
	/// Passes raw bytes to canvas.SetImageData; any non-null array is forwarded, including an empty
	/// one.
	/// </summary>
	public void LoadBuffer(byte[] data)
	{
		if (data != null)
		{
			canvas.SetImageData(data);
			return;
		}
		// Null data never reaches the canvas. The exception message comes from
		// ResourceStrings2.GetString with a fixed key.
		throw new System.ArgumentNullException(ResourceStrings2.GetString(-923569642));
	}
}
