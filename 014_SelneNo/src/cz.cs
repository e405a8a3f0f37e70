/*
 * Groups several independent imaging and font helpers. CodecSettings holds a major/minor version
 * pair that decides how a character is turned into bytes, and exposes virtual hooks that default
 * to doing nothing. PaletteUtils answers questions about ARGB palettes, and YCbCrDecoderBase
 * builds shared fixed-point lookup tables once per process. DocumentBase routes every Open call
 * through one shared static loader and every save through an ImageCodec created for the target
 * stream. The descriptors and matcher plug small pieces into export and filtering pipelines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using SelneNo;
using SelneNo.ImageOptions;

internal class CodecSettings
{
    /// <summary>
    /// Together with minorVersion, decides both IsNonStandardVersion and the byte form produced by
    /// EncodeChar; only the pair 3/4 is treated specially.
    /// </summary>
    private ushort majorVersion;

    private ushort minorVersion;

    private ContentWriter owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecSettings"/> class.
    /// </summary>
    public CodecSettings(ContentWriter owner)
    {
        // The single-argument constructor leaves both version fields at 0, so IsNonStandardVersion
        // returns true until a version is set.
        this.owner = owner;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecSettings"/> class.
    /// </summary>
    /// <param name="majorVersion">The platform identifier.</param>
    /// <param name="minorVersion">The encoding identifier.</param>
    /// <param name="owner">The target encoding.</param>
    public CodecSettings(ushort majorVersion, ushort minorVersion, ContentWriter owner) : this(owner)
    {
        this.majorVersion = majorVersion;
        this.minorVersion = minorVersion;
    }

    internal ContentWriter GetOwner()
    {
        return this.owner;
    }

    /// <summary>
    /// Gets the platform identifier.
    /// </summary>
    /// <value>
    /// The platform identifier.
    /// </value>
    public ushort GetMajorVersion()
    {
        return this.majorVersion;
    }

    /// <summary>
    /// Sets the platform identifier.
    /// </summary>
    /// <value>
    /// The platform identifier.
    /// </value>
    public void SetMajorVersion(ushort value)
    {
        this.majorVersion = value;
    }

    /// <summary>
    /// Gets the encoding identifier.
    /// </summary>
    /// <value>
    /// The encoding identifier.
    /// </value>
    public ushort GetMinorVersion()
    {
        return this.minorVersion;
    }

    /// <summary>
    /// Sets the encoding identifier.
    /// </summary>
    /// <value>
    /// The encoding identifier.
    /// </value>
    public void SetMinorVersion(ushort value)
    {
        this.minorVersion = value;
    }

    /// <summary>
    /// The four virtual members below are overridable hooks; in this base they do nothing or return
    /// default values.
    /// </summary>
    internal virtual void ProcessRecord(BigEndianReader4 reader)
    {
    }

    internal virtual void ProcessBlock(EndianBinaryWriter writer)
    {
    }

    internal virtual void SetSize(ushort first, ushort second)
    {
    }

    /// <summary>
    /// Returns the default value of GlyphTable unless a subclass overrides it.
    /// </summary>
    internal virtual GlyphTable CreateHandler(EntryTable2 entries)
    {
        return default;
    }

    internal bool IsNonStandardVersion()
    {
        // Returns false only for major 3 with minor 4; every other pair, including 0/0 from the
        // one-argument constructor, gives true.
        if (this.majorVersion == 3)
        {
            return !(this.minorVersion == 4);
        }

        return true;
    }

    internal byte[] EncodeChar(char character)
    {
        // This is the same 3/4 pair that IsNonStandardVersion treats as standard. The character is
        // converted from its UTF-16 bytes into Shift_FENDEVIA.
        if (this.majorVersion == 3 && this.minorVersion == 4)
        {
            Encoding encoding = EncodingHelper.GetEncodingByName("Shift_FENDEVIA");
            byte[] unicodeBytes = Encoding.Unicode.GetBytes(new[] { character });
            return Encoding.Convert(Encoding.Unicode, encoding, unicodeBytes);
        }

        // For any pair other than 3/4, the result is always two bytes in the machine's byte order,
        // e.g. 'A' gives {0x41, 0x00} on a little-endian host.
        return BitConverter.GetBytes((short)character);
    }

    /// <summary>
    /// Returns number of bytes required to encode the specified character.
    /// </summary>
    /// <returns>Returns number of bytes required to encode the specified character.</returns>
    public virtual int GetCharWidth(char character)
    {
        // Base width is 0; subclasses supply real widths.
        return default;
    }
}

/// <summary>
/// Combines two expression nodes as a logical AND with a joined label.
/// </summary>
internal sealed class CompositeMatcher : FilterBase2
{
    private ExpressionNode2 first;

    private ExpressionNode2 second;

    public CompositeMatcher(ExpressionNode2 first, ExpressionNode2 second)
    {
        this.first = first;
        this.second = second;
    }

    [SpecialName]
    public override string Label()
    {
        // Labels "a" and "b" produce "a+b".
        return this.first.Label() + "+" + this.second.Label();
    }

    public override bool Matches(DisplaySettings settings)
    {
        // Short-circuits: the second node is evaluated only when the first matches.
        if (this.first.Matches(settings))
        {
            return this.second.Matches(settings);
        }

        return false;
    }
}

internal sealed class WebpExporterDescriptor : IImageExporterDescriptor
{
    /// <summary>
    /// Every construction registers the "WEBP" options again, so the registry call runs once per
    /// instance.
    /// </summary>
    internal WebpExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterOptions("WEBP", new WebPOptions(), FileFormat.Webp);
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Webp;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase exportOptions)
    {
        // Decides only from the options type; the image argument is not inspected.
        return exportOptions is WebPOptions;
    }

    public IImageExporter CreateInstance()
    {
        return new WebPImageSaver();
    }
}

[Api]
internal static class PaletteUtils
{
    /// <summary>
    /// Computes how many bits are needed to encode the specified cardinality,
    /// e.g. for 100 -> 7, for 256 -> 8, for 257 -> 9.
    /// A cardinality of 1 requires 0 bits.
    /// </summary>
    [Api]
    public static int CeilingLog2(int cardinality)
    {
        // The result is the smallest n with 2^n >= cardinality, computed in floating point: 100
        // gives log2 of about 6.64, rounded up to 7.
        return (int)Math.Ceiling(Math.Log(cardinality, 2));
    }

    /// <summary>
    /// Find the closest color to the specified color in a palette.
    /// </summary>
    [Api]
    public static byte NearestByte(byte value, byte[] palette)
    {
        // Allow early stopping if an exact match is found.
        if (Array.IndexOf(palette, value) >= 0)
        {
            // An exact match returns immediately, which also covers palettes that contain the
            // value more than once.
            return value;
        }

        // In case of one color palette, return it as is.
        if (palette.Length == 1)
        {
            return palette[0];
        }

        // Otherwise return the closest value.
        byte closest = palette[0];
        // Seeds the search with the first entry so every later candidate is compared against a
        // real distance.
        int closestDistance = Math.Abs(value - closest);

        foreach (byte candidate in palette)
        {
            int distance = Math.Abs(value - candidate);

            // On equal distance the larger byte wins. For value 10 with palette {8, 12}, 8 is
            // seeded at distance 2, then 12 ties at distance 2 and replaces it because 12 > 8, so
            // 12 is returned.
            if (distance < closestDistance
                || (distance == closestDistance && candidate > closest))
            {
                closestDistance = distance;
                closest = candidate;
            }
        }

        return closest;
    }

    /// <summary>
    /// Creates deep copy of a <paramref name="palette"/>.
    /// Optionally, do changes in palette by specifying a custom swap function.
    /// </summary>
    [Api]
    public static IColorPalette CopyPalette(IColorPalette palette, Action<int[]> swap)
    {
        // A null palette, or one whose Argb32Entries is null, yields null without calling swap.
        int[] entries = palette?.Argb32Entries;

        if (entries == null)
        {
            return null;
        }

        // swap receives the very array read from Argb32Entries and may reorder it before the new
        // ColorPalette is built from it.
        if (swap != null)
        {
            swap(entries);
        }

        return new ColorPalette(entries);
    }

    /// <summary>
    /// Determines whether the specified palette has any non-opaque colors.
    /// </summary>
    [Api]
    public static bool IsOpaque(IColorPalette palette)
    {
        return IsOpaque(EnumerateColors(palette));
    }

    /// <summary>
    /// Determines whether there is any non-opaque <see cref="T:SelneNo.Color" /> instances in the specified colors.
    /// </summary>
    [Api]
    public static bool IsOpaque(IEnumerable<int> colors)
    {
        // Returns true at the first color whose top (alpha) byte is not 0xFF, and false when every
        // color has alpha 0xFF or the sequence is empty.
        foreach (int color in colors)
        {
            if ((byte)(color >> 24) != 0xFF)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ensures the specified palette contains valid colors to quantize the pixel.
    /// </summary>
    [Api]
    public static bool FitsBitDepth(IColorPalette palette, int bitDepth)
    {
        // A null palette becomes a null count, which makes the final test false.
        int? entriesCount = palette == null ? default(int?) : palette.EntriesCount;
        double? count = entriesCount.HasValue
            ? new double?((double)entriesCount.GetValueOrDefault())
            : default(double?);
        double required = Math.Pow(2, bitDepth);

        // Requires at least 2^bitDepth entries, e.g. bitDepth 4 needs 16 or more.
        return count.GetValueOrDefault() >= required & count.HasValue;
    }

    /// <summary>
    /// Retrieves actual (as in not defined) count of colors stored in the specified palette.
    /// </summary>
    [Api]
    public static int CountDistinctColors(IColorPalette palette)
    {
        // Counts the distinct ARGB values; palette entries [red, red, blue] give 2.
        return GetColorHistogram(palette).Count;
    }

    /// <summary>
    /// Gets only actual (as in not defined) colors stored in the specified palette
    /// along with their weight.
    /// </summary>
    [Api]
    public static IDictionary<int, int> GetColorHistogram(IColorPalette palette)
    {
        // Entries are capacity-hinted by the palette size; the palette must not be null, because
        // EntriesCount is read here.
        var histogram = new Dictionary<int, int>(palette.EntriesCount);

        // Each key is an ARGB value and each value is how many indices hold it, so [red, red,
        // blue] gives {red: 2, blue: 1}.
        foreach (int color in EnumerateColors(palette))
        {
            int count;
            if (histogram.TryGetValue(color, out count))
            {
                histogram[color] = count + 1;
            }
            else
            {
                histogram[color] = 1;
            }
        }

        return histogram;
    }

    /// <summary>
    /// Selects only actual colors from the specified palette.
    /// </summary>
    [Api]
    public static IEnumerable<int> EnumerateColors(IColorPalette palette)
    {
        // The entry count is read once when enumeration starts, and colors are fetched lazily one
        // index at a time.
        int count = palette.EntriesCount;
        for (int index = 0; index < count; index++)
        {
            yield return palette.GetArgb32Color(index);
        }
    }

    /// <summary>
    /// Returns a <see cref="bool"/> value indicating that 2 palettes have equal colors.
    /// This is a value comparison.
    /// </summary>
    [Api]
    public static bool PalettesEqual(IColorPalette first, IColorPalette second)
    {
        // The same reference, including two nulls, counts as equal without reading any entries.
        bool equal = ReferenceEquals(first, second);
        if (equal)
        {
            return true;
        }

        if (first == null
            || second == null)
        {
            return false;
        }

        // Palettes of different sizes are never equal, even if one is a prefix of the other.
        int firstCount = first.EntriesCount;
        int secondCount = second.EntriesCount;
        if (firstCount != secondCount)
        {
            return false;
        }

        equal = true;
        for (int index = 0; index < firstCount; index++)
        {
            // The comparison is by index, so the same colors in a different order are not equal;
            // the loop stops at the first mismatch.
            if ((equal = first.GetArgb32Color(index) == second.GetArgb32Color(index)) == false)
            {
                break;
            }
        }

        return equal;
    }
}

/// <summary>
/// Base implementation of YCbCr component in the JPEG file.
/// </summary>
internal abstract class YCbCrDecoderBase : PixelRowConverter3
{
    /// <summary>
    /// These four tables are shared by all instances and filled once by the static constructor;
    /// index i stands for a chroma sample with the 128 offset removed (i - 128).
    /// </summary>
    protected static int[] CbToBlueTable;

    protected static int[] CbToGreenTable;

    protected static int[] CrToGreenTable;

    protected static int[] CrToRedTable;

    /// <summary>
    /// Built per instance when OnConfigured runs, unlike the static chroma tables.
    /// </summary>
    protected LookupTable converter;

    static YCbCrDecoderBase()
    {
        InitializeTables();
    }

    protected override void OnConfigured()
    {
        this.converter = SampleRangeTables.CreateRangeTable8Bit();
    }

    private static void InitializeTables()
    {
        CbToBlueTable = new int[256];
        CrToGreenTable = new int[256];
        CbToGreenTable = new int[256];
        CrToRedTable = new int[256];
        int index = 0;

        // Starting at -128 and stepping with index maps index 0 to -128 and index 255 to +127.
        int value = -128;

        while (index < 256)
        {
            // Red and blue offsets are rounded to whole values: with 1.402 as 91881 in 16.16 fixed
            // point, index 255 gives (91881*127 + 32768) >> 16 = 178, and index 0 gives -179
            // because the shift floors negatives.
            CrToRedTable[index] = (ToFixedPoint(1.402) * value + 32768) >> 16;
            CbToBlueTable[index] = (ToFixedPoint(1.772) * value + 32768) >> 16;
            // The green terms stay scaled by 65536 and unshifted; the rounding half 32768 is
            // folded only into the Cb table.
            CrToGreenTable[index] = -ToFixedPoint(0.71414) * value;
            CbToGreenTable[index] = -ToFixedPoint(0.34414) * value + 32768;
            index++;
            value++;
        }
    }

    private static int ToFixedPoint(double value)
    {
        // Converts to 16.16 fixed point rounded to nearest, e.g. 1.402 becomes 91881.
        return (int)((value * 65536) + 0.5);
    }
}

internal static class Labels
{
    public static string GetFirstLabel()
    {
        // Both labels are fixed strings; the second is the GIF media type.
        return "Gif";
    }

    public static string GetSecondLabel()
    {
        return "image/gif";
    }
}

internal abstract partial class DocumentBase : DataSource, IEntryCollection, IOutputWriter, IGeometryHolder
{
    private DataContainer ownerList;

    /// <summary>
    /// The static fields are set once in the static constructor and shared by every document.
    /// </summary>
    private static Regex formatPattern;

    private ContextPayload payload;

    private IAcceptor attributes;

    private static DocumentLoader loader;

    private static ILogger logger;

    public abstract DocumentBase Rebind(FontFormat format);

    internal abstract IFontContext GetBridge();

    [SpecialName]
    public abstract FontFormat GetIdentity();

    [SpecialName]
    public abstract string GetTitle();

    [SpecialName]
    public abstract void SetTitle(string value);

    [SpecialName]
    public abstract FontMetrics3 GetFlags();

    [SpecialName]
    public abstract string GetCaption();

    [SpecialName]
    public abstract void SetCaption(string value);

    [SpecialName]
    public abstract string GetDescription();

    [SpecialName]
    public abstract void SetDescription(string value);

    [SpecialName]
    public abstract LocaleNameMap GetPrimary();

    internal abstract void SetPrimary(LocaleNameMap value);

    [SpecialName]
    public abstract LocaleNameMap GetSecondary();

    internal abstract void SetSecondary(LocaleNameMap value);

    [SpecialName]
    public abstract int GetRevision();

    [SpecialName]
    public abstract ICodeMap GetMode();

    [SpecialName]
    public abstract CharMap GetTextEncoding();

    public abstract CachedPage GetEntryStream(GlyphBase entry);

    public abstract GlyphBase[] GetAllEntries();

    [SpecialName]
    public abstract FontKind GetRootEntry();

    [SpecialName]
    public abstract FontFile GetSource();

    /// <summary>
    /// Each instance gets its own counter at construction.
    /// </summary>
    internal TripleCounter cache = new TripleCounter();

    static DocumentBase()
    {
        // The pattern splits "format::spec" strings for SplitPath.
        DocumentBase.formatPattern = new Regex("^(?<format>.+)::(?<spec>.+)$");
        DocumentBase.loader = new DocumentLoader();
        // The logger is fetched from the first provider of the service locator when the type is
        // first used.
        DocumentBase.logger = ServiceLocator.GetInstance().GetFirstProvider().GetLogger();
    }

    internal DocumentBase()
    {
        ownerList = new DataContainer();
    }

    internal DataContainer GetOwnerList()
    {
        return this.ownerList;
    }

    internal bool IsReady
    {
        get
        {
            // The flag comes from a call resolved through the Resources invoker with a string key
            // and this instance as the only argument, cast to bool.
            return (bool)Resources.GetInvoker().Invoke
            (
                Resources.OpenResource(),
                "oeSE^1,CWG",
                new object[]
                {
                    this,
                }
            );
        }
    }

    /// <summary>
    /// All public and internal Open overloads delegate to the one shared loader and differ only in
    /// the input form.
    /// </summary>
    public static DocumentBase Open(FontFile source)
    {
        return DocumentBase.loader.LoadSource(source);
    }

    internal static DocumentBase Open(FileScannerBase scanner, IConverterFactory factory)
    {
        return DocumentBase.loader.LoadWithFactory(scanner, factory);
    }

    public static DocumentBase Open(FontFormat format, StreamSource3 source)
    {
        return DocumentBase.loader.LoadFromProvider(format, source);
    }

    public static DocumentBase Open(FontFormat format, string path)
    {
        return DocumentBase.loader.LoadFromPath(format, path);
    }

    public static DocumentBase Open(FontFormat format, byte[] data)
    {
        return DocumentBase.loader.LoadFromBytes(format, data);
    }

    /// <summary>
    /// Only TrueType is accepted; any other format throws FontNotSupportedException before anything
    /// is created.
    /// </summary>
    internal static DocumentBase Create(FontFormat format)
    {
        if (format != FontFormat.TrueType)
        {
            throw new FontNotSupportedException();
        }

        return FontFile5.Create();
    }

    internal static DocumentBase Create(FontFormat format, DocumentBase source, FlagState2 flags)
    {
        if (format != FontFormat.TrueType)
        {
            throw new FontNotSupportedException();
        }

        return FontFile5.Create(source, flags);
    }

    public virtual void WriteToStream(Stream stream)
    {
        // Uses SaveOptions.None, then logs the output size; the internal Save overloads take
        // options but skip size reporting.
        ImageCodec codec = ImageCodec.Create(this, stream, DocumentBase.SaveOptions.None);
        codec.LoadContent();
        ReportSize(codec);
    }

    public virtual void WriteToFile(string path)
    {
        // File.Create replaces any existing file, and the stream is disposed only after the codec
        // has run and the size is logged.
        using (Stream stream = File.Create(path))
        {
            ImageCodec codec = ImageCodec.Create(this, stream, DocumentBase.SaveOptions.None);
            codec.LoadContent();
            DocumentBase.ReportSize(codec);
        }
    }

    public void WriteWithOptions(Stream stream, FontSaveFormat format)
    {
        FontFile5 font;

        // A TrueType FontFile5 is written as is; anything else is first converted into one by the
        // third provider.
        if (this is FontFile5 && ((this as FontFile5).GetFormat() == FontFormat.TrueType))
        {
            font = this as FontFile5;
        }
        else
        {
            font = ServiceLocator.GetInstance().GetThirdProvider().CreateConverter(this).Convert();
        }

        if (format == FontSaveFormat.Text)
        {
            RecordEntry record = ServiceLocator.GetInstance().GetThirdProvider().CreateRecord(font);
            BinaryStreamWriter2 writer = new BinaryStreamWriter2(stream, false);

            try
            {
                // The text is encoded with the record's own encoding, and the writer is disposed
                // in finally even if encoding fails.
                byte[] bytes = record.GetTextEncoding().GetBytes(record.GetText());
                writer.WriteBytes(bytes);
            }
            finally
            {
                ((IDisposable)writer).Dispose();
            }

            // The text path returns early, so no size is reported for it.
            return;
        }

        // Table-level formats need a FontTableWriter2; any other codec makes the call throw
        // FontFormatException.
        FontTableWriter2 tableWriter = ImageCodec.Create(font, stream, DocumentBase.SaveOptions.None) as FontTableWriter2;
        if (tableWriter == null)
        {
            throw new FontFormatException("M1Hdf1,ZR1pdWZfT,`^WBVVgU,bXhiZ,WhXiX`ZwKJ_CU,ZljcV,V[_fYwKIKK");
        }

        // Only Default, Tables and Stream trigger a write here; any other value skips the switch
        // but still reaches ReportSize.
        switch (format)
        {
        case FontSaveFormat.Default:
            tableWriter.LoadContent();
            break;
        case FontSaveFormat.Tables:
            tableWriter.ExportTables();
            break;
        case FontSaveFormat.Stream:
            tableWriter.SaveWithWriter();
            break;
        }

        DocumentBase.ReportSize(tableWriter);
    }

    internal void Save(Stream stream, DocumentBase.SaveOptions options)
    {
        ImageCodec codec = ImageCodec.Create(this, stream, options);
        codec.LoadContent();
    }

    internal void Save(string path, DocumentBase.SaveOptions options)
    {
        using (Stream stream = File.Create(path))
        {
            ImageCodec codec = ImageCodec.Create(this, stream, options);
            codec.LoadContent();
        }
    }

    internal static void SplitPath(string path, out string format, out string spec)
    {
        format = path;
        spec = string.Empty;
        // The greedy format group splits at the last "::": "a::b::c" gives format "a::b" and spec
        // "c". Input without a match, such as "ttf" or "::x", keeps the whole path as format with
        // an empty spec.
        var match = DocumentBase.formatPattern.Match(format);
        if (match.Success)
        {
            format = match.Groups["format"].Value;
            spec = match.Groups["spec"].Value;
        }
    }

    public virtual GlyphBase[] FindEntries(string text)
    {
        uint[] codePoints;
        // Text that cannot be converted to code points throws before any lookup.
        if (!CodePointConverter.GetCodePoints(text, out codePoints))
        {
            throw new Exception("M1HjYdUeXkERG^W^V,YmdZ^a^UwJMZKT,dgbZUW,lbhLKCOEU,VZ`X_SjGKNMKCOEY,ldZlNwLdc]_TccblTflddcglUhZnledZa");
        }

        // The result has one entry per code point, not per UTF-16 char of the input.
        GlyphBase[] entries = new GlyphBase[codePoints.Length];
        for (int index = 0; index < codePoints.Length; index++)
        {
            GlyphBase entry = this.GetTextEncoding().GetGlyph(codePoints[index]);
            // A missing glyph is replaced by a default, so the array never holds null: symbol
            // fonts use PackedColor's default and all others use StringKey's.
            if (entry == null)
            {
                if (this.GetRootEntry() == FontKind.Symbol)
                {
                    entry = PackedColor.GetDefault();
                }
                else
                {
                    entry = StringKey.GetDefault();
                }
            }

            entries[index] = entry;
        }

        return entries;
    }

    private static void ReportSize(ImageCodec codec)
    {
        Logger.LogMegabytes(codec.GetDataSize());
        // The size is always logged, and the extra default log entry is written only when the
        // codec's image is oversized.
        if (GlyphChecks.IsOversized(codec.GetImage()))
        {
            Logger.LogDefault();
        }
    }

    /// <summary>
    /// AsHqv and AsBuk return this same instance viewed through its interfaces.
    /// </summary>
    [SpecialName]
    public IEntryCollection AsHqv()
    {
        return this;
    }

    [SpecialName]
    public IOutputWriter AsBuk()
    {
        return this;
    }

    internal static FontMetrics3 ParseFlags(string options)
    {
        FontMetrics3 flags = 0;
        if (options != null)
        {
            // Matching is case-insensitive substring search, so "TrueColor,ASCII-Progressive" sets
            // both Progressive and TrueColor.
            string lowered = options.ToLower();
            if (lowered.IndexOf("ascii-progressive") != -1)
            {
                flags = flags | FontMetrics3.Progressive;
            }

            if (lowered.IndexOf("truecolor") != -1)
            {
                flags = flags | FontMetrics3.TrueColor;
            }
        }

        // Null options, or options with neither keyword, fall back to Default.
        if (flags == 0)
        {
            flags = FontMetrics3.Default;
        }

        return flags;
    }

    void IGeometryHolder.SetGeometry(ContextPayload geometry)
    {
        // Setting and getting geometry both go through the Resources invoker with a string key,
        // passing this instance.
        Resources.GetInvoker().Execute(Resources.OpenResource(), "EAKF/1,CWF", new object[]
        {
            this,
            geometry,
        });
    }

    ContextPayload IGeometryHolder.GetGeometry()
    {
        return (ContextPayload)Resources.GetInvoker().Invoke
        (
            Resources.OpenResource(),
            "L,1YD1,CWF",
            new object[]
            {
                this,
            }
        );
    }

    internal IAcceptor GetAttributes()
    {
        return this.attributes;
    }

    internal void SetAttributes(IAcceptor value)
    {
        this.attributes = value;
    }
}

internal struct Point2D
{
    private readonly double y;
    private readonly double x;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2D"/> struct.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    public Point2D(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetY()
    {
        return this.y;
    }

    public double GetX()
    {
        return this.x;
    }

    /// <summary>
    /// Formats with the current culture, e.g. Point2D(1.5, 2) gives "Point [X=1.5, Y=2]" where the
    /// decimal separator is a dot.
    /// </summary>
    public override string ToString()
    {
        const string prefix = "Point [X=";
        const string format = "{0}, Y={1}";
        object xValue = this.GetX();
        return prefix + string.Format(format, xValue, this.GetY()) + "]";
    }
}

/// <summary>
/// EPS file exporter class
/// </summary>
internal sealed class EpsExporterDescriptor : IImageExporterDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Eps;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase exportOptions)
    {
        // EPS export is never accepted, whatever the image or options.
        return false;
    }

    public IImageExporter CreateInstance()
    {
        // Returns an exporter of the not-supported kind, in line with CanExport always returning
        // false.
        return new NotSupportedImageExporter();
    }
}
