/*
 * Finds a document's character encoding name by letting the parser inspect it, falling back to the
 * caller's fileEncoding. An extension other than .txt whose format lookup returns the default
 * value yields null, and so do structure and extracted-data sources. File and stream sources are
 * parsed, and they yield the encoding's web name when the parser reports text document info. Any
 * exception, including the one for an unsupported source kind, is passed to errorContext.Index and
 * the fallback is returned.
 */
using System;
using GalnoRas.Parser.Options;
using GalnoRas.Search.Common;

internal static class TextEncodingResolver
{
    internal static string ResolveTextEncoding(ISearchIndex errorContext, string fileEncoding, Document document)
    {
        string sourceEncoding = null;
        try
        {
            // A null Extension throws here and ends in the fallback.
            string extension = document.Extension.ToLowerInvariant();
            if (extension != ".txt")
            {
                if (DocumentFieldExtractor.GetFileFormat(extension) == default)
                {
                    return null;
                }
            }

            switch (document.DocumentSourceKind)
            {
                case DocumentSourceKind.File:
                {
                    using (var parser = new GalnoRas.Parser.Parser(document.DocumentKey))
                    {
                        if (parser.GetDocumentInfo() is TextDocumentInfo textDocumentInfo)
                        {
                            sourceEncoding = textDocumentInfo.Encoding.WebName;
                            return sourceEncoding;
                        }
                    }
                }
                // Info that is not text falls through to the fallback fileEncoding.
                break;
                case DocumentSourceKind.Stream:
                {
                    // Stream documents hand their content stream to the parser instead of a
                    // document key.
                    using (var parser = new GalnoRas.Parser.Parser(((StreamDocument)document).GetContentStream()))
                    {
                        if (parser.GetDocumentInfo() is TextDocumentInfo textDocumentInfo)
                        {
                            sourceEncoding = textDocumentInfo.Encoding.WebName;
                            return sourceEncoding;
                        }
                    }
                }
                break;
                case DocumentSourceKind.Structure:
                case DocumentSourceKind.ExtractedData:
                {
                    sourceEncoding = null;
                    return sourceEncoding;
                }
                default:
                    throw new NotSupportedException("The document source kind is not supported: " + document.DocumentSourceKind.ToString());
            }
        }
        catch (Exception ex)
        {
            var message = ex.ToString();
            // The full exception text, stack trace included, is recorded before falling back.
            errorContext.Index(message, false);
        }
        return fileEncoding;
    }
}
