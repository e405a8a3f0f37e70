/*
 * Pixel processor that runs a dithering pass over one rectangle of a raster image and then runs a
 * completion step. ProcessPixels passes the image's buffer pool, the size of the bounds, and the
 * factor and level given to the constructor on to ProcessRows. The callback stored by
 * SetOnComplete is read only in OnProcessingComplete, so it must be set before processing ends.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed partial class DitheringOperation : ArgbPixelProcessor2
{
    private readonly double factor;
    private readonly int level;
    private FrameCallback onComplete;

    public DitheringOperation(RasterImage image, Rectangle bounds, double factor, int level) : base(image, bounds)
    {
        this.factor = factor;
        this.level = level;
    }

    public FrameCallback GetOnComplete()
    {
        return this.onComplete;
    }

    public void SetOnComplete(FrameCallback callback)
    {
        this.onComplete = callback;
    }

    protected override bool RequiresFullRedraw()
    {
        return true;
    }

    protected override void ProcessPixels(ResultProvider<IEnumerable<PixelRow>> result)
    {
        BufferPool2 pool = this.GetRasterImage().GetBufferPool();
        Rectangle rect = this.GetBounds();
        this.ProcessRows(
            pool,
            result,
            rect.Size,
            this.factor,
            this.level);
    }

    protected override void OnProcessingComplete()
    {
        IColorPalette palette = this.GetRasterImage().Palette;
        // A null palette skips this step. Otherwise the image is threshold-dithered with a new
        // monochrome palette at its current bit depth.
        if (palette != null)
        {
            palette = ColorPaletteHelper.CreateMonochrome();
            this.GetRasterImage().Dither(DitheringMethod.ThresholdDithering, this.GetRasterImage().BitsPerPixel, palette);
        }

        FrameCallback callback = this.GetOnComplete();
        if (callback != null)
        {
            callback();
        }
    }
}
