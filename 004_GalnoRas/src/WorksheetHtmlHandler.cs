/*
 * Renders a workbook's sheets as one HTML page: each sheet is saved to HTML by Aspose.Cells into
 * its own resource, and the page shows one iframe per sheet, a row of tab buttons and a script
 * that switches the visible frame. WritePage drives the flow. WriteWorksheetFrames opens the
 * counter and resource holder that CreateHtmlResource and the IStreamProvider callback rely on
 * while Aspose.Cells writes each sheet's extra files, so those callbacks work only inside that
 * using block.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Aspose.Cells;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class WorksheetHtmlHandler : HtmlPageRenderer2, IStreamProvider
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private KeyOccurrenceCounter _resourceCounter;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ResourceHolder _resourceHolder;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PrintRangeUtility _printRangeUtility;
    private PrintRangeUtility GetPrintRangeUtility() { return _printRangeUtility; }
    protected internal override void WritePage(int pageNumber, Stream output)
    {
        List<SheetImageRenderer2> sheets = GetPrintRangeUtility().bkvs();
        // The writer is never disposed, so the output stream stays open for the caller, and the
        // Flush at the end is what pushes the buffered markup out.
        StreamWriter writer = new StreamWriter(output, Encoding.UTF8);
        writer.Write("<!DOCTYPE html><html style=\"width:100%;height:100%;padding:0;margin:0\"><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1\"><style>");
        // The frame area is 35px shorter than the viewport, which leaves room for the tab bar,
        // whose buttons are 35px high.
        writer.Write(" .__gdv_ws_container { height: calc(100vh - 35px) }");
        writer.Write(" .__gdv_ws_content { display: none; }");
        // Only the frame with the active class is shown; !important lets it override the
        // display:none above.
        writer.Write(" .__gdv_ws_content_active { display: flex !important; }");
        writer.Write(" .__gdv_ws_content>iframe { flex: 1; height: calc(100vh - 35px); border: none; }");
        writer.Write(" .__gdv_ws_link_container { display: flex; width: 100%; background-color: #e6e6e6; position: absolute; bottom: 0; }");
        writer.Write(" .__gdv_ws_link { background-color: #fff; float: left; border: none; outline: 0; cursor: pointer; font-size: 14px; flex: none; height: 35px; color: #554f4e; border-top: solid; border-right: solid; border-width: 1px; }");
        writer.Write(" .__gdv_ws_link_active { font-weight: 700; color: #217346 !important; border-top: none !important; border-right: solid !important; border-width: 1px !important; border-bottom: solid !important }");
        writer.Write(" .__gdv_ws_link:hover { text-shadow: 1px 0 0 #000 }");
        writer.Write(" .__gdv_ws_link_active:hover { text-shadow: none !important; } ");
        writer.Write("</style></head><body style=\"width:100%;height:100%;padding:0;margin:0\">");
        writer.Write("<div class=\"__gdv_ws_container\">");
        // Frames are written before the links, so every sheet's resources are produced before the
        // tab bar is emitted.
        WriteWorksheetFrames(writer, sheets);
        writer.Write("</div>");
        writer.Write("<div class=\"__gdv_ws_link_container\">");
        WriteWorksheetLinks(writer, sheets);
        writer.Write("</div>");
        writer.Write("<script>");
        // The script clears the active class from all frames and buttons, then adds it to the
        // clicked button and to the frame whose id it was given.
        writer.Write("function __gdv_show_worksheet(wsLink, id) {");
        writer.Write(" var wsContents = document.getElementsByClassName(\"__gdv_ws_content\");");
        writer.Write(" for (var i = 0; i < wsContents.length; i++) {");
        writer.Write(" wsContents[i].classList.remove(\"__gdv_ws_content_active\");");
        writer.Write(" }");
        writer.Write(" var wsLinks = document.getElementsByClassName(\"__gdv_ws_link\");");
        writer.Write(" for (var i = 0; i < wsLinks.length; i++) {");
        writer.Write(" wsLinks[i].classList.remove(\"__gdv_ws_link_active\");");
        writer.Write(" }");
        writer.Write(" var wsContents = document.getElementById(id);");
        writer.Write(" wsContents.classList.add(\"__gdv_ws_content_active\");");
        writer.Write(" wsLink.classList.add(\"__gdv_ws_link_active\");");
        writer.Write(" }");
        writer.Write(" </script>");
        writer.Write("</body></html>");
        writer.Flush();
    }

    private void WriteWorksheetFrames(StreamWriter writer, List<SheetImageRenderer2> sheets)
    {
        // The using statements assign the fields, so after the block they still reference disposed
        // objects; InitStream relies on being called only while sheets are saved inside it.
        using (_resourceCounter = new KeyOccurrenceCounter())
        using (_resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
        {
            // Sheet numbers are 1-based and index the list at sheetNumber - 1. With three sheets,
            // the ids run from __gdv_ws_content_1 to __gdv_ws_content_3, and only the first gets
            // the active class.
            for (int sheetNumber = 1; sheetNumber <= sheets.Count; sheetNumber++)
            {
                SheetImageRenderer2 sheet = sheets[sheetNumber - 1];
                Resource resource = CreateHtmlResource();
                Stream stream = CreateStream(1, resource);
                _resourceHolder.AddResource(1, resource, stream);
                // The sheet's HTML is written into the registered stream before its URL is placed
                // in the iframe.
                StreamHelpers2.WriteText(RenderWorksheetHtml(sheetNumber, sheet), stream, Encoding.UTF8);
                string url = CreateResourceUrl(1, resource);
                string activeClass = sheetNumber == 1 ? "__gdv_ws_content_active" : string.Empty;
                writer.Write("<div id=\"__gdv_ws_content_{0}\" class=\"__gdv_ws_content {1}\"><iframe src=\"{2}\"></iframe></div>", sheetNumber, activeClass, url);
            }
        }
    }

    private void WriteWorksheetLinks(StreamWriter writer, List<SheetImageRenderer2> sheets)
    {
        for (int sheetNumber = 1; sheetNumber <= sheets.Count; sheetNumber++)
        {
            SheetImageRenderer2 sheet = sheets[sheetNumber - 1];
            string activeClass = sheetNumber == 1 ? "__gdv_ws_link_active" : string.Empty;
            // The sheet name is HTML-encoded so that characters such as < or & cannot break the
            // button markup. The id follows the same numbering as the frames.
            writer.Write("<button class=\"{0} __gdv_ws_link\" onclick=\"__gdv_show_worksheet(this, '__gdv_ws_content_{1}')\">{2}</button>", activeClass, sheetNumber, WebUtility.HtmlEncode(sheet.GetSheetName()));
        }
    }
    private string RenderWorksheetHtml(int sheetNumber, SheetImageRenderer2 sheet)
    {
        HtmlSaveOptions options = CreateSaveOptions(sheetNumber);
        using (MemoryStream stream = new MemoryStream())
        {
            sheet.SaveWorkbook(stream, options);
            string html = StreamHelpers2.ReadAllText(stream, null);
            return AddBodyMarginStyle(html);
        }
    }

    private string AddBodyMarginStyle(string html)
    {
        StringBuilder builder = new StringBuilder(html);
        // StringBuilder.Replace changes every "</head>", and HTML without one is returned
        // unchanged.
        builder.Replace("</head>", "<style>body{margin:0}</style></head>");
        return builder.ToString();
    }

    private Resource CreateHtmlResource()
    {
        string extension = ".html";
        // The counter is shared with InitStream and keyed by extension, so the HTML pages and the
        // other files are numbered separately.
        int index = _resourceCounter.Increment(extension);
        return LoadResourcePage(extension, index, false);
    }

    private HtmlSaveOptions CreateSaveOptions(int sheetNumber)
    {
        // Each save is limited to the active worksheet's print area and keeps its CSS in a
        // separate file.
        HtmlSaveOptions options = new HtmlSaveOptions(SaveFormat.Html)
        {
            ExportPrintAreaOnly = true,
            ExportActiveWorksheetOnly = true,
            ExportWorksheetCSSSeparately = true,
            ExportDataOptions = HtmlExportDataOptions.All
        };
        options.IsExportComments = htmlOptions.RenderComments;
        options.DefaultFontName = htmlOptions.DefaultFontName;
        options.ExportHeadings = htmlOptions.SpreadsheetOptions.RenderHeadings;
        options.ExportExtraHeadings = true;
        options.ExportGridLines = htmlOptions.SpreadsheetOptions.RenderGridLines;
        options.HtmlCrossStringType = PrintRangeUtility.ToHtmlCrossType(htmlOptions.SpreadsheetOptions.TextOverflowMode);
        // Aspose.Cells calls InitStream on this object for each extra file it writes.
        options.StreamProvider = this;
        options.CellCssPrefix = ResolveResourceName(sheetNumber);
        return options;
    }

    /// <summary>
    /// Each file gets an index for its extension, a registered stream and a URL. Setting CustomPath
    /// makes the saved HTML refer to that URL rather than to DefaultPath.
    /// </summary>
    void IStreamProvider.InitStream(StreamProviderOptions options)
    {
        string extension = Path.GetExtension(options.DefaultPath);
        int index = _resourceCounter.Increment(extension);
        var resource = LoadResourcePage(extension, index, true);
        string url = CreateResourceUrl(1, resource);
        Stream stream = CreateStream(1, resource);
        _resourceHolder.AddResource(1, resource, stream);

        options.CustomPath = url;
        options.Stream = stream;
    }

    /// <summary>
    /// Does nothing: the streams stay registered in _resourceHolder until it is disposed.
    /// </summary>
    void IStreamProvider.CloseStream(StreamProviderOptions options)
    {
    }
}
