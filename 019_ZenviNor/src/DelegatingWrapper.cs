/*
 * Adapts the abstract Canvas3 drawing surface onto one RenderBridge that is supplied at
 * construction and kept for the wrapper's lifetime. Every override forwards to that bridge. Before
 * forwarding, the wrapper unwraps its own wrapper types into the values the bridge expects:
 * TransformHolder through GetPath, ManagedResource through GetHandle, ImageLoaderBase through a
 * cast to WrappedByteSource and GetSource, and CacheKey4 and ResourceKey4 through their accessors.
 * Bridge results that need wrapping come back as new CacheKey4 or ResourceKey4 objects. Where a
 * wrapper argument is null, the method throws ArgumentNullException before anything reaches the
 * bridge.
 */
using System;

/// <summary>
/// Sealed, so every Canvas3 call on an instance lands in the overrides below. It holds no state of
/// its own apart from the bridge reference.
/// </summary>
internal sealed class DelegatingWrapper : Canvas3 {
    /// <summary>
    /// The single bridge that receives every call. It is set only in the constructor and never
    /// replaced, so all calls on one wrapper reach the same bridge object.
    /// </summary>
    private RenderBridge inner;
    /// <summary>
    /// The constructor stores the bridge as given, without a null check. A null bridge is therefore
    /// only noticed at the first forwarded call, which fails when it dereferences inner.
    /// </summary>
    internal DelegatingWrapper(RenderBridge bridge) {
        inner = bridge;
    }
    /// <summary>
    /// Disposes the bridge, so the wrapper owns it. Because GetInner hands out the same reference,
    /// anyone holding that reference sees a disposed bridge afterwards, and later calls on this
    /// wrapper still forward to it.
    /// </summary>
    public override void Dispose() {
        inner.Dispose();
    }
    /// <summary>
    /// Exposes the wrapped bridge. Save(Canvas3) and Save(Canvas3, Brushes) use this to hand
    /// another wrapper's bridge straight to this bridge rather than passing the wrapper itself.
    /// </summary>
    public RenderBridge GetInner() {
        return inner;
    }
    /// <summary>
    /// The color is passed through unchanged to the bridge's Attach method. The wrapper keeps no
    /// copy, so a later read must go to the bridge.
    /// </summary>
    public override void SetColor(Color2 color) {
        inner.Attach(color);
    }
    /// <summary>
    /// The three Draw overloads are plain pass-throughs with no argument checks. The options-taking
    /// forms hand ExtraOptions on exactly as received, including a null.
    /// </summary>
    public override void Draw(IntPoint start, IntPoint end, PixelPoint point) {
        inner.Draw(start, end, point);
    }
    public override void Draw(IntPoint start, IntPoint end, PixelPoint point, ExtraOptions options) {
        inner.Draw(start, end, point, options);
    }
    public override void Draw(int x1, int y1, int x2, int y2, PixelPoint point, ExtraOptions options) {
        inner.Draw(x1, y1, x2, y2, point, options);
    }
    /// <summary>
    /// The IntRectangle overload converts the rectangle with the FloatRect conversion operator, so
    /// the bridge only has to serve the FloatRect form of Render.
    /// </summary>
    public override void Render(TransformHolder path, IntRectangle rect, float start, float sweep) {
        // The explicit null test matters because path.GetPath() would otherwise fail with a
        // NullReferenceException. With the test, callers get an ArgumentNullException that carries
        // a message from ResourceStrings2 instead.
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738256));
        inner.Render(path.GetPath(), (FloatRect)rect, start, sweep);
    }
    public override void Render(TransformHolder path, FloatRect rect, float start, float sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738299));
        inner.Render(path.GetPath(), rect, start, sweep);
    }
    /// <summary>
    /// Each int is cast to float before forwarding, so this overload and the float one meet in the
    /// same bridge method. A float represents every integer exactly only up to 16,777,216 in
    /// magnitude, so for example 16,777,217 arrives as 16,777,216.
    /// </summary>
    public override void Render(TransformHolder path, int x, int y, int width, int height, int start, int sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738294));
        inner.Render(path.GetPath(), (float)x, (float)y, (float)width, (float)height, (float)start, (float)sweep);
    }
    public override void Render(TransformHolder path, float x, float y, float width, float height, float start, float sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738273));
        inner.Render(path.GetPath(), x, y, width, height, start, sweep);
    }
    /// <summary>
    /// Forwards the four corner points with the path unwrapped through GetPath. The points
    /// themselves are not checked here.
    /// </summary>
    public override void Fill(TransformHolder path, Offset2D p1, Offset2D p2, Offset2D p3, Offset2D p4) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738332));
        inner.Fill(path.GetPath(), p1, p2, p3, p4);
    }
    /// <summary>
    /// Converts each IntPoint to Offset2D with the conversion operator, so both overloads reach the
    /// same Offset2D form of the bridge's Fill.
    /// </summary>
    public override void Fill(TransformHolder path, IntPoint p1, IntPoint p2, IntPoint p3, IntPoint p4) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738327));
        inner.Fill(path.GetPath(), (Offset2D)p1, (Offset2D)p2, (Offset2D)p3, (Offset2D)p4);
    }
    public override void Fill(TransformHolder path, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738306));
        inner.Fill(path.GetPath(), x1, y1, x2, y2, x3, y3, x4, y4);
    }
    /// <summary>
    /// Both Stroke overloads forward the point array unchanged. A null or empty array is left for
    /// the bridge to handle, because only the path is checked here.
    /// </summary>
    public override void Stroke(TransformHolder path, IntPoint[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738365));
        inner.Stroke(path.GetPath(), points);
    }
    public override void Stroke(TransformHolder path, Offset2D[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738360));
        inner.Stroke(path.GetPath(), points);
    }
    /// <summary>
    /// The Paint overloads differ only in point type and in the optional tension and fill mode. The
    /// wrapper keeps the point type as received and does not convert between IntPoint and Offset2D.
    /// </summary>
    public override void Paint(TransformHolder path, Offset2D[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923738339));
        inner.Paint(path.GetPath(), points);
    }
    public override void Paint(TransformHolder path, IntPoint[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741982));
        inner.Paint(path.GetPath(), points);
    }
    /// <summary>
    /// Tension and PolygonFillMode go to the bridge as received, with no range check on tension.
    /// </summary>
    public override void Paint(TransformHolder path, IntPoint[] points, float tension, PolygonFillMode mode) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741961));
        inner.Paint(path.GetPath(), points, tension, mode);
    }
    public override void Paint(TransformHolder path, Offset2D[] points, float tension, PolygonFillMode mode) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741956));
        inner.Paint(path.GetPath(), points, tension, mode);
    }
    /// <summary>
    /// Each Outline overload maps one to one onto a bridge Outline with the same parameter list
    /// after the path is unwrapped.
    /// </summary>
    public override void Outline(TransformHolder path, IntPoint[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742015));
        inner.Outline(path.GetPath(), points);
    }
    public override void Outline(TransformHolder path, Offset2D[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741994));
        inner.Outline(path.GetPath(), points);
    }
    public override void Outline(TransformHolder path, Offset2D[] points, float tension) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741989));
        inner.Outline(path.GetPath(), points, tension);
    }
    public override void Outline(TransformHolder path, IntPoint[] points, float tension) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742048));
        inner.Outline(path.GetPath(), points, tension);
    }
    /// <summary>
    /// The offset and count are forwarded without comparing them to the array length. Any
    /// out-of-range combination, such as offset 3 with count 5 on a 4-element array, is met inside
    /// the bridge, not here.
    /// </summary>
    public override void Outline(TransformHolder path, Offset2D[] points, int offset, int count) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742027));
        inner.Outline(path.GetPath(), points, offset, count);
    }
    public override void Outline(TransformHolder path, IntPoint[] points, int offset, int count, float tension) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742022));
        inner.Outline(path.GetPath(), points, offset, count, tension);
    }
    public override void Outline(TransformHolder path, Offset2D[] points, int offset, int count, float tension) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742065));
        inner.Outline(path.GetPath(), points, offset, count, tension);
    }
    /// <summary>
    /// As with Render, the IntRectangle form is converted to FloatRect, so the bridge sees only the
    /// FloatRect rectangle variant of Transform.
    /// </summary>
    public override void Transform(TransformHolder path, IntRectangle rect) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742060));
        inner.Transform(path.GetPath(), (FloatRect)rect);
    }
    public override void Transform(TransformHolder path, FloatRect rect) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742055));
        inner.Transform(path.GetPath(), rect);
    }
    /// <summary>
    /// The ints are cast to float, with the same exactness limit of 16,777,216 as the int Render
    /// overload.
    /// </summary>
    public override void Transform(TransformHolder path, int x, int y, int width, int height) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742098));
        inner.Transform(path.GetPath(), (float)x, (float)y, (float)width, (float)height);
    }
    public override void Transform(TransformHolder path, float x, float y, float width, float height) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742093));
        inner.Transform(path.GetPath(), x, y, width, height);
    }
    /// <summary>
    /// ClipBitmap reaches the bridge's Clip method and passes the DataBuffer2 itself, not an
    /// unwrapped value. The null test still stops a null buffer at this level.
    /// </summary>
    public override void ClipBitmap(DataBuffer2 data, IntRectangle rect) {
        if (data == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742088));
        inner.Clip(data, rect);
    }
    public override void ClipBitmap(DataBuffer2 data, int x, int y) {
        if (data == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742131));
        inner.Clip(data, x, y);
    }
    /// <summary>
    /// DrawBitmap maps to the bridge's Mask method. Like ClipBitmap, it passes the buffer through
    /// after the null check.
    /// </summary>
    public override void DrawBitmap(DataBuffer2 data, IntRectangle rect) {
        if (data == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742126));
        inner.Mask(data, rect);
    }
    /// <summary>
    /// Every Blit overload follows the same two steps: reject a null image, then cast it to
    /// WrappedByteSource and pass GetSource() to the bridge.
    /// </summary>
    public override void Blit(ImageLoaderBase image, IntPoint point) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742169));
        // The cast throws InvalidCastException for any ImageLoaderBase that is not a
        // WrappedByteSource, so only images of that type can be drawn through this canvas.
        inner.Blit(((WrappedByteSource)image).GetSource(), point);
    }
    public override void Blit(ImageLoaderBase image, Offset2D point) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742164));
        inner.Blit(((WrappedByteSource)image).GetSource(), point);
    }
    public override void Blit(ImageLoaderBase image, IntPoint[] points) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742159));
        inner.Blit(((WrappedByteSource)image).GetSource(), points);
    }
    public override void Blit(ImageLoaderBase image, Offset2D[] points) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742202));
        inner.Blit(((WrappedByteSource)image).GetSource(), points);
    }
    /// <summary>
    /// The IntRectangle and FloatRect overloads are kept apart here, unlike Render. Each one
    /// forwards its own rectangle type to the bridge without conversion.
    /// </summary>
    public override void Blit(ImageLoaderBase image, IntRectangle rect) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742197));
        inner.Blit(((WrappedByteSource)image).GetSource(), rect);
    }
    public override void Blit(ImageLoaderBase image, FloatRect rect) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923742192));
        inner.Blit(((WrappedByteSource)image).GetSource(), rect);
    }
    public override void Blit(ImageLoaderBase image, int x, int y) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741723));
        inner.Blit(((WrappedByteSource)image).GetSource(), x, y);
    }
    public override void Blit(ImageLoaderBase image, float x, float y) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741718));
        inner.Blit(((WrappedByteSource)image).GetSource(), x, y);
    }
    /// <summary>
    /// The dest and source rectangles and the UnitKind are forwarded together. Reading source in
    /// the given unit is left to the bridge.
    /// </summary>
    public override void Blit(ImageLoaderBase image, IntRectangle dest, IntRectangle source, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741697));
        inner.Blit(((WrappedByteSource)image).GetSource(), dest, source, unit);
    }
    public override void Blit(ImageLoaderBase image, FloatRect dest, FloatRect source, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741756));
        inner.Blit(((WrappedByteSource)image).GetSource(), dest, source, unit);
    }
    public override void Blit(ImageLoaderBase image, IntPoint[] points, IntRectangle source, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741751));
        inner.Blit(((WrappedByteSource)image).GetSource(), points, source, unit);
    }
    public override void Blit(ImageLoaderBase image, Offset2D[] points, FloatRect source, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741730));
        inner.Blit(((WrappedByteSource)image).GetSource(), points, source, unit);
    }
    /// <summary>
    /// A null ElementHandle is allowed: the null-conditional call passes null to the bridge instead
    /// of throwing. A non-null handle is replaced by its GetTarget() value.
    /// </summary>
    public override void Blit(ImageLoaderBase image, IntPoint[] points, IntRectangle source, UnitKind unit, ElementHandle handle) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741789));
        inner.Blit(((WrappedByteSource)image).GetSource(), points, source, unit, handle?.GetTarget());
    }
    public override void Blit(ImageLoaderBase image, Offset2D[] points, FloatRect source, UnitKind unit, ElementHandle handle) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741784));
        inner.Blit(((WrappedByteSource)image).GetSource(), points, source, unit, handle?.GetTarget());
    }
    /// <summary>
    /// The int and float x, y, width and height overloads each keep their own numeric type when
    /// they reach the bridge. Unlike Render, no int-to-float cast happens here.
    /// </summary>
    public override void Blit(ImageLoaderBase image, int x, int y, int width, int height) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741763));
        inner.Blit(((WrappedByteSource)image).GetSource(), x, y, width, height);
    }
    public override void Blit(ImageLoaderBase image, float x, float y, float width, float height) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741822));
        inner.Blit(((WrappedByteSource)image).GetSource(), x, y, width, height);
    }
    public override void Blit(ImageLoaderBase image, int x, int y, IntRectangle source, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741801));
        inner.Blit(((WrappedByteSource)image).GetSource(), x, y, source, unit);
    }
    public override void Blit(ImageLoaderBase image, float x, float y, FloatRect source, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741796));
        inner.Blit(((WrappedByteSource)image).GetSource(), x, y, source, unit);
    }
    /// <summary>
    /// This form takes a destination rectangle plus a source region given as separate numbers. The
    /// int and float variants stay distinct all the way to the bridge.
    /// </summary>
    public override void Blit(ImageLoaderBase image, IntRectangle dest, int x, int y, int width, int height, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741855));
        inner.Blit(((WrappedByteSource)image).GetSource(), dest, x, y, width, height, unit);
    }
    public override void Blit(ImageLoaderBase image, IntRectangle dest, float x, float y, float width, float height, UnitKind unit) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741834));
        inner.Blit(((WrappedByteSource)image).GetSource(), dest, x, y, width, height, unit);
    }
    /// <summary>
    /// Adds the optional ElementHandle to the previous form, again unwrapped with GetTarget() or
    /// passed as null.
    /// </summary>
    public override void Blit(ImageLoaderBase image, IntRectangle dest, int x, int y, int width, int height, UnitKind unit, ElementHandle handle) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741829));
        inner.Blit(((WrappedByteSource)image).GetSource(), dest, x, y, width, height, unit, handle?.GetTarget());
    }
    public override void Blit(ImageLoaderBase image, IntRectangle dest, float x, float y, float width, float height, UnitKind unit, ElementHandle handle) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741888));
        inner.Blit(((WrappedByteSource)image).GetSource(), dest, x, y, width, height, unit, handle?.GetTarget());
    }
    /// <summary>
    /// Copy uses the same unwrap path as Blit, so non-WrappedByteSource images fail the cast in the
    /// same way.
    /// </summary>
    public override void Copy(ImageLoaderBase image, IntPoint point) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741867));
        inner.Copy(((WrappedByteSource)image).GetSource(), point);
    }
    public override void Copy(ImageLoaderBase image, IntRectangle rect) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741862));
        inner.Copy(((WrappedByteSource)image).GetSource(), rect);
    }
    public override void Copy(ImageLoaderBase image, int x, int y) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741905));
        inner.Copy(((WrappedByteSource)image).GetSource(), x, y);
    }
    public override void Copy(ImageLoaderBase image, int x, int y, int width, int height) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741900));
        inner.Copy(((WrappedByteSource)image).GetSource(), x, y, width, height);
    }
    /// <summary>
    /// FillRegion forwards to the bridge's Move method after the image is unwrapped.
    /// </summary>
    public override void FillRegion(ImageLoaderBase image, IntRectangle rect) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741895));
        inner.Move(((WrappedByteSource)image).GetSource(), rect);
    }
    /// <summary>
    /// The Connect overloads unwrap the path and forward the two endpoints, keeping each overload's
    /// point type.
    /// </summary>
    public override void Connect(TransformHolder path, Offset2D start, Offset2D end) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741938));
        inner.Connect(path.GetPath(), start, end);
    }
    public override void Connect(TransformHolder path, IntPoint start, IntPoint end) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741933));
        inner.Connect(path.GetPath(), start, end);
    }
    /// <summary>
    /// The int coordinates go to the bridge as ints. By contrast, the int Render, Scale and
    /// Transform overloads cast to float first.
    /// </summary>
    public override void Connect(TransformHolder path, int x1, int y1, int x2, int y2) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741928));
        inner.Connect(path.GetPath(), x1, y1, x2, y2);
    }
    public override void Connect(TransformHolder path, float x1, float y1, float x2, float y2) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741459));
        inner.Connect(path.GetPath(), x1, y1, x2, y2);
    }
    /// <summary>
    /// Link forwards the whole point array. Only the path is null-checked, so a null array reaches
    /// the bridge.
    /// </summary>
    public override void Link(TransformHolder path, Offset2D[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741454));
        inner.Link(path.GetPath(), points);
    }
    public override void Link(TransformHolder path, IntPoint[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741497));
        inner.Link(path.GetPath(), points);
    }
    /// <summary>
    /// DrawShape maps to the bridge's Bind method. The PathBuilder5 shape is forwarded unchecked,
    /// since only the path is tested.
    /// </summary>
    public override void DrawShape(TransformHolder path, PathBuilder5 shape) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741492));
        inner.Bind(path.GetPath(), shape);
    }
    /// <summary>
    /// Scale follows the same rectangle and angle pattern as Render: the IntRectangle is converted
    /// to FloatRect and the float angles pass through.
    /// </summary>
    public override void Scale(TransformHolder path, IntRectangle rect, float start, float sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741487));
        inner.Scale(path.GetPath(), (FloatRect)rect, start, sweep);
    }
    public override void Scale(TransformHolder path, FloatRect rect, float start, float sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741530));
        inner.Scale(path.GetPath(), rect, start, sweep);
    }
    public override void Scale(TransformHolder path, float x, float y, float width, float height, float start, float sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741525));
        inner.Scale(path.GetPath(), x, y, width, height, start, sweep);
    }
    /// <summary>
    /// Casts all seven ints, including the start and sweep angles, to float before forwarding. The
    /// same 16,777,216 exactness limit therefore applies.
    /// </summary>
    public override void Scale(TransformHolder path, int x, int y, int width, int height, int start, int sweep) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741520));
        inner.Scale(path.GetPath(), (float)x, (float)y, (float)width, (float)height, (float)start, (float)sweep);
    }
    /// <summary>
    /// Group forwards IntPoint and Offset2D arrays as received, each to its matching bridge
    /// overload.
    /// </summary>
    public override void Group(TransformHolder path, IntPoint[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741563));
        inner.Group(path.GetPath(), points);
    }
    public override void Group(TransformHolder path, Offset2D[] points) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741558));
        inner.Group(path.GetPath(), points);
    }
    /// <summary>
    /// Place has an IntRectangle form and two coordinate forms. The int coordinates here are
    /// forwarded as ints, with no cast to float.
    /// </summary>
    public override void Place(TransformHolder path, IntRectangle rect) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741537));
        inner.Place(path.GetPath(), rect);
    }
    public override void Place(TransformHolder path, float x, float y, float width, float height) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741596));
        inner.Place(path.GetPath(), x, y, width, height);
    }
    public override void Place(TransformHolder path, int x, int y, int width, int height) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741591));
        inner.Place(path.GetPath(), x, y, width, height);
    }
    /// <summary>
    /// Assign forwards the whole rectangle array. Whether an empty or null array is accepted is
    /// decided by the bridge.
    /// </summary>
    public override void Assign(TransformHolder path, FloatRect[] rects) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741570));
        inner.Assign(path.GetPath(), rects);
    }
    public override void Assign(TransformHolder path, IntRectangle[] rects) {
        if (path == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741629));
        inner.Assign(path.GetPath(), rects);
    }
    /// <summary>
    /// The Export overloads check only the brush. Text, font and the optional layout reach the
    /// bridge as given, so a null text is not rejected here.
    /// </summary>
    public override void Export(string text, TextFont font, ManagedResource brush, FloatRect rect) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741624));
        // brush.GetHandle() is the value the bridge actually draws with. The ManagedResource
        // wrapper itself never reaches the bridge.
        inner.Export(text, font, brush.GetHandle(), rect);
    }
    public override void Export(string text, TextFont font, ManagedResource brush, Offset2D point) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741603));
        inner.Export(text, font, brush.GetHandle(), point);
    }
    public override void Export(string text, TextFont font, ManagedResource brush, Offset2D point, LayoutState layout) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741662));
        // A null LayoutState becomes a null argument through the null-conditional call. A non-null
        // one is replaced by its Core() value.
        inner.Export(text, font, brush.GetHandle(), point, layout?.Core());
    }
    public override void Export(string text, TextFont font, ManagedResource brush, FloatRect rect, LayoutState layout) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741641));
        inner.Export(text, font, brush.GetHandle(), rect, layout?.Core());
    }
    public override void Export(string text, TextFont font, ManagedResource brush, float x, float y) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741636));
        inner.Export(text, font, brush.GetHandle(), x, y);
    }
    public override void Export(string text, TextFont font, ManagedResource brush, float x, float y, LayoutState layout) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741695));
        inner.Export(text, font, brush.GetHandle(), x, y, layout?.Core());
    }
    /// <summary>
    /// The clip region is unwrapped through GetOwner and handed to the bridge's Register method. A
    /// null region throws before that step.
    /// </summary>
    public override void SetClipRegion(CacheKey4 region) {
        if (region == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741674));
        inner.Register(region.GetOwner());
    }
    /// <summary>
    /// Each Lookup call builds a new CacheKey4 around the bridge result. Two calls therefore never
    /// return the same object, even when the bridge returns the same value both times.
    /// </summary>
    public override CacheKey4 Lookup() {
        return new CacheKey4(inner.Lookup());
    }
    /// <summary>
    /// The rectangle-and-unit forms pass their arguments through and wrap the result the same way.
    /// </summary>
    public override CacheKey4 Lookup(IntRectangle dest, IntRectangle source, UnitKind unit) {
        return new CacheKey4(inner.Lookup(dest, source, unit));
    }
    public override CacheKey4 Lookup(FloatRect dest, FloatRect source, UnitKind unit) {
        return new CacheKey4(inner.Lookup(dest, source, unit));
    }
    /// <summary>
    /// Pairs with SetPen: GetPen wraps the bridge's GetSource result in a new ResourceKey4, and
    /// SetPen unwraps it with GetKey and passes it back to SetSource.
    /// </summary>
    public override ResourceKey4 GetPen() {
        return new ResourceKey4(inner.GetSource());
    }
    public override void SetPen(ResourceKey4 key) {
        if (key == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741669));
        inner.SetSource(key.GetKey());
    }
    /// <summary>
    /// The byte array goes to the bridge's Write method without a null check or a length check.
    /// </summary>
    public override void SetImageData(byte[] data) {
        inner.Write(data);
    }
    /// <summary>
    /// The two Insert overloads are direct pass-throughs for a rectangle or a stored handle.
    /// </summary>
    public override void Insert(IntRectangle rect) {
        inner.Insert(rect);
    }
    public override void Insert(StoreHandle handle) {
        inner.Insert(handle);
    }
    /// <summary>
    /// The Import overloads unwrap the brush with GetHandle. The points, the optional fill mode and
    /// the tension follow unchanged.
    /// </summary>
    public override void Import(ManagedResource brush, Offset2D[] points) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741216));
        inner.Import(brush.GetHandle(), points);
    }
    public override void Import(ManagedResource brush, IntPoint[] points) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741195));
        inner.Import(brush.GetHandle(), points);
    }
    public override void Import(ManagedResource brush, Offset2D[] points, PolygonFillMode mode) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741190));
        inner.Import(brush.GetHandle(), points, mode);
    }
    public override void Import(ManagedResource brush, IntPoint[] points, PolygonFillMode mode) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741233));
        inner.Import(brush.GetHandle(), points, mode);
    }
    public override void Import(ManagedResource brush, Offset2D[] points, PolygonFillMode mode, float tension) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741228));
        inner.Import(brush.GetHandle(), points, mode, tension);
    }
    public override void Import(ManagedResource brush, IntPoint[] points, PolygonFillMode mode, float tension) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741223));
        inner.Import(brush.GetHandle(), points, mode, tension);
    }
    /// <summary>
    /// The IntRectangle form of Rotate is converted to FloatRect, so the bridge sees only FloatRect
    /// and float coordinates.
    /// </summary>
    public override void Rotate(ManagedResource brush, IntRectangle rect) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741266));
        inner.Rotate(brush.GetHandle(), (FloatRect)rect);
    }
    public override void Rotate(ManagedResource brush, FloatRect rect) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741261));
        inner.Rotate(brush.GetHandle(), rect);
    }
    public override void Rotate(ManagedResource brush, float x, float y, float width, float height) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741256));
        inner.Rotate(brush.GetHandle(), x, y, width, height);
    }
    /// <summary>
    /// The int coordinates are cast to float, with the same exactness limit above 16,777,216 as the
    /// int Render overload.
    /// </summary>
    public override void Rotate(ManagedResource brush, int x, int y, int width, int height) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741299));
        inner.Rotate(brush.GetHandle(), (float)x, (float)y, (float)width, (float)height);
    }
    /// <summary>
    /// DrawShapeIn forwards to the bridge's Embed method with the brush handle and the shape. The
    /// shape itself is not null-checked.
    /// </summary>
    public override void DrawShapeIn(ManagedResource brush, PathBuilder5 shape) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741294));
        inner.Embed(brush.GetHandle(), shape);
    }
    /// <summary>
    /// Unlike Rotate and Resize, Shift passes the IntRectangle through without conversion. Its int
    /// overload also forwards ints rather than floats.
    /// </summary>
    public override void Shift(ManagedResource brush, IntRectangle rect, float start, float sweep) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741337));
        inner.Shift(brush.GetHandle(), rect, start, sweep);
    }
    public override void Shift(ManagedResource brush, int x, int y, int width, int height, int start, int sweep) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741332));
        inner.Shift(brush.GetHandle(), x, y, width, height, start, sweep);
    }
    public override void Shift(ManagedResource brush, float x, float y, float width, float height, float start, float sweep) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741327));
        inner.Shift(brush.GetHandle(), x, y, width, height, start, sweep);
    }
    /// <summary>
    /// The Split overloads mirror Import without tension: brush handle, points, and an optional
    /// fill mode.
    /// </summary>
    public override void Split(ManagedResource brush, Offset2D[] points) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741370));
        inner.Split(brush.GetHandle(), points);
    }
    public override void Split(ManagedResource brush, IntPoint[] points) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741365));
        inner.Split(brush.GetHandle(), points);
    }
    public override void Split(ManagedResource brush, IntPoint[] points, PolygonFillMode mode) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741360));
        inner.Split(brush.GetHandle(), points, mode);
    }
    public override void Split(ManagedResource brush, Offset2D[] points, PolygonFillMode mode) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741403));
        inner.Split(brush.GetHandle(), points, mode);
    }
    /// <summary>
    /// Resize converts IntRectangle to FloatRect and int coordinates to float, so the bridge only
    /// needs float variants.
    /// </summary>
    public override void Resize(ManagedResource brush, FloatRect rect) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741398));
        inner.Resize(brush.GetHandle(), rect);
    }
    public override void Resize(ManagedResource brush, IntRectangle rect) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741377));
        inner.Resize(brush.GetHandle(), (FloatRect)rect);
    }
    public override void Resize(ManagedResource brush, int x, int y, int width, int height) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741436));
        inner.Resize(brush.GetHandle(), (float)x, (float)y, (float)width, (float)height);
    }
    public override void Resize(ManagedResource brush, float x, float y, float width, float height) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741431));
        inner.Resize(brush.GetHandle(), x, y, width, height);
    }
    /// <summary>
    /// Reset forwards rectangle arrays of either element type together with the brush handle.
    /// </summary>
    public override void Reset(ManagedResource brush, IntRectangle[] rects) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741410));
        inner.Reset(brush.GetHandle(), rects);
    }
    public override void Reset(ManagedResource brush, FloatRect[] rects) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740957));
        inner.Reset(brush.GetHandle(), rects);
    }
    /// <summary>
    /// TransformIn maps to the bridge's Load method with the unwrapped brush and the StoreHandle as
    /// given.
    /// </summary>
    public override void TransformIn(ManagedResource brush, StoreHandle handle) {
        if (brush == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740952));
        inner.Load(brush.GetHandle(), handle);
    }
    /// <summary>
    /// Submit maps to the bridge's Flush, with or without a Batch. It is a separate call from this
    /// class's own Flush method, which maps to Refresh.
    /// </summary>
    public override void Submit() {
        inner.Flush();
    }
    public override void Submit(Batch batch) {
        inner.Flush(batch);
    }
    /// <summary>
    /// Returns the bridge's Wrap result directly. The color is not cached or altered here.
    /// </summary>
    public override Color2 ConvertColor(Color2 color) {
        return inner.Wrap(color);
    }
    /// <summary>
    /// The Remove overloads forward a handle or a rectangle with no checks.
    /// </summary>
    public override void Remove(StoreHandle handle) {
        inner.Remove(handle);
    }
    public override void Remove(FloatRect rect) {
        inner.Remove(rect);
    }
    public override void Remove(IntRectangle rect) {
        inner.Remove(rect);
    }
    /// <summary>
    /// Every Contains overload returns the bridge's answer unchanged, in all eight coordinate and
    /// shape forms.
    /// </summary>
    public override bool Contains(IntPoint point) {
        return inner.Contains(point);
    }
    public override bool Contains(FloatRect rect) {
        return inner.Contains(rect);
    }
    public override bool Contains(Offset2D point) {
        return inner.Contains(point);
    }
    public override bool Contains(IntRectangle rect) {
        return inner.Contains(rect);
    }
    public override bool Contains(float x, float y) {
        return inner.Contains(x, y);
    }
    public override bool Contains(int x, int y) {
        return inner.Contains(x, y);
    }
    public override bool Contains(float x, float y, float width, float height) {
        return inner.Contains(x, y, width, height);
    }
    public override bool Contains(int x, int y, int width, int height) {
        return inner.Contains(x, y, width, height);
    }
    /// <summary>
    /// MeasureCharacters maps to the bridge's Find method and returns its StoreHandle array as is,
    /// with the layout unwrapped through Core() when it is present.
    /// </summary>
    public override StoreHandle[] MeasureCharacters(string text, TextFont font, FloatRect rect, LayoutState layout) {
        return inner.Find(text, font, rect, layout?.Core());
    }
    /// <summary>
    /// The Query overloads return the bridge's FloatPoint measurement. Only the layout is
    /// unwrapped, and text and font are not checked.
    /// </summary>
    public override FloatPoint Query(string text, TextFont font) {
        return inner.Query(text, font);
    }
    public override FloatPoint Query(string text, TextFont font, FloatPoint area) {
        return inner.Query(text, font, area);
    }
    public override FloatPoint Query(string text, TextFont font, int width) {
        return inner.Query(text, font, width);
    }
    public override FloatPoint Query(string text, TextFont font, FloatPoint area, LayoutState layout) {
        return inner.Query(text, font, area, layout?.Core());
    }
    public override FloatPoint Query(string text, TextFont font, int width, LayoutState layout) {
        return inner.Query(text, font, width, layout?.Core());
    }
    public override FloatPoint Query(string text, TextFont font, Offset2D origin, LayoutState layout) {
        return inner.Query(text, font, origin, layout?.Core());
    }
    /// <summary>
    /// charsFitted and linesFilled are passed by reference straight to the bridge, so their values
    /// are exactly what the bridge writes.
    /// </summary>
    public override FloatPoint Query(string text, TextFont font, FloatPoint area, LayoutState layout, out int charsFitted, out int linesFilled) {
        return inner.Query(text, font, area, layout?.Core(), out charsFitted, out linesFilled);
    }
    /// <summary>
    /// Show, with or without a MatrixOrder, forwards the matrix unchanged.
    /// </summary>
    public override void Show(AffineMatrix8 matrix) {
        inner.Show(matrix);
    }
    public override void Show(AffineMatrix8 matrix, MatrixOrder order) {
        inner.Show(matrix, order);
    }
    /// <summary>
    /// Flush maps to the bridge's Refresh, and EndFrame below maps to Commit. Any order needed
    /// between these calls comes from the bridge, not from this wrapper.
    /// </summary>
    public override void Flush() {
        inner.Refresh();
    }
    public override void EndFrame() {
        inner.Commit();
    }
    /// <summary>
    /// Hide, Zoom and Pan each have a plain form and a MatrixOrder form, and all of them forward
    /// unchanged.
    /// </summary>
    public override void Hide(float value) {
        inner.Hide(value);
    }
    public override void Hide(float value, MatrixOrder order) {
        inner.Hide(value, order);
    }
    public override void Zoom(float x, float y) {
        inner.Zoom(x, y);
    }
    public override void Zoom(float x, float y, MatrixOrder order) {
        inner.Zoom(x, y, order);
    }
    /// <summary>
    /// The Save overloads for a rectangle or a shape forward directly. Only the Canvas3 overloads
    /// need unwrapping.
    /// </summary>
    public override void Save(FloatRect rect) {
        inner.Save(rect);
    }
    public override void Save(PathBuilder5 shape) {
        inner.Save(shape);
    }
    public override void Save(IntRectangle rect) {
        inner.Save(rect);
    }
    /// <summary>
    /// Saving another canvas passes that canvas's bridge, not the canvas, so the other canvas must
    /// be a DelegatingWrapper.
    /// </summary>
    public override void Save(Canvas3 other) {
        if (other == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740931));
        // Any other Canvas3 subtype fails this cast with InvalidCastException after the null check
        // has passed.
        inner.Save(((DelegatingWrapper)other).GetInner());
    }
    /// <summary>
    /// GetMatrix and SetMatrix map to the bridge's GetPen and SetPen and exchange a raw
    /// StoreHandle, unlike the ResourceKey4-wrapped GetPen of this class.
    /// </summary>
    public override StoreHandle GetMatrix() {
        return inner.GetPen();
    }
    public override void SetMatrix(StoreHandle handle) {
        inner.SetPen(handle);
    }
    /// <summary>
    /// Same unwrapping as Save(Canvas3), with the Brushes mode forwarded as well.
    /// </summary>
    public override void Save(Canvas3 other, Brushes mode) {
        if (other == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740990));
        inner.Save(((DelegatingWrapper)other).GetInner(), mode);
    }
    public override void Save(IntRectangle rect, Brushes mode) {
        inner.Save(rect, mode);
    }
    public override void Save(FloatRect rect, Brushes mode) {
        inner.Save(rect, mode);
    }
    public override void Save(StoreHandle handle, Brushes mode) {
        inner.Save(handle, mode);
    }
    public override void Save(PathBuilder5 shape, Brushes mode) {
        inner.Save(shape, mode);
    }
    /// <summary>
    /// Merge forwards both Anchor2 values and the point array with no checks.
    /// </summary>
    public override void Merge(Anchor2 source, Anchor2 target, Offset2D[] points) {
        inner.Merge(source, target, points);
    }
    public override void Merge(Anchor2 source, Anchor2 target, IntPoint[] points) {
        inner.Merge(source, target, points);
    }
    /// <summary>
    /// The int and float Offset overloads each reach the bridge with their own numeric type.
    /// </summary>
    public override void Offset(int x, int y) {
        inner.Offset(x, y);
    }
    public override void Offset(float x, float y) {
        inner.Offset(x, y);
    }
    public override void Pan(float x, float y) {
        inner.Pan(x, y);
    }
    public override void Pan(float x, float y, MatrixOrder order) {
        inner.Pan(x, y, order);
    }
    /// <summary>
    /// The accessors from here on each forward to one bridge member. The names on the two sides
    /// differ, so for example GetBrush returns the bridge's GetAnchor value.
    /// </summary>
    public override FloatRect GetBrush() {
        return inner.GetAnchor();
    }
    public override AlignmentKind GetFont() {
        return inner.GetFont();
    }
    public override void SetFont(AlignmentKind value) {
        inner.SetFont(value);
    }
    public override Brush7 GetPalette() {
        return inner.GetTexture();
    }
    public override void SetPalette(Brush7 value) {
        inner.SetTexture(value);
    }
    /// <summary>
    /// Returns the bridge's GetOpacity, and GetHeight below returns GetScale. The wrapper applies
    /// no conversion or range check to either value.
    /// </summary>
    public override float GetWidth() {
        return inner.GetOpacity();
    }
    public override float GetHeight() {
        return inner.GetScale();
    }
    public override Clip GetStringFormat() {
        return inner.GetBounds();
    }
    public override void SetStringFormat(Clip value) {
        inner.SetBounds(value);
    }
    public override bool IsEnabled() {
        return inner.IsEnabled();
    }
    /// <summary>
    /// IsAntialiased reports the bridge's IsReady result.
    /// </summary>
    public override bool IsAntialiased() {
        return inner.IsReady();
    }
    /// <summary>
    /// GetDpi and SetDpi read and write the bridge's width value, through GetWidth and SetWidth.
    /// </summary>
    public override float GetDpi() {
        return inner.GetWidth();
    }
    public override void SetDpi(float value) {
        inner.SetWidth(value);
    }
    /// <summary>
    /// The UnitKind accessors are routed to the bridge's GetColor and SetColor. This is separate
    /// from SetColor(Color2) above, which calls Attach.
    /// </summary>
    public override UnitKind GetUnit() {
        return inner.GetColor();
    }
    public override void SetUnit(UnitKind value) {
        inner.SetColor(value);
    }
    public override HintMode GetSmoothing() {
        return inner.GetShader();
    }
    public override void SetSmoothing(HintMode value) {
        inner.SetShader(value);
    }
    public override IntPoint GetLocation() {
        return inner.GetImage();
    }
    public override void SetLocation(IntPoint value) {
        inner.SetImage(value);
    }
    public override Image2 GetTextRenderer() {
        return inner.GetStyle();
    }
    public override void SetTextRenderer(Image2 value) {
        inner.SetStyle(value);
    }
    /// <summary>
    /// GetAlpha and SetAlpha map to the bridge's GetIndex and SetIndex and pass the int as is.
    /// </summary>
    public override int GetAlpha() {
        return inner.GetIndex();
    }
    public override void SetAlpha(int value) {
        inner.SetIndex(value);
    }
    public override ColorMatrix3 GetCompositing() {
        return inner.GetLayer();
    }
    public override void SetCompositing(ColorMatrix3 value) {
        inner.SetLayer(value);
    }
    /// <summary>
    /// GetTransform and SetTransformMatrix read and write the bridge's target matrix.
    /// </summary>
    public override AffineMatrix8 GetTransform() {
        return inner.GetTarget();
    }
    public override void SetTransformMatrix(AffineMatrix8 value) {
        inner.SetTarget(value);
    }
    /// <summary>
    /// GetFillBrush returns the bridge's GetPosition rectangle.
    /// </summary>
    public override FloatRect GetFillBrush() {
        return inner.GetPosition();
    }
    /// <summary>
    /// The Invoke overloads unwrap the image as Blit does, then cast the source again to
    /// MetafileImage and pass the RenderVisitor along.
    /// </summary>
    public override void Invoke(ImageLoaderBase image, Offset2D[] points, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740969));
        // Casting through object lets the source be converted to MetafileImage at run time even
        // when no direct conversion is declared. A source of any other type throws
        // InvalidCastException.
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), points, visitor);
    }
    public override void Invoke(ImageLoaderBase image, IntPoint[] points, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740964));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), points, visitor);
    }
    public override void Invoke(ImageLoaderBase image, IntPoint point, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741023));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), point, visitor);
    }
    public override void Invoke(ImageLoaderBase image, Offset2D point, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741002));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), point, visitor);
    }
    public override void Invoke(ImageLoaderBase image, IntRectangle rect, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923740997));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), rect, visitor);
    }
    public override void Invoke(ImageLoaderBase image, FloatRect rect, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741056));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), rect, visitor);
    }
    /// <summary>
    /// These forms add a source region and a unit to the single-point, point-array and
    /// destination-rectangle variants. The visitor is forwarded last in each.
    /// </summary>
    public override void Invoke(ImageLoaderBase image, IntPoint point, IntRectangle source, UnitKind unit, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741035));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), point, source, unit, visitor);
    }
    public override void Invoke(ImageLoaderBase image, Offset2D point, FloatRect source, UnitKind unit, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741030));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), point, source, unit, visitor);
    }
    public override void Invoke(ImageLoaderBase image, IntPoint[] points, IntRectangle source, UnitKind unit, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741073));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), points, source, unit, visitor);
    }
    public override void Invoke(ImageLoaderBase image, Offset2D[] points, FloatRect source, UnitKind unit, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741068));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), points, source, unit, visitor);
    }
    public override void Invoke(ImageLoaderBase image, IntRectangle dest, IntRectangle source, UnitKind unit, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741063));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), dest, source, unit, visitor);
    }
    /// <summary>
    /// The last overload uses FloatRect destination and source rectangles. As in every Invoke, only
    /// the image is checked for null, and the visitor may be null.
    /// </summary>
    public override void Invoke(ImageLoaderBase image, FloatRect dest, FloatRect source, UnitKind unit, RenderBridge.RenderVisitor visitor) {
        if (image == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923741106));
        inner.Invoke((MetafileImage)(object)((WrappedByteSource)image).GetSource(), dest, source, unit, visitor);
    }
}
