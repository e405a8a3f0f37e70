/*
 * Holds several separate internal helpers that other parts of the parser use. OrTableCodec and
 * XorTableCodec fill three byte tables from their key text and a shared grid, and decode one
 * character per index. PagedTextExtractor walks a ZenbeMex document with a visitor and buckets run
 * text by layout page. SlideContentExtractor pulls images, text and hyperlink areas from slides
 * using Aspose.Slides, and SevenZipContainer lists and opens 7-Zip entries through Aspose.Zip. The
 * numeric operand classes convert values from any other operand kind, and FallbackPbkdf2Bytes
 * switches key derivation to a second implementation once the framework one fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using Aspose.Slides;
using Aspose.Zip.SevenZip;
using GalnoRas.Parser.Data;
using Encoding = System.Text.Encoding;
using Path = System.IO.Path;
using Size = GalnoRas.Parser.Data.Size;

/// <summary>
/// Codec whose tables mix the base class tables with LookupData.Grid and the key text, combining
/// them mostly with OR and integer division.
/// </summary>
internal sealed class OrTableCodec : CodecBase
{
    internal OrTableCodec(string text) : base(text)
    {
        // The text must have at least as many ASCII bytes as the tables are long, or the indexing
        // in the loop throws IndexOutOfRangeException.
        byte[] bytes = Encoding.ASCII.GetBytes(text);

        byte[] reversed = Encoding.ASCII.GetBytes(text);
        // The right table is built from the text read back to front, so position 0 uses the last
        // character.
        Array.Reverse(reversed, 0, reversed.Length);

        // The loop runs over the left table's length, so all three tables are assumed to be at
        // least that long.
        for (int i = 0; i < GetLeftTable().Length; i++)
        {
            // The byte cast keeps only the low 8 bits of the sum; for 'A' (65), 65 / 2 = 32 is
            // added to the grid value before the cast.
            GetLeftTable()[i] = (byte) (LookupData.Grid[0, i] + bytes[i] / 2);
            GetRightTable()[i] = (byte) (LookupData.Grid[1, i] | reversed[i] / 3);
            GetMiddleTable()[i] = (byte) (LookupData.Grid[2, i] | bytes[i] / 4);
        }
    }

    /// <summary>
    /// Decoding is table byte XOR input character at the same index, so the index must be inside
    /// both the table and the text.
    /// </summary>
    internal override char DecodeLeft(string text, int index)
    {
        return (char) (GetLeftTable()[index] ^ text[index]);
    }

    internal override char DecodeRight(string text, int index)
    {
        return (char) (GetRightTable()[index] | (LookupData.Grid[1, index] - 15));
    }

    internal override char DecodeMiddle(string text, int index)
    {
        char result = '0';
        // Indices 0, 3, 6, … take the multiply branch, and all other indices take the OR branch.
        if (index % 3 == 0)
        {
            result = (char) (GetMiddleTable()[index] * LookupData.Grid[0, index] / 2);
        }
        else
        {
            result = (char) (GetMiddleTable()[index] | LookupData.Grid[1, index] / 3);
        }

        return result;
    }

    /// <summary>
    /// Factory hook so the base class can build another instance of this same codec type from new
    /// text.
    /// </summary>
    internal override CodecBase Create(string text)
    {
        return new OrTableCodec(text);
    }
}

/// <summary>
/// Thin wrapper in which every call is a no-op when it was built with a null logger, so callers
/// never need a null check.
/// </summary>
internal sealed class LogWriter
{
    private readonly GalnoRas.Parser.Options.ILogger logger;
    public LogWriter(GalnoRas.Parser.Options.ILogger logger)
    {
        this.logger = logger;
    }

    public void LogError(string message)
    {
        // The one-argument form passes a null exception to the full overload.
        LogError(message, null);
    }

    public void LogError(string message, Exception ex)
    {
        if (logger != null)
        {
            logger.Error(message, ex);
        }
    }

    public void LogWarning(string message)
    {
        if (logger != null)
        {
            logger.Warning(message);
        }
    }

    public void LogTrace(string message)
    {
        if (logger != null)
        {
            logger.Trace(message);
        }
    }
}

/// <summary>
/// Event argument that pairs an ImageSignature with a directory string, fixed at construction and
/// read back through GetName.
/// </summary>
internal sealed class NamedValue : ValueEventArgs<ImageSignature>
{
    private string name;

    public NamedValue(ImageSignature file, string dir) : base(file)
    {
        SetName(dir);
    }

    public string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }
}

/// <summary>
/// Stores an archive path with normalized separators, its directory and a read-only list of layout
/// file names.
/// </summary>
internal sealed class ArchiveLocation
{
    private string fullPath;

    private string directoryPath;

    private IList<string> fileNames;
    public ArchiveLocation(string filePath, IList<string> layoutFiles)
    {
        SetFullPath(DocumentUtilities.NormalizeSeparators(filePath));
        // ReadOnlyCollection wraps the caller's list without copying it, so later changes the
        // caller makes to that list show through GetFileNames.
        SetFileNames(new ReadOnlyCollection<string>(layoutFiles));
        // The directory comes from the already-normalized full path, and its result is normalized
        // again.
        SetDirectoryPath(DocumentUtilities.NormalizeSeparators(Path.GetDirectoryName(GetFullPath())));
    }

    public string GetFullPath()
    {
        return fullPath;
    }

    private void SetFullPath(string value)
    {
        fullPath = value;
    }

    public string GetDirectoryPath()
    {
        return directoryPath;
    }

    private void SetDirectoryPath(string value)
    {
        directoryPath = value;
    }

    public IList<string> GetFileNames()
    {
        return fileNames;
    }

    private void SetFileNames(IList<string> value)
    {
        fileNames = value;
    }
}

/// <summary>
/// DeriveBytes that uses Rfc2898DeriveBytes when it can and otherwise switches to SaltedKeyDeriver
/// with the same password, salt and iteration count.
/// </summary>
internal sealed class FallbackPbkdf2Bytes : DeriveBytes
{
    /// <summary>
    /// Static and shared by every instance: after one failure anywhere in the process, every later
    /// instance goes straight to the fallback.
    /// </summary>
    private static volatile bool managedFailed;

    private DeriveBytes inner;
    private readonly byte[] password;

    private readonly byte[] salt;
    private readonly int iterations;

    public FallbackPbkdf2Bytes(byte[] password, byte[] salt, int iterations)
    {
        this.password = password;
        this.salt = salt;
        this.iterations = iterations;

        // Any exception from the framework constructor is swallowed and recorded in the shared
        // flag.
        if (!managedFailed)
        {
            try
            {
                inner = new Rfc2898DeriveBytes(password, salt, iterations);
            }
            catch
            {
                managedFailed = true;
            }
        }

        // inner is null here either because the flag was already set or because the constructor
        // just threw.
        if (inner == null)
        {
            inner = new SaltedKeyDeriver(password, salt, iterations);
        }
    }

    public override byte[] GetBytes(int cb)
    {
        byte[] result = null;
        // Only the framework deriver is tried inside a guard, and a fallback instance skips this
        // block.
        if (inner is Rfc2898DeriveBytes)
        {
            try
            {
                byte[] bytes = inner.GetBytes(cb);
                result = bytes;
            }
            catch
            {
                managedFailed = true;
                // The replacement deriver starts its own stream from the beginning, so these bytes
                // are not a continuation of any bytes the failed deriver already returned.
                inner = new SaltedKeyDeriver(password, salt, iterations);
            }
        }

        // After a failure the fallback deriver is built once, so later calls continue its stream.
        if (result == null)
        {
            result = inner.GetBytes(cb);
        }

        return result;
    }

    /// <summary>
    /// Resetting is not supported, so a caller that needs the same bytes again must build a new
    /// instance.
    /// </summary>
    public override void Reset()
    {
        throw new NotSupportedException();
    }
}

/// <summary>
/// Codec that builds its right table first and then derives the left table from it, using AND, XOR,
/// OR and division against LookupData.Grid.
/// </summary>
internal sealed class XorTableCodec : CodecBase
{
    internal XorTableCodec(string text) : base(text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);

        byte[] reversed = Encoding.ASCII.GetBytes(text);
        Array.Reverse(reversed, 0, reversed.Length);

        // The right table is filled in a full pass before the left table because every left entry
        // reads the finished right entry at the same index.
        for (int i = 0; i < GetLeftTable().Length; i++)
        {
            // In C#, & binds tighter than ^, so this is (Grid[0,i] AND reversed byte) XOR
            // Grid[1,i].
            GetRightTable()[i] = (byte) (LookupData.Grid[0, i] & reversed[i] ^ LookupData.Grid[1, i]);
        }

        for (int i = 0; i < GetRightTable().Length; i++)
        {
            // Division runs before OR, so the grid byte is divided by the forward key byte, ORed
            // with the reversed byte, and the result is XORed onto the right entry.
            GetLeftTable()[i] = (byte) (GetRightTable()[i] ^ (LookupData.Grid[1, i] / bytes[i] | reversed[i]));
        }
    }

    internal override char DecodeLeft(string text, int index)
    {
        // The input character is shifted by the right entry minus the middle entry before the XOR,
        // so the middle table must be populated for this index too.
        return (char) (GetLeftTable()[index] ^ (text[index] + GetRightTable()[index] - GetMiddleTable()[index]));
    }

    internal override char DecodeRight(string text, int index)
    {
        return (char) (GetRightTable()[index] | LookupData.Grid[1, index]);
    }

    internal override char DecodeMiddle(string text, int index)
    {
        char result = '0';
        if (index % 3 == 0)
        {
            result = (char) (GetRightTable()[index] | LookupData.Grid[1, index]);
        }
        else
        {
            result = (char) (GetRightTable()[index] | LookupData.Grid[1, index]);
        }

        return result;
    }

    internal override CodecBase Create(string text)
    {
        return new XorTableCodec(text);
    }
}

internal sealed partial class PagedTextExtractor : TextLines
{
    private readonly ZenbeMex.Layout.LayoutCollector collector;

    private readonly Dictionary<int, string> pageTexts;

    /// <summary>
    /// Runs the visitor over the whole document first, then builds one string per layout page;
    /// pages that gathered no text become empty strings.
    /// </summary>
    public PagedTextExtractor(ZenbeMex.Document document, ZenbeMex.Layout.LayoutCollector coll)
    {
        collector = coll;

        pageTexts = new Dictionary<int, string>();

        ZenbeMex.DocumentVisitor visitor = new PageBreakVisitor(this);

        // The visitor fills pageTexts through its owner, so that dictionary must exist before
        // Accept is called.
        document.Accept(visitor);

        List<string> pages = new List<string>();

        // Layout pages count from 1, so with PageCount 3 and text only for pages 1 and 3 the list
        // is [text1, "", text3].
        for (int i = 1; i <= coll.Document.PageCount; i++)
        {
            pages.Add(pageTexts.ContainsKey(i) ? pageTexts[i] : string.Empty);
        }

        Initialize(pages);
    }

    private sealed partial class PageBreakVisitor : PlainTextVisitor
    {
        /// <summary>
        /// Back-reference used to reach the owner's layout collector.
        /// </summary>
        private readonly PagedTextExtractor owner;

        /// <summary>
        /// Null until the first body run is visited; paragraph starts only compare against it once
        /// a run has set it.
        /// </summary>
        private int? currentPage;

        private string pageText;

        /// <summary>
        /// True between a footnote's start and end, so footnote paragraphs and runs neither change
        /// the page nor cause a flush.
        /// </summary>
        private bool inFootnote;

        public PageBreakVisitor(PagedTextExtractor par1)
        {
            owner = par1;
            currentPage = null;
            pageText = null;
            inFootnote = false;
        }

        public override ZenbeMex.VisitorAction VisitFootnoteStart(ZenbeMex.Notes.Footnote note)
        {
            inFootnote = true;

            return base.VisitFootnoteStart(note);
        }

        public override ZenbeMex.VisitorAction VisitFootnoteEnd(ZenbeMex.Notes.Footnote note)
        {
            inFootnote = false;
            return base.VisitFootnoteEnd(note);
        }

        public override ZenbeMex.VisitorAction VisitParagraphStart(ZenbeMex.Paragraph par)
        {
            // Empty paragraphs are skipped because they add no text that needs a page.
            if (par.Count == 0 || inFootnote)
            {
                return base.VisitParagraphStart(par);
            }

            int startPageIndex = owner.collector.GetStartPageIndex(par);
            // A paragraph that starts on a new page flushes the text collected so far before its
            // runs are visited.
            if (currentPage != null)
            {
                if (startPageIndex != currentPage.Value)
                {
                    FlushPage();
                    currentPage = startPageIndex;
                }
            }

            return base.VisitParagraphStart(par);
        }

        public override ZenbeMex.VisitorAction VisitRun(ZenbeMex.Run run)
        {
            if (inFootnote)
            {
                return base.VisitRun(run);
            }

            // Each run's own start page is checked, so a paragraph that crosses a page boundary is
            // split at the run where the page changes.
            int startPageIndex = owner.collector.GetStartPageIndex(run);
            if (currentPage != null)
            {
                if (startPageIndex != currentPage.Value)
                {
                    FlushPage();
                }
            }

            // Set after the possible flush so the text collected before the flush keeps the old
            // page number.
            currentPage = startPageIndex;

            return base.VisitRun(run);
        }

        public override ZenbeMex.VisitorAction VisitSectionEnd(ZenbeMex.Section section)
        {
            // Only the last section forces a final flush, which sends the text of the last page
            // out of the visitor.
            if (section.NextSibling == null)
            {
                FlushPage();
            }

            return base.VisitSectionEnd(section);
        }
    }
}

/// <summary>
/// Operand holding a ulong; conversions from other kinds use C# casts, so they follow the
/// language's conversion rules rather than range checks.
/// </summary>
internal sealed class UnsignedLongValue : OperandBase
{
    private ulong storedValue;

    public ulong GetValue5()
    {
        return storedValue;
    }

    public void SetValue(ulong value)
    {
        storedValue = value;
    }

    public override object GetValue()
    {
        return GetValue5();
    }

    /// <summary>
    /// short, int, long, float and double use casts; every other type, such as byte, uint or
    /// string, goes through Convert.ToUInt64.
    /// </summary>
    public override void SetValue(object value)
    {
        switch (value)
        {
        case short shortValue:
            SetValue((ulong) shortValue);
            break;
        case int intValue:
            SetValue((ulong) intValue);
            break;
        case long longValue:
            SetValue((ulong) longValue);
            break;
        case float floatValue:
            SetValue((ulong) floatValue);
            break;
        case double doubleValue:
            SetValue((ulong) doubleValue);
            break;
        // Convert.ToUInt64 throws OverflowException for negative values and FormatException for
        // strings it cannot parse.
        default:
            SetValue(Convert.ToUInt64(value));
            break;
        }
    }

    public override OperandBase Clone()
    {
        UnsignedLongValue clone = new UnsignedLongValue
        {
            storedValue = storedValue
        };
        clone.ApplyFlags(GetFlags());
        return clone;
    }

    /// <summary>
    /// Copies the source operand's flags and then its value converted to ulong, picking the source
    /// type from GetKind; returns this so calls can be chained.
    /// </summary>
    public override OperandBase Assign(OperandBase param)
    {
        // Flags are applied before the switch, so they are already changed when an unsupported
        // kind throws.
        ApplyFlags(param.GetFlags());
        switch (param.GetKind())
        {
        case OperandKind.Boolean:
            // A true flag becomes 1 and a false flag becomes 0.
            storedValue = Convert.ToByte(((BoolValue) param).GetFlag());
            break;
        case OperandKind.Byte:
            storedValue = (ulong) ((ByteValue) param).ByteValue2();
            break;
        case OperandKind.Int16:
            storedValue = (ulong) ((Int16Value) param).GetValue6();
            break;
        case OperandKind.Int32:
            storedValue = (ulong) ((CountedItem) param).GetCount();
            break;
        case OperandKind.SByte:
            storedValue = (ulong) ((SByteValue) param).GetSByte();
            break;
        case OperandKind.UInt16:
            storedValue = (ulong) ((UInt16Value) param).Value2();
            break;
        case OperandKind.UInt32:
            storedValue = (ulong) ((UnsignedIntValue) param).GetValue4();
            break;
        case OperandKind.Int64:
            storedValue = (ulong) ((Int64Value) param).Value();
            break;
        case OperandKind.UInt64:
            storedValue = ((UnsignedLongValue) param).GetValue5();
            break;
        case OperandKind.Enum:
            storedValue = Convert.ToUInt64((object) ((EnumHolder) param).GetEnumValue());
            break;
        case OperandKind.Object:
            storedValue = Convert.ToUInt64(((ValueCell) param).GetValue3());
            break;
        case OperandKind.IntPtr:
            // The pointer goes through long first, so its signed value is what gets converted.
            storedValue = (ulong) (long) ((IntPtrOperand) param).GetPointer();
            break;
        case OperandKind.UIntPtr:
            storedValue = (ulong) ((Cell2) param).GetUnsignedPointer();
            break;
        case OperandKind.Single:
            storedValue = (ulong) ((FloatValue) param).GetFloatValue();
            break;
        case OperandKind.Double:
            storedValue = (ulong) ((FloatCell) param).GetDoubleValue();
            break;
        default:
            // A kind without a case here, such as Char, throws.
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}

internal sealed partial class SlideContentExtractor
{
    private readonly Presentation presentation;

    public SlideContentExtractor(Presentation slides)
    {
        presentation = slides;
    }

    public IList<PageTextArea> ExtractText(int? index, RegionSearchOptions optionsType)
    {
        List<PageTextArea> areas = new List<PageTextArea>();
        // A null index covers slides 0 to Count - 1, and a given index n passes n as both bounds,
        // so only that slide is read.
        IntRangeEnumerator pages = new IntRangeEnumerator(index ?? 0, index ?? presentation.Slides.Count - 1);
        TextAreaCollector collector = new TextAreaCollector(this);
        while (pages.MoveNext())
        {
            areas.AddRange(collector.Collect(pages.Current.Value, optionsType));
        }

        return areas;
    }

    public IList<PageImageArea> ExtractImages(int? index, PlacedBounds optionsType)
    {
        List<PageImageArea> images = new List<PageImageArea>();
        int first = index ?? 0;
        // With an empty presentation, last is -1 and the loop runs zero times, giving an empty
        // list.
        int last = index ?? presentation.Slides.Count - 1;
        for (int i = first; i <= last; i++)
        {
            images.AddRange(ExtractSlideImages(i, optionsType));
        }

        return images;
    }

    public IList<PageHyperlinkArea> ExtractHyperlinks(int? index, PlacedBounds optionsType)
    {
        List<PageHyperlinkArea> areas = new List<PageHyperlinkArea>();
        IntRangeEnumerator pages = new IntRangeEnumerator(index ?? 0, index ?? presentation.Slides.Count - 1);
        HyperlinkAreaCollector collector = new HyperlinkAreaCollector(this);
        while (pages.MoveNext())
        {
            areas.AddRange(collector.Collect(pages.Current.Value, optionsType));
        }

        return areas;
    }

    /// <summary>
    /// Builds one page descriptor from the slide index and the presentation-wide slide size, then
    /// adds each picture frame that passes the alignment test.
    /// </summary>
    private IList<PageImageArea> ExtractSlideImages(int index, PlacedBounds optionsType)
    {
        ISlide item = presentation.Slides[index];
        // The page number is the zero-based slide index as it stands.
        int pageNumber = index;
        GalnoRas.Parser.Data.Page page = new GalnoRas.Parser.Data.Page(pageNumber, new Size(presentation.SlideSize.Size.Width, presentation.SlideSize.Size.Height));
        List<PageImageArea> images = new List<PageImageArea>();

        for (int i = 0; i < item.Shapes.Count; i++)
        {
            IShape shape = item.Shapes[i];
            // Only PictureFrame shapes are read; text boxes, groups and other shapes are skipped
            // here.
            if (!(shape is PictureFrame picture))
            {
                continue;
            }

            GalnoRas.Parser.Data.Rectangle rectangle = GetShapeRectangle(shape);
            // Shapes whose X, Y, width and height fail DocumentUtilities.IsHorizontallyAligned
            // against the options are dropped.
            if (!DocumentUtilities.IsHorizontallyAligned(rectangle, optionsType))
            {
                continue;
            }

            // The memory stream is disposed when the block ends, so the area keeps only what
            // NormalizeStream returns for it.
            using (Stream stream = DocumentUtilities.ToMemoryStream(picture.PictureFormat.Picture.Image.BinaryData))
            {
                // The file type is found from the image's ContentType string, and the frame's
                // rotation is kept on the area.
                PageImageArea area = new PageImageArea(StreamHelpers.NormalizeStream(stream),
                    FormatDetector.Instance.GetFileTypeByName(picture.PictureFormat.Picture.Image.ContentType), picture.Rotation,
                    page, rectangle);

                images.Add(area);
            }
        }

        return images;
    }

    private static GalnoRas.Parser.Data.Rectangle GetShapeRectangle(IShape shape)
    {
        return new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(shape.X, shape.Y), new Size(shape.Width, shape.Height));
    }

    /// <summary>
    /// Shared state for the per-slide collectors: the owning extractor, an origin that starts at
    /// (0, 0), the current page and the options.
    /// </summary>
    private abstract class PageCollectorBase
    {
        protected readonly SlideContentExtractor owner;

        protected double originX;

        protected double originY;

        protected GalnoRas.Parser.Data.Page currentPage;

        protected PlacedBounds options;
        protected PageCollectorBase(SlideContentExtractor owner)
        {
            this.owner = owner;
            originX = 0d;
            originY = 0d;
        }

        protected abstract void ProcessTextFrame(ITextFrame frame);
    }

    private sealed partial class TextAreaCollector : PageCollectorBase
    {
        private readonly List<PageTextArea> textAreas;
        public TextAreaCollector(SlideContentExtractor owner) : base(owner)
        {
            textAreas = new List<PageTextArea>();
        }
    }

    private sealed partial class HyperlinkAreaCollector : PageCollectorBase
    {
        private readonly List<PageHyperlinkArea> hyperlinkAreas;
        public HyperlinkAreaCollector(SlideContentExtractor owner) : base(owner)
        {
            hyperlinkAreas = new List<PageHyperlinkArea>();
        }
    }
}

/// <summary>
/// Pairs a key with its salt; both arrays are stored as passed in, without copying.
/// </summary>
internal sealed class KeyMaterial
{
    internal byte[] Key;

    internal byte[] Salt;

    internal KeyMaterial(byte[] key, byte[] salt)
    {
        Key = key;
        Salt = salt;
    }
}

/// <summary>
/// Container reader over a 7-Zip archive: LoadItems lists the file entries and keeps a lookup that
/// OpenItemStream uses to open each entry with the stored password.
/// </summary>
internal sealed class SevenZipContainer : ContainerReader
{
    private SevenZipArchive archive;

    private readonly string password;

    private readonly Dictionary<string, SevenZipArchiveEntry> entries;

    public SevenZipContainer(Stream stream, GalnoRas.Parser.Options.LoadOptions options, ByteCounter parsingState) : base(parsingState)
    {
        entries = new Dictionary<string, SevenZipArchiveEntry>();
        // The password is kept as null when options or its Password is null, and OpenItemStream
        // passes it as it is.
        password = options?.Password;

        stream.Position = 0L;
        // The archive itself gets an empty string in place of a null password.
        string archivePassword = password ?? string.Empty;
        archive = new SevenZipArchive(StreamHelpers.NormalizeStream(stream), archivePassword);
        Singleton<Utf8Encoder>.GetInstance().CompareEncoded(archive, true, string.Empty);
    }

    /// <summary>
    /// Probes with an empty password: an archive whose first entry is an encrypted entry counts as
    /// encrypted, and an empty archive counts as not encrypted.
    /// </summary>
    public static bool IsEncryptedArchive(Stream stream)
    {
        try
        {
            stream.Position = 0L;
            using (SevenZipArchive probe = new SevenZipArchive(StreamHelpers.NormalizeStream(stream), string.Empty))
            {
                return (probe.Entries.Count != 0) && probe.Entries[0] is SevenZipArchiveEntryEncrypted;
            }
        }
        catch (InvalidDataException)
        {
            // Unreadable data with an empty password is taken as a sign of encryption.
            return true;
        }
        catch (IOException)
        {
            // Other I/O errors report the archive as not encrypted, and exceptions of any other
            // type propagate to the caller.
            return false;
        }
    }

    protected override void Release(bool disposing)
    {
        // The reference is cleared after disposal, so a second Release call does nothing.
        if (disposing && archive != null)
        {
            archive.Dispose();
            archive = null;
        }
    }

    protected override IList<ContainerItem> LoadItems()
    {
        List<ContainerItem> items = new List<ContainerItem>();
        entries.Clear();

        foreach (SevenZipArchiveEntry entry in archive.Entries)
        {
            if (entry.IsDirectory)
            {
                continue;
            }

            List<MetadataItem> metadata = new List<MetadataItem>();

            // UncompressedSize is a ulong, so it is capped at long.MaxValue before the cast to
            // avoid a negative size.
            ContainerItem item =
                new ContainerItem(this, entry.Name, (long) Math.Min((ulong) long.MaxValue, entry.UncompressedSize), metadata);
            items.Add(item);
            // Keys are upper-cased invariantly, so names that differ only in case share one key
            // and the later entry replaces the earlier one.
            string key = item.FilePath.ToUpperInvariant();
            entries[key] = entry;
        }

        return new ReadOnlyCollection<ContainerItem>(items);
    }

    protected override Stream OpenItemStream(string path)
    {
        // The path must match a key stored by LoadItems exactly; the dictionary throws
        // KeyNotFoundException otherwise.
        Stream stream = entries[path].Open(password);
        return stream;
    }
}

/// <summary>
/// Operand holding a short; wider values are narrowed by C# casts, which keep only the low 16 bits
/// of integer sources.
/// </summary>
internal sealed class Int16Value : OperandBase
{
    private short storedValue;

    public short GetValue6()
    {
        return storedValue;
    }

    public void SetValue(short value)
    {
        storedValue = value;
    }

    public override object GetValue()
    {
        return GetValue6();
    }

    /// <summary>
    /// A short itself has no case and reaches Convert.ToInt16, which returns it unchanged.
    /// </summary>
    public override void SetValue(object value)
    {
        switch (value)
        {
        case int intValue:
            // In an unchecked context, 70000 narrows to 70000 - 65536 = 4464.
            SetValue((short) intValue);
            break;
        case long longValue:
            SetValue((short) longValue);
            break;
        case ushort ushortValue:
            SetValue((short) ushortValue);
            break;
        case uint uintValue:
            SetValue((short) uintValue);
            break;
        case ulong ulongValue:
            SetValue((short) ulongValue);
            break;
        case float floatValue:
            SetValue((short) floatValue);
            break;
        case double doubleValue:
            SetValue((short) doubleValue);
            break;
        default:
            // Convert.ToInt16 throws OverflowException outside -32768 to 32767 instead of
            // wrapping.
            SetValue(Convert.ToInt16(value));
            break;
        }
    }

    public override OperandBase Clone()
    {
        Int16Value clone = new Int16Value
        {
            storedValue = storedValue
        };
        clone.ApplyFlags(GetFlags());
        return clone;
    }

    /// <summary>
    /// Copies flags, then narrows the source value to short according to its kind; UIntPtr and
    /// other kinds without a case throw.
    /// </summary>
    public override OperandBase Assign(OperandBase param)
    {
        ApplyFlags(param.GetFlags());
        switch (param.GetKind())
        {
        case OperandKind.Boolean:
            storedValue = (short) Convert.ToByte(((BoolValue) param).GetFlag());
            break;
        case OperandKind.Byte:
            storedValue = (short) ((ByteValue) param).ByteValue2();
            break;
        case OperandKind.SByte:
            storedValue = (short) ((SByteValue) param).GetSByte();
            break;
        case OperandKind.Int16:
            storedValue = ((Int16Value) param).GetValue6();
            break;
        case OperandKind.Int32:
            storedValue = (short) ((CountedItem) param).GetCount();
            break;
        case OperandKind.Int64:
            storedValue = (short) ((Int64Value) param).Value();
            break;
        case OperandKind.Enum:
            storedValue = Convert.ToInt16((object) ((EnumHolder) param).GetEnumValue());
            break;
        case OperandKind.UInt16:
            storedValue = (short) ((UInt16Value) param).Value2();
            break;
        case OperandKind.UInt32:
            storedValue = (short) ((UnsignedIntValue) param).GetValue4();
            break;
        case OperandKind.UInt64:
            storedValue = (short) ((UnsignedLongValue) param).GetValue5();
            break;
        case OperandKind.Double:
            storedValue = (short) ((FloatCell) param).GetDoubleValue();
            break;
        case OperandKind.Single:
            storedValue = (short) ((FloatValue) param).GetFloatValue();
            break;
        case OperandKind.IntPtr:
            // The pointer is narrowed to int first and then to short.
            storedValue = (short) (int) ((IntPtrOperand) param).GetPointer();
            break;
        case OperandKind.Object:
            storedValue = Convert.ToInt16(((ValueCell) param).GetValue3());
            break;
        default:
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
