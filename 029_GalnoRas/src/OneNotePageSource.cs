/*
 * Loads a OneNote document through Aspose.Note, replaces hyperlink addresses that start with one
 * prefix by a fixed address, keeps its pages, and reports each page's layout size. LoadDocument
 * has to run before CreateViewInfo or GetPage, because pages starts empty and CountPages reads it.
 */
using Aspose.Note;
using GalnoRas.Viewer.Logging;
using System.Collections.Generic;
using System.Threading;
using BaseViewOptions = GalnoRas.Viewer.Options.BaseViewOptions;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using Results = GalnoRas.Viewer.Results;

internal sealed class OneNotePageSource : DocumentViewerBase<Document>
{
    private List<Page> pages = new List<Page>();
    public OneNotePageSource(ILogger logger) : base(logger) { }
    protected override int CountPages() => pages.Count;
    internal Page GetPage(int index) => pages[index];

    /// <summary>
    /// The hyperlink rewrite is listed before the page capture, and both are handed to
    /// ParseDocument with the same cancellation token.
    /// </summary>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken token) =>
        this.ParseDocument(this.Payload, new IViewExecuteAction[]
        {
            actionToken =>
            {
                UpdateHyperlinks(this.Payload);
            },
            actionToken => this.pages = this.Payload.GetChildNodes<Page>()
        }, token);

    private static void UpdateHyperlinks(Document document)
    {
        var paragraphs = document.GetChildNodes<RichText>();
        // Runs from every paragraph are gathered first and edited afterwards, outside the
        // enumeration of paragraphs.
        var runs = new List<TextRun>();

        foreach (var par in paragraphs)
        {
            runs.AddRange(par.TextRuns);
        }

        foreach (var textRun in runs)
        {
            if (textRun.Style.IsHyperlink && textRun.Style.HyperlinkAddress.StartsWith(StringTable.Lookup(678436004)))
            {
                textRun.Style.HyperlinkAddress = StringTable.Lookup(678684858);
            }
        }
    }

    protected override Results.ViewInfo CreateViewInfo(CancellationToken token)
    {
        var pages = LoadPages(token);
        return new Results.ViewInfo(this.PageCount, pages);
    }

    private List<Results.Page> LoadPages(CancellationToken token)
    {
        var pages = new List<Results.Page>();

        // Result pages are numbered from 1 while the list is indexed from 0, so page i reads
        // pages[i - 1]. Cancellation is checked before each page.
        for (int i = 1; i <= this.PageCount; i++)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(token, this.Logger);

            Page page = this.pages[i - 1];
            // Layout sizes are truncated to int: 612.75 becomes 612.
            pages.Add(new Results.Page(i, true, (int)page.PageLayoutSize.Width, (int)page.PageLayoutSize.Height));
        }

        return pages;
    }
}
