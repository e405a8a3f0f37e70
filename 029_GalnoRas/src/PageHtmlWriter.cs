/*
 * Writes one presentation slide as HTML and sends its embedded files out as separate resources.
 * WritePageStream loads the slide, records its number and configures rendering with this object as
 * the describer for the header and, unless fonts are excluded, the footer. It then formats the
 * slide to the output. Describe is called back while Format runs and uses the counter and releaser
 * that WritePageStream creates, so it works only during that call.
 */
using System.IO;
using System.Text;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class PageHtmlWriter : HtmlResourceViewBase, IDescriber
{
    private int currentPageNumber;
    private NameCounter nameCounter;
    private ResourceReleaser resourceReleaser;
    private readonly PresentationPageSource pageSource;

    private PresentationPageSource PageSource => pageSource;

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        // Maps the page to a 0-based slide index, stores it as a 1-based number, then subtracts
        // one again for LoadSlides.
        int slideNumber = PageSource.GetSlideIndex(pageNumber) + 1;
        HtmlExportDocument document = PresentationLoader2.LoadSlides(
            PageSource.Payload(),
            slideNumber - 1,
            true,
            ResourceLoader.ReadFlagOne(),
            htmlOptions.RemoveJavaScript);
        // Describe files each resource under this number, so it must be set before Format runs.
        currentPageNumber = slideNumber;

        RenderOptions renderOptions = new RenderOptions();
        renderOptions.SetRightBorder(new TextValue(null));
        renderOptions.SetLeftBorder(this);
        renderOptions.SetFillStyle(StyleFlag.Bold);
        renderOptions.SetResolution(LetterCase.Lower);
        RenderSettings settings = new RenderSettings();
        settings.SetPageFilter(QuoteStyle.DoubleQuote);
        renderOptions.SetLayout(settings);
        renderOptions.SetRenderNotes(true);

        LayoutState layoutState = new LayoutState();
        layoutState.SetCachedFormat(QuoteStyle.SingleQuote);
        layoutState.SetIsCompact(true);
        layoutState.SetHeaderLayout(this);
        IDescriber footerLayout;
        if (!htmlOptions.ExcludeFonts)
        {
            footerLayout = this;
        }
        else
        {
            footerLayout = new TextValue(null);
        }

        layoutState.SetFooterLayout(footerLayout);
        renderOptions.SetCommentStyle(layoutState);

        // The counter and releaser exist only for this call and are disposed after formatting. The
        // releaser takes the resource streams that Describe opens.
        using (this.nameCounter = new NameCounter())
        using (this.resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(ReleaseResourceStream2)))
        using (StreamWriter writer = new StreamWriter(output, Encoding.UTF8, 2048, true))
        {
            document.Format(renderOptions, writer);
        }
    }

    public string Describe(IFileHandle file)
    {
        string name = string.Concat(StringTable.Lookup(678439653), file.GetData().GetExtension());
        // The two names compared here are created as non-regular resources; all other names are
        // regular.
        bool isRegularResource = name != StringTable.Lookup(678503570) && name != StringTable.Lookup(678664008);
        // Next gives a running index per name, so several files with the same extension get
        // distinct resources.
        Resource resource = CreateResource(name, nameCounter.Next(name), isRegularResource);
        Stream stream = OpenResourceStream(currentPageNumber, resource);
        // The releaser takes ownership of the stream, which is why Describe writes to it without
        // closing it.
        resourceReleaser.AddEntry(currentPageNumber, resource, stream);
        StreamExtensions.CopyTo(file.GetData(), stream);
        return GetResourceUrl(currentPageNumber, resource);
    }
}
