/*
 * Abstract drawing surface over System.Drawing types: it holds no state and declares draw, fill,
 * clip, transform, measure and metafile-enumeration operations that every subclass must implement.
 * The only concrete member, FromImage, rejects a null image and asks that ProfileWriter for a
 * wrapper through CreateGraphics. Outside code cannot construct one directly, and since it is
 * IDisposable the caller owns and should dispose each wrapper it gets.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal abstract class GraphicsWrapper : IDisposable
{
    /// <summary>
    /// Abstract because the base holds nothing to release; each subclass decides what disposal
    /// frees.
    /// </summary>
    public abstract void Dispose();

    /// <summary>
    /// The three overloads differ in whether positions are passed as Point pairs or as separate
    /// ints, and in whether a CopyPixelOperation is given.
    /// </summary>
    public abstract void CopyFromScreen(Point source, Point destination, Size size);

    public abstract void CopyFromScreen(Point source, Point destination, Size size, CopyPixelOperation operation);

    public abstract void CopyFromScreen(int sourceX, int sourceY, int destinationX, int destinationY, Size size, CopyPixelOperation operation);

    /// <summary>
    /// Most members come in pairs that differ only between int-based types (Point, Rectangle, int)
    /// and float-based ones (PointF, RectangleF, float); the suffix varies (F, Int, Float, none),
    /// so match overloads by parameter types, not names.
    /// </summary>
    public abstract void DrawImageRect(Brush2 pen, Rectangle rect, float startAngle, float sweepAngle);

    public abstract void DrawImageRectF(Brush2 pen, RectangleF rect, float startAngle, float sweepAngle);

    public abstract void DrawImageParallelogram(Brush2 pen, int x, int y, int width, int height, int startAngle, int sweepAngle);

    public abstract void DrawImageParallelogramF(Brush2 pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

    public abstract void DrawBeziers(Brush2 pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4);

    public abstract void DrawBezier(Brush2 pen, Point pt1, Point pt2, Point pt3, Point pt4);

    /// <summary>
    /// The four points are passed as eight floats in the order x1, y1 through x4, y4.
    /// </summary>
    public abstract void DrawBezierF(Brush2 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);

    public abstract void DrawPolygon(Brush2 pen, Point[] points);

    public abstract void DrawPolygonF(Brush2 pen, PointF[] points);

    public abstract void FillPolygonF(Brush2 pen, PointF[] points);

    public abstract void FillPolygon(Brush2 pen, Point[] points);

    /// <summary>
    /// These two take a tension value and a FillMode in addition to the points.
    /// </summary>
    public abstract void FillPolygonMode(Brush2 pen, Point[] points, float tension, System.Drawing.Drawing2D.FillMode fillMode);

    public abstract void FillPolygonModeF(Brush2 pen, PointF[] points, float tension, System.Drawing.Drawing2D.FillMode fillMode);

    public abstract void DrawClosedCurve(Brush2 pen, Point[] points);

    public abstract void DrawClosedCurveF(Brush2 pen, PointF[] points);

    public abstract void DrawCurve(Brush2 pen, PointF[] points, float tension);

    public abstract void DrawCurveInt(Brush2 pen, Point[] points, float tension);

    /// <summary>
    /// The points array, an offset and a segment count are passed; the Tension variants add a float
    /// tension.
    /// </summary>
    public abstract void DrawCurveSegment(Brush2 pen, PointF[] points, int offset, int numberOfSegments);

    public abstract void DrawCurveTension(Brush2 pen, Point[] points, int offset, int numberOfSegments, float tension);

    public abstract void DrawCurveSegmentTension(Brush2 pen, PointF[] points, int offset, int numberOfSegments, float tension);

    public abstract void DrawRectangle(Brush2 pen, Rectangle rect);

    public abstract void DrawRectangleF(Brush2 pen, RectangleF rect);

    public abstract void DrawEllipse(Brush2 pen, int x, int y, int width, int height);

    public abstract void DrawEllipseF(Brush2 pen, float x, float y, float width, float height);

    public abstract void DrawIconRect(Icon icon, Rectangle targetRect);

    public abstract void DrawIconAt(Icon icon, int x, int y);

    public abstract void FillIconRect(Icon icon, Rectangle targetRect);

    /// <summary>
    /// Members taking a ProfileWriter receive it first; FromImage shows a ProfileWriter can also
    /// produce a wrapper itself.
    /// </summary>
    public abstract void DrawImagePoint(ProfileWriter image, Point point);

    public abstract void DrawImagePointF(ProfileWriter image, PointF point);

    public abstract void DrawImageParallelogramPoints(ProfileWriter image, Point[] destPoints);

    public abstract void DrawImageParallelogramPointsF(ProfileWriter image, PointF[] destPoints);

    public abstract void DrawImageBounds(ProfileWriter image, Rectangle rect);

    public abstract void DrawImageBoundsF(ProfileWriter image, RectangleF rect);

    public abstract void DrawImageXY(ProfileWriter image, int x, int y);

    public abstract void DrawImageXYF(ProfileWriter image, float x, float y);

    public abstract void DrawImageSource(ProfileWriter image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit);

    public abstract void DrawImageSourceF(ProfileWriter image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit);

    public abstract void DrawImageParallelogramSource(ProfileWriter image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit);

    public abstract void DrawImageParallelogramSourceF(ProfileWriter image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit);

    /// <summary>
    /// These overloads reuse the names above and add a trailing ImageAttributes.
    /// </summary>
    public abstract void DrawImageParallelogramSource(ProfileWriter image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttributes);

    public abstract void DrawImageParallelogramSourceF(ProfileWriter image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttributes);

    public abstract void DrawImageRectangle(ProfileWriter image, int x, int y, int width, int height);

    public abstract void DrawImageRectangleF(ProfileWriter image, float x, float y, float width, float height);

    public abstract void DrawImageClipped(ProfileWriter image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit);

    public abstract void DrawImageClippedF(ProfileWriter image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit);

    /// <summary>
    /// Int and Float name the type of the four source values; the destination stays an int
    /// Rectangle in all four overloads.
    /// </summary>
    public abstract void DrawImageAttributesInt(ProfileWriter image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit);

    public abstract void DrawImageAttributesFloat(ProfileWriter image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit);

    public abstract void DrawImageAttributesInt(ProfileWriter image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttributes);

    public abstract void DrawImageAttributesFloat(ProfileWriter image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttributes);

    public abstract void FillImagePoint(ProfileWriter image, Point point);

    public abstract void FillImageBounds(ProfileWriter image, Rectangle rect);

    public abstract void FillImageXY(ProfileWriter image, int x, int y);

    public abstract void FillImageRectangle(ProfileWriter image, int x, int y, int width, int height);

    public abstract void ClipImageBounds(ProfileWriter image, Rectangle rect);

    /// <summary>
    /// Members from here to DrawRectangles take a Brush2 as their first argument.
    /// </summary>
    public abstract void DrawLineF(Brush2 pen, PointF pt1, PointF pt2);

    public abstract void DrawLine(Brush2 pen, Point pt1, Point pt2);

    public abstract void FillRectangleInt(Brush2 pen, int x1, int y1, int x2, int y2);

    public abstract void FillRectangleFloat(Brush2 pen, float x1, float y1, float x2, float y2);

    public abstract void DrawLinesF(Brush2 pen, PointF[] points);

    public abstract void DrawLines(Brush2 pen, Point[] points);

    public abstract void DrawPath(Brush2 pen, System.Drawing.Drawing2D.GraphicsPath path);

    public abstract void FillRectangleAngle(Brush2 pen, Rectangle rect, float startAngle, float sweepAngle);

    public abstract void FillRectangleAngleF(Brush2 pen, RectangleF rect, float startAngle, float sweepAngle);

    public abstract void FillParallelogramF(Brush2 pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

    public abstract void FillParallelogram(Brush2 pen, int x, int y, int width, int height, int startAngle, int sweepAngle);

    public abstract void FillPolygonNoMode(Brush2 pen, Point[] points);

    public abstract void FillPolygonNoModeF(Brush2 pen, PointF[] points);

    public abstract void FillRectangle(Brush2 pen, Rectangle rect);

    public abstract void ClipRectangleF(Brush2 pen, float x, float y, float width, float height);

    public abstract void ClipRectangle(Brush2 pen, int x, int y, int width, int height);

    public abstract void DrawRectanglesF(Brush2 pen, RectangleF[] rects);

    public abstract void DrawRectangles(Brush2 pen, Rectangle[] rects);

    /// <summary>
    /// Six text overloads place text by RectangleF, PointF or separate x/y floats, each with and
    /// without a StringFormat2.
    /// </summary>
    public abstract void DrawString(string text, Font font, BrushSource brush, RectangleF layoutRectangle);

    public abstract void DrawStringAt(string text, Font font, BrushSource brush, PointF point);

    public abstract void DrawStringAtFormat(string text, Font font, BrushSource brush, PointF point, StringFormat2 format);

    public abstract void DrawStringFormat(string text, Font font, BrushSource brush, RectangleF layoutRectangle, StringFormat2 format);

    public abstract void DrawStringXY(string text, Font font, BrushSource brush, float x, float y);

    public abstract void DrawStringXYFormat(string text, Font font, BrushSource brush, float x, float y, StringFormat2 format);

    /// <summary>
    /// Takes the MeasuredRegion type that MeasureRectangle and MeasureRectangleF return.
    /// </summary>
    public abstract void FillRegion(MeasuredRegion region);

    public abstract MeasuredRegion MeasureRectangle(Rectangle destRect, Rectangle srcRect, GraphicsUnit unit);

    public abstract MeasuredRegion MeasureRectangleF(RectangleF destRect, RectangleF srcRect, GraphicsUnit unit);

    public abstract void SetFont(Font2 font);

    public abstract void DrawBytes(byte[] data);

    public abstract void FillRegionOnly(Region region);

    /// <summary>
    /// Members from here to DrawRegion take a BrushSource instead of a Brush2, giving a second set
    /// of shape methods.
    /// </summary>
    public abstract void DrawPolylineF(BrushSource brush, PointF[] points);

    public abstract void DrawPolyline(BrushSource brush, Point[] points);

    public abstract void DrawPolygonFill(BrushSource brush, PointF[] points, System.Drawing.Drawing2D.FillMode fillMode);

    public abstract void DrawPolygonFillInt(BrushSource brush, Point[] points, System.Drawing.Drawing2D.FillMode fillMode);

    public abstract void DrawPolygonTension(BrushSource brush, PointF[] points, System.Drawing.Drawing2D.FillMode fillMode, float tension);

    public abstract void DrawPolygonTensionInt(BrushSource brush, Point[] points, System.Drawing.Drawing2D.FillMode fillMode, float tension);

    public abstract void DrawRectanglePen(BrushSource brush, Rectangle rect);

    public abstract void DrawRectanglePenF(BrushSource brush, RectangleF rect);

    public abstract void DrawArcF(BrushSource brush, float x, float y, float width, float height);

    public abstract void DrawArc(BrushSource brush, int x, int y, int width, int height);

    public abstract void DrawPathPen(BrushSource brush, System.Drawing.Drawing2D.GraphicsPath path);

    public abstract void DrawPieRect(BrushSource brush, Rectangle rect, float startAngle, float sweepAngle);

    public abstract void DrawPieInt(BrushSource brush, int x, int y, int width, int height, int startAngle, int sweepAngle);

    public abstract void DrawPieFloat(BrushSource brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

    public abstract void FillPolygonPen(BrushSource brush, PointF[] points);

    public abstract void FillPolygonPenInt(BrushSource brush, Point[] points);

    public abstract void FillPolygonPenMode(BrushSource brush, Point[] points, System.Drawing.Drawing2D.FillMode fillMode);

    public abstract void FillPolygonPenModeF(BrushSource brush, PointF[] points, System.Drawing.Drawing2D.FillMode fillMode);

    public abstract void FillRectanglePenF(BrushSource brush, RectangleF rect);

    public abstract void FillRectanglePen(BrushSource brush, Rectangle rect);

    public abstract void FillEllipsePen(BrushSource brush, int x, int y, int width, int height);

    public abstract void FillEllipsePenF(BrushSource brush, float x, float y, float width, float height);

    public abstract void DrawRectanglesPen(BrushSource brush, Rectangle[] rects);

    public abstract void DrawRectanglesPenF(BrushSource brush, RectangleF[] rects);

    public abstract void DrawRegion(BrushSource brush, Region region);

    public abstract void Flush(FlushIntention intention);

    /// <summary>
    /// Like FillRegionOnly, takes a Region with no brush argument.
    /// </summary>
    public abstract void FillRegionBrush(Region region);

    public abstract void FillRectangleArea(Rectangle rect);

    public abstract bool IsVisiblePoint(PointF point);

    public abstract bool IsVisibleRectF(float x, float y, float width, float height);

    public abstract bool IsVisibleRect(int x, int y, int width, int height);

    /// <summary>
    /// Returns one Region per array entry rather than a single size.
    /// </summary>
    public abstract Region[] MeasureCharacterRanges(string text, Font font, RectangleF layoutRect, StringFormat2 format);

    public abstract SizeF MeasureString(string text, Font font);

    public abstract SizeF MeasureStringSize(string text, Font font, SizeF layoutArea);

    public abstract SizeF MeasureStringWidth(string text, Font font, int width);

    public abstract SizeF MeasureStringFormat(string text, Font font, SizeF layoutArea, StringFormat2 format);

    public abstract SizeF MeasureStringWidthFormat(string text, Font font, int width, StringFormat2 format);

    public abstract SizeF MeasureStringPoint(string text, Font font, PointF origin, StringFormat2 format);

    /// <summary>
    /// Besides the returned size, reports two counts through out parameters.
    /// </summary>
    public abstract SizeF MeasureStringLines(string text, Font font, SizeF layoutArea, StringFormat2 format, out int charactersFitted, out int linesFilled);

    /// <summary>
    /// The Order variants add a MatrixOrder; the others take none.
    /// </summary>
    public abstract void MultiplyTransform(Matrix matrix);

    public abstract void MultiplyTransformOrder(Matrix matrix, MatrixOrder order);

    public abstract void RotateTransform(float angle);

    public abstract void RotateTransformOrder(float angle, MatrixOrder order);

    public abstract void ScaleTransformOrder(float sx, float sy, MatrixOrder order);

    public abstract void SetClipRectangleF(RectangleF rect);

    public abstract void SetClipPath(System.Drawing.Drawing2D.GraphicsPath path);

    public abstract void SetClipRect(Rectangle rect);

    /// <summary>
    /// Clip can be taken from another wrapper, optionally combined through a CombineMode.
    /// </summary>
    public abstract void SetClipGraphics(GraphicsWrapper graphics);

    public abstract void SetClipRegion(Region region);

    public abstract void SetClipCombine(GraphicsWrapper graphics, System.Drawing.Drawing2D.CombineMode combineMode);

    public abstract void IntersectClipRect(Rectangle rect, System.Drawing.Drawing2D.CombineMode combineMode);

    public abstract void IntersectClipRectF(RectangleF rect, System.Drawing.Drawing2D.CombineMode combineMode);

    public abstract void IntersectClipRegion(Region region, System.Drawing.Drawing2D.CombineMode combineMode);

    public abstract void IntersectClipPath(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Drawing2D.CombineMode combineMode);

    /// <summary>
    /// Both return void, so any converted coordinates can only come back through the passed array.
    /// </summary>
    public abstract void TransformPointsF(System.Drawing.Drawing2D.CoordinateSpace destSpace, System.Drawing.Drawing2D.CoordinateSpace srcSpace, PointF[] points);

    public abstract void TransformPoints(System.Drawing.Drawing2D.CoordinateSpace destSpace, System.Drawing.Drawing2D.CoordinateSpace srcSpace, Point[] points);

    public abstract void TranslateTransform(float dx, float dy);

    public abstract void ScaleTransform(float sx, float sy);

    public abstract void TranslateTransformOrder(float dx, float dy, MatrixOrder order);

    public abstract void SetCompositingMode(CompositingMode mode);

    public abstract void SetCompositingQuality(CompositingQuality quality);

    public abstract void SetInterpolationMode(InterpolationMode mode);

    public abstract void ResetClipScale(float value);

    public abstract void SetPageUnit(GraphicsUnit unit);

    public abstract void SetPixelOffsetMode(PixelOffsetMode mode);

    public abstract void SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode mode);

    public abstract void SetClipInt(int value);

    public abstract void SetTextRenderingHint(TextRenderingHint hint);

    public abstract void ResetTransformMatrix(Matrix matrix);

    /// <summary>
    /// Twelve overloads, each taking a ProfileWriter and a Graphics.EnumerateMetafileProc callback,
    /// with the destination given as points, a point or a rectangle, optionally with a source
    /// rectangle and GraphicsUnit.
    /// </summary>
    public abstract void EnumerateMetafilePointsF(ProfileWriter image, PointF[] destPoints, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePoints(ProfileWriter image, Point[] destPoints, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePoint(ProfileWriter image, Point destPoint, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePointF(ProfileWriter image, PointF destPoint, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafileRect(ProfileWriter image, Rectangle destRect, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafileRectF(ProfileWriter image, RectangleF destRect, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePointRect(ProfileWriter image, Point destPoint, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePointRectF(ProfileWriter image, PointF destPoint, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePointsRect(ProfileWriter image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafilePointsRectF(ProfileWriter image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafileRectRect(ProfileWriter image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

    public abstract void EnumerateMetafileRectRectF(ProfileWriter image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit, Graphics.EnumerateMetafileProc callback);

    /// <summary>
    /// Protected so only subclasses construct instances; other code gets one through FromImage.
    /// </summary>
    protected GraphicsWrapper()
    {
    }

    /// <summary>
    /// <para>creates a new graphics wrapper from the specified image.</para>
    /// </summary>
    /// <param name="image">the image from which to create the new graphics wrapper.</param>
    /// <returns>this method returns the new graphics wrapper for the specified image.</returns>
    /// <exception cref="System.ArgumentNullException">image is null</exception>
    public static GraphicsWrapper FromImage(ProfileWriter image)
    {
        // Checked before dereferencing, so a null image gives ArgumentNullException with no
        // message.
        if (image == null)
        {
            throw new System.ArgumentNullException();
        }

        // The concrete subclass returned is whatever this ProfileWriter's CreateGraphics produces.
        return image.CreateGraphics();
    }
}
