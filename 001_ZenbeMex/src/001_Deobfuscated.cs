/*
 * Works out which document format a stream holds by running a fixed chain of detectors over one
 * shared input and result object. DetectFormat tries OLE compound files, ZIP packages, RTF,
 * e-books and WordPerfect in that order, then falls back to PDF, pluggable probes, XML-based
 * formats, a secondary detector and plain text. The first detector that succeeds stops the chain;
 * some detectors fill in the shared result, and others replace it with their own. The same file
 * also holds a stream record scanner, a length policy, a digest holder, a set of content writers,
 * a fixed short table, an MHTML saver that wraps HTML export output into a MIME message, and a
 * UTF-16 confidence detector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Saving;

internal sealed class FileFormatDetector
{
    private static readonly byte[] pdfHeaderMarker;
    private static readonly byte[] pdfEofMarker;
    private static readonly byte[] wordPerfectSignature;
    private static readonly byte[] wordPerfectFileType;
    /// <summary>
    /// Per-call state, set at the start of each DetectFormat call and read by every Detect method;
    /// two overlapping calls on one instance would overwrite each other's input and result.
    /// </summary>
    private InputSource input;
    private FileFormatInfo info;

    static FileFormatDetector()
    {
        FileFormatDetector.pdfHeaderMarker = new byte[5]
        {
            (byte) 37,
            (byte) 80,
            (byte) 68,
            (byte) 70,
            (byte) 45
        };
        FileFormatDetector.pdfEofMarker = new byte[5]
        {
            (byte) 37,
            (byte) 37,
            (byte) 69,
            (byte) 79,
            (byte) 70
        };
        FileFormatDetector.wordPerfectSignature = new byte[4]{ byte.MaxValue, (byte) 87, (byte) 80, (byte) 67 };
        FileFormatDetector.wordPerfectFileType = new byte[2]{ (byte) 1, (byte) 10 };
        esa.baxi();
    }

    public FileFormatDetector()
    {
    }

    /// <summary>
    /// Passes a null encoding to the two-argument overload.
    /// </summary>
    internal FileFormatInfo DetectFormat(Stream stream) => this.DetectFormat(stream, (System.Text.Encoding) null);

    internal FileFormatInfo DetectFormat(Stream stream, System.Text.Encoding encoding)
    {
        // A new input and result are made on every call, so one detector instance can be reused
        // for several streams in sequence.
        this.input = new InputSource(stream, encoding);
        this.info = new FileFormatInfo();
        try
        {
            // Order matters: each detector runs only if all earlier ones returned false, so a
            // stream that matches several signatures is classified by the first one in this list.
            // DetectOtherFormats runs last and its return value is not needed, because the result
            // is read from the info object it fills or replaces.
            if (!this.DetectOleFormat() && !this.DetectZipFormat() && !this.DetectRtf() && !this.DetectEbook() && !this.DetectWordPerfect())
                this.DetectOtherFormats();
        }
        finally
        {
            // Runs in finally, so this parameterless call on the input happens even when a
            // detector throws.
            this.input.brva();
        }
        return this.info;
    }

    /// <summary>
    /// Despite its name, this does not run the PDF signature test: it returns ContainsMarkedPart's
    /// answer for the stream opened as a ZIP package.
    /// </summary>
    internal static bool IsPdfStream(Stream stream)
    {
        InputSource source = new InputSource(stream);
        try
        {
            return FileFormatDetector.ContainsMarkedPart(source);
        }
        finally
        {
            source.brva();
        }
    }

    /// <summary>
    /// Runs the real PDF signature test without recording a format, since IsPdf gets a null info
    /// object.
    /// </summary>
    internal static bool IsPdfStreamWithoutInfo(Stream stream)
    {
        InputSource source = new InputSource(stream);
        try
        {
            return FileFormatDetector.IsPdf(source, (FileFormatInfo) null);
        }
        finally
        {
            source.brva();
        }
    }

    private static bool IsPdf(InputSource source, FileFormatInfo formatInfo)
    {
        // Rejects a stream shorter than the two markers together (5 + 5 = 10 bytes), one for which
        // brvc holds, or one that passes the same ZIP check OpenZip uses. Only then are the header
        // marker at the start and the end marker near the tail checked.
        if (source.brvk().Length < (long) FileFormatDetector.pdfHeaderMarker.Length + (long) FileFormatDetector.pdfEofMarker.Length || source.brvc() || source.brva(StreamDecompressor.dubm()) || !source.brvb(FileFormatDetector.pdfHeaderMarker) || !FileFormatDetector.HasPdfEofMarker(source.brvk()))
            return false;
        // Callers that only want a yes or no pass null, and then nothing is recorded.
        if (formatInfo != null)
            formatInfo.ffvx(LoadFormat.Pdf);
        return true;
    }

    /// <summary>
    /// Looks for the end marker only in the last 1024 bytes and puts the stream position back
    /// before returning, so callers keep their read position.
    /// </summary>
    private static bool HasPdfEofMarker(Stream stream)
    {
        long position = stream.Position;
        // For a 3000-byte stream the search window starts at 1976 and holds 1024 bytes; for a
        // 600-byte stream it starts at 0 and holds all 600.
        long start = stream.Length > 1024L ? stream.Length - 1024L : 0L;
        stream.Position = start;
        byte[] buffer = new byte[(int) (stream.Length - start)];
        int length = stream.Read(buffer, 0, buffer.Length);
        int matched = 0;
        // Scans backwards from the last place the marker can start, so the match nearest the end
        // is found first. If fewer bytes than the marker length were read, the loop never runs,
        // matched stays 0 and the result is false.
        for (int index = length - FileFormatDetector.pdfEofMarker.Length; index >= 0; --index)
        {
            matched = 0;
            while (matched < FileFormatDetector.pdfEofMarker.Length && (int) buffer[index + matched] == (int) FileFormatDetector.pdfEofMarker[matched])
                ++matched;
            if (matched == FileFormatDetector.pdfEofMarker.Length)
                break;
        }
        // Restores the saved position whether or not the marker was found.
        stream.Position = position;
        return matched == FileFormatDetector.pdfEofMarker.Length;
    }

    /// <summary>
    /// Returns true only when it recorded a known load format; the matched container is kept in the
    /// result only in that case.
    /// </summary>
    private bool DetectOleFormat()
    {
        BinaryContainer container = this.OpenOleContainer();
        if (container == null)
        {
            // Runs when the stream is not an OLE container. It then checks two Doc signatures and
            // a Works signature directly against the raw input.
            this.input.brva();
            if (this.input.brva(FormatLoader.anrc) || this.input.brva(FormatLoader.anrd))
            {
                this.info.ffvx(LoadFormat.Doc);
                this.info.ffvz(false);
                return true;
            }
            // The Works case needs both the tvo signature match and tvo.eidx to accept the whole
            // stream.
            if (!this.input.brva(tvo.eidp) || !tvo.eidx(this.input.brvk()))
                return false;
            this.info.ffvx(jvm.MicrosoftWorks);
            this.info.ffvx(LoadFormat.MsWorks);
            return true;
        }
        // Precedence: && binds tighter than ||, so Docx is chosen when the first stream exists on
        // its own or when both of the other two exist together.
        if (container.bicu(StringTable.cgza(1247572485)) || container.bicu(StringTable.cgza(1247619584)) && container.bicu(StringTable.cgza(1247619561)))
        {
            this.info.ffvx(LoadFormat.Docx);
            this.info.ffvz(true);
        }
        else if (container.bicu(StringTable.cgza(1247272366)))
        {
            // Parses the named stream as a document, with no warning callback, to decide among the
            // Doc variants.
            DocumentContext6 document = new DocumentContext6(new BinaryReader((Stream) container.bict(StringTable.cgza(1247272366))), (IWarningCallback) null, 0);
            // When emxa is false, the same stream's bytes are run through a fresh detector. If
            // that finds a known format, the result adopts its format and encoding, sets ffvo, and
            // returns without the Doc handling below.
            if (!document.emxa())
            {
                MemoryStream memoryStream = (MemoryStream) container.bicv()[StringTable.cgza(1247272366)];
                FileFormatInfo fileFormatInfo = new FileFormatDetector().DetectFormat((Stream) memoryStream);
                if (fileFormatInfo.LoadFormat != LoadFormat.Unknown)
                {
                    this.info.ffvo = true;
                    this.info.ffvx(fileFormatInfo.LoadFormat);
                    this.info.ffvx(fileFormatInfo.Encoding);
                    return true;
                }
            }
            // A pre-Word 6.0 document takes precedence; otherwise emuk picks template (Dot) over
            // document (Doc).
            if (document.emww())
                this.info.ffvx(LoadFormat.DocPreWord60);
            else
                this.info.ffvx(document.emuk ? LoadFormat.Dot : LoadFormat.Doc);
            this.info.ffvz(document.emup);
            bool hasXmlSignature = container.bicu(StringTable.cgza(1247271266));
            bool hasCryptoApiSignature = container.bicu(StringTable.cgza(1247271253));
            this.info.ffvy(hasXmlSignature | hasCryptoApiSignature);
            // When both signature streams exist, XmlDsig wins over CryptoApi; with neither, the
            // type is Unknown.
            if (hasXmlSignature)
                this.info.ffvx(DigitalSignatureType.XmlDsig);
            else if (hasCryptoApiSignature)
                this.info.ffvx(DigitalSignatureType.CryptoApi);
            else
                this.info.ffvx(DigitalSignatureType.Unknown);
            this.info.ffvx(container.bicv().exnc(StringTable.cgza(1247580142)) != null);
            this.info.ffvx(jvm.MicrosoftWord);
        }
        else if (container.bicu(StringTable.cgza(1247619548)) && container.bicu(StringTable.cgza(1247619523)))
        {
            // Hwp is recorded only when DataSource.dwuh returns an object for the stream;
            // otherwise the format stays Unknown.
            DataSource dataSource = DataSource.dwuh((Stream) container.bicv().exmz(StringTable.cgza(1247619548)));
            if (dataSource != null)
            {
                this.info.ffvx(LoadFormat.Hwp);
                this.info.ffvz(dataSource.dwuj());
            }
        }
        else if (container.bicu(StringTable.cgza(1247244922)))
        {
            BinaryReader binaryReader = new BinaryReader((Stream) (MemoryStream) container.bicv()[StringTable.cgza(1247244922)]);
            // Compares the first 8 bytes of the stream, read as ASCII, with a table string before
            // recording Works.
            if (Encoding.ASCII.GetString(binaryReader.ReadBytes(8)) == StringTable.cgza(1247619517))
            {
                this.info.ffvx(jvm.MicrosoftWorks);
                this.info.ffvx(LoadFormat.MsWorks);
            }
        }
        else if (container.bicu(StringTable.cgza(1247619502)))
        {
            this.info.ffvx(jvm.MicrosoftWorks);
            this.info.ffvx(LoadFormat.MsWorks);
        }
        // Runs after all format branches, so this stream's presence sets the application to Wps
        // and replaces any application set above.
        if (container.bicu(StringTable.cgza(1247619492)))
            this.info.ffvx(jvm.Wps);
        bool id = this.info.LoadFormat != LoadFormat.Unknown;
        this.info.ffvx(id ? container : (BinaryContainer) null);
        return this.info.LoadFormat != LoadFormat.Unknown;
    }

    /// <summary>
    /// Calls brvq first, then checks for the OLE signature, and builds the container from the input
    /// stream only when it matches.
    /// </summary>
    private BinaryContainer OpenOleContainer()
    {
        this.input.brvq();
        return !this.input.brva(BinaryContainer.bicr()) ? (BinaryContainer) null : new BinaryContainer(this.input.brvk());
    }

    /// <summary>
    /// Only a DateRangeException escapes, wrapped as FileCorruptedException. Any other failure
    /// while opening is swallowed and treated as not a ZIP package.
    /// </summary>
    private bool DetectZipFormat()
    {
        StreamDecompressor archive = (StreamDecompressor) null;
        try
        {
            archive = FileFormatDetector.OpenZip(this.input);
        }
        catch (DateRangeException ex)
        {
            throw new FileCorruptedException((Exception) ex);
        }
        catch
        {
        }
        if (archive == null)
            return false;
        try
        {
            // Walks every entry. Each recognised entry name updates one aspect of the result, so
            // the final format depends on which entries the package holds.
            while (archive.dubj())
            {
                if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619464)))
                    this.info.ffvx(DocumentParser3.epxi((Stream) archive.dubn()));
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619446)))
                    this.info.ffvy(DocumentParser3.epxj((Stream) archive.dubn()));
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619428)))
                    this.info.ffvx(DocumentParser3.epxk((Stream) archive.dubn()));
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247571891)))
                    this.info.ffvx(DocumentContext3.ReadLoadFormatLine((Stream) archive.dubn()));
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619385)))
                {
                    MemoryStream entryStream = archive.dubn();
                    // The same entry stream is used twice: first to test for a spreadsheet root,
                    // then, only if that test fails, to detect the load format.
                    bool flag = DocumentContext3.HasSpreadsheetRoot((Stream) entryStream);
                    this.info.ffvz(flag);
                    if (!flag)
                        this.info.ffvx(DocumentContext3.DetectLoadFormat((Stream) entryStream));
                }
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619365)))
                    this.info.ffvy(DocumentContext3.HasTextDocumentRoot((Stream) archive.dubn()));
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619327)))
                {
                    if (FileFormatDetector.HasApplicationMarker((Stream) archive.dubn()))
                        this.info.ffvx(jvm.Wps);
                }
                else if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619303)) && this.info.ffwb() == jvm.Unknown)
                    this.info.ffvx(FileFormatDetector.GetApplication(FileFormatDetector.ReadApplicationVersion((Stream) archive.dubn())));
            }
        }
        finally
        {
            // The archive is disposed even if reading an entry throws.
            archive.Dispose();
        }
        return this.info.LoadFormat != LoadFormat.Unknown;
    }

    /// <summary>
    /// Ordinal prefix checks in fixed order; the first prefix that matches decides, and no match
    /// gives Unknown.
    /// </summary>
    private static jvm GetApplication(string version)
    {
        if (version.StartsWith(StringTable.cgza(1247619272), StringComparison.Ordinal))
            return jvm.MicrosoftWord;
        if (version.StartsWith(StringTable.cgza(1247619249), StringComparison.Ordinal))
            return jvm.OpenOffice;
        return version.StartsWith(StringTable.cgza(1247619232), StringComparison.Ordinal) ? jvm.Wps : jvm.Unknown;
    }

    /// <summary>
    /// Requires the root element name to match a table string, then compares one attribute, read
    /// with an empty default, with another table string.
    /// </summary>
    private static bool HasApplicationMarker(Stream stream)
    {
        BoolParser parser = new BoolParser(stream);
        if (parser.aavj() != StringTable.cgza(1247191037))
            return false;
        string empty = string.Empty;
        return parser.aaux(StringTable.cgza(1247619230), empty) == StringTable.cgza(1247619202);
    }

    /// <summary>
    /// An empty stream is never parsed. Otherwise it walks matching elements, returns the text of
    /// the first one whose name matches, skips the rest, and returns an empty string when nothing
    /// matches.
    /// </summary>
    private static string ReadApplicationVersion(Stream stream)
    {
        if (stream.Length > 0L)
        {
            BoolParser parser = new BoolParser(stream);
            while (parser.aaux(StringTable.cgza(1246933650)))
            {
                if (parser.aavj() == StringTable.cgza(1247655069))
                    return parser.aavc();
                parser.aauy();
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Opens the source as a ZIP package and returns true at the first element in the named entry
    /// that has either of two names and an attribute equal to a given value. A non-ZIP source gives
    /// false.
    /// </summary>
    private static bool ContainsMarkedPart(InputSource source)
    {
        StreamDecompressor archive = FileFormatDetector.OpenZip(source);
        if (archive == null)
            return false;
        try
        {
            while (archive.dubj())
            {
                if (StringHelper.dwlh(archive.dubk(), StringTable.cgza(1247619464)))
                {
                    BoolParser parser = new BoolParser((Stream) archive.dubn());
                    while (parser.aaux(StringTable.cgza(1247107994)))
                    {
                        string str = parser.aavj();
                        // Only the two element names are inspected; every other element is skipped
                        // with aauy so the walk moves on.
                        if (str == StringTable.cgza(1247032536) || str == StringTable.cgza(1247107878))
                        {
                            string empty = string.Empty;
                            if (parser.aaux(StringTable.cgza(1247107888), empty) == StringTable.cgza(1247203829))
                                return true;
                        }
                        else
                            parser.aauy();
                    }
                }
            }
        }
        finally
        {
            archive.Dispose();
        }
        return false;
    }

    private bool DetectRtf()
    {
        // Compares the input with a single table string; a match is enough to record RTF.
        bool flag = this.input.brva(StringTable.cgza(1247619144));
        if (flag)
            this.info.ffvx(LoadFormat.Rtf);
        return flag;
    }

    private bool DetectEbook()
    {
        DetectionResult result = StreamFormatDetector.Detect(this.input.brvk());
        // Puts the stream back at its start after the e-book check, so the detectors that follow
        // read from offset 0.
        this.input.brvk().Position = 0L;
        switch (result)
        {
            case DetectionResult.Mobi:
                this.info.ffvx(LoadFormat.Mobi);
                return true;
            case DetectionResult.Azw3:
                this.info.ffvx(LoadFormat.Azw3);
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// On success the probe's result replaces the whole info object, so anything written by earlier
    /// detectors is dropped. The next two probes work the same way.
    /// </summary>
    private bool TryFirstProbe()
    {
        FileFormatInfo fileFormatInfo = mfk.ctsp(this.input);
        if (fileFormatInfo == null)
            return false;
        this.info = fileFormatInfo;
        return true;
    }

    private bool TrySecondProbe()
    {
        FileFormatInfo fileFormatInfo = ebv.awud(this.input);
        if (fileFormatInfo == null)
            return false;
        this.info = fileFormatInfo;
        return true;
    }

    private bool TryThirdProbe()
    {
        FileFormatInfo fileFormatInfo = fin.bivi(this.input);
        if (fileFormatInfo == null)
            return false;
        this.info = fileFormatInfo;
        return true;
    }

    private bool TryFourthProbe()
    {
        FileFormatInfo fileFormatInfo = lrz.cqui(this.input);
        if (fileFormatInfo != null)
        {
            this.info = fileFormatInfo;
            return true;
        }
        // Unlike the other three probes, a failed fourth probe makes this parameterless brva call
        // on the input before returning.
        this.input.brva();
        return false;
    }

    private bool DetectWordPerfect()
    {
        // Needs both the four-byte signature at the start and the two file-type bytes at offset 8.
        bool flag = this.input.brva(FileFormatDetector.wordPerfectSignature) && this.input.brva(8, FileFormatDetector.wordPerfectFileType);
        if (flag)
            this.info.ffvx(LoadFormat.WordPerfect);
        return flag;
    }

    /// <summary>
    /// Fallback chain: PDF, then the first three probes, then (after brvd) XML-based formats and
    /// the fourth probe, then the secondary detector, and plain text last.
    /// </summary>
    private bool DetectOtherFormats()
    {
        if (FileFormatDetector.IsPdf(this.input, this.info) || this.TryFirstProbe() || (this.TrySecondProbe() || this.TryThirdProbe()))
            return true;
        this.input.brvd();
        if (this.DetectXmlFormat() || this.TryFourthProbe())
            return true;
        FileFormatInfo fileFormatInfo = this.DetectWithSecondaryDetector();
        if (fileFormatInfo != null)
        {
            this.info = fileFormatInfo;
            return true;
        }
        // Text detection is tried only when ByteTransform.abom returns 0 for the stream; any other
        // value ends the chain as unknown.
        if ((int) ByteTransform.abom(this.input.brvk()) != 0)
            return false;
        FileFormatInfo textInfo = this.DetectTextFormat();
        if (textInfo == null)
            return false;
        this.info = textInfo;
        return true;
    }

    /// <summary>
    /// WordML is tried first, then Flat OPC, then HTML; the first that succeeds stops the others.
    /// </summary>
    private bool DetectXmlFormat() => this.DetectWordML() || this.DetectFlatOpc() || this.DetectHtml();

    /// <summary>
    /// The HTML detector always returns an info object, but it replaces the shared result only when
    /// that object reports Html.
    /// </summary>
    private bool DetectHtml()
    {
        this.input.brvd();
        FileFormatInfo fileFormatInfo = FormatDetector.afwu(this.input);
        if (fileFormatInfo.LoadFormat != LoadFormat.Html)
            return false;
        this.info = fileFormatInfo;
        return true;
    }

    /// <summary>
    /// Calls brvi before handing the input to the text detector, as DetectWithSecondaryDetector
    /// also does.
    /// </summary>
    private FileFormatInfo DetectTextFormat()
    {
        this.input.brvi();
        return mil.cuim(this.input);
    }

    private FileFormatInfo DetectWithSecondaryDetector()
    {
        this.input.brvi();
        return FileFormatDetector2.Detect(this.input);
    }

    private bool DetectWordML()
    {
        bool flag = this.input.brvb(StringTable.cgza(1247619140));
        if (flag)
            this.info.ffvx(LoadFormat.WordML);
        return flag;
    }

    private bool DetectFlatOpc()
    {
        // Matching the table string only marks a candidate: the flag is cleared again unless the
        // package's main part has one of four recognised content types.
        bool flag = this.input.brvb(StringTable.cgza(1246933878));
        if (flag)
        {
            this.input.brvq();
            vky package = new vky(this.input.brvk());
            // Looks up the OfficeDocument main part with the false variant of the part key first
            // and uses the true variant only if that lookup finds nothing.
            DocumentSource3 mainPart = ((AssemblyModel) package).duvu((DocumentSource3) null, ListContext.crck(PackagePartKind.OfficeDocument, false));
            if (mainPart == null)
                mainPart = ((AssemblyModel) package).duvu((DocumentSource3) null, ListContext.crck(PackagePartKind.OfficeDocument, true));
            // With no main part the type string is null, no content type matches, and the stream
            // is not treated as Flat OPC.
            string str = mainPart != null ? mainPart.dlmr() : null;
            if (str == StringTable.cgza(1247276627))
                this.info.ffvx(LoadFormat.FlatOpc);
            else if (str == StringTable.cgza(1247035224))
                this.info.ffvx(LoadFormat.FlatOpcMacroEnabled);
            else if (str == StringTable.cgza(1247035149))
                this.info.ffvx(LoadFormat.FlatOpcTemplate);
            else if (str == StringTable.cgza(1247035028))
                this.info.ffvx(LoadFormat.FlatOpcTemplateMacroEnabled);
            else
                flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Calls brvq, checks the ZIP signature, and returns null rather than throwing when it does not
    /// match.
    /// </summary>
    private static StreamDecompressor OpenZip(InputSource source)
    {
        source.brvq();
        return !source.brva(StreamDecompressor.dubm()) ? (StreamDecompressor) null : new StreamDecompressor(source.brvk());
    }

    /// <summary>
    /// Reads from the input of the last DetectFormat call, so it must be called after DetectFormat;
    /// before that the input is null.
    /// </summary>
    internal System.Text.Encoding GetEncoding() => this.input.brvm();
}

/// <summary>
/// Steps through a stream from a start position, using the timer's tick count as a length, and
/// stops at the first record that fails any of the checks.
/// </summary>
internal class RecordScanner
{
    private readonly ITimerSource timer;
    private readonly IAvailability availability;
    private readonly PageImageInfo source;

    public RecordScanner(PageImageInfo source, ITimerSource timer, IAvailability availability)
    {
        this.timer = timer;
        this.availability = availability;
        this.source = source;
    }

    public void ScanRecords()
    {
        Stream stream = this.source.GetStream();
        stream.Position = this.source.GetPosition();
        while (stream.Position < stream.Length)
        {
            // Stops when fewer than Ticks() bytes remain after the current position.
            if (stream.Position + (long) this.timer.Ticks() > stream.Length)
                break;
            this.timer.Start();
            // Any one condition stops the scan: elapsed is less than ticks, the measured extent
            // would pass the end, the timer is still running, or availability reports false.
            if ((long) this.timer.Elapsed() < (long) this.timer.Ticks() || stream.Position + (long) this.timer.Elapsed() - (long) this.timer.Ticks() > stream.Length || this.timer.IsRunning() || !this.availability.IsAvailable())
                break;
            this.timer.Stop();
        }
    }
}

/// <summary>
/// Supplies default length behaviour: absent values become a minimum or zero, and present values
/// are clamped.
/// </summary>
internal sealed class DefaultLengthPolicy : jkp
{
    public DefaultLengthPolicy()
    {
    }

    /// <summary>
    /// For example, a length of 2.5 with a minimum of 4 gives 4, a length of 6 gives 6, and an
    /// absent length gives 4.
    /// </summary>
    protected override OptionalDouble ClampLength(OptionalDouble length, double minimum) => length.HasValue() ? new OptionalDouble(Math.Max(length.GetValue(), minimum)) : new OptionalDouble(minimum);

    /// <summary>
    /// The int argument is not used; a present length is returned as is and an absent one becomes
    /// 0.0.
    /// </summary>
    protected override OptionalDouble ResolveIntLength(OptionalDouble length, int value) => length.HasValue() ? length : new OptionalDouble(0.0);

    [SpecialName]
    protected override OptionalDouble DefaultValue() => OptionalDouble.Empty;

    [SpecialName]
    protected override FieldValueBase DefaultMetric() => new NumericFormat(0.0);
}

/// <summary>
/// Holds a digest hash of at most 32 bytes with its algorithm; every accessor locks on the
/// instance.
/// </summary>
internal sealed class KeyMaterial7 : IDigestSource
{
    private readonly byte[] hash;
    private readonly DigestAlgorithm algorithm;
    private bool isComplete;

    internal KeyMaterial7(byte[] hash, DigestAlgorithm algorithm)
    {
        if (hash == null)
            throw new ArgumentNullException(StringTable.cgza(1246208946));
        // Hashes longer than 32 bytes are rejected; an empty hash is accepted but never counts as
        // complete.
        if (hash.Length > 32)
            throw new ArgumentException(StringTable.cgza(1246208943), StringTable.cgza(1246208898));
        // The field holds what ByteUtil.bxfv returns for the argument, not necessarily the
        // argument itself.
        this.hash = ByteUtil.bxfv(hash);
        this.algorithm = algorithm;
        // Complete only when the hash is non-empty and an algorithm is given; after Reset it stays
        // false, since nothing sets it back to true.
        this.isComplete = hash.Length != 0 && algorithm != null;
    }

    public DigestAlgorithm Algorithm()
    {
        // Returns the result of cgmx on the stored algorithm, or null when there is none.
        lock (this)
            return this.algorithm == null ? (DigestAlgorithm) null : this.algorithm.cgmx();
    }

    [SpecialName]
    public byte[] Hash()
    {
        lock (this)
            return this.hash;
    }

    public void Reset()
    {
        lock (this)
            this.isComplete = false;
    }

    [SpecialName]
    public bool IsComplete()
    {
        lock (this)
            return this.isComplete;
    }
}

/// <summary>
/// Builds seven content writers once, all sharing the same bounds; each gets this set so it can
/// reach the others through the getters.
/// </summary>
internal sealed class ContentWriterSet
{
    private readonly Orientation3 paragraphWriter;
    private readonly Orientation3 tableWriter;
    private readonly Orientation3 listWriter;
    private readonly Orientation3 imageWriter;
    private readonly Orientation3 styleWriter;
    private readonly Orientation3 fieldWriter;
    private readonly Orientation3 noteWriter;

    internal ContentWriterSet(IFrameBounds bounds)
    {
        this.paragraphWriter = new ojb(bounds, this);
        this.tableWriter = new agk(bounds, this);
        this.listWriter = new CallStatementWriter(bounds, this);
        this.imageWriter = new kyb(bounds, this);
        this.styleWriter = new sdu(bounds, this);
        this.fieldWriter = new amc(bounds, this);
        this.noteWriter = new dzt(bounds, this);
    }

    internal Orientation3 GetParagraphWriter() => this.paragraphWriter;

    internal Orientation3 GetTableWriter() => this.tableWriter;

    internal Orientation3 GetListWriter() => this.listWriter;

    internal Orientation3 GetImageWriter() => this.imageWriter;

    internal Orientation3 GetStyleWriter() => this.styleWriter;

    internal Orientation3 GetFieldWriter() => this.fieldWriter;

    internal Orientation3 GetNoteWriter() => this.noteWriter;
}

/// <summary>
/// Fixed table of 64 shorts. Indexes outside 0 to 63 throw IndexOutOfRangeException from the array.
/// </summary>
internal sealed class ShortTable
{
    internal short[] values = new short[64];

    public ShortTable()
    {
    }

    [IndexerName("Item")]
    public short this[int index]
    {
        get => this.values[index];
        set => this.values[index] = value;
    }
}

/// <summary>
/// Saves a document as MHTML. The HTML body is exported to memory first, then written with its
/// resources as MIME parts through an ASCII writer and a part encoder.
/// </summary>
internal sealed class MhtmlSaver : IPageSaver
{
    private static readonly System.Text.Encoding HeaderEncoding = System.Text.Encoding.ASCII;
    private SaveContext2 context;
    private HtmlSaveOptions options;
    private StreamWriter writer;
    private sdw encoder;

    public MhtmlSaver()
    {
    }

    /// <summary>
    /// Order: prepare options, export HTML to memory, write the message headers, write the body
    /// part, then the resource parts and a closing boundary only if there are resources, and
    /// finally flush.
    /// </summary>
    SaveOutputParameters IPageSaver.Save(SaveContext2 context)
    {
        this.context = context;
        this.context.bxdc();
        this.options = ((HtmlSaveOptions) this.context.bxbu).fibo();
        // Fonts are not embedded as base64 here because resources become separate MIME parts.
        this.options.ExportFontsAsBase64 = false;
        // A split document cannot be written as one MHTML message, so any split criterion is
        // rejected.
        if (this.options.DocumentSplitCriteria != DocumentSplitCriteria.None)
            throw new InvalidOperationException(StringTable.cgza(1247787501));
        this.writer = new StreamWriter(context.bxbs, MhtmlSaver.HeaderEncoding);
        this.writer.NewLine = StringTable.cgza(1247103840);
        this.encoder = new sdw((TextWriter) this.writer);
        MemoryStream body = new MemoryStream();
        bool hasParts;
        IList<fzs> parts;
        try
        {
            IOutputStream output = new IOutputStream();
            HtmlExporter exporter = new HtmlExporter(this.context.bxbr, (Stream) body, null, this.options, this.context, output, null);
            exporter.WriteDocument();
            body.Position = 0L;
            parts = output.dkki();
            // Whether the exporter produced resources decides between a multipart message with
            // boundaries and a single-part message.
            hasParts = parts.Count != 0;
            this.WriteHeaders(hasParts);
            System.Text.Encoding encoding = this.options.Encoding;
            // Unicode encodings of the body take the dwsn path; every other code page takes the
            // dwsm path with a different transfer-encoding header.
            if (MhtmlSaver.IsUnicodeCodePage(encoding.CodePage))
            {
                this.WritePartHeader(hasParts, StringTable.cgza(1247036448), encoding.WebName, StringTable.cgza(1247037897), StringTable.cgza(1247787433));
                this.encoder.dwsn((Stream) body);
            }
            else
            {
                this.WritePartHeader(hasParts, StringTable.cgza(1247036448), encoding.WebName, StringTable.cgza(1247790101), StringTable.cgza(1247787433));
                this.encoder.dwsm((Stream) body);
            }
        }
        finally
        {
            // The body buffer is disposed even if export or writing fails. By then the parts list
            // has already been captured.
            body.Dispose();
        }
        if (hasParts)
        {
            foreach (fzs part in parts)
                this.WritePart(part);
            this.WriteClosingBoundary();
        }
        this.writer.Flush();
        return new SaveOutputParameters(StringTable.cgza(1247034012));
    }

    private void WriteHeaders(bool hasParts)
    {
        // Generator, subject and optional date headers are written only when fibu is false; the
        // line after this block is always written.
        if (!this.options.fibu())
        {
            string generator = this.options.ExportGeneratorName ? StringTable.cgza(1247641068) : StringTable.cgza(1247787421);
            this.writer.WriteLine(StringTable.cgza(1247787392) + generator + StringTable.cgza(1247037665));
            string title = this.context.bxbr.BuiltInDocumentProperties.Title;
            // The title is header-encoded only when StringHelper.dwlf accepts it; otherwise a
            // table string is written in its place.
            title = StringHelper.dwlf(title) ? MhtmlSaver.EncodeHeaderValue(title) : StringTable.cgza(1247622818);
            this.writer.WriteLine(StringTable.cgza(1247787378) + title);
            if (this.options.fibt())
            {
                string dateTimeString = FormatHelper.FormatDateMinutes(DateTimeHelper.GetNow());
                this.writer.WriteLine(StringTable.cgza(1247787362) + dateTimeString);
            }
        }
        this.writer.WriteLine(StringTable.cgza(1247787357));
        // A single-part message stops here; the remaining lines are written only for multipart
        // output.
        if (!hasParts)
            return;
        this.writer.WriteLine(StringTable.cgza(1247787333));
        this.writer.WriteLine(StringTable.cgza(1247787294));
        this.writer.WriteLine(StringTable.cgza(1247787269));
        this.writer.WriteLine();
        this.writer.WriteLine(StringTable.cgza(1247787217));
    }

    /// <summary>
    /// Code pages 1200, 1201, 12000 and 12001 are the UTF-16 and UTF-32 encodings in little- and
    /// big-endian order.
    /// </summary>
    private static bool IsUnicodeCodePage(int codePage) => codePage == 1200 || codePage == 1201 || codePage == 12000 || codePage == 12001;

    /// <summary>
    /// The boundary lines are written only for multipart output. The charset is added on a
    /// continuation line only when StringHelper.dwlf accepts it, and ExportCidUrlsForMhtmlResources
    /// picks which of two location header forms is used.
    /// </summary>
    private void WritePartHeader(bool withBoundary, string contentType, string charset, string transferEncoding, string location)
    {
        if (withBoundary)
        {
            this.writer.WriteLine();
            this.writer.WriteLine(StringTable.cgza(1247787174));
        }
        this.writer.WriteLine(StringTable.cgza(1247787140));
        this.writer.WriteLine(StringTable.cgza(1247787097) + location + StringTable.cgza(1247037905));
        this.writer.Write(StringTable.cgza(1247787087) + contentType);
        if (StringHelper.dwlf(charset))
        {
            this.writer.WriteLine(StringTable.cgza(1247030391));
            this.writer.Write(StringTable.cgza(1247787058) + charset + StringTable.cgza(1247037905));
        }
        this.writer.WriteLine();
        this.writer.WriteLine(StringTable.cgza(1247787041) + transferEncoding);
        if (this.options.ExportCidUrlsForMhtmlResources)
            this.writer.WriteLine(StringTable.cgza(1247787015) + location + StringTable.cgza(1247037665));
        else
            this.writer.WriteLine(StringTable.cgza(1247789035) + location);
        this.writer.WriteLine();
    }

    private void WriteClosingBoundary()
    {
        this.writer.WriteLine();
        this.writer.WriteLine(StringTable.cgza(1247789010));
    }

    private void WritePart(fzs part)
    {
        using (Stream stream = part.bdzl())
        {
            // Only parts that pass bnkn and use a non-Unicode encoding go through dwsm with their
            // charset; all other parts go through dwsn with no charset.
            if (part.bnkn() && !MhtmlSaver.IsUnicodeCodePage(part.bnko().CodePage))
            {
                this.WritePartHeader(true, part.bnkp(), part.bnko().WebName, StringTable.cgza(1247790101), part.bnkq());
                this.encoder.dwsm(stream);
            }
            else
            {
                this.WritePartHeader(true, part.bnkp(), (string) null, StringTable.cgza(1247037897), part.bnkq());
                this.encoder.dwsn(stream);
            }
        }
    }

    /// <summary>
    /// Returns the value unchanged when every char is at most 127; a single char above that, as in
    /// a title with an accented letter, makes the whole value base64 encoded.
    /// </summary>
    private static string EncodeHeaderValue(string value)
    {
        int length = value.Length;
        for (int index = 0; index < length; ++index)
        {
            if ((int) value[index] > (int) sbyte.MaxValue)
                return MhtmlSaver.EncodeBase64Header(value);
        }
        return value;
    }

    private static string EncodeBase64Header(string value)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            // StreamWriter's default encoding is UTF-8, so the base64 text encodes the UTF-8 bytes
            // of the value.
            using (StreamWriter streamWriter = new StreamWriter((Stream) memoryStream))
            {
                streamWriter.Write(value);
                streamWriter.Flush();
                memoryStream.Position = 0L;
                int capacity = (int) memoryStream.Length;
                int offset = 0;
                int count = capacity;
                byte[] buffer = new byte[capacity];
                int read;
                // Loops because Stream.Read may return fewer bytes than asked; it stops when a
                // read returns 0.
                while ((read = memoryStream.Read(buffer, offset, count)) != 0)
                {
                    offset += read;
                    count -= read;
                }
                return string.Format(StringTable.cgza(1247788982), (object) Convert.ToBase64String(buffer));
            }
        }
    }
}

/// <summary>
/// Scores how likely input is UTF-16 by checking at most its first 30 bytes two at a time.
/// </summary>
internal sealed class Utf16Detector : dzw
{
    public Utf16Detector()
    {
    }

    public override string GetDetectorName() => StringTable.cgza(1247039184);

    public override DetectionResult2 DetectUtf16(CodeInput input)
    {
        byte[] bytes = input.fcbr();
        int confidence = 10;
        int limit = Math.Min(bytes.Length, 30);
        // Up to 15 pairs are read; with an odd count the last byte is ignored, since index stops
        // before limit - 1.
        for (int index = 0; index < limit - 1; index += 2)
        {
            int character = dzw.awho(bytes[index + 1], bytes[index]);
            // A first pair that combines to 65279, the byte order mark U+FEFF, gives full
            // confidence at once.
            if (index == 0 && 65279 == character)
            {
                confidence = 100;
                break;
            }
            // Each character updates the running confidence, and the scan stops early once it
            // reaches 0 or 100.
            confidence = dzw.awho(character, confidence);
            if (confidence == 0 || confidence == 100)
                break;
        }
        // Inputs shorter than 4 bytes without a byte order mark are never reported; a 3-byte input
        // reads only one pair and ends at 0.
        if (limit < 4 && confidence < 100)
            confidence = 0;
        // Returns null rather than a zero-confidence result.
        return confidence > 0 ? new DetectionResult2(this, confidence) : (DetectionResult2) null;
    }
}
