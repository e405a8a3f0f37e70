/*
 * Wraps a System.Drawing Graphics surface behind the GraphicsTarget contract, so callers draw,
 * fill, clip, transform and measure through one abstract canvas. Concrete subclasses supply
 * creation, finishing, bitmap capture, commit and disposal. Almost every member forwards straight
 * to the wrapped Graphics and converts arguments on the way: OutlinePen values become pens through
 * xch(), and brushes implementing IBrushProvider are swapped for the brush rfu() returns. Text
 * drawn with a StringFormat first passes through PrepareText, which may extend the string and set
 * a format flag. Measuring goes through GetGraphics, which prefers a separate measuring Graphics
 * when one is set, while drawing calls use the main Graphics.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

/// <summary>
/// Base for canvases that differ only in how they are created, finished, captured and committed;
/// the shared drawing, clipping and transform behaviour lives here.
/// </summary>
internal abstract class GraphicsCanvas : GraphicsTarget, IDisposable
{
	/// <summary>
	/// Surface that every drawing, clipping and transform call is forwarded to; subclasses can
	/// reach it directly.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Graphics graphics;
	/// <summary>
	/// Held only for callers through RenderState and SetRenderState; no drawing or measuring member
	/// here reads it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ITextMeasurer textMeasurer;
	/// <summary>
	/// When non-null, GetGraphics returns this instead of graphics, so text measurement and drawing
	/// can use different surfaces.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Graphics measureGraphics;
	/// <summary>
	/// Stored from the constructor for subclasses; no member of this class reads it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected PageCache pageCache;
	/// <summary>
	/// Obtained from settings.caii() only when settings is non-null; otherwise it stays null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IJobQueue jobQueue;
	/// <summary>
	/// Private copy made by CaptureTransform; it stays null until then, and while it is null
	/// RestoreTransform does nothing.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Matrix savedTransform;
	/// <summary>
	/// The five abstract members below are left to each concrete canvas; this class never calls any
	/// of them itself.
	/// </summary>
	public abstract PrintImageSettings CreateSource();

	public abstract void Finish();

	public abstract Bitmap CaptureBitmap();

	public abstract void Commit();

	public abstract void Dispose();

	/// <summary>
	/// No argument is checked here; settings may be null, in which case no job queue is obtained.
	/// </summary>
	public GraphicsCanvas(Graphics graphics, PrintImageSettings settings, PageCache pageCache)
	{
		this.graphics = graphics;
		this.pageCache = pageCache;
		if (settings != null)
		{
			jobQueue = settings.caii();
		}
	}

	/// <summary>
	/// Every MeasureString and MeasureCharacterRanges overload goes through here, so setting
	/// measureGraphics redirects all measurement without touching drawing.
	/// </summary>
	internal Graphics GetGraphics()
	{
		if (measureGraphics != null)
		{
			return measureGraphics;
		}
		return graphics;
	}

	public void DrawLabel(RectangleF rect, string text)
	{
	}

	/// <summary>
	/// Returns whatever SetRenderState last stored, or null if it was never called.
	/// </summary>
	public ITextMeasurer RenderState()
	{
		return textMeasurer;
	}

	public void SetRenderState(ITextMeasurer measurer)
	{
		textMeasurer = measurer;
	}

	public Graphics GetSurface()
	{
		return graphics;
	}

	public void Clear(Color color)
	{
		graphics.Clear(color);
	}

	/// <summary>
	/// Each pen-based overload converts the OutlinePen with xch() on every call and hands the
	/// result straight to the matching Graphics method; angles are in degrees, clockwise from the
	/// x-axis, as Graphics expects.
	/// </summary>
	public void DrawArc(OutlinePen pen, Rectangle rect, float startAngle, float sweepAngle)
	{
		graphics.DrawArc(pen.xch(), rect, startAngle, sweepAngle);
	}

	public void DrawArc(OutlinePen pen, RectangleF rect, float startAngle, float sweepAngle)
	{
		graphics.DrawArc(pen.xch(), rect, startAngle, sweepAngle);
	}

	public void DrawArc(OutlinePen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
		graphics.DrawArc(pen.xch(), x, y, width, height, startAngle, sweepAngle);
	}

	public void DrawArc(OutlinePen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		graphics.DrawArc(pen.xch(), x, y, width, height, startAngle, sweepAngle);
	}

	public void DrawBezier(OutlinePen pen, Point pt1, Point pt2, Point pt3, Point pt4)
	{
		graphics.DrawBezier(pen.xch(), pt1, pt2, pt3, pt4);
	}

	public void DrawBezier(OutlinePen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
	{
		graphics.DrawBezier(pen.xch(), pt1, pt2, pt3, pt4);
	}

	public void DrawBezier(OutlinePen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
	{
		graphics.DrawBezier(pen.xch(), x1, y1, x2, y2, x3, y3, x4, y4);
	}

	/// <summary>
	/// Graphics needs one start point plus three per curve, e.g. 7 points draw two Bézier curves
	/// sharing the fourth point.
	/// </summary>
	public void DrawBeziers(OutlinePen pen, Point[] points)
	{
		graphics.DrawBeziers(pen.xch(), points);
	}

	public void DrawBeziers(OutlinePen pen, PointF[] points)
	{
		graphics.DrawBeziers(pen.xch(), points);
	}

	/// <summary>
	/// The curve is closed back to the first point; tension and fillMode, when given, pass through
	/// unchanged.
	/// </summary>
	public void DrawClosedCurve(OutlinePen pen, Point[] points)
	{
		graphics.DrawClosedCurve(pen.xch(), points);
	}

	public void DrawClosedCurve(OutlinePen pen, PointF[] points)
	{
		graphics.DrawClosedCurve(pen.xch(), points);
	}

	public void DrawClosedCurve(OutlinePen pen, Point[] points, float tension, FillMode fillMode)
	{
		graphics.DrawClosedCurve(pen.xch(), points, tension, fillMode);
	}

	public void DrawClosedCurve(OutlinePen pen, PointF[] points, float tension, FillMode fillMode)
	{
		graphics.DrawClosedCurve(pen.xch(), points, tension, fillMode);
	}

	public void DrawCurve(OutlinePen pen, Point[] points)
	{
		graphics.DrawCurve(pen.xch(), points);
	}

	public void DrawCurve(OutlinePen pen, PointF[] points)
	{
		graphics.DrawCurve(pen.xch(), points);
	}

	public void DrawCurve(OutlinePen pen, Point[] points, float tension)
	{
		graphics.DrawCurve(pen.xch(), points, tension);
	}

	public void DrawCurve(OutlinePen pen, PointF[] points, float tension)
	{
		graphics.DrawCurve(pen.xch(), points, tension);
	}

	/// <summary>
	/// offset picks the first point and numberOfSegments how many segments follow, e.g. offset 1
	/// with 2 segments on five points draws from points[1] to points[3].
	/// </summary>
	public void DrawCurve(OutlinePen pen, PointF[] points, int offset, int numberOfSegments)
	{
		graphics.DrawCurve(pen.xch(), points, offset, numberOfSegments);
	}

	public void DrawCurve(OutlinePen pen, Point[] points, int offset, int numberOfSegments, float tension)
	{
		graphics.DrawCurve(pen.xch(), points, offset, numberOfSegments, tension);
	}

	public void DrawCurve(OutlinePen pen, PointF[] points, int offset, int numberOfSegments, float tension)
	{
		graphics.DrawCurve(pen.xch(), points, offset, numberOfSegments, tension);
	}

	public void DrawEllipse(OutlinePen pen, Rectangle rect)
	{
		graphics.DrawEllipse(pen.xch(), rect);
	}

	public void DrawEllipse(OutlinePen pen, RectangleF rect)
	{
		graphics.DrawEllipse(pen.xch(), rect);
	}

	public void DrawEllipse(OutlinePen pen, int x, int y, int width, int height)
	{
		graphics.DrawEllipse(pen.xch(), x, y, width, height);
	}

	public void DrawEllipse(OutlinePen pen, float x, float y, float width, float height)
	{
		graphics.DrawEllipse(pen.xch(), x, y, width, height);
	}

	/// <summary>
	/// Image overloads take no pen or brush, so their arguments reach Graphics untouched apart from
	/// the zero-size checks below.
	/// </summary>
	public void DrawImage(Image image, Point point)
	{
		graphics.DrawImage(image, point);
	}

	public void DrawImage(Image image, PointF point)
	{
		graphics.DrawImage(image, point);
	}

	public void DrawImage(Image image, Rectangle rect)
	{
		graphics.DrawImage(image, rect);
	}

	public void DrawImage(Image image, RectangleF rect)
	{
		graphics.DrawImage(image, rect);
	}

	public void DrawImage(Image image, int x, int y)
	{
		graphics.DrawImage(image, x, y);
	}

	public void DrawImage(Image image, float x, float y)
	{
		graphics.DrawImage(image, x, y);
	}

	/// <summary>
	/// Skips drawing only when both sizes are zero; width 0 with height 10 still reaches
	/// Graphics.DrawImage.
	/// </summary>
	public void DrawImage(Image image, int x, int y, int width, int height)
	{
		if (width == 0 && height == 0)
		{
			return;
		}
		graphics.DrawImage(image, x, y, width, height);
	}

	/// <summary>
	/// Same rule as the integer overload: only an exact 0f for both width and height skips the
	/// call.
	/// </summary>
	public void DrawImage(Image image, float x, float y, float width, float height)
	{
		if (width == 0f && height == 0f)
		{
			return;
		}
		graphics.DrawImage(image, x, y, width, height);
	}

	/// <summary>
	/// The source coordinates are read in srcUnit, and that part of the image is scaled to fill
	/// destRect.
	/// </summary>
	public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
	{
		graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
	}

	public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
	{
		graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
	}

	public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
	{
		graphics.DrawImage(image, destRect, srcRect, srcUnit);
	}

	public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
	{
		graphics.DrawImage(image, destRect, srcRect, srcUnit);
	}

	/// <summary>
	/// imageAttributes is passed through, so colour adjustments set on it apply to this draw only.
	/// </summary>
	public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttributes)
	{
		graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttributes);
	}

	public void DrawLine(OutlinePen pen, Point pt1, Point pt2)
	{
		graphics.DrawLine(pen.xch(), pt1, pt2);
	}

	public void DrawLine(OutlinePen pen, PointF pt1, PointF pt2)
	{
		graphics.DrawLine(pen.xch(), pt1, pt2);
	}

	public void DrawLine(OutlinePen pen, int x1, int y1, int x2, int y2)
	{
		graphics.DrawLine(pen.xch(), x1, y1, x2, y2);
	}

	public void DrawLine(OutlinePen pen, float x1, float y1, float x2, float y2)
	{
		graphics.DrawLine(pen.xch(), x1, y1, x2, y2);
	}

	/// <summary>
	/// Joins consecutive points into one connected line, e.g. three points give two segments.
	/// </summary>
	public void DrawLines(OutlinePen pen, Point[] points)
	{
		graphics.DrawLines(pen.xch(), points);
	}

	public void DrawLines(OutlinePen pen, PointF[] points)
	{
		graphics.DrawLines(pen.xch(), points);
	}

	public void DrawPath(OutlinePen pen, GraphicsPath path)
	{
		graphics.DrawPath(pen.xch(), path);
	}

	public void DrawPie(OutlinePen pen, Rectangle rect, float startAngle, float sweepAngle)
	{
		graphics.DrawPie(pen.xch(), rect, startAngle, sweepAngle);
	}

	public void DrawPie(OutlinePen pen, RectangleF rect, float startAngle, float sweepAngle)
	{
		graphics.DrawPie(pen.xch(), rect, startAngle, sweepAngle);
	}

	public void DrawPie(OutlinePen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
		graphics.DrawPie(pen.xch(), x, y, width, height, startAngle, sweepAngle);
	}

	public void DrawPie(OutlinePen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		graphics.DrawPie(pen.xch(), x, y, width, height, startAngle, sweepAngle);
	}

	public void DrawPolygon(OutlinePen pen, Point[] points)
	{
		graphics.DrawPolygon(pen.xch(), points);
	}

	public void DrawPolygon(OutlinePen pen, PointF[] points)
	{
		graphics.DrawPolygon(pen.xch(), points);
	}

	public void DrawRectangle(OutlinePen pen, Rectangle rect)
	{
		graphics.DrawRectangle(pen.xch(), rect);
	}

	public void DrawRectangle(OutlinePen pen, int x, int y, int width, int height)
	{
		graphics.DrawRectangle(pen.xch(), x, y, width, height);
	}

	public void DrawRectangle(OutlinePen pen, float x, float y, float width, float height)
	{
		graphics.DrawRectangle(pen.xch(), x, y, width, height);
	}

	public void DrawRectangles(OutlinePen pen, Rectangle[] rects)
	{
		graphics.DrawRectangles(pen.xch(), rects);
	}

	public void DrawRectangles(OutlinePen pen, RectangleF[] rects)
	{
		graphics.DrawRectangles(pen.xch(), rects);
	}

	/// <summary>
	/// Returns the font unchanged, so every DrawString overload draws with the caller's font; it is
	/// the shared step each overload runs first.
	/// </summary>
	private Font ResolveFont(string text, Font font)
	{
		return font;
	}

	/// <summary>
	/// Overloads without a StringFormat skip PrepareText, so their text reaches Graphics exactly as
	/// given.
	/// </summary>
	public void DrawString(string text, Font font, Brush brush, PointF point)
	{
		font = ResolveFont(text, font);
		graphics.DrawString(text, font, ResolveBrush(brush), point);
	}

	public void DrawString(string text, Font font, Brush brush, RectangleF layoutRect)
	{
		font = ResolveFont(text, font);
		graphics.DrawString(text, font, ResolveBrush(brush), layoutRect);
	}

	/// <summary>
	/// With a format, the text goes through PrepareText first, which may also change the caller's
	/// format object before it is used here.
	/// </summary>
	public void DrawString(string text, Font font, Brush brush, PointF point, StringFormat format)
	{
		font = ResolveFont(text, font);
		string prepared = PrepareText(text, format);
		graphics.DrawString(prepared, font, ResolveBrush(brush), point, format);
	}

	public void DrawString(string text, Font font, Brush brush, RectangleF layoutRect, StringFormat format)
	{
		font = ResolveFont(text, font);
		string prepared = PrepareText(text, format);
		graphics.DrawString(prepared, font, ResolveBrush(brush), layoutRect, format);
	}

	public void DrawString(string text, Font font, Brush brush, float x, float y)
	{
		font = ResolveFont(text, font);
		graphics.DrawString(text, font, ResolveBrush(brush), x, y);
	}

	public void DrawString(string text, Font font, Brush brush, float x, float y, StringFormat format)
	{
		font = ResolveFont(text, font);
		string prepared = PrepareText(text, format);
		graphics.DrawString(prepared, font, ResolveBrush(brush), x, y, format);
	}

	/// <summary>
	/// Converts the integer rectangle to RectangleF and delegates to the RectangleF overload, so
	/// ResolveFont and ResolveBrush run again on values already resolved once.
	/// </summary>
	public void DrawString(string text, Font font, Brush brush, Rectangle layoutRect)
	{
		font = ResolveFont(text, font);
		RectangleF layoutRectF = new RectangleF(layoutRect.X, layoutRect.Y, layoutRect.Width, layoutRect.Height);
		DrawString(text, font, ResolveBrush(brush), layoutRectF);
	}

	/// <summary>
	/// Delegates like the overload above, and PrepareText then runs inside the RectangleF overload
	/// it calls.
	/// </summary>
	public void DrawString(string text, Font font, Brush brush, Rectangle layoutRect, StringFormat format)
	{
		font = ResolveFont(text, font);
		RectangleF layoutRectF = new RectangleF(layoutRect.X, layoutRect.Y, layoutRect.Width, layoutRect.Height);
		DrawString(text, font, ResolveBrush(brush), layoutRectF, format);
	}

	/// <summary>
	/// The second iys.buhs string is appended only when text is non-null and ends with the first
	/// one; null text comes back as null, and any other text is returned as it is.
	/// </summary>
	private string PrepareText(string text, StringFormat format)
	{
		if (text != null && text.EndsWith(iys.buhs(-1669482480)))
		{
			text += iys.buhs(-1669523623);
			// The flag is ORed into the caller's StringFormat only on the matching-suffix branch,
			// so the change stays on that object and affects its later uses.
			if (FeatureFlags.axrh())
			{
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			}
		}
		return text;
	}

	/// <summary>
	/// Removes the area from the current clip of the drawing surface; the measuring surface, if
	/// any, keeps its own clip.
	/// </summary>
	public void ExcludeClip(Rectangle rect)
	{
		graphics.ExcludeClip(rect);
	}

	public void ExcludeClip(Region region)
	{
		graphics.ExcludeClip(region);
	}

	/// <summary>
	/// FillMode and tension pass through as given; overloads without them use the Graphics
	/// defaults.
	/// </summary>
	public void FillClosedCurve(Brush brush, Point[] points)
	{
		graphics.FillClosedCurve(ResolveBrush(brush), points);
	}

	public void FillClosedCurve(Brush brush, PointF[] points)
	{
		graphics.FillClosedCurve(ResolveBrush(brush), points);
	}

	public void FillClosedCurve(Brush brush, Point[] points, FillMode fillMode)
	{
		graphics.FillClosedCurve(ResolveBrush(brush), points, fillMode);
	}

	public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillMode)
	{
		graphics.FillClosedCurve(ResolveBrush(brush), points, fillMode);
	}

	public void FillClosedCurve(Brush brush, Point[] points, FillMode fillMode, float tension)
	{
		graphics.FillClosedCurve(ResolveBrush(brush), points, fillMode, tension);
	}

	public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillMode, float tension)
	{
		graphics.FillClosedCurve(ResolveBrush(brush), points, fillMode, tension);
	}

	public void FillEllipse(Brush brush, Rectangle rect)
	{
		graphics.FillEllipse(ResolveBrush(brush), rect);
	}

	public void FillEllipse(Brush brush, RectangleF rect)
	{
		graphics.FillEllipse(ResolveBrush(brush), rect);
	}

	public void FillEllipse(Brush brush, int x, int y, int width, int height)
	{
		graphics.FillEllipse(ResolveBrush(brush), x, y, width, height);
	}

	public void FillEllipse(Brush brush, float x, float y, float width, float height)
	{
		graphics.FillEllipse(ResolveBrush(brush), x, y, width, height);
	}

	/// <summary>
	/// The path is filled using its own FillMode, since no mode is passed here.
	/// </summary>
	public void FillPath(Brush brush, GraphicsPath path)
	{
		graphics.FillPath(ResolveBrush(brush), path);
	}

	public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
	{
		graphics.FillPie(ResolveBrush(brush), rect, startAngle, sweepAngle);
	}

	public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
	{
		graphics.FillPie(ResolveBrush(brush), x, y, width, height, startAngle, sweepAngle);
	}

	public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
	{
		graphics.FillPie(ResolveBrush(brush), x, y, width, height, startAngle, sweepAngle);
	}

	public void FillPolygon(Brush brush, Point[] points)
	{
		graphics.FillPolygon(ResolveBrush(brush), points);
	}

	public void FillPolygon(Brush brush, PointF[] points)
	{
		graphics.FillPolygon(ResolveBrush(brush), points);
	}

	public void FillPolygon(Brush brush, Point[] points, FillMode fillMode)
	{
		graphics.FillPolygon(ResolveBrush(brush), points, fillMode);
	}

	public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
	{
		graphics.FillPolygon(ResolveBrush(brush), points, fillMode);
	}

	public void FillRectangle(Brush brush, Rectangle rect)
	{
		graphics.FillRectangle(ResolveBrush(brush), rect);
	}

	public void FillRectangle(Brush brush, RectangleF rect)
	{
		graphics.FillRectangle(ResolveBrush(brush), rect);
	}

	public void FillRectangle(Brush brush, int x, int y, int width, int height)
	{
		graphics.FillRectangle(ResolveBrush(brush), x, y, width, height);
	}

	public void FillRectangle(Brush brush, float x, float y, float width, float height)
	{
		graphics.FillRectangle(ResolveBrush(brush), x, y, width, height);
	}

	public void FillRectangles(Brush brush, Rectangle[] rects)
	{
		graphics.FillRectangles(ResolveBrush(brush), rects);
	}

	public void FillRectangles(Brush brush, RectangleF[] rects)
	{
		graphics.FillRectangles(ResolveBrush(brush), rects);
	}

	public void FillRegion(Brush brush, Region region)
	{
		graphics.FillRegion(ResolveBrush(brush), region);
	}

	/// <summary>
	/// Asks Graphics to push pending operations; the overload taking a FlushIntention lets the
	/// caller choose whether to wait for them.
	/// </summary>
	public void Flush()
	{
		graphics.Flush();
	}

	public void Flush(FlushIntention intention)
	{
		graphics.Flush(intention);
	}

	/// <summary>
	/// Maps the colour to the nearest one the drawing surface can show; the measuring surface is
	/// not consulted.
	/// </summary>
	public Color GetNearestColor(Color color)
	{
		return graphics.GetNearestColor(color);
	}

	public void IntersectClip(Rectangle rect)
	{
		graphics.IntersectClip(rect);
	}

	public void IntersectClip(RectangleF rect)
	{
		graphics.IntersectClip(rect);
	}

	public void IntersectClip(Region region)
	{
		graphics.IntersectClip(region);
	}

	/// <summary>
	/// Visibility is tested against the drawing surface's current clip, never against
	/// measureGraphics.
	/// </summary>
	public bool IsVisible(Point point)
	{
		return graphics.IsVisible(point);
	}

	public bool IsVisible(PointF point)
	{
		return graphics.IsVisible(point);
	}

	public bool IsVisible(Rectangle rect)
	{
		return graphics.IsVisible(rect);
	}

	public bool IsVisible(RectangleF rect)
	{
		return graphics.IsVisible(rect);
	}

	public bool IsVisible(int x, int y)
	{
		return graphics.IsVisible(x, y);
	}

	public bool IsVisible(float x, float y)
	{
		return graphics.IsVisible(x, y);
	}

	public bool IsVisible(int x, int y, int width, int height)
	{
		return graphics.IsVisible(x, y, width, height);
	}

	public bool IsVisible(float x, float y, float width, float height)
	{
		return graphics.IsVisible(x, y, width, height);
	}

	/// <summary>
	/// Measured on GetGraphics(), so results follow the measuring surface when one is set, even
	/// though DrawString renders on graphics.
	/// </summary>
	public Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat format)
	{
		return GetGraphics().MeasureCharacterRanges(text, font, layoutRect, format);
	}

	public SizeF MeasureString(string text, Font font)
	{
		return GetGraphics().MeasureString(text, font);
	}

	public SizeF MeasureString(string text, Font font, SizeF layoutArea)
	{
		return GetGraphics().MeasureString(text, font, layoutArea);
	}

	public SizeF MeasureString(string text, Font font, int width)
	{
		return GetGraphics().MeasureString(text, font, width);
	}

	public SizeF MeasureString(string text, Font font, PointF origin, StringFormat format)
	{
		return GetGraphics().MeasureString(text, font, origin, format);
	}

	public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format)
	{
		return GetGraphics().MeasureString(text, font, layoutArea, format);
	}

	public SizeF MeasureString(string text, Font font, int width, StringFormat format)
	{
		return GetGraphics().MeasureString(text, font, width, format);
	}

	/// <summary>
	/// charactersFitted and linesFilled are filled in by Graphics.MeasureString for the text that
	/// fits in layoutArea.
	/// </summary>
	public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled)
	{
		return GetGraphics().MeasureString(text, font, layoutArea, format, out charactersFitted, out linesFilled);
	}

	public void MultiplyTransform(Matrix matrix)
	{
		graphics.MultiplyTransform(matrix);
	}

	public void MultiplyTransform(Matrix matrix, MatrixOrder order)
	{
		graphics.MultiplyTransform(matrix, order);
	}

	public void ResetClip()
	{
		graphics.ResetClip();
	}

	/// <summary>
	/// Reapplies the copy saved by CaptureTransform; because the saved field is never cleared,
	/// repeated calls reapply the same matrix.
	/// </summary>
	public void RestoreTransform()
	{
		if (savedTransform != null)
		{
			graphics.Transform = savedTransform;
		}
	}

	/// <summary>
	/// Stores a Clone, so later changes to the caller's matrix do not alter what RestoreTransform
	/// puts back.
	/// </summary>
	internal void CaptureTransform(Matrix matrix)
	{
		savedTransform = matrix.Clone();
	}

	/// <summary>
	/// Expects a state returned earlier by Save on this canvas; the pair maps directly onto
	/// Graphics.Save and Graphics.Restore.
	/// </summary>
	public void Restore(GraphicsState state)
	{
		graphics.Restore(state);
	}

	public void RotateTransform(float angle)
	{
		graphics.RotateTransform(angle);
	}

	public void RotateTransform(float angle, MatrixOrder order)
	{
		graphics.RotateTransform(angle, order);
	}

	public GraphicsState Save()
	{
		return graphics.Save();
	}

	public void ScaleTransform(float sx, float sy)
	{
		graphics.ScaleTransform(sx, sy);
	}

	public void ScaleTransform(float sx, float sy, MatrixOrder order)
	{
		graphics.ScaleTransform(sx, sy, order);
	}

	public void SetClip(GraphicsPath path)
	{
		graphics.SetClip(path);
	}

	/// <summary>
	/// Only another GraphicsCanvas can supply a clip, and its surface's clip region is copied onto
	/// this one; any other GraphicsTarget, null included, throws InvalidOperationException.
	/// </summary>
	public void SetClip(GraphicsTarget target)
	{
		if (!(target is GraphicsCanvas))
		{
			throw new InvalidOperationException();
		}
		graphics.SetClip(((GraphicsCanvas)target).GetSurface());
	}

	public void SetClip(Rectangle rect)
	{
		graphics.SetClip(rect);
	}

	public void SetClip(RectangleF rect)
	{
		graphics.SetClip(rect);
	}

	public void SetClip(GraphicsPath path, CombineMode combineMode)
	{
		graphics.SetClip(path, combineMode);
	}

	/// <summary>
	/// Same type rule as above, with combineMode deciding how the other surface's clip merges with
	/// this one, e.g. Intersect keeps only the overlap.
	/// </summary>
	public void SetClip(GraphicsTarget target, CombineMode combineMode)
	{
		if (!(target is GraphicsCanvas))
		{
			throw new InvalidOperationException();
		}
		graphics.SetClip(((GraphicsCanvas)target).GetSurface(), combineMode);
	}

	public void SetClip(Rectangle rect, CombineMode combineMode)
	{
		graphics.SetClip(rect, combineMode);
	}

	public void SetClip(RectangleF rect, CombineMode combineMode)
	{
		graphics.SetClip(rect, combineMode);
	}

	public void SetClip(Region region, CombineMode combineMode)
	{
		graphics.SetClip(region, combineMode);
	}

	/// <summary>
	/// Shifts the clip region by the offsets without changing the world transform.
	/// </summary>
	public void TranslateClip(int dx, int dy)
	{
		graphics.TranslateClip(dx, dy);
	}

	public void TranslateClip(float dx, float dy)
	{
		graphics.TranslateClip(dx, dy);
	}

	public void TranslateTransform(float dx, float dy)
	{
		graphics.TranslateTransform(dx, dy);
	}

	public void TranslateTransform(float dx, float dy, MatrixOrder order)
	{
		graphics.TranslateTransform(dx, dy, order);
	}

	/// <summary>
	/// Returns the Region from Graphics.Clip; SetClipRegion replaces the clip with the given
	/// region.
	/// </summary>
	public Region ClipRegion()
	{
		return graphics.Clip;
	}

	public void SetClipRegion(Region region)
	{
		graphics.Clip = region;
	}

	public RectangleF ClipBounds()
	{
		return graphics.ClipBounds;
	}

	public float DpiX()
	{
		return graphics.DpiX;
	}

	public float DpiY()
	{
		return graphics.DpiY;
	}

	public bool IsClipEmpty()
	{
		return graphics.IsClipEmpty;
	}

	public bool IsVisibleClipEmpty()
	{
		return graphics.IsVisibleClipEmpty;
	}

	public GraphicsUnit PageUnit()
	{
		return graphics.PageUnit;
	}

	/// <summary>
	/// Unit and scale together decide how later coordinates are read, e.g. Millimeter with scale 2
	/// makes one unit equal 2 mm.
	/// </summary>
	public void SetPageUnit(GraphicsUnit unit)
	{
		graphics.PageUnit = unit;
	}

	public float PageScale()
	{
		return graphics.PageScale;
	}

	public void SetPageScale(float scale)
	{
		graphics.PageScale = scale;
	}

	public Point RenderingOrigin()
	{
		return graphics.RenderingOrigin;
	}

	public void SetRenderingOrigin(Point origin)
	{
		graphics.RenderingOrigin = origin;
	}

	public SmoothingMode Smoothing()
	{
		return graphics.SmoothingMode;
	}

	public void SetSmoothing(SmoothingMode mode)
	{
		graphics.SmoothingMode = mode;
	}

	public TextRenderingHint TextHint()
	{
		return graphics.TextRenderingHint;
	}

	public void SetTextHint(TextRenderingHint hint)
	{
		graphics.TextRenderingHint = hint;
	}

	/// <summary>
	/// Graphics.Transform returns a copy, so editing the returned Matrix changes nothing until it
	/// is passed back to SetTransform.
	/// </summary>
	public Matrix Transform()
	{
		return graphics.Transform;
	}

	public void SetTransform(Matrix matrix)
	{
		graphics.Transform = matrix;
	}

	public RectangleF VisibleClipBounds()
	{
		return graphics.VisibleClipBounds;
	}

	public CompositingQuality Compositing()
	{
		return graphics.CompositingQuality;
	}

	public void SetCompositing(CompositingQuality quality)
	{
		graphics.CompositingQuality = quality;
	}

	/// <summary>
	/// Graphics accepts contrast values from 0 to 12; the value is forwarded without its own range
	/// check.
	/// </summary>
	public int TextContrast()
	{
		return graphics.TextContrast;
	}

	public void SetTextContrast(int contrast)
	{
		graphics.TextContrast = contrast;
	}

	/// <summary>
	/// A brush implementing IBrushProvider is swapped for the brush its rfu() returns; any other
	/// brush, and null, passes through as given. Each fill and string overload runs it once per
	/// call.
	/// </summary>
	private Brush ResolveBrush(Brush brush)
	{
		if (brush is IBrushProvider)
		{
			return ((IBrushProvider)brush).rfu();
		}
		return brush;
	}

	/// <summary>
	/// Virtual no-op: mode and force are ignored here, and only a subclass override gives them
	/// effect.
	/// </summary>
	public virtual void ApplySmoothing(SmoothingMode mode, bool force)
	{
	}

	/// <summary>
	/// Virtual no-op like ApplySmoothing; a call has no effect unless a subclass overrides it.
	/// </summary>
	public virtual void ApplyTextHint(TextRenderingHint hint, bool force)
	{
	}
}
