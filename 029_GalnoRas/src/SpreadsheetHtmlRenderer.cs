/*
 * Renders one worksheet per page to HTML with Aspose.Cells. WritePageStream records the page
 * number, creates a per-page name counter and resource releaser, and saves that page's sheet
 * straight into the output stream. As the stream provider, this object is asked for streams for
 * side files, such as the separately exported worksheet CSS. InitStream gives each side file a
 * numbered resource, its URL as the custom path, and an opened stream registered with the
 * releaser. CloseStream does nothing, so the streams are left to the releaser.
 */
using Aspose.Cells;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;
using System.IO;

internal sealed class SpreadsheetHtmlRenderer : HtmlResourceViewBase, IStreamProvider
{
    private int pageNumber;
    private NameCounter nameCounter;
    private ResourceReleaser resourceReleaser;
    private readonly SpreadsheetRenderer spreadsheetRenderer;
    private SpreadsheetRenderer HtmlRenderer() { return this.spreadsheetRenderer; }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        this.pageNumber = pageNumber;
        using (this.nameCounter = new NameCounter())
        using (this.resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(this.ReleaseResourceStream2)))
        {
            SaveOptions saveOptions = this.CreateSaveOptions(pageNumber);
            // Save runs inside the using block, so any InitStream calls it makes find the counter
            // and releaser still alive.
            this.HtmlRenderer().GetSheet(pageNumber).Save(stream, saveOptions);
        }
    }

    private SaveOptions CreateSaveOptions(int pageNumber)
    {
        return new HtmlSaveOptions
        {
            ExportPrintAreaOnly = true,
            ExportActiveWorksheetOnly = true,
            ExportWorksheetCSSSeparately = true,
            ExportDataOptions = HtmlExportDataOptions.All,
            IsExportComments = this.htmlOptions.RenderComments,
            DefaultFontName = this.htmlOptions.DefaultFontName,
            ExportHeadings = this.htmlOptions.SpreadsheetOptions.RenderHeadings,
            ExportExtraHeadings = true,
            ExportGridLines = this.htmlOptions.SpreadsheetOptions.RenderGridLines,
            HtmlCrossStringType = SpreadsheetRenderer.ToHtmlCrossType(this.htmlOptions.SpreadsheetOptions.TextOverflowMode),
            StreamProvider = this,
            CellCssPrefix = this.GetResourceName(pageNumber),
            TableCssId = "sheet" + pageNumber.ToString()
        };
    }

    void IStreamProvider.InitStream(StreamProviderOptions options)
    {
        Resource resource;
        string extension = Path.GetExtension(options.DefaultPath);
        Stream stream;
        // The index is counted per extension, so several files of one type on a page get distinct
        // resource names.
        int index = this.nameCounter.Next(extension);
        resource = this.CreateResource(extension, index, false);
        string path = this.GetResourceUrl(this.pageNumber, resource);
        stream = this.OpenResourceStream(this.pageNumber, resource);
        this.resourceReleaser.AddEntry(this.pageNumber, resource, stream);
        // The URL becomes the path written into the HTML, while the content goes to the opened
        // resource stream.
        options.CustomPath = path;
        options.Stream = stream;
    }
    void IStreamProvider.CloseStream(StreamProviderOptions options)
    {
    }
}
