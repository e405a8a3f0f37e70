/*
 * Renders one page of a project document to HTML. WritePage builds save options limited to that
 * single page and saves the provider's document into the given stream with them.
 */
using PribeVik;
using PribeVik.Saving;
using System.Collections.Generic;
using System.IO;


internal sealed class HtmlPageWriter : HtmlViewerBase
{
    private readonly ProjectPageProvider pageProvider;

    private ProjectPageProvider GetProvider()
    {
        return this.pageProvider;
    }

    protected internal override void WritePage(int pageNumber, Stream output)
    {
        PribeVik.Saving.HtmlSaveOptions perPageAspSaveOpt = CreateSaveOptions(pageNumber);
        GetProvider().GetDocument().Save(output, perPageAspSaveOpt);
    }

    private HtmlSaveOptions CreateSaveOptions(int pageToLoad)
    {
        // CSS, images and fonts are all written inline into the page output, while ExcludeFonts
        // leaves fonts out entirely.
        var htmlSaveOptions = new HtmlSaveOptions
        {
            Pages = new List<int>(),
            IncludeProjectNameInPageHeader = false,
            IncludeProjectNameInTitle = false,
            PageSize = GetProvider().GetPageSize(),
            Timescale = GetProvider().GetTimescale(),
            ReduceFooterGap = true,
            StartDate = GetProvider().GetStartDate(),
            EndDate = GetProvider().GetEndDate(),
            FontFaceTypes = FontFaceType.Ttf,
            ExportCss = ResourceExportType.AsInline,
            ExportImages = ResourceExportType.AsInline,
            ExportFonts = ConversionOptions.ExcludeFonts ? ResourceExportType.None : ResourceExportType.AsInline
        };
        // A non-empty DefaultFontName overrides the project's default font; otherwise the font
        // settings are left as created.
        if (!string.IsNullOrEmpty(ConversionOptions.DefaultFontName))
        {
            htmlSaveOptions.FontSettings.DefaultFontName = ConversionOptions.DefaultFontName;
            htmlSaveOptions.FontSettings.UseProjectDefaultFont = false;
        }

        // The CSS style prefix is derived from the page number, and Pages ends up holding only
        // that page, so each call emits just the requested page.
        htmlSaveOptions.CssStylePrefix = GetResourceString(pageToLoad);
        htmlSaveOptions.Pages.Clear();
        htmlSaveOptions.Pages.Add(pageToLoad);
        return htmlSaveOptions;
    }
}
