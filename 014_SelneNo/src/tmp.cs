/*
 * Gathers small helpers used while reading and writing several image and document formats. Some
 * read record or chunk bytes into typed objects (EMF font records, CDR paths and fill matrices),
 * others pick a concrete codec or tag object from a kind or id, and some only hold state that a
 * decode passes along. The readers read from the stream's current position, so the caller must
 * place the stream at the start of the body before calling them. The only mutable static state is
 * the counter dictionaries in DebugTrace and the keyword registry in KeyResolver, which is built
 * once by its static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.InstanceFactory;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using SelneNo.ImageLoadOptions;
using Newtonsoft.Json;

internal sealed class KeyResolver : NamedValueReader
{
    /// <summary>
    /// Shared by every instance and filled once in the static constructor with seven
    /// keyword-to-value pairs; GetLookup hands out this same registry object.
    /// </summary>
    private static Registry<ValueBase> lookup;

    static KeyResolver()
    {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
        lookup.Add(StringDecoder.DecodeString(312697388), ValueCatalog.StandardProperties.Start);
        lookup.Add(StringDecoder.DecodeString(312697376), ValueCatalog.StandardProperties.End);
        lookup.Add(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        lookup.Add(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
        lookup.Add(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.Center);
        lookup.Add(StringDecoder.DecodeString(312700286), ValueCatalog.StandardProperties.Justify);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312675957);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.TextAlignLast;
    }

    public override bool IsEmptyAllowed()
    {
        return true;
    }

    /// <summary>
    /// The default is the Auto entry from ValueCatalog, which is also one of the values registered
    /// in the lookup.
    /// </summary>
    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
}

internal sealed class EmfExtCreateFontIndirectHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Swaps the caller's generic record for a typed font record through the ref parameter and
    /// always returns true. The font index is read first, then one of two log-font layouts.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfExtCreateFontIndirectW fontRecord = new EmfExtCreateFontIndirectW(record);
        fontRecord.IhFonts = reader.ReadInt32();
        EmfLogFont logFont;
        // Size counts the whole record, so subtracting 12 leaves the bytes after the type, size
        // and font-index fields. For example, a 104-byte record leaves 92 bytes and is read as a
        // plain log font, while a 400-byte record leaves 388 and takes the extended path.
        if (fontRecord.Size - 12 <= 320)
        {
            logFont = EmfLogFontSerializer.ReadLogFont(reader);
        }
        else
        {
            logFont = EmfLogFontExSerializer2.ReadLogFontEx(reader);
        }

        fontRecord.Elw = logFont;
        record = fontRecord;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfExtCreateFontIndirectW fontRecord = record as EmfExtCreateFontIndirectW;
        // The font index is written before the log font, in the same order ReadRecord reads them.
        writer.Write(fontRecord.IhFonts);
        EmfLogFont logFont = fontRecord.Elw;
        // The layout written is chosen from the runtime type of Elw, not from the record's Size,
        // so the output follows the object currently held.
        EmfLogFontEx logFontEx = logFont as EmfLogFontEx;
        if (logFontEx != null)
        {
            EmfLogFontExSerializer2.WriteLogFontEx(writer, logFontEx);
            return;
        }

        EmfLogFontSerializer.WriteLogFont(writer, logFont);
    }
}

internal sealed class TiffSByteTagCreator : ITiffTagCreator
{
    /// <summary>
    /// Each call returns a new signed-byte tag object carrying the given tag id; nothing is cached.
    /// </summary>
    public TiffDataType CreateInstance(ushort tagId)
    {
        return new TiffSByteType(tagId);
    }
}

/// <summary>
/// Every public method carries Conditional("DEBUG"), so calls to them are left out of builds where
/// DEBUG is not defined at the call site, and the dictionaries then stay empty.
/// </summary>
internal static class DebugTrace
{
    private static Dictionary<EmfRecordType, int> emfRecordCounts = new Dictionary<EmfRecordType, int>();
    private static Dictionary<EmfPlusRecordType, int> emfPlusRecordCounts = new Dictionary<EmfPlusRecordType, int>();
    /// <summary>
    /// Hit counts are kept apart from the plain counts above and are raised only through the
    /// CountEmf...Hit methods, so the two sets can differ for the same type.
    /// </summary>
    private static Dictionary<EmfRecordType, int> emfRecordHits = new Dictionary<EmfRecordType, int>();
    private static Dictionary<EmfPlusRecordType, int> emfPlusRecordHits = new Dictionary<EmfPlusRecordType, int>();
    /// <summary>
    /// Maps each category to its own name-to-count dictionary; SortedDictionary keeps the
    /// categories ordered by the default string comparer.
    /// </summary>
    private static SortedDictionary<string, Dictionary<string, int>> categoryCounts = new SortedDictionary<string, Dictionary<string, int>>();

    [Conditional("DEBUG")]
    public static void CountInCategory(string name, string category)
    {
        Dictionary<string, int> counts;
        // An inner dictionary is created only together with its first name, so none is ever empty.
        // Calling CountInCategory("a", "x") twice leaves categoryCounts["x"]["a"] at 2.
        if (categoryCounts.TryGetValue(category, out counts))
        {
            Increment(counts, name);
            return;
        }

        counts = new Dictionary<string, int>();
        Increment(counts, name);
        categoryCounts[category] = counts;
    }

    [Conditional("DEBUG")]
    public static void CountInCategory(bool condition, string name, string category)
    {
    }

    [Conditional("DEBUG")]
    public static void CountEmfRecord(EmfRecordType type)
    {
        Increment(emfRecordCounts, type);
    }

    [Conditional("DEBUG")]
    public static void CountEmfPlusRecord(EmfPlusRecordType type)
    {
        Increment(emfPlusRecordCounts, type);
    }

    [Conditional("DEBUG")]
    public static void CountEmfRecordHit(EmfRecordType type)
    {
        Increment(emfRecordHits, type);
    }

    [Conditional("DEBUG")]
    public static void CountEmfPlusRecordHit(EmfPlusRecordType type)
    {
        Increment(emfPlusRecordHits, type);
    }

    [Conditional("DEBUG")]
    public static void ResetCounts()
    {
        emfRecordCounts.Clear();
        emfPlusRecordCounts.Clear();
        emfRecordHits.Clear();
        emfPlusRecordHits.Clear();
    }

    [Conditional("DEBUG")]
    public static void ClearTrace()
    {
    }

    /// <summary>
    /// Sets a key not yet present to 1 and otherwise adds one. TryGetValue serves both as the
    /// presence test and the read.
    /// </summary>
    private static void Increment<TKey>(Dictionary<TKey, int> counts, TKey key)
    {
        int count;
        if (!counts.TryGetValue(key, out count))
        {
            counts[key] = 1;
        }
        else
        {
            counts[key] = count + 1;
        }
    }
}

internal sealed class CdrPathObjectReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int length)
    {
        // Objects of any other type are left untouched and nothing is read from the stream.
        CdrPathObject pathObject = cdrObject as CdrPathObject;
        if (pathObject == null)
        {
            return;
        }

        // Skips four bytes before the two 16-bit counts. Their sum is the total number of points
        // in the path.
        reader.GetStream().Seek(4L, SeekOrigin.Current);
        int pointCount = reader.ReadInt16() + reader.ReadInt16();
        // Each point takes two coordinates plus one type byte. At precision 16 that is 2*2+1 = 5
        // bytes; at any other precision it is 2*4+1 = 9.
        short pointSize = (short)(2 * (loader.Precision == 16 ? 2 : 4) + 1);
        // Remaining is measured before the 16-byte skip below, so those 16 bytes are taken off
        // first. With 61 bytes left at precision 16, (61-16)/5 = 9, so a stated count of 12 is cut
        // to 9. Fewer than 16 bytes gives no points at all.
        long remaining = reader.GetRemainingBytes();
        if (remaining < 16L)
        {
            pointCount = 0;
        }
        else if (pointCount > (remaining - 16L) / pointSize)
        {
            pointCount = (int)((remaining - 16L) / pointSize);
        }

        reader.GetStream().Seek(16L, SeekOrigin.Current);
        PointD[] points = new PointD[pointCount];
        byte[] pointTypes = new byte[pointCount];
        // All coordinate pairs come first and all type bytes follow, so the two loops must run in
        // this order. Index i of PointTypes belongs to Points[i].
        for (int i = 0; i < pointCount; i++)
        {
            points[i] = new PointD(reader.ReadScaledLength(loader.Precision), reader.ReadScaledLength(loader.Precision));
        }

        for (int i = 0; i < pointCount; i++)
        {
            pointTypes[i] = reader.ReadByteValue();
        }

        pathObject.PointTypes = pointTypes;
        pathObject.Points = points;
    }
}

internal sealed class NamedFieldFactory : FieldFactory
{
    protected override BoundedText CreateField(string name, FontSpec2 font, PostScriptContext context)
    {
        // The branch depends only on whether the first font entry exists. When it does, the glyph
        // is identified by a NamedCommand built from the name rather than by a position.
        ArrayValue encoding = font.GetValueAs(StringDecoder.DecodeString(312943090));
        object code;
        if (encoding != null)
        {
            code = new NamedCommand(name, false, false);
        }
        else
        {
            encoding = font.GetValueAs(StringDecoder.DecodeString(312942979));
            ArrayValue names = font.GetValueAs(StringDecoder.DecodeString(312647516));
            // Code stays -1 when no entry's Name matches, and otherwise becomes the first matching
            // index. For names [a, b, b] and name b, code is 1. Code is therefore either a boxed
            // int or a NamedCommand.
            code = -1;
            for (int i = 0; i < names.Length; i++)
            {
                if ((names[i] as NamedCommand).Name == name)
                {
                    code = i;
                    break;
                }
            }
        }

        return new OperandEmitter(font, code, encoding, name, '\0');
    }
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class SerializedEntryBase : ResourceBase
{
    /// <summary>
    /// Every subclass reports this same fixed code unless it overrides the method again.
    /// </summary>
    public override int GetFirstCode()
    {
        return 943868237;
    }
}

[Tag]
internal abstract class ChannelCodec
{
    /// <summary>
    /// Set only by the constructor and exposed read-only through MaxChannelCount.
    /// </summary>
    private int maxChannelCount;

    internal abstract int BlockCount();

    internal abstract int ChannelCount();

    internal abstract byte[] PrefixBytes();

    internal abstract byte[] SuffixBytes();

    internal abstract byte[][] ChannelTables();

    internal abstract void SetChannelData(byte[] data);

    protected abstract bool IsChannelSet(int channel);

    protected abstract int GetChannelLimit();

    public ChannelCodec(int maxChannelCount)
    {
        this.maxChannelCount = maxChannelCount;
    }

    public int MaxChannelCount
    {
        get { return maxChannelCount; }
    }

    /// <summary>
    /// Builds count separate 256-entry tables, each mapping byte i to itself. Because each table is
    /// its own array, changing one leaves the others unchanged; a count of 0 gives an empty outer
    /// array.
    /// </summary>
    internal static byte[][] CreateIdentityTables(int count)
    {
        byte[][] tables = new byte[count][];
        byte[] identity = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            identity[i] = (byte)i;
        }

        for (int i = 0; i < count; i++)
        {
            tables[i] = new byte[256];
            Array.Copy(identity, tables[i], 256);
        }

        return tables;
    }

    /// <summary>
    /// Checks whether one bit is set in value. TestBit(5, 2) gives 5 &amp; 4 == 4, which is true;
    /// TestBit(5, 1) gives 0, which is false.
    /// </summary>
    internal static bool TestBit(int value, int bit)
    {
        return (value & (byte)(1 << bit)) == (byte)(1 << bit);
    }

    /// <summary>
    /// Returns a new array with the prefix first and the suffix right after it. Prefix lengths 3
    /// and suffix length 2 give 5 bytes, with the suffix starting at index 3.
    /// </summary>
    internal byte[] JoinBuffers()
    {
        byte[] prefix = PrefixBytes();
        byte[] suffix = SuffixBytes();
        byte[] result = new byte[prefix.Length + suffix.Length];
        Array.Copy(prefix, 0, result, 0, prefix.Length);
        Array.Copy(suffix, 0, result, prefix.Length, suffix.Length);
        return result;
    }

    /// <summary>
    /// Sets bit i for each channel below GetChannelLimit() that IsChannelSet reports. The limit is
    /// re-read on every pass. With a limit of 3 and channels 0 and 2 set, the mask is 0b101 = 5.
    /// </summary>
    internal int BuildMask()
    {
        int mask = 0;
        for (int i = 0; i < GetChannelLimit(); i++)
        {
            if (IsChannelSet(i))
            {
                mask |= (byte)(1 << i);
            }
        }

        return mask;
    }
}

[Tag]
internal sealed class ColorPaletteMapper : PsdImageLoaderBase
{
    /// <summary>
    /// Ignores the palette and returns a new RowDecoder on every call.
    /// </summary>
    protected override IIntBlockWriter CreateBlockWriter(IColorPalette palette)
    {
        return new RowDecoder();
    }
}

internal sealed class JpegDecodeState
{
    /// <summary>
    /// Starts with empty Huffman and quantization table dictionaries keyed by integer. All other
    /// properties keep their defaults (null, false or 0) until the decoder sets them.
    /// </summary>
    public JpegDecodeState(JpegStreamReader rawDataReader)
    {
        EntropyTables = new Dictionary<int, HuffmanTable>();
        QTables = new Dictionary<int, JpegQuantTable>();
        RawDataReader = rawDataReader;
    }

    public Dictionary<int, HuffmanTable> EntropyTables { get; set; }

    public bool HasMultipleScans { get; set; }

    public MemoryStream IccProfile { get; set; }

    public bool IsProgressive { get; set; }

    public JpegFrameHeader JpegFrame { get; set; }

    public JpegLoadOptions JpegLoadOptions { get; set; }

    public JpegScan JpegScan { get; set; }

    public JpegLsPresetCodingParameters JpegLsPreset { get; set; }

    public int MCURowsPeriMCURow { get; set; }

    public int McusPerRow { get; set; }

    public int[][] ProgressionCoefs { get; set; }

    public Dictionary<int, JpegQuantTable> QTables { get; set; }

    public LookupTable RangeLimitTable { get; set; }

    public JpegStreamReader RawDataReader { get; set; }

    public int TotaliMCURows { get; set; }

    public int RestartsNumber { get; set; }
}

/// <summary>
/// With OptIn, only members marked JsonProperty are serialized, and that includes these private
/// fields.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ProcessingState
{
    [JsonProperty]
    private ProfileData internalData;

    [JsonProperty]
    private RawDecodingParams internalOutputParams;

    [JsonProperty]
    private RawImageInfo2 identifyData;

    [JsonProperty]
    private RawImageInfo unpackerData;

    [JsonProperty]
    private HistogramProfile outputData;

    /// <summary>
    /// Json.NET calls this constructor before filling fields, so any field missing from the JSON
    /// keeps the fresh object created here. The setters accept any value, including null.
    /// </summary>
    [JsonConstructor]
    public ProcessingState()
    {
        identifyData = new RawImageInfo2();
        internalData = new ProfileData();
        SetUnpackerData(new RawImageInfo());
        outputData = new HistogramProfile();
        internalOutputParams = new RawDecodingParams();
    }

    public ProfileData GetInternalData()
    {
        return internalData;
    }

    public void SetInternalData(ProfileData value)
    {
        internalData = value;
    }

    public RawImageInfo2 GetIdentifyData()
    {
        return identifyData;
    }

    public void SetIdentifyData(RawImageInfo2 value)
    {
        identifyData = value;
    }

    public RawDecodingParams GetInternalOutputParams()
    {
        return internalOutputParams;
    }

    public void SetInternalOutputParams(RawDecodingParams value)
    {
        internalOutputParams = value;
    }

    public RawImageInfo GetUnpackerData()
    {
        return unpackerData;
    }

    public void SetUnpackerData(RawImageInfo value)
    {
        unpackerData = value;
    }

    public HistogramProfile GetOutputData()
    {
        return outputData;
    }

    public void SetOutputData(HistogramProfile value)
    {
        outputData = value;
    }
}

[Tag]
internal sealed class RectangleSurfaceHandler : ParameterBag
{
    private int index;
    private ViewportLayout surface;

    public RectangleSurfaceHandler(Rectangle rectangle)
    {
        // The surface must be stored before GetSurface is used on the next two lines. Its values
        // are recorded under a fixed key, and only then is OnSourceChanged attached.
        SetIndex(1);
        SetSurface(new ViewportLayout(rectangle));
        SetValue(StringDecoder.DecodeString(312901481), GetSurface().GetValues());
        SubscribeToSurface();
    }

    public int GetIndex()
    {
        return index;
    }

    private void SetIndex(int value)
    {
        index = value;
    }

    public ViewportLayout GetSurface()
    {
        return surface;
    }

    private void SetSurface(ViewportLayout value)
    {
        surface = value;
    }

    private void SubscribeToSurface()
    {
        GetSurface().AddHandler(new EventHandler(OnSourceChanged));
    }
}

internal sealed class CdrFillTransformReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int length)
    {
        CdrFillTransform fillTransform = cdrObject as CdrFillTransform;
        if (fillTransform == null)
        {
            return;
        }

        // The six doubles come in stream order m11, m12, dx, m21, m22, dy. Matrix takes them as
        // (m11, m12, m21, m22, dx, dy), which is why they are reordered.
        double m11 = reader.ReadDouble();
        double m12 = reader.ReadDouble();
        // Only the two translations are divided by 254000d; a stored dx of 508000 becomes 2. All
        // six values are then narrowed to float.
        double dx = reader.ReadDouble() / 254000d;
        double m21 = reader.ReadDouble();
        double m22 = reader.ReadDouble();
        double dy = reader.ReadDouble() / 254000d;
        fillTransform.Transform = new Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy);
    }
}

internal static class CodecFactory2
{
    public static DataBlockCodecBase CreateCodec(GifApplicationKind kind)
    {
        // Each call creates a new codec. Any kind other than the three listed falls to default and
        // returns null, so callers must handle a null result.
        DataBlockCodecBase codec = null;
        switch (kind)
        {
            case GifApplicationKind.DataBlock:
                codec = new GifDataBlockCodec();
                break;
            case GifApplicationKind.Raw:
                codec = new ByteStreamHelper();
                break;
            case GifApplicationKind.Block:
                codec = new GifBlockCodec();
                break;
            default:
                break;
        }

        return codec;
    }
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal class EnumTypeRecord : KeyedStreamBlock
{
    [JsonProperty]
    private ClassIdentifier typeID;

    [JsonProperty]
    private ClassIdentifier enumName;

    /// <summary>
    /// Both identifiers are required, and the key is passed on to the base. The setters apply the
    /// same null check, so WriteBody and GetAlignment can use both fields without testing them.
    /// </summary>
    public EnumTypeRecord(ClassIdentifier key, ClassIdentifier typeId, ClassIdentifier enumName)
        : base(key)
    {
        if (typeId == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891193));
        }

        if (enumName == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891084));
        }

        typeID = typeId;
        this.enumName = enumName;
    }

    public override int GetSize()
    {
        // The same constant that WriteBody writes as its first four bytes.
        return 1701737837;
    }

    public ClassIdentifier GetTypeId()
    {
        return typeID;
    }

    public void SetTypeId(ClassIdentifier value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891075));
        }

        typeID = value;
    }

    public ClassIdentifier GetEnumName()
    {
        return enumName;
    }

    public void SetEnumName(ClassIdentifier value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312891094));
        }

        enumName = value;
    }

    public override int GetAlignment()
    {
        // Adds the base GetLength() to the total lengths of both identifiers.
        return GetLength() + GetTypeId().GetTotalLength() + GetEnumName().GetTotalLength();
    }

    protected override void WriteBody(StreamContainer stream)
    {
        // Body layout in order: the four-byte big-endian constant, then typeID, then enumName.
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1701737837));
        typeID.WriteTo(stream);
        enumName.WriteTo(stream);
    }
}
