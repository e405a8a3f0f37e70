/*
 * Identifies word-processing file types. The constructor fills the inherited MIME-type and
 * extension tables, plus a map from loader formats to FileType values. Detect lets DocumentLoader2
 * sniff a stream's format and maps the result. It then re-reads the start of the stream to
 * separate XML and XHTML from plain text and HTML. Both helper checks set the stream position to 0
 * themselves, and Detect reads stream.Length, so the stream has to be seekable.
 */
using ZenbeMex;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

internal sealed partial class FileTypeDetector8 : FileTypeDetector7
{
    private readonly Dictionary<LoadFormat, FileType> loadFormats;

    public FileTypeDetector8()
    {
        this.MimeTypes["APPLICATION/VND.MS-WORD"] = FileType.DOC;
        this.MimeTypes["APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.WORDPROCESSINGML.DOCUMENT"] = FileType.DOCX;
        this.MimeTypes["APPLICATION/VND.MS-WORD.DOCUMENT.MACROENABLED.12"] = FileType.DOCM;
        this.MimeTypes["APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.WORDPROCESSINGML.TEMPLATE"] = FileType.DOTX;
        this.MimeTypes["APPLICATION/VND.MS-WORD.TEMPLATE.MACROENABLED.12"] = FileType.DOTM;
        this.MimeTypes["TEXT/HTML"] = FileType.HTML;
        this.MimeTypes["APPLICATION/X-MIMEARCHIVE"] = FileType.MHTML;
        this.MimeTypes["TEXT/PLAIN"] = FileType.TXT;
        this.MimeTypes["APPLICATION/VND.OASIS.OPENDOCUMENT.TEXT"] = FileType.ODT;
        this.MimeTypes["APPLICATION/VND.OASIS.OPENDOCUMENT.TEXT-TEMPLATE"] = FileType.OTT;
        this.MimeTypes["APPLICATION/RTF"] = FileType.RTF;
        this.Extensions[".DOC"] = FileType.DOC;
        this.Extensions[".DOT"] = FileType.DOT;
        this.Extensions[".DOCX"] = FileType.DOCX;
        this.Extensions[".DOCM"] = FileType.DOCM;
        this.Extensions[".DOTX"] = FileType.DOTX;
        this.Extensions[".DOTM"] = FileType.DOTM;
        this.Extensions[".HTM"] = FileType.HTM;
        this.Extensions[".HTML"] = FileType.HTML;
        this.Extensions[".XHTML"] = FileType.XHTML;
        this.Extensions[".MHT"] = FileType.MHT;
        this.Extensions[".MHTML"] = FileType.MHTML;
        this.Extensions[".TXT"] = FileType.TXT;
        this.Extensions[".TEXT"] = FileType.TEXT;
        this.Extensions[".ODT"] = FileType.ODT;
        this.Extensions[".OTT"] = FileType.OTT;
        this.Extensions[".RTF"] = FileType.RTF;
        // FlatOpc, Docx and WordML all map to DOCX. HTM, MHT and TEXT appear only in the extension
        // table, while MD and XML appear only here.
        this.loadFormats = new Dictionary<LoadFormat, FileType>();
        this.loadFormats[LoadFormat.Doc] = FileType.DOC;
        this.loadFormats[LoadFormat.Dot] = FileType.DOT;
        this.loadFormats[LoadFormat.FlatOpc] = FileType.DOCX;
        this.loadFormats[LoadFormat.Docx] = FileType.DOCX;
        this.loadFormats[LoadFormat.Docm] = FileType.DOCM;
        this.loadFormats[LoadFormat.Dotx] = FileType.DOTX;
        this.loadFormats[LoadFormat.Dotm] = FileType.DOTM;
        this.loadFormats[LoadFormat.Html] = FileType.HTML;
        this.loadFormats[LoadFormat.Mhtml] = FileType.MHTML;
        this.loadFormats[LoadFormat.Text] = FileType.TXT;
        this.loadFormats[LoadFormat.Odt] = FileType.ODT;
        this.loadFormats[LoadFormat.Ott] = FileType.OTT;
        this.loadFormats[LoadFormat.Rtf] = FileType.RTF;
        this.loadFormats[LoadFormat.WordML] = FileType.DOCX;
        this.loadFormats[LoadFormat.Markdown] = FileType.MD;
        this.loadFormats[LoadFormat.Xml] = FileType.XML;
    }

    public override GalnoRas.Parser.Options.FileInfo Detect(
      Stream stream,
      LoadOptions loadOptions)
    {
        if (stream == null)
            throw new ArgumentNullException("document");
        FileFormatInfo fileFormatInfo;
        try
        {
            fileFormatInfo = DocumentLoader2.GetFileFormatInfo(stream, loadOptions);
        }
        catch (InvalidPasswordException)
        {
            // A password-protected document is reported with no type, its length and the encrypted
            // flag set, instead of the exception propagating.
            return new GalnoRas.Parser.Options.FileInfo(null, stream.Length, true);
        }
        // Loader formats missing from the map become Unknown, which ends in the shared
        // UnknownFileInfo result.
        FileType fileType = this.loadFormats.ContainsKey(fileFormatInfo.LoadFormat) ? this.loadFormats[fileFormatInfo.LoadFormat] : FileType.Unknown;
        // Text whose first line starts with "<?xml" is reclassified as XML.
        if (fileType == FileType.TXT && FileTypeDetector8.StartsWithXmlDeclaration(stream))
            fileType = FileType.XML;
        // The order of these checks matters. A file that opens with "<?xml" and has a DOCTYPE
        // pointing at an XHTML DTD ends as XHTML and skips the next check. The same file without
        // that DOCTYPE stays HTML here and then becomes XML.
        if (fileType == FileType.HTML && FileTypeDetector8.StartsWithXmlDeclaration(stream) && FileTypeDetector8.HasXhtmlDoctype(stream))
            fileType = FileType.XHTML;
        if (fileType == FileType.HTML && FileTypeDetector8.StartsWithXmlDeclaration(stream))
            fileType = FileType.XML;
        // A known type carries the stream length and the encryption flag that the loader reported.
        return fileType != FileType.Unknown ? new GalnoRas.Parser.Options.FileInfo(fileType, stream.Length, fileFormatInfo.IsEncrypted) : FileTypeDetector7.UnknownFileInfo;
    }

    private static bool StartsWithXmlDeclaration(Stream stream)
    {
        // Each helper sets the position to 0 itself, because the loader and the other check share
        // the same stream.
        stream.Position = 0L;
        using (TextReader reader = new StreamReader(new NonClosingStream(stream, true)))
        {
            // Only the first line is examined, so leading whitespace or a comment before the
            // declaration makes this return false.
            string str = reader.ReadLine();
            if (str != null && str.StartsWith("<?xml"))
                return true;
        }
        return false;
    }

    private static bool HasXhtmlDoctype(Stream stream)
    {
        stream.Position = 0L;
        FileTypeDetector8.XhtmlDtdResolver xmlResolverAdapter = new FileTypeDetector8.XhtmlDtdResolver();
        // DTD processing is enabled so that the reader asks the resolver for an external DTD; the
        // resolver only inspects the requested path.
        XmlReaderSettings settings = new XmlReaderSettings()
        {
            ProhibitDtd = false,
            XmlResolver = xmlResolverAdapter
        };
        using (XmlReader xmlReader = XmlReader.Create(stream, settings))
        {
            // Reading stops at the first element, and any DOCTYPE comes before it, so it has
            // already been processed by then.
            while (xmlReader.Read() && xmlReader.NodeType != XmlNodeType.Element)
                ;
        }
        return xmlResolverAdapter.HasXhtmlDtd();
    }

    private sealed partial class XhtmlDtdResolver : XmlResolver
    {
        /// <summary>
        /// Once this flag is true it stays true, and later entity requests are not inspected.
        /// </summary>
        private bool dtdFound;
        private ICredentials credentials;

        public XhtmlDtdResolver() => this.dtdFound = false;

        public override ICredentials Credentials
        {
            set => this.credentials = value;
        }

        public override object GetEntity(
          Uri absoluteUri,
          string role,
          Type ofObjectToReturn)
        {
            if (!this.dtdFound)
            {
                // The match ignores case and needs both XHTML and DTD anywhere in the URI path;
                // for example, a path ending in xhtml1-strict.dtd matches.
                string upperInvariant = absoluteUri.AbsolutePath.ToUpperInvariant();
                this.dtdFound = upperInvariant.Contains("XHTML") && upperInvariant.Contains("DTD");
            }
            // Every request gets an empty stream, so no DTD or entity content is ever loaded into
            // the reader.
            return new MemoryStream();
        }
    }
}
