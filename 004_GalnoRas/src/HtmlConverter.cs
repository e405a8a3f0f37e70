/*
 * Converts diagram documents into a single HTML file. RenderPage saves each page to HTML
 * separately. WriteHtml strips the XML declaration from each result, wraps each page in a div of
 * class page, and joins them into one UTF-8 document with a fixed head. WriteOutput renders all
 * pages, and WriteOutputPage renders just one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using Aspose.Diagram.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed class HtmlConverter : ConversionJob
{
    /// Load/save formats supported by conversion
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(DiagramLoader2.CanLoad, new FileType[] { WebFileType.Htm, WebFileType.Html });
    
    /// Performs conversion
    protected override void WriteOutput(IConvertibleDocument document, Stream outputStream, CancellationToken cancellationToken = default)
    {
        DiagramDocumentInfoLoader diagram = (DiagramDocumentInfoLoader)document;
        List<string> list = new List<string>();

        // Page indexes passed to RenderPage are 0-based, running from 0 to PageCount minus 1.
        for (int i = 0; i < document.PageCount(); i++)
        {
            list.Add(this.RenderPage(diagram, i));
        }

        WriteHtml(list, outputStream);
    }
    /// Performs conversion
    protected override void WriteOutputPage(IConvertibleDocument document, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default)
    {
        DiagramDocumentInfoLoader diagram = (DiagramDocumentInfoLoader)document;
        // pageNumber is 1-based here, so page 1 renders index 0.
        WriteHtml(new List<string>
        {
            this.RenderPage(diagram, pageNumber - 1)
        }, outputStream);
    }

    /// Converts list of html pages into html document
    private static void WriteHtml(List<string> htmlPages, Stream outputStream)
    {
        const string wrapperFormat = "<!DOCTYPE html>" +
                                     "<html>" +
                                     "<head>" +
                                     "<meta charset='utf-8'>" +
                                     "<title>Converted document</title>" +
                                     "</head>" +
                                     "<body>{0}</body>" +
                                     "</html>";
        const string pageFormat = "<div class=\"page\">{0}</div>";

        List<string> pages = new List<string>();
        foreach (string htmlPage in htmlPages)
        {
            // Remove xml declaration
            string htmlPage2 = Regex.Replace(htmlPage, "(?i)<\\?xml[^>]*>", "");
            // The page HTML is a format argument, not the format string, so braces inside it pass
            // through unchanged.
            pages.Add(string.Format(pageFormat, htmlPage2));
        }

        string result = string.Format(wrapperFormat, string.Join("", pages.ToArray()));
        // Encoding.UTF8.GetBytes writes no byte order mark; the meta charset in the head declares
        // UTF-8 instead.
        byte[] data = Encoding.UTF8.GetBytes(result);
        outputStream.Write(data, 0, data.Length);
    }
    /// Converts Visio page to html string
    private string RenderPage(DiagramDocumentInfoLoader dia, int pageNumber)
    {
        // Each call writes into its own memory stream, which is disposed on return, so pages share
        // no buffer.
        using (Stream stream = new MemoryStream())
        {
            dia.brsy().Save(stream, (SaveOptions)this.ria(dia, pageNumber));
            string result = Encoding.UTF8.GetString(StreamExtensions.ToByteArray(stream));
            return result;
        }
    }
}
