using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

/// <summary>
/// Writes document pages as HTML and stores their resources.
/// </summary>
internal sealed class HtmlExportWriter : HtmlPageRenderer2, IResourceNameProvider
{
    /// <summary>
    /// Counter of resources per file extension.
    /// </summary>
    private KeyOccurrenceCounter resourceCounter;

    /// <summary>
    /// The resource holder
    /// </summary>
    private ResourceHolder resourceHolder;

    /// <summary>
    /// Number of the page being written
    /// </summary>
    private int pageNumber;

    private readonly ArchiveProcessor processor;

    /// <summary>
    /// Gets processor.
    /// </summary>
    /// <returns>Returns processor.</returns>
    private ArchiveProcessor GetProcessor()
    {
        ArchiveProcessor archiveProcessor = this.processor;
        return archiveProcessor;
    }

    /// <summary>
    /// Converts document resource to HTML resource using a specified stream for storing content.
    /// </summary>
    /// <param name="pageNumber"> A 1-based index of the document page.</param>
    /// <param name="htmlStream"> Stream for writing HTML content of converted page.</param>
    protected internal override void WritePage(int pageNumber, Stream htmlStream)
    {
        // The page number is stored because BuildDataUri, called back during ExportTo, files
        // resources under the current page.
        this.pageNumber = pageNumber;
        HtmlDom document = GetProcessor().GetHtmlDocument(htmlOptions);

        var settings = new RenderSettings6();
        settings.SetFallback(new PrefixedText(null));
        settings.SetSource(this);
        settings.SetTarget(ChildSelector.Descendant);
        settings.SetKind(CaseConversion.LowerCase);
        settings.SetMode(QuoteType2.DoubleQuote);
        settings.SetEnabled(true);

        var outputOptions = new FormatOptions();
        outputOptions.SetQuoteType(QuoteType2.SingleQuote);
        outputOptions.SetEnabled(true);
        outputOptions.SetResourceNameProvider(this);
        // With ExcludeFonts set, font names come from a separate provider, so fonts are not named
        // by this writer.
        var provider = htmlOptions.ExcludeFonts ? (IResourceNameProvider)new PrefixedText(null) : this;
        outputOptions.SetFontNameProvider(provider);
        settings.SetOptions(outputOptions);

        // The counter and holder are new for each page and stored in fields for BuildDataUri. They
        // are disposed after export, so BuildDataUri only works while ExportTo runs.
        using (var counter = resourceCounter = new KeyOccurrenceCounter())
        using (var holder = resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
        using (var streamWriter = new StreamWriter(htmlStream, System.Text.Encoding.UTF8, 2048, true))
        {
            document.ExportTo(settings, streamWriter);
        }
    }

    /// <summary>
    /// Saves resource as stream in cache.
    /// </summary>
    /// <param name="resourceHandle">The saving resource.</param>
    /// <returns> Return url to request resource.</returns>
    public string BuildDataUri(IResourceHandle resourceHandle)
    {
        string extension = "." + resourceHandle.GetFileType().FileExtension;
        // The flag is true for every extension except .css and .svg.
        var isStylesheetOrDescription =
            extension != ".css" &&
            extension != ".svg";

        // A separate running count per extension keeps resource names of the same type unique
        // within the page.
        Resource resource = LoadResourcePage(extension, resourceCounter.Increment(extension), isStylesheetOrDescription);

        Stream resourceStream = CreateStream(pageNumber, resource);
        // The resource is registered with the holder before its content is copied into the stream.
        resourceHolder.AddResource(pageNumber, resource, resourceStream);
        StreamHelpers2.CopyStream(resourceHandle.GetStream(), resourceStream);

        string newUrlForResource = CreateResourceUrl(pageNumber, resource);
        return newUrlForResource;
    }
}
