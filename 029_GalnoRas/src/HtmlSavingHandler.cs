/*
 * Renders one page of the project payload to HTML per WritePageStream call and captures every CSS,
 * font and image file the save produces. PribeVik calls CssSaving, FontSaving and ImageSaving
 * during Save, and each routes into SaveResource. SaveResource numbers the resource per extension,
 * opens a stream for it and hands that stream and its URL back through the save args. The page
 * number, style prefix, counter and releaser are per-call fields set in WritePageStream, so the
 * callbacks depend on running inside that call.
 */
using System.Collections.Generic;
using System.IO;
using PribeVik;
using PribeVik.Saving;
using GalnoRas.Viewer.Interfaces;
using Resource = GalnoRas.Viewer.Results.Resource;

internal sealed class HtmlSavingHandler : HtmlResourceViewBase, ICssSavingCallback, IFontSavingCallback, IImageSavingCallback
{
    private NameCounter nameCounter;
    private ResourceReleaser resourceReleaser;
    private int currentPageNumber;
    private string cssStylePrefix;

    private readonly ProjectPageRenderer projectRenderer;
    private ProjectPageRenderer ProjectRenderer()
    {
        return this.projectRenderer;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        // These are set before Save because the callbacks read the page number and
        // GetHtmlSaveOptions reads the prefix.
        this.currentPageNumber = pageNumber;
        this.cssStylePrefix = GetResourceName(pageNumber);

        // The counter and releaser are disposed once Save returns, so resource numbering restarts
        // for each page.
        using (this.nameCounter = new NameCounter())
        {
            using (this.resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(ReleaseResourceStream2)))
            {
                var htmlSaveOptions = this.GetHtmlSaveOptions(pageNumber);
                this.ProjectRenderer().Payload.Save(stream, htmlSaveOptions);
            }
        }
    }

    private HtmlSaveOptions GetHtmlSaveOptions(int pageNumber)
    {
        var htmlSaveOptions = new HtmlSaveOptions
        {
            Pages = new List<int>(),
            IncludeProjectNameInPageHeader = false,
            IncludeProjectNameInTitle = false,
            PageSize = this.ProjectRenderer().GetPageSize(),
            Timescale = this.ProjectRenderer().GetTimescale(),
            ReduceFooterGap = true,
            StartDate = this.ProjectRenderer().GetStartDate(),
            EndDate = this.ProjectRenderer().GetFinishDate(),
            FontFaceTypes = FontFaceType.Ttf,
            ExportCss = ResourceExportType.AsFile,
            ExportImages = ResourceExportType.AsFile,
            FontSavingCallback = this.htmlOptions.ExcludeFonts ? null : this,
            ExportFonts = this.htmlOptions.ExcludeFonts ? ResourceExportType.None : ResourceExportType.AsFile,
            CssSavingCallback = this,
            ImageSavingCallback = this
        };

        // A configured default font replaces the project's own default font; an empty or null name
        // leaves the font settings untouched.
        if (!string.IsNullOrEmpty(this.htmlOptions.DefaultFontName))
        {
            htmlSaveOptions.FontSettings.DefaultFontName = this.htmlOptions.DefaultFontName;
            htmlSaveOptions.FontSettings.UseProjectDefaultFont = false;
        }

        htmlSaveOptions.CssStylePrefix = cssStylePrefix;
        // The list created empty above is reset to hold only the requested page, so each call
        // saves exactly one page.
        htmlSaveOptions.Pages.Clear();
        htmlSaveOptions.Pages.Add(pageNumber);

        return htmlSaveOptions;
    }

    public void CssSaving(CssSavingArgs e)
    {
        this.SaveResource(e, false);
    }

    public void FontSaving(FontSavingArgs e)
    {
        this.SaveResource(e, true);
    }

    public void ImageSaving(ImageSavingArgs e)
    {
        // Image names ending in the looked-up suffix are saved with caching off, while fonts
        // always pass true and CSS always passes false.
        var resourceCacheEnabled = !e.FileName.EndsWith(StringTable.Lookup(678664008));
        this.SaveResource(e, resourceCacheEnabled);
    }

    private void SaveResource(ResourceSavingArgs e, bool resourceCacheEnabled)
    {
        var extension = Path.GetExtension(e.FileName);
        var resourceIndex = this.nameCounter.Next(extension);

        Resource resource = CreateResource(extension, resourceIndex, resourceCacheEnabled);

        var stream = OpenResourceStream(this.currentPageNumber, resource);

        var resourceUrl = GetResourceUrl(this.currentPageNumber, resource);

        // The releaser owns the stream from here on; KeepStreamOpen stops PribeVik from
        // closing it after writing.
        this.resourceReleaser.AddEntry(this.currentPageNumber, resource, stream);

        e.Stream = stream;
        e.KeepStreamOpen = true;
        e.Uri = resourceUrl;
    }
}
