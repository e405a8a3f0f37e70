/*
 * Rasterizes drawing elements onto a bitmap canvas sized from the page bounds. Elements reach the
 * shape formatter through the IResourceLoader Load, Unload and Refresh calls. RenderBitmap then
 * draws the formatter's main group through a bounds-to-canvas transform and copies the requested
 * region, scaled, into a new bitmap. The canvas and its graphics are owned here and are released
 * by Dispose or replaced by Reset.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal sealed class PageRenderer3 : IResourceLoader, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ObserverBase observer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BitmapCanvas canvas;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Graphics2 graphics;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NodeRenderer renderer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TransformMatrix transform;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ShapeFormatter formatter;

    /// <summary>
    /// Rendering runs with no smoothing, nearest-neighbour interpolation and grid-fitted
    /// anti-aliased text, and metafile content is rasterized.
    /// </summary>
    public PageRenderer3(RectangleF bounds, ISourceCollection sources, ObserverBase observer, IFontProvider fontProvider)
    {
        this.observer = observer;
        formatter = new ShapeFormatter(bounds, sources, observer);
        Size size = GetCanvasSize(bounds);
        canvas = new BitmapCanvas(size.Width, size.Height, 72f, 72f);
        graphics = new Graphics2(canvas);
        transform = TransformMatrix.aqby(bounds, new RectangleF(default(PointF), size));
        FieldState fieldState = new FieldState(fontProvider);
        fieldState.SetContentKind(MetafileOption.Rasterize);
        RenderSettings settings = new RenderSettings();
        settings.SetIsEnabled(true);
        settings.SetCompositingMode(SmoothingMode.None);
        settings.SetCompositingMode(InterpolationMode.NearestNeighbor);
        settings.SetCompositingMode(TextRenderingHint.AntiAliasGridFit);
        renderer = new NodeRenderer(null, fieldState, settings);
    }

    /// <summary>
    /// Both dimensions are halved together, with integer division, for as long as the check on them
    /// holds, e.g. 4000x3000 becomes 2000x1500, keeping the aspect ratio roughly intact.
    /// </summary>
    private static Size GetCanvasSize(RectangleF bounds)
    {
        int num = FloatComparer.aswj(bounds.Width);
        int num2 = FloatComparer.aswj(bounds.Height);
        while (ImageDecoder.bywc(num, num2))
        {
            num /= 2;
            num2 /= 2;
        }
        return new Size(num, num2);
    }

    /// <summary>
    /// Fields are set to null once disposed, so calling Dispose again does nothing.
    /// </summary>
    public void Dispose()
    {
        if (graphics != null)
        {
            graphics.Dispose();
            graphics = null;
        }
        if (canvas != null)
        {
            canvas.Dispose();
            canvas = null;
        }
    }

    /// <summary>
    /// The page is wrapped in a new node whose format is the bounds-to-canvas transform, and that
    /// wrapper is rendered instead of the page itself.
    /// </summary>
    public void DrawPage(CloneableNode page)
    {
        CloneableNode node = new CloneableNode();
        node.SetFormat(transform);
        node.anbv(page);
        renderer.RenderNode(node, graphics);
    }

    /// <summary>
    /// The rectangle is mapped first by the observer's descriptor and then by the transform into
    /// canvas pixels; that area is stretched to fill the whole target of the given size.
    /// </summary>
    public BitmapCanvas RenderBitmap(RectangleF rect, Size size)
    {
        DrawMainGroup();
        RectangleF rectangleF = observer.GetDescriptor().aqby(rect);
        RectangleF srcR = transform.aqby(rectangleF);
        BitmapCanvas bitmap = new BitmapCanvas(size.Width, size.Height, 72f, 72f);
        CopyTo(srcR, bitmap);
        return bitmap;
    }

    private void CopyTo(RectangleF source, BitmapCanvas target)
    {
        canvas.cebr(source, target, new Rectangle(0, 0, target.GetWidth(), target.GetHeight()), false, false);
    }

    private void DrawMainGroup()
    {
        DrawPage(formatter.GetMainGroup());
        formatter.Reset();
    }

    /// <summary>
    /// Drawn content is discarded by replacing the canvas and graphics with new ones of the same
    /// pixel size, so the transform built in the constructor still matches. Graphics is disposed
    /// before the canvas it draws on.
    /// </summary>
    void IResourceLoader.Reset()
    {
        formatter.Reset();
        int width = canvas.GetWidth();
        int height = canvas.GetHeight();
        graphics.Dispose();
        canvas.Dispose();
        canvas = new BitmapCanvas(width, height);
        graphics = new Graphics2(canvas);
    }

    void IResourceLoader.Load(DrawingElement2 element)
    {
        formatter.Load(element);
    }

    void IResourceLoader.Unload(DrawingElement2 element)
    {
        formatter.Unload(element);
    }

    void IResourceLoader.Refresh(DrawingElement2 element)
    {
        formatter.Refresh(element);
    }
}
