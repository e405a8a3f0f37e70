/*
 * Works out what kind of document a stream holds and fills a FileFormatInfo with the format,
 * encryption, signature and producer details it can find. DetectWithEncoding wraps the input in a
 * DocumentStream and tries detectors in a fixed order: compound document, zip package, RTF, ebook
 * and WordPerfect. It stops at the first that reports a match, and only when none does,
 * DetectOther runs a second chain of PDF, archive, CHM, EPUB, XML, markup, Markdown and plain-text
 * checks. The detectors share the source and info fields and move the stream position as they go,
 * and several replace info with the object their helper returns. The two static methods check a
 * stream on their own without touching either field.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;

internal sealed class FileFormatDetector
{
    /// <summary>
    /// Byte signatures compared at the start of the stream, except PdfEof, which is searched for
    /// near the end, and WordPerfectVersion, which is matched at offset 8.
    /// </summary>
    private static readonly byte[] PdfHeader = new byte[] { 37, 80, 68, 70, 45 };
    private static readonly byte[] PdfEof = new byte[] { 37, 37, 69, 79, 70 };
    private static readonly byte[] WordPerfectHeader = new byte[] { 255, 87, 80, 67 };
    private static readonly byte[] WordPerfectVersion = new byte[] { 1, 10 };

    /// <summary>
    /// Both fields are overwritten by every DetectWithEncoding call, so one instance serves one
    /// detection at a time, and GetEncoding reads whatever source the last call left.
    /// </summary>
    private DocumentStream source;
    private FileFormatInfo info;

    public FileFormatDetector()
    {
    }

    internal FileFormatInfo Detect(Stream input)
    {
        return DetectWithEncoding(input, null);
    }

    internal FileFormatInfo DetectWithEncoding(Stream input, Encoding encoding)
    {
        // A fresh info per call means nothing set by an earlier detection carries into this
        // result.
        source = new DocumentStream(input, encoding);
        info = new FileFormatInfo();
        try
        {
            // The && chain short-circuits, so the first detector returning true ends the search,
            // and this order decides which format wins when a stream could match several.
            if (!DetectCompoundDocument() && !DetectZipPackage() && !DetectRtf() && !DetectEbook() && !DetectWordPerfect())
            {
                DetectOther();
            }
        }
        finally
        {
            // Rewind runs even when a detector throws.
            source.Rewind();
        }
        return info;
    }

    /// <summary>
    /// Only a zip package is examined here. Anything else yields false, and otherwise the answer
    /// comes from ContainsMarkedPart.
    /// </summary>
    internal static bool IsPdfStream(Stream input)
    {
        DocumentStream stream = new DocumentStream(input);
        try
        {
            return ContainsMarkedPart(stream);
        }
        finally
        {
            stream.Rewind();
        }
    }

    internal static bool IsPdfStreamWithoutInfo(Stream input)
    {
        DocumentStream stream = new DocumentStream(input);
        try
        {
            // With a null target DetectPdf only answers the question and records nothing.
            return DetectPdf(stream, null);
        }
        finally
        {
            stream.Rewind();
        }
    }

    private static bool DetectPdf(DocumentStream stream, FileFormatInfo target)
    {
        // Streams shorter than the header and end marker together, 10 bytes, are rejected before
        // any search. A byte order mark or a zip signature at the start also rules the stream out.
        if (stream.GetStream().Length < PdfHeader.Length + PdfEof.Length)
        {
            return false;
        }
        if (stream.HasByteOrderMark())
        {
            return false;
        }
        if (stream.StartsWith(EntryStreamReader.GetSignature()))
        {
            return false;
        }
        // The header only has to appear within the head that HeadContains checks, while the end
        // marker must lie in the last 1024 bytes.
        if (stream.HeadContains(PdfHeader) && HasEofMarker(stream.GetStream()))
        {
            if (target != null)
            {
                target.Set(LoadFormat.Pdf);
            }
            return true;
        }
        return false;
    }

    private static bool HasEofMarker(Stream stream)
    {
        long savedPosition = stream.Position;
        // For a 2000-byte stream the tail starts at 976 and 1024 bytes are read; for streams of
        // 1024 bytes or less the whole stream is read.
        long tailStart = stream.Length > 1024L ? stream.Length - 1024L : 0L;
        stream.Position = tailStart;
        byte[] tail = new byte[(int)(stream.Length - tailStart)];
        int bytesRead = stream.Read(tail, 0, tail.Length);

        int matched = 0;
        // The search runs backwards from the last position where the full marker fits, so with
        // 1024 bytes read the first start tried is 1019. If fewer than 5 bytes were read, the loop
        // never runs and the result is false.
        for (int index = bytesRead - PdfEof.Length; index >= 0; index--)
        {
            // Reset for each start position, so after the loop matched equals the marker length
            // only when the break was taken.
            matched = 0;
            while (matched < PdfEof.Length && tail[index + matched] == PdfEof[matched])
            {
                matched++;
            }
            if (matched == PdfEof.Length)
            {
                break;
            }
        }

        // The caller's position is restored whether or not the marker was found.
        stream.Position = savedPosition;
        return matched == PdfEof.Length;
    }

    private bool DetectCompoundDocument()
    {
        CompoundDocument document = OpenCompoundDocument();
        if (document == null)
        {
            // OpenCompoundDocument moved the stream, so it is rewound before the legacy signatures
            // are compared.
            source.Rewind();
            if (source.StartsWith(LegacyDocumentImporter.PrimarySignature) || source.StartsWith(LegacyDocumentImporter.SecondarySignature))
            {
                info.Set(LoadFormat.Doc);
                info.SetEncrypted(false);
                return true;
            }
            if (source.StartsWith(WorksFormatReader.Signature) && WorksFormatReader.IsWorksDocument(source.GetStream()))
            {
                info.Set(ProducerApplication.MsWorks);
                info.Set(LoadFormat.MsWorks);
                return true;
            }
            return false;
        }

        // Either the first named entry alone, or both of the next two together, mark the file as
        // an encrypted Docx package.
        if (document.Contains(StringTable2.Lookup(-2076353367)) || document.Contains(StringTable2.Lookup(-2076437324)) && document.Contains(StringTable2.Lookup(-2076437283)))
        {
            info.Set(LoadFormat.Docx);
            info.SetEncrypted(true);
        }
        else if (document.Contains(StringTable2.Lookup(-2076771826)))
        {
            CompatHelper reader = new CompatHelper(new BinaryReader(document.OpenStream(StringTable2.Lookup(-2076771826))), null, 0);
            // When the main stream's header does not validate, its bytes are run through a fresh
            // detector. A recognised result is recorded as embedded and returns at once, skipping
            // the signature, producer and document bookkeeping below.
            if (!reader.HasValidHeader())
            {
                MemoryStream embedded = (MemoryStream)document.GetRoot()[StringTable2.Lookup(-2076771826)];
                FileFormatDetector embeddedDetector = new FileFormatDetector();
                FileFormatInfo embeddedInfo = embeddedDetector.Detect(embedded);
                if (embeddedInfo.LoadFormat != LoadFormat.Unknown)
                {
                    info.IsEmbedded = true;
                    info.Set(embeddedInfo.LoadFormat);
                    info.Set(embeddedInfo.Encoding);
                    return true;
                }
            }

            // An invalid header whose contents were not recognised still falls through to this
            // classification.
            if (reader.IsPreWord60())
            {
                info.Set(LoadFormat.DocPreWord60);
            }
            else
            {
                info.Set(reader.IsTemplate ? LoadFormat.Dot : LoadFormat.Doc);
            }
            info.SetEncrypted(reader.IsEncrypted);

            bool hasXmlSignature = document.Contains(StringTable2.Lookup(-2076785104));
            bool hasCryptoApiSignature = document.Contains(StringTable2.Lookup(-2076785061));
            info.SetHasDigitalSignature(hasXmlSignature | hasCryptoApiSignature);
            // When both signature entries exist, XmlDsig is the type recorded.
            if (hasXmlSignature)
            {
                info.Set(DigitalSignatureType.XmlDsig);
            }
            else if (hasCryptoApiSignature)
            {
                info.Set(DigitalSignatureType.CryptoApi);
            }
            else
            {
                info.Set(DigitalSignatureType.Unknown);
            }
            info.Set(document.GetRoot().FindStorage(StringTable2.Lookup(-2076330286)) != null);
            info.Set(ProducerApplication.MsOffice);
        }
        else if (document.Contains(StringTable2.Lookup(-2076437312)) && document.Contains(StringTable2.Lookup(-2076437257)))
        {
            FileHeader2 header = FileHeader2.ReadHeader(document.GetRoot().GetStream(StringTable2.Lookup(-2076437312)));
            // A null header leaves the format Unknown, so the method ends up returning false.
            if (header != null)
            {
                info.Set(LoadFormat.Hwp);
                info.SetEncrypted(header.IsEncrypted());
            }
        }
        else if (document.Contains(StringTable2.Lookup(-2076811430)))
        {
            BinaryReader reader = new BinaryReader((MemoryStream)document.GetRoot()[StringTable2.Lookup(-2076811430)]);
            // The first 8 bytes of that stream, read as ASCII, must equal the lookup string for
            // the Works classification.
            if (Encoding.ASCII.GetString(reader.ReadBytes(8)) == StringTable2.Lookup(-2076437279))
            {
                info.Set(ProducerApplication.MsWorks);
                info.Set(LoadFormat.MsWorks);
            }
        }
        else if (document.Contains(StringTable2.Lookup(-2076436718)))
        {
            info.Set(ProducerApplication.MsWorks);
            info.Set(LoadFormat.MsWorks);
        }

        // Checked for every compound document that reaches this point, including ones whose format
        // stayed Unknown.
        if (document.Contains(StringTable2.Lookup(-2076436728)))
        {
            info.Set(ProducerApplication.WpsOffice);
        }

        bool recognized = info.LoadFormat != LoadFormat.Unknown;
        // The opened document is kept in info only when a format was recognised; otherwise null is
        // stored.
        info.Set(recognized ? document : null);
        return info.LoadFormat != LoadFormat.Unknown;
    }

    private CompoundDocument OpenCompoundDocument()
    {
        source.MoveToStart();
        if (!source.StartsWith(CompoundDocument.GetSignature()))
        {
            return null;
        }
        return new CompoundDocument(source.GetStream());
    }

    private bool DetectZipPackage()
    {
        EntryStreamReader reader = null;
        try
        {
            // A DocumentProcessingException from opening is rethrown as FileCorruptedException.
            // Any other exception is swallowed and leaves reader null, so the stream is treated as
            // not being a zip package.
            reader = OpenZip(source);
        }
        catch (DocumentProcessingException ex)
        {
            throw new FileCorruptedException(ex);
        }
        catch
        {
        }

        if (reader == null)
        {
            return false;
        }

        try
        {
            // Entries are handled in archive order, and a setting made by one entry can be
            // overwritten by a later one; for example, the two signature entries both call
            // SetHasDigitalSignature.
            while (reader.MoveNext())
            {
                if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436676)))
                {
                    info.Set(Document3.GetLoadFormat(reader.ReadEntry()));
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436646)))
                {
                    info.SetHasDigitalSignature(Document3.HasDigitalSignature(reader.ReadEntry()));
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436664)))
                {
                    info.Set(Document3.GetContentInfo(reader.ReadEntry()));
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076354841)))
                {
                    info.Set(DocumentContext9.GetLoadFormat(reader.ReadEntry()));
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436627)))
                {
                    MemoryStream manifest = reader.ReadEntry();
                    bool encrypted = DocumentContext9.IsEncrypted(manifest);
                    info.SetEncrypted(encrypted);
                    // Manifest details are read only from an unencrypted manifest.
                    if (!encrypted)
                    {
                        info.Set(DocumentContext9.ReadManifestInfo(manifest));
                    }
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436599)))
                {
                    info.SetHasDigitalSignature(DocumentContext9.HasDigitalSignature(reader.ReadEntry()));
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436573)))
                {
                    if (IsMarkedRoot(reader.ReadEntry()))
                    {
                        info.Set(ProducerApplication.WpsOffice);
                    }
                }
                else if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436533)) && info.GetProducer() == ProducerApplication.Unknown)
                {
                    // The application name is consulted only while no producer is set, so a
                    // producer recorded by an earlier entry is kept.
                    info.Set(ParseProducer(ReadApplicationName(reader.ReadEntry())));
                }
            }
        }
        finally
        {
            // Disposed even when reading an entry throws.
            reader.Dispose();
        }
        // A zip whose entries set no load format returns false, which lets the later detectors try
        // the stream.
        return info.LoadFormat != LoadFormat.Unknown;
    }

    private static ProducerApplication ParseProducer(string application)
    {
        // Prefixes are compared ordinally and the first match wins; a name matching none gives
        // Unknown.
        if (application.StartsWith(StringTable2.Lookup(-2076436484), StringComparison.Ordinal))
        {
            return ProducerApplication.MsOffice;
        }
        if (application.StartsWith(StringTable2.Lookup(-2076436507), StringComparison.Ordinal))
        {
            return ProducerApplication.OpenOffice;
        }
        if (application.StartsWith(StringTable2.Lookup(-2076436972), StringComparison.Ordinal))
        {
            return ProducerApplication.WpsOffice;
        }
        return ProducerApplication.Unknown;
    }

    private static bool IsMarkedRoot(Stream input)
    {
        XmlReaderWrapper reader = new XmlReaderWrapper(input);
        if (reader.GetLocalName() != StringTable2.Lookup(-2076723168))
        {
            return false;
        }
        // A missing attribute reads as string.Empty. A match needs both the root element's name
        // and the exact attribute value.
        return reader.GetAttribute(StringTable2.Lookup(-2076436990), string.Empty) == StringTable2.Lookup(-2076436938);
    }

    private static string ReadApplicationName(Stream input)
    {
        // An empty part yields string.Empty. Otherwise the text of the first matching child is
        // returned, and other children are skipped whole.
        if (input.Length > 0L)
        {
            XmlReaderWrapper reader = new XmlReaderWrapper(input);
            while (reader.MoveToNextChild(StringTable2.Lookup(-2076991697)))
            {
                if (reader.GetLocalName() == StringTable2.Lookup(-2076405247))
                {
                    return reader.ReadText();
                }
                reader.SkipToEnd();
            }
        }
        return string.Empty;
    }

    private static bool ContainsMarkedPart(DocumentStream stream)
    {
        EntryStreamReader reader = OpenZip(stream);
        if (reader == null)
        {
            return false;
        }

        try
        {
            while (reader.MoveNext())
            {
                // Only the entry with this name is inspected. Within it, elements with either of
                // the two names return true as soon as one carries the expected attribute value.
                if (StringHelper.AreEqual(reader.GetEntryName(), StringTable2.Lookup(-2076436676)))
                {
                    XmlReaderWrapper xml = new XmlReaderWrapper(reader.ReadEntry());
                    while (xml.MoveToNextChild(StringTable2.Lookup(-2076948825)))
                    {
                        string name = xml.GetLocalName();
                        if (name == StringTable2.Lookup(-2076895688) || name == StringTable2.Lookup(-2076935901))
                        {
                            if (xml.GetAttribute(StringTable2.Lookup(-2076935875), string.Empty) == StringTable2.Lookup(-2076705192))
                            {
                                return true;
                            }
                            // Moves straight to the next child without SkipToEnd, unlike elements
                            // with other names.
                            continue;
                        }
                        xml.SkipToEnd();
                    }
                }
            }
        }
        finally
        {
            reader.Dispose();
        }
        return false;
    }

    private bool DetectRtf()
    {
        bool found = source.StartsWith(StringTable2.Lookup(-2076436868));
        if (found)
        {
            info.Set(LoadFormat.Rtf);
        }
        return found;
    }

    private bool DetectEbook()
    {
        EbookKind kind = EbookDetector.Detect(source.GetStream());
        // The underlying stream's position is set back to 0 after EbookDetector reads it, whatever
        // the result.
        source.GetStream().Position = 0L;
        switch (kind)
        {
            case EbookKind.Mobi:
                info.Set(LoadFormat.Mobi);
                return true;
            case EbookKind.Azw3:
                info.Set(LoadFormat.Azw3);
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// DetectArchive, DetectChm, DetectEpub and DetectMarkup each replace info with the helper's
    /// result when it is non-null, discarding anything set before.
    /// </summary>
    private bool DetectArchive()
    {
        FileFormatInfo detected = ArchiveFormatDetector.Detect(source);
        if (detected != null)
        {
            info = detected;
            return true;
        }
        return false;
    }

    private bool DetectChm()
    {
        FileFormatInfo detected = FormatSniffer.DetectChmFormat(source);
        if (detected != null)
        {
            info = detected;
            return true;
        }
        return false;
    }

    private bool DetectEpub()
    {
        FileFormatInfo detected = EpubFormatDetector.DetectEpubFormat(source);
        if (detected != null)
        {
            info = detected;
            return true;
        }
        return false;
    }

    private bool DetectMarkup()
    {
        FileFormatInfo detected = MarkupFormatDetector.Detect(source);
        if (detected != null)
        {
            info = detected;
            return true;
        }
        // Of these four, only DetectMarkup rewinds the source after a miss.
        source.Rewind();
        return false;
    }

    private bool DetectWordPerfect()
    {
        // Both parts must match: the header at the start and the version bytes at offset 8.
        bool found = source.StartsWith(WordPerfectHeader) && source.MatchesAt(8, WordPerfectVersion);
        if (found)
        {
            info.Set(LoadFormat.WordPerfect);
        }
        return found;
    }

    private bool DetectOther()
    {
        // DetectPdf writes straight into info, unlike the later helpers, whose results replace it.
        if (DetectPdf(source, info))
        {
            return true;
        }
        if (DetectArchive())
        {
            return true;
        }
        if (DetectChm())
        {
            return true;
        }
        if (DetectEpub())
        {
            return true;
        }
        // The preamble is skipped before the text-based checks; DetectHtml skips it again itself.
        source.SkipPreamble();
        if (DetectXml())
        {
            return true;
        }
        if (DetectMarkup())
        {
            return true;
        }
        FileFormatInfo detected = DetectMarkdown();
        if (detected != null)
        {
            info = detected;
            return true;
        }
        // A stream recognised as an image ends detection with false before the plain-text check,
        // so image bytes are not reported as text.
        if (ImageCodecHelper.DetectFormat(source.GetStream()) != ImageFileType.Unknown)
        {
            return false;
        }
        detected = DetectPlainText();
        if (detected != null)
        {
            info = detected;
            return true;
        }
        return false;
    }

    private bool DetectXml()
    {
        return DetectWordMl() || DetectFlatOpc() || DetectHtml();
    }

    private bool DetectHtml()
    {
        // Only an Html result is accepted. Any other result from HtmlFormatDetector is dropped and
        // info stays as it was.
        source.SkipPreamble();
        FileFormatInfo detected = HtmlFormatDetector.Detect(source);
        if (detected.LoadFormat == LoadFormat.Html)
        {
            info = detected;
            return true;
        }
        return false;
    }

    private FileFormatInfo DetectPlainText()
    {
        // Each text-based detector starts from a reset reader, so it does not depend on how far
        // earlier checks read.
        source.ResetReader();
        return PlainTextFormatDetector.Detect(source);
    }

    private FileFormatInfo DetectMarkdown()
    {
        source.ResetReader();
        return MarkdownFormatDetector.Detect(source);
    }

    private bool DetectWordMl()
    {
        // Recognised purely by the marker occurring in the head.
        bool found = source.HeadContains(StringTable2.Lookup(-2076436888));
        if (found)
        {
            info.Set(LoadFormat.WordML);
        }
        return found;
    }

    private bool DetectFlatOpc()
    {
        bool found = source.HeadContains(StringTable2.Lookup(-2076992445));
        if (found)
        {
            // The package is parsed after the stream is moved to its start.
            source.MoveToStart();
            FlatOpcPackage package = new FlatOpcPackage(source.GetStream());
            // The part name is looked up in one form and then in the other; a package with neither
            // part yields no content type and is treated as not matching.
            ArchiveEntry entry = ((ArchiveBase)package).FindEntry(null, PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, false));
            if (entry == null)
            {
                entry = ((ArchiveBase)package).FindEntry(null, PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, true));
            }

            string contentType = entry != null ? entry.GetContentType() : null;
            // The content type selects one of four FlatOpc variants. Any other value, or null when
            // no entry was found, turns the match back to false.
            if (contentType == StringTable2.Lookup(-2076783839))
            {
                info.Set(LoadFormat.FlatOpc);
            }
            else if (contentType == StringTable2.Lookup(-2076893768))
            {
                info.Set(LoadFormat.FlatOpcMacroEnabled);
            }
            else if (contentType == StringTable2.Lookup(-2076893715))
            {
                info.Set(LoadFormat.FlatOpcTemplate);
            }
            else if (contentType == StringTable2.Lookup(-2076894092))
            {
                info.Set(LoadFormat.FlatOpcTemplateMacroEnabled);
            }
            else
            {
                found = false;
            }
        }
        return found;
    }

    private static EntryStreamReader OpenZip(DocumentStream stream)
    {
        // MoveToStart comes first so the signature check sees the beginning of the stream; null
        // means no zip signature.
        stream.MoveToStart();
        if (!stream.StartsWith(EntryStreamReader.GetSignature()))
        {
            return null;
        }
        return new EntryStreamReader(stream.GetStream());
    }

    internal Encoding GetEncoding()
    {
        // source stays null until a detection has run, so this must follow a call to Detect or
        // DetectWithEncoding.
        return source.GetEncoding();
    }
}
