/*
 * Picks and builds the document handler for a file path or a stream. OpenFile and OpenStream2
 * settle the FileType from the load options when they give one, or else from the extension or the
 * stream content. They then pass a SourceInfo to CreateParser. CreateParser first unwraps GZ and
 * BZ2 sources by copying their first entry into memory and sending it back through OpenStream2.
 * Any other type is looked up in the code table to choose the handler class. Database and email
 * sources bypass this path.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;

internal static class DocumentFactory2
{
    /// <summary>
    /// Maps each supported FileType to a handler code that only CreateParser's switch reads; types
    /// that share a code share a handler class. A type missing from this table is rejected as
    /// unsupported, so a new type needs both an entry here and a matching case.
    /// </summary>
    private static readonly Dictionary<FileType, int> helper;

    static DocumentFactory2()
    {
        // GZ and BZ2 have no entry because TryUnpackCompressed handles them before this table is
        // consulted.
        helper = new Dictionary<FileType, int>();
        helper[FileType.DOC] = 0;
        helper[FileType.DOCX] = 0;
        helper[FileType.DOCM] = 0;
        helper[FileType.DOT] = 0;
        helper[FileType.DOTX] = 0;
        helper[FileType.DOTM] = 0;
        helper[FileType.ODT] = 0;
        helper[FileType.OTT] = 0;
        helper[FileType.RTF] = 0;
        helper[FileType.TXT] = 0;
        helper[FileType.TEXT] = 0;
        helper[FileType.PDF] = 30;
        helper[FileType.XML] = 52;
        helper[FileType.MD] = 51;
        helper[FileType.MHT] = 53;
        helper[FileType.MHTML] = 53;
        helper[FileType.XHTML] = 53;
        helper[FileType.HTML] = 53;
        helper[FileType.HTM] = 53;
        helper[FileType.FB2] = 73;
        helper[FileType.EPUB] = 72;
        helper[FileType.CHM] = 71;
        helper[FileType.MOBI] = 74;
        helper[FileType.AZW3] = 75;
        helper[FileType.XLS] = 10;
        helper[FileType.XLSX] = 10;
        helper[FileType.XLSB] = 10;
        helper[FileType.XLSM] = 10;
        helper[FileType.XLT] = 10;
        helper[FileType.XLTX] = 10;
        helper[FileType.XLTM] = 10;
        helper[FileType.XLA] = 10;
        helper[FileType.XLAM] = 10;
        helper[FileType.ODS] = 10;
        helper[FileType.OTS] = 10;
        helper[FileType.NUMBERS] = 10;
        helper[FileType.CSV] = 10;
        helper[FileType.GARVIRA] = 10;
        helper[FileType.ODP] = 20;
        helper[FileType.OTP] = 20;
        helper[FileType.POT] = 20;
        helper[FileType.POTM] = 20;
        helper[FileType.POTX] = 20;
        helper[FileType.PPS] = 20;
        helper[FileType.PPSM] = 20;
        helper[FileType.PPSX] = 20;
        helper[FileType.PPT] = 20;
        helper[FileType.PPTM] = 20;
        helper[FileType.PPTX] = 20;
        helper[FileType.EML] = 62;
        helper[FileType.EMLX] = 62;
        helper[FileType.MSG] = 61;
        helper[FileType.OST] = 63;
        helper[FileType.PST] = 63;
        helper[FileType.ONE] = 40;
        helper[FileType.ZIP] = 81;
        helper[FileType.SEVENZ] = 84;
        helper[FileType.RAR] = 82;
        helper[FileType.TAR] = 83;
        helper[FileType.BMP] = 90;
        helper[FileType.GIF] = 90;
        helper[FileType.JP2] = 90;
        helper[FileType.JPG] = 90;
        helper[FileType.JPEG] = 90;
        helper[FileType.PNG] = 90;
        helper[FileType.TIF] = 90;
        helper[FileType.TIFF] = 90;
        helper[FileType.DJVU] = 90;
    }

    public static DocumentBase CreateDatabaseHandler(DbConnection connection, ByteCounter counter)
    {
        return new DbTocSource(connection, counter);
    }

    public static DocumentBase CreateEmailHandler(EmailConnection connection, ByteCounter counter)
    {
        return new EmailContainer(connection, counter);
    }

    public static DocumentBase OpenFile(string filePath, ConversionContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844078060));
        }

        // The database format takes precedence over every other check, and the path goes straight
        // to the database source.
        if (context.GetLoadOptions() != null && context.GetLoadOptions().FileFormat == FileFormat.Database)
        {
            return new DbTocSource(filePath, context.GetFormatOptions());
        }

        // With the email format, a path that contains a newline is treated as connection settings
        // text rather than a file name and is parsed into an EmailConnection.
        if (context.GetLoadOptions() != null && context.GetLoadOptions().FileFormat == FileFormat.Email && filePath.Contains(Environment.NewLine))
        {
            return new EmailContainer(EmailSettingsParser.ParseConnection(filePath), context.GetFormatOptions());
        }

        // An explicit FileType in the load options wins; otherwise the extension decides, and
        // Unknown defers to content detection below.
        FileType fileType = context.GetLoadOptions() != null && context.GetLoadOptions().FileType != null
            ? context.GetLoadOptions().FileType
            : FormatDetector.Instance.GetFileTypeByExtension(filePath);
        // The stream is opened before content detection because detection reads from it; it is
        // then handed to the SourceInfo and closed here only when opening fails.
        Stream stream = File.OpenRead(filePath);
        try
        {
            // Content detection runs only when neither the options nor the extension gave a type;
            // if it also yields Unknown, the format is unsupported.
            if (fileType == FileType.Unknown)
            {
                fileType = FormatDetector.Instance.GetFileInfo(stream, context.GetLoadOptions()).FileType;
                if (fileType == FileType.Unknown)
                {
                    throw new UnsupportedDocumentFormatException();
                }
            }

            return CreateParser(new SourceInfo(stream, filePath, fileType), context);
        }
        catch
        {
            // On any failure, including an unsupported format or a throwing handler constructor,
            // the stream opened here is disposed before rethrowing; on success it stays open and
            // is handed on through SourceInfo.
            stream.Dispose();
            throw;
        }
    }

    public static DocumentBase OpenStream2(Stream stream, ConversionContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844077969));
        }

        // No extension is available here, so without a FileType in the options the type comes only
        // from content detection; the caller's stream is not disposed on failure.
        FileType fileType = context.GetLoadOptions() != null && context.GetLoadOptions().FileType != null
            ? context.GetLoadOptions().FileType
            : FormatDetector.Instance.GetFileInfo(stream, context.GetLoadOptions()).FileType;
        if (fileType == FileType.Unknown)
        {
            throw new UnsupportedDocumentFormatException();
        }

        return CreateParser(new SourceInfo(stream, fileType), context);
    }

    private static Stream OpenFirstItem(IEnumerable<ContainerItem> items)
    {
        // All items are collected into a list and only the first is opened; an empty container
        // yields null.
        List<ContainerItem> list = new List<ContainerItem>(items);
        if (list.Count != 0)
        {
            return list[0].OpenStream();
        }

        return null;
    }

    private static DocumentBase TryUnpackCompressed(SourceInfo source, ConversionContext context)
    {
        ContainerReader container = null;
        if (source.Format().Equals(FileType.GZ))
        {
            container = new GzipContainer(source.OpenStream(), context.GetLoadOptions(), context.GetFormatOptions());
        }

        if (source.Format().Equals(FileType.BZ2))
        {
            container = new Bzip2Container(source.OpenStream(), context.GetLoadOptions(), context.GetFormatOptions());
        }

        // Neither GZ nor BZ2, so returning null tells CreateParser to use the code table.
        if (container == null)
        {
            return null;
        }

        // The first entry is copied into memory so the container can be disposed before the
        // unpacked content is parsed.
        Stream unpacked = new MemoryStream();
        try
        {
            using (Stream item = OpenFirstItem(container.GetItems()))
            {
                if (item == null)
                {
                    // An empty archive returns null here. GZ and BZ2 have no table entry, so
                    // CreateParser then throws UnsupportedDocumentFormatException.
                    return null;
                }

                item.Position = 0L;
                DocumentUtilities.CopyStream(item, unpacked);
            }
        }
        finally
        {
            container.Dispose();
        }

        // Runs detection again on the unpacked bytes, so a compressed file inside a compressed
        // file is unwrapped again.
        return OpenStream2(unpacked, context);
    }

    private static DocumentBase CreateParser(SourceInfo source, ConversionContext context)
    {
        DocumentBase document = TryUnpackCompressed(source, context);
        if (document != null)
        {
            return document;
        }

        // Checked before indexing, so an unmapped type throws the format exception rather than
        // KeyNotFoundException.
        if (!helper.ContainsKey(source.Format()))
        {
            throw new UnsupportedDocumentFormatException();
        }

        switch (helper[source.Format()])
        {
        case 0:
            return new WordsDocumentReader(source, context);

        case 10:
            return new SpreadsheetDocument(source, context);

        case 20:
            return new PresentationDocument(source, context);

        case 30:
            return new PdfDocumentParser(source, context);

        case 40:
            return new OneNoteDocument(source, context);

        case 51:
            return new MarkdownTextExtractor(source, context);

        case 52:
            return new TextReaderFactory(source, context);

        case 53:
            return new WordProcessingReader(source, context);

        case 61:
            return new MsgDocumentSource(source, context);

        case 62:
            return new EmlDocument(source, context);

        case 63:
            return new PstContainer(source, context);

        case 71:
            return new DocumentAdapter(source, context);

        case 72:
            return new HtmlDocument(source, context);

        case 73:
            return new ReaderFactory(source, context);

        // Codes 74 and 75 build the same class and differ only in the boolean passed to it.
        case 74:
            return new WordTextExtractor(source, context, true);

        case 75:
            return new WordTextExtractor(source, context, false);

        case 81:
            return new ArchiveDocument(source, context);

        case 82:
            return new PdfContainerHandler(source, context);

        case 83:
            return new PageSourceDocument(source, context);

        case 84:
            return new DocumentSource(source, context);

        case 90:
            return new ImageDocument(source, context);

        // Reached only if the table holds a code that has no case here.
        default:
            throw new UnsupportedDocumentFormatException();
        }
    }
}
