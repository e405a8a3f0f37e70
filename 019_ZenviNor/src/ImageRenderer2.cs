internal sealed partial class ImageRenderer2 : ImageRendererBase
{
    /// <summary>
    /// Sets up the canvas renderer in a fixed order: object table sized to the header's object
    /// count, color profile loaded and stored in the context, page bounds from the page size, then
    /// the viewport that fits the source bounds into CreateBounds. Because PageScale is the page
    /// size times 25 over the resolution, the canvas scale works out to ResolutionX / 25 and
    /// ResolutionY / 25 for non-zero page sizes, for example 4 at a resolution of 100.
    /// </summary>
    public ImageRenderer2(RenderContext context, RenderOptions options) : base(context, options)
    {
        canvasRenderer = new CanvasRenderer(this);
        canvasRenderer.SetObjectTable(new object[context.GetHeader().GetObjectCount()]);
        ColorProfile profile = new ProfileLoader(context, GetRenderOptions()).Load();
        context.SetColorProfile(profile);
        PageBounds = new PixelBounds(default(LayoutSpace), options.GetPageSize());
        canvasRenderer.SetViewport(FitBounds((FloatBounds)GetSourceBounds(), CreateBounds()));
        PageSize = new DimensionPair(PageBounds.GetWidth(), PageBounds.GetHeight());
        PageScale = CalculateScale(PageSize);
        canvasRenderer.SetScaleX(PageSize.GetWidth() / PageScale.GetX());
        canvasRenderer.SetScaleY(PageSize.GetHeight() / PageScale.GetY());
        canvasRenderer.SetRenderFlags(RenderFlags.Raster);
        // The clip is the source bounds when the canvas reports a clip, otherwise the placeable
        // header bounds when placeable data is present, otherwise the whole page.
        bool hasClip = canvasRenderer.HasClip();
        if (hasClip)
        {
            canvasRenderer.SetClip(GetSourceBounds());
        }
        else
        {
            bool hasPlaceable = context.GetPlaceableData().Length != 0;
            if (hasPlaceable)
            {
                canvasRenderer.SetClip(context.GetPlaceableHeader().GetBounds());
            }
            else
            {
                canvasRenderer.SetClip(PageBounds);
            }
        }

        canvasRenderer.SetPixelBounds(PageBounds);
    }

    /// <summary>
    /// Converts the image size from its own resolution to ResolutionX and ResolutionY; for example,
    /// a width of 800 at 300 dpi with ResolutionX 96 gives 256.
    /// </summary>
    protected FloatBounds CreateBounds()
    {
        FloatBounds bounds = new FloatBounds(0f, 0f, (float)GetImage().GetWidth() * ResolutionX / GetResolution(), (float)GetImage().GetHeight() * ResolutionY / GetResolution());
        return bounds;
    }

    public override IntSize CreateImage()
    {
        IntSize size = CreateImage(((RenderContext)(object)GetImage()).GetWidth(), ((RenderContext)(object)GetImage()).GetHeight());
        return size;
    }

    /// <summary>
    /// Rounds the requested size with Math.Round, which sends midpoints to the even integer (2.5
    /// becomes 2), then renders the whole placeable area into a new graphics context of that size.
    /// The clip region covers the full image, and the graphics context is disposed even when
    /// rendering throws.
    /// </summary>
    public override IntSize CreateImage(float width, float height)
    {
        IntSize size = new IntSize((int)System.Math.Round((double)width), (int)System.Math.Round((double)height));
        canvasRenderer.SetImageSize(size);
        canvasRenderer.SetClipRegion(new ClipRegion(new PixelBounds(0, 0, size.GetWidth(), size.GetHeight())));
        GraphicsContext graphics;
        FloatPoint2[] corners;
        AffineTransform transform;
        bool hasBackground;
        IntSize result;
        FloatBounds sourceBounds = new FloatBounds(0f, 0f, ((RenderContext)(object)GetImage()).GetPlaceableHeader().GetSize().GetWidth(), (float)((RenderContext)(object)GetImage()).GetPlaceableHeader().GetSize().GetHeight());
        {
            // Three corners (top-left, top-right, bottom-left) fix the affine map from the
            // placeable header's size onto the output size.
            corners = new FloatPoint2[]{new FloatPoint2(0f, 0f),
                new FloatPoint2(width, 0f), new FloatPoint2(0f, height)};
            {
                transform = new AffineTransform(sourceBounds, corners);
                graphics = GraphicsContext.FromImage(size);
                {
                    try
                    {
                        // The context is cleared only when the options give a non-empty background
                        // color; otherwise drawing starts on the context as created.
                        hasBackground = !GetRenderOptions().GetBackgroundColor().IsEmpty();
                        if (hasBackground)
                        {
                            graphics.Clear(GetRenderOptions().GetBackgroundColor());
                        }

                        graphics.SetInterpolationMode(InterpolationMode.Bilinear);
                        Render((object)graphics, transform);
                    }
                    finally
                    {
                        if (graphics != null)
                        {
                            ((System.IDisposable)graphics).Dispose();
                        }
                    }

                    {
                        result = size;
                        return result;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works on a clone of the graphics transform, moving to the target position plus the placeable
    /// origin and scaling the placeable size onto the target bounds; a placeable width of 1000
    /// drawn into a 250-wide target scales x by 0.25.
    /// </summary>
    public override void DrawImage(GraphicsContext graphics, IntSize size, FloatBounds bounds)
    {
        canvasRenderer.SetImageSize(size);
        RenderContext context = (RenderContext)(object)GetImage();
        AffineTransform transform = graphics.GetTransform().Clone();
        transform.Translate(bounds.GetX() + context.GetPlaceableHeader().GetOrigin().GetX(), bounds.GetY() + context.GetPlaceableHeader().GetOrigin().GetY());
        transform.Scale(bounds.GetWidth() / context.GetPlaceableHeader().GetSize().GetWidth(), bounds.GetHeight() / context.GetPlaceableHeader().GetSize().GetHeight());
        Render((object)graphics, transform);
    }

    /// <summary>
    /// Saves the graphics transform and a copy of its clip in the canvas renderer before replacing
    /// the transform, then hands each record to the handler registered for its type. A type with no
    /// handler throws, and a target that is not a GraphicsContext fails at the first GetTransform
    /// call. Handling stops after a record whose type is 0 or WmfEmbeddedEmf, so later records are
    /// skipped.
    /// </summary>
    public override void RenderRecords(object target, AffineTransform transform)
    {
        canvasRenderer.SetOptions(GetRenderOptions());
        GraphicsContext graphics = target as GraphicsContext;
        canvasRenderer.SetInitialTransform(graphics.GetTransform());
        canvasRenderer.SetInitialClip(graphics.GetClip().Clone());
        canvasRenderer.SetWorldTransform(transform);
        graphics.ResetTransform();
        graphics.SetTransform(transform.Clone());
        try
        {
            foreach (LayerRecord record in GetImage().GetRecords())
            {
                IRecordHandler handler = HandlerRegistry.GetHandler(record.GetRecordType());
                bool hasHandler = handler != null;
                if (hasHandler)
                {
                    handler.Handle(record, graphics, canvasRenderer);
                    // The end check comes after Handle, so the ending record itself is still
                    // handled.
                    bool isEnd = (ushort)record.GetRecordType() == 0 || record.GetRecordType() == RecordType.WmfEmbeddedEmf;
                    if (isEnd)
                    {
                        break;
                    }
                }
                else
                {
                    throw new System.Exception(StringTable.GetString(-933875051) + record.GetRecordType().ToString() + StringTable.GetString(-933875353));
                }
            }
        }
        finally
        {
            // Because this runs in the finally block, a path left open is flushed on both normal
            // and exceptional exit.
            bool hasOpenPath = canvasRenderer.GetCurrentPath() != null && canvasRenderer.IsPathOpen();
            if (hasOpenPath)
            {
                RenderSessionHelper.FlushPath(canvasRenderer);
            }
        }
    }

    /// <summary>
    /// Uses the image's dpi only when its resolution unit is inches and the dpi is positive; any
    /// other case falls back to 96.
    /// </summary>
    private int GetResolution()
    {
        bool hasDpi = GetImage().GetResolutionUnit() == ResolutionUnit2.Inch && ((RenderContext)(object)GetImage()).GetResolutionInfo().GetDpi() > 0;
        int resolution;
        if (hasDpi)
        {
            resolution = ((RenderContext)(object)GetImage()).GetResolutionInfo().GetDpi();
        }
        else
        {
            resolution = 96;
        }

        return resolution;
    }

    private ScaleFactor2 CalculateScale(DimensionPair size)
    {
        ScaleFactor2 scale = new ScaleFactor2(size.GetWidth() * 25f / ResolutionX, size.GetHeight() * 25f / ResolutionY);
        return scale;
    }

    internal void Finish()
    {
    }
}
