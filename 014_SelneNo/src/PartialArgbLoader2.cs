/*
 * Pixel loader over a clipped region of a raster image. The constructor keeps the inner loader and
 * reads the palette from the image options' raw-data settings. Process packs this instance and all
 * its arguments into an array and passes them to an invoker obtained from Resources.
 */
using SelneNo;

internal class PartialArgbLoader2 : ClippedRasterBase, IPartialArgb32PixelLoader
{
    protected readonly IPartialArgb32PixelLoader InnerLoader;
    protected readonly IColorPalette Palette;

    public PartialArgbLoader2(RasterImage image, Rectangle rectangle, IPartialArgb32PixelLoader loader, ImageOptionsBase imageOptions)
        : base(image, rectangle, imageOptions, true)
    {
        this.InnerLoader = loader;
        RawDataSettings options = imageOptions.__n896f6505d9fdc0936e394175();
        // Runs before ColorPalette is read, so the stored palette reflects anything this call
        // changes on the settings.
        RawDataExporterBase.EnsureMonochromePalette(options);

        this.Palette = options.ColorPalette;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point sourcePoint, Point destPoint)
    {
        object[] args = new object[] { this, rectangle, pixels, sourcePoint, destPoint };
        BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
        invoker.cxyk(Resources.OpenResource(), "m4pLU1,CW3", args);
    }
}
