using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.Assembly;
using System;
using System.Data;
using System.IO;
using System.Text;

/// <summary>
/// Represents word processing handler.
/// </summary>
internal sealed class DocumentConverter2 : DocumentConverter3
{
    /// <summary>
    /// The singleton instance.
    /// </summary>
    internal static readonly DocumentConverter2 Instance = new DocumentConverter2();

    private static readonly object look = CreateLook();

    /// <summary>
    /// Lookup table that BitPacker.ReadHighBits uses in ConvertDocument to turn the options value
    /// into protection flags; each entry packs two ints with BitPacker.PackInts.
    /// </summary>
    private static readonly long[] protectionFlags =
        new long[] { BitPacker.PackInts(1, 1), BitPacker.PackInts(2, 4), BitPacker.PackInts(4, 8) };

    /// <summary>
    /// Both the load format and the save format come from the same ConversionFlags value, so only
    /// Rtf or Mhtml are accepted; anything else throws ArgumentOutOfRangeException from
    /// GetMediateSaveFormat. A non-null htmlText supplies the encoding up front, so Convert does
    /// not sniff the file for it.
    /// </summary>
    internal static bool TryConvertText(StreamSource4 fileInfo, StreamWrapper saver, DocumentAssemblyContext options, ConversionFlags format, string htmlText)
    {
        EncodingHolder encoding = null;
        if (htmlText != null)
        {
            // The string is turned into UTF-8 bytes only so FileFormatUtil.DetectFileFormat can
            // read it as a stream; the detected encoding is later applied to HTML output in
            // ConvertDocument.
            encoding = DetectEncoding(new StreamSource4(new MemoryStream(Encoding.UTF8.GetBytes(htmlText))));
        }
        return Instance.Convert(fileInfo, saver, options, GetLoadFormat(format), encoding, GetMediateSaveFormat(format));
    }

    /// <summary>
    /// Expects loadFormat to be a non-null LoadDescriptor, as built by CreateDescriptor; the
    /// integer save code is cast back to SaveFormat without validation.
    /// </summary>
    protected override bool ConvertWithFormat(StreamSource4 fileInfo, StreamWrapper saver, DocumentAssemblyContext options, object loadFormat, int saveFormat)
    {
        LoadDescriptor descriptor = ToDescriptor(loadFormat);
        return this.Convert(fileInfo, saver, options, descriptor.Format, descriptor.Encoding, FromFormatCode(saveFormat));
    }

    /// <summary>
    /// Non-text formats go to ConvertDocument with protection enabled. Text formats get a body
    /// format and an encoding, and the stream is read only when one of the two is unknown. Example:
    /// a Text file starting "  &lt;root/&gt;" that the markup detector accepts becomes
    /// BodyFormat.Xml; one starting "hello" becomes BodyFormat.Text.
    /// </summary>
    private bool Convert(StreamSource4 fileInfo, StreamWrapper saver, DocumentAssemblyContext options, LoadFormat loadFormat,
        EncodingHolder encoding, SaveFormat saveFormat)
    {
        if (!IsPlainTextFormat(loadFormat))
        {
            return this.ConvertDocument(fileInfo, saver, options, loadFormat, encoding, saveFormat, checkMso: true);
        }
        // Html is the starting value for Html and Markdown loads; for Text it is replaced below.
        BodyFormat documentType = (loadFormat == LoadFormat.Xml) ? BodyFormat.Xml : BodyFormat.Html;
        if (loadFormat == LoadFormat.Text || encoding == null)
        {
            // A seekable wrapper is needed because encoding detection and markup sniffing both
            // consume the stream, which must then be rewound before conversion.
            using (SeekableStreamWrapper fileStream = new SeekableStreamWrapper(fileInfo.GetStream()))
            {
                if (encoding == null)
                {
                    encoding = DetectEncoding(fileStream);
                    // Detection has read bytes from the stream; without the rewind, the markup
                    // check or the conversion would start partway through the file.
                    fileStream.RewindToStart();
                }
                if (loadFormat == LoadFormat.Text)
                {
                    documentType = IsMarkupText(fileStream, encoding) ? BodyFormat.Xml : BodyFormat.Text;
                    // IsMarkupText reads characters through a StreamReader, so the stream is
                    // rewound again to let ConvertPlainText see the whole file.
                    fileStream.RewindToStart();
                }
                fileStream.MarkFinalized();
                // The wrapper is passed as the source inside the using block, so it is disposed
                // only after conversion finishes.
                return this.ConvertPlainText(fileStream, saver, options, documentType, loadFormat, encoding, saveFormat);
            }
        }
        // With a known encoding and a non-Text format, the original source is passed on without
        // being read here.
        return this.ConvertPlainText(fileInfo, saver, options, documentType, loadFormat, encoding, saveFormat);
    }

    /// <summary>
    /// Determines if the specified <see cref="LoadFormat"/> represents a text-based format.
    /// </summary>
    /// <param name="loadFormat">Word processing <see cref="LoadFormat"/>.</param>
    /// <returns>
    ///     <c>true</c> if the <paramref name="loadFormat"/> represents a text-based format, i.e.
    ///     <see cref="LoadFormat.Html"/>, <see cref="LoadFormat.Text"/>, <see cref="LoadFormat.Markdown"/>
    ///     or <see cref="LoadFormat.Xml"/>; <c>false</c> otherwise.
    /// </returns>
    private static bool IsPlainTextFormat(LoadFormat loadFormat)
    {
        return loadFormat == LoadFormat.Html
            || loadFormat == LoadFormat.Text
            || loadFormat == LoadFormat.Markdown
            || loadFormat == LoadFormat.Xml;
    }

    [MarkerAttribute2(true)]
    private static EncodingHolder DetectEncoding(StreamSource4 fileStream)
    {
        // Only the Encoding of the detection result is kept; the detected load format is
        // discarded.
        return new EncodingHolder(FileFormatUtil.DetectFileFormat(fileStream.GetStream()).Encoding);
    }

    /// <summary>
    /// Leading whitespace is skipped, and the first other character decides the result. Only '&lt;'
    /// leads to the markup detector; any other character, or the end of the stream, returns false.
    /// Example: "\n &lt;a/&gt;" reads '\n', ' ', then '&lt;' and asks the detector; "abc" stops at
    /// 'a' and returns false; an empty file returns false at once.
    /// </summary>
    private static bool IsMarkupText(SeekableStreamWrapper fileStream, EncodingHolder encoding)
    {
        StreamReader streamReader = fileStream.GetReader(encoding.GetEncoding());
        char c;
        do
        {
            int num = streamReader.Read();
            if (num == -1)
            {
                return false;
            }
            c = (char)num;
            if (c == '<')
            {
                // The reader has consumed, and may have buffered, the leading characters, so the
                // raw stream is rewound before the detector reads it from the start.
                fileStream.RewindToStart();
                return MarkupDetector.brsj(fileStream.GetStream());
            }
        }
        while (char.IsWhiteSpace(c));
        return false;
    }

    /// <summary>
    /// When the body format already matches the target, rgc writes straight to the saver. Otherwise
    /// rgc writes into a memory stream, which ConvertDocument then reloads with the original
    /// loadFormat and saves without protection. The returned value is always rgc's result;
    /// ConvertDocument's result is ignored here.
    /// </summary>
    private bool ConvertPlainText(StreamSource4 fileInfo, StreamWrapper saver, DocumentAssemblyContext options, BodyFormat documentType, LoadFormat loadFormat,
        EncodingHolder encoding, SaveFormat saveFormat)
    {
        if (RequiresConversion(documentType, loadFormat, saveFormat))
        {
            MemoryStream memoryStream = new MemoryStream();
            StreamWrapper intermediateSaver = new StreamWrapper(memoryStream);
            bool result = DocumentConverter3.rgc(fileInfo, intermediateSaver, encoding, documentType, options);
            // Without resetting the position, the reload would start at the end of the freshly
            // written stream and read nothing.
            memoryStream.Position = 0L;
            StreamSource4 fileInfo2 = new StreamSource4(memoryStream);
            this.ConvertDocument(fileInfo2, saver, options, loadFormat, encoding, saveFormat, checkMso: false);
            return result;
        }
        return DocumentConverter3.rgc(fileInfo, saver, encoding, documentType, options);
    }

    private static bool RequiresConversion(BodyFormat documentType, LoadFormat loadFormat, SaveFormat saveFormat)
    {
        if (loadFormat == LoadFormat.Markdown)
        {
            return saveFormat != SaveFormat.Markdown;
        }
        switch (documentType)
        {
            case BodyFormat.Text:
                return saveFormat != SaveFormat.Text;
            case BodyFormat.Html:
                return saveFormat != SaveFormat.Html;
            case BodyFormat.Xml:
                return (int)saveFormat != -1 && (int)saveFormat != -2 && saveFormat != SaveFormat.Text;
            default:
                throw new ArgumentOutOfRangeException("documentType");
        }
    }

    /// <summary>
    /// Converts a word processing document.
    /// </summary>
    /// <param name="fileInfo">Source file <see cref="StreamSource4"/>.</param>
    /// <param name="saver">Document saver.</param>
    /// <param name="options">Word processing <see cref="DocumentAssemblyContext"/>.</param>
    /// <param name="format">Mediation document format.</param>
    /// <param name="rawDocumentFormat">Raw code of the target document format.</param>
    internal static void ConvertFile(StreamSource4 fileInfo, StreamWrapper saver, DocumentAssemblyContext options,
        ConversionFlags format, int rawDocumentFormat)
    {
        // No encoding is passed, so HTML output keeps the library's default encoding. Protection
        // is skipped, and the raw format code is cast without validation; ConvertDocument handles
        // the -1 and -2 codes.
        Instance.ConvertDocument(fileInfo, saver, options, GetLoadFormat(format), null, FromFormatCode(rawDocumentFormat),
            checkMso: false);
    }

    /// <summary>
    /// Loads, trims the trailing markers, optionally applies protection, updates fields, and saves.
    /// The returned flag is false only when EncryptAll reports failure. A false flag also
    /// suppresses the field update, but the document is still saved.
    /// </summary>
    private bool ConvertDocument(StreamSource4 fileInfo, StreamWrapper saver, DocumentAssemblyContext options, LoadFormat loadFormat, EncodingHolder encoding,
        SaveFormat saveFormat, bool checkMso)
    {
        // -1 is the code ToSaveFormat assigns to FileFormat.Xml; for it the parameterless rgc runs
        // before loading.
        if ((int)saveFormat == -1)
        {
            DocumentConverter3.rgc();
        }
        // -2, the code GetExtensionCode gives the ".xml" extension, is saved as WordML.
        if ((int)saveFormat == -2)
        {
            saveFormat = SaveFormat.WordML;
        }
        Document document = this.LoadDocument(fileInfo, loadFormat, options.GetLoadBasePath(), options.GetUserData());
        this.RemoveEndOfPageMarkers(document);
        bool flag = true;
        if (checkMso)
        {
            DocumentProtection protection = new DocumentProtection();
            // The options value is cast to int and decoded against the protectionFlags table into
            // the ProtectionType2 given to SetFlags.
            protection.SetFlags((ProtectionType2)BitPacker.ReadHighBits((int)options.GetOptions(), protectionFlags));
            Type[] array = options.GetCollection();
            // Each type from the options collection is registered with the protection handler
            // before rgc receives the options and the protection.
            foreach (Type value in array)
            {
                protection.GetHandler().ayom(value);
            }
            DocumentConverter3.rgc(options, protection);
            flag = protection.EncryptAll(document, options.GetValues(), options.GetNames());
        }
        // Fields are updated only when protection did not fail and the UpdateFieldsAndFormulas bit
        // is set in the options.
        if (flag && (options.GetOptions() & DocumentAssemblyOptions.UpdateFieldsAndFormulas) != 0)
        {
            document.UpdateFields();
        }
        SaveOptions saveOptions = SaveOptions.CreateSaveOptions(saveFormat);
        HtmlSaveOptions htmlSaveOptions = saveOptions as HtmlSaveOptions;
        // Only HTML save options are adjusted: the detected encoding is carried over when present,
        // and the resource folder and its alias are set only when a save folder path is given.
        if (htmlSaveOptions != null)
        {
            if (encoding != null && encoding.GetEncodingValue() != null)
            {
                htmlSaveOptions.Encoding = encoding.GetEncodingValue();
            }
            if (!string.IsNullOrEmpty(options.GetSaveFolderPath()))
            {
                htmlSaveOptions.ResourceFolder = options.GetSaveFolderPath();
                htmlSaveOptions.ResourceFolderAlias = options.GetSaveFolderName();
            }
        }
        // The document is written into the saver's stream, which is not disposed here.
        document.Save(saver.GetStream(), saveOptions);
        return flag;
    }

    /// <summary>
    /// Removes trailing EndOfPage markers.
    /// </summary>
    /// <param name="document">Word processing document.</param>
    private void RemoveEndOfPageMarkers(Document document)
    {
        // The main body's last paragraph is checked first; each shape in the whole node tree is
        // then handled separately.
        RemoveEndOfPageMarker(document.LastSection.Body.LastParagraph);
        foreach (Shape childNode in document.GetChildNodes(NodeType.Shape, isDeep: true))
        {
            Paragraph paragraph = childNode.LastParagraph;
            while (paragraph != null && !paragraph.HasChildNodes)
            {
                paragraph = paragraph.PreviousSibling as Paragraph;
            }
            RemoveEndOfPageMarker(paragraph);
        }
    }

    private static void RemoveEndOfPageMarker(Paragraph paragraph)
    {
        if (paragraph == null)
        {
            return;
        }
        Run run = paragraph.LastChild as Run;
        if (run != null && run.Text == "\u00A0")
        {
            run.Remove();
        }
    }

    /// <summary>
    /// Static entry that maps Rtf or Mhtml to a load format and delegates to the singleton.
    /// </summary>
    internal static SequenceCursor LoadDocumentObject(StreamSource4 fileInfo, ConversionFlags loadFormat, object lookInUse)
    {
        return Instance.LoadTables(fileInfo, GetLoadFormat(loadFormat), lookInUse);
    }

    protected override SequenceCursor LoadObject(StreamSource4 fileInfo, object loadFormat, object lookInUse)
    {
        LoadDescriptor descriptor = ToDescriptor(loadFormat);
        return this.LoadTables(fileInfo, descriptor.Format, lookInUse);
    }

    private SequenceCursor LoadTables(StreamSource4 fileInfo, LoadFormat loadFormat, object lookInUse)
    {
        // Text and XML sources are rejected; other formats are loaded without a base path and
        // enumerated through TableNodeEnumerator.
        if (loadFormat == LoadFormat.Text || loadFormat == LoadFormat.Xml)
        {
            throw new InvalidOperationException(string.Format("Loading of tables from plain text and XML files is not supported. For XML files, use {0} instead.", typeof(DataSet)));
        }
        return new TableNodeEnumerator(this.LoadDocument(fileInfo, loadFormat, null, lookInUse));
    }

    [MarkerAttribute2(true)]
    private Document LoadDocument(StreamSource4 fileInfo, LoadFormat loadFormat, string fileName, object lookInUse)
    {
        // The arguments must stay in this order: this, fileInfo, loadFormat, fileName, lookInUse.
        // The call's result is cast to Document, and the cast throws if it is anything else.
        object[] args = new object[5] { this, fileInfo, loadFormat, fileName, lookInUse };
        return (Document)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "d[Zr$R@'J=", args);
    }

    /// <summary>
    /// Gets a load options relevant to a file format.
    /// </summary>
    /// <param name="format">File <see cref="LoadFormat"/>.</param>
    /// <returns>Load options.</returns>
    private static LoadOptions CreateLoadOptions(LoadFormat format)
    {
        // HTML and MHTML get HtmlLoadOptions with SupportVml enabled; every other format gets
        // plain LoadOptions.
        if (format == LoadFormat.Html || format == LoadFormat.Mhtml)
        {
            return new HtmlLoadOptions(format, null, null)
            {
                SupportVml = true
            };
        }
        return new LoadOptions(format, null, null);
    }

    /// <summary>
    /// Detects a format of the document referenced by the specified <see cref="SeekableStreamWrapper"/>.
    /// </summary>
    /// <param name="fileInfo">Source file <see cref="SeekableStreamWrapper"/>.</param>
    /// <returns>An object describing the detected document format.</returns>
    [MarkerAttribute2(true)]
    protected override object LoadFromStream(SeekableStreamWrapper fileInfo)
    {
        FileFormatInfo fileFormatInfo = FileFormatUtil.DetectFileFormat(fileInfo.GetStream());
        // Returns null when detection yields Auto, Mhtml or Unknown, because CreateDescriptor
        // rejects those formats.
        return CreateDescriptor(fileFormatInfo.LoadFormat, new EncodingHolder(fileFormatInfo.Encoding));
    }

    protected override object LoadFromExtension(string documentName)
    {
        SaveFormat saveFormat = GetSaveFormat(documentName);
        // Extension-based descriptors carry no encoding. Example: ".eml" maps to Unknown, then to
        // LoadFormat.Unknown, and produces a null descriptor.
        return CreateDescriptor((saveFormat == SaveFormat.Unknown) ? LoadFormat.Unknown : FileFormatUtil.SaveFormatToLoadFormat(saveFormat), null);
    }

    internal override int GetSaveFormatCode(FileFormat format)
    {
        return ToFormatCode(ToSaveFormat(format));
    }

    internal override int GetExtensionCode(string documentName)
    {
        SaveFormat saveFormat = TextUtilities.EqualsCaseSensitive(documentName, ".xml") ? (SaveFormat)(-2) : GetSaveFormat(documentName);
        return ToFormatCode(saveFormat);
    }

    protected override int GetLoadCode(object document)
    {
        LoadDescriptor descriptor = ToDescriptor(document);
        return ToFormatCode(LoadToSaveFormat(descriptor.Format));
    }

    private static SaveFormat LoadToSaveFormat(LoadFormat format)
    {
        // XML loads report Text as their save counterpart, and every other format uses the library
        // mapping.
        return (format != LoadFormat.Xml) ? FileFormatUtil.LoadFormatToSaveFormat(format) : SaveFormat.Text;
    }

    private static object CreateDescriptor(LoadFormat loadFormat, EncodingHolder encoding)
    {
        // A null result means no usable descriptor, and callers that pass it to ToDescriptor then
        // receive null.
        if (loadFormat == LoadFormat.Auto || loadFormat == LoadFormat.Mhtml || loadFormat == LoadFormat.Unknown)
        {
            return null;
        }
        return new LoadDescriptor(loadFormat, encoding);
    }

    private static LoadDescriptor ToDescriptor(object descriptor)
    {
        // The cast throws InvalidCastException for any other type and passes null through
        // unchanged.
        return (LoadDescriptor)descriptor;
    }

    /// <summary>
    /// Maps a word processing <see cref="SaveFormat"/> to a raw document format code.
    /// </summary>
    /// <param name="documentFormat">Word processing <see cref="SaveFormat"/>.</param>
    /// <returns>Corresponding format code, or <see cref="int.MinValue"/> if the format is not supported.</returns>
    private static int ToFormatCode(SaveFormat documentFormat)
    {
        // Unknown, and every format from Png through Gif by enum order, maps to int.MinValue. This
        // depends on those image formats being contiguous in SaveFormat.
        if (documentFormat == SaveFormat.Unknown || (documentFormat >= SaveFormat.Png && documentFormat <= SaveFormat.Gif))
        {
            return int.MinValue;
        }
        return (int)documentFormat;
    }

    private static SaveFormat FromFormatCode(int saveFormat)
    {
        return (SaveFormat)saveFormat;
    }

    private static LoadFormat GetLoadFormat(ConversionFlags format)
    {
        return FileFormatUtil.SaveFormatToLoadFormat(GetMediateSaveFormat(format));
    }

    private static SaveFormat GetMediateSaveFormat(ConversionFlags mediateFormat)
    {
        if (mediateFormat == ConversionFlags.Rtf)
        {
            return SaveFormat.Rtf;
        }
        if (mediateFormat == ConversionFlags.Mhtml)
        {
            return SaveFormat.Mhtml;
        }
        // Only Rtf and Mhtml are valid mediation formats.
        throw new ArgumentOutOfRangeException("mediateFormat");
    }

    /// <summary>
    /// Maps a document assembly format to a word processing <see cref="SaveFormat"/>.
    /// </summary>
    /// <param name="documentFormat">Document assembly format.</param>
    /// <returns>Corresponding <see cref="SaveFormat"/>.</returns>
    private static SaveFormat ToSaveFormat(FileFormat documentFormat)
    {
        switch (documentFormat)
        {
            case FileFormat.Doc:
                return SaveFormat.Doc;
            case FileFormat.Dot:
                return SaveFormat.Dot;
            case FileFormat.Docx:
                return SaveFormat.Docx;
            case FileFormat.Docm:
                return SaveFormat.Docm;
            case FileFormat.Dotx:
                return SaveFormat.Dotx;
            case FileFormat.Dotm:
                return SaveFormat.Dotm;
            case FileFormat.FlatOpc:
                return SaveFormat.FlatOpc;
            case FileFormat.FlatOpcMacroEnabled:
                return SaveFormat.FlatOpcMacroEnabled;
            case FileFormat.FlatOpcTemplate:
                return SaveFormat.FlatOpcTemplate;
            case FileFormat.FlatOpcTemplateMacroEnabled:
                return SaveFormat.FlatOpcTemplateMacroEnabled;
            case FileFormat.Rtf:
                return SaveFormat.Rtf;
            case FileFormat.WordML:
                return SaveFormat.WordML;
            case FileFormat.Pdf:
                return SaveFormat.Pdf;
            case FileFormat.Xps:
                return SaveFormat.Xps;
            case FileFormat.Svg:
                return SaveFormat.Svg;
            case FileFormat.OpenXps:
                return SaveFormat.OpenXps;
            case FileFormat.Ps:
                return SaveFormat.Ps;
            case FileFormat.Pcl:
                return SaveFormat.Pcl;
            case FileFormat.Html:
                return SaveFormat.Html;
            case FileFormat.Mhtml:
                return SaveFormat.Mhtml;
            case FileFormat.Epub:
                return SaveFormat.Epub;
            case FileFormat.Odt:
                return SaveFormat.Odt;
            case FileFormat.Ott:
                return SaveFormat.Ott;
            case FileFormat.Text:
                return SaveFormat.Text;
            case FileFormat.Xaml:
                return SaveFormat.XamlFlow;
            case FileFormat.XamlPackage:
                return SaveFormat.XamlFlowPack;
            case FileFormat.Tiff:
                return SaveFormat.Tiff;
            case FileFormat.Xml:
                return (SaveFormat)(-1);
            case FileFormat.Markdown:
                return SaveFormat.Markdown;
            case FileFormat.Xls:
            case FileFormat.Xlsx:
            case FileFormat.Xlsm:
            case FileFormat.Xltx:
            case FileFormat.Xltm:
            case FileFormat.Xlam:
            case FileFormat.Xlsb:
            case FileFormat.SpreadsheetML:
            case FileFormat.Ods:
            case FileFormat.Ppt:
            case FileFormat.Pps:
            case FileFormat.Pptx:
            case FileFormat.Pptm:
            case FileFormat.Ppsx:
            case FileFormat.Ppsm:
            case FileFormat.Potx:
            case FileFormat.Potm:
            case FileFormat.Odp:
            case FileFormat.MsgAscii:
            case FileFormat.MsgUnicode:
            case FileFormat.Eml:
            case FileFormat.Emlx:
            default:
                return SaveFormat.Unknown;
        }
    }

    private static SaveFormat GetSaveFormat(string documentName)
    {
        // Mail and .xlsx extensions are forced to Unknown before the library lookup, so they are
        // never treated as word-processing inputs.
        if (TextUtilities.EqualsCaseSensitive(documentName, ".eml") || TextUtilities.EqualsCaseSensitive(documentName, ".msg"))
        {
            return SaveFormat.Unknown;
        }
        if (TextUtilities.EqualsCaseSensitive(documentName, ".xlsx"))
        {
            return SaveFormat.Unknown;
        }
        return FileFormatUtil.ExtensionToSaveFormat(documentName);
    }

    protected override void WriteObject(ByteBuilder look)
    {
        object[] args = new object[2] { this, look };
        // Passes this converter and the builder, in that order, to the ResourceLoader5 call.
        ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "Dk*GkR@'J=", args);
    }

    private static object CreateLook()
    {
        return ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "PanA;R@'J;", null);
    }

    protected override bool IsVmlEnabled()
    {
        // The VML setting is held in DocumentProtection's static state rather than in this
        // instance.
        return DocumentProtection.GetGlobalState();
    }

    protected override void SetVmlEnabled(bool value)
    {
        DocumentProtection.SetGlobalState(value);
    }

    /// <summary>
    /// Immutable pair of load format and encoding, created by CreateDescriptor and read back
    /// through ToDescriptor; Encoding is null for descriptors built from an extension.
    /// </summary>
    private sealed class LoadDescriptor
    {
        internal readonly LoadFormat Format;

        internal readonly EncodingHolder Encoding;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadDescriptor"/> class.
        /// </summary>
        /// <param name="format">Specific <see cref="LoadFormat"/>.</param>
        /// <param name="encoding">Document encoding. <c>null</c> if not applicable.</param>
        internal LoadDescriptor(LoadFormat format, EncodingHolder encoding)
        {
            Format = format;
            Encoding = encoding;
        }
    }
}
