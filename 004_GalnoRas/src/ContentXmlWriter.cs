/*
 * Renders one page as an HTML document into a caller-supplied stream. The page index is mapped to
 * the renderer's presentation index; adding one and then subtracting it gives that same index. A
 * DOM for that page is built, export settings and nested format options are configured, and the
 * DOM is written through a UTF-8 writer that leaves the caller's stream open.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

[SuppressMessage("Microsoft.Performance", "CA1812", Justification = "Class is instantiated.")]
internal sealed class ContentXmlWriter : HtmlViewerBase
{
    private readonly NotesPageRenderer notesRenderer;

    private NotesPageRenderer GetRenderer()
    {
        return notesRenderer;
    }

    /// <summary>
    /// Writes the given page to the stream as HTML.
    /// </summary>
    protected internal override void WritePage(int pageIndex, Stream stream)
    {
        // page index
        var pageNumber = GetRenderer().GetPresentationPageIndex(pageIndex) + 1;
        // page
        var bodyElement = HtmlDomBuilder.Build(
            GetRenderer().GetDocument(), pageNumber - 1, true, LicenseLoader2.HasBaseLicense());

        //HTML document
        var documentElement = new RenderSettings6();
        documentElement.SetFallback(new PrefixedText(null));
        documentElement.SetSource(new DataUriBuilder());
        documentElement.SetTarget(ChildSelector.Direct);
        documentElement.SetKind(CaseConversion.Lower);
        documentElement.SetMode(QuoteType2.DoubleQuote);
        documentElement.SetEnabled(true);

        //format options
        var headElement = new FormatOptions();
        headElement.SetQuoteType(QuoteType2.SingleQuote);
        headElement.SetEnabled(true);
        headElement.SetSource(new DataUriBuilder());
        // When ConversionOptions.ExcludeFonts is set, font references go through a PrefixedText
        // with a null prefix instead of the DataUriBuilder used for the other resources.
        headElement.SetFontSource(ConversionOptions.ExcludeFonts ? (IResourceNameProvider)new PrefixedText(null) : new DataUriBuilder());
        documentElement.SetOptions(headElement);

        // leaveOpen keeps the caller's stream usable after the writer is disposed; 2048 is the
        // writer's buffer size.
        var rc = new StreamWriter(stream, System.Text.Encoding.UTF8, 2048,
            leaveOpen: true);

        try
        {
            bodyElement.ExportTo(documentElement, rc);
        }
        finally
        {
            // Disposing in finally flushes buffered text into the stream even when the export
            // throws.
            rc.Dispose();
        }
    }
}
