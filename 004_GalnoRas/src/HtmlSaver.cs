using System;
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Saves SVG documents as HTML pages.
/// </summary>
/// <seealso cref="ConversionJob" />
internal sealed class HtmlSaver : ConversionJob
{
    /// <summary>
    /// Determines loaded file type and all possible file types acceptable for saving.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad, new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht });

    /// <summary>
    /// Saves conversion result to the provided stream.
    /// </summary>
    /// <param name="document">Source document.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The cast throws InvalidCastException for any other document type.
        var svgDocument = (SvgDocumentLoader)document;

        // The SVG bytes are decoded as UTF-8 and any XML declaration is removed,
        // case-insensitively, because it has no place inside an HTML body. The rest of the markup
        // is embedded unchanged, and the Mhtml and Mht targets get the same plain page.
        string content = string.Format("<!DOCTYPE html><html><head><meta charset='utf-8'><title>Converted document</title></head><body>{0}</body>", System.Text.RegularExpressions.Regex.Replace(System.Text.Encoding.UTF8.GetString(StreamExtensions.ToByteArray(svgDocument.Content())), "(?i)<\\?xml[^>]*>", ""));
        // Encoded as UTF-8 to match the charset meta. GetBytes writes no byte-order mark.
        byte[] data = System.Text.Encoding.UTF8.GetBytes(content);
        outputStream.Write(data, 0, data.Length);
    }

    /// <summary>
    /// Saves conversion result to the provided stream.
    /// </summary>
    /// <param name="document">Source document.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="conversionPageNumber">The conversion page number.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <exception cref="NotSupportedException"></exception>
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream outputStream, int conversionPageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Only whole-document saving is possible for this target.
        throw new NotSupportedException("Saving svg by page is not supported");
    }
}
