/*
 * Cleans up HTML output by rewriting a web document's stream in place; any other document passes
 * through untouched. After picking a text encoding it runs two regex passes. Each pass decodes the
 * whole stream, edits the string and writes it back. The first pass strips attributes whose value
 * is empty or whitespace, such as class="". The second drops height attributes above 409 from
 * table rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class HtmlPostProcessor : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    {
        WebDocumentStream webDocument = document as WebDocumentStream;
        if (webDocument == null)
        {
            return document;
        }
        Encoding encoding = GetEncoding(webDocument, document.LoadOptions() as WebLoadOptions);
        // This pass must run first because it removes height="" from rows, which the next pass
        // would otherwise capture as an empty number that Convert.ToInt32 cannot parse.
        RemoveEmptyAttributes(webDocument.GetDocument(), encoding);
        RemoveOversizedRowHeights(webDocument.GetDocument(), encoding);
        return document;
    }

    private static Encoding GetEncoding(WebDocumentStream document, WebLoadOptions loadOptions)
    {
        try
        {
            // Any failure here, such as missing web load options or an unknown encoding name,
            // falls back to the encoding recorded in the document info.
            return Encoding.GetEncoding(loadOptions.Encoding);
        }
        catch
        {
            return ((WebDocumentInfo)document.DocumentInfo()).Encoding;
        }
    }

    private static void RemoveEmptyAttributes(Stream stream, Encoding encoding)
    {
        string html = encoding.GetString(StreamExtensions.ToByteArray(stream));
        html = Regex.Replace(html, "[a-z]+=\"\\s*\"", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        byte[] bytes = encoding.GetBytes(html);
        // Truncating before writing leaves no stale bytes behind when the edited text is shorter
        // than the original.
        stream.SetLength(0L);
        stream.Write(bytes, 0, bytes.Length);
    }

    private static void RemoveOversizedRowHeights(Stream stream, Encoding encoding)
    {
        string html = encoding.GetString(StreamExtensions.ToByteArray(stream));
        Match match = Regex.Match(html, "<tr\\b[^>]*height=\"([0-9]*)\"[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        List<string> heights = new List<string>();
        for (; match.Success; match = match.NextMatch())
        {
            // For example, <tr height="500"> is collected and <tr height="300"> is not. A digit
            // run beyond the Int32 range makes Convert.ToInt32 throw.
            if (Convert.ToInt32(match.Groups[1].Value) > 409)
            {
                heights.Add(match.Groups[1].Value);
            }
        }
        foreach (string height in heights)
        {
            html = Regex.Replace(html, "(tr[^>]*)\\b(height=\"" + height + "\")", "$1", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        }
        byte[] bytes = encoding.GetBytes(html);
        stream.SetLength(0L);
        stream.Write(bytes, 0, bytes.Length);
    }
}
