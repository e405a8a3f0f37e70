/*
 * Renders one character code of a page object into a byte bitmap and reports where it sits. The
 * constructor derives a pixel size, a horizontal scale, a font matrix, an extra transform with
 * optional shear, and an embolden amount from the settings and the page object's matrix.
 * GetPagePath and GetMetrics share one canvas cached by code and source. GetPagePath flips the
 * outline so y grows downward and passes it through transform, RenderPage rasterizes that path,
 * and DrawPage fills the context with placement values from GetMetrics, mapping them through
 * transform when transform.nxr() is false.
 */
using System;

internal sealed class PageRenderer : PageRendererBase {
    private readonly DocumentHost host;

    /// <summary>
    /// emSize rounded to a whole number unless settings.d() is true, e.g. 12.4 becomes 12.
    /// </summary>
    private readonly float pixelSize;

    private readonly float emSize;

    /// <summary>
    /// Unrounded over rounded horizontal scale, e.g. 12.6 / 13 ≈ 0.969, or 1 when settings.d() is
    /// true; DrawPage multiplies ContentWidth by it.
    /// </summary>
    private readonly float horizontalScale;

    private readonly AffineMatrix fontTransform;

    private readonly bool antiAlias;

    private readonly int emboldenAmount;

    /// <summary>
    /// Valid only together with currentCode and canvasSource; both GetPagePath and GetMetrics
    /// rebuild it when either key differs.
    /// </summary>
    private PageCanvas canvas;

    private CodePoint currentCode;

    /// <summary>
    /// Compared by reference, so an equal but distinct source object still forces a rebuild.
    /// </summary>
    private object canvasSource;

    private Matrix2D transform = new Matrix2D();

    private PageObject pageObject;

    /// <summary>
    /// Throws ArgumentNullException when source is null or when source.d(1936876899u) yields no
    /// page object.
    /// </summary>
    public PageRenderer(PageSettings settings, DocumentSource source) {
        if (source == null) {
            throw new ArgumentNullException(ResourceCache.Lookup(596869727));
        }
        host = settings.lrf();
        pageObject = source.d(1936876899u);
        if (pageObject == null) {
            throw new ArgumentNullException(ResourceCache.Lookup(596869698));
        }
        if (settings.v()) {
            pageObject.v(false);
        }
        Matrix2D baseMatrix, combined, pageMatrix;
        Arc[] points = new Arc[]{new Arc(1f, 0f)};
        pageMatrix = pageObject.jel();
        pageMatrix.d(points, 1);
        // A pageMatrix whose hmn and hmo differ, or for which v() is false, leads to the same
        // pageObject.v(false) call as settings.v().
        if (!pageMatrix.v() || pageMatrix.hmn != pageMatrix.hmo) {
            pageObject.v(false);
        }
        baseMatrix = new Matrix2D();
        Matrix2D.d(points[0], baseMatrix);
        combined = new Matrix2D(baseMatrix);
        combined.d(pageMatrix);
        emSize = Math.Abs(combined.hmo);
        pixelSize = settings.d() ? emSize : (float)Math.Round((double)emSize);
        float rawWidth, roundedWidth;
        rawWidth = Math.Abs(combined.hmn);
        roundedWidth = settings.d() ? rawWidth : (float)Math.Round((double)rawWidth);
        horizontalScale = settings.d() ? 1f : rawWidth / roundedWidth;
        antiAlias = pageObject.jef();
        // Keeps the combined matrix's sign on each axis but uses the rounded magnitudes, so a
        // mirrored page stays mirrored after rounding; translation is zero.
        fontTransform = new AffineMatrix(new double[]{Math.Sign(combined.hmn) < 0 ? -roundedWidth : roundedWidth, combined.O, combined.hmp, Math.Sign(combined.hmo) < 0 ? -pixelSize : pixelSize, 0, 0});
        transform.d(baseMatrix.hmn, -baseMatrix.hmp, baseMatrix.hml, -baseMatrix.O, baseMatrix.hmo, baseMatrix.hmm, 0f, 0f, 1f);
        // Italic adds a shear of -0.34 to transform after the base matrix.
        if (settings.v() && (settings.lre() & FontFlags.Italic) == FontFlags.Italic) {
            Matrix2D shear = new Matrix2D();
            shear.c(-0.34f, 0f, 0f, 0f);
            transform.d(shear);
        }
        if (settings.v() && (settings.lre() & FontFlags.Bold) == FontFlags.Bold) {
            double stemWidth = host.ZeiFd().tyiFv() ? host.ZeiFd().tyiFc() + Math.Abs(host.ZeiFd().tyiFB()) : host.ZeiFd().tyiFv() + Math.Abs(host.ZeiFd().tyiFn());
            // Rounds away from zero, e.g. a stem width of 250 gives 2.5 and then 3; without the
            // bold flag the amount stays 0.
            emboldenAmount = (int)Math.Round(stemWidth / 100.0, MidpointRounding.AwayFromZero);
        }
    }

    /// <summary>
    /// All metrics are scaled to emSize; the value passed to c is the larger of the first two
    /// values' sum and emSize plus tyiFm, e.g. 10 + 3 = 13 against 12 + 2 = 14 gives 14.
    /// </summary>
    public override BrushInfo ComputeBounds() {
        BrushInfo bounds = new BrushInfo();
        bounds.d((float)(host.ZeiFd().tyiFv() ? host.ZeiFd().tyiFB((double)emSize) : host.ZeiFd().tyiFv((double)emSize)));
        bounds.v((float)Math.Abs(host.ZeiFd().tyiFv() ? host.ZeiFd().tyiFb((double)emSize) : host.ZeiFd().tyiFt((double)emSize)));
        bounds.c(Math.Max(bounds.d() + bounds.v(), emSize + (float)host.ZeiFd().tyiFm((double)emSize)));
        bounds.t((float)host.ZeiFd().tyiFO(emSize));
        bounds.n((float)host.ZeiFd().tyiFu(emSize));
        bounds.B((float)host.ZeiFd().tyiFg(emSize));
        bounds.b((float)host.ZeiFd().tyiFe(emSize));
        bounds.m(emSize);
        return bounds;
    }

    public override void DrawPage(DrawingContext context) {
        PageMetrics metrics = GetMetrics(context.c());
        // The offset's y is negated before it is stored.
        context.t(-metrics.Offset.hfp);
        context.c(metrics.Offset.hfo);
        if (transform.nxr()) {
            context.t((int)Math.Round((double)metrics.Width));
            context.n((int)Math.Round((double)metrics.Height));
            context.d(metrics.ContentWidth * horizontalScale);
            context.v(metrics.ContentHeight);
            return;
        }
        FloatRect bounds;
        bounds = default(FloatRect);
        // The metric box is mapped through transform, and its size is rounded up so the sheared or
        // rotated glyph fits.
        transform.d(ref bounds, new FloatRect(0f, 0f, (float)Math.Abs(metrics.Width), (float)Math.Abs(metrics.Height)));
        context.t((int)Math.Ceiling((double)bounds.Width()));
        context.n((int)Math.Ceiling((double)bounds.Height()));
        Arc origin;
        origin = default(Arc);
        transform.nxt().Invoke(transform, context.icr(), context.ics(), ref origin);
        // The mapped origin is shifted by the mapped box's top-left corner.
        context.t(origin.hfp + bounds.top);
        context.c(origin.hfo + bounds.left);
        Arc advance;
        advance = default(Arc);
        transform.nxt().Invoke(transform, metrics.ContentWidth, metrics.ContentHeight, ref advance);
        context.d(advance.hfo);
        context.v(advance.hfp);
    }

    public override void RenderPage(DrawingContext context) {
        context.d(RasterizePath(context.t(), context.n(), GetPagePath(context)));
    }

    public override GraphicsPath2 GetPagePath(DrawingContext context) {
        // The canvas is cached by code and source, and a different code from context.c() or a
        // different source rebuilds it.
        var source = context.icm()?.laa() ?? host;
        // A null currentCode on the first call forces the first build.
        if (currentCode == null || currentCode.d() != context.c() || !object.ReferenceEquals(canvasSource, source)) {
            currentCode = new CodePoint(context.c());
            canvasSource = source;
            canvas = source.ZeiFd((CharCode)currentCode, CreateRenderContext());
        }
        SettingsHolder outline;
        outline = canvas.pfiFd();
        ColorMap2 box;
        box = canvas.mwq();
        // Negates y and shifts by -box.d (floored when jei() is true) and by ceil(box.t), e.g.
        // box.d 1.3 and box.t 9.2 give a shift of (-1, 10).
        AffineMatrix flip = new AffineMatrix(new double[]{1, 0, 0, -1, pageObject.jei() ? -Math.Floor(box.d) : -box.d, Math.Ceiling(box.t)});
        GraphicsPath2 path, transformed;
        path = BuildOutline(outline, flip);
        if (!transform.nxr()) {
            transformed = new GraphicsPath2();
            path.d(transform, transformed);
            FloatRect bounds;
            bounds = default(FloatRect);
            // The box width uses the same floored or unfloored left edge as the flip matrix, so
            // the mapped bounds match the flipped outline.
            transform.d(ref bounds, new FloatRect(0f, 0f, (float)(box.c - (pageObject.jei() ? Math.Floor(box.d) : box.d)), (float)(Math.Ceiling(box.t) - box.v)));
            Matrix2D shift;
            shift = new Matrix2D();
            // Shifting by the negated top-left corner moves the mapped outline back to start at
            // zero.
            shift.d(-bounds.left, -bounds.top);
            transformed.d(shift, path);
        }
        return path;
    }

    public override int GetReferenceId(int index) {
        // The cast throws InvalidCastException when the value at index is not a CodePoint.
        return ((CodePoint)(object)host.ZeiFd().oeiFd(index)).d();
    }

    public override int ResolveDestination(Glyph glyph) {
        return ContextualShaper.ResolveGlyph(GetReferenceId(glyph.d()), glyph, host);
    }

    public override float MeasureSpan(int first, int second) {
        // Scales the pair value to pixels, e.g. 50 with pixelSize 12 over 1000 gives 0.6.
        return (float)(host.ZeiFd().tyiFd((CharCode)new CodePoint(first), (CharCode)new CodePoint(second)) * pixelSize / host.ZeiFd().tyiFd());
    }

    /// <summary>
    /// Walks the segments in order, maps every point through matrix, and adds move, line, cubic and
    /// close steps to a new path; other segment types are skipped.
    /// </summary>
    private static GraphicsPath2 BuildOutline(SettingsHolder holder, AffineMatrix matrix) {
        CubicSegment cubic;
        GraphicsPath2 path = new GraphicsPath2();
        foreach (IPathSegment segment in holder.GetSettings()) {
            MoveSegment move;
            double x, y;
            if ((move = segment as MoveSegment) != null) {
                matrix.TransformPoint(move.d(), move.v(), out x, out y);
                path.d((float)x, (float)y);
            } else {
                LineSegment2 line;
                if ((line = segment as LineSegment2) != null) {
                    matrix.TransformPoint(line.d(), line.v(), out x, out y);
                    path.v((float)x, (float)y);
                } else if ((cubic = segment as CubicSegment) != null) {
                    matrix.TransformPoint(cubic.d(), cubic.v(), out x, out y);
                    double x2, y2;
                    matrix.TransformPoint(cubic.c(), cubic.t(), out x2, out y2);
                    double x3, y3;
                    matrix.TransformPoint(cubic.n(), cubic.B(), out x3, out y3);
                    path.d((float)x, (float)y, (float)x2, (float)y2, (float)x3, (float)y3);
                } else if (segment is ClosePathSegment) {
                    path.iee();
                }
            }
        }
        return path;
    }

    /// <summary>
    /// Fills path on a new width by height bitmap with all four state bytes at 255 and the page
    /// object's antialias flag, then returns the bitmap's bytes.
    /// </summary>
    private byte[] RasterizePath(int width, int height, GraphicsPath2 path) {
        Bitmap2 bitmap = new Bitmap2(width, height);
        GraphicsState2 state = new GraphicsState2();
        state.d(default(BrushMarker));
        state.d((byte)255, (byte)255, (byte)255, (byte)255);
        state.d(antiAlias);
        PathRenderer renderer = new PathRenderer(bitmap);
        renderer.d(false);
        renderer.d(path, state);
        return bitmap.jiw();
    }

    private struct PageMetrics {
        public float Width;

        public float Height;

        public Arc Offset;

        public float ContentWidth;

        public float ContentHeight;
    }

    private PageMetrics GetMetrics(int code) {
        // Unlike GetPagePath, this always keys the cache to host, so it rebuilds after GetPagePath
        // used another source.
        if (currentCode == null || currentCode.d() != code || !object.ReferenceEquals(canvasSource, host)) {
            currentCode = new CodePoint(code);
            canvasSource = host;
            canvas = host.ZeiFd((CharCode)currentCode, CreateRenderContext());
        }
        ColorMap2 box = canvas.mwq();
        PageMetrics metrics;
        metrics = default(PageMetrics);
        // With jei(), x is canvas.mwo() minus the fractional part of box.d, e.g. 4 - 0.3 = 3.7;
        // otherwise box.d.
        metrics.Offset = new Arc((float)(pageObject.jei() ? canvas.mwo() - (box.d - Math.Floor(box.d)) : box.d), (float)box.t);
        // Spans whole pixels, e.g. left 1.3 and right 5.2 give 6 - 1 = 5.
        metrics.Width = (float)(Math.Ceiling(box.c) - Math.Floor(box.d));
        metrics.Height = (float)(Math.Ceiling(box.t) - Math.Floor(box.v));
        metrics.ContentWidth = (float)canvas.c();
        metrics.ContentHeight = (float)canvas.t();
        if (pageObject.jei()) {
            // right moves by the same fraction as the left edge; extra is canvas.n() minus the gap
            // from right up to the next whole number.
            double right = box.c + (box.d - Math.Floor(box.d)), extra = (float)(canvas.n() - (Math.Ceiling(right) - right));
            metrics.ContentWidth = metrics.Offset.hfo + metrics.Width + (float)extra;
        }
        return metrics;
    }

    private RenderContext CreateRenderContext() {
        // Built anew on each canvas rebuild from the values fixed in the constructor.
        return new RenderContext(pixelSize, pageObject.jei(), emboldenAmount, fontTransform);
    }
}
