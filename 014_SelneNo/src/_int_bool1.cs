/*
 * Holds several small helpers used by separate parts of the program. There are EMF and EMF+ record
 * codecs whose writers emit fields in the same order their readers consume them. Extent and
 * ShapeBounds2 are JSON-serializable value holders, and RasterImageLoader4 adapts a RasterImage to
 * the pixel-loader interfaces. DizNameConverter is a string converter for LayerPlacement.
 * ConverterRegistry2 is a registry, built once on first use and shared by all callers, that maps
 * enum types to their string converters, including DizNameConverter.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Reads and writes an EmfColorMatchToTargetW record as four 32-bit integers (action, flags, name
/// size, data size), followed by one payload that holds both the name and the data.
/// </summary>
internal sealed class ColorMatchToTargetWCodec : EmfRecordHandlerBase {
    /// <summary>
    /// The record passed in is wrapped into the typed subclass and handed back through the ref
    /// parameter, so after the call the caller holds the EmfColorMatchToTargetW instance rather
    /// than the original record.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfColorMatchToTargetW colorMatch = new SelneNo.FileFormats.Emf.Emf.Records.EmfColorMatchToTargetW(record);
        colorMatch.DwAction = (SelneNo.FileFormats.Emf.Emf.Consts.EmfColorSpace)reader.ReadInt32();
        colorMatch.DwFlags = (SelneNo.FileFormats.Emf.Emf.Consts.EmfColorMatchToTarget)reader.ReadInt32();
        colorMatch.CbName = reader.ReadInt32();
        colorMatch.CbData = reader.ReadInt32();
        // Name and data are read as a single block whose length is the sum of the two sizes. For
        // example, CbName 10 and CbData 20 read 30 bytes. A total of zero or less reads nothing
        // and leaves Data as the constructor set it.
        int dataLength = colorMatch.CbName + colorMatch.CbData;
        if (dataLength > 0) {
            colorMatch.Data = reader.ReadBytes(dataLength);
        }
        record = colorMatch;
        // Always reports success; a short stream surfaces as an exception from BinaryReader, not
        // as a false return.
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder config) {
        // The record must be an EmfColorMatchToTargetW; for any other type the as-cast gives null
        // and the writes below fail.
        SelneNo.FileFormats.Emf.Emf.Records.EmfColorMatchToTargetW value = record as SelneNo.FileFormats.Emf.Emf.Records.EmfColorMatchToTargetW;
        writer.Write((int)value.DwAction);
        writer.Write((int)value.DwFlags);
        // The two sizes are written as stored, not recomputed from Data. They must add up to
        // Data's length, or the reader will consume the wrong number of bytes on the way back.
        writer.Write(value.CbName);
        writer.Write(value.CbData);
        // A null or empty Data writes nothing after the header, which matches a reader that skips
        // the payload when the sizes sum to zero.
        if (value.Data != null && value.Data.Length != 0) {
            writer.Write(value.Data, 0, value.Data.Length);
        }
    }
}

/// <summary>
/// A start/size pair. Json.NET's opt-in mode serializes only members marked JsonProperty, which is
/// why the private fields carry the attribute.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class Extent {
    [JsonProperty]
    private int size;

    [JsonProperty]
    private int start;

    /// <summary>
    /// Neither setter validates, so negative or overlapping values are stored as given.
    /// </summary>
    public Extent(int startValue, int sizeValue) {
        SetStart(startValue);
        SetSize(sizeValue);
    }

    public int GetSize() {
        return size;
    }

    /// <summary>
    /// Assigns only when the value differs; the end result equals a plain assignment.
    /// </summary>
    public void SetSize(int value) {
        if (GetSize() != value) {
            size = value;
        }
    }

    public int GetStart() {
        return start;
    }

    public void SetStart(int value) {
        if (GetStart() != value) {
            start = value;
        }
    }
}

/// <summary>
/// Adapts a RasterImage to the color and ARGB32 partial loaders by loading the requested rectangle
/// from the image and handing it to the caller's loader. Raw data access is not provided.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RasterImageLoader4 : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader {
    [JsonProperty]
    private RasterImage image;

    public RasterImageLoader4(RasterImage sourceImage) {
        image = sourceImage;
    }

    /// <summary>
    /// Reports false so callers know not to use RawDataSettings or LoadRawData, both of which throw
    /// NotSupportedException.
    /// </summary>
    public bool IsRawDataAvailable => false;

    /// <summary>
    /// Excluded from serialization, where reading it would throw.
    /// </summary>
    [JsonIgnore]
    public RawDataSettings RawDataSettings {
        get {
            throw new System.NotSupportedException();
        }
    }

    public void LoadPartialColorPixels(Rectangle rectangle, IPartialPixelLoader pixelLoader) {
        // The loader receives the rectangle's corners as points built from (Left, Top) and (Right,
        // Bottom), together with the pixels.
        SelneNo.Point start = new SelneNo.Point(rectangle.Left, rectangle.Top);
        SelneNo.Point end = new SelneNo.Point(rectangle.Right, rectangle.Bottom);
        // With no image set, nothing is loaded and the pixel loader is never called.
        if (image != null) {
            Color[] pixels = image.LoadPixels(rectangle);
            pixelLoader.Process(rectangle, pixels, start, end);
        }
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader) {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Same flow as LoadPartialColorPixels, but pixels arrive as packed 32-bit ARGB integers
    /// instead of Color values.
    /// </summary>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader argb32PixelLoader) {
        SelneNo.Point start = new SelneNo.Point(rectangle.Left, rectangle.Top);
        SelneNo.Point end = new SelneNo.Point(rectangle.Right, rectangle.Bottom);
        if (image != null) {
            int[] pixels = image.LoadArgb32Pixels(rectangle);
            argb32PixelLoader.Process(rectangle, pixels, start, end);
        }
    }
}

/// <summary>
/// Holds a bottom and left coordinate stored as signed 16-bit values but read back as unsigned
/// 16-bit, plus a plain integer shape number.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ShapeBounds2 {
    [JsonProperty]
    private int bottom;

    [JsonProperty]
    private int left;

    [JsonProperty]
    private int shapeNumber;

    public int GetBottom() {
        // The mask keeps only the low 16 bits, so a stored -1 reads back as 65535.
        return 0xFFFF & bottom;
    }

    public void SetBottom(int value) {
        if (GetBottom() != value) {
            // The cast keeps only the low 16 bits in the default unchecked context. For example,
            // SetBottom(70000) stores 4464 and GetBottom returns 4464; SetBottom(-1) stores -1 and
            // GetBottom returns 65535.
            bottom = (short)value;
        }
    }

    public int GetLeft() {
        return 0xFFFF & left;
    }

    public void SetLeft(int value) {
        if (GetLeft() != value) {
            // Same truncation as SetBottom: values outside 0–65535 come back changed.
            left = (short)value;
        }
    }

    public int GetShapeNumber() {
        // Unlike bottom and left, the shape number is stored and returned without masking.
        return shapeNumber;
    }

    public void SetShapeNumber(int value) {
        if (GetShapeNumber() != value) {
            shapeNumber = value;
        }
    }

    /// <summary>
    /// A shallow copy. Every field is an int, so the clone shares no state with the original.
    /// </summary>
    public ShapeBounds2 Clone() {
        return (ShapeBounds2)MemberwiseClone();
    }
}

/// <summary>
/// Reads and writes an EmfPlusRotateWorldTransform record, whose only payload is one 4-byte
/// single-precision angle.
/// </summary>
internal sealed class RotateWorldTransformCodec : EmfPlusRecordCodec {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRotateWorldTransform rotate = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRotateWorldTransform(record);
        rotate.Angle = reader.ReadSingle();
        record = rotate;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryWriter writer, ConfigHolder config) {
        // The record must be an EmfPlusRotateWorldTransform; for any other type the as-cast yields
        // null and the write fails.
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRotateWorldTransform value = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRotateWorldTransform;
        writer.Write((float)value.Angle);
    }
}

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class TextBuilderHelper {
    /// <summary>
    /// Appends the tail of text from startIndex to its end. A startIndex equal to text.Length
    /// appends nothing. A negative startIndex or one past the end makes StringBuilder.Append throw
    /// ArgumentOutOfRangeException, and text must not be null.
    /// </summary>
    internal static System.Text.StringBuilder AppendSubstring(System.Text.StringBuilder builder, string text, int startIndex) {
        return builder.Append(text, startIndex, text.Length - startIndex);
    }
}

/// <summary>
/// Converts LayerPlacement to and from text. Topmost is "ontop" and Bottomost is "onbottom"; the
/// converter is registered for LayerPlacement in ConverterRegistry2.
/// </summary>
internal sealed class DizNameConverter : ValueConverter<LayerPlacement> {
    public override string Encode(LayerPlacement value) {
        if (value == LayerPlacement.Topmost) {
            return "ontop";
        }
        if (value == LayerPlacement.Bottomost) {
            return "onbottom";
        }
        // Only the two members above can be encoded; any other LayerPlacement value throws
        // ArgumentException.
        throw new System.ArgumentException("value");
    }

    public override bool TryParse(string stringValue, out LayerPlacement result) {
        // Lower-casing with the current culture makes parsing case-insensitive, so "OnTop" and
        // "ONBOTTOM" both parse. The null-conditional operator sends a null string to the default
        // branch.
        switch (stringValue?.ToLower()) {
            case "ontop":
                result = LayerPlacement.Topmost;
                return true;
            case "onbottom":
                result = LayerPlacement.Bottomost;
                return true;
            default:
                // Unknown text or a null string returns false with the default value.
                result = default(LayerPlacement);
                return false;
        }
    }
}

/// <summary>
/// Holds the BufferPool2 used by the item. The field stays null until MemoryMgr is first assigned,
/// and after that it can only be replaced with another non-null pool.
/// </summary>
internal class MemoryManagedItem : IPixelSource {
    private BufferPool2 memoryManager;

    public BufferPool2 MemoryMgr {
        get {
            return memoryManager;
        }
        set {
            // Null is rejected with ArgumentNullException, and the previous pool is kept.
            if (value != null) {
                memoryManager = value;
                return;
            }

            throw new System.ArgumentNullException("MemoryMgr cannot be null");
        }
    }
}

/// <summary>
/// A process-wide map from enum-like types to their string converters, built on the first lookup
/// and shared by every caller after that.
/// </summary>
internal static class ConverterRegistry2 {
    /// <summary>
    /// Null until the first GetConverters call; after that it always refers to the fully filled
    /// map.
    /// </summary>
    private static System.Collections.Generic.Dictionary<Type, IStringConverter> converters;

    private static readonly object syncRoot = new object();

    /// <summary>
    /// Looks up the converter registered for T and casts it to IStringEnumMapper&lt;T&gt;. An
    /// unregistered T throws KeyNotFoundException from the dictionary indexer. A registered
    /// converter that does not implement IStringEnumMapper&lt;T&gt; throws InvalidCastException.
    /// </summary>
    internal static IStringEnumMapper<T> GetConverter<T>() where T : struct {
        Type type = typeof(T);
        return (IStringEnumMapper<T>)GetConverters()[type];
    }

    private static System.Collections.Generic.Dictionary<Type, IStringConverter> GetConverters() {
        // Double-checked locking. The outer check skips the lock once the map exists. The inner
        // check stops a thread that waited on the lock from building a second map after another
        // thread finished.
        if (converters == null) {
            lock (syncRoot) {
                if (converters == null) {
                    // The map is filled in a local variable and assigned to the field only at the
                    // end, so no caller can see a half-filled map. Dictionary.Add throws on a
                    // repeated key, so each type may appear only once in this list; a duplicate
                    // would make the build, and so every lookup, fail.
                    System.Collections.Generic.Dictionary<Type, IStringConverter> map = new System.Collections.Generic.Dictionary<Type, IStringConverter>();
                    map.Add(typeof(FilterKind), new KindNameConverter());
                    map.Add(typeof(SettingKind), new SettingKindConverter());
                    map.Add(typeof(TextMode), new ModeTextConverter());
                    map.Add(typeof(StyleKind), new StyleKindConverter());
                    map.Add(typeof(SwitchState2), new SwitchStringConverter());
                    map.Add(typeof(FileFormat2), new FormatConverter());
                    map.Add(typeof(ToggleMode), new BoolEnumConverter());
                    map.Add(typeof(OrderKind), new OrderNameConverter());
                    map.Add(typeof(AlignKind), new AlignKindConverter());
                    map.Add(typeof(ToggleValue), new ToggleConverter());
                    map.Add(typeof(LookupKey2), new LookupKeyConverter());
                    map.Add(typeof(ModeKind4), new ThreeValueEnumConverter2());
                    map.Add(typeof(Switch), new TwoStateConverter());
                    map.Add(typeof(FtmKind), new FtmTextConverter());
                    map.Add(typeof(PositionKind), new PositionKindConverter());
                    map.Add(typeof(EnumKindA), new EnumNameConverter());
                    map.Add(typeof(FlagKind), new FlagTextConverter());
                    map.Add(typeof(BlendKind), new BlendKindConverter());
                    map.Add(typeof(OutlineKind), new EnumStringConverter5());
                    map.Add(typeof(JoinKind), new JoinKindConverter());
                    map.Add(typeof(CssUnit), new LengthUnitParser());
                    map.Add(typeof(ValueTypeKind), new ValueTypeConverter());
                    map.Add(typeof(ValueProvider), new ValueNameConverter());
                    map.Add(typeof(FormatSettings), new FormatTypeConverter());
                    map.Add(typeof(FlagKind2), new FlagConverter());
                    map.Add(typeof(TwoValueKind), new TwoValueEnumConverter());
                    map.Add(typeof(FormatKind3), new EnumNameParser());
                    map.Add(typeof(TextKind), new EnumTextConverter());
                    map.Add(typeof(ImageFormat5), new FormatNameMapper());
                    map.Add(typeof(FillKind), new FillKindConverter());
                    map.Add(typeof(CodeType), new CodeTypeConverter());
                    map.Add(typeof(ByteMode), new UcNameConverter());
                    map.Add(typeof(ChunkTag), new ChunkTagConverter());
                    map.Add(typeof(ColorKind), new ColorKindConverter());
                    map.Add(typeof(Rotation), new OrientationTextConverter());
                    map.Add(typeof(EnumMode), new ModeNameConverter3());
                    map.Add(typeof(SortClause.SortOrder), new ToggleStringConverter2());
                    map.Add(typeof(ToggleKind), new CkvConverter());
                    map.Add(typeof(ToggleState2), new ToggleStateConverter());
                    map.Add(typeof(TwoCode), new TwoCodeConverter());
                    map.Add(typeof(RepeatKind), new RepeatKindConverter());
                    map.Add(typeof(ScaleMode), new ModeNameConverter());
                    map.Add(typeof(ChannelOrder), new ModeStringConverter3());
                    map.Add(typeof(ThreeCode), new ThreeCodeConverter());
                    map.Add(typeof(FillMode2), new FillModeConverter());
                    map.Add(typeof(PseudoElementKind), new PseudoSelectorNames());
                    map.Add(typeof(TokenStyle), new TokenStyleConverter());
                    map.Add(typeof(ModeKind2), new ModeConverter2());
                    map.Add(typeof(OptionKind3), new ChannelNameConverter());
                    map.Add(typeof(BorderKind), new BorderKindConverter());
                    map.Add(typeof(InterpolationKind), new OptionEnumConverter());
                    map.Add(typeof(BinaryOption), new BinaryOptionConverter());
                    map.Add(typeof(CapKind), new CapKindConverter());
                    map.Add(typeof(ExportFormat), new FormatEnumConverter2());
                    map.Add(typeof(KeywordKind), new KeywordValueConverter());
                    map.Add(typeof(ElementKind2), new ElementKindConverter());
                    map.Add(typeof(ValueKind2), new ValueKindConverter());
                    map.Add(typeof(FiveCode), new FiveCodeConverter());
                    map.Add(typeof(NamedMode), new ModeNameConverter2());
                    map.Add(typeof(MaskingMode), new MaskingModeConverter());
                    map.Add(typeof(FormatEnum), new FormatEnumConverter());
                    map.Add(typeof(WrapKind), new WrapKindConverter());
                    map.Add(typeof(DogKind), new DogTextConverter());
                    map.Add(typeof(ItemKind), new ItemKindConverter());
                    map.Add(typeof(ParseMode), new ModeStringConverter4());
                    map.Add(typeof(Fragment), new FragmentConverter());
                    map.Add(typeof(FormatKind4), new FourValueEnumConverter());
                    map.Add(typeof(ThreeValueKind), new ThreeValueEnumConverter());
                    map.Add(typeof(EnumKindB), new BinaryEnumConverter());
                    map.Add(typeof(AnchorKind), new AnchorKindConverter());
                    map.Add(typeof(FileFormatKind), new FileFormatNameConverter());
                    map.Add(typeof(OptionKind2), new OptionConverter());
                    map.Add(typeof(ImageFormatKind), new FormatNameConverter());
                    map.Add(typeof(SpreadKind), new SpreadKindConverter());
                    map.Add(typeof(LayerPlacement), new DizNameConverter());
                    map.Add(typeof(DisplayMode), new ToggleStringConverter());
                    map.Add(typeof(ConversionMode2), new ModeStringConverter2());
                    map.Add(typeof(ImageFormat2), new FormatNameConverter2());
                    map.Add(typeof(OverflowKind), new OverflowKindConverter());
                    map.Add(typeof(LineKind), new LineKindConverter());
                    map.Add(typeof(MappedKind), new EnumNameMapper());
                    map.Add(typeof(PlacementKind), new PlacementKindConverter());
                    map.Add(typeof(SizingKind), new SizingKindConverter());
                    map.Add(typeof(FormatKind2), new FeiNameConverter());
                    map.Add(typeof(VisibilityKind), new VisibilityKindConverter());
                    map.Add(typeof(PixelKind), new KindNameConverter2());
                    map.Add(typeof(ValueKind), new EnumNameConverter3());
                    map.Add(typeof(InnerReader), new InnerReaderConverter());
                    map.Add(typeof(GqeKind), new GqeTextConverter());
                    map.Add(typeof(OriginKind), new OriginKindConverter());
                    map.Add(typeof(FileFormat3), new FileFormatConverter());
                    map.Add(typeof(EnumKind), new EnumStringConverter4());
                    map.Add(typeof(TextFormat), new FormatTextConverter());
                    map.Add(typeof(ValueKind5), new KindTypeConverter());
                    map.Add(typeof(OnOffMode), new ModeStringConverter5());
                    map.Add(typeof(Flag), new EolConverter());
                    map.Add(typeof(ElementKind), new ElementKindConverter2());
                    map.Add(typeof(EnumMode2), new ModeEnumConverter());
                    map.Add(typeof(SwitchState), new SwitchStateConverter());
                    map.Add(typeof(ClipKind), new ClipKindConverter());
                    map.Add(typeof(ImageFormat4), new FormatNameConverter3());
                    map.Add(typeof(ColorSpaceKind), new ColorSpaceConverter2());
                    map.Add(typeof(TwelveCode), new TwelveCodeConverter());
                    map.Add(typeof(ExportSettings), new TokenModeConverter());
                    map.Add(typeof(ImageKind), new ImageKindConverter());
                    map.Add(typeof(StringKind), new EnumStringConverter2());
                    map.Add(typeof(DirectionKind), new DirectionKindConverter());
                    map.Add(typeof(NamedValue), new ValueNameConverter2());
                    map.Add(typeof(ModeKind3), new ModeConverter());
                    map.Add(typeof(StringCode), new CodeStringConverter());
                    map.Add(typeof(StringMode), new ModeStringConverter());
                    map.Add(typeof(NamedCode), new CodeNameConverter());
                    map.Add(typeof(StringKind2), new KindStringConverter());
                    map.Add(typeof(ColorSpaceKind3), new ColorSpaceConverter3());
                    map.Add(typeof(KeywordEnum), new KeywordEnumConverter());
                    map.Add(typeof(KeywordValue), new KeywordValueParser());
                    map.Add(typeof(DataFormat), new EnumStringConverter3());
                    map.Add(typeof(CachedObject.PixelFormatKind), new PixelFormatMapper());
                    map.Add(typeof(TwoState), new TwoStateConverter2());
                    map.Add(typeof(UnitKind), new UnitTypeConverter());
                    map.Add(typeof(RightPart), new KindConverter());
                    map.Add(typeof(TextMode2), new ModeTextConverter2());
                    map.Add(typeof(ValueKind3), new EnumNameConverter2());
                    map.Add(typeof(ConversionMode), new EnumStringConverter());
                    map.Add(typeof(ResourcePayload), new TokenFormatConverter());
                    map.Add(typeof(ShortCode), new ShortCodeConverter());
                    map.Add(typeof(MarkerKind), new GseConverter());
                    // Publishing the finished map here is the point after which the outer null
                    // check lets later callers skip the lock.
                    converters = map;
                }
            }
        }
        return converters;
    }
}
