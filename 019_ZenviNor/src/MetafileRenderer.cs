using System;

/// <summary>
/// Renders metafile records onto a raster image.
/// </summary>
internal sealed partial class MetafileRenderer : ElementRenderer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MetafileRenderer"/> class.
    /// </summary>
    /// <param name="node">The metafile node.</param>
    /// <param name="settings">The render settings.</param>
    public MetafileRenderer(GlbNode node, RenderSettings10 settings) : base(node, settings)
    {
        chzr = new DeviceContext2(this);
        // The handle table gets one slot per handle counted in the metafile header.
        chzr.SetHandleTable(new object[(int)node.GetHeader().dvrn()]);
        WtzQuad bounds = new RenderBoundsProvider(node, __n7c45747f110fa4ecca5396b0()).GetBounds();
        node.SetDataBuffer(bounds);
        layout = new IntRectangle(default(IntPoint), settings.GetBounds());
        // The combined transform maps the image bounds onto the frame size in device units.
        chzr.SetCombinedTransform(GetDirtyRegion((FloatRect)CreateBounds(), GetFrameBounds()));
        paint = new PixelPoint(layout.GetWidth(), layout.GetHeight());
        brush = ToPageSize(paint);
        // Device width and height are pixels per page unit, taken from the layout size divided by
        // its page size.
        chzr.SetDeviceWidth(paint.GetX() / brush.GetX());
        chzr.SetDeviceHeight(paint.GetY() / brush.GetY());
        // Anisotropic mapping lets the window and viewport scale independently on each axis.
        chzr.SetMapMode(LineStyle4.Anisotropic);
        // The viewport comes from the image bounds on a memory DC, otherwise from the first stored
        // rectangle when payload chunks exist, and otherwise from the layout.
        if (chzr.IsMemoryDcFlag())
        {
            chzr.SetViewportRect(CreateBounds());
        }
        else if (node.ReadPayloadChunks().Length != 0)
        {
            chzr.SetViewportRect(node.GetDataBuffer().GetFirst());
        }
        else
        {
            chzr.SetViewportRect(layout);
        }

        chzr.SetWindowRect(layout);
    }

    /// <summary>
    /// Gets the frame bounds in device units.
    /// </summary>
    /// <returns>The frame bounds.</returns>
    protected FloatRect GetFrameBounds()
    {
        float width = GetSource().GetWidth() * flka;
        // Width uses flka and height uses DpiY, so each axis is scaled by its own resolution
        // before dividing by units per inch.
        return new FloatRect(0f, 0f, width / GetUnitsPerInch(), (float)GetSource().GetHeight() * (float)DpiY / GetUnitsPerInch());
    }

    /// <summary>
    /// Renders the whole metafile to a new raster image.
    /// </summary>
    /// <returns>The rendered image.</returns>
    public override RasterImage3 __n69d09411a9cf52339b8cbaba()
    {
        float width = ((GlbNode)GetSource()).GetMinBound();
        return __n69d09411a9cf52339b8cbaba(width, ((GlbNode)GetSource()).GetMaxBound());
    }

    /// <summary>
    /// Renders the whole metafile to a new raster image of the given size.
    /// </summary>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    /// <returns>The rendered image.</returns>
    public override RasterImage3 __n69d09411a9cf52339b8cbaba(float width, float height)
    {
        // Width and height are rounded to whole pixels; fractional sizes never truncate.
        RasterImage3 image = new RasterImage3((int)Math.Round((double)width), (int)Math.Round((double)height));
        chzr.SetPrimaryFont(image);
        chzr.SetDefaultPen(new StoreHandle(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight())));
        IntRectangle frame = ((GlbNode)GetSource()).GetDataBuffer().GetThird();
        FloatRect sourceRect = new FloatRect(0f, 0f, frame.GetWidth(), (float)frame.GetHeight());
        // The three points are the destination top-left, top-right and bottom-left corners, so the
        // frame is stretched to width × height.
        Offset2D[] points = new Offset2D[] { new Offset2D(0f, 0f), new Offset2D(width, 0f), new Offset2D(0f, height) };
        AffineMatrix8 transform = new AffineMatrix8(sourceRect, points);
        using (RenderBridge graphics = RenderBridge.FromHandle(image))
        {
            if (!__n7c45747f110fa4ecca5396b0().GetRenderMode().fgmz())
            {
                graphics.Attach(__n7c45747f110fa4ecca5396b0().GetRenderMode());
            }

            graphics.SetStyle(Image2.HighQuality);
            Draw(graphics, transform);
        }

        return image;
    }

    /// <summary>
    /// Renders a part of the metafile into the given image region.
    /// </summary>
    /// <param name="graphics">The target graphics.</param>
    /// <param name="image">The target image.</param>
    /// <param name="region">The target region.</param>
    public override void RenderPartial(RenderBridge graphics, RasterImage3 image, FloatRect region)
    {
        chzr.SetPrimaryFont(image);
        GlbNode node = (GlbNode)GetSource();
        AffineMatrix8 transform = graphics.GetTarget().Clone();
        IntRectangle origin = node.GetDataBuffer().GetFourth();
        // The translation adds the stored origin to the region corner before scaling, so the
        // origin offset stays in device units.
        transform.Translate(region.GetLeft() + origin.GetX(), region.GetTop() + origin.GetY());
        IntRectangle frame = node.GetDataBuffer().GetThird();
        // Scaling divides by the frame size, so a frame with zero width or height gives an
        // infinite scale.
        transform.Scale(region.GetWidth() / frame.GetWidth(), region.GetHeight() / frame.GetHeight());
        Draw(graphics, transform);
    }

    /// <summary>
    /// Plays the metafile records on the given graphics.
    /// </summary>
    /// <param name="target">The target graphics.</param>
    /// <param name="transform">The page transform.</param>
    public override void PlayRecords(object target, AffineMatrix8 transform)
    {
        chzr.SetMetaFormat(__n7c45747f110fa4ecca5396b0());
        RenderBridge graphics = target as RenderBridge;
        chzr.SetBaseTransform(graphics.GetTarget());
        chzr.SetBackupPen(graphics.GetPen().Clone());
        chzr.SetPageTransform(transform);
        // The page transform is applied before any record plays, so every handler draws in page
        // coordinates.
        graphics.Refresh();
        graphics.Show(transform.Clone());
        try
        {
            foreach (ShallowCloneable item in GetSource().GetState())
            {
                ShapeRecord5 record = (ShapeRecord5)(object)item;
                EntityReaderBase handler = RecordFactory.GetHandler(record.GetLink());
                // A record type with no handler aborts playback with an exception that names the
                // type.
                if (handler == null)
                {
                    throw new Exception(string.Concat(ResourceStrings2.GetString(-922805812), record.GetLink().ToString(), ResourceStrings2.GetString(-922805798)));
                }

                handler.ReadFrom(record, graphics, chzr);
                // Record type 0 ends the metafile; it is still handed to its handler before the
                // loop stops.
                if ((ushort)record.GetLink() == 0)
                {
                    break;
                }

                // An embedded EMF record ends playback here, after its handler has run.
                if (record.GetLink() == WmfRecordType.WmfEmbeddedEmf)
                {
                    return;
                }
            }
        }
        finally
        {
            // The secondary font source is disposed only when it exists and the flipped flag is
            // set, even when a handler throws.
            if (chzr.GetSecondaryFont() != null && chzr.GetFlipped())
            {
                RasterOperationRenderer.DisposeSource(chzr);
            }
        }
    }

    /// <summary>
    /// Gets the count of metafile units per inch.
    /// </summary>
    /// <returns>The units per inch.</returns>
    private int GetUnitsPerInch()
    {
        // Placeable metafiles with a positive header value use it as units per inch; all others
        // use 96.
        if (GetSource().CreateMetadata() == ColorMode8.Placeable && ((GlbNode)GetSource()).GetBody().dors() > 0)
        {
            return ((GlbNode)GetSource()).GetBody().dors();
        }

        return 96;
    }

    /// <summary>
    /// Converts a size in pixels to a page size.
    /// </summary>
    /// <param name="size">The size in pixels.</param>
    /// <returns>The page size.</returns>
    private FloatPoint ToPageSize(PixelPoint size)
    {
        // Each axis is divided by its own resolution, and 25 sets the page unit.
        float width = size.GetX() * 25f / flka;
        float height = size.GetY() * 25f / DpiY;
        return new FloatPoint(width, height);
    }

    /// <summary>
    /// Resets the renderer state.
    /// </summary>
    internal void ResetState()
    {
    }
}
