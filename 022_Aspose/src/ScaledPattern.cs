/*
 * Produces a pattern's pixel array at the scale set in its fill settings. Scale is a percentage,
 * and the scaled width and height are the rounded products of the pattern size and that scale.
 * When the scale differs from 100, the pattern data is resampled into a temporary ddj image, using
 * Lanczos by default, and the pixels are read back through a partial ARGB32 loader. At 100 percent
 * the pattern data goes through brx.own instead.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal sealed class ScaledPattern : IPixelRegion
{
    private readonly djj source;
    private readonly Int32[] pixels;
    private IPatternFillSettings settings;
    private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FxrpResource effectResource = null;
    private int scaledWidth;
    private int scaledHeight;

    internal ScaledPattern(djj source, IPatternFillSettings settings, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FxrpResource effectResource = null)
        : this(source, settings, ResizeType.LanczosResample, effectResource)
    {
    }

    private ScaledPattern(djj source, IPatternFillSettings settings, ResizeType resizeType, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FxrpResource effectResource)
    {
        this.source = source;
        this.settings = settings;
        this.effectResource = effectResource;
        // Scale 150 gives 1.5, so a 10 by 7 pattern becomes Round(15) by Round(10.5); the default
        // round-half-to-even makes the height 10.
        double scale = this.settings.Scale / 100.0;
        scaledWidth = (int)Math.Round(settings.PatternWidth * scale);
        scaledHeight = (int)Math.Round(settings.PatternHeight * scale);
        // The tolerance treats near-identity scales as unscaled: 100.005 percent gives 1.00005,
        // which differs by 0.00005, so no resampling happens.
        if (Math.Abs(scale - 1) > 0.0001)
        {
            var destRect = new Rectangle(0, 0, scaledWidth, scaledHeight);
            using (var image = new ddj((RasterImage)null, destRect.Width, destRect.Height))
            {
                // The processor writes into the temporary image through this loader, so the result
                // has to be read back before the using blocks dispose the image.
                var pixelLoader = new PixelLoader((djj)image);
                using (var processor = PixelLoaderBase2.xda(resizeType, settings.PatternWidth, settings.PatternHeight, scaledWidth, scaledHeight, pixelLoader, Cache.hod.hon()))
                {
                    pixels = new int[scaledWidth * scaledHeight];
                    var sourceRect = new Rectangle(0, 0, this.settings.PatternWidth, this.settings.PatternHeight);
                    processor.Process(sourceRect, this.settings.PatternData, default(Point), new Point(sourceRect.Width, sourceRect.Height));
                    var loader = new PartialArgb32Loader();
                    // Reads the resampled image back as ARGB32 while it is still alive; the
                    // resulting array replaces the buffer allocated above.
                    image.LoadPartialArgb32Pixels(destRect, loader);
                    pixels = loader.lyz();
                }
            }
        }
        else
            pixels = brx.own(this.settings.PatternData);
    }
}
