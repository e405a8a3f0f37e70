/*
 * Renders images and shapes into an off-screen raster canvas and maps page coordinates to pixels
 * through one transform fixed at construction. Each render call first gets a cache entry for an
 * integer index, and the entry's kind picks one of four outcomes. It may redraw and return a
 * stored drawable, skip the item, only draw it, or draw it and return the captured pixel region as
 * encoded bytes. Before any new image or shape is drawn, the pending region from SetDirtyRegion is
 * drawn, so SetDirtyRegion must run before drawing or any IBlockEditor member. The canvas and
 * renderer are built on first use, and Dispose releases them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal abstract class ImageRenderer2 : IDocumentWriter, IBlockEditor, System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GeometryBounds bounds;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IChainable chain;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Drawing.Size canvasSize;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly TransformMatrix pageTransform;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Bitmap2 bitmap;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GraphicsCanvas canvas;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GraphicsRenderer renderer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private dta pendingRegion;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IndexedList2<hcs> cache;

    protected ImageRenderer2(GeometryBounds d, System.Drawing.Size e, IChainable x)
    {
        bounds = d;
        chain = x;
        // canvasSize must be computed first because the page transform targets it.
        canvasSize = LimitSize(e);
        pageTransform = TransformMatrix.elfp(bounds.craa(), new System.Drawing.RectangleF(default, canvasSize));
    }

    public abstract bool ConfigureFormat(ColorCode p0, bool p1);
    public abstract bool ConfigureOptions(GeometryKind p0);

    protected virtual void ReleaseResources(bool d)
    {
        // Only the disposing path frees them; nulling them lets a later EnsureCanvas rebuild the
        // canvas.
        if (d)
        {
            if (canvas != null)
            {
                canvas.Dispose();
                canvas = null;
            }
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
        }
    }

    public void Dispose()
    {
        ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }

    public void SetDirtyRegion(IFontConsumer d, IRectangleLayout e)
    {
        pendingRegion = new dta(bounds.craa(), d, e);
    }

    private void EnsureCanvas()
    {
        // The bitmap is the guard, so canvas and renderer are expected to exist whenever it is
        // non-null.
        if (bitmap != null)
        {
            return;
        }
        System.Drawing.Size size = canvasSize;
        bitmap = new Bitmap2(size.Width, size.Height, 72.000000f, 72.000000f);
        canvas = new GraphicsCanvas(bitmap);
        // chain.Next() is consumed only once, when the canvas is first built.
        DrawingOptions options = new DrawingOptions(chain.Next());
        options.exlu(RenderFlags.Raster);
        ewu settings = new ewu();
        settings.becr(true);
        // Shape edges are drawn without smoothing, images scale by nearest neighbour and text uses
        // grid-fitted antialiasing.
        settings.becr(new System.Nullable<System.Drawing.Drawing2D.SmoothingMode>(System.Drawing.Drawing2D.SmoothingMode.None));
        settings.becr(new System.Nullable<System.Drawing.Drawing2D.InterpolationMode>(System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor));
        settings.becr(new System.Nullable<System.Drawing.Text.TextRenderingHint>(System.Drawing.Text.TextRenderingHint.AntiAliasGridFit));
        renderer = new GraphicsRenderer(lbx.cods, options, settings);
    }

    private static System.Drawing.Size LimitSize(System.Drawing.Size d)
    {
        // Each side is first raised to at least 50, then both are halved together until
        // ImageCodecHelper.IsLargeImage is false. For example, a 30 x 800 request becomes 50 x 800
        // before the check, and integer halving keeps the aspect ratio only approximately.
        int e = System.Math.Max(d.Width, 50);
        int x = System.Math.Max(d.Height, 50);
        while (ImageCodecHelper.IsLargeImage(e, x))
        {
            e /= 2;
            x /= 2;
        }
        return new System.Drawing.Size(e, x);
    }

    public Drawable Render(ImageDescriptor d, System.Drawing.RectangleF e, int x)
    {
        // Dispatch shared with RenderElement: Reuse redraws and returns the stored drawable, Skip
        // and unknown kinds do nothing, DrawOnly draws and returns null, and Capture draws and
        // returns the captured pixels.
        var entry = GetCacheEntry(e, x);
        switch (entry.bodk())
        {
            case kcn.Reuse:
            DrawNode(entry.bodn());
            return entry.bodn();
            case kcn.Skip:
            return null;
            case kcn.DrawOnly:
            DrawImage(d, e, x);
            return null;
            case kcn.Capture:
            DrawImage(d, e, x);
            return CaptureRegion(entry);
            default:
            return null;
        }
    }

    public Drawable RenderElement(DrawingShape d, GeometryKind e, int x)
    {
        // Here the cache entry's area is the shape's computed bounds rather than a caller-supplied
        // rectangle.
        System.Drawing.RectangleF area = new BoundsCalculator().dtwu(d);
        var entry = GetCacheEntry(area, x);
        switch (entry.bodk())
        {
            case kcn.Reuse:
            DrawNode(entry.bodn());
            return entry.bodn();
            case kcn.Skip:
            return null;
            case kcn.DrawOnly:
            DrawShape(d, area, e, x);
            return null;
            case kcn.Capture:
            DrawShape(d, area, e, x);
            return CaptureRegion(entry);
            default:
            return null;
        }
    }

    private void DrawShape(DrawingShape d, System.Drawing.RectangleF e, GeometryKind x, int y)
    {
        System.Drawing.Rectangle pixelBounds = ToPixelBounds(e);
        // An empty clamped rectangle means nothing is drawn, and neither the canvas is created nor
        // the pending region flushed.
        if (pixelBounds.IsEmpty)
        {
            return;
        }
        EnsureCanvas();
        FlushPending();
        // The shape is drawn into its own bitmap the size of the pixel rectangle, then composited
        // onto the canvas by wrk.ewhq with the given geometry kind.
        using (Bitmap2 shapeBitmap = RenderShapeToBitmap(d, pixelBounds))
        {
            wrk.ewhq(shapeBitmap, bitmap, pixelBounds, x);
        }
    }

    private Bitmap2 RenderShapeToBitmap(DrawingShape d, System.Drawing.Rectangle e)
    {
        Bitmap2 shapeBitmap = new Bitmap2(e.Width, e.Height, 72.000000f, 72.000000f);
        GraphicsCanvas shapeCanvas = new GraphicsCanvas(shapeBitmap);
        try
        {
            TransformMatrix toBitmap = TransformMatrix.elfp(e, new System.Drawing.RectangleF(0.000000f, 0.000000f, shapeBitmap.cbow(), shapeBitmap.cbox()));
            // The page-to-canvas mapping is appended before the canvas-to-local one so shape
            // coordinates land in the small bitmap; reversing the order changes the product.
            d.bcgj().elfp(pageTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
            d.bcgj().elfp(toBitmap, System.Drawing.Drawing2D.MatrixOrder.Append);
            renderer.RenderNodeInContext(d, shapeCanvas);
        }
        finally
        {
            // The temporary canvas is always disposed, but the bitmap goes back to the caller, who
            // disposes it.
            shapeCanvas.Dispose();
        }
        return shapeBitmap;
    }

    private void DrawImage(ImageDescriptor d, System.Drawing.RectangleF e, int x)
    {
        System.Drawing.Rectangle pixelBounds = ToPixelBounds(e);
        if (pixelBounds.IsEmpty)
        {
            return;
        }
        EnsureCanvas();
        FlushPending();
        // LoadImageBitmap may return null, and that value is passed on to wrk.ewhq as is.
        using (Bitmap2 image = LoadImageBitmap(d.GetImageData(), d.GetPrimaryBounds(), pixelBounds.Size, d.GetBitmapFormat(), d.IsFlippedHorizontally(), d.IsFlippedVertically()))
        {
            wrk.ewhq(image, bitmap, pixelBounds, d.GetBitmapFormat());
        }
    }

    private System.Drawing.Rectangle ToPixelBounds(System.Drawing.RectangleF d)
    {
        return DrawCommandDispatcher.ClampToBounds(d, pageTransform, canvasSize);
    }

    private static Bitmap2 LoadImageBitmap(byte[] d, System.Drawing.Rectangle e, System.Drawing.Size x, ColorCode y, bool bValue, bool z)
    {
        // Only the five raster operations accepted by IsSourceRasterOperation load image data; any
        // other code, or missing data, yields null.
        if (!IsSourceRasterOperation(y) || d == null)
        {
            return null;
        }
        try
        {
            Bitmap2 source = new Bitmap2(d);
            // The decoded bitmap is kept only if the source rectangle starts at the origin and
            // covers it exactly, the target size matches, no flip is asked for and cvgl holds.
            // Otherwise it is copied into a new target-sized bitmap with any flips, and the source
            // is disposed.
            if (CanUseAsIs(source, e, x, bValue, z))
            {
                return source;
            }
            using (source)
            {
                Bitmap2 scaled = new Bitmap2(x.Width, x.Height, 72.000000f, 72.000000f);
                source.cvfz(e, scaled, new System.Drawing.RectangleF(default, x), bValue, z);
                return scaled;
            }
        }
        catch (ProcessingException7)
        {
            return null;
        }
    }

    private static bool CanUseAsIs(Bitmap2 d, System.Drawing.Rectangle e, System.Drawing.Size x, bool y, bool z)
    {
        return e.X == 0 && e.Y == 0 && e.Width == d.cbow() && e.Height == d.cbox() && x == e.Size && !y && !z && d.cvgl();
    }

    private static bool IsSourceRasterOperation(ColorCode d)
    {
        switch (d)
        {
            case ColorCode.SrcErase:
            case ColorCode.SrcInvert:
            case ColorCode.SrcAnd:
            case ColorCode.MergePaint:
            case ColorCode.SrcPaint:
            return true;
            default:
            return false;
        }
    }

    private Border3 CaptureRegion(hcs d)
    {
        // Copies pixels already drawn on the canvas for the entry's area; the result keeps the
        // entry's page-space location and size alongside the encoded bytes.
        System.Drawing.Rectangle pixelBounds = ToPixelBounds(d.bodm());
        if (pixelBounds.IsEmpty)
        {
            return null;
        }
        Bitmap2 region = new Bitmap2(pixelBounds.Width, pixelBounds.Height, 72.000000f, 72.000000f);
        try
        {
            CopyRegion(pixelBounds, region);
            MemoryStream stream = new MemoryStream();
            try
            {
                region.cvge(stream);
                return new Border3(d.bodm().Location, d.bodm().Size, stream.ToArray());
            }
            finally
            {
                stream.Dispose();
            }
        }
        finally
        {
            region.Dispose();
        }
    }

    private hcs GetCacheEntry(System.Drawing.RectangleF d, int e)
    {
        if (cache != null)
        {
            // CreateCacheEntry runs on every call, before afns receives it together with the
            // index.
            return cache.afns(e, CreateCacheEntry(d, e));
        }
        return CreateCacheEntry(d, e);
    }

    private static hcs CreateCacheEntry(System.Drawing.RectangleF d, int e)
    {
        hcs entry = new hcs();
        // Default entries ask for Capture, so without a cache every item is drawn and its pixels
        // returned.
        entry.bodj(kcn.Capture);
        entry.bodj(d);
        entry.bodj(e);
        entry.bodj(true);
        return entry;
    }

    public void SetCache(IndexedList2<hcs> d)
    {
        cache = d;
    }

    private void CopyRegion(System.Drawing.Rectangle d, Bitmap2 e)
    {
        // Copies the canvas rectangle into the full extent of the target bitmap, with no flipping.
        bitmap.cvfz(d, e, new System.Drawing.Rectangle(0, 0, e.cbow(), e.cbox()), false, false);
    }

    private void DrawNode(Drawable d)
    {
        EnsureCanvas();
        // Wrapping in a group carrying the page transform maps the drawable's page coordinates
        // onto canvas pixels.
        ShapeGroup group = new ShapeGroup(null);
        group.bcgj(pageTransform);
        group.ahsr(d);
        renderer.RenderNodeInContext(group, canvas);
    }

    private void FlushPending()
    {
        // Runs before each new image or shape: draws the pending content onto the canvas, then
        // calls awxl on the pending region.
        DrawNode(pendingRegion.awxt());
        pendingRegion.awxl();
    }

    void IBlockEditor.awxl()
    {
        pendingRegion.awxl();
        if (bitmap == null)
        {
            return;
        }
        // Rebuilds bitmap and canvas at the same pixel size while keeping the existing renderer.
        int d = bitmap.cbow();
        int e = bitmap.cbox();
        canvas.Dispose();
        bitmap.Dispose();
        bitmap = new Bitmap2(d, e);
        canvas = new GraphicsCanvas(bitmap);
    }

    void IBlockEditor.awxl(Drawable d)
    {
        // This and the remaining IBlockEditor members forward straight to the pending region.
        pendingRegion.awxl(d);
    }

    void IBlockEditor.awxp(Drawable d)
    {
        pendingRegion.awxp(d);
    }

    void IBlockEditor.awxq(Drawable d)
    {
        pendingRegion.awxq(d);
    }
}
