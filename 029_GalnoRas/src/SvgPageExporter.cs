/// <summary>
/// Exports one image page to SVG text. This class is also the SelneNo callback, so every
/// image or font the exporter extracts becomes a separate page resource.
/// </summary>
internal sealed class SvgPageExporter : SvgHtmlRenderer, SelneNo.FileFormats.Svg.ISvgResourceKeeperCallback
{
    private readonly ImageDocumentHandler handler;
    /// <summary>
    /// Set at the start of each RenderPage so the resource callbacks raised during Save attach
    /// resources to the right page.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// nameCounter and releaser are created and disposed inside RenderPage, so the callbacks can
    /// rely on them only while Save runs.
    /// </summary>
    private NameCounter nameCounter;
    private ResourceReleaser releaser;

    private ImageDocumentHandler GetHandler()
    {
        return handler;
    }

    protected override void RenderPage(int page, System.IO.Stream output)
    {
        currentPage = page;
        using (this.nameCounter = new NameCounter())
        using (this.releaser = new ResourceReleaser(new GalnoRas.Viewer.Interfaces.ReleaseResourceStream(ReleaseResourceStream2)))
        {
            SelneNo.ImageOptions.SvgOptions options = CreateSvgOptions();
            // Save calls back into OnImageResourceReady and OnFontResourceReady on this object, so
            // the page, counter and releaser must already be set.
            GetHandler().Payload().Save(output, (SelneNo.ImageOptionsBase)options);
        }
    }

    private SelneNo.ImageOptions.SvgOptions CreateSvgOptions()
    {
        SelneNo.ImageOptions.SvgOptions options = new SelneNo.ImageOptions.SvgOptions();
        ((SelneNo.ImageOptionsBase)options).VectorRasterizationOptions = GetHandler().CreateRasterizationOptions();
        // Registers this object as the SelneNo callback, which routes extracted images and fonts
        // to the methods below.
        options.Callback = (SelneNo.FileFormats.Svg.ISvgResourceKeeperCallback)this;
        return options;
    }

    public string OnImageResourceReady(
      byte[] imageData,
      SelneNo.FileFormats.Svg.SvgImageType imageType,
      string suggestedFileName,
      ref bool useEmbeddedImage)
    {
        // Setting this to false keeps images out of the SVG; the data goes to a separate resource,
        // and the returned URL is what the SVG refers to.
        useEmbeddedImage = false;
        string extension = System.IO.Path.GetExtension(suggestedFileName);
        int index = this.nameCounter.Next(extension);
        GalnoRas.Viewer.Results.Resource resource = CreateResource(extension, index, true);
        System.IO.Stream stream = OpenResourceStream(this.currentPage, resource);
        string url = GetResourceUrl(this.currentPage, resource);
        StreamExtensions.WriteBytes(stream, imageData);
        // The stream stays open after writing, and the releaser keeps it with its page and
        // resource until the releaser is disposed at the end of RenderPage.
        this.releaser.AddEntry(this.currentPage, resource, stream);
        return url;
    }

    public void OnFontResourceReady(SelneNo.FileFormats.Svg.FontStoringArgs args)
    {
        // When ExcludeFonts is set, no font resource is created and the exporter is told not to
        // store the font.
        if (htmlOptions.ExcludeFonts)
        {
            args.FontStoreType = SelneNo.FileFormats.Svg.FontStoreType.None;
        }
        else
        {
            string extension = System.IO.Path.GetExtension(args.SourceFontFileName);
            int index = this.nameCounter.Next(extension);
            GalnoRas.Viewer.Results.Resource resource = CreateResource(extension, index, true);
            System.IO.Stream stream = OpenResourceStream(this.currentPage, resource);
            string url = GetResourceUrl(this.currentPage, resource);
            this.releaser.AddEntry(this.currentPage, resource, stream);
            args.FontStoreType = SelneNo.FileFormats.Svg.FontStoreType.Stream;
            // The releaser owns this stream and disposes it, so SelneNo must not close it.
            args.DisposeStream = false;
            args.DestFontStream = stream;
            args.FontFileUri = url;
        }
    }

    public string OnSvgDocumentReady(byte[] data, string suggestedFileName)
    {
        // The SVG bytes are decoded as UTF-8 and returned as the document text.
        return System.Text.Encoding.UTF8.GetString(data);
    }
}
