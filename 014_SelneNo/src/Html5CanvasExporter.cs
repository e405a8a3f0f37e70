/// <summary>
/// Exports to the Html5Canvas format as a page-based exporter with preprocessing turned off.
/// SetImage keeps the image so SaveToStream can pass it to kpq.ctuj together with the page and the
/// options.
/// </summary>
internal sealed class Html5CanvasExporter : ImageExporterBase
{
    private SelneNo.Image image;

    protected override string GetFormatName()
    {
        return SelneNo.FileFormat.Html5Canvas.ToString();
    }

    protected override void SetImage(RenderHost.ExportContext context, SelneNo.Image image)
    {
        base.SetImage(context, image);
        this.image = image;
    }

    protected override void SaveToStream(RenderHost.ExportContext context, Aspose.Rendering.GarmenixPage page, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        // Nothing is written when the page is null or the options are not Html5CanvasOptions.
        if (page != null && options is SelneNo.ImageOptions.Html5CanvasOptions)
        {
            kpq.ctuj(stream, page, (SelneNo.ImageOptions.Html5CanvasOptions)options, image);
        }
    }

    protected override bool CanPreprocess(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return false;
    }

    protected override bool IsPageBased()
    {
        return true;
    }
}
