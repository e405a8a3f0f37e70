/*
 * Bundles an OdTextRenderer built from the rasterization options with mutable drawing state
 * exposed through plain accessors. ApplyRecords hands this one context, together with each record
 * of a drawing, to the handler OdObjectMapper creates for that record, so every handler shares the
 * same context in record order. Disposal releases the renderer before the base class release runs.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.ImageOptions;

internal sealed class VectorRasterizationContext : DisposableObject
{
    private readonly OdTextRenderer rasterizer;
    /// <summary>
    /// Starts false; only SetDirty changes it.
    /// </summary>
    private bool isDirty = false;

    public VectorRasterizationContext(VectorRasterizationOptions rasterizeOptions)
    {
        rasterizer = new OdTextRenderer(rasterizeOptions);
    }

    internal OdTextRenderer GetRasterizer()
    {
        return rasterizer;
    }

    internal bool IsDirty()
    {
        return isDirty;
    }

    internal void SetDirty(bool value)
    {
        isDirty = value;
    }

    private PointF[] points;

    internal PointF[] GetPoints()
    {
        return points;
    }

    internal void SetPoints(PointF[] value)
    {
        points = value;
    }

    private RectangleF bounds;

    internal RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    private int pageIndex;

    internal int GetPageIndex()
    {
        return pageIndex;
    }

    internal void SetPageIndex(int value)
    {
        pageIndex = value;
    }

    private bool isCropped;

    internal bool IsCropped()
    {
        return isCropped;
    }

    internal void SetCropped(bool value)
    {
        isCropped = value;
    }

    /// <summary>
    /// Starts as a fresh instance rather than null, so the getter returns an object before any
    /// setter runs; graphicStyle below does the same.
    /// </summary>
    private BoundsHolder colorSettings = new BoundsHolder();

    internal BoundsHolder GetColorSettings()
    {
        return colorSettings;
    }

    internal void SetColorSettings(BoundsHolder value)
    {
        colorSettings = value;
    }

    private SizeF size;

    internal SizeF GetSize()
    {
        return size;
    }

    internal void SetSize(SizeF value)
    {
        size = value;
    }

    private OdGraphicStyle graphicStyle = new OdGraphicStyle();

    internal OdGraphicStyle GetGraphicStyle()
    {
        return graphicStyle;
    }

    internal void SetGraphicStyle(OdGraphicStyle value)
    {
        graphicStyle = value;
    }

    /// <summary>
    /// Defaults to true and is reached through IsEnabled and SetEnabled.
    /// </summary>
    private bool drawPropertyTableFeatures = true;

    internal bool IsEnabled()
    {
        return drawPropertyTableFeatures;
    }

    internal void SetEnabled(bool value)
    {
        drawPropertyTableFeatures = value;
    }

    public void ApplyRecords(IRenderable drawing)
    {
        // Gets a handler for each record from OdObjectMapper.CreateHandler, in the order Records
        // yields them, and passes it this context.
        foreach (OdObject odObject in drawing.Records)
        {
            OdObjectMapper.CreateHandler(odObject).cevn(this, odObject);
        }
    }

    protected override void ReleaseManagedResources()
    {
        // The renderer belongs to this context and is disposed here, before the base class
        // releases its own resources.
        if (rasterizer != null) rasterizer.Dispose();
        base.ReleaseManagedResources();
    }
}
