/*
 * Draws paths, rectangles, images, textured quads and text onto a RasterCodec2 page. A renderer
 * starts with a clip region covering the whole page, a new AffineMatrix3 as its world matrix and
 * the ready flag set. When the forward and reverse matrices are null they leave geometry
 * unchanged, because TransformGeometry and TransformRectOrSelf skip null matrices. Rectangle
 * drawing picks a DrawMode and falls back to building a path for DrawGeometry, and DrawQuad also
 * ends in DrawGeometry. Text methods lay text out twice: with an untransformed measure to return
 * boxes, and with the scale-matrix measure to paint through a PrimitiveWriter.
 */
using System;
using System.Collections.Generic;

internal sealed partial class TileRenderer6
{
    private RasterCodec2 target;

    /// <summary>
    /// Starts as the full page rectangle. DrawPath passes this field straight to its draw routines,
    /// while DrawGeometry builds a new Brush5 from it.
    /// </summary>
    private Brush5 clipRegion;

    private AffineMatrix3 worldMatrix;

    private AffineMatrix3 scaleMatrix;

    private AffineMatrix3 forwardMatrix;

    private AffineMatrix3 reverseMatrix;

    /// <summary>
    /// Set true by the constructor and passed as the last argument to the draw delegate in
    /// DrawGeometry.
    /// </summary>
    private bool ready;

    /// <summary>
    /// Read only by TryGetThinPenScale, where it lets a layout whose GetIsEnabled is false still go
    /// through the uniform-scale test.
    /// </summary>
    private bool mirrored;

    public TileRenderer6(RasterCodec2 page)
    {
        target = page;
        IntRect b = default(IntRect);
        b.SetBounds(0, 0, page.GetWidth(), page.GetHeight());
        clipRegion = new Brush5(b);
        SetWorldMatrix(new AffineMatrix3());
        SetReady(true);
    }

    public AffineMatrix3 GetWorldMatrix()
    {
        return worldMatrix;
    }

    public void SetWorldMatrix(AffineMatrix3 value)
    {
        worldMatrix = value;
    }

    public AffineMatrix3 GetScaleMatrix()
    {
        return scaleMatrix;
    }

    public void SetScaleMatrix(AffineMatrix3 value)
    {
        scaleMatrix = value;
    }

    public AffineMatrix3 GetForwardMatrix()
    {
        return forwardMatrix;
    }

    public void SetForwardMatrix(AffineMatrix3 value)
    {
        forwardMatrix = value;
    }

    public AffineMatrix3 GetReverseMatrix()
    {
        return reverseMatrix;
    }

    public void SetReverseMatrix(AffineMatrix3 value)
    {
        reverseMatrix = value;
    }

    public Brush5 GetClipRegion()
    {
        return clipRegion;
    }

    public bool IsReady()
    {
        return ready;
    }

    public void SetReady(bool value)
    {
        ready = value;
    }

    public bool IsMirrored()
    {
        return mirrored;
    }

    public void SetMirrored(bool value)
    {
        mirrored = value;
    }

    /// <summary>
    /// Each static helper builds a fresh renderer with default state on the page, so matrices set
    /// on some other instance do not apply.
    /// </summary>
    public static void DrawGeometry(RasterCodec2 page, PathGeometry2 geometry, TextLayout3 layout)
    {
        TileRenderer6 renderer = new TileRenderer6(page);
        renderer.DrawGeometry(geometry, layout);
    }

    public static void DrawQuad(RasterCodec2 page, RasterCodec2 source, FloatRect2 bounds, AffineMatrix3 matrix, TextLayout3 layout)
    {
        TileRenderer6 renderer = new TileRenderer6(page);
        renderer.DrawQuad(source, bounds, matrix, layout);
    }

    public void DrawGeometry(PathGeometry2 geometry, TextLayout3 layout)
    {
        // The intersect with the page bounds and the clamping below act on this new Brush5 rather
        // than on the clipRegion field directly. Nothing is drawn if the intersect call returns
        // false.
        Brush5 clip = new Brush5(clipRegion);
        if (!clip.bzps(0, 0, target.GetWidth(), target.GetHeight(), Brush5.AppendMode.Intersect))
        {
            return;
        }

        PathGeometry2 path = geometry;
        PathGeometry2 outline = new PathGeometry2();
        bool filled = true;
        TextLayout3 effective = new TextLayout3(layout);
        float scale;
        // When the pen counts as thin and solid, the new layout's padding is set to zero in either
        // branch; scale is not used further here.
        if (TryGetThinPenScale(layout, GetWorldMatrix(), out scale))
        {
            if (scale == 1d)
            {
                effective.SetPadding(0f);
            }
            else
            {
                effective.SetPadding(0f);
            }
        }

        // With a non-None font the path is first converted into outline, and DrawPath's result
        // decides whether the two filled routines or the two others are chosen below.
        if (effective.GetFont() != ClipMode.None)
        {
            filled = effective.DrawPath(path, outline);
            path = outline;
        }

        // Every path is mapped by the world matrix first. The second mapping uses the reverse
        // matrix when the layout is enabled and the forward matrix otherwise, and a null matrix
        // leaves the path as it is.
        path = TransformGeometry(path, GetWorldMatrix());
        FrameRenderer renderer = FrameRenderer.CreateRenderer(target, GetWorldMatrix(), effective);
        DrawHelpers.gvg draw;
        if (filled)
        {
            // The filled, enabled route uses bonu only when bonv accepts the path against the
            // clip; otherwise it falls back to the forward-matrix bont route.
            if (effective.GetIsEnabled() && DrawHelpers.bonv(path, clip))
            {
                path = TransformGeometry(path, GetReverseMatrix());
                draw = new DrawHelpers.gvg(DrawHelpers.bonu);
            }
            else
            {
                path = TransformGeometry(path, GetForwardMatrix());
                draw = new DrawHelpers.gvg(DrawHelpers.bont);
            }
        }
        else if (effective.GetIsEnabled())
        {
            path = TransformGeometry(path, GetReverseMatrix());
            draw = new DrawHelpers.gvg(DrawHelpers.bons);
        }
        else
        {
            path = TransformGeometry(path, GetForwardMatrix());
            draw = new DrawHelpers.gvg(DrawHelpers.bonr);
        }

        // The clip's bounds from bzpc are deflated by -1 and then clamped to the page. On a 100x50
        // page an edge at -1 becomes 0, and a Right of 101 or a bldo of 51 becomes 100 or 50; the
        // clamped bounds are then passed to bzpj on the clip.
        IntRect bounds = clip.bzpc();
        bounds.Deflate(-1, -1);
        if (bounds.Top < 0)
        {
            bounds.Top = 0;
        }

        if (bounds.bldo > target.GetHeight())
        {
            bounds.bldo = target.GetHeight();
        }

        if (bounds.Left < 0)
        {
            bounds.Left = 0;
        }

        if (bounds.Right > target.GetWidth())
        {
            bounds.Right = target.GetWidth();
        }

        clip.bzpj(bounds);
        // The delegate receives the transformed path, the narrowed clip, the renderer and the
        // ready flag.
        draw(path, clip, renderer, IsReady());
    }

    /// <summary>
    /// Draws a rectangle with a direct routine when the mode allows, and otherwise turns it into a
    /// path for DrawGeometry. The thin-pen check reads the caller's layout, and the zero padding it
    /// sets on the new layout then feeds GetDrawMode, so a thin solid pen can end up in Hairline
    /// mode.
    /// </summary>
    public void DrawPath(FloatRect2 bounds, TextLayout3 layout)
    {
        TextLayout3 effective = new TextLayout3(layout);
        FloatRect2 rect;
        FrameRenderer renderer;
        DrawMode mode;
        Vector22 extent;
        Vector22 penSize;
        float scale;
        if (TryGetThinPenScale(layout, GetWorldMatrix(), out scale))
        {
            if (scale == 1d)
            {
                effective.SetPadding(0f);
            }
            else
            {
                effective.SetPadding(0f);
            }
        }

        extent = default(Vector22);
        mode = GetDrawMode(effective, GetWorldMatrix(), ref extent);
        if (mode == DrawMode.General)
        {
            FillRectangleAsPath(bounds, effective);
            return;
        }

        // The rectangle is mapped by the world matrix, then by the reverse or forward matrix
        // chosen by GetIsEnabled, and then normalized.
        rect = TransformRectOrSelf(bounds, GetWorldMatrix());
        rect = TransformRectOrSelf(rect, effective.GetIsEnabled() ? GetReverseMatrix() : GetForwardMatrix());
        rect.Normalize();
        // padded serves only the visibility tests below, while the draw routines receive rect.
        // With a font, the test area is inset by 1 when padding is zero, or by half the pen extent
        // otherwise: an extent of (4, 2) deflates it by 2 horizontally and 1 vertically.
        FloatRect2 padded = new FloatRect2(rect.dgmo, rect.Top, rect.Right, rect.Bottom);
        if (effective.GetFont() != ClipMode.None)
        {
            if (effective.GetPadding() == 0f)
            {
                padded.Deflate(1f, 1f);
            }
            else
            {
                penSize = mode == DrawMode.Wide ? extent : GetPenExtent(effective, GetWorldMatrix());
                padded.Deflate(0.5f * penSize.cdkt, 0.5f * penSize.cdku);
            }
        }

        // Nothing is drawn and no renderer is created when bzoy is true for the inset rectangle,
        // or when the clip region's bzpo is true for its enclosing integer rectangle.
        if (MathUtil2.bzoy(padded))
        {
            return;
        }

        IntRect outer = default(IntRect);
        padded.ToOuterRectangle(ref outer);
        if (GetClipRegion().bzpo(outer))
        {
            return;
        }

        renderer = FrameRenderer.CreateRenderer(target, GetWorldMatrix(), effective);
        // Each mode has an enabled routine and a plain one, and Wide also passes the pen extent
        // filled in by GetDrawMode.
        switch (mode)
        {
            case DrawMode.Simple:
                if (effective.GetIsEnabled())
                {
                    DrawHelpers.boob(rect, clipRegion, renderer);
                    return;
                }

                DrawHelpers.booa(rect, clipRegion, renderer);
                return;
            case DrawMode.Wide:
                if (effective.GetIsEnabled())
                {
                    DrawHelpers.bonz(rect, extent, clipRegion, renderer);
                    return;
                }

                DrawHelpers.bony(rect, extent, clipRegion, renderer);
                return;
            case DrawMode.Hairline:
                if (effective.GetIsEnabled())
                {
                    DrawHelpers.bonx(rect, clipRegion, renderer);
                    return;
                }

                DrawHelpers.bonw(rect, clipRegion, renderer);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Copies an image placed at (x, y) onto the page inside clip. A 10x5 image at (3, 4) gives
    /// Left 3, Top 4, Right 13 and bldo 9. After cqxb and cqxa process these bounds, nothing is
    /// drawn unless they contain clip. The renderer is created with a null matrix.
    /// </summary>
    public void DrawImage(PaddedRasterBuffer image, int x, int y, TextLayout3 layout, IntRect clip)
    {
        FrameRenderer renderer = FrameRenderer.CreateRenderer(target, null, layout);
        ClipSource source = new ClipSource();
        IntRect bounds = default(IntRect);
        bounds.Left = x;
        bounds.Top = y;
        bounds.Right = x + image.GetWidth();
        bounds.bldo = y + image.GetHeight();
        source.cqxb(bounds);
        bounds = source.cqxa();
        if (!bounds.Contains(ref clip))
        {
            return;
        }

        source.cqxd(image.Stride());
        source.cqwz(image.PixelData());
        renderer.ReadRows(source, ref clip);
    }

    /// <summary>
    /// Corners are listed as dgmo/Top, Right/Top, Right/Bottom and dgmo/Bottom, so the four points
    /// run around the rectangle in order before blxn is called on the path.
    /// </summary>
    public void DrawQuad(RasterCodec2 source, FloatRect2 bounds, AffineMatrix3 matrix, TextLayout3 layout)
    {
        Vector22[] corners = new Vector22[4];
        corners[0] = new Vector22(bounds.dgmo, bounds.Top);
        corners[1] = new Vector22(bounds.Right, bounds.Top);
        corners[2] = new Vector22(bounds.Right, bounds.Bottom);
        corners[3] = new Vector22(bounds.dgmo, bounds.Bottom);
        // Each corner is overwritten in place with its image under the delegate obtained from
        // matrix.cdmh.
        AffineMatrix3.Transform2 transform = matrix.cdmh();
        for (int i = 0; i < 4; i++)
        {
            transform(matrix, corners[i].cdkt, corners[i].cdku, ref corners[i]);
        }

        PathGeometry2 path = new PathGeometry2();
        path.blxj(corners[0].cdkt, corners[0].cdku);
        path.blxk(corners[1].cdkt, corners[1].cdku);
        path.blxk(corners[2].cdkt, corners[2].cdku);
        path.blxk(corners[3].cdkt, corners[3].cdku);
        path.blxn();
        // The source raster becomes a filter with Clamp spreading in both directions and the same
        // matrix, and it is set on a new layout through SetTabStops. The font is set to None, so
        // DrawGeometry skips its outline step and takes a filled route.
        ColorTableFilterBase filter = ColorTableFilterBase.cqwh(source, SpreadMode.Clamp, SpreadMode.Clamp, matrix);
        TextLayout3 effective = new TextLayout3(layout);
        effective.SetFont(ClipMode.None);
        effective.SetTabStops(filter);
        DrawGeometry(path, effective);
    }

    /// <summary>
    /// Lays text into a rectangle and paints it. Boxes come from a layout pass that uses a measure
    /// built from a new AffineMatrix3 and the untransformed bounds. Painting uses the scale-matrix
    /// measure and bounds mapped by the world matrix. origin is the bounds' dgmo and Top, read
    /// before bounds is reassigned. Empty text returns no boxes and a zero origin without painting.
    /// </summary>
    public void LayoutText(string text, FloatRect2 bounds, TextLayout3 layout, out List<IntRect> boxes, out Vector22 origin)
    {
        origin = default(Vector22);
        if (string.IsNullOrEmpty(text))
        {
            boxes = new List<IntRect>();
            return;
        }

        AffineMatrix3 identity = new AffineMatrix3();
        PadMap layoutMeasure = layout.CreateLayoutMeasure(identity);
        SessionCache layoutCache = SessionCache.GetOrCreate(layout.GetFontFamily(), layoutMeasure);
        TextLayoutEngine layoutEngine = new TextLayoutEngine(layoutCache, layout);
        List<PlacedElement2> placed = layoutEngine.LayoutText(text, bounds);
        boxes = TextLayoutEngine.CollectBoxes(placed, layoutCache.GetBackendHandle(), layout.GetFontFamily().dtqg());
        origin.cdkt = bounds.dgmo;
        origin.cdku = bounds.Top;
        PadMap renderMeasure = layout.CreateLayoutMeasure(GetScaleMatrix());
        bounds = TransformRect(GetWorldMatrix(), bounds);
        SessionCache renderCache = SessionCache.GetOrCreate(layout.GetFontFamily(), renderMeasure);
        FrameRenderer renderer = FrameRenderer.CreateRenderer(target, GetWorldMatrix(), layout);
        PaintContext context = new PaintContext();
        context.Initialize(this, renderer, renderCache, layout);
        TextLayoutEngine renderEngine = new TextLayoutEngine(renderCache, layout);
        List<PlacedElement2> rendered = renderEngine.LayoutText(text, bounds);
        PrimitiveWriter writer = new PrimitiveWriter(context);
        writer.WriteItems(rendered);
    }

    /// <summary>
    /// Paints text starting at a point mapped by the world matrix. Boxes come from a second layout
    /// at (0, 0) with a new AffineMatrix3, so they are relative to origin, which is (x, y) as
    /// given. Empty text, or a clip region for which bzpd is true, returns no boxes and paints
    /// nothing.
    /// </summary>
    public void LayoutText(string text, float x, float y, TextLayout3 layout, bool flag, out List<IntRect> boxes, out Vector22 origin)
    {
        origin = new Vector22(x, y);
        if (string.IsNullOrEmpty(text) || GetClipRegion().bzpd())
        {
            boxes = new List<IntRect>();
            return;
        }

        PadMap renderMeasure = layout.CreateLayoutMeasure(GetScaleMatrix());
        SessionCache renderCache = SessionCache.GetOrCreate(layout.GetFontFamily(), renderMeasure);
        Vector22 point = default(Vector22);
        GetWorldMatrix().cdmh().Invoke(GetWorldMatrix(), x, y, ref point);
        FrameRenderer renderer = FrameRenderer.CreateRenderer(target, GetWorldMatrix(), layout);
        PaintContext context = new PaintContext();
        context.Initialize(this, renderer, renderCache, layout);
        TextLayoutEngine renderEngine = new TextLayoutEngine(renderCache, layout);
        PrimitiveWriter writer = new PrimitiveWriter(context);
        List<PlacedElement2> rendered = renderEngine.LayoutGlyphs(text, point.cdkt, point.cdku, flag, GetWorldMatrix());
        writer.WriteItems(rendered);
        AffineMatrix3 identity = new AffineMatrix3();
        PadMap layoutMeasure = layout.CreateLayoutMeasure(identity);
        SessionCache layoutCache = SessionCache.GetOrCreate(layout.GetFontFamily(), layoutMeasure);
        TextLayoutEngine layoutEngine = new TextLayoutEngine(layoutCache, layout);
        List<PlacedElement2> placed = layoutEngine.LayoutGlyphs(text, 0f, 0f, flag, identity);
        boxes = TextLayoutEngine.CollectBoxes(placed, layoutCache.GetBackendHandle(), layout.GetFontFamily().dtqg());
    }

    internal void LayoutTextRuns(string text, FloatRect2 bounds, TextLayout3 layout, out List<IntRect> boxes, out Vector22 origin)
    {
        // Kerning is turned off unless cdlw is true and cdma equals cdmb on the world matrix. The
        // change is made on the caller's layout, so it persists after the call, even through the
        // early exit below.
        if (!GetWorldMatrix().cdlw() || GetWorldMatrix().cdma() != GetWorldMatrix().cdmb())
        {
            layout.SetUseKerning(false);
        }

        origin = new Vector22(0f, 0f);
        if (string.IsNullOrEmpty(text) || GetClipRegion().bzpd())
        {
            boxes = new List<IntRect>();
            return;
        }

        // When both scale-matrix entries are non-zero, bounds are stretched per axis by world over
        // scale for the layout pass. For example, world cdma 2 over scale cdma 1 gives scaleX 2,
        // so dgmo 10 with width 30 becomes dgmo 20 and Right 80. Otherwise both factors stay 1.
        float scaleX = 1f;
        float scaleY = 1f;
        if (GetScaleMatrix().cdma() != 0f)
        {
            if (GetScaleMatrix().cdmb() != 0f)
            {
                scaleX = GetWorldMatrix().cdma() / GetScaleMatrix().cdma();
                float width = bounds.Width() * scaleX;
                bounds.dgmo *= scaleX;
                bounds.Right = bounds.dgmo + width;
                scaleY = GetWorldMatrix().cdmb() / GetScaleMatrix().cdmb();
                float height = bounds.Height() * scaleY;
                bounds.Top *= scaleY;
                bounds.Bottom = bounds.Top + height;
            }
        }

        AffineMatrix3 identity = new AffineMatrix3();
        PadMap layoutMeasure = layout.CreateLayoutMeasure(identity);
        SessionCache layoutCache = SessionCache.GetOrCreate(layout.GetFontFamily(), layoutMeasure);
        WeightBlock layoutWeights = layoutCache.GetBackendHandle();
        TextLayoutEngine layoutEngine = new TextLayoutEngine(layoutCache, layout);
        List<PlacedElement2> placed = layoutEngine.LayoutText(text, bounds);
        boxes = TextLayoutEngine.CollectBoxes(placed, layoutCache.GetBackendHandle(), layout.GetFontFamily().dtqg());
        PadMap renderMeasure = layout.CreateLayoutMeasure(GetScaleMatrix());
        SessionCache renderCache = SessionCache.GetOrCreate(layout.GetFontFamily(), renderMeasure);
        FrameRenderer renderer = FrameRenderer.CreateRenderer(target, GetWorldMatrix(), layout);
        PaintContext context = new PaintContext();
        context.Initialize(this, renderer, renderCache, layout);
        PrimitiveWriter writer = new PrimitiveWriter(context);
        WeightBlock renderWeights = renderCache.GetBackendHandle();
        // offsetY starts at the render cache's GetWeight0 and offsetX at 0. ApplyTransform may
        // change both through ref, and the results shift every glyph in the loop.
        float offsetY = renderWeights.GetWeight0();
        float offsetX = 0f;
        TextLayoutEngine renderEngine = new TextLayoutEngine(renderCache, layout);
        renderEngine.ApplyTransform(GetWorldMatrix(), renderWeights.GetWeight0(), ref offsetX, ref offsetY);
        List<PlacedElement2> output = new List<PlacedElement2>();
        foreach (PlacedElement2 element in placed)
        {
            // Each element's position is taken back to layout units: x drops the anchor's bddm and
            // y drops the layout cache's GetWeight0. Both are then divided by the stretch factors
            // applied to bounds, skipping zero factors, before being mapped by the world matrix.
            float x = element.GetOffset().dgmo - element.GetAnchor().bddm();
            float y = element.GetScale() - layoutWeights.GetWeight0();
            if (scaleX != 0f)
            {
                x /= scaleX;
            }

            if (scaleY != 0f)
            {
                y /= scaleY;
            }

            Vector22 point = default(Vector22);
            GetWorldMatrix().cdmh().Invoke(GetWorldMatrix(), x, y, ref point);
            // An element whose anchor has a source different from the render cache's is looked up
            // in a cache for that source, built with the same render measure; otherwise the render
            // cache is used.
            SessionCache cache = element.GetAnchor().bddq() != null && !ReferenceEquals(element.GetAnchor().bddq().GetSource(), renderCache.GetSource())
                ? SessionCache.GetOrCreate(element.GetAnchor().bddq().GetSource(), renderMeasure)
                : renderCache;
            CacheEntry2 entry = cache.GetEntry(element.GetAnchor().bddg());
            entry.bddr(cache);
            // Positions are rounded with MidpointRounding.AwayFromZero, so 12.5 becomes 13 and
            // -12.5 becomes -13.
            float left = (float)Math.Round(point.cdkt + entry.bddm() + offsetX, MidpointRounding.AwayFromZero);
            float top = (float)Math.Round(point.cdku + entry.bddo() + offsetY, MidpointRounding.AwayFromZero);
            IntRect? fill = null;
            // An optional fill rectangle is mapped by the world matrix and rounded to integers,
            // and elements without one keep a null fill.
            if (element.GetFill().HasValue)
            {
                FloatRect2 source = default(FloatRect2);
                source.SetFromRect(element.GetFill().Value);
                FloatRect2 mapped = default(FloatRect2);
                GetWorldMatrix().cdnc(ref mapped, source);
                IntRect rounded = default(IntRect);
                mapped.ToRounded(ref rounded);
                fill = rounded;
            }

            output.Add(new PlacedElement2(entry, left, top, element.GetScale() + offsetY, fill));
        }

        writer.WriteItems(output);
    }

    /// <summary>
    /// Unlike TransformRectOrSelf, this does not check matrix for null.
    /// </summary>
    private static FloatRect2 TransformRect(AffineMatrix3 matrix, FloatRect2 rect)
    {
        FloatRect2 result = default(FloatRect2);
        matrix.cdnc(ref result, rect);
        return result;
    }

    /// <summary>
    /// Maps vectors of length width along x and y through the matrix and succeeds only when both
    /// estimated lengths are at most 1, returning their mean. Mapped vectors (0.75, 0) and (0,
    /// 0.75) give scale 0.75 and true, while (1.5, 0) fails. When cdlx is true it returns false
    /// with scale 0.
    /// </summary>
    private static bool TryGetUniformPenScale(float width, AffineMatrix3 matrix, out float scale)
    {
        scale = 0f;
        if (matrix.cdlx())
        {
            return false;
        }

        Vector22[] source = new Vector22[2];
        Vector22[] mapped = new Vector22[2];
        source[0].cdlm(width, 0f);
        source[1].cdlm(0f, width);
        matrix.cdnb(mapped, source, 2);
        float first = EstimateLength(mapped[0]);
        float second = EstimateLength(mapped[1]);
        if (first <= 1d && second <= 1d)
        {
            scale = (first + second) * 0.5f;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Estimates length as the larger absolute component plus half the smaller: (3, 4) gives 4 +
    /// 1.5 = 5.5 against a true length of 5. Because the larger component is at least the smaller,
    /// the estimate is never below the true length, so the at-most-1 test leans toward rejecting.
    /// </summary>
    private static float EstimateLength(Vector22 vector)
    {
        float major = Math.Abs(vector.cdkt);
        float minor = Math.Abs(vector.cdku);
        if (major < minor)
        {
            float swap = major;
            major = minor;
            minor = swap;
        }

        return major + minor * 0.5f;
    }

    /// <summary>
    /// The order of the checks decides the mode. A Custom clip mode with zero padding counts as
    /// None. Render hints, a false cdlw or a remaining Custom mode give General. After that, None
    /// gives Simple, zero padding gives Hairline, a successful pen-extent check gives Wide and
    /// fills extent, and anything else gives General.
    /// </summary>
    private static DrawMode GetDrawMode(TextLayout3 layout, AffineMatrix3 matrix, ref Vector22 extent)
    {
        float padding = layout.GetPadding();
        bool noPadding = 0f == padding;
        ClipMode clipMode = layout.GetFont();
        if (clipMode == ClipMode.Custom & noPadding)
        {
            clipMode = ClipMode.None;
        }

        DrawMode mode;
        if (layout.GetRenderHints() != null || !matrix.cdlw() || clipMode == ClipMode.Custom)
        {
            mode = DrawMode.General;
        }
        else if (clipMode == ClipMode.None)
        {
            mode = DrawMode.Simple;
        }
        else if (noPadding)
        {
            mode = DrawMode.Hairline;
        }
        else if (TryGetPenExtent(layout, matrix, ref extent))
        {
            mode = DrawMode.Wide;
        }
        else
        {
            mode = DrawMode.General;
        }

        return mode;
    }

    /// <summary>
    /// Wide mode needs a string format of zero and a border width of at least 1.4142135; extent is
    /// written only on success.
    /// </summary>
    private static bool TryGetPenExtent(TextLayout3 layout, AffineMatrix3 matrix, ref Vector22 extent)
    {
        if ((int)layout.GetStringFormat() != 0)
        {
            return false;
        }

        if (layout.GetBorderWidth() < 1.4142135f)
        {
            return false;
        }

        extent = GetPenExtent(layout, matrix);
        return true;
    }

    /// <summary>
    /// Maps the vector (padding, padding) through the matrix and takes absolute values, so a mapped
    /// (-3, 4) gives (3, 4).
    /// </summary>
    private static Vector22 GetPenExtent(TextLayout3 layout, AffineMatrix3 matrix)
    {
        Vector22[] mapped = new Vector22[1];
        Vector22[] source = new Vector22[] { new Vector22(layout.GetPadding(), layout.GetPadding()) };
        matrix.cdnb(mapped, source, 1);
        return new Vector22(Math.Abs(mapped[0].cdkt), Math.Abs(mapped[0].cdku));
    }

    /// <summary>
    /// General-mode fallback for DrawPath: the rectangle becomes a path with FillMode3.Alternate
    /// and goes through DrawGeometry with the same layout.
    /// </summary>
    private void FillRectangleAsPath(FloatRect2 rect, TextLayout3 layout)
    {
        PathGeometry2 path = new PathGeometry2();
        path.blxq(rect);
        path.blws(FillMode3.Alternate);
        DrawGeometry(path, layout);
    }

    /// <summary>
    /// Only Solid pens qualify. Zero padding gives scale 1 directly. Otherwise the uniform-scale
    /// test runs when the layout is enabled or the renderer is mirrored, and a disabled, unmirrored
    /// layout fails with scale 0.
    /// </summary>
    private bool TryGetThinPenScale(TextLayout3 layout, AffineMatrix3 matrix, out float scale)
    {
        if (layout.GetFont() != ClipMode.Solid)
        {
            scale = 0f;
            return false;
        }

        float padding = layout.GetPadding();
        if (padding == 0f)
        {
            scale = 1f;
            return true;
        }

        if (!layout.GetIsEnabled())
        {
            if (IsMirrored())
            {
                return TryGetUniformPenScale(padding, matrix, out scale);
            }

            scale = 0f;
            return false;
        }

        return TryGetUniformPenScale(padding, matrix, out scale);
    }

    /// <summary>
    /// A null matrix returns the input instance itself; otherwise blxv writes into a new
    /// PathGeometry2, which is returned.
    /// </summary>
    private PathGeometry2 TransformGeometry(PathGeometry2 path, AffineMatrix3 matrix)
    {
        if (matrix != null)
        {
            PathGeometry2 result = new PathGeometry2();
            path.blxv(matrix, result);
            return result;
        }

        return path;
    }

    private FloatRect2 TransformRectOrSelf(FloatRect2 rect, AffineMatrix3 matrix)
    {
        if (matrix == null)
        {
            return rect;
        }

        FloatRect2 result = default(FloatRect2);
        matrix.cdnc(ref result, rect);
        return result;
    }
}
