internal sealed partial class VisioHtmlConverter : ConversionJob
{
    /// <summary>
    /// PairFileTypes builds the pairs from FormatCatalog4.CanLoad and the two outputs, Htm and
    /// Html.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(FormatCatalog4.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[2]
    {
        GalnoRas.Conversion.FileTypes.WebFileType.Htm,
        GalnoRas.Conversion.FileTypes.WebFileType.Html
    });

    /// <summary>
    /// Builds the master-page diagram once and renders each page index from 0 to its own HTML
    /// fragment. All fragments are then wrapped into one HTML document.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        Aspose.Diagram.Diagram diagram = DiagramMasterConverter.BuildMasterPages(((DiagramDocumentInfoLoader)document).brsy());
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        for (int i = 0; i < document.PageCount(); i++)
        {
            list.Add(RenderPageHtml(diagram, i));
        }
        WriteHtmlDocument(list, output);
    }

    /// <summary>
    /// pageNumber is 1-based, so page 1 extracts index 0. The extracted diagram is then rendered at
    /// its index 0.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        Aspose.Diagram.Diagram diagram = DiagramMasterConverter.ExtractMasterPage(((DiagramDocumentInfoLoader)document).brsy(), pageNumber - 1);
        WriteHtmlDocument(new System.Collections.Generic.List<string> { RenderPageHtml(diagram, 0) }, output);
    }

    /// <summary>
    /// Saves the page into a memory stream with the options that asqj builds, and decodes the bytes
    /// as UTF-8. The stream is disposed even when saving throws.
    /// </summary>
    private string RenderPageHtml(Aspose.Diagram.Diagram diagram, int pageIndex)
    {
        string result = default(string);
        System.IO.Stream stream = new System.IO.MemoryStream();
        try
        {
            diagram.Save(stream, asqj(diagram, pageIndex));
            string @string = System.Text.Encoding.UTF8.GetString(StreamExtensions.ToByteArray(stream));
            result = @string;
        }
        finally
        {
            stream.Dispose();
        }
        return result;
    }

    private static void WriteHtmlDocument(System.Collections.Generic.List<string> pages, System.IO.Stream output)
    {
        string documentTemplate = "<!DOCTYPE html><html><head><meta charset='utf-8'><title>Converted document</title></head><body>{0}</body></html>";
        string pageTemplate = "<div class=\"page\">{0}</div>";
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        foreach (string item in pages)
        {
            // Removes every XML declaration, ignoring case, because a declaration cannot stand
            // inside an HTML body. For example, "<?xml version='1.0'?><p/>" becomes "<p/>".
            string pageHtml = System.Text.RegularExpressions.Regex.Replace(item, "(?i)<\\?xml[^>]*>", "");
            // Each page gets its own div of class page, and the divs are joined with no separator
            // inside a single body.
            list.Add(string.Format(pageTemplate, pageHtml));
        }
        string s = string.Format(documentTemplate, string.Join("", list.ToArray()));
        // Written as UTF-8 with no byte order mark, matching the charset meta tag.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
        output.Write(bytes, 0, bytes.Length);
    }
}
