/*
 * Declares a disposable drawing-context contract: state accessors, stroke and fill calls, image
 * and text output, measurement, clipping, transforms, and calls that pair a MetafileImage with a
 * RenderBridge.RenderVisitor callback. Most operations are overload families that repeat one call
 * over integer (IntPoint, IntRectangle) and floating (Offset2D, FloatRect) geometry. Their longer
 * forms add tension, fill mode, unit, state or callback arguments. Opaque types link members:
 * StoreHandle serves as both transform and clip region, IntHolder2 joins GetGraphicsState to
 * RestoreState, and IndexWrapper joins MeasureLayout to ApplyLayout. Because it is an IDisposable,
 * a context used in a using block is disposed when the block exits.
 */
using System;

/// <summary>
/// Drawing surface with state, drawing, filling, clipping and transform operations.
/// </summary>
internal interface IGraphicsContext2 : IDisposable
{
    /// <summary>
    /// Each getter returns the same type its setter takes, so a value read before a change can be
    /// passed back later to put the earlier setting back.
    /// </summary>
    Brush7 GetPen();

    void SetPen(Brush7 pen);

    AlignmentKind GetBrush();

    void SetBrush(AlignmentKind brush);

    /// <summary>
    /// Besides this pair, StoreHandle also appears in MultiplyTransform, PushTransform, the moded
    /// SetClip, ExcludeClip, and as the element type MeasureCharacterRanges returns.
    /// </summary>
    StoreHandle GetTransform();

    void SetTransform(StoreHandle transform);

    /// <summary>
    /// GetClip and GetClipBounds both report a FloatRect; the clip itself is changed only through
    /// the SetClip, ExcludeClip and ResetClip overloads.
    /// </summary>
    FloatRect GetClip();

    bool IsClipEmpty();

    FloatRect GetClipBounds();

    /// <summary>
    /// IsAntiAlias, GetOpacity and GetScale have no matching setter anywhere in this interface, so
    /// callers can only read them here.
    /// </summary>
    bool IsAntiAlias();

    float GetOpacity();

    float GetScale();

    Clip GetFont();

    void SetFont(Clip font);

    float GetLineWidth();

    void SetLineWidth(float width);

    UnitKind GetStringFormat();

    void SetStringFormat(UnitKind format);

    HintMode GetIcon();

    void SetIcon(HintMode icon);

    IntPoint GetOrigin();

    void SetOrigin(IntPoint origin);

    Image2 GetImage();

    void SetImage(Image2 image);

    /// <summary>
    /// Quality is a plain int, and the signature sets no range, so any limits on it belong to the
    /// implementation.
    /// </summary>
    int GetQuality();

    void SetQuality(int quality);

    ColorMatrix3 GetColorMatrix();

    void SetColorMatrix(ColorMatrix3 matrix);

    /// <summary>
    /// Region state is an AffineMatrix8, the same type that both SetClipRegion overloads take.
    /// </summary>
    AffineMatrix8 GetRegion();

    void SetRegion(AffineMatrix8 region);

    /// <summary>
    /// The DrawCurve overloads give the endpoints either as two IntPoint values or as four ints,
    /// then a PixelPoint; the shortest form omits ExtraOptions.
    /// </summary>
    void DrawCurve(IntPoint start, IntPoint end, PixelPoint point);

    void DrawCurve(int x1, int y1, int x2, int y2, PixelPoint point, ExtraOptions options);

    void DrawCurve(IntPoint start, IntPoint end, PixelPoint point, ExtraOptions options);

    void ApplyMatrix(Color2 color);

    /// <summary>
    /// Both DrawRectangle overloads carry startAngle and sweepAngle, as DrawEllipse does; the float
    /// form spells the FloatRect out as x, y, width and height.
    /// </summary>
    void DrawRectangle(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle);

    void DrawRectangle(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

    void DrawBezier(Pen4 pen, Offset2D pt1, Offset2D pt2, Offset2D pt3, Offset2D pt4);

    void DrawBezier(Pen4 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);

    void DrawBeziers(Pen4 pen, Offset2D[] points);

    void DrawBeziers(Pen4 pen, IntPoint[] points);

    /// <summary>
    /// DrawCurves pairs each point type with a short form and a long form. The long form adds
    /// tension followed by PolygonFillMode, in that order.
    /// </summary>
    void DrawCurves(Pen4 pen, Offset2D[] points, float tension, PolygonFillMode fillMode);

    void DrawCurves(Pen4 pen, Offset2D[] points);

    void DrawCurves(Pen4 pen, IntPoint[] points, float tension, PolygonFillMode fillMode);

    void DrawCurves(Pen4 pen, IntPoint[] points);

    void DrawPolygon(Pen4 pen, Offset2D[] points);

    void DrawPolygon(Pen4 pen, IntPoint[] points);

    void DrawPolygon(Pen4 pen, IntPoint[] points, float tension);

    /// <summary>
    /// The offset and count ints are not tied to points.Length by the signature, so bounds rules
    /// for them are the implementation's.
    /// </summary>
    void DrawPolygon(Pen4 pen, Offset2D[] points, int offset, int count);

    void DrawPolygon(Pen4 pen, Offset2D[] points, int offset, int count, float tension);

    void DrawPolygon(Pen4 pen, IntPoint[] points, int offset, int count, float tension);

    void DrawPolygon(Pen4 pen, Offset2D[] points, float tension);

    /// <summary>
    /// FillRectangle and the Draw calls take a Pen4, while FillRect, FillEllipse, FillPath, FillPie
    /// and the FillClosedCurve calls take a DisposableResource, so each group needs its own
    /// argument type.
    /// </summary>
    void FillRectangle(Pen4 pen, FloatRect rect);

    void FillRectangle(Pen4 pen, float x, float y, float width, float height);

    void DrawBitmap(DataBuffer2 buffer, int x, int y);

    void DrawBitmap(DataBuffer2 buffer, IntRectangle rect);

    void DrawBitmapScaled(DataBuffer2 buffer, IntRectangle rect);

    /// <summary>
    /// The DrawImage overloads differ in how the destination is given (int or float position,
    /// point, point array or rectangle) and in whether a source rectangle with a UnitKind, and then
    /// a GraphicsState2, follow.
    /// </summary>
    void DrawImage(Canvas2 image, int x, int y);

    void DrawImage(Canvas2 image, float x, float y);

    void DrawImage(Canvas2 image, IntPoint point);

    void DrawImage(Canvas2 image, IntPoint[] points);

    void DrawImage(Canvas2 image, Offset2D point);

    void DrawImage(Canvas2 image, Offset2D[] points);

    void DrawImage(Canvas2 image, int x, int y, int width, int height);

    void DrawImage(Canvas2 image, IntRectangle rect);

    void DrawImage(Canvas2 image, FloatRect rect);

    void DrawImage(Canvas2 image, float x, float y, float width, float height);

    void DrawImage(Canvas2 image, int x, int y, IntRectangle srcRect, UnitKind unit);

    void DrawImage(Canvas2 image, float x, float y, FloatRect srcRect, UnitKind unit);

    void DrawImage(Canvas2 image, Offset2D[] points, FloatRect srcRect, UnitKind unit);

    void DrawImage(Canvas2 image, IntPoint[] points, IntRectangle srcRect, UnitKind unit);

    void DrawImage(Canvas2 image, IntPoint[] points, IntRectangle srcRect, UnitKind unit, GraphicsState2 state);

    void DrawImage(Canvas2 image, Offset2D[] points, FloatRect srcRect, UnitKind unit, GraphicsState2 state);

    void DrawImage(Canvas2 image, IntRectangle destRect, IntRectangle srcRect, UnitKind unit);

    void DrawImage(Canvas2 image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind unit, GraphicsState2 state);

    void DrawImage(Canvas2 image, FloatRect destRect, FloatRect srcRect, UnitKind unit);

    void DrawImage(Canvas2 image, IntRectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, UnitKind unit);

    void DrawImage(Canvas2 image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind unit);

    void DrawImage(Canvas2 image, IntRectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, UnitKind unit, GraphicsState2 state);

    /// <summary>
    /// DrawImageUnscaled mirrors the destination forms of DrawImage but takes no source rectangle,
    /// unit or state.
    /// </summary>
    void DrawImageUnscaled(Canvas2 image, int x, int y);

    void DrawImageUnscaled(Canvas2 image, IntPoint point);

    void DrawImageUnscaled(Canvas2 image, IntRectangle rect);

    void DrawImageUnscaled(Canvas2 image, int x, int y, int width, int height);

    void DrawImageThumbnail(Canvas2 image, IntRectangle rect);

    void DrawLine(Pen4 pen, IntPoint pt1, IntPoint pt2);

    void DrawLine(Pen4 pen, int x1, int y1, int x2, int y2);

    void DrawLine(Pen4 pen, Offset2D pt1, Offset2D pt2);

    void DrawLine(Pen4 pen, float x1, float y1, float x2, float y2);

    void DrawPolyline(Pen4 pen, Offset2D[] points);

    void DrawPolyline(Pen4 pen, IntPoint[] points);

    /// <summary>
    /// FillWithColor pairs a Pen4 with a PathBuilder5, whereas FillPath pairs a DisposableResource
    /// with the same path type.
    /// </summary>
    void FillWithColor(Pen4 pen, PathBuilder5 path);

    void DrawEllipse(Pen4 pen, FloatRect rect, float startAngle, float sweepAngle);

    void DrawEllipse(Pen4 pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

    void FillPolygon(Pen4 pen, IntPoint[] points);

    void FillPolygon(Pen4 pen, Offset2D[] points);

    void FillRectangle(Pen4 pen, int x, int y, int width, int height);

    void FillRectangle(Pen4 pen, IntRectangle rect);

    /// <summary>
    /// FillRectangle2 has the same parameter list as the float FillRectangle overload; C# allows
    /// both declarations only because their names differ.
    /// </summary>
    void FillRectangle2(Pen4 pen, float x, float y, float width, float height);

    void DrawRectangles(Pen4 pen, FloatRect[] rects);

    void DrawRectangles(Pen4 pen, IntRectangle[] rects);

    /// <summary>
    /// The DrawString forms place text either in a FloatRect layout or at a point given as an
    /// Offset2D or two floats, each with or without a RenderState3 format.
    /// </summary>
    void DrawString(string text, TextFont font, DisposableResource brush, FloatRect layout);

    void DrawString(string text, TextFont font, DisposableResource brush, Offset2D point);

    void DrawString(string text, TextFont font, DisposableResource brush, Offset2D point, RenderState3 format);

    void DrawString(string text, TextFont font, DisposableResource brush, float x, float y, RenderState3 format);

    void DrawString(string text, TextFont font, DisposableResource brush, float x, float y);

    void DrawString(string text, TextFont font, DisposableResource brush, FloatRect layout, RenderState3 format);

    /// <summary>
    /// Here fillMode comes before tension, while in DrawCurves tension comes first, so positional
    /// arguments are not interchangeable between the two families. FillClosedCurves has no tension
    /// form at all.
    /// </summary>
    void FillClosedCurve(DisposableResource brush, Offset2D[] points, PolygonFillMode fillMode, float tension);

    void FillClosedCurve(DisposableResource brush, Offset2D[] points);

    void FillClosedCurve(DisposableResource brush, Offset2D[] points, PolygonFillMode fillMode);

    void FillClosedCurve(DisposableResource brush, IntPoint[] points);

    void FillClosedCurve(DisposableResource brush, IntPoint[] points, PolygonFillMode fillMode);

    void FillClosedCurve(DisposableResource brush, IntPoint[] points, PolygonFillMode fillMode, float tension);

    void FillEllipse(DisposableResource brush, FloatRect rect);

    void FillEllipse(DisposableResource brush, float x, float y, float width, float height);

    void FillPath(DisposableResource brush, PathBuilder5 path);

    void FillPie(DisposableResource brush, IntRectangle rect, float startAngle, float sweepAngle);

    void FillPie(DisposableResource brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

    /// <summary>
    /// This FillPie overload takes int angles. A call whose arguments are all ints therefore
    /// resolves here rather than to the float-angle overload.
    /// </summary>
    void FillPie(DisposableResource brush, int x, int y, int width, int height, int startAngle, int sweepAngle);

    void FillClosedCurves(DisposableResource brush, Offset2D[] points, PolygonFillMode fillMode);

    void FillClosedCurves(DisposableResource brush, Offset2D[] points);

    void FillClosedCurves(DisposableResource brush, IntPoint[] points);

    void FillClosedCurves(DisposableResource brush, IntPoint[] points, PolygonFillMode fillMode);

    void FillRect(DisposableResource brush, float x, float y, float width, float height);

    void FillRect(DisposableResource brush, FloatRect rect);

    void FillRects(DisposableResource brush, IntRectangle[] rects);

    void FillRects(DisposableResource brush, FloatRect[] rects);

    /// <summary>
    /// MultiplyTransform takes a brush together with the StoreHandle, not the transform alone.
    /// </summary>
    void MultiplyTransform(DisposableResource brush, StoreHandle transform);

    void ResetClip();

    void ResetClip(Batch batch);

    /// <summary>
    /// Every MeasureString overload returns a FloatPoint. The layout bound comes as a FloatPoint
    /// area, an int width, or an Offset2D origin with a RenderState3 format.
    /// </summary>
    FloatPoint MeasureString(string text, TextFont font);

    FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea);

    FloatPoint MeasureString(string text, TextFont font, int width);

    FloatPoint MeasureString(string text, TextFont font, Offset2D origin, RenderState3 format);

    FloatPoint MeasureString(string text, TextFont font, int width, RenderState3 format);

    FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, RenderState3 format);

    /// <summary>
    /// Because charactersFitted and linesFilled are out parameters, every implementation must
    /// assign them before a normal return, and callers need not initialise them.
    /// </summary>
    FloatPoint MeasureString(string text, TextFont font, FloatPoint layoutArea, RenderState3 format, out int charactersFitted, out int linesFilled);

    StoreHandle[] MeasureCharacterRanges(string text, TextFont font, FloatRect layout, RenderState3 format);

    void Save();

    /// <summary>
    /// CopyFromScreen takes source and destination Anchor2 values plus a point array in float or
    /// int form.
    /// </summary>
    void CopyFromScreen(Anchor2 source, Anchor2 destination, Offset2D[] points);

    void CopyFromScreen(Anchor2 source, Anchor2 destination, IntPoint[] points);

    /// <summary>
    /// Translate accepts int or float offsets. Scale, Rotate, SetRotation and SetClipRegion each
    /// pair a short overload with one that adds a MatrixOrder.
    /// </summary>
    void Translate(int dx, int dy);

    void Translate(float dx, float dy);

    void Scale(float sx, float sy);

    void Scale(float sx, float sy, MatrixOrder order);

    /// <summary>
    /// Rotate takes two floats, angle and value, whereas SetRotation takes a single angle.
    /// </summary>
    void Rotate(float angle, float value);

    void Rotate(float angle, float value, MatrixOrder order);

    void SetRotation(float angle);

    void SetRotation(float angle, MatrixOrder order);

    void SetClipRegion(AffineMatrix8 matrix);

    void SetClipRegion(AffineMatrix8 matrix, MatrixOrder order);

    /// <summary>
    /// Each SetClip source (RenderBridge, IntRectangle, FloatRect, PathBuilder5) has one form
    /// without and one form with a Brushes mode; the StoreHandle region form exists only with the
    /// mode.
    /// </summary>
    void SetClip(RenderBridge source);

    void SetClip(RenderBridge source, Brushes mode);

    void SetClip(IntRectangle rect);

    void SetClip(IntRectangle rect, Brushes mode);

    void SetClip(FloatRect rect);

    void SetClip(FloatRect rect, Brushes mode);

    void SetClip(PathBuilder5 path);

    void SetClip(PathBuilder5 path, Brushes mode);

    void SetClip(StoreHandle region, Brushes mode);

    /// <summary>
    /// GetHdc hands out a raw IntPtr. ReleaseHdc comes both in a form taking that IntPtr and in a
    /// form with no arguments.
    /// </summary>
    IntPtr GetHdc();

    Color2 MultiplyMatrix(Color2 color);

    void ExcludeClip(StoreHandle region);

    void ExcludeClip(IntRectangle rect);

    void ExcludeClip(FloatRect rect);

    /// <summary>
    /// IsVisible tests a point or a rectangle, each in int or float form and each as one struct or
    /// as separate coordinates, which gives eight overloads.
    /// </summary>
    bool IsVisible(int x, int y);

    bool IsVisible(IntPoint point);

    bool IsVisible(float x, float y);

    bool IsVisible(Offset2D point);

    bool IsVisible(int x, int y, int width, int height);

    bool IsVisible(IntRectangle rect);

    bool IsVisible(float x, float y, float width, float height);

    bool IsVisible(FloatRect rect);

    void ReleaseHdc(IntPtr hdc);

    void ReleaseHdc();

    /// <summary>
    /// Save returns void, so no value for RestoreState can come from it; this getter is the only
    /// member that returns an IntHolder2.
    /// </summary>
    IntHolder2 GetGraphicsState();

    void RestoreState(IntHolder2 state);

    void Flush();

    /// <summary>
    /// Besides the parameterless form, MeasureLayout takes destination and source rectangles with a
    /// UnitKind, in int or float form.
    /// </summary>
    IndexWrapper MeasureLayout();

    IndexWrapper MeasureLayout(IntRectangle destRect, IntRectangle srcRect, UnitKind unit);

    IndexWrapper MeasureLayout(FloatRect destRect, FloatRect srcRect, UnitKind unit);

    void ApplyLayout(IndexWrapper layout);

    void PushTransform(StoreHandle transform);

    void PushTransform(IntRectangle rect);

    /// <summary>
    /// Each ApplyFilter overload combines a MetafileImage, a destination and a
    /// RenderBridge.RenderVisitor. The destination is a point, a point array, a rectangle, or a
    /// destination with a source rectangle and UnitKind. An untyped IntPtr callbackData and then a
    /// GraphicsState2 may follow the callback.
    /// </summary>
    void ApplyFilter(MetafileImage metafile, Offset2D point, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, Offset2D point, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, Offset2D[] points, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntPoint point, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntPoint point, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntPoint point, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, FloatRect rect, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, FloatRect rect, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, FloatRect rect, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, IntRectangle rect, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, Offset2D point, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, Offset2D[] points, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntPoint[] points, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntPoint[] points, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntPoint[] points, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, IntPoint[] points, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntPoint[] points, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, Offset2D[] points, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, Offset2D[] points, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, Offset2D[] points, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntRectangle destRect, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, Offset2D[] points, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntPoint point, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, IntPoint point, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntPoint point, IntRectangle srcRect, UnitKind unit, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntRectangle rect, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, Offset2D point, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, Offset2D point, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, Offset2D point, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback);

    void ApplyFilter(MetafileImage metafile, IntPoint[] points, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    void ApplyFilter(MetafileImage metafile, FloatRect destRect, FloatRect srcRect, UnitKind unit, RenderBridge.RenderVisitor callback, IntPtr callbackData);

    void ApplyFilter(MetafileImage metafile, IntRectangle rect, RenderBridge.RenderVisitor callback, IntPtr callbackData, GraphicsState2 attributes);

    /// <summary>
    /// LoadBuffer takes only a byte array, with no offset, length or format argument.
    /// </summary>
    void LoadBuffer(byte[] data);
}
