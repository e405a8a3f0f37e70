using System;
using System.Text;
using System.IO;
using ZenbeMex.Layout;
using ZenbeMex;
using ZenbeMex.Saving;

/// <summary>
/// Document processing helper class.
/// </summary>
internal abstract class DocumentStreamHelper
{
    #region Stream processing

    /// <summary>
    /// Extracts whole document's content to a stream.
    /// </summary>
    /// <param name="format">Document save format.</param>
    /// <param name="document">Document.</param>
    /// <returns>Content stream.</returns>
    internal static Stream ToStream(DocumentFormat format, Document document)
    {
        // On .NET Framework, Encoding.Default is the system's ANSI code page.
        return ToStreamWithEncoding(format, Encoding.Default, document);
    }

    /// <summary>
    /// Extracts whole document's content to a stream.
    /// </summary>
    /// <param name="format">Document save format.</param>
    /// <param name="encoding">Stream encoding.</param>
    /// <param name="document">Document.</param>
    /// <returns>Content stream.</returns>
    internal static Stream ToStreamWithEncoding(DocumentFormat format, Encoding encoding, Document document)
    {
        // Always passes the fixed limit value 100.
        return SaveToStream(format, (PageCountLimit)100, encoding, document);
    }

    /// <summary>
    /// Extracts whole document's content to a stream.
    /// </summary>
    /// <param name="format">Document save format.</param>
    /// <param name="limit">Page count limit.</param>
    /// <param name="document">Document.</param>
    /// <returns>Content stream.</returns>
    internal static Stream ToStreamWithFormat(DocumentFormat format, PageCountLimit limit, Document document)
    {
        return SaveToStream(format, limit, Encoding.Default, document);
    }

    /// <summary>
    /// Extracts whole document's content to a stream.
    /// </summary>
    /// <param name="format">Document save format.</param>
    /// <param name="limit">Page count limit.</param>
    /// <param name="encoding">Stream encoding.</param>
    /// <param name="document">Document.</param>
    /// <returns>Content stream.</returns>
    internal static Stream SaveToStream(DocumentFormat format, PageCountLimit limit, Encoding encoding, Document document)
    {
        MemoryStream contentStream = new MemoryStream();
        SaveOptions saveOptions = SaveOptionsFactory.CreateWordsOptionsDetailed(SaveFormatMapper2.ToWordsFormat(format), null, limit, encoding);
        // The returned stream belongs to the caller.
        document.Save(contentStream, saveOptions);
        try
        {
            MemoryStream tempStream = contentStream;
            StreamUtilities2.SeekToStart(tempStream);
            StreamUtilities2.ResetPosition(contentStream);
        }
        catch (ObjectDisposedException)
        {
            // Reached when the saved stream is already disposed. Its written bytes are then wrapped
            // in a new stream.
            contentStream = new MemoryStream(contentStream.ToArray());
        }

        return contentStream;
    }

    /// <summary>
    /// Export document content to target format through intermediate format.
    /// </summary>
    /// <param name="inputContent">The content of input document.</param>
    /// <param name="format">Document save format</param>
    /// <param name="sourceOption">Option of the intermediate source.</param>
    /// <returns>Content stream.</returns>
    internal static Stream ConvertStream(Stream inputContent, DocumentFormat format, string sourceOption)
    {
        WordsDocumentSource source = new WordsDocumentSource(format, sourceOption);
        // Rewinds before loading, so callers may pass a stream left at any position.
        StreamUtilities2.SeekToStart(inputContent);
        StreamUtilities2.ResetPosition(inputContent);
        // The holder is disposed on return, but outputStream is not; the caller owns it.
        using (var holder = new DocumentHolder3(inputContent, source, true))
        {
            var saveOptions = SaveOptionsFactory.CreateWordsOptions(SaveFormatMapper2.ToWordsFormat(format), null, null);
            var outputStream = new MemoryStream();
            holder.arfk.Save(outputStream, saveOptions);

            return outputStream;
        }

    }
    #endregion Stream processing

    /// <summary>
    /// If License not set and Page Count greater than default value, return first N pages of document.
    /// In common case return itself document
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    internal static Document ExtractFirstPages(Document document)
    {
        // Returns the same instance when licensed or at three pages or fewer. Otherwise it returns
        // a new document made of pages 1 to 3.
        if(!GalnoRas.Merger.License.IsLicensed && document.PageCount > 3)
        {
            // The collector is created before UpdatePageLayout so the page layout it records is
            // available to PageExtractor2.
            var layoutCollector = new LayoutCollector(document);
            document.UpdatePageLayout();
            var collectedPageLayout = new PageExtractor2(layoutCollector);

            Document restDocument = null;
            for(int i = 1; i <= 3; i++)
            {
                var doc = collectedPageLayout.bpcw(i);
                if (restDocument == null)
                {
                    // Page 1 becomes the base, and pages 2 and 3 are appended to it using its
                    // styles.
                    restDocument = doc;
                }
                else
                {
                    restDocument.AppendDocument(doc, ImportFormatMode.UseDestinationStyles);
                }
            }

            return restDocument;
        }
        return document;
    }

    internal static Document MergeDocuments(Document original, Document toMerge)
    {
        // A null original returns toMerge itself. Otherwise original is mutated and returned.
        if(original == null)
        {
            return toMerge;
        }

        original.AppendDocument(toMerge, ImportFormatMode.UseDestinationStyles);
        return original;
    }
}
