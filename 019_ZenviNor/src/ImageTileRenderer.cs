/*
 * Renders a group layer's children into a region, either into a filler (Draw) or with given render
 * options and the owning image's CMYK and RGB stream sources (Render). Both shift the requested
 * bounds by the layer's content origin and build a LayerRenderJob over the child layers. Both then
 * render the job with the layer's user data and write tiles from it. Draw holds the owning image's
 * sync lock throughout and afterwards frees each drawable child's contents. Render takes no lock
 * and stores its options, which GetRegion then returns.
 */
using ZenviNor;
using ZenviNor.FileFormats.Psd;

[StringValue]
internal sealed partial class ImageTileRenderer : IBoundsHandler, IRegionRenderer
{
    private RenderOptions6 renderOptions;

    public ImageTileRenderer(GroupLayer layer)
    {
        this.renderOptions = new RenderOptions6();
        this.drnf = layer;
    }

    /// <summary>
    /// Returns true only when drnf.eluo() is non-null and its fhbj() equals ColorModes.Cmyk,
    /// whatever the method name suggests.
    /// </summary>
    public bool GetIsEmpty()
    {
        return this.drnf.eluo() != null && this.drnf.eluo().fhbj() == ColorModes.Cmyk;
    }

    public RenderOptions6 GetRegion()
    {
        return this.renderOptions;
    }

    public void Draw(Rectangle bounds, IRegionFiller filler)
    {
        bounds.Location = this.ToContentLocation(bounds.Location);

        // The cast requires the layer's owner to be a PsdImage2; any other owner throws
        // InvalidCastException.
        PsdImage2 image = (PsdImage2)this.drnf.GetOwner();
        lock (image.GetSyncLock())
        {
            ImageSource[] layers = this.drnf.GetChildren();

            try
            {
                IContentSource source = image;
                IRootProvider root = SourceAdapter.Wrap(layers.Length, source.GetState());
                using (var job = new PixelBlender.LayerRenderJob(layers, bounds, this.drnf.eluo(), filler, root))
                {
                    job.Render(this.drnf.GetUserData());

                    TileWriter2.WriteTiles(bounds, job, null);
                }
            }
            finally
            {
                // Runs even if rendering throws. It disposes each drawable child's contents and
                // sets them to null, so no disposed object stays attached to a layer.
                foreach (ImageSource layer in layers)
                {
                    DrawableObject drawable;
                    if ((drawable = layer as DrawableObject) != null && drawable.GetContents() != null)
                    {
                        drawable.GetContents().Dispose();
                        drawable.SetContents(null);
                    }
                }
            }
        }
    }

    public void Render(Rectangle bounds, RenderOptions6 options, IRenderOptions2 settings)
    {
        bounds.Location = this.ToContentLocation(bounds.Location);

        PsdImage2 image = (PsdImage2)this.drnf.GetOwner();

        // The options are stored before rendering, so GetRegion returns the last options passed to
        // Render.
        this.renderOptions = options;

        IRootProvider root = SourceAdapter.Wrap(this.drnf.GetChildren().Length, ((IContentSource)image).GetState());

        using (var job = new PixelBlender.LayerRenderJob(this.drnf.GetChildren(), bounds, this.drnf.eluo(), settings, options, image.GetCmykStreamSource(), image.GetRgbStreamSource(), root))
        {
            job.Render(this.drnf.GetUserData());

            TileWriter2.WriteTiles(bounds, job, null);
        }
    }

    /// <summary>
    /// Negative content-bounds coordinates are clamped to zero, so locations only move right or
    /// down; e.g. content at (-5, 12) turns location (10, 10) into (10, 22).
    /// </summary>
    private Point ToContentLocation(Point location)
    {
        Rectangle contentBounds = this.drnf.GetContentBounds();
        int offsetX = contentBounds.X < 0 ? 0 : contentBounds.X;
        int offsetY = contentBounds.Y < 0 ? 0 : contentBounds.Y;

        var result = new Point(location.X + offsetX, location.Y + offsetY);

        return result;
    }
}
