/*
 * Presents a drawing API in which almost every member forwards one-to-one to the single
 * IGraphicsContext2 held in the readonly context field. The bridge method's name often differs
 * from the context method it calls, so read the body, not the name, to learn what a call does.
 * Among instance members, only SetTarget checks its argument before forwarding. The static
 * FromHandle and Create are the only members with their own control flow. FromHandle first rejects
 * a canvas by its pixel format and then picks a construction path by the canvas's runtime type,
 * and Create either throws or falls back to FromHandle over a fresh raster. Dispose passes
 * straight through, so disposing the bridge disposes the wrapped context.
 */
using System;

internal sealed class RenderBridge : IDisposable
{
	/// <summary>
	/// Callback type that every Invoke overload passes unchanged to context.ApplyFilter. The bool
	/// it returns and its arguments are interpreted by the context, not by this class.
	/// </summary>
	public delegate bool RenderVisitor(Surface2D surface, int flags, int dataSize, nint data, Region region);
	public delegate bool ItemFilter(nint callbackData);
	/// <summary>
	/// Set once by the constructor and never reassigned. Every instance member reads it, and
	/// Dispose disposes it, so the bridge owns this context for its whole lifetime.
	/// </summary>
	private readonly IGraphicsContext2 context;
	/// <summary>
	/// Stores the context without a null check, so a null context only fails later, with a
	/// NullReferenceException on the first forwarded call.
	/// </summary>
	internal RenderBridge(IGraphicsContext2 context)
	{
		this.context = context;
	}

	/// <summary>
	/// Returns the context's pen, not a texture. SetTexture writes the same value through SetPen,
	/// so the two form a get/set pair over one property.
	/// </summary>
	public Brush7 GetTexture()
	{
		return context.GetPen();
	}

	public void SetTexture(Brush7 value)
	{
		context.SetPen(value);
	}

	/// <summary>
	/// Returns context.GetBrush typed as AlignmentKind. SetFont writes it back through SetBrush.
	/// </summary>
	public AlignmentKind GetFont()
	{
		return context.GetBrush();
	}

	public void SetFont(AlignmentKind value)
	{
		context.SetBrush(value);
	}

	/// <summary>
	/// Returns the context's transform as a StoreHandle. SetPen replaces it through SetTransform,
	/// and Load and Insert also act on the transform.
	/// </summary>
	public StoreHandle GetPen()
	{
		return context.GetTransform();
	}

	public void SetPen(StoreHandle value)
	{
		context.SetTransform(value);
	}

	/// <summary>
	/// Returns context.GetClip. GetPosition returns the clip bounds instead, and IsEnabled reports
	/// whether that clip is empty.
	/// </summary>
	public FloatRect GetAnchor()
	{
		return context.GetClip();
	}

	/// <summary>
	/// The result is context.IsClipEmpty, so true means the clip is empty, not that anything is
	/// enabled.
	/// </summary>
	public bool IsEnabled()
	{
		return context.IsClipEmpty();
	}

	public FloatRect GetPosition()
	{
		return context.GetClipBounds();
	}

	/// <summary>
	/// Reports context.IsAntiAlias.
	/// </summary>
	public bool IsReady()
	{
		return context.IsAntiAlias();
	}

	public float GetOpacity()
	{
		return context.GetOpacity();
	}

	public float GetScale()
	{
		return context.GetScale();
	}

	/// <summary>
	/// Returns the context's font as a Clip value. SetBounds sets the font through SetFont and has
	/// nothing to do with bounds or clipping.
	/// </summary>
	public Clip GetBounds()
	{
		return context.GetFont();
	}

	public void SetBounds(Clip value)
	{
		context.SetFont(value);
	}

	/// <summary>
	/// Get/set pair over the context's line width. The value is passed through without range
	/// checks, so a zero or negative width goes to the context unchanged.
	/// </summary>
	public float GetWidth()
	{
		return context.GetLineWidth();
	}

	public void SetWidth(float value)
	{
		context.SetLineWidth(value);
	}

	/// <summary>
	/// Get/set pair over the context's string format, typed as UnitKind.
	/// </summary>
	public UnitKind GetColor()
	{
		return context.GetStringFormat();
	}

	public void SetColor(UnitKind value)
	{
		context.SetStringFormat(value);
	}

	/// <summary>
	/// Get/set pair over the context's icon, typed as HintMode.
	/// </summary>
	public HintMode GetShader()
	{
		return context.GetIcon();
	}

	public void SetShader(HintMode value)
	{
		context.SetIcon(value);
	}

	/// <summary>
	/// Get/set pair over the context's origin as an IntPoint.
	/// </summary>
	public IntPoint GetImage()
	{
		return context.GetOrigin();
	}

	public void SetImage(IntPoint value)
	{
		context.SetOrigin(value);
	}

	/// <summary>
	/// Get/set pair over the context's image as an Image2.
	/// </summary>
	public Image2 GetStyle()
	{
		return context.GetImage();
	}

	public void SetStyle(Image2 value)
	{
		context.SetImage(value);
	}

	/// <summary>
	/// Get/set pair over the context's quality as a plain int. SetIndex forwards any int, with no
	/// check for a valid range.
	/// </summary>
	public int GetIndex()
	{
		return context.GetQuality();
	}

	public void SetIndex(int value)
	{
		context.SetQuality(value);
	}

	/// <summary>
	/// Get/set pair over the context's color matrix as a ColorMatrix3.
	/// </summary>
	public ColorMatrix3 GetLayer()
	{
		return context.GetColorMatrix();
	}

	public void SetLayer(ColorMatrix3 value)
	{
		context.SetColorMatrix(value);
	}

	/// <summary>
	/// Returns the context's region as an AffineMatrix8. SetTarget is the matching setter.
	/// </summary>
	public AffineMatrix8 GetTarget()
	{
		return context.GetRegion();
	}

	/// <summary>
	/// When value.HasFiniteElements() returns false, this throws an ArgumentException with no
	/// message before the context is touched, so a rejected value leaves the current region in
	/// place. It is the only argument check among the instance members.
	/// </summary>
	public void SetTarget(AffineMatrix8 value)
	{
		if (!value.HasFiniteElements())
		{
			throw new ArgumentException();
		}
		context.SetRegion(value);
	}

	/// <summary>
	/// Builds a bridge for a canvas and runs the two pixel-format checks before the type dispatch.
	/// A raster or metafile whose format fails either check is still rejected. A null canvas fails
	/// with a NullReferenceException on the first GetHandle call.
	/// </summary>
	public static RenderBridge FromHandle(Canvas2 canvas)
	{
		// A bitwise test, so any format with the Indexed bit set is refused, whatever its other
		// bits are. For example, a format value of Indexed OR'd with another flag gives a nonzero
		// result and throws.
		if ((canvas.GetHandle() & PixelFormat3.Indexed) != 0)
		{
			throw new Exception(ResourceStrings2.GetString(-923576689));
		}
		// An exact equality test, unlike the flag test above, so only this one format value takes
		// the OutOfMemoryException path.
		if (canvas.GetHandle() == PixelFormat3.Format32bppCmyk)
		{
			throw new OutOfMemoryException();
		}
		// Raster canvases are checked first. A canvas that matched both type tests would therefore
		// take the raster path.
		RasterImage3 raster = canvas as RasterImage3;
		if (raster != null)
		{
			return raster.GetGraphics();
		}
		// Metafiles go through ToRasterSource instead of GetGraphics. Any other canvas type falls
		// through to the NotImplementedException below.
		MetafileImage metafile = canvas as MetafileImage;
		if (metafile != null)
		{
			return metafile.ToRasterSource();
		}
		throw new NotImplementedException(ErrorReporter.FormatMessage(ResourceStrings2.GetString(-923576795)));
	}

	/// <summary>
	/// When FeatureFlags4.IsEnabled() is true, this throws. Otherwise it records a warning through
	/// ErrorReporter.Warn and returns a bridge over a new 16 by 16 RasterImage3. The result does
	/// not depend on the handle value.
	/// </summary>
	public static RenderBridge Create(nint handle)
	{
		if (FeatureFlags4.IsEnabled())
		{
			throw new NotImplementedException(ErrorReporter.FormatMessage(ResourceStrings2.GetString(-923576823)));
		}
		// The first resource lookup reuses the key from the exception message above, so the
		// warning and the exception share the same text.
		ErrorReporter.Warn(ResourceStrings2.GetString(-923576823), ResourceStrings2.GetString(-923576351));
		// The raster is created here and passed straight to FromHandle. Its only reference is the
		// one FromHandle receives.
		return FromHandle(new RasterImage3(16, 16));
	}

	/// <summary>
	/// All three Draw overloads call context.DrawCurve with the same arguments. The overload the
	/// context runs is chosen by whether points or separate coordinates are given and whether
	/// ExtraOptions is present.
	/// </summary>
	public void Draw(IntPoint source, IntPoint destination, PixelPoint size)
	{
		context.DrawCurve(source, destination, size);
	}

	public void Draw(int sourceX, int sourceY, int destinationX, int destinationY, PixelPoint size, ExtraOptions options)
	{
		context.DrawCurve(sourceX, sourceY, destinationX, destinationY, size, options);
	}

	public void Draw(IntPoint source, IntPoint destination, PixelPoint size, ExtraOptions options)
	{
		context.DrawCurve(source, destination, size, options);
	}

	/// <summary>
	/// Disposes the wrapped context directly. No disposed flag is kept here, so whether a second
	/// Dispose or any later call is allowed depends on the context.
	/// </summary>
	public void Dispose()
	{
		context.Dispose();
	}

	/// <summary>
	/// Passes the Color2 to context.ApplyMatrix. Wrap, by contrast, returns the result of
	/// context.MultiplyMatrix.
	/// </summary>
	public void Attach(Color2 value)
	{
		context.ApplyMatrix(value);
	}

	/// <summary>
	/// Both Render overloads forward to context.DrawRectangle with a start and sweep angle. The
	/// float overload takes the rectangle as separate x, y, width and height values.
	/// </summary>
	public void Render(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle)
	{
		context.DrawRectangle(pen, rect, startAngle, sweepAngle);
	}

	public void Render(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		context.DrawRectangle(pen, x, y, width, height, startAngle, sweepAngle);
	}

	/// <summary>
	/// Fill draws a Bezier through context.DrawBezier from four control points. It passes them as
	/// Offset2D values or as eight separate floats, in the order x1, y1 to x4, y4.
	/// </summary>
	public void Fill(Pen4 pen, Offset2D point1, Offset2D point2, Offset2D point3, Offset2D point4)
	{
		context.DrawBezier(pen, point1, point2, point3, point4);
	}

	public void Fill(Pen4 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		context.DrawBezier(pen, x1, y1, x2, y2, x3, y3, x4, y4);
	}

	/// <summary>
	/// Stroke passes a whole point array to context.DrawBeziers. The array's length is not checked
	/// here, so a length the context cannot use is reported by the context, not the bridge.
	/// </summary>
	public void Stroke(Pen4 pen, Offset2D[] points)
	{
		context.DrawBeziers(pen, points);
	}

	public void Stroke(Pen4 pen, IntPoint[] points)
	{
		context.DrawBeziers(pen, points);
	}

	/// <summary>
	/// Note the argument order: tension comes before mode here. The Import overloads pass mode
	/// before tension to FillClosedCurve.
	/// </summary>
	public void Paint(Pen4 pen, Offset2D[] points, float tension, PolygonFillMode mode)
	{
		context.DrawCurves(pen, points, tension, mode);
	}

	public void Paint(Pen4 pen, Offset2D[] points)
	{
		context.DrawCurves(pen, points);
	}

	public void Paint(Pen4 pen, IntPoint[] points, float tension, PolygonFillMode mode)
	{
		context.DrawCurves(pen, points, tension, mode);
	}

	public void Paint(Pen4 pen, IntPoint[] points)
	{
		context.DrawCurves(pen, points);
	}

	/// <summary>
	/// Every Outline overload calls context.DrawPolygon. The offset and count overloads forward a
	/// slice request without checking offset + count against points.Length, so out-of-range slices
	/// fail in the context.
	/// </summary>
	public void Outline(Pen4 pen, Offset2D[] points)
	{
		context.DrawPolygon(pen, points);
	}

	public void Outline(Pen4 pen, IntPoint[] points)
	{
		context.DrawPolygon(pen, points);
	}

	public void Outline(Pen4 pen, IntPoint[] points, float tension)
	{
		context.DrawPolygon(pen, points, tension);
	}

	public void Outline(Pen4 pen, Offset2D[] points, int offset, int count)
	{
		context.DrawPolygon(pen, points, offset, count);
	}

	public void Outline(Pen4 pen, Offset2D[] points, int offset, int count, float tension)
	{
		context.DrawPolygon(pen, points, offset, count, tension);
	}

	public void Outline(Pen4 pen, IntPoint[] points, int offset, int count, float tension)
	{
		context.DrawPolygon(pen, points, offset, count, tension);
	}

	public void Outline(Pen4 pen, Offset2D[] points, float tension)
	{
		context.DrawPolygon(pen, points, tension);
	}

	/// <summary>
	/// Transform fills a rectangle with a pen through context.FillRectangle. Its float overload
	/// calls FillRectangle, while Place's float overload calls FillRectangle2.
	/// </summary>
	public void Transform(Pen4 pen, FloatRect rect)
	{
		context.FillRectangle(pen, rect);
	}

	public void Transform(Pen4 pen, float x, float y, float width, float height)
	{
		context.FillRectangle(pen, x, y, width, height);
	}

	/// <summary>
	/// Both Clip overloads draw a DataBuffer2 through context.DrawBitmap. Mask uses
	/// DrawBitmapScaled instead for the rectangle form.
	/// </summary>
	public void Clip(DataBuffer2 buffer, int x, int y)
	{
		context.DrawBitmap(buffer, x, y);
	}

	public void Clip(DataBuffer2 buffer, IntRectangle rect)
	{
		context.DrawBitmap(buffer, rect);
	}

	public void Mask(DataBuffer2 buffer, IntRectangle rect)
	{
		context.DrawBitmapScaled(buffer, rect);
	}

	/// <summary>
	/// Every Blit overload calls context.DrawImage with identical arguments. Int and float
	/// coordinate overloads stay separate so that the context's matching overload is chosen at
	/// compile time.
	/// </summary>
	public void Blit(Canvas2 image, int x, int y)
	{
		context.DrawImage(image, x, y);
	}

	public void Blit(Canvas2 image, float x, float y)
	{
		context.DrawImage(image, x, y);
	}

	public void Blit(Canvas2 image, IntPoint point)
	{
		context.DrawImage(image, point);
	}

	public void Blit(Canvas2 image, IntPoint[] points)
	{
		context.DrawImage(image, points);
	}

	public void Blit(Canvas2 image, Offset2D point)
	{
		context.DrawImage(image, point);
	}

	public void Blit(Canvas2 image, Offset2D[] points)
	{
		context.DrawImage(image, points);
	}

	public void Blit(Canvas2 image, int x, int y, int width, int height)
	{
		context.DrawImage(image, x, y, width, height);
	}

	public void Blit(Canvas2 image, IntRectangle rect)
	{
		context.DrawImage(image, rect);
	}

	public void Blit(Canvas2 image, FloatRect rect)
	{
		context.DrawImage(image, rect);
	}

	public void Blit(Canvas2 image, float x, float y, float width, float height)
	{
		context.DrawImage(image, x, y, width, height);
	}

	/// <summary>
	/// The source-rectangle overloads add a UnitKind that says how the context should read the
	/// source rectangle. This file does not convert it.
	/// </summary>
	public void Blit(Canvas2 image, int x, int y, IntRectangle source, UnitKind unit)
	{
		context.DrawImage(image, x, y, source, unit);
	}

	public void Blit(Canvas2 image, float x, float y, FloatRect source, UnitKind unit)
	{
		context.DrawImage(image, x, y, source, unit);
	}

	public void Blit(Canvas2 image, Offset2D[] points, FloatRect source, UnitKind unit)
	{
		context.DrawImage(image, points, source, unit);
	}

	public void Blit(Canvas2 image, IntPoint[] points, IntRectangle source, UnitKind unit)
	{
		context.DrawImage(image, points, source, unit);
	}

	/// <summary>
	/// The overloads ending in GraphicsState2 pass it as the final attributes argument, after the
	/// unit.
	/// </summary>
	public void Blit(Canvas2 image, IntPoint[] points, IntRectangle source, UnitKind unit, GraphicsState2 attributes)
	{
		context.DrawImage(image, points, source, unit, attributes);
	}

	public void Blit(Canvas2 image, Offset2D[] points, FloatRect source, UnitKind unit, GraphicsState2 attributes)
	{
		context.DrawImage(image, points, source, unit, attributes);
	}

	public void Blit(Canvas2 image, IntRectangle destination, IntRectangle source, UnitKind unit)
	{
		context.DrawImage(image, destination, source, unit);
	}

	public void Blit(Canvas2 image, IntRectangle destination, int sourceX, int sourceY, int sourceWidth, int sourceHeight, UnitKind unit, GraphicsState2 attributes)
	{
		context.DrawImage(image, destination, sourceX, sourceY, sourceWidth, sourceHeight, unit, attributes);
	}

	public void Blit(Canvas2 image, FloatRect destination, FloatRect source, UnitKind unit)
	{
		context.DrawImage(image, destination, source, unit);
	}

	public void Blit(Canvas2 image, IntRectangle destination, int sourceX, int sourceY, int sourceWidth, int sourceHeight, UnitKind unit)
	{
		context.DrawImage(image, destination, sourceX, sourceY, sourceWidth, sourceHeight, unit);
	}

	public void Blit(Canvas2 image, IntRectangle destination, float sourceX, float sourceY, float sourceWidth, float sourceHeight, UnitKind unit)
	{
		context.DrawImage(image, destination, sourceX, sourceY, sourceWidth, sourceHeight, unit);
	}

	public void Blit(Canvas2 image, IntRectangle destination, float sourceX, float sourceY, float sourceWidth, float sourceHeight, UnitKind unit, GraphicsState2 attributes)
	{
		context.DrawImage(image, destination, sourceX, sourceY, sourceWidth, sourceHeight, unit, attributes);
	}

	/// <summary>
	/// Copy calls context.DrawImageUnscaled. Move, below, calls DrawImageThumbnail for a single
	/// rectangle.
	/// </summary>
	public void Copy(Canvas2 image, int x, int y)
	{
		context.DrawImageUnscaled(image, x, y);
	}

	public void Copy(Canvas2 image, IntPoint point)
	{
		context.DrawImageUnscaled(image, point);
	}

	public void Copy(Canvas2 image, IntRectangle rect)
	{
		context.DrawImageUnscaled(image, rect);
	}

	public void Copy(Canvas2 image, int x, int y, int width, int height)
	{
		context.DrawImageUnscaled(image, x, y, width, height);
	}

	public void Move(Canvas2 image, IntRectangle rect)
	{
		context.DrawImageThumbnail(image, rect);
	}

	/// <summary>
	/// Connect draws one line segment through context.DrawLine. Link draws a connected polyline
	/// through DrawPolyline.
	/// </summary>
	public void Connect(Pen4 pen, IntPoint start, IntPoint end)
	{
		context.DrawLine(pen, start, end);
	}

	public void Connect(Pen4 pen, int x1, int y1, int x2, int y2)
	{
		context.DrawLine(pen, x1, y1, x2, y2);
	}

	public void Connect(Pen4 pen, Offset2D start, Offset2D end)
	{
		context.DrawLine(pen, start, end);
	}

	public void Connect(Pen4 pen, float x1, float y1, float x2, float y2)
	{
		context.DrawLine(pen, x1, y1, x2, y2);
	}

	public void Link(Pen4 pen, Offset2D[] points)
	{
		context.DrawPolyline(pen, points);
	}

	public void Link(Pen4 pen, IntPoint[] points)
	{
		context.DrawPolyline(pen, points);
	}

	/// <summary>
	/// Bind passes a pen and a path to context.FillWithColor. Embed fills a path with a brush
	/// through FillPath.
	/// </summary>
	public void Bind(Pen4 pen, PathBuilder5 path)
	{
		context.FillWithColor(pen, path);
	}

	/// <summary>
	/// Scale draws an ellipse with a start and sweep angle through context.DrawEllipse. Pan, not
	/// Scale, changes the transform's scale.
	/// </summary>
	public void Scale(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle)
	{
		context.DrawEllipse(pen, rect, startAngle, sweepAngle);
	}

	public void Scale(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		context.DrawEllipse(pen, x, y, width, height, startAngle, sweepAngle);
	}

	/// <summary>
	/// Group fills a polygon with a pen through context.FillPolygon.
	/// </summary>
	public void Group(Pen4 pen, IntPoint[] points)
	{
		context.FillPolygon(pen, points);
	}

	public void Group(Pen4 pen, Offset2D[] points)
	{
		context.FillPolygon(pen, points);
	}

	/// <summary>
	/// The int and IntRectangle overloads call FillRectangle, but the float overload calls
	/// FillRectangle2.
	/// </summary>
	public void Place(Pen4 pen, int x, int y, int width, int height)
	{
		context.FillRectangle(pen, x, y, width, height);
	}

	public void Place(Pen4 pen, IntRectangle rect)
	{
		context.FillRectangle(pen, rect);
	}

	public void Place(Pen4 pen, float x, float y, float width, float height)
	{
		context.FillRectangle2(pen, x, y, width, height);
	}

	/// <summary>
	/// Assign strokes several rectangles at once through context.DrawRectangles.
	/// </summary>
	public void Assign(Pen4 pen, FloatRect[] rects)
	{
		context.DrawRectangles(pen, rects);
	}

	public void Assign(Pen4 pen, IntRectangle[] rects)
	{
		context.DrawRectangles(pen, rects);
	}

	/// <summary>
	/// Every Export overload calls context.DrawString. It places the text either at a point or
	/// inside a layout rectangle, with or without a RenderState3 format.
	/// </summary>
	public void Export(string text, TextFont font, DisposableResource brush, FloatRect layout)
	{
		context.DrawString(text, font, brush, layout);
	}

	public void Export(string text, TextFont font, DisposableResource brush, Offset2D point)
	{
		context.DrawString(text, font, brush, point);
	}

	public void Export(string text, TextFont font, DisposableResource brush, Offset2D point, RenderState3 format)
	{
		context.DrawString(text, font, brush, point, format);
	}

	public void Export(string text, TextFont font, DisposableResource brush, float x, float y, RenderState3 format)
	{
		context.DrawString(text, font, brush, x, y, format);
	}

	public void Export(string text, TextFont font, DisposableResource brush, float x, float y)
	{
		context.DrawString(text, font, brush, x, y);
	}

	public void Export(string text, TextFont font, DisposableResource brush, FloatRect layout, RenderState3 format)
	{
		context.DrawString(text, font, brush, layout, format);
	}

	/// <summary>
	/// Every Import overload calls context.FillClosedCurve with a brush. When both mode and tension
	/// are given, mode comes first.
	/// </summary>
	public void Import(DisposableResource brush, Offset2D[] points, PolygonFillMode mode, float tension)
	{
		context.FillClosedCurve(brush, points, mode, tension);
	}

	public void Import(DisposableResource brush, Offset2D[] points)
	{
		context.FillClosedCurve(brush, points);
	}

	public void Import(DisposableResource brush, Offset2D[] points, PolygonFillMode mode)
	{
		context.FillClosedCurve(brush, points, mode);
	}

	public void Import(DisposableResource brush, IntPoint[] points)
	{
		context.FillClosedCurve(brush, points);
	}

	public void Import(DisposableResource brush, IntPoint[] points, PolygonFillMode mode)
	{
		context.FillClosedCurve(brush, points, mode);
	}

	public void Import(DisposableResource brush, IntPoint[] points, PolygonFillMode mode, float tension)
	{
		context.FillClosedCurve(brush, points, mode, tension);
	}

	/// <summary>
	/// Rotate fills an ellipse through context.FillEllipse and applies no rotation.
	/// </summary>
	public void Rotate(DisposableResource brush, FloatRect rect)
	{
		context.FillEllipse(brush, rect);
	}

	public void Rotate(DisposableResource brush, float x, float y, float width, float height)
	{
		context.FillEllipse(brush, x, y, width, height);
	}

	public void Embed(DisposableResource brush, PathBuilder5 path)
	{
		context.FillPath(brush, path);
	}

	/// <summary>
	/// Shift fills a pie through context.FillPie. The int overload passes int angles, so the
	/// context's int overload is chosen.
	/// </summary>
	public void Shift(DisposableResource brush, IntRectangle rect, float startAngle, float sweepAngle)
	{
		context.FillPie(brush, rect, startAngle, sweepAngle);
	}

	public void Shift(DisposableResource brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		context.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
	}

	public void Shift(DisposableResource brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
		context.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
	}

	/// <summary>
	/// Split fills a set of closed curves through context.FillClosedCurves.
	/// </summary>
	public void Split(DisposableResource brush, Offset2D[] points, PolygonFillMode mode)
	{
		context.FillClosedCurves(brush, points, mode);
	}

	public void Split(DisposableResource brush, Offset2D[] points)
	{
		context.FillClosedCurves(brush, points);
	}

	public void Split(DisposableResource brush, IntPoint[] points)
	{
		context.FillClosedCurves(brush, points);
	}

	public void Split(DisposableResource brush, IntPoint[] points, PolygonFillMode mode)
	{
		context.FillClosedCurves(brush, points, mode);
	}

	/// <summary>
	/// Resize fills one rectangle with a brush through context.FillRect. Reset fills several
	/// through FillRects.
	/// </summary>
	public void Resize(DisposableResource brush, float x, float y, float width, float height)
	{
		context.FillRect(brush, x, y, width, height);
	}

	public void Resize(DisposableResource brush, FloatRect rect)
	{
		context.FillRect(brush, rect);
	}

	public void Reset(DisposableResource brush, IntRectangle[] rects)
	{
		context.FillRects(brush, rects);
	}

	public void Reset(DisposableResource brush, FloatRect[] rects)
	{
		context.FillRects(brush, rects);
	}

	/// <summary>
	/// Load combines a brush with a transform through context.MultiplyTransform.
	/// </summary>
	public void Load(DisposableResource brush, StoreHandle transform)
	{
		context.MultiplyTransform(brush, transform);
	}

	/// <summary>
	/// Both Flush overloads call context.ResetClip, not a flush. Refresh is the member that calls
	/// context.Flush.
	/// </summary>
	public void Flush()
	{
		context.ResetClip();
	}

	public void Flush(Batch batch)
	{
		context.ResetClip(batch);
	}

	/// <summary>
	/// Every Query overload returns context.MeasureString. The last one forwards the two out values
	/// as well, so the characters-fitted and lines-filled counts come straight from the context.
	/// </summary>
	public FloatPoint Query(string text, TextFont font)
	{
		return context.MeasureString(text, font);
	}

	public FloatPoint Query(string text, TextFont font, FloatPoint layout)
	{
		return context.MeasureString(text, font, layout);
	}

	public FloatPoint Query(string text, TextFont font, int width)
	{
		return context.MeasureString(text, font, width);
	}

	public FloatPoint Query(string text, TextFont font, Offset2D origin, RenderState3 format)
	{
		return context.MeasureString(text, font, origin, format);
	}

	public FloatPoint Query(string text, TextFont font, int width, RenderState3 format)
	{
		return context.MeasureString(text, font, width, format);
	}

	public FloatPoint Query(string text, TextFont font, FloatPoint layout, RenderState3 format)
	{
		return context.MeasureString(text, font, layout, format);
	}

	public FloatPoint Query(string text, TextFont font, FloatPoint layout, RenderState3 format, out int charactersFitted, out int linesFilled)
	{
		return context.MeasureString(text, font, layout, format, out charactersFitted, out linesFilled);
	}

	/// <summary>
	/// Find returns one StoreHandle per range that context.MeasureCharacterRanges reports.
	/// </summary>
	public StoreHandle[] Find(string text, TextFont font, FloatRect layout, RenderState3 format)
	{
		return context.MeasureCharacterRanges(text, font, layout, format);
	}

	/// <summary>
	/// Commit calls context.Save. The Save overloads below set the clip instead.
	/// </summary>
	public void Commit()
	{
		context.Save();
	}

	/// <summary>
	/// Merge forwards two Anchor2 values and a point array to context.CopyFromScreen.
	/// </summary>
	public void Merge(Anchor2 first, Anchor2 second, Offset2D[] points)
	{
		context.CopyFromScreen(first, second, points);
	}

	public void Merge(Anchor2 first, Anchor2 second, IntPoint[] points)
	{
		context.CopyFromScreen(first, second, points);
	}

	/// <summary>
	/// Offset translates the transform through context.Translate, in an int form and a float form.
	/// </summary>
	public void Offset(int dx, int dy)
	{
		context.Translate(dx, dy);
	}

	public void Offset(float dx, float dy)
	{
		context.Translate(dx, dy);
	}

	/// <summary>
	/// Pan scales through context.Scale, optionally with a MatrixOrder.
	/// </summary>
	public void Pan(float sx, float sy)
	{
		context.Scale(sx, sy);
	}

	public void Pan(float sx, float sy, MatrixOrder order)
	{
		context.Scale(sx, sy, order);
	}

	/// <summary>
	/// Zoom calls context.Rotate with two floats, and Hide calls context.SetRotation with one
	/// angle.
	/// </summary>
	public void Zoom(float dx, float dy)
	{
		context.Rotate(dx, dy);
	}

	public void Zoom(float dx, float dy, MatrixOrder order)
	{
		context.Rotate(dx, dy, order);
	}

	public void Hide(float angle)
	{
		context.SetRotation(angle);
	}

	public void Hide(float angle, MatrixOrder order)
	{
		context.SetRotation(angle, order);
	}

	/// <summary>
	/// Show calls context.SetClipRegion with a matrix, optionally with a MatrixOrder.
	/// </summary>
	public void Show(AffineMatrix8 matrix)
	{
		context.SetClipRegion(matrix);
	}

	public void Show(AffineMatrix8 matrix, MatrixOrder order)
	{
		context.SetClipRegion(matrix, order);
	}

	/// <summary>
	/// Every Save overload calls context.SetClip. This overload passes another bridge itself, not
	/// its context, so the context receives the RenderBridge object.
	/// </summary>
	public void Save(RenderBridge other)
	{
		context.SetClip(other);
	}

	/// <summary>
	/// The Brushes value is forwarded as SetClip's mode argument.
	/// </summary>
	public void Save(RenderBridge other, Brushes mode)
	{
		context.SetClip(other, mode);
	}

	public void Save(IntRectangle rect)
	{
		context.SetClip(rect);
	}

	public void Save(IntRectangle rect, Brushes mode)
	{
		context.SetClip(rect, mode);
	}

	public void Save(FloatRect rect)
	{
		context.SetClip(rect);
	}

	public void Save(FloatRect rect, Brushes mode)
	{
		context.SetClip(rect, mode);
	}

	public void Save(PathBuilder5 path)
	{
		context.SetClip(path);
	}

	public void Save(PathBuilder5 path, Brushes mode)
	{
		context.SetClip(path, mode);
	}

	/// <summary>
	/// The StoreHandle form has only this overload with a mode.
	/// </summary>
	public void Save(StoreHandle handle, Brushes mode)
	{
		context.SetClip(handle, mode);
	}

	/// <summary>
	/// Returns context.GetHdc. Release(nint) hands such a value back to context.ReleaseHdc, and the
	/// parameterless Release calls ReleaseHdc with no value.
	/// </summary>
	public nint GetHandle()
	{
		return context.GetHdc();
	}

	public Color2 Wrap(Color2 value)
	{
		return context.MultiplyMatrix(value);
	}

	/// <summary>
	/// Every Remove overload calls context.ExcludeClip.
	/// </summary>
	public void Remove(StoreHandle handle)
	{
		context.ExcludeClip(handle);
	}

	public void Remove(IntRectangle rect)
	{
		context.ExcludeClip(rect);
	}

	public void Remove(FloatRect rect)
	{
		context.ExcludeClip(rect);
	}

	/// <summary>
	/// Every Contains overload returns context.IsVisible. A point or rectangle is tested against
	/// the context's current visible area, not against the bridge.
	/// </summary>
	public bool Contains(int x, int y)
	{
		return context.IsVisible(x, y);
	}

	public bool Contains(IntPoint point)
	{
		return context.IsVisible(point);
	}

	public bool Contains(float x, float y)
	{
		return context.IsVisible(x, y);
	}

	public bool Contains(Offset2D point)
	{
		return context.IsVisible(point);
	}

	public bool Contains(int x, int y, int width, int height)
	{
		return context.IsVisible(x, y, width, height);
	}

	public bool Contains(IntRectangle rect)
	{
		return context.IsVisible(rect);
	}

	public bool Contains(float x, float y, float width, float height)
	{
		return context.IsVisible(x, y, width, height);
	}

	public bool Contains(FloatRect rect)
	{
		return context.IsVisible(rect);
	}

	public void Release(nint hdc)
	{
		context.ReleaseHdc(hdc);
	}

	public void Release()
	{
		context.ReleaseHdc();
	}

	/// <summary>
	/// GetSource returns context.GetGraphicsState as an IntHolder2. SetSource passes such a value
	/// to RestoreState, so a value saved earlier can be restored later.
	/// </summary>
	public IntHolder2 GetSource()
	{
		return context.GetGraphicsState();
	}

	public void SetSource(IntHolder2 state)
	{
		context.RestoreState(state);
	}

	public void Refresh()
	{
		context.Flush();
	}

	/// <summary>
	/// Lookup returns an IndexWrapper from context.MeasureLayout. Register hands an IndexWrapper to
	/// context.ApplyLayout.
	/// </summary>
	public IndexWrapper Lookup()
	{
		return context.MeasureLayout();
	}

	public IndexWrapper Lookup(IntRectangle destination, IntRectangle source, UnitKind unit)
	{
		return context.MeasureLayout(destination, source, unit);
	}

	public IndexWrapper Lookup(FloatRect destination, FloatRect source, UnitKind unit)
	{
		return context.MeasureLayout(destination, source, unit);
	}

	public void Register(IndexWrapper container)
	{
		context.ApplyLayout(container);
	}

	/// <summary>
	/// Both Insert overloads call context.PushTransform, with either a StoreHandle or an
	/// IntRectangle.
	/// </summary>
	public void Insert(StoreHandle handle)
	{
		context.PushTransform(handle);
	}

	public void Insert(IntRectangle rect)
	{
		context.PushTransform(rect);
	}

	/// <summary>
	/// Every Invoke overload calls context.ApplyFilter on a metafile. It passes the destination,
	/// callback and any callbackData, attributes, source rectangle and unit in the same order it
	/// received them.
	/// </summary>
	public void Invoke(MetafileImage metafile, Offset2D destination, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, Offset2D destination, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, Offset2D[] destination, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, callback);
	}

	public void Invoke(MetafileImage metafile, IntPoint destination, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, callback);
	}

	public void Invoke(MetafileImage metafile, IntPoint destination, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntPoint destination, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, FloatRect destination, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, callback);
	}

	public void Invoke(MetafileImage metafile, FloatRect destination, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, FloatRect destination, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, IntRectangle destination, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, callback);
	}

	public void Invoke(MetafileImage metafile, Offset2D destination, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, callback);
	}

	public void Invoke(MetafileImage metafile, Offset2D[] destination, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntPoint[] destination, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntPoint[] destination, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, callback);
	}

	/// <summary>
	/// In the overloads with a source rectangle, the source and unit come before the callback. In
	/// the shorter overloads, the callback follows the destination directly.
	/// </summary>
	public void Invoke(MetafileImage metafile, IntPoint[] destination, IntRectangle source, UnitKind unit, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, IntPoint[] destination, IntRectangle source, UnitKind unit, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntPoint[] destination, IntRectangle source, UnitKind unit, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback);
	}

	public void Invoke(MetafileImage metafile, Offset2D[] destination, FloatRect source, UnitKind unit, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, Offset2D[] destination, FloatRect source, UnitKind unit, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, Offset2D[] destination, FloatRect source, UnitKind unit, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback);
	}

	public void Invoke(MetafileImage metafile, IntRectangle destination, IntRectangle source, UnitKind unit, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, IntRectangle destination, IntRectangle source, UnitKind unit, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntRectangle destination, IntRectangle source, UnitKind unit, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback);
	}

	public void Invoke(MetafileImage metafile, Offset2D[] destination, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, FloatRect destination, FloatRect source, UnitKind unit, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, FloatRect destination, FloatRect source, UnitKind unit, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback);
	}

	public void Invoke(MetafileImage metafile, IntPoint destination, IntRectangle source, UnitKind unit, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, IntPoint destination, IntRectangle source, UnitKind unit, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntPoint destination, IntRectangle source, UnitKind unit, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback);
	}

	public void Invoke(MetafileImage metafile, IntRectangle destination, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, Offset2D destination, FloatRect source, UnitKind unit, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, Offset2D destination, FloatRect source, UnitKind unit, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, Offset2D destination, FloatRect source, UnitKind unit, RenderVisitor callback)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback);
	}

	public void Invoke(MetafileImage metafile, IntPoint[] destination, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData, attributes);
	}

	public void Invoke(MetafileImage metafile, FloatRect destination, FloatRect source, UnitKind unit, RenderVisitor callback, nint callbackData)
	{
		context.ApplyFilter(metafile, destination, source, unit, callback, callbackData);
	}

	public void Invoke(MetafileImage metafile, IntRectangle destination, RenderVisitor callback, nint callbackData, GraphicsState2 attributes)
	{
		context.ApplyFilter(metafile, destination, callback, callbackData, attributes);
	}

	/// <summary>
	/// Write passes the byte array to context.LoadBuffer without checking it for null or length.
	/// </summary>
	public void Write(byte[] data)
	{
		context.LoadBuffer(data);
	}
}
