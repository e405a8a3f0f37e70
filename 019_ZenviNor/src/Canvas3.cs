/*
 * Declares an abstract drawing surface. Outlines take a TransformHolder, most fills and all text
 * take a ManagedResource, and images take an ImageLoaderBase. Most calls come in both integer and
 * floating-point forms. Alongside drawing it declares clip, transform and measurement members and
 * paired Get/Set state members, all abstract, so every behavior lives in subclasses. The one
 * concrete member, CreateFrom, obtains a canvas from a loader rather than building one.
 */
using System;
/// <summary>
/// Every member but CreateFrom is abstract, so a concrete subclass must override all of them, and a
/// member added here must be implemented in each existing subclass before that subclass compiles.
/// </summary>
internal abstract class Canvas3 : IDisposable
{
	/// <summary>
	/// Abstract Dispose satisfies IDisposable, so any canvas can sit in a using block, while each
	/// subclass decides what disposal releases.
	/// </summary>
	public abstract void Dispose();
	public abstract void SetColor(Color2 boxBounds);
	/// <summary>
	/// Only the last two CopyFromScreen overloads accept ExtraOptions, so a caller that needs that
	/// option must use the two-point or four-int form that takes it.
	/// </summary>
	public abstract void CopyFromScreen(IntPoint first, IntPoint second, PixelPoint xForm);
	public abstract void CopyFromScreen(IntPoint first, IntPoint second, PixelPoint xForm, ExtraOptions format);
	public abstract void CopyFromScreen(int left, int bottom, int right, int top, PixelPoint xForm, ExtraOptions format);
	/// <summary>
	/// The rectangle DrawArc overloads take start and sweep angles as floats, while the coordinate
	/// overloads below take six coordinates and no angle, so the two groups are not
	/// interchangeable.
	/// </summary>
	public abstract void DrawArc(TransformHolder pen, IntRectangle boxBoundsPointFloat, float startAngle, float sweepAngle);
	public abstract void DrawArc(TransformHolder pen, FloatRect boxBoundsPoint, float startAngle, float sweepAngle);
	public abstract void DrawArc(TransformHolder pen, int startX, int startY, int endX, int endY, int arcStartPointX, int arcStartPointY);
	public abstract void DrawArc(TransformHolder pen, float startX, float startY, float endX, float endY, float arcStartPointX, float arcStartPoinY);
	/// <summary>
	/// The point and coordinate DrawBezier overloads list the same four positions in the same
	/// order, so a subclass can forward the coordinate form to the point form by pairing
	/// consecutive x and y values.
	/// </summary>
	public abstract void DrawBezier(TransformHolder pen, Offset2D arcStartPointF, Offset2D arcEndPointF, Offset2D firstControlPointF, Offset2D secondControlPointF);
	public abstract void DrawBezier(TransformHolder pen, IntPoint arcStartPoint, IntPoint arcEndPoint, IntPoint firstControlPoint, IntPoint secondControlPoint);
	public abstract void DrawBezier(TransformHolder pen, float arcStartPointX, float arcStartPointY, float arcEndPointX, float arcEndPointY, float firstControlPointX, float firstControlPointY, float secondControlPointX, float secondControlPointY);
	public abstract void DrawBeziers(TransformHolder pen, IntPoint[] points);
	public abstract void DrawBeziers(TransformHolder pen, Offset2D[] points);
	/// <summary>
	/// The four-argument DrawClosedCurve forms add fillRuleConstant and a PolygonFillMode; the
	/// shorter forms leave both to the subclass.
	/// </summary>
	public abstract void DrawClosedCurve(TransformHolder pen, Offset2D[] points);
	public abstract void DrawClosedCurve(TransformHolder pen, IntPoint[] points);
	public abstract void DrawClosedCurve(TransformHolder pen, IntPoint[] points, float fillRuleConstant, PolygonFillMode fillMode);
	public abstract void DrawClosedCurve(TransformHolder pen, Offset2D[] points, float fillRuleConstant, PolygonFillMode fillMode);
	public abstract void DrawCurve(TransformHolder pen, IntPoint[] points);
	public abstract void DrawCurve(TransformHolder pen, Offset2D[] points);
	public abstract void DrawCurve(TransformHolder pen, Offset2D[] points, float fillRuleConstant);
	public abstract void DrawCurve(TransformHolder pen, IntPoint[] points, float fillRuleConstant);
	/// <summary>
	/// The alpha and increment form without fillRuleConstant exists only for Offset2D, while the
	/// forms with fillRuleConstant cover both point types.
	/// </summary>
	public abstract void DrawCurve(TransformHolder pen, Offset2D[] points, int alpha, int increment);
	public abstract void DrawCurve(TransformHolder pen, IntPoint[] points, int alpha, int increment, float fillRuleConstant);
	public abstract void DrawCurve(TransformHolder pen, Offset2D[] points, int alpha, int increment, float fillRuleConstant);
	public abstract void DrawEllipse(TransformHolder pen, IntRectangle boxPoints);
	public abstract void DrawEllipse(TransformHolder pen, FloatRect boxPoints);
	public abstract void DrawEllipse(TransformHolder pen, int left, int top, int right, int bottom);
	public abstract void DrawEllipse(TransformHolder pen, float left, float top, float right, float bottom);
	/// <summary>
	/// Icons and bitmaps draw from a DataBuffer2, whereas the DrawImage family draws from an
	/// ImageLoaderBase, the same type that CreateFrom turns into a canvas.
	/// </summary>
	public abstract void DrawIcon(DataBuffer2 brush, IntRectangle boxHollowRectBoundsPoint);
	public abstract void DrawIcon(DataBuffer2 brush, int xNodesCount, int yNodesCount);
	public abstract void DrawBitmap(DataBuffer2 brush, IntRectangle boxPoint);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntPoint point);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, Offset2D pointF);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntPoint[] points);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, Offset2D[] points);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntRectangle point);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, FloatRect point);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, int x, int y);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, float x, float y);
	/// <summary>
	/// From here DrawImage takes a UnitKind after the geometry, and the longest forms also take an
	/// ElementHandle last; RenderImage below mirrors these shapes but ends with a RenderVisitor
	/// instead.
	/// </summary>
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntRectangle arcStartPoint, IntRectangle arcEndPoint, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, FloatRect arcStartPointF, FloatRect arcEndPointF, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntPoint[] points, IntRectangle arcEndPoint, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, Offset2D[] points, FloatRect arcEndPointF, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntPoint[] points, IntRectangle arcEndPoint, UnitKind textBrush, ElementHandle brush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, Offset2D[] points, FloatRect arcEndPointF, UnitKind textBrush, ElementHandle brush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, int left, int top, int right, int bottom);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, float left, float top, float right, float bottom);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, int left, int top, IntRectangle arcEndPoint, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, float left, float top, FloatRect arcEndPointF, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntRectangle boxNode, int left, int top, int right, int bottom, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntRectangle boxNode, float left, float top, float right, float bottom, UnitKind textBrush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntRectangle boxNode, int left, int top, int right, int bottom, UnitKind textBrush, ElementHandle brush);
	public abstract void DrawImage(ImageLoaderBase gdiGraphics, IntRectangle boxNode, float left, float top, float right, float bottom, UnitKind textBrush, ElementHandle brush);
	/// <summary>
	/// DrawImageUnscaled has integer geometry forms only.
	/// </summary>
	public abstract void DrawImageUnscaled(ImageLoaderBase gdiGraphics, IntPoint point);
	public abstract void DrawImageUnscaled(ImageLoaderBase gdiGraphics, IntRectangle point);
	public abstract void DrawImageUnscaled(ImageLoaderBase gdiGraphics, int x, int y);
	public abstract void DrawImageUnscaled(ImageLoaderBase gdiGraphics, int left, int top, int right, int bottom);
	public abstract void FillRegion(ImageLoaderBase gdiGraphics, IntRectangle boxTextNode);
	/// <summary>
	/// The four-number DrawLine forms give the coordinates in the same order as the two-point
	/// forms: x then y of the first point, then x then y of the second.
	/// </summary>
	public abstract void DrawLine(TransformHolder pen, Offset2D pointPenRightBottom, Offset2D pointPenStartPoint);
	public abstract void DrawLine(TransformHolder pen, IntPoint Point_PenRightBottom, IntPoint pointPenStartPoint);
	public abstract void DrawLine(TransformHolder pen, int pointRightBottomX, int pointRightBottomY, int Point_PenStartPointX, int Point_PenStartPointY);
	public abstract void DrawLine(TransformHolder pen, float pointRightBottomX, float pointRightBottomY, float Point_PenStartPointX, float Point_PenStartPointY);
	public abstract void DrawLines(TransformHolder pen, Offset2D[] points);
	public abstract void DrawLines(TransformHolder pen, IntPoint[] points);
	/// <summary>
	/// DrawShape outlines a PathBuilder5 with a TransformHolder, and DrawShapeIn takes the same
	/// path type with a ManagedResource, matching the outline and fill split used throughout.
	/// </summary>
	public abstract void DrawShape(TransformHolder pen, PathBuilder5 graphicsPaths);
	public abstract void DrawPie(TransformHolder pen, IntRectangle boxPointF, float fillRuleConstant, float angle);
	public abstract void DrawPie(TransformHolder pen, FloatRect boxPointF, float fillRuleConstant, float angle);
	public abstract void DrawPie(TransformHolder pen, float x, float y, float width, float height, float fillRuleConstant, float angle);
	/// <summary>
	/// Unlike the other DrawPie overloads, this one takes its last two values as ints.
	/// </summary>
	public abstract void DrawPie(TransformHolder pen, int x, int y, int width, int height, int fillRuleConstant, int angle);
	public abstract void DrawPolygon(TransformHolder pen, IntPoint[] boxLinePoints);
	public abstract void DrawPolygon(TransformHolder pen, Offset2D[] boxLinePointsF);
	/// <summary>
	/// DrawRectangle has no single FloatRect form; float callers use the four-float overload,
	/// although DrawRectangles does accept a FloatRect array.
	/// </summary>
	public abstract void DrawRectangle(TransformHolder pen, IntRectangle boxLinePoint);
	public abstract void DrawRectangle(TransformHolder pen, float startPointX, float startPointY, float endPointX, float endPointY);
	public abstract void DrawRectangle(TransformHolder pen, int startPointX, int startPointY, int endPointX, int endPointY);
	public abstract void DrawRectangles(TransformHolder pen, FloatRect[] boxPoints);
	public abstract void DrawRectangles(TransformHolder pen, IntRectangle[] boxPoints);
	/// <summary>
	/// DrawString paints with a ManagedResource, the type the Fill methods take. Its LayoutState
	/// overloads match the MeasureString forms below, so text can be measured with the same format
	/// it is drawn with.
	/// </summary>
	public abstract void DrawString(string text, TextFont font, ManagedResource brushPaint, FloatRect pointF);
	public abstract void DrawString(string text, TextFont font, ManagedResource brushPaint, Offset2D pointF);
	public abstract void DrawString(string text, TextFont font, ManagedResource brushPaint, Offset2D pointF, LayoutState format);
	public abstract void DrawString(string text, TextFont font, ManagedResource brushPaint, FloatRect pointF, LayoutState format);
	public abstract void DrawString(string text, TextFont font, ManagedResource brushPaint, float x, float y);
	public abstract void DrawString(string text, TextFont font, ManagedResource brushPaint, float x, float y, LayoutState format);
	/// <summary>
	/// CacheKey4 is returned only by the BeginContainer overloads and accepted only by
	/// SetClipRegion, so within this class a value from BeginContainer has just this one place to
	/// go back in.
	/// </summary>
	public abstract void SetClipRegion(CacheKey4 graphicPath);
	public abstract CacheKey4 BeginContainer();
	public abstract CacheKey4 BeginContainer(IntRectangle boundsPointF, IntRectangle aroundBoundsPointF, UnitKind brush);
	public abstract CacheKey4 BeginContainer(FloatRect boundsPointF, FloatRect aroundBoundsPointF, UnitKind brush);
	/// <summary>
	/// GetPen returns the same ResourceKey4 type that SetPen takes, so a value read before a change
	/// can be passed back afterwards.
	/// </summary>
	public abstract ResourceKey4 GetPen();
	public abstract void SetPen(ResourceKey4 gdiContext);
	public abstract void SetImageData(byte[] iccProfile);
	/// <summary>
	/// Clip edits take either a StoreHandle or a rectangle; GetClip returns a StoreHandle, so the
	/// current clip can be fed into these or into SetClip with a Brushes value.
	/// </summary>
	public abstract void ExcludeClip(IntRectangle boxSize);
	public abstract void ExcludeClip(StoreHandle region);
	/// <summary>
	/// FillClosedCurve grows first by a PolygonFillMode and then by a float boundaryLimit, and each
	/// step exists for both point types.
	/// </summary>
	public abstract void FillClosedCurve(ManagedResource brush, Offset2D[] pointsF);
	public abstract void FillClosedCurve(ManagedResource brush, IntPoint[] points);
	public abstract void FillClosedCurve(ManagedResource brush, Offset2D[] pointsF, PolygonFillMode mode);
	public abstract void FillClosedCurve(ManagedResource brush, IntPoint[] points, PolygonFillMode mode);
	public abstract void FillClosedCurve(ManagedResource brush, Offset2D[] pointsF, PolygonFillMode mode, float boundaryLimit);
	public abstract void FillClosedCurve(ManagedResource brush, IntPoint[] points, PolygonFillMode mode, float boundaryLimit);
	public abstract void FillEllipse(ManagedResource brush, IntRectangle boxTextBoundsPointF);
	public abstract void FillEllipse(ManagedResource brush, FloatRect boxTextBoundsPoint);
	public abstract void FillEllipse(ManagedResource brush, float x, float y, float w, float h);
	public abstract void FillEllipse(ManagedResource brush, int x, int y, int w, int h);
	public abstract void DrawShapeIn(ManagedResource brush, PathBuilder5 graphicsPaths);
	public abstract void FillPie(ManagedResource brush, IntRectangle pointF, float width, float height);
	public abstract void FillPie(ManagedResource brush, int x, int y, int width, int height, int startAngle, int sweepAngle);
	public abstract void FillPie(ManagedResource brush, float x, float y, float width, float height, float startAngle, float sweepAngle);
	public abstract void FillPolygon(ManagedResource brush, Offset2D[] pointsF);
	public abstract void FillPolygon(ManagedResource brush, IntPoint[] points);
	public abstract void FillPolygon(ManagedResource brush, IntPoint[] points, PolygonFillMode mode);
	public abstract void FillPolygon(ManagedResource brush, Offset2D[] pointsF, PolygonFillMode mode);
	public abstract void FillRectangle(ManagedResource brush, FloatRect boxPoint);
	public abstract void FillRectangle(ManagedResource brush, IntRectangle boxPointF);
	public abstract void FillRectangle(ManagedResource brush, int x, int y, int width, int height);
	public abstract void FillRectangle(ManagedResource brush, float x, float y, float width, float height);
	public abstract void FillRectangles(ManagedResource brush, IntRectangle[] boxPointsF);
	public abstract void FillRectangles(ManagedResource brush, FloatRect[] boxPoints);
	public abstract void TransformIn(ManagedResource brush, StoreHandle region);
	/// <summary>
	/// Commit has a no-argument form and a Batch form; Flush and EndFrame are separate members, and
	/// nothing here fixes an order among them.
	/// </summary>
	public abstract void Commit();
	public abstract void Commit(Batch ChangeBy);
	public abstract Color2 ConvertColor(Color2 source);
	public abstract void IntersectClip(StoreHandle boxNodeRect);
	public abstract void IntersectClip(FloatRect boxNodeRectPoint);
	public abstract void IntersectClip(IntRectangle boxNodeRectPoint);
	/// <summary>
	/// IsVisible answers for a point or a rectangle in struct, int and float forms, which makes
	/// eight overloads that a subclass has to keep consistent.
	/// </summary>
	public abstract bool IsVisible(IntPoint node);
	public abstract bool IsVisible(FloatRect nodeBoundPointF);
	public abstract bool IsVisible(Offset2D node);
	public abstract bool IsVisible(IntRectangle node);
	public abstract bool IsVisible(float xNode, float yNode);
	public abstract bool IsVisible(int x, int y);
	public abstract bool IsVisible(float x, float y, float width, float height);
	public abstract bool IsVisible(int x, int y, int width, int height);
	public abstract StoreHandle[] MeasureCharacters(string text, TextFont font, FloatRect layoutRectangle, LayoutState stringFormat);
	public abstract FloatPoint MeasureString(string text, TextFont font);
	public abstract FloatPoint MeasureString(string text, TextFont font, FloatPoint size);
	public abstract FloatPoint MeasureString(string text, TextFont font, int width);
	public abstract FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, LayoutState stringFormat);
	public abstract FloatPoint MeasureString(string text, TextFont font, int width, LayoutState stringFormat);
	public abstract FloatPoint MeasureString(string text, TextFont font, Offset2D origin, LayoutState stringFormat);
	/// <summary>
	/// Both out parameters must be assigned on every return path, as the language requires for out,
	/// including for empty text.
	/// </summary>
	public abstract FloatPoint MeasureString(string text, TextFont font, FloatPoint size, LayoutState stringFormat, out int charactersFitted, out int linesFilled);
	/// <summary>
	/// MultiplyTransform, RotateTransform, ScaleTransform and TranslateTransform each pair a form
	/// without MatrixOrder with one that takes it; the order the short form uses is left to the
	/// subclass.
	/// </summary>
	public abstract void MultiplyTransform(AffineMatrix8 matrix);
	public abstract void MultiplyTransform(AffineMatrix8 matrix, MatrixOrder order);
	public abstract void Flush();
	public abstract void EndFrame();
	public abstract void RotateTransform(float angle);
	public abstract void RotateTransform(float angle, MatrixOrder order);
	public abstract void ScaleTransform(float pointX, float pointY);
	public abstract void ScaleTransform(float pointX, float pointY, MatrixOrder order);
	/// <summary>
	/// SetClip has one-argument forms and forms with a Brushes value. A StoreHandle is accepted
	/// only together with Brushes, and another Canvas3 can be the source in either group.
	/// </summary>
	public abstract void SetClip(FloatRect BoxPointF);
	public abstract void SetClip(PathBuilder5 Path);
	public abstract void SetClip(IntRectangle Text);
	public abstract void SetClip(Canvas3 Brush);
	public abstract StoreHandle GetClip();
	public abstract void SetMatrix(StoreHandle boundingBox);
	public abstract void SetClip(Canvas3 Brush, Brushes Clipview);
	public abstract void SetClip(IntRectangle Text, Brushes Clipview);
	public abstract void SetClip(FloatRect BoxPointF, Brushes Clipview);
	public abstract void SetClip(StoreHandle projectedBoundingBox, Brushes Clipview);
	public abstract void SetClip(PathBuilder5 Node, Brushes Clipview);
	/// <summary>
	/// TransformPoints returns nothing, so any result can come back only through the passed array
	/// or through the canvas state.
	/// </summary>
	public abstract void TransformPoints(Anchor2 pContainer, Anchor2 nContainer, Offset2D[] boundsF);
	public abstract void TransformPoints(Anchor2 pContainer, Anchor2 nContainer, IntPoint[] bounds);
	public abstract void TranslateClip(int pointX, int pointY);
	public abstract void TranslateClip(float pointX, float pointY);
	public abstract void TranslateTransform(float dx, float dy);
	public abstract void TranslateTransform(float dx, float dy, MatrixOrder order);
	/// <summary>
	/// GetBrush and GetFillBrush both return FloatRect and have no setter at this level.
	/// </summary>
	public abstract FloatRect GetBrush();
	public abstract AlignmentKind GetFont();
	public abstract void SetFont(AlignmentKind pTracker);
	public abstract Brush7 GetPalette();
	public abstract void SetPalette(Brush7 Creator);
	/// <summary>
	/// Width, height, IsClipEmpty and IsAntialiased are read-only here.
	/// </summary>
	public abstract float GetWidth();
	public abstract float GetHeight();
	public abstract Clip GetStringFormat();
	public abstract void SetStringFormat(Clip format);
	public abstract bool IsClipEmpty();
	public abstract bool IsAntialiased();
	public abstract float GetDpi();
	public abstract void SetDpi(float angle);
	public abstract UnitKind GetUnit();
	public abstract void SetUnit(UnitKind unit);
	public abstract HintMode GetSmoothing();
	public abstract void SetSmoothing(HintMode Holder);
	public abstract IntPoint GetLocation();
	public abstract void SetLocation(IntPoint boundsOrigin);
	public abstract Image2 GetTextRenderer();
	public abstract void SetTextRenderer(Image2 renderer);
	/// <summary>
	/// No range is declared for alpha, so its bounds are whatever the subclass enforces.
	/// </summary>
	public abstract int GetAlpha();
	public abstract void SetAlpha(int length);
	public abstract ColorMatrix3 GetCompositing();
	public abstract void SetCompositing(ColorMatrix3 Data);
	/// <summary>
	/// GetTransform and SetTransformMatrix exchange an AffineMatrix8, the same type
	/// MultiplyTransform takes.
	/// </summary>
	public abstract AffineMatrix8 GetTransform();
	public abstract void SetTransformMatrix(AffineMatrix8 Transform);
	public abstract FloatRect GetFillBrush();
	/// <summary>
	/// Every RenderImage overload ends with a RenderVisitor, and unlike DrawImage it has no bare
	/// int or float coordinate forms.
	/// </summary>
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, Offset2D[] pointsF, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, IntPoint[] points, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, IntPoint point, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, Offset2D pointF, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, IntRectangle node, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, FloatRect point, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, IntPoint arcStartPoint, IntRectangle arcEndPoint, UnitKind brush, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, Offset2D arcStartPointF, FloatRect arcEndPointF, UnitKind brush, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, IntPoint[] points, IntRectangle arcEndPoint, UnitKind brush, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, Offset2D[] points, FloatRect arcEndPointF, UnitKind brush, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, IntRectangle arcStartPoint, IntRectangle arcEndPoint, UnitKind brush, RenderBridge.RenderVisitor options);
	public abstract void RenderImage(ImageLoaderBase gdiGraphics, FloatRect arcStartPointF, FloatRect arcEndPointF, UnitKind brush, RenderBridge.RenderVisitor options);
	/// <summary>
	/// A null loader throws ArgumentNullException without a parameter name. Otherwise the method
	/// returns whatever loader.GetMatrix() yields, so the loader, not this factory, picks the
	/// concrete subclass.
	/// </summary>
	public static Canvas3 CreateFrom(ImageLoaderBase loader)
	{
		if (loader == null)
		{
			throw new ArgumentNullException();
		}
		return loader.GetMatrix();
	}
}
