/*
 * Declares an abstract drawing surface for DrawableImage objects, with overloads for shapes,
 * images, text, clipping, transforms, render settings and metafile enumeration. FromImage is the
 * only concrete member: it rejects a null image and otherwise asks the image to create its own
 * canvas, so the subclass a caller receives depends on the image. Most operations come in sets
 * that differ only in int versus float geometry or in optional arguments. Every other member is
 * abstract, so a subclass must implement each overload itself. Pens and brushes arrive as
 * PenHandle and BrushProvider, while geometry, units and modes use System.Drawing types.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal abstract class GraphicsCanvas : IDisposable
{
	/// <summary>
	/// Throws ArgumentNullException without a parameter name when image is null. Otherwise it
	/// returns whatever image.CreateCanvas() yields, and because a canvas is IDisposable the caller
	/// should dispose it after drawing.
	/// </summary>
	public static GraphicsCanvas FromImage(DrawableImage image)
	{
		if (image == null)
		{
			throw new ArgumentNullException();
		}
		return image.CreateCanvas();
	}

	/// <summary>
	/// Abstract so that each subclass decides what to release; as the IDisposable implementation,
	/// it is what a using block calls.
	/// </summary>
	public abstract void Dispose();

	/// <summary>
	/// The Point forms give the source and destination corners as points, while the int form spells
	/// them out as four coordinates. The first overload has no CopyPixelOperation, so the mode it
	/// uses is up to the implementation.
	/// </summary>
	public abstract void CopyFromScreen(Point upperLeftSource, Point upperLeftDestination, Size blockRegionSize);

	public abstract void CopyFromScreen(Point upperLeftSource, Point upperLeftDestination, Size blockRegionSize, CopyPixelOperation copyPixelOperation);

	public abstract void CopyFromScreen(int sourceX, int sourceY, int destinationX, int destinationY, Size blockRegionSize, CopyPixelOperation copyPixelOperation);

	/// <summary>
	/// DrawPie and DrawPie2 declare identical parameter lists, so a subclass implements both pairs
	/// separately.
	/// </summary>
	public abstract void DrawPie(PenHandle pen, Rectangle rect, float startAngle, float sweepAngle);

	public abstract void DrawPie(PenHandle pen, RectangleF rect, float startAngle, float sweepAngle);

	/// <summary>
	/// The arc is given as x, y, width and height plus start and sweep angles. The int form takes
	/// int angles, the float form float angles.
	/// </summary>
	public abstract void DrawArc(PenHandle pen, int x, int y, int width, int height, int startAngle, int sweepAngle);

	public abstract void DrawArc(PenHandle pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

	/// <summary>
	/// Each Bezier takes four control points, as PointF, as Point, or as eight floats in x1, y1
	/// through x4, y4 order.
	/// </summary>
	public abstract void DrawBezier(PenHandle pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4);

	public abstract void DrawBezier(PenHandle pen, Point pt1, Point pt2, Point pt3, Point pt4);

	public abstract void DrawBezier(PenHandle pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);

	public abstract void DrawLines(PenHandle pen, Point[] points);

	public abstract void DrawLines(PenHandle pen, PointF[] points);

	/// <summary>
	/// DrawPolygon2 repeats the DrawPolygon signatures declared further down, so both sets must be
	/// implemented.
	/// </summary>
	public abstract void DrawPolygon2(PenHandle pen, PointF[] points);

	public abstract void DrawPolygon2(PenHandle pen, Point[] points);

	/// <summary>
	/// Closed curves take tension before fillMode. FillClosedCurve uses the reverse order, so keep
	/// the two apart when passing arguments by position.
	/// </summary>
	public abstract void DrawClosedCurve(PenHandle pen, Point[] points, float tension, FillMode fillMode);

	public abstract void DrawClosedCurve(PenHandle pen, PointF[] points, float tension, FillMode fillMode);

	public abstract void DrawCurve(PenHandle pen, Point[] points);

	public abstract void DrawCurve(PenHandle pen, PointF[] points);

	public abstract void DrawCurve(PenHandle pen, PointF[] points, float tension);

	public abstract void DrawCurve(PenHandle pen, Point[] points, float tension);

	/// <summary>
	/// The PointF form with offset and numberOfSegments has no tension, the Point form with offset
	/// requires one, and there is no Point form with offset alone.
	/// </summary>
	public abstract void DrawCurve(PenHandle pen, PointF[] points, int offset, int numberOfSegments);

	public abstract void DrawCurve(PenHandle pen, Point[] points, int offset, int numberOfSegments, float tension);

	public abstract void DrawCurve(PenHandle pen, PointF[] points, int offset, int numberOfSegments, float tension);

	/// <summary>
	/// Rectangle outlines come in three sets: DrawRectangle with a Rectangle or RectangleF,
	/// DrawRectangle2 with four values, and later DrawRectangle overloads whose four-value lists
	/// match DrawRectangle2.
	/// </summary>
	public abstract void DrawRectangle(PenHandle pen, Rectangle rect);

	public abstract void DrawRectangle(PenHandle pen, RectangleF rect);

	public abstract void DrawRectangle2(PenHandle pen, int x, int y, int width, int height);

	public abstract void DrawRectangle2(PenHandle pen, float x, float y, float width, float height);

	/// <summary>
	/// Icons can be drawn into a rectangle or at an int position. DrawIconUnstretched also takes a
	/// rectangle.
	/// </summary>
	public abstract void DrawIcon(Icon icon, Rectangle targetRect);

	public abstract void DrawIcon(Icon icon, int x, int y);

	public abstract void DrawIconUnstretched(Icon icon, Rectangle targetRect);

	/// <summary>
	/// DrawImage places the image by a point, by an array of destination points, by a rectangle, or
	/// by coordinates with optional width and height. The overloads with srcRect also pick a source
	/// area measured in srcUnit.
	/// </summary>
	public abstract void DrawImage(DrawableImage image, Point point);

	public abstract void DrawImage(DrawableImage image, PointF point);

	public abstract void DrawImage(DrawableImage image, Point[] destPoints);

	public abstract void DrawImage(DrawableImage image, PointF[] destPoints);

	public abstract void DrawImage(DrawableImage image, Rectangle rect);

	public abstract void DrawImage(DrawableImage image, RectangleF rect);

	public abstract void DrawImage(DrawableImage image, int x, int y);

	public abstract void DrawImage(DrawableImage image, float x, float y);

	public abstract void DrawImage(DrawableImage image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit);

	public abstract void DrawImage(DrawableImage image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit);

	public abstract void DrawImage(DrawableImage image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit);

	public abstract void DrawImage(DrawableImage image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit);

	/// <summary>
	/// Only the overloads ending in ImageAttributesWrapper2 accept image attributes; the rest
	/// cannot pass any.
	/// </summary>
	public abstract void DrawImage(DrawableImage image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes);

	public abstract void DrawImage(DrawableImage image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes);

	public abstract void DrawImage(DrawableImage image, int x, int y, int width, int height);

	public abstract void DrawImage(DrawableImage image, float x, float y, float width, float height);

	public abstract void DrawImage(DrawableImage image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit);

	public abstract void DrawImage(DrawableImage image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit);

	/// <summary>
	/// These give the source area as four int or float values, while the destination is always an
	/// int Rectangle.
	/// </summary>
	public abstract void DrawImage(DrawableImage image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit);

	public abstract void DrawImage(DrawableImage image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit);

	public abstract void DrawImage(DrawableImage image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes);

	public abstract void DrawImage(DrawableImage image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributesWrapper2 imageAttributes);

	/// <summary>
	/// DrawImageUnscaled takes a position, a Rectangle, or x, y, width and height, while
	/// DrawImageUnscaledAndClipped takes only a Rectangle.
	/// </summary>
	public abstract void DrawImageUnscaled(DrawableImage image, Point point);

	public abstract void DrawImageUnscaled(DrawableImage image, Rectangle rect);

	public abstract void DrawImageUnscaled(DrawableImage image, int x, int y);

	public abstract void DrawImageUnscaled(DrawableImage image, int x, int y, int width, int height);

	public abstract void DrawImageUnscaledAndClipped(DrawableImage image, Rectangle rect);

	public abstract void DrawLine(PenHandle pen, PointF pt1, PointF pt2);

	public abstract void DrawLine(PenHandle pen, Point pt1, Point pt2);

	/// <summary>
	/// Ellipse outlines have int and float coordinate forms here plus a Rectangle form declared
	/// later. There is no RectangleF form, unlike FillEllipse.
	/// </summary>
	public abstract void DrawEllipse(PenHandle pen, int x, int y, int width, int height);

	public abstract void DrawEllipse(PenHandle pen, float x, float y, float width, float height);

	public abstract void DrawPolygon(PenHandle pen, PointF[] points);

	public abstract void DrawPolygon(PenHandle pen, Point[] points);

	public abstract void DrawPath(PenHandle pen, GraphicsPath path);

	public abstract void DrawPie2(PenHandle pen, Rectangle rect, float startAngle, float sweepAngle);

	public abstract void DrawPie2(PenHandle pen, RectangleF rect, float startAngle, float sweepAngle);

	/// <summary>
	/// DrawArc2 repeats both DrawArc signatures, and DrawCurve2 repeats the two simplest DrawCurve
	/// forms, so each needs its own implementation.
	/// </summary>
	public abstract void DrawArc2(PenHandle pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

	public abstract void DrawArc2(PenHandle pen, int x, int y, int width, int height, int startAngle, int sweepAngle);

	public abstract void DrawCurve2(PenHandle pen, Point[] points);

	public abstract void DrawCurve2(PenHandle pen, PointF[] points);

	public abstract void DrawEllipse(PenHandle pen, Rectangle rect);

	/// <summary>
	/// These take the same arguments as DrawRectangle2 under the DrawRectangle name.
	/// </summary>
	public abstract void DrawRectangle(PenHandle pen, float x, float y, float width, float height);

	public abstract void DrawRectangle(PenHandle pen, int x, int y, int width, int height);

	/// <summary>
	/// The whole array is passed in one call, in both Rectangle and RectangleF forms.
	/// </summary>
	public abstract void DrawRectangles(PenHandle pen, RectangleF[] rects);

	public abstract void DrawRectangles(PenHandle pen, Rectangle[] rects);

	/// <summary>
	/// Text is placed by a layout rectangle, a PointF, or x and y, each with and without a
	/// TextFormat; the brush is a BrushProvider.
	/// </summary>
	public abstract void DrawString(string text, Font font, BrushProvider brush, RectangleF layoutRectangle);

	public abstract void DrawString(string text, Font font, BrushProvider brush, PointF point);

	public abstract void DrawString(string text, Font font, BrushProvider brush, PointF point, TextFormat format);

	public abstract void DrawString(string text, Font font, BrushProvider brush, RectangleF layoutRectangle, TextFormat format);

	public abstract void DrawString(string text, Font font, BrushProvider brush, float x, float y);

	public abstract void DrawString(string text, Font font, BrushProvider brush, float x, float y, TextFormat format);

	/// <summary>
	/// EndContainer takes the GraphicsState3 that a BeginContainer overload returned, so each
	/// container opened must be closed with its own value.
	/// </summary>
	public abstract void EndContainer(GraphicsState3 container);

	public abstract GraphicsState3 BeginContainer(Rectangle dstRect, Rectangle srcRect, GraphicsUnit unit);

	public abstract GraphicsState3 BeginContainer(RectangleF dstRect, RectangleF srcRect, GraphicsUnit unit);

	public abstract void DrawMetafile(GraphicsStateHolder state);

	public abstract void AddMetafileComment(byte[] data);

	/// <summary>
	/// SetClip2 has the same parameter list as the SetClip(Region) overload declared later, yet
	/// both are separate abstract members.
	/// </summary>
	public abstract void SetClip2(Region region);

	/// <summary>
	/// FillPolygon and FillPolygon2 declare the same four signatures, with Point or PointF points
	/// and with or without a FillMode.
	/// </summary>
	public abstract void FillPolygon(BrushProvider brush, PointF[] points);

	public abstract void FillPolygon(BrushProvider brush, Point[] points);

	public abstract void FillPolygon(BrushProvider brush, PointF[] points, FillMode fillMode);

	public abstract void FillPolygon(BrushProvider brush, Point[] points, FillMode fillMode);

	/// <summary>
	/// The parameter order here is fillMode then tension, the reverse of DrawClosedCurve.
	/// </summary>
	public abstract void FillClosedCurve(BrushProvider brush, PointF[] points, FillMode fillMode, float tension);

	public abstract void FillClosedCurve(BrushProvider brush, Point[] points, FillMode fillMode, float tension);

	/// <summary>
	/// Filled rectangles accept a Rectangle, a RectangleF, or four float or int values.
	/// </summary>
	public abstract void FillRectangle(BrushProvider brush, Rectangle rect);

	public abstract void FillRectangle(BrushProvider brush, RectangleF rect);

	public abstract void FillRectangle(BrushProvider brush, float x, float y, float width, float height);

	public abstract void FillRectangle(BrushProvider brush, int x, int y, int width, int height);

	public abstract void FillPath(BrushProvider brush, GraphicsPath path);

	/// <summary>
	/// FillPie has a Rectangle form and int and float coordinate forms, but no RectangleF form,
	/// unlike DrawPie; the int form takes int angles.
	/// </summary>
	public abstract void FillPie(BrushProvider brush, Rectangle rect, float startAngle, float sweepAngle);

	public abstract void FillPie(BrushProvider brush, int x, int y, int width, int height, int startAngle, int sweepAngle);

	public abstract void FillPie(BrushProvider brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

	public abstract void FillPolygon2(BrushProvider brush, PointF[] points);

	public abstract void FillPolygon2(BrushProvider brush, Point[] points);

	public abstract void FillPolygon2(BrushProvider brush, Point[] points, FillMode fillMode);

	public abstract void FillPolygon2(BrushProvider brush, PointF[] points, FillMode fillMode);

	/// <summary>
	/// Unlike DrawEllipse, filled ellipses offer all four shapes: RectangleF, Rectangle, int values
	/// and float values.
	/// </summary>
	public abstract void FillEllipse(BrushProvider brush, RectangleF rect);

	public abstract void FillEllipse(BrushProvider brush, Rectangle rect);

	public abstract void FillEllipse(BrushProvider brush, int x, int y, int width, int height);

	public abstract void FillEllipse(BrushProvider brush, float x, float y, float width, float height);

	public abstract void FillRectangles(BrushProvider brush, Rectangle[] rects);

	public abstract void FillRectangles(BrushProvider brush, RectangleF[] rects);

	public abstract void FillRegion(BrushProvider brush, Region region);

	public abstract void Flush(FlushIntention intention);

	/// <summary>
	/// ExcludeClip accepts a Region or an int Rectangle only.
	/// </summary>
	public abstract void ExcludeClip(Region region);

	public abstract void ExcludeClip(Rectangle rect);

	/// <summary>
	/// Visibility is tested for a PointF, or for a rectangle given as four float or four int
	/// values; there is no Point or Rectangle overload.
	/// </summary>
	public abstract bool IsVisible(PointF point);

	public abstract bool IsVisible(float x, float y, float width, float height);

	public abstract bool IsVisible(int x, int y, int width, int height);

	public abstract Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, TextFormat format);

	public abstract SizeF MeasureString(string text, Font font);

	public abstract SizeF MeasureString(string text, Font font, SizeF layoutArea);

	public abstract SizeF MeasureString(string text, Font font, int width);

	public abstract SizeF MeasureString(string text, Font font, SizeF layoutArea, TextFormat format);

	public abstract SizeF MeasureString(string text, Font font, int width, TextFormat format);

	public abstract SizeF MeasureString(string text, Font font, PointF origin, TextFormat format);

	/// <summary>
	/// This overload reports through out parameters how many characters fit in layoutArea and how
	/// many lines they filled.
	/// </summary>
	public abstract SizeF MeasureString(string text, Font font, SizeF layoutArea, TextFormat format, out int charactersFitted, out int linesFilled);

	/// <summary>
	/// The transform overloads without a MatrixOrder leave the order to the implementation.
	/// TranslateTransform and ScaleTransform each have both forms, declared apart.
	/// </summary>
	public abstract void MultiplyTransform(Matrix matrix);

	public abstract void MultiplyTransform(Matrix matrix, MatrixOrder order);

	public abstract void RotateTransform(float angle);

	public abstract void RotateTransform(float angle, MatrixOrder order);

	public abstract void TranslateTransform(float dx, float dy, MatrixOrder order);

	/// <summary>
	/// SetClip accepts a rectangle, a path, a region or another GraphicsCanvas, each with an
	/// optional CombineMode. The forms without one leave combining to the implementation.
	/// </summary>
	public abstract void SetClip(RectangleF rect);

	public abstract void SetClip(GraphicsPath path);

	public abstract void SetClip(Rectangle rect);

	public abstract void SetClip(GraphicsCanvas canvas);

	public abstract void SetClip(Region region);

	public abstract void SetClip(GraphicsCanvas canvas, CombineMode combineMode);

	public abstract void SetClip(Rectangle rect, CombineMode combineMode);

	public abstract void SetClip(RectangleF rect, CombineMode combineMode);

	public abstract void SetClip(Region region, CombineMode combineMode);

	public abstract void SetClip(GraphicsPath path, CombineMode combineMode);

	/// <summary>
	/// These return void, so converted coordinates can come back only through the points array that
	/// was passed in.
	/// </summary>
	public abstract void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] points);

	public abstract void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] points);

	public abstract void ScaleTransform(float sx, float sy);

	public abstract void TranslateTransform(float dx, float dy);

	public abstract void ScaleTransform(float sx, float sy, MatrixOrder order);

	/// <summary>
	/// Render settings are write-only on this type: each has a setter method and no getter.
	/// </summary>
	public abstract void SetCompositingMode(CompositingMode mode);

	public abstract void SetCompositingQuality(CompositingQuality quality);

	public abstract void SetInterpolationMode(InterpolationMode mode);

	public abstract void SetPageScale(float scale);

	public abstract void SetPageUnit(GraphicsUnit unit);

	public abstract void SetPixelOffsetMode(PixelOffsetMode mode);

	public abstract void SetSmoothingMode(SmoothingMode mode);

	/// <summary>
	/// The color is a packed int, not a System.Drawing.Color.
	/// </summary>
	public abstract void Clear(int color);

	public abstract void SetTextRenderingHint(TextRenderingHint hint);

	public abstract void SetTransform(Matrix matrix);

	/// <summary>
	/// Each EnumerateMetafile overload pairs a destination (a point array, a point or a rectangle,
	/// in int or float) with an optional source rectangle and unit. Each also takes a
	/// Graphics.EnumerateMetafileProc callback.
	/// </summary>
	public abstract void EnumerateMetafile(DrawableImage metafile, PointF[] destPoints, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, Point[] destPoints, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, Point destPoint, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, PointF destPoint, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, Rectangle destRect, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, RectangleF destRect, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, Point destPoint, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, PointF destPoint, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

	public abstract void EnumerateMetafile(DrawableImage metafile, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);
}
