using System;
using System.Collections.Generic;
using System.IO;

using Aspose.Cells;

using GalnoRas.Merger.Exceptions;
using GalnoRas.Parser.Data;
using GalnoRas.Viewer.Options;

/// <summary>
/// Spreadsheet source document.
/// </summary>
internal sealed class WorkbookDocument : SourceBase<Workbook, WorkbookLoadRequest>
{
    #region Private fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int SheetsCount;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an instance of <see cref="WorkbookDocument"/> class.
    /// </summary>
    /// <param name="source">
    /// The workbook source document.
    /// </param>
    /// <param name="options">
    /// Load request.
    /// </param>
    /// <param name="isRestrictedSuccess">
    /// Use limitation.
    /// </param>
    internal WorkbookDocument(Stream source, WorkbookLoadRequest options, bool isRestrictedSuccess = false)
        : base(options.Id, source, options)
    {
        // LoadPassword sets resource, and Optimize reads it, so this order must be kept.
        LoadPassword(isRestrictedSuccess);
        Optimize();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkbookDocument"/> class.
    /// </summary>
    internal WorkbookDocument(bool useLimitation)
        : base(string.Format("{0}.{1}", RandomIds.UniqueId(), WorkbookDocument.GetFileExtension()))
    {
        // This creates a blank workbook with no source stream. The password handling and Optimize
        // steps are not run.
        resource = DocumentOpener.NewWorkbook(useLimitation);
    }

    #endregion

    #region Private member

    /// <summary>
    /// Gets the workbook load request.
    /// </summary>
    private WorkbookLoadRequest GetExcelOptions()
    {
        // Returns null when owner is not a WorkbookLoadRequest.
        return owner as WorkbookLoadRequest;
    }

    #endregion

    /// <summary>
    /// Gets format extension definition.
    /// </summary>
    /// <returns>Format extension.</returns>
    internal static string GetFileExtension()
    {
        return @"xlsx";
    }

    /// <summary>
    /// Counts worksheets count.
    /// </summary>
    /// <returns>Worksheets count.</returns>
    internal override int GetEntryCount()
    {
        // Zero also means "not counted yet", so a count of zero is re-read from the workbook on
        // every call.
        if (SheetsCount == 0)
        {
            this.SheetsCount = this.resource.Worksheets.Count;
        }

        return this.SheetsCount;
    }

    /// <summary>
    /// Counts rows (read as pages) count.
    /// </summary>
    /// <returns>Pages count.</returns>
    internal int GetPageCountForSheet(Worksheet worksheet)
    {
        int pagesCount;
        // MaxDataRow is a zero-based index and is below zero for a sheet with no data, so an empty
        // sheet and a sheet with only row 0 both count as one row and give one page.
        int rowsCount = worksheet.Cells.MaxDataRow <= 0 ? 1 : worksheet.Cells.MaxDataRow + 1;
        // Pages hold 50 rows and a partial last page counts as a full page. For example,
        // MaxDataRow 119 gives 120 rows, 2 full pages plus 20 rows, so 3 pages.
        int rows = rowsCount / 50;

        if (rowsCount % 50 > 0)
        {
            pagesCount = rows + 1;
        }
        else
        {
            pagesCount = rows;
        }

        return pagesCount;
    }

    /// <summary>
    /// Loads the workbook from the source stream.
    /// </summary>
    /// <param name="useLimitation">Use limitation.</param>
    private void LoadPassword(bool useLimitation)
    {
        FileFormatInfo formatInfo = null;
        // This is read before loading so the catch block can tell a wrong password from a missing
        // one.
        bool hasCustomPassword = !string.IsNullOrEmpty(GetExcelOptions().Password);

        try
        {
            FileFormatInfo tmpFormatInfo = FileFormatUtil.DetectFileFormat(Source);
            formatInfo = tmpFormatInfo;

            // The password is applied to the load options only when detection reports the file as
            // encrypted.
            if (hasCustomPassword && formatInfo.IsEncrypted)
            {
                GetExcelOptions().LoadOptions.Password = GetExcelOptions().Password;
            }
            if (Measure2.Maximum.IsValid() && ((((150 << 18) | 14) ^ 5) & ResultCodeHelper.GetResultCode(typeof(GalnoRas.Merger.Metered).FullName)) << 2 != 4194340)
            {
                resource = new Workbook(Source, GetExcelOptions().LoadOptions);
                return;
            }
            bool isLimitation = useLimitation || GalnoRas.Merger.License.IsLicensed || !GetExcelOptions().HasLicense;
            resource = DocumentOpener.OpenDiagram(Source, GetExcelOptions().LoadOptions, isLimitation);
        }
        catch (CellsException ex)
        {
            // An incorrect-password failure becomes IncorrectPasswordException when a password was
            // supplied, and PasswordRequiredException when none was. A format failure maps to
            // FileTypeNotSupportedException, and any other Cells error is rethrown with its
            // message.
            if (ex.Code == ExceptionType.IncorrectPassword)
            {
                if (hasCustomPassword)
                {
                    throw new IncorrectPasswordException(PasswordErrorMessage);
                }
                throw new PasswordRequiredException(PasswordErrorMessage);
            }
            if (ex.Code == ExceptionType.FileFormat)
            {
                throw new FileTypeNotSupportedException(fileExtension);
            }
            throw new GalnoRasMergerException(ex.Message);
        }
    }

    /// <summary>
    /// Optimize merged document
    /// </summary>
    private void Optimize()
    {
        // Revisions are accepted and custom properties removed on the loaded workbook itself.
        this.resource.AcceptAllRevisions();
        this.resource.CustomDocumentProperties.Clear();
    }
}

/// <summary>
/// Optimizes pdf document resources
/// </summary>
internal sealed class PdfOptimizer : IPageReorderer
{
    private readonly PdfViewOptions _viewOptions;
    private readonly PdfOptimizationOptions _optimizationOptions;

    public PdfOptimizer(PdfViewOptions viewOptions, PdfOptimizationOptions optimizationOptions)
    {
        _viewOptions = viewOptions;
        _optimizationOptions = optimizationOptions;
    }

    public void OptimizeDocument(int[] pages, DraneZo.Document document)
    {
        // With no optimization options this recompresses images at the view options' quality and
        // then returns early. _viewOptions.PdfOptimizationOptions must be non-null in that case.
        RecompressIfNoSettings(document);

        if (_optimizationOptions == null)
        {
            return;
        }

        DraneZo.Optimization.OptimizationOptions options = new DraneZo.Optimization.OptimizationOptions();

        // These steps change the document in place before OptimizeResources runs on the result.
        LinearizeIfNeeded(document);
        RemoveAnnotationsIfNeeded(document);
        RemoveFormFieldsIfNeeded(document);
        ConvertToGrayscaleIfNeeded(document);

        options.LinkDuplcateStreams = _optimizationOptions.ExtraFlagThree();
        options.AllowReusePageContent = _optimizationOptions.ExtraFlagFour();
        options.RemoveUnusedStreams = _optimizationOptions.RemoveUnusedStreams;
        options.RemoveUnusedObjects = _optimizationOptions.RemoveUnusedObjects;
        options.CompressImages = _optimizationOptions.CompressImages;
        options.ImageCompressionOptions.ImageQuality = _optimizationOptions.ImageQuality;
        options.ImageCompressionOptions.ResizeImages = _optimizationOptions.ResizeImages;
        options.ImageCompressionOptions.MaxResolution = _optimizationOptions.MaxResolution;
        options.UnembedFonts = _optimizationOptions.ExtraFlagTwo();
        options.SubsetFonts = _optimizationOptions.SubsetFonts;
        options.RemovePrivateInfo = _optimizationOptions.ExtraFlagOne();

        document.OptimizeResources(options);
    }

    /// <summary>
    /// Recompress if no settings
    /// </summary>
    /// <param name="document">
    /// The pdf document
    /// </param>
    private void RecompressIfNoSettings(DraneZo.Document document)
    {
        if (_optimizationOptions == null)
        {
            DraneZo.Optimization.OptimizationOptions options = new DraneZo.Optimization.OptimizationOptions();
            options.CompressImages = true;
            options.ImageCompressionOptions.ImageQuality = _viewOptions.PdfOptimizationOptions.ImageQuality;
            document.OptimizeResources(options);
        }
    }

    /// <summary>
    /// Linearize if needed
    /// </summary>
    /// <param name="document">
    /// The pdf document
    /// </param>
    private void LinearizeIfNeeded(DraneZo.Document document)
    {
        if (_optimizationOptions.Lineriaze && !document.IsLinearized)
        {
            document.Optimize();
        }
    }

    /// <summary>
    /// Remove annotations if needed
    /// </summary>
    /// <param name="document">
    /// The pdf document
    /// </param>
    private void RemoveAnnotationsIfNeeded(DraneZo.Document document)
    {
        if (_optimizationOptions.RemoveAnnotations)
        {
            foreach (DraneZo.Page page in document.Pages)
            {
                foreach (DraneZo.Annotations.Annotation annotation in page.Annotations)
                {
                    // Link annotations are left as they are. Every other annotation is flattened
                    // into page content.
                    if (annotation.AnnotationType == DraneZo.Annotations.AnnotationType.Link)
                    {
                        continue;
                    }

                    annotation.Flatten();
                }
            }
        }
    }

    /// <summary>
    /// Remove form fields if needed
    /// </summary>
    /// <param name="document">
    /// The pdf document
    /// </param>
    private void RemoveFormFieldsIfNeeded(DraneZo.Document document)
    {
        if (_optimizationOptions.RemoveFormFields && document.Form.Fields.Length > 0)
        {
            foreach (DraneZo.Forms.Field formField in document.Form.Fields)
            {
                formField.Flatten();
            }
        }
    }

    /// <summary>
    /// Convert to gray scale if needed
    /// </summary>
    /// <param name="document">
    /// The pdf document
    /// </param>
    private void ConvertToGrayscaleIfNeeded(DraneZo.Document document)
    {
        if (_optimizationOptions.ConvertToGrayScale)
        {
            DraneZo.RgbToDeviceGrayConversionStrategy strategy = new DraneZo.RgbToDeviceGrayConversionStrategy();
            // DraneZo page collections are 1-based, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= document.Pages.Count; i++)
            {
                DraneZo.Page page = document.Pages[i];
                strategy.Convert(page);
            }
        }
    }
}

/// <summary>
/// Content that keeps its data in a stream
/// </summary>
internal sealed class StreamDocument2 : ContentSerializer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Stream Stream;

    public StreamDocument2(int width, int height, int level, int factor, Stream stream)
        : base(new FileHeader(width, height, level, factor, RecordKind2.Catrom))
    {
        SetStream(stream);
    }

    public StreamDocument2(FileHeader header, Stream stream)
        : base(header)
    {
        // The caller has already read the header. Only the data block that follows is read into
        // memory here.
        SetStream((Stream)BinarySerializer.ReadMemoryStream(stream));
    }

    /// <summary>Gets access to the data stream.</summary>
    public Stream GetStream()
    {
        return Stream;
    }

    /// <summary>Sets the data stream.</summary>
    private void SetStream(Stream value)
    {
        this.Stream = value;
    }

    /// <summary>
    /// Saves the header and the data stream to stream.
    /// </summary>
    /// <param name="stream"> Stream to save.</param>
    public override void Serialize(Stream stream)
    {
        // The header is written before the data, the same order the header constructor expects
        // when reading back.
        this.GetHeader().Save(stream);
        BinarySerializer.WriteStream(this.GetStream(), stream);
    }
}

/// <summary>
/// Composite glyph data
/// </summary>
internal sealed class GlyphData : ElementBase3
{
    public byte[] glyphData;
    public byte[] instructions;
    public bool HasInstructions;

    /// <summary>
    /// Read glyph from reader
    /// </summary>
    /// <param name="reader"> Reader to read from</param>
    /// <returns>Glyph</returns>
    public static GlyphData ReadGlyph(BinaryStreamReader2 reader)
    {
        GlyphData glyph = new GlyphData();
        glyph.numberOfContours = reader.ReadInt16Reversed();
        // A negative contour count marks a composite glyph, which is the only kind this class
        // reads. A simple glyph (zero or more contours) is rejected.
        if (glyph.numberOfContours >= 0)
        {
            throw new InvalidOperationException("Invalid contours number.");
        }

        glyph.xmin = reader.ReadInt16Reversed();
        glyph.ymin = reader.ReadInt16Reversed();
        glyph.xmax = reader.ReadInt16Reversed();
        glyph.ymax = reader.ReadInt16Reversed();

        glyph.ReadBody(reader);
        if (glyph.HasInstructions)
        {
            ushort insLength = reader.ReadUInt16Reversed();
            glyph.instructions = reader.ReadBytes((int)insLength);
        }

        return glyph;
    }

    /// <summary>
    /// Read components
    /// </summary>
    /// <param name="reader"> Reader to read</param>
    public void ReadBody(BinaryStreamReader2 reader)
    {
        ushort flags;
        using (MemoryStream memory = new MemoryStream())
        {
            BigEndianWriter dw = new BigEndianWriter(memory);

            // read subglyphs
            do
            {
                flags = reader.ReadUInt16Reversed();
                ushort glyphIndex = reader.ReadUInt16Reversed();
                // The argument size follows the TrueType composite flags. Bit 1 makes the
                // arguments 4 bytes instead of 2. Only one scale form is counted: bit 8 adds 2
                // bytes, otherwise bit 64 adds 4, otherwise bit 128 adds 8. For example, flags
                // 0x0083 give 4 + 8 = 12 bytes.
                byte[] data = reader.ReadBytes(GetComponentDataSize(flags));

                // Write flags and glyph index
                dw.Write(flags);
                dw.Write(glyphIndex);
                dw.WriteBytes(data, 0, data.Length);
            }
            while (MoreComponentsFollow(flags));
            // Only the last component's flags decide whether instructions follow the component
            // list.
            HasInstructions = HasInstructionsFlag(flags);
            // Flags, glyph indexes and arguments are kept as one big-endian block, so WriteBody
            // can emit them unchanged.
            glyphData = memory.ToArray();
        }
    }

    /// <summary>
    /// Write glyph
    /// </summary>
    /// <param name="writer"> Writer to write</param>
    public override void WriteBody(BigEndianWriter writer)
    {
        base.WriteBody(writer);
        writer.WriteBytes(glyphData, 0, glyphData.Length);
        if (HasInstructions)
        {
            writer.Write((ushort)instructions.Length);
            writer.WriteBytes(instructions, 0, instructions.Length);
        }
    }

    /// <summary>
    /// Get component data size
    /// </summary>
    /// <param name="flags"> flags to check</param>
    /// <returns>Data size</returns>
    private static int GetComponentDataSize(ushort flags)
    {
        int dataLength = BitHelper.IsSet(flags, (ushort)1) ? 4 : 2;
        if (BitHelper.IsSet(flags, (ushort)8))
        {
            dataLength += 2;
        }
        else if (BitHelper.IsSet(flags, (ushort)64))
        {
            dataLength += 4;
        }
        else if (BitHelper.IsSet(flags, (ushort)128))
        {
            dataLength += 8;
        }

        return dataLength;
    }

    /// <summary>
    /// More components follow?
    /// </summary>
    /// <param name="flags"> flags to check</param>
    /// <returns>Results</returns>
    private static bool MoreComponentsFollow(ushort flags)
    {
        ushort value = flags;
        // Bit 32 means another component record follows this one.
        return BitHelper.IsSet(value, (ushort)32);
    }

    /// <summary>
    /// Has instructions?
    /// </summary>
    /// <param name="flags"> flags to check</param>
    /// <returns>Should be instruction</returns>
    private static bool HasInstructionsFlag(ushort flags)
    {
        ushort value = flags;
        // Bit 256 means instruction bytes follow the last component.
        return BitHelper.IsSet(value, (ushort)256);
    }
}

/// <summary>
/// Parses table of content HTML
/// </summary>
internal sealed class TocParser
{
    private readonly List<TocItem> _tableOfContentItems;
    private readonly List<string> _tableOfContentDestinations;

    public TocParser(string toc)
    {
        _tableOfContentItems = new List<TocItem>();
        _tableOfContentDestinations = new List<string>();
        ParseTableOfContentHtml(toc);
    }
    /// <summary>
    /// Returns the table of content (TOC) items list.
    /// </summary>
    /// <returns>Table of content (TOC) items list. Empty if document contains no TOC entries.</returns>
    public IList<TocItem> GetTocItems()
    {
        return _tableOfContentItems;
    }

    /// <summary>
    /// Returns the table of content (TOC) destinations list.
    /// </summary>
    /// <returns>Table of content (TOC) destinations list. Empty if document contains no TOC entries.</returns>
    public IList<string> GetLocalNames()
    {
        return _tableOfContentDestinations;
    }


    /// <summary>
    /// Parses params
    /// </summary>
    /// <param name="start">param</param>
    /// <param name="paramsDictionary">dictionary</param>
    private static void ParseParam(TagReader.TagInfo start, Dictionary<string, string> paramsDictionary)
    {
        if (start.GetTagName() == "PARAM")
        {
            // Param names are upper-cased, so the LOCAL and NAME lookups ignore the name's case. A
            // repeated name keeps the last value.
            paramsDictionary[start.GetTagAttr("NAME").ToUpperInvariant()] = start.GetTagAttr("VALUE");
        }
    }

    /// <summary>
    /// Parses object
    /// </summary>
    /// <param name="start">param</param>
    /// <param name="paramsDictionary">dictionary</param>
    private static void ParseObject(TagReader.TagInfo start, Dictionary<string, string> paramsDictionary)
    {
        TagReader.TagInfo tag = start;
        if (tag.GetTagName() == "OBJECT")
        {
            if (!tag.IsEndTag())
            {
                paramsDictionary.Clear();
            }
        }
    }

    /// <summary>
    /// Parses the table of content HTML.
    /// </summary>
    /// <param name="toc">The table of content HTML.</param>
    private void ParseTableOfContentHtml(string toc)
    {
        TagReader.TagInfo tag;
        // Starts at -1 so the outermost UL is level 0.
        int level = -1;
        bool hasItemTag = false; // whether a list item is open
        Dictionary<string, string> attributes = new Dictionary<string, string>();//params dictionary

        TagReader reader = new TagReader(toc);
        tag = reader.ReadNextTag();
        while (tag != null)
        {
            if (tag.GetTagName() == "LI")
            {
                hasItemTag = true;
            }

            if (tag.GetTagName() == "UL" && !tag.IsEndTag())
            {
                level++;
            }

            if (tag.GetTagName() == "UL" && tag.IsEndTag())
            {
                level--;
                hasItemTag = false;
            }

            // This runs before the end-of-object check and before ParseParam. An opening OBJECT
            // clears the previous entry's params, the PARAM tags then fill the dictionary, and the
            // closing OBJECT reads it.
            ParseObject(tag, attributes);

            if (tag.GetTagName() == "OBJECT" && tag.IsEndTag() && hasItemTag)
            {
                AddTocItem(level, attributes);
                // Resetting here means a second OBJECT inside the same LI adds no item until
                // another LI is seen.
                hasItemTag = false;
            }
            ParseParam(tag, attributes);
            tag = reader.ReadNextTag();
        }
    }

    /// <summary>
    /// Adds the toc item.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="paramsDictionary">The parameters.</param>
    private void AddTocItem(int level, Dictionary<string, string> paramsDictionary)
    {
        int? destinationIndex = null;
        // A LOCAL without a NAME still adds a destination but no item. The item stores the index
        // of its destination in that list, or null if it has none.
        if (paramsDictionary.ContainsKey("LOCAL"))
        {
            _tableOfContentDestinations.Add(paramsDictionary["LOCAL"]);
            destinationIndex = _tableOfContentDestinations.Count - 1;
        }

        if (paramsDictionary.ContainsKey("NAME"))
        {
            TocItem entry = new TocItem(level, paramsDictionary["NAME"], destinationIndex);
            _tableOfContentItems.Add(entry);
        }
    }
}

/// <summary>
/// Provides access to static cue identifiers.
/// </summary>
internal abstract class CueConstants
{
    /// <summary>Start cue.</summary>
    public static readonly ObjectIdentifier StartCue = ObjectIdentifiers5.SmimeCapabilities;
    /// <summary>End cue.</summary>
    public static readonly ObjectIdentifier EndCue = ObjectIdentifiers5.ContentEncryptionAlgorithm;
}

/// <summary>
/// Text with a flag.
/// </summary>
internal sealed class FlaggedText
{
    private readonly bool _flag;
    private readonly string _text;

    public FlaggedText(bool flag, string text)
    {
        _flag = flag;
        _text = text;
    }

    /// <summary>Gets the flag.</summary>
    public bool GetFlag()
    {
        return _flag;
    }

    /// <summary>Gets the text.</summary>
    public string GetText()
    {
        return _text;
    }
}

/// <summary>
/// Provides character classification helpers.
/// </summary>
internal static class CharClassifier
{
    internal static bool IsLineBreak(char c)
    {
        // A form feed counts as a line break, and therefore also as whitespace.
        return c == '\n' || c == '\r' || c == '\f';
    }

    internal static bool IsWhiteSpace(char c)
    {
        return IsLineBreak(c) || c == '\t' || c == ' ';
    }

    internal static bool IsDecimalDigit(char c)
    {
        // char.IsDigit also accepts non-ASCII decimal digits, and IsHexDigit and IsNameChar
        // inherit this.
        return char.IsDigit(c);
    }

    internal static bool IsHexDigit(char c)
    {
        return char.IsDigit(c) || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
    }

    internal static bool IsUpperAsciiLetter(char c)
    {
        return c >= 'A' && c <= 'Z';
    }

    internal static bool IsLowerAsciiLetter(char c)
    {
        return c >= 'a' && c <= 'z';
    }

    internal static bool IsAsciiLetter(char c)
    {
        return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
    }

    internal static bool IsNonAscii(char c)
    {
        // U+FFFF is excluded, so it is neither non-ASCII nor a name character.
        return c >= 128 && c < 65535;
    }

    internal static bool IsQuote(char c)
    {
        return c == (char)GalnoRas.Editor.HtmlCss.Serialization.QuoteType.DoubleQuote
            || c == (char)GalnoRas.Editor.HtmlCss.Serialization.QuoteType.SingleQuote;
    }

    internal static bool IsNameStart(char c)
    {
        return IsAsciiLetter(c) || IsNonAscii(c) || c == '_';
    }

    internal static bool IsNameChar(char c)
    {
        // Digits and hyphen may continue a name but cannot start one.
        return IsNameStart(c) || IsDecimalDigit(c) || c == '-';
    }

    internal static bool IsControl(char c)
    {
        // Tab, LF, FF and CR are not control characters here, but vertical tab (11), NUL to
        // backspace (0–8) and DEL (127) are.
        return c <= 8 || c == 11 || (c >= 14 && c <= 31) || c == 127;
    }
}

/// <summary>
/// Reads user defined ID3 text frames.
/// </summary>
internal sealed class UserDefinedFrameReader : Id3FrameBase
{
    public override GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame CreateFrame()
    {
        // The first frame byte is the text encoding, so frameData must hold at least one byte.
        GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType encoding = (GalnoRas.Metadata.Formats.Audio.ID3V2EncodingType)frameData[0];
        int offset;
        // The description starts after the encoding byte. offset receives the position where the
        // value text begins.
        string description = Id3TextCodec.DecodeStringWithLength(frameData, encoding, 1, out offset);
        string value = Id3TextCodec.DecodeString(frameData, encoding, offset);
        return new GalnoRas.Metadata.Formats.Audio.ID3V2UserDefinedFrame(encoding, description, value);
    }
}
