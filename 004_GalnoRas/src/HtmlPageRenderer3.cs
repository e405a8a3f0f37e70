/*
 * Writes one presentation page as HTML. WritePage maps the requested page, builds its DOM and
 * exports it to the output stream with settings that point back at this instance. BuildDataUri
 * copies an embedded resource into a new resource stream for the current page and returns its URL.
 * It relies on currentPage, resourceCounter and resourceHolder, which only WritePage sets.
 */
using System.Data;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class HtmlPageRenderer3 : HtmlPageRenderer2, IResourceNameProvider
{
    private int currentPage;
    private KeyOccurrenceCounter resourceCounter;
    private ResourceHolder resourceHolder;
    private readonly NotesPageRenderer notesRenderer;

    private NotesPageRenderer GetNotesRenderer() { return this.notesRenderer; }

    protected internal override void WritePage(int pageNumber, Stream outputStream)
    {
        // The notes renderer's index is zero-based. num is one-based for currentPage, and num - 1
        // gives the DOM the index again, so index 0 gives num 1 and DOM page 0.
        int num = this.GetNotesRenderer().GetPresentationPageIndex(pageNumber) + 1;
        HtmlDom dom = HtmlDomFactory.Create(this.GetNotesRenderer().GetDocument(), num - 1, true, LicenseLoader2.HasBaseLicense());

        this.currentPage = num;

        var renderSettings = new RenderSettings6();
        renderSettings.SetFallback(new PrefixedText(null));
        renderSettings.SetSource(this);
        renderSettings.SetTarget(ChildSelector.Elements);
        renderSettings.SetKind(CaseConversion.Lower);
        renderSettings.SetMode(QuoteType2.DoubleQuote);
        renderSettings.SetEnabled(true);

        var formatOptions = new FormatOptions();
        formatOptions.SetMode(QuoteType2.SingleQuote);
        formatOptions.SetEnabled(true);
        formatOptions.SetSource(this);
        // With ExcludeFonts set, fonts go to an empty PrefixedText instead of this provider.
        formatOptions.SetFontSource(this.htmlOptions.ExcludeFonts ? (IResourceNameProvider)new PrefixedText(null) : this);
        renderSettings.SetOptions(formatOptions);

        // The counter and holder live only for this export, and the fields still refer to them
        // after they are disposed. leaveOpen keeps outputStream open for the caller, while
        // disposing the writer flushes it.
        using (this.resourceCounter = new KeyOccurrenceCounter())
        using (this.resourceHolder = new ResourceHolder(new ReleaseResourceStream(this.ReleaseResource)))
        using (var sw = new StreamWriter(outputStream, System.Text.Encoding.UTF8, 2048, leaveOpen: true))
            dom.ExportTo(renderSettings, sw);
    }

    public string BuildDataUri(IResourceHandle entry)
    {
        string fileExtension = "." + entry.GetFileType().FileExtension;
        // CSS and SVG entries pass false to LoadResourcePage, and every other extension passes
        // true.
        bool isRegular = fileExtension != ".css" && fileExtension != ".svg";
        GalnoRas.Viewer.Results.Resource resource = this.LoadResourcePage(fileExtension, resourceCounter.Increment(fileExtension), isRegular);
        Stream stream = this.CreateStream(this.currentPage, resource);
        this.resourceHolder.AddResource(this.currentPage, resource, stream);
        StreamHelpers2.CopyStream(entry.GetStream(), stream);
        return this.CreateResourceUrl(this.currentPage, resource);
    }
}
