/*
 * Reads basic facts about an input stream for PDF, word-processing, presentation and markup or
 * e-book input: page or slide count, detected format, byte length and whether a password was
 * given. Each method notes the stream position before loading and, in a finally block, puts it
 * back if the stream can seek, so the caller can read the same stream again. The last three
 * methods share an OfficeDocumentsContainer. They load only when it holds nothing yet and store
 * what they loaded; otherwise they answer from the stored object without reading the stream. Most
 * load failures are logged as warnings when a logger is given, and they become null or a failed
 * result; PDF password problems are rethrown instead.
 */
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Pdf2Word;
using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Metadata;
using System;
using System.IO;

internal static class DocumentInfoLoader
{
    /// <summary>
    /// Returns null when reading fails for any reason other than a password problem. The page count
    /// comes from the document the reader plugin fills in, and the size is the whole stream length,
    /// not the bytes after the start position.
    /// </summary>
    internal static FixedLayoutDocumentInfo? ReadPdfInfo(Stream stream, string password, ILogger2 logger)
    {
        StreamUtilities.ValidateInputStream(stream, true);
        Document document;
        long startPosition = stream.Position;
        document = new Document();
        DocumentHelper.ProcessDocument(document, true);
        PdfLoadOptions loadOptions;
        FixedLayoutDocumentInfo? result;
        PdfDocumentReaderPlugin plugin = new PdfDocumentReaderPlugin();
        loadOptions = new PdfLoadOptions();
        // A null or empty password leaves the options untouched. A whitespace-only password is
        // still passed on, but the result's password flag uses IsNullOrWhiteSpace, so it reports
        // no password.
        if (!string.IsNullOrEmpty(password))
        {
            loadOptions.Password = password;
        }
        try
        {
            plugin.Read(stream, loadOptions, document);
            result = new FixedLayoutDocumentInfo(FixedLayoutFormats.Pdf, document.PageCount, stream.Length, !string.IsNullOrWhiteSpace(password));
        }
        catch (ZenbeMex.Pdf2Word.Import.Decryption.PasswordProtectedFileException)
        {
            // With no password the caller is told one is needed; with one, it is reported as
            // wrong. This clause comes before the general catch, so these exceptions escape rather
            // than turning into null, and the finally block still rewinds the stream.
            if (string.IsNullOrEmpty(password))
            {
                throw new GalnoRas.Editor.PasswordRequiredException("PDF document is protected and thus requires password for opening");
            }
            throw new GalnoRas.Editor.IncorrectPasswordException("Invalid password is provided for the protected PDF document");
        }
        catch (System.Exception ex)
        {
            if (logger != null)
            {
                logger.LogWarning(string.Format("{0} - '{1}'", ex.GetType().FullName, ex.Message));
            }
            FixedLayoutDocumentInfo? emptyResult;
            emptyResult = default(FixedLayoutDocumentInfo?);
            result = emptyResult;
        }
        finally
        {
            // The stream is rewound only if reading moved it and it supports seeking; a
            // non-seekable stream is left where the reader stopped.
            if (stream.Position != startPosition && stream.CanSeek)
            {
                stream.Position = startPosition;
            }
        }
        return result;
    }
    /// <summary>
    /// Loads with format auto-detection unless the container already holds a document, then maps
    /// its original load format to a WordProcessingFormats value. The size and password flag always
    /// come from the arguments, even when the stored document is used.
    /// </summary>
    internal static OperationResult3<WordProcessingDocumentInfo> ReadWordProcessingInfo(Stream stream, string password, OfficeDocumentsContainer documentsContainer, ILogger2 logger)
    {
        Document document;
        WordProcessingFormats format;
        LoadFormat loadFormat;
        long startPosition;
        LoadOptions loadOptions;
        // A later call with another stream or password still reports the stored document's format
        // and page count.
        if (documentsContainer.GetDocument() == null)
        {
            startPosition = stream.Position;
            loadOptions = new LoadOptions(LoadFormat.Auto, password, baseUri: null);
            DocumentHelper.ProcessLoadOptions(loadOptions, true);
            try
            {
                Document loadedDocument = new Document(stream, loadOptions);
                document = loadedDocument;
                // Pages are laid out before the document is stored, so PageCount, read here and by
                // later users of the container, comes from a laid-out document.
                document.UpdatePageLayout();
                documentsContainer.SetDocument(document);
            }
            catch (ZenbeMex.IncorrectPasswordException)
            {
                // A wrong or missing password gives a distinct result instead of an exception, and
                // nothing is stored.
                return OperationResult3<WordProcessingDocumentInfo>.PasswordProtectedResult;
            }
            catch (System.Exception ex)
            {
                if (logger != null)
                {
                    logger.LogWarning(string.Format("{0} - '{1}'", ex.GetType().FullName, ex.Message));
                }
                // The container stays empty after a failure, so the next call tries to load again.
                return OperationResult3<WordProcessingDocumentInfo>.FailedResult;
            }
            finally
            {
                if (stream.Position != startPosition && stream.CanSeek)
                {
                    stream.Position = startPosition;
                }
            }
        }
        loadFormat = documentsContainer.GetDocument().OriginalLoadFormat;
        int pageCount = documentsContainer.GetDocument().PageCount;
        switch (loadFormat)
        {
            case LoadFormat.Doc:
                format = WordProcessingFormats.Doc;
                break;
            case LoadFormat.Docx:
                format = WordProcessingFormats.Docx;
                break;
            case LoadFormat.Dot:
                format = WordProcessingFormats.Dot;
                break;
            case LoadFormat.Docm:
                format = WordProcessingFormats.Docm;
                break;
            case LoadFormat.Dotx:
                format = WordProcessingFormats.Dotx;
                break;
            case LoadFormat.Dotm:
                format = WordProcessingFormats.Dotm;
                break;
            // All four Flat OPC variants collapse to FlatOpc, so macro and template flavours are
            // not told apart.
            case LoadFormat.FlatOpc:
            case LoadFormat.FlatOpcMacroEnabled:
            case LoadFormat.FlatOpcTemplate:
            case LoadFormat.FlatOpcTemplateMacroEnabled:
                format = WordProcessingFormats.FlatOpc;
                break;
            case LoadFormat.Rtf:
                format = WordProcessingFormats.Rtf;
                break;
            case LoadFormat.Odt:
                format = WordProcessingFormats.Odt;
                break;
            case LoadFormat.Ott:
                format = WordProcessingFormats.Ott;
                break;
            case LoadFormat.WordML:
                format = WordProcessingFormats.WordML;
                break;
            // An undetected format yields null rather than the failed result.
            case LoadFormat.Unknown:
                return null;
            // Any load format not listed above is reported as Docx.
            default:
                format = WordProcessingFormats.Docx;
                break;
        }
        return OperationResult3<WordProcessingDocumentInfo>.Success(new WordProcessingDocumentInfo(format, pageCount, stream.Length, !string.IsNullOrWhiteSpace(password), documentsContainer.GetDocument()));
    }
    /// <summary>
    /// Every load failure, including a wrong password, is logged and gives null; the container then
    /// stays empty.
    /// </summary>
    internal static int? ReadSlideCount(Stream stream, string password, OfficeDocumentsContainer documentsContainer, ILogger2 logger)
    {
        Aspose.Slides.Presentation presentation;
        long startPosition;
        Aspose.Slides.LoadOptions loadOptions;
        if (documentsContainer.GetPresentation() == null)
        {
            startPosition = stream.Position;
            loadOptions = new Aspose.Slides.LoadOptions(Aspose.Slides.LoadFormat.Auto);
            if (!string.IsNullOrEmpty(password))
            {
                loadOptions.Password = password;
            }
            try
            {
                Aspose.Slides.Presentation loadedPresentation = PresentationLoader4.OpenPresentation(stream, loadOptions, true, null);
                presentation = loadedPresentation;
                documentsContainer.SetPresentation(presentation);
            }
            catch (System.Exception ex)
            {
                if (logger != null)
                {
                    logger.LogWarning(string.Format("{0} - '{1}'", ex.GetType().FullName, ex.Message));
                }
                int? emptyResult;
                emptyResult = default(int?);
                return emptyResult;
            }
            finally
            {
                if (stream.Position != startPosition && stream.CanSeek)
                {
                    stream.Position = startPosition;
                }
            }
        }
        return documentsContainer.GetPresentation().Slides.Count;
    }
    /// <summary>
    /// The format is chosen from fileType before the container is checked, so an unsupported type
    /// throws even when a document is stored. For example, Epub maps to LoadFormat.Epub, while any
    /// type other than the four handled raises InvalidOperationException.
    /// </summary>
    internal static int? ReadMarkupPageCount(Stream stream, DocumentFormat3 fileType, OfficeDocumentsContainer documentsContainer, ILogger2 logger)
    {
        LoadFormat loadFormat;
        if (fileType == DocumentFormat3.Markdown)
        {
            loadFormat = LoadFormat.Markdown;
        }
        else if (fileType == DocumentFormat3.Mobi)
        {
            loadFormat = LoadFormat.Mobi;
        }
        else if (fileType == DocumentFormat3.Azw3)
        {
            loadFormat = LoadFormat.Azw3;
        }
        else if (fileType == DocumentFormat3.Epub)
        {
            loadFormat = LoadFormat.Epub;
        }
        else
        {
            throw new System.InvalidOperationException(string.Format("Internal error - Only Markdown, Mobi and Azw3 are supported, but not '{0}'", fileType.GetName()));
        }
        if (documentsContainer.GetDocument() == null)
        {
            // No password is passed for these formats. The page layout is updated before the page
            // count is read, as for word-processing input.
            LoadOptions loadOptions = new LoadOptions(loadFormat, null, null);
            DocumentHelper.ProcessLoadOptions(loadOptions, true);
            long startPosition = stream.Position;
            try
            {
                Document doc = new Document(stream, loadOptions);
                doc.UpdatePageLayout();
                documentsContainer.SetDocument(doc);
                return doc.PageCount;
            }
            catch (System.Exception ex)
            {
                if (logger != null)
                {
                    logger.LogWarning(string.Format("{0} - '{1}'", ex.GetType().FullName, ex.Message));
                }
                return null;
            }
            finally
            {
                if (stream.Position != startPosition && stream.CanSeek)
                {
                    stream.Position = startPosition;
                }
            }
        }
        // A stored document is answered as it is, whatever format it was loaded from.
        return documentsContainer.GetDocument().PageCount;
    }
}
