/// <summary>
/// Writes raster images as PNG by passing the stream, the image, the bounds and the options cast to
/// PngOptions to PngImageSaver. CanExport always returns false, ShouldStopExport always returns
/// true, and single-image export throws NotSupportedException. Within this class, RenderRaster is
/// the only path that writes output.
/// </summary>
internal sealed class PngFormatHandler : ImageExporterBase
{
    protected override string GetFormatName()
    {
        return StringDecoder.DecodeString(312536386);
    }

    protected override bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return false;
    }

    protected override bool ShouldStopExport()
    {
        return true;
    }

    protected override void ExportSingleImage(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        throw new System.NotSupportedException();
    }

    protected override void RenderRaster(ExporterBase.PageContext context, SelneNo.RasterImage image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        // The as cast yields null for options that are not PngOptions, and that null goes straight
        // to the saver.
        SelneNo.ImageOptions.PngOptions pngOptions = options as SelneNo.ImageOptions.PngOptions;
        PngImageSaver.Save(stream, image, pngOptions, bounds, null);
    }
}
