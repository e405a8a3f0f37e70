/// <summary>
/// Collects independent classes that each work only through the reader, writer, stream or context
/// passed to them. CharStringWriter turns numbers and operator bytes into a compact byte form:
/// integers get 1, 2, 3 or 5 bytes depending on their range, and reals become packed 4-bit nibbles
/// taken from their text form. Every public Write method writes all its operands first and the
/// operator byte last. Other classes describe style properties and enum keywords, turn fixed slots
/// of TIFF short arrays into named maker notes, and parse font table records, composite-font text,
/// drawing measures, polygon records, metafile records and a layered-image header.
/// TokenStreamParser keeps per-run state (text position, root font and glyph list), which CreateAll
/// resets before each parse.
/// </summary>
internal abstract class CharStringWriter {
    /// <summary>
    /// Destination for every encoded byte; subclasses can also write to it directly.
    /// </summary>
    protected BigEndianWriter writer;
    public CharStringWriter(BigEndianWriter writer) {
        this.writer = writer;
    }
    public void WriteLong(long value, byte op, bool escaped) {
        WriteOperand(value);
        WriteOperator(op, escaped);
    }
    public void WriteDouble(double value, byte op, bool escaped) {
        WriteOperand(value);
        WriteOperator(op, escaped);
    }
    /// <summary>
    /// Each int is widened to long and encoded on its own, so an empty array writes only the
    /// operator.
    /// </summary>
    public void WriteIntArray(int[] values, byte op, bool escaped) {
        foreach (int value in values) {
            WriteOperand((long)value);
        }
        WriteOperator(op, escaped);
    }
    public void WriteDoubleArray(double[] values, byte op, bool escaped) {
        foreach (double value in values) {
            WriteOperand(value);
        }
        WriteOperator(op, escaped);
    }
    /// <summary>
    /// The first value is written as is and each later one as its difference from the previous
    /// value; e.g. [10, 15, 12] writes 10, 5, -3. An empty array throws IndexOutOfRangeException at
    /// values[0].
    /// </summary>
    public void WriteDeltaIntArray(int[] values, byte op, bool escaped) {
        int previous = values[0];
        WriteOperand((long)previous);
        for (int i = 1; i < values.Length; i++) {
            int current = values[i];
            WriteOperand((long)(current - previous));
            previous = current;
        }
        WriteOperator(op, escaped);
    }
    /// <summary>
    /// Same delta scheme as the int version, but each difference goes through the real-number
    /// encoding; an empty array throws at values[0].
    /// </summary>
    public void WriteDeltaDoubleArray(double[] values, byte op, bool escaped) {
        double previous = values[0];
        WriteOperand(previous);
        for (int i = 1; i < values.Length; i++) {
            double current = values[i];
            WriteOperand(current - previous);
            previous = current;
        }
        WriteOperator(op, escaped);
    }
    /// <summary>
    /// True is written as the integer 1 and false as 0, each in the one-byte form.
    /// </summary>
    public void WriteBool(bool value, byte op, bool escaped) {
        WriteLong(value ? 1 : 0, op, escaped);
    }
    public void WriteUShort(ushort value, byte op, bool escaped) {
        WriteLong(value, op, escaped);
    }
    public void WriteInt(int value, byte op, bool escaped) {
        WriteLong(value, op, escaped);
    }
    /// <summary>
    /// When escaped is set, byte 12 is written before op, so the operator takes two bytes;
    /// otherwise op is written alone.
    /// </summary>
    private void WriteOperator(byte op, bool escaped) {
        if (escaped) {
            writer.WriteUInt8(12);
        }
        writer.WriteUInt8(op);
    }
    /// <summary>
    /// Picks the form by range: -107..107 in one byte (value + 139, so 0 becomes 139); 108..1131
    /// and -1131..-108 in two bytes; -32768..32767 in three bytes led by 28; everything else in
    /// five bytes led by 29. The bounds are exclusive, so -1132 and 1132 fall to the three-byte
    /// form.
    /// </summary>
    private byte[] EncodeInteger(long value) {
        byte[] bytes = null;
        if (value > -1132L && value < -107L) {
            bytes = new byte[2];
            EncodeNegativeTwoByte((int)value, out bytes[0], out bytes[1]);
        } else if (value > -108L && value < 108L) {
            bytes = new byte[1];
            bytes[0] = (byte)(value + 139L);
        } else if (value > 107L && value < 1132L) {
            bytes = new byte[2];
            EncodePositiveTwoByte((int)value, out bytes[0], out bytes[1]);
        } else if (value > -32769L && value < -1131L || value > 1131L && value < 32768L) {
            bytes = new byte[3];
            bytes[0] = 28;
            // After the 28 prefix the value is stored high byte first; e.g. 2000 becomes 28, 0x07,
            // 0xD0.
            SplitInt16((int)value, out bytes[1], out bytes[2]);
        } else {
            bytes = new byte[5];
            bytes[0] = 29;
            // After the 29 prefix the value is stored as four bytes, most significant first.
            SplitInt32((int)value, out bytes[1], out bytes[2], out bytes[3], out bytes[4]);
        }
        return bytes;
    }
    /// <summary>
    /// Writes a 30 prefix, then nibbles packed two per byte with the first in the high half, then a
    /// closing nibble of 15. The array can be longer than the encoding, so only the first length
    /// bytes are valid, which is why WriteOperand passes length.
    /// </summary>
    private byte[] EncodeReal(double value, out int length) {
        byte[] result = null;
        length = 0;
        // Zero skips text formatting: 0x0F is nibble 0 followed by the closing nibble.
        if (value == 0d) {
            result = new byte[2];
            result[0] = 30;
            result[1] = 15;
            length = 2;
            return result;
        }
        int nibbleIndex, lastIndex, textLength;
        byte highNibble;
        int i;
        sbyte nibble;
        // ToString here uses the current culture, so the decimal separator may be ',' as well as
        // '.'; GetNibble maps both to nibble 10.
        string text = value.ToString(StringTable.GetString(1522990208));
        textLength = text.Length;
        // Each nibble uses at least one character, so textLength/2 data bytes plus the prefix and
        // a possible extra closing byte always fit.
        int size = textLength / 2 + 2;
        lastIndex = 0;
        result = new byte[size];
        result[0] = 30;
        char[] chars = text.ToCharArray();
        // nibbleIndex starts at 1, so odd positions are high halves and each even position
        // completes byte nibbleIndex/2.
        nibbleIndex = 1;
        highNibble = 0;
        for (i = 0; i < textLength; i++) {
            // GetNibble may move i forward past the sign after an 'E'; characters that give -1 add
            // no nibble.
            nibble = GetNibble(chars, textLength, ref i);
            if (nibble != -1) {
                if (nibbleIndex % 2 == 1) {
                    highNibble = (byte)nibble;
                } else {
                    byte lowNibble = (byte)nibble;
                    int combined = highNibble << 4 | lowNibble;
                    result[nibbleIndex / 2] = (byte)combined;
                }
                nibbleIndex++;
            }
        }
        // An odd nibbleIndex here means the last byte is full, so a whole 0xFF byte closes the
        // value; otherwise the pending high nibble is paired with 15. E.g. text "1.5" gives
        // nibbles 1, 10, 5 and bytes 30, 0x1A, 0x5F with length 3, while "12" gives 30, 0x12,
        // 0xFF.
        if (nibbleIndex % 2 == 1) {
            lastIndex = nibbleIndex / 2 + 1;
            result[lastIndex] = 255;
        } else {
            int combined = highNibble << 4 | 15;
            lastIndex = nibbleIndex / 2;
            result[lastIndex] = (byte)combined;
        }
        length = lastIndex + 1;
        return result;
    }
    private void WriteOperand(long value) {
        byte[] bytes = EncodeInteger(value);
        writer.WriteBytes(bytes);
    }
    private void WriteOperand(double value) {
        int length;
        byte[] bytes = EncodeReal(value, out length);
        writer.WriteBytes(bytes, 0, length);
    }
    /// <summary>
    /// The first byte, 247..250, picks a block of 256 values starting at 108, and the second byte
    /// holds the offset inside it. E.g. 500 lies in 364..619, so first is 248 and second is 500 -
    /// 108 - 256 = 136.
    /// </summary>
    private void EncodePositiveTwoByte(int value, out byte first, out byte second) {
        if (value > 107 && value < 364) {
            first = 247;
        } else if (value > 363 && value < 620) {
            first = 248;
        } else if (value > 619 && value < 876) {
            first = 249;
        } else {
            first = 250;
        }
        int rest = value - 108 - (first - 247) * 256;
        second = (byte)rest;
    }
    /// <summary>
    /// This mirrors the positive case with first bytes 251..254; e.g. -500 gives first 252 and
    /// second -256 - 108 + 500 = 136.
    /// </summary>
    private void EncodeNegativeTwoByte(int value, out byte first, out byte second) {
        if (value < -107 && value > -364) {
            first = 251;
        } else if (value < -363 && value > -620) {
            first = 252;
        } else if (value < -619 && value > -876) {
            first = 253;
        } else {
            first = 254;
        }
        int rest = -(first - 251) * 256 - 108 - value;
        second = (byte)rest;
    }
    /// <summary>
    /// low is bits 0..7 and high is bits 8..15; EncodeInteger writes high first.
    /// </summary>
    private void SplitInt16(int value, out byte high, out byte low) {
        low = (byte)value;
        int part = value >> 8 & 255;
        high = (byte)part;
    }
    /// <summary>
    /// byte0 gets bits 24..31 and byte3 gets bits 0..7, so writing byte0 to byte3 in order gives
    /// big-endian output.
    /// </summary>
    private void SplitInt32(int value, out byte byte0, out byte byte1, out byte byte2, out byte byte3) {
        byte3 = (byte)value;
        int part = value >> 8 & 255;
        byte2 = (byte)part;
        part = value >> 16 & 255;
        byte1 = (byte)part;
        part = value >> 24 & 255;
        byte0 = (byte)part;
    }
    /// <summary>
    /// Digits give 0..9, ',' or '.' gives 10, 'E+' gives 11 and 'E-' gives 12 (index moves onto the
    /// sign), and '-' gives 14. Any other character, a trailing 'E', or an 'E' with no sign after
    /// it returns -1, which EncodeReal skips.
    /// </summary>
    private sbyte GetNibble(char[] chars, int length, ref int index) {
        char current = chars[index];
        if (current > '/' && current < ':') {
            return (sbyte)(current - 48);
        }
        if (current == ',' || current == '.') {
            return 10;
        }
        if (current == 'E') {
            if (index + 1 == length) {
                return -1;
            }
            index = index + 1;
            if (chars[index] == '+') {
                return 11;
            }
            if (chars[index] == '-') {
                return 12;
            }
            return -1;
        }
        if (current == '-') {
            return 14;
        }
        return -1;
    }
}
/// <summary>
/// Describes an enabled style property whose keyword table maps five names to predefined values,
/// with Auto as the default. The table is static and built once, and every GetEntries call returns
/// that same instance, so all descriptors of this type share it.
/// </summary>
internal sealed class SpeakAsDescriptor : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;
    static SpeakAsDescriptor() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.Auto);
        entries.Set(StringTable.GetString(1522939595), CssValues.CssValueSet.Bullets);
        entries.Set(StringTable.GetString(1522939579), CssValues.CssValueSet.Numbers);
        entries.Set(StringTable.GetString(1522939566), CssValues.CssValueSet.Words);
        entries.Set(StringTable.GetString(1522939520), CssValues.CssValueSet.SpellOut);
    }
    public SpeakAsDescriptor() {
    }
    public override string Name() {
        return StringTable.GetString(1522946803);
    }
    public override CssProperty2 Mode() {
        return CssProperty2.SpeakAs;
    }
    public override bool IsEnabled() {
        return true;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.Auto;
    }
    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }
}
/// <summary>
/// Mutable holder of a key name, display name, order and owner; no setter checks its input, so
/// nulls and any order value are kept as given.
/// </summary>
internal sealed class FieldDescriptor {
    private FieldOwner owner;
    private int order;
    private string keyName;
    private string displayName;
    public FieldDescriptor(string keyName, string displayName, int order, FieldOwner owner) {
        this.keyName = keyName;
        this.displayName = displayName;
        this.order = order;
        this.owner = owner;
    }
    public string GetKeyName() {
        return keyName;
    }
    public void SetKeyName(string value) {
        keyName = value;
    }
    public string GetDisplayName() {
        return displayName;
    }
    public void SetDisplayName(string value) {
        displayName = value;
    }
    public int GetOrder() {
        return order;
    }
    public void SetOrder(int value) {
        order = value;
    }
    public FieldOwner GetOwner() {
        return owner;
    }
    public void SetOwner(FieldOwner value) {
        owner = value;
    }
}
/// <summary>
/// Turns fixed slots of short-valued maker-note tags into named notes. Each static helper reads one
/// slot of tag.Values and then scales it or maps it to a name; GetMakerNotes calls them only for
/// tags that are present.
/// </summary>
internal sealed class TiffMakerNoteExtractor : MakerNoteReader {
    public TiffMakerNoteExtractor(SelneNo.FileFormats.Tiff.TiffDataType[] tags) : base(tags) {
    }
    public static string GetFormatName(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        ushort value = tag.Values[4];
        // Values of 256 or more are reduced to their high byte, e.g. 768 (0x0300) becomes 3;
        // smaller values are used as they are. Codes other than 0..6 and 16 give an empty string.
        if (value >= 256) {
            value /= 256;
        }
        switch (value) {
        case 0:
            return StringTable.GetString(1522907341);
        case 1:
            return StringTable.GetString(1522907319);
        case 2:
            return StringTable.GetString(1522907320);
        case 3:
            return StringTable.GetString(1522907299);
        case 4:
            return StringTable.GetString(1522907291);
        case 5:
            return StringTable.GetString(1522907275);
        case 6:
            return StringTable.GetString(1522908014);
        case 16:
            return StringTable.GetString(1522907971);
        default:
            return string.Empty;
        }
    }
    public static string GetModeName(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        // Unlike the other lookups, this slot is not reduced to its high byte, and unknown codes
        // map to a fallback string instead of an empty one.
        switch (tag.Values[16]) {
        case 16:
            return StringTable.GetString(1522975404);
        case 17:
            return StringTable.GetString(1522881431);
        case 18:
            return StringTable.GetString(1522907966);
        case 19:
            return StringTable.GetString(1522907936);
        case 20:
            return StringTable.GetString(1522907946);
        default:
            return StringTable.GetString(1522932355);
        }
    }
    public static string GetSubModeName(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        ushort value = tag.Values[17];
        if (value >= 256) {
            value /= 256;
        }
        switch (value) {
        case 0:
            return StringTable.GetString(1522870152);
        case 1:
            return StringTable.GetString(1522907932);
        case 2:
            return StringTable.GetString(1522907905);
        case 3:
            return StringTable.GetString(1522908151);
        case 4:
            return StringTable.GetString(1522908134);
        case 5:
            return StringTable.GetString(1522908116);
        default:
            return string.Empty;
        }
    }
    public static double GetApertureValue(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        // exp(v / 32 * ln 2 * 0.5) equals 2^(v / 64), rounded to one decimal; e.g. v = 128 gives
        // 4.0.
        return System.Math.Round(System.Math.Exp(tag.Values[26] / 32d * System.Math.Log(2d) * 0.5), 1);
    }
    public static double GetFocusDistance(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        ushort value = tag.Values[35];
        // The same high-byte reduction as GetFormatName, then tenths: 0x0A00 becomes 10 and
        // returns 1.0.
        if (value >= 256) {
            value /= 256;
        }
        return value / 10d;
    }
    public static double GetBrightnessRatio(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        // The slot holds hundredths; e.g. 150 returns 1.5. GetContrastRatio below reads slot 20
        // the same way.
        return tag.Values[19] / 100d;
    }
    public static double GetContrastRatio(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        return tag.Values[20] / 100d;
    }
    public static string GetShutterSpeedText(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        // seconds is 2^(-v / 32); e.g. v = 192 gives 1/64 s. Times up to one second are formatted
        // through the pattern with the rounded reciprocal (64 here), and longer times use the
        // plain double text.
        double seconds = System.Math.Exp(-(tag.Values[22] / 32d) * System.Math.Log(2d));
        if (!(seconds > 1d)) {
            return string.Format(StringTable.GetString(1522908106), System.Math.Round(1d / seconds));
        }
        return seconds.ToString();
    }
    public static double GetFocalLength(SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag) {
        // The slot holds 32nds; e.g. 320 returns 10.
        return tag.Values[1] / 32d;
    }
    /// <summary>
    /// Tag 1 is read at slots 4, 16, 17, 26 and 35, so it needs at least 36 values. Tag 4 is read
    /// at slots 19, 20 and 22, so it needs 23. Tag 2 is read at slot 1, so it needs 2. Shorter
    /// value lists make the index access throw. A missing tag skips its notes, so the result can be
    /// empty, and numbers are formatted with the current culture.
    /// </summary>
    public override SelneNo.Exif.MakerNote[] GetMakerNotes() {
        System.Collections.Generic.List<SelneNo.Exif.MakerNote> notes = new System.Collections.Generic.List<SelneNo.Exif.MakerNote>();
        SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType tag;
        if (this.TryGetDataType<SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType>(1, out tag)) {
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522908094), GetModeName(tag)));
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522908073), GetSubModeName(tag)));
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522908037), GetApertureValue(tag).ToString()));
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522907766), GetFocusDistance(tag).ToString()));
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522907759), GetFormatName(tag)));
        }
        if (this.TryGetDataType<SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType>(4, out tag)) {
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522907742), GetBrightnessRatio(tag).ToString()));
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522907699), GetContrastRatio(tag).ToString()));
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1523019266), GetShutterSpeedText(tag)));
        }
        if (this.TryGetDataType<SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType>(2, out tag)) {
            notes.Add(new SelneNo.Exif.MakerNote(StringTable.GetString(1522907668), GetFocalLength(tag).ToString()));
        }
        return notes.ToArray();
    }
}
/// <summary>
/// Describes a style property whose only keyword maps to None, which is also its default, and
/// IsEnabled reports false. ResolveToken adds a range check on top of the base resolution.
/// </summary>
internal sealed class MaxHeightDescriptor : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;
    static MaxHeightDescriptor() {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
    }
    public MaxHeightDescriptor() {
    }
    public override string Name() {
        return StringTable.GetString(1522939964);
    }
    public override CssProperty2 Mode() {
        return CssProperty2.MaxHeight;
    }
    public override bool IsEnabled() {
        return false;
    }
    public override ValueCodeBase DefaultValue() {
        return CssValues.CssValueSet.None;
    }
    public override NamedDictionary<ValueCodeBase> GetEntries() {
        return entries;
    }
    /// <summary>
    /// Only values that are ColorData and also IndexedValue2 or NumericValue are checked, and a
    /// value below zero in its own unit type throws. Any other value, including null, is returned
    /// unchanged.
    /// </summary>
    public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver) {
        ValueCodeBase value = base.ResolveToken(tree, resolver);
        ColorData data = value as ColorData;
        if (data != null) {
            if (data is IndexedValue2 || data is NumericValue) {
                if (data.GetValue(data.GetUnitType()) < 0f) {
                    throw ErrorFactory.CreateInvalidValue(data.Serialize());
                }
            }
        }
        return value;
    }
}
/// <summary>
/// Base for raster operations. The layer context and canvas size are fixed in the constructor
/// through private setters, so subclasses can read but not replace them, and each subclass supplies
/// Render.
/// </summary>
[Label]
internal abstract class RasterOperationBase {
    private PsdLayer context;
    private SelneNo.Size canvasSize;
    public abstract void Render(SelneNo.Rectangle bounds, SelneNo.RasterImage image, SelneNo.Point sourcePoint, SelneNo.Point destinationPoint);
    protected RasterOperationBase(PsdLayer context, SelneNo.Size canvasSize) {
        SetCanvasSize(canvasSize);
        SetContext(context);
    }
    protected PsdLayer GetContext() {
        return context;
    }
    private void SetContext(PsdLayer value) {
        context = value;
    }
    protected SelneNo.Size GetCanvasSize() {
        return canvasSize;
    }
    private void SetCanvasSize(SelneNo.Size value) {
        canvasSize = value;
    }
}
/// <summary>
/// Declares ODG support. CanLoad answers by attempting OdDocumentLoader.TryLoad on the underlying
/// stream, and CreateInstance returns a new OdgImageLoader on each call.
/// </summary>
internal sealed class OdgLoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor {
    public OdgLoaderDescriptor() {
    }
    public SelneNo.FileFormat SupportedFormat {
        get {
            return SelneNo.FileFormat.Odg;
        }
    }
    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions) {
        return OdDocumentLoader.TryLoad(stream.Stream, SelneNo.FileFormat.Odg, null, loadOptions);
    }
    public SelneNo.IImageLoader CreateInstance() {
        return new OdgImageLoader();
    }
}
/// <summary>
/// Font table record with a fixed 36-byte layout: a 4-byte payload, ten signed 16-bit fields, four
/// reserved 16-bit slots, extent and an unsigned checksum. ReadFields parses this layout,
/// ReadDecompressedData rebuilds it, and AssignFrom copies its fields between records.
/// </summary>
internal sealed class ShortFieldRecord : DataBlock4 {
    private short xScale;
    private short yScale;
    private short zScale;
    private short rotationX;
    private short rotationY;
    private short rotationZ;
    private short originX;
    private short originY;
    private short originZ;
    private short offsetX;
    private short extent;
    private ushort checksum;
    private BcdFraction payload = new BcdFraction();
    internal ShortFieldRecord(FontFile font, TrueTypeFont trueTypeFont) : base(font, trueTypeFont) {
    }
    internal ShortFieldRecord(LayoutContext context, uint tag, uint offset, uint length) : base(context, tag, offset, length) {
    }
    public static string GetTypeName() {
        return StringTable.GetString(1523050724);
    }
    public BcdFraction GetPayload() {
        return payload;
    }
    public short GetXScale() {
        return xScale;
    }
    public short GetYScale() {
        return yScale;
    }
    public short GetZScale() {
        return zScale;
    }
    public short GetRotationX() {
        return rotationX;
    }
    public short GetRotationY() {
        return rotationY;
    }
    public short GetRotationZ() {
        return rotationZ;
    }
    public short GetOriginX() {
        return originX;
    }
    public short GetOriginY() {
        return originY;
    }
    public short GetOriginZ() {
        return originZ;
    }
    public short GetOffsetX() {
        return offsetX;
    }
    public short GetExtent() {
        return extent;
    }
    public ushort GetChecksum() {
        return checksum;
    }
    /// <summary>
    /// Seeking to the data start first means the fields are read from fixed offsets wherever the
    /// reader was. The base fields are read only after this record's 36 bytes.
    /// </summary>
    internal override void ReadFields(BigEndianReader5 reader) {
        reader.Seek(GetDataStart());
        payload.FromBytes(reader.ReadBytes(4));
        xScale = reader.ReadInt16();
        yScale = reader.ReadInt16();
        zScale = reader.ReadInt16();
        rotationX = reader.ReadInt16();
        rotationY = reader.ReadInt16();
        rotationZ = reader.ReadInt16();
        originX = reader.ReadInt16();
        originY = reader.ReadInt16();
        originZ = reader.ReadInt16();
        offsetX = reader.ReadInt16();
        // These four reserved 16-bit values are read only to advance the reader and are not
        // stored.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        extent = reader.ReadInt16();
        checksum = reader.ReadUInt16();
        base.ReadFields(reader);
    }
    /// <summary>
    /// For stream-backed records the bytes are rebuilt from the fields in the same order ReadFields
    /// uses, and the reserved slots are written as zeros. Other records go to the base
    /// implementation.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] data, out uint dataLength, out uint paddedLength) {
        if (IsStreamBacked()) {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                using (ByteSink sink = new ByteSink(stream, true)) {
                    sink.WriteBytes(payload.ToBytes());
                    sink.WriteInt16(xScale);
                    sink.WriteInt16(yScale);
                    sink.WriteInt16(zScale);
                    sink.WriteInt16(rotationX);
                    sink.WriteInt16(rotationY);
                    sink.WriteInt16(rotationZ);
                    sink.WriteInt16(originX);
                    sink.WriteInt16(originY);
                    sink.WriteInt16(originZ);
                    sink.WriteInt16(offsetX);
                    sink.WriteInt16(0);
                    sink.WriteInt16(0);
                    sink.WriteInt16(0);
                    sink.WriteInt16(0);
                    sink.WriteInt16(extent);
                    sink.WriteUInt16(checksum);
                    // PadAndFinish fills the three out values, and returning here keeps the base
                    // call from replacing them.
                    PadAndFinish(sink, stream, out data, out dataLength, out paddedLength);
                    return;
                }
            }
        }
        base.ReadDecompressedData(out data, out dataLength, out paddedLength);
    }
    /// <summary>
    /// A null source is ignored and a source of another type throws. Only this class's fields are
    /// assigned; base.AssignFrom is not called.
    /// </summary>
    internal override void AssignFrom(DataBlock4 source) {
        if (source == null) {
            return;
        }
        ShortFieldRecord other = source as ShortFieldRecord;
        if (other == null) {
            throw new ExceptionBase(StringTable.GetString(1522880625));
        }
        payload = other.payload;
        xScale = other.xScale;
        yScale = other.yScale;
        zScale = other.zScale;
        rotationX = other.rotationX;
        rotationY = other.rotationY;
        rotationZ = other.rotationZ;
        originX = other.originX;
        originY = other.originY;
        originZ = other.originZ;
        offsetX = other.offsetX;
        extent = other.extent;
        checksum = other.checksum;
    }
}
/// <summary>
/// Maps five alignment values to and from keyword strings. Both directions use the same table
/// entries, so ToString output parses back to the same value, and any other enum value makes
/// ToString throw ArgumentException.
/// </summary>
internal sealed class AlignItemsConverter : EnumConverterBase<Aspose.Css.Model.Type.AlignItems> {
    public AlignItemsConverter() {
    }
    public override string ToString(Aspose.Css.Model.Type.AlignItems value) {
        switch (value) {
        case Aspose.Css.Model.Type.AlignItems.FlexStart:
            return StringTable.GetString(1522928148);
        case Aspose.Css.Model.Type.AlignItems.FlexEnd:
            return StringTable.GetString(1522928135);
        case Aspose.Css.Model.Type.AlignItems.Center:
            return StringTable.GetString(1522928372);
        case Aspose.Css.Model.Type.AlignItems.Baseline:
            return StringTable.GetString(1522928260);
        case Aspose.Css.Model.Type.AlignItems.Stretch:
            return StringTable.GetString(1522928320);
        default:
            throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }
    /// <summary>
    /// Matching is case-insensitive through ToLower. Unknown text returns false.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.AlignItems value) {
        // A null text throws NullReferenceException here, before any comparison.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522928148)) {
            value = Aspose.Css.Model.Type.AlignItems.FlexStart;
            return true;
        }
        if (lowered == StringTable.GetString(1522928135)) {
            value = Aspose.Css.Model.Type.AlignItems.FlexEnd;
            return true;
        }
        if (lowered == StringTable.GetString(1522928372)) {
            value = Aspose.Css.Model.Type.AlignItems.Center;
            return true;
        }
        if (lowered == StringTable.GetString(1522928260)) {
            value = Aspose.Css.Model.Type.AlignItems.Baseline;
            return true;
        }
        if (lowered == StringTable.GetString(1522928320)) {
            value = Aspose.Css.Model.Type.AlignItems.Stretch;
            return true;
        }
        value = default(Aspose.Css.Model.Type.AlignItems);
        return false;
    }
}
/// <summary>
/// Wraps another filter and inverts it: the id is a fixed prefix plus the inner id, and Matches
/// returns the negation of the inner result for the same context.
/// </summary>
internal sealed class NegatedNameFilter : ChainableNodeBase {
    private IIdentifiable inner;
    public NegatedNameFilter(IIdentifiable inner) {
        this.inner = inner;
    }
    public override string GetId() {
        return StringTable.GetString(1522947560) + inner.GetId();
    }
    public override bool Matches(MediaQueryContext context) {
        return !inner.Matches(context);
    }
}
internal sealed partial class TokenStreamParser : TextRunLayout {
    /// <summary>
    /// Root composite font for the current run. It also stores the current descendant font and the
    /// escape flag under fixed keys, so both reset whenever CreateAll builds a new root.
    /// </summary>
    private CompositeFontContext rootFont;
    private LoadContext2 context;
    private string text;
    /// <summary>
    /// Index of the next character ReadNext returns. It keeps growing past the end of the text, and
    /// SetText resets it.
    /// </summary>
    private int position;
    /// <summary>
    /// Filled by EmitOrDescend. CreateAll returns this same list and clears it on the next call, so
    /// an earlier result changes when the parser is reused.
    /// </summary>
    private readonly System.Collections.Generic.List<GlyphRunBounds> glyphs = new System.Collections.Generic.List<GlyphRunBounds>();
    public TokenStreamParser() {
    }
    private string GetText() {
        return text;
    }
    private void SetText(string value) {
        position = 0;
        text = value;
    }
    private ContextReference GetCurrentFont() {
        return rootFont.GetNested(StringTable.GetString(1522695936)) as ContextReference;
    }
    /// <summary>
    /// Choosing a font always clears the escape flag, which ends an escape sequence under map type
    /// 3.
    /// </summary>
    private void SetCurrentFont(ContextReference font) {
        rootFont[StringTable.GetString(1522695936)] = font;
        SetEscaped(false);
    }
    private bool IsEscaped() {
        return rootFont.GetBool(StringTable.GetString(1522696178));
    }
    private void SetEscaped(bool value) {
        rootFont[StringTable.GetString(1522696178)] = value;
    }
    /// <summary>
    /// Each glyph is processed with the shape's context and then passed to the shape with its
    /// zero-based position in output order.
    /// </summary>
    public override void Layout(ShapeLayoutBase shape) {
        int index = 0;
        foreach (GlyphRunBounds glyph in CreateAll(shape)) {
            glyph.Process(shape.GetContext());
            shape.Apply(index++, glyph);
        }
    }
    /// <summary>
    /// Fonts, text and glyphs are reset on each call.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<GlyphRunBounds> CreateAll(ShapeLayoutBase shape) {
        glyphs.Clear();
        rootFont = new CompositeFontContext(shape.GetContextServices(), null);
        context = shape.GetContext();
        SetText(shape.GetFormattedText());
        int code;
        // Every character starts decoding at the root font. Map types that need a second character
        // read it through ReadNext inside ProcessCode, which moves the shared position forward.
        while ((code = ReadNext()) != -1) {
            ProcessCode(code, rootFont);
        }
        return glyphs;
    }
    /// <summary>
    /// Decodes one code against a composite font according to its map type, then emits a glyph or
    /// descends into a child font through EmitOrDescend, which can call back here. Negative codes
    /// and map types not listed below return with no output.
    /// </summary>
    private void ProcessCode(int code, ContextReference font) {
        if (code < 0) {
            return;
        }
        int mapType = GetFontMapType(font);
        int next;
        CompositeFontContext descendant;
        switch (mapType) {
        default:
            return;
        case 2:
            next = ReadNext();
            descendant = GetDescendantFont(font, next);
            EmitOrDescend(next, descendant);
            return;
        // Escape mapping: the current font starts as descendant 0 and is stored on the root, not
        // on font. The escape code sets the flag, and the next code picks a new current font
        // (clearing the flag) whose transform is multiplied into the current node. Ordinary codes
        // are emitted with the current font.
        case 3:
            if (GetCurrentFont() == null) {
                SetCurrentFont(GetDescendantFont(font, 0));
            }
            if (code == GetEscapeCode(font)) {
                SetEscaped(true);
                return;
            }
            if (IsEscaped()) {
                SetCurrentFont(GetDescendantFont(font, code));
                Transform2D transform = GetCurrentFont().GetTransform();
                if (transform != null) {
                    context.GetCurrentNode().Transform.Multiply(transform);
                    return;
                }
            } else {
                EmitOrDescend(code, GetCurrentFont());
                return;
            }
            break;
        // Bit 7 picks descendant 0 or 1 and the low seven bits form the code; e.g. 193 (0xC1) goes
        // to descendant 1 as code 65.
        case 4:
            descendant = GetDescendantFont(font, code >> 7 & 1);
            EmitOrDescend(code & 127, descendant);
            return;
        // Two characters form 16 bits: the top nine pick the descendant and the low seven form the
        // code. E.g. 0x01 and 0x85 combine to 0x0185 = 389, which gives descendant 3 and code 5.
        case 5:
            {
                next = ReadNext();
                int combined = code << 8 | next;
                descendant = GetDescendantFont(font, combined >> 7);
                EmitOrDescend(combined & 127, descendant);
                return;
            }
        // These map types throw NotImplementedException with the map type in the message.
        case 6:
        case 7:
        case 8:
        case 9:
            throw new System.NotImplementedException(string.Format(StringTable.GetString(1522696173), mapType));
        }
    }
    /// <summary>
    /// A font with a nonzero codec id is a base font and makes one glyph through its registered
    /// codec. Any other font is composite, so the code is decoded again against it and the
    /// recursion depth follows the font tree.
    /// </summary>
    private void EmitOrDescend(int code, ContextReference font) {
        if (IsBaseFont(font)) {
            GlyphRunBounds glyph = CodecRegistry.GetCodec(font.GetCodecId()).Create((char)code, font, context);
            glyphs.Add(glyph);
            return;
        }
        ProcessCode(code, font);
    }
    /// <summary>
    /// Returns the next character as an int, or -1 once the text is used up; -1 ends the loop in
    /// CreateAll.
    /// </summary>
    private int ReadNext() {
        int index = position++;
        if (index < GetText().Length) {
            return GetText()[index];
        }
        return -1;
    }
    /// <summary>
    /// The code goes through the font's lookup table to an index into its descendant list, and the
    /// child is wrapped with font as its parent. Children of map type 7 or 8 are refused with
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static CompositeFontContext GetDescendantFont(ContextReference font, int code) {
        int index = font.GetReference(StringTable.GetString(1523041195)).Lookup(code);
        PropertyDictionary descendant = font.GetReference(StringTable.GetString(1522696143)).GetItem(index);
        int mapType = GetFontMapType(descendant);
        if (mapType == 7 || mapType == 8) {
            throw new System.ArgumentOutOfRangeException(string.Format(StringTable.GetString(1522696126), mapType));
        }
        return new CompositeFontContext(descendant, font);
    }
    private static bool IsBaseFont(ContextReference font) {
        return font.GetCodecId() != 0;
    }
}
/// <summary>
/// Reads the two endpoints of a measure shape, places its measure line at an offset from them, and
/// sizes its text rectangle to the line length and the style's font height.
/// </summary>
internal sealed class OdMeasureShapeHandler : OdStyledObjectReader {
    public OdMeasureShapeHandler() {
    }
    protected override void ReadStyledChildren(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject odObject, System.Xml.XmlNode node) {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMeasure measure = odObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMeasure;
        // Objects that are not OdMeasure, or a missing node, leave the object unchanged.
        if (measure == null) {
            return;
        }
        if (node == null) {
            return;
        }
        SelneNo.PointF start, end;
        OdXmlParser.ReadPointPair(node.Attributes, out start, out end);
        measure.Point3 = start;
        measure.Point4 = end;
        float angle = OpenDocumentRenderHelper.GetAngle(start, end);
        // UpdateMeasureLine must run before the distance, because it sets Point1 and Point2, which
        // give the rectangle width. Both points move by the same offset, so the width equals the
        // distance between the two read endpoints.
        UpdateMeasureLine(angle, measure);
        float length = OpenDocumentRenderHelper.GetDistance(measure.Point1, measure.Point2);
        measure.Rectangle = new SelneNo.RectangleF(0f, 0f, length, (float)measure.Style.Font.Height);
    }
    /// <summary>
    /// Both endpoints are shifted by lineDistance plus the larger guide, along the endpoint angle
    /// minus 90 degrees; 0.017453292 converts degrees to radians, sine gives the x shift and cosine
    /// the y shift, and both are subtracted.
    /// </summary>
    private void UpdateMeasureLine(float angle, SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMeasure measure) {
        // A zero MeasureLineDistance leaves only the fixed base distance.
        float lineDistance = measure.Style.MeasureLineDistance != 0f ? measure.Style.MeasureLineDistance + 31.520002f : 31.520002f;
        float guide = measure.Style.EndGuide > measure.Style.StartGuide ? measure.Style.EndGuide : measure.Style.StartGuide;
        float offset = lineDistance + guide;
        angle = (angle - 90f) * 0.017453292f;
        float offsetX = (float)System.Math.Sin(angle) * offset;
        float offsetY = (float)System.Math.Cos(angle) * offset;
        SelneNo.PointF first = new SelneNo.PointF(measure.Point3.X - offsetX, measure.Point3.Y - offsetY);
        SelneNo.PointF second = new SelneNo.PointF(measure.Point4.X - offsetX, measure.Point4.Y - offsetY);
        measure.Point1 = first;
        measure.Point2 = second;
    }
}
/// <summary>
/// Pairs a size with a transform that must not be null. The null check runs before either field is
/// set, and private setters keep both fixed after construction.
/// </summary>
internal sealed class SizedHandle {
    private System.Drawing.SizeF size;
    private Transform2D handle;
    public SizedHandle(System.Drawing.SizeF size, Transform2D handle) {
        if (handle == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522696663));
        }
        SetSize(size);
        SetHandle(handle);
    }
    public System.Drawing.SizeF GetSize() {
        return size;
    }
    private void SetSize(System.Drawing.SizeF value) {
        size = value;
    }
    public Transform2D GetHandle() {
        return handle;
    }
    private void SetHandle(Transform2D value) {
        handle = value;
    }
}
/// <summary>
/// Fills a path object from a polygon record whose layout depends on the file version. It reads
/// start and end points, an index and, from version 600 on, a point list with one type byte per
/// point. Objects that are not CdrPathObject2 are left unchanged.
/// </summary>
internal sealed class CdrPolygonReader : RecordProcessorBase {
    public CdrPolygonReader() {
    }
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdr, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int recordLength) {
        CdrPathObject2 path = cdrObject as CdrPathObject2;
        if (path == null) {
            return;
        }
        short count;
        double startX = 0d;
        double startY = 0d;
        double endX = 0d;
        double endY = 0d;
        int index = 0;
        // Before version 600 only a start point and the index are read. The end point stays (0,
        // 0), Points and Data are not assigned, and versions below 400 have two extra bytes before
        // the index.
        if (cdr.Version < 600) {
            startX = reader.ReadLength(cdr.BitDepth);
            startY = reader.ReadLength(cdr.BitDepth);
            endX = 0d;
            endY = 0d;
            if (cdr.Version < 400) {
                reader.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
            }
            reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
            index = reader.ReadIntByWidthCompat(cdr.BitDepth);
            reader.GetStream().Seek(20L, System.IO.SeekOrigin.Current);
        } else {
            startX = reader.ReadLength(cdr.BitDepth);
            startY = reader.ReadLength(cdr.BitDepth);
            endX = reader.ReadLength(cdr.BitDepth);
            endY = reader.ReadLength(cdr.BitDepth);
            // These two skips together pass 32 bytes between the end point and the index.
            reader.GetStream().Seek(16L, System.IO.SeekOrigin.Current);
            reader.GetStream().Seek(16L, System.IO.SeekOrigin.Current);
            index = reader.ReadIntByWidthCompat(cdr.BitDepth);
            // The gap after the index depends on version: 8 bytes below 800, 12 in the 800s, and
            // 20 from 900 on.
            if (cdr.Version < 800) {
                reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
            } else if (cdr.Version >= 800 && cdr.Version < 900) {
                reader.GetStream().Seek(12L, System.IO.SeekOrigin.Current);
            } else {
                reader.GetStream().Seek(20L, System.IO.SeekOrigin.Current);
            }
            count = reader.ReadInt16();
            reader.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
            // Each point takes two coordinates of 2 bytes at bit depth 16 (4 otherwise) plus one
            // type byte, so 5 or 9 bytes. The count is clamped to what the rest of the record can
            // hold; e.g. 90 bytes left at 9 bytes each allows at most 10 points.
            short pointSize = (short)(2 * (cdr.BitDepth == 16 ? 2 : 4) + 1);
            if (count > reader.GetRemainingLength() / pointSize) {
                count = (short)(reader.GetRemainingLength() / pointSize);
            }
            SelneNo.FileFormats.Cdr.Types.PointD[] points = new SelneNo.FileFormats.Cdr.Types.PointD[count];
            byte[] pointTypes = new byte[count];
            // All coordinates are read first, then all type bytes in a separate run.
            for (int i = 0; i < count; i++) {
                points[i] = new SelneNo.FileFormats.Cdr.Types.PointD(reader.ReadLength(cdr.BitDepth), reader.ReadLength(cdr.BitDepth));
            }
            for (int i = 0; i < count; i++) {
                pointTypes[i] = reader.ReadByteValue();
            }
            path.Points = points;
            path.Data = pointTypes;
        }
        path.Index = index;
        path.Start = new SelneNo.FileFormats.Cdr.Types.PointD(startX, startY);
        path.End = new SelneNo.FileFormats.Cdr.Types.PointD(endX, endY);
    }
}
/// <summary>
/// ReadRecord reads nothing from reader; it replaces record with an EmfPlusGetDc built from it and
/// returns true. InitializeWrite writes nothing.
/// </summary>
internal sealed class EmfPlusGetDcHandler : EmfPlusRecordSerializer {
    public EmfPlusGetDcHandler() {
    }
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusGetDc getDc = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusGetDc(record);
        record = getDc;
        return true;
    }
    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context) {
    }
}
/// <summary>
/// Loader for 8-bit grayscale layers; CreateDecoder ignores the palette and returns a new
/// Gray8ArgbDecoder on each call.
/// </summary>
[Label]
internal sealed class GrayscaleHandler : PsdLayerLoaderBase {
    public GrayscaleHandler(IBlockDecoder decoder) : base(SelneNo.FileFormats.Psd.ColorModes.Grayscale, 8, decoder) {
    }
    protected override IPixelTransform CreateDecoder(SelneNo.IColorPalette palette) {
        return new Gray8ArgbDecoder();
    }
}
/// <summary>
/// Colour model for 8-bit indexed images; each call wraps the given palette in a new
/// PaletteRowConverter.
/// </summary>
internal sealed class IndexedColorModeHandler : PsdColorModelBase {
    public IndexedColorModeHandler(ICompressionCodec codec) : base(SelneNo.FileFormats.Psd.ColorModes.Indexed, 8, codec) {
    }
    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette palette) {
        return new PaletteRowConverter(palette);
    }
}
/// <summary>
/// IsValidSignature checks an 8-byte signature. ReadImage skips those 8 bytes, then reads a fixed
/// header, a list of entries and alignment padding into an ExtendedRecord3.
/// </summary>
[Label]
internal sealed class BinaryHeaderLoader : ImageLoaderBase {
    public BinaryHeaderLoader() {
    }
    /// <summary>
    /// Reads eight bytes from the current position and compares both big-endian words with fixed
    /// constants; a short read returns false. The stream is left after the bytes it read.
    /// </summary>
    public bool IsValidSignature(SelneNo.StreamContainer stream, int index) {
        bool isValid = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
            isValid = signature == 943868237 && 1349274724 == key;
        }
        return isValid;
    }
    public ImageHeaderBase ReadImage(SelneNo.StreamContainer stream, int index) {
        // The stream is expected to sit at the signature, and these 8 bytes are skipped without
        // being checked again.
        stream.Seek(8L, SelneNo.SeekOrigin.Current);
        ExtendedRecord3 record;
        byte[] buffer = PsdStrings.ReadBytes(stream, 4L);
        BigEndianConverter.ReadBigEndianUInt32(buffer, 0);
        // The alignment at the end counts from this position, which is just after the 4-byte value
        // above.
        long start = stream.Position;
        record = new ExtendedRecord3();
        buffer = PsdStrings.ReadBytes(stream, 8L);
        PsdLayerBase.RequireEqual(PsdStrings.DecodeAscii(buffer, 0, 4), StringTable.GetString(1522733856), StringTable.GetString(1522744145));
        record.Depth(BigEndianConverter.ReadBigEndianInt32(buffer, 4));
        PsdLayerBase.RequireEqual(record.GetFrameCount(), 3, StringTable.GetString(1522744099));
        double[] matrix;
        string id = PsdStrings.ReadPascalStringNoPad(stream);
        // System.Guid(string) throws FormatException if the Pascal string is not GUID text.
        record.SetId(new System.Guid(id));
        // Block of 80 bytes: delay, width, height and disposal as four big-endian ints at offsets
        // 0, 4, 8 and 12, then eight big-endian doubles from 16 to 80.
        buffer = PsdStrings.ReadBytes(stream, 80L);
        record.SetDelay(BigEndianConverter.ReadBigEndianInt32(buffer, 0));
        record.SetWidth(BigEndianConverter.ReadBigEndianInt32(buffer, 4));
        record.SetHeight(BigEndianConverter.ReadBigEndianInt32(buffer, 8));
        record.SetDisposal((BlendModeType)BigEndianConverter.ReadBigEndianInt32(buffer, 12));
        matrix = new double[8];
        record.SetMatrix(matrix);
        for (int i = 0; i < 8; i++) {
            matrix[i] = BigEndianConverter.ReadBigEndianDouble(buffer, 16 + i * 8);
        }
        // The counter must be 0 and the pixel bits must be 16; each is checked through
        // RequireEqual.
        buffer = PsdStrings.ReadBytes(stream, 8L);
        record.SetCounter(BigEndianConverter.ReadBigEndianInt32(buffer, 0));
        PsdLayerBase.RequireEqual(record.GetCounter(), 0, StringTable.GetString(1522744310));
        record.SetPixelBits(BigEndianConverter.ReadBigEndianInt32(buffer, 4));
        PsdLayerBase.RequireEqual(record.GetPixelBits(), 16, StringTable.GetString(1522744270));
        string label;
        PrefixedValue nameValue;
        record.SetFrames(RecordHeaderReaderBase.ReadEntries(stream, out label, out nameValue));
        record.SetLabel(label);
        record.SetNameValue(nameValue);
        // Pads to a 4-byte boundary counted from start; e.g. after 37 bytes, 37 % 4 = 1, so 3 more
        // bytes are skipped.
        if ((stream.Position - start) % 4L != 0L) {
            stream.Seek(4L - (stream.Position - start) % 4L, SelneNo.SeekOrigin.Current);
        }
        return record;
    }
}
