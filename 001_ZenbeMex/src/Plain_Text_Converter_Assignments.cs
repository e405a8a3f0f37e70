/*
 * Groups several independent internal helpers used in document reading, comparison, layout and key
 * derivation. Parsed shape options become numbered shape attributes, a drawing record serialises
 * to a fixed 40-byte layout, and arrays of nine 64-bit words get copy, compare and big-integer
 * helpers. The style importer copies or maps source-document styles into the target during
 * comparison, recording each mapping before recursing so base and linked style chains resolve
 * once. Other types describe layout elements, hand out a byte buffer as read chunks, resolve frame
 * margins, store mail-merge settings read from RTF control words, and derive key bytes by hashing
 * a shared secret with a counter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Comparing;
using ZenbeMex.Drawing;
using ZenbeMex.Settings;

internal sealed class ShapeOptionApplier2 : ShapeOptionApplier {
    public ShapeOptionApplier2() {
    }
    /// <summary>
    /// Consumes each remaining name/value pair from the reader and routes each recognised name to a
    /// numbered shape attribute, either directly or through the base-class helpers. The value is
    /// fetched before the name, but both belong to the current pair. A name that matches no branch
    /// is not applied. Instead it raises a minor formatting-loss warning from the shapes source
    /// that includes the name, and reading continues.
    /// </summary>
    internal static void ApplyShapeOptions(ShapeBase shape, TokenReader3 reader) {
        while (reader.MoveNext()) {
            string value = reader.GetValue();
            string name = reader.GetName();
            if (name == StringTable.GetString(1246911145)) {
                ShapeOptionApplier.ApplyBooleanSettingOrDefault(shape, 574, value, true);
            } else if (name == StringTable.GetString(1247136171)) {
                shape.SetShapeAttribute(512, EnumTextCodec.ParseListKind(value));
            } else if (name == StringTable.GetString(1247139333)) {
                shape.SetShapeAttribute(513, NumericConverter.ParseValue(value));
            } else if (name == StringTable.GetString(1247388830)) {
                shape.SetShapeAttribute(514, NumericConverter.ParseValue(value));
            } else if (name == StringTable.GetString(1247612326)) {
                ShapeOptionApplier.ApplyOption(shape, 516, value);
            } else if (name == StringTable.GetString(1247571904)) {
                // One value feeds two attribute keys, 528 and 529, through the base-class pair
                // helper.
                ShapeOptionApplier.ApplyOptionPair(shape, 528, 529, value);
            } else if (name == StringTable.GetString(1247210604)) {
                ApplyBooleanPair(shape, 517, 518, value);
            } else if (name == StringTable.GetString(1247386910)) {
                ApplyBooleanPair(shape, 519, 520, value);
            } else if (name == StringTable.GetString(1247208916)) {
                // This option carries a comma-separated list spread over keys 521 to 526; see
                // ApplyOptionList.
                ApplyOptionList(shape, value);
            } else if (name == StringTable.GetString(1247386888)) {
                ShapeOptionApplier.ApplyDefaultedSetting(shape, 575, value);
            } else {
                reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable.GetString(1247389709), reader.GetName()));
            }
        }
    }
    /// <summary>
    /// Parses the value into tokens and applies the first as a boolean to firstKey, and the second,
    /// when present, to secondKey; further tokens are ignored. tokens[0] is read unconditionally,
    /// so ParseOptions must return at least one token.
    /// </summary>
    private static void ApplyBooleanPair(ShapeBase shape, int firstKey, int secondKey, string value) {
        ItemToken2[] tokens = ShapeOptionApplier.ParseOptions(value);
        ShapeOptionApplier.ApplyBooleanSetting(shape, firstKey, tokens[0]);
        if (tokens.Length > 1) {
            ShapeOptionApplier.ApplyBooleanSetting(shape, secondKey, tokens[1]);
        }
    }
    /// <summary>
    /// Splits on commas and assigns parts by position, stopping as soon as the parts run out. The
    /// first four parts go to keys 521..524 as options and the next two go to 525 and 526 as
    /// fixed-point numbers; anything past the sixth part is ignored. For example, a,b,c sets 521,
    /// 522 and 523 and returns. a,b,c,d,,5 sets 521..524, leaves 525 untouched because its part is
    /// empty, and parses 5 into 526.
    /// </summary>
    private static void ApplyOptionList(ShapeBase shape, string value) {
        int position, key, fixedKey;
        string[] parts = value.Split(new char[] { ',' });
        position = 0;
        int last = parts.Length - 1;
        // An empty part in this loop is still passed to ApplyOption. An empty input string splits
        // into one empty part, which reaches key 521.
        for (key = 521; key <= 524; key++) {
            ShapeOptionApplier.ApplyOption(shape, key, parts[position]);
            position++;
            if (position > last) {
                return;
            }
        }
        for (fixedKey = 525; fixedKey <= 526; fixedKey++) {
            string part = parts[position];
            // An empty part skips the fixed-point parse, so that attribute keeps its previous
            // value.
            if (part != string.Empty) {
                shape.SetShapeAttribute(fixedKey, ValueFormatter.ParseFixedPoint(part));
            }
            position++;
            if (position > last) {
                return;
            }
        }
    }
}

/// <summary>
/// Fixed-size binary record for a drawing object; each field has a getter/setter method pair, and
/// WriteTo emits the fields in declaration order.
/// </summary>
internal sealed class DrawingRecord : RecordBase2 {
    private int offsetX;
    private int offsetY;
    private ushort widthUnits;
    private ushort heightUnits;
    private ShapeTypeCode shapeType;
    private uint flags;
    private int rotation;
    private int zOrder;
    private uint fillColor;
    private uint lineColor;
    public DrawingRecord() {
    }
    /// <summary>
    /// Writes the size first and then each field in a fixed order, little-endian as BinaryWriter
    /// does. The layout is 4 bytes of size, two 4-byte offsets, two 2-byte dimensions, then six
    /// 4-byte values, totalling 4+8+4+24 = 40 bytes, which is what RecordSize reports. Changing a
    /// field's type or its order here changes the layout and must be matched in RecordSize.
    /// </summary>
    public override void WriteTo(BinaryWriter writer) {
        writer.Write(RecordSize);
        writer.Write(offsetX);
        writer.Write(offsetY);
        writer.Write(widthUnits);
        writer.Write(heightUnits);
        writer.Write((int)shapeType);
        writer.Write(flags);
        writer.Write(rotation);
        writer.Write(zOrder);
        writer.Write(fillColor);
        writer.Write(lineColor);
    }
    /// <summary>
    /// Derived only from the shape type, the height and the fill colour reinterpreted as int; the
    /// other fields do not affect it.
    /// </summary>
    public override int Checksum {
        get {
            return ByteTransform.Compute(shapeType, heightUnits, (int)fillColor);
        }
    }
    public override int RecordSize {
        get {
            return 40;
        }
    }
    public int OffsetX() {
        return offsetX;
    }
    public void OffsetX(int value) {
        offsetX = value;
    }
    public int OffsetY() {
        return offsetY;
    }
    public void OffsetY(int value) {
        offsetY = value;
    }
    public ushort WidthUnits() {
        return widthUnits;
    }
    public void WidthUnits(ushort value) {
        widthUnits = value;
    }
    public ushort HeightUnits() {
        return heightUnits;
    }
    public void HeightUnits(ushort value) {
        heightUnits = value;
    }
    public ShapeTypeCode ShapeType() {
        return shapeType;
    }
    public void ShapeType(ShapeTypeCode value) {
        shapeType = value;
    }
    public uint Flags() {
        return flags;
    }
    public void Flags(uint value) {
        flags = value;
    }
    public int Rotation() {
        return rotation;
    }
    public void Rotation(int value) {
        rotation = value;
    }
    public int ZOrder() {
        return zOrder;
    }
    public void ZOrder(int value) {
        zOrder = value;
    }
    public uint FillColor() {
        return fillColor;
    }
    public void FillColor(uint value) {
        fillColor = value;
    }
    public uint LineColor() {
        return lineColor;
    }
    public void LineColor(uint value) {
        lineColor = value;
    }
}

/// <summary>
/// Helpers over arrays of nine 64-bit words, with word 0 treated as least significant by IsOne and
/// ToBigInteger. The methods that take arrays index nine words, so a shorter array throws.
/// </summary>
internal static class FieldElementOps2 {
    public static void Copy(ulong[] source, ulong[] target) {
        for (int i = 0; i < 9; i++) {
            target[i] = source[i];
        }
    }
    public static void CopyRange(ulong[] source, int sourceOffset, ulong[] target, int targetOffset) {
        for (int i = 0; i < 9; i++) {
            target[targetOffset + i] = source[sourceOffset + i];
        }
    }
    public static ulong[] Create() {
        return new ulong[9];
    }
    /// <summary>
    /// Twice the normal length, 18 words.
    /// </summary>
    public static ulong[] CreateWide() {
        return new ulong[18];
    }
    /// <summary>
    /// Scans from word 8 down to word 0 and stops at the first difference; equality requires all
    /// nine words to match.
    /// </summary>
    public static bool Equals(ulong[] first, ulong[] second) {
        for (int i = 8; i >= 0; i--) {
            if (first[i] != second[i]) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// True only for the value one: word 0 equals 1 and words 1..8 are zero.
    /// </summary>
    public static bool IsOne(ulong[] value) {
        if (value[0] != 1ul) {
            return false;
        }
        for (int i = 1; i < 9; i++) {
            if (value[i] != 0ul) {
                return false;
            }
        }
        return true;
    }
    public static bool IsZero(ulong[] value) {
        for (int i = 0; i < 9; i++) {
            if (value[i] != 0ul) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Lays the nine words out as a 72-byte big-endian magnitude. Word i goes to byte offset (8 -
    /// i) * 8, so word 0 fills bytes 64..71 and word 8 fills bytes 0..7. Zero words are skipped
    /// because the new array already holds zeros there. The number is built with sign argument 1.
    /// </summary>
    public static BigNumber2 ToBigInteger(ulong[] value) {
        byte[] bytes = new byte[72];
        for (int i = 0; i < 9; i++) {
            ulong word = value[i];
            if (word != 0ul) {
                ByteWordConverter.ToBigEndian(word, bytes, (8 - i) << 3);
            }
        }
        return new BigNumber2(1, bytes);
    }
}

/// <summary>
/// Imports styles from the comparison's source document into its target. It reuses compatible
/// target styles and records each source-to-target index pair in the comparison context.
/// visitedStyles keeps MapStyle from handling the same target style twice.
/// </summary>
internal sealed class StyleImporter2 {
    private PropertyBag4 defaultRunAttributes;
    private ParagraphFormat3 defaultParagraphFormat;
    private readonly ComparisonOptions context;
    private readonly UniqueSet<Style> visitedStyles;
    /// <summary>
    /// Imports or maps each style of the source document, one extra trace indent level deep.
    /// </summary>
    internal void ImportAllStyles() {
        DebugTrace.TraceLine(StringTable.GetString(1247274572));
        DebugTrace.IncreaseIndent();
        foreach (Style style in context.GetSourceDocument().Styles) {
            this.ImportOrMapStyle(style);
        }
        DebugTrace.DecreaseIndent();
    }
    /// <summary>
    /// Copies a source style into the target and returns the copy's new index, or returns the
    /// existing mapped index if the source was already handled. The mapping is recorded right after
    /// the copy is added and before base and linked styles are followed. A chain that leads back to
    /// this style therefore ends at the early return instead of recursing again. A base or linked
    /// index of 12287 leaves that reference unfollowed.
    /// </summary>
    internal int ImportStyle(Style source) {
        if (context.IsStyleMapped(source.GetStyleIndex())) {
            return context.GetMappedStyleIndex(source.GetStyleIndex());
        }
        DebugTrace.TraceLine(string.Format(StringTable.GetString(1247274544), DescribeStyle(source)));
        Style copy = source.CloneStyle();
        copy.SetStyleIndex(context.GetTargetDocument().Styles.GetNextStyleIndex());
        // Defaults are filled while the copy still carries the base index it was cloned with,
        // before it is repointed below, so ApplyDefaults decides on that value.
        ApplyDefaults(copy);
        context.GetTargetDocument().Styles.AddStyle(copy, null);
        context.MapStyleIndex(source.GetStyleIndex(), copy.GetStyleIndex());
        if (source.GetBaseStyleIndex() != 12287) {
            copy.SetBaseStyleIndex(this.ImportOrMapStyle(source.GetBaseStyle()));
        }
        if (source.GetLinkedStyleIndex() != 12287) {
            copy.SetLinkedStyleIndex(this.ImportOrMapStyle(source.GetLinkedStyle()));
        }
        // A non-zero list id is imported into the target's lists and the new id is stored. For
        // list-type styles, the list definition is then linked back to the copy's new index.
        if (source.GetParagraphAttributes().GetListId() != 0) {
            copy.GetParagraphAttributes().SetListId(StyleUtil.ImportList(0, source.GetParagraphAttributes().GetListId(), context));
            if (copy.Type == StyleType.List) {
                copy.List.GetListDefinition().SetLinkedStyleIndex(copy.GetStyleIndex());
            }
        }
        return copy.GetStyleIndex();
    }
    /// <summary>
    /// Resolves a source style to a target index. Index 10 maps to itself, and a compatible target
    /// style found by identifier or name is reused through MapStyle. Otherwise the style is
    /// imported as a new copy.
    /// </summary>
    private int ImportOrMapStyle(Style source) {
        if (source.GetStyleIndex() == 10) {
            return 10;
        }
        Style match = FindMatchingStyle(source);
        if (match == null) {
            return this.ImportStyle(source);
        }
        // The matched style becomes semi-hidden only when the comparison targets Current and the
        // source is semi-hidden; in every other case this clears the flag.
        match.SemiHidden = context.CompareOptions.Target == ComparisonTargetType.Current && source.SemiHidden;
        // When the base indices differ, the match is repointed to the mapped or imported
        // equivalent of the source's base. This keeps the target's inheritance in line with the
        // source.
        if (match.GetBaseStyleIndex() != source.GetBaseStyleIndex() && source.GetBaseStyle() != null) {
            match.SetBaseStyleIndex(this.ImportOrMapStyle(source.GetBaseStyle()));
        }
        return this.MapStyle(match, source);
    }
    /// <summary>
    /// Fills in defaults only for styles whose base index is 12287 or 10; styles with any other
    /// base return at once. Run attributes are filled for every type, and paragraph attributes for
    /// all but character styles.
    /// </summary>
    private void ApplyDefaults(Style style) {
        if (style.GetBaseStyleIndex() != 12287 && style.GetBaseStyleIndex() != 10) {
            return;
        }
        CopyMissingAttributes(defaultRunAttributes, style.GetRunAttributes());
        if (style.Type != StyleType.Character) {
            CopyMissingAttributes(defaultParagraphFormat, style.GetParagraphAttributes());
        }
    }
    private static void CopyMissingAttributes(BorderStyleTarget source, BorderStyleTarget target) {
        for (int i = 0; i < source.Count(); i++) {
            CopyMissingAttribute(source, target, source.GetKey(i));
        }
    }
    /// <summary>
    /// Only keys the target lacks are copied, so attributes the style sets itself win over the
    /// defaults.
    /// </summary>
    private static void CopyMissingAttribute(BorderStyleTarget source, BorderStyleTarget target, int key) {
        if (target.Contains(key)) {
            return;
        }
        target.SetAttribute(key, source[key]);
    }
    /// <summary>
    /// Records that source maps to the existing target style and returns the target's index, or
    /// returns 0 when either style is null. A target already in visitedStyles returns the source's
    /// mapping at once, which stops cycles through base styles. Base styles are mapped first unless
    /// the source base index is 12287 or 10. The pair is then compared, except for table styles and
    /// the default paragraph font style.
    /// </summary>
    private int MapStyle(Style target, Style source) {
        if (target == null || source == null) {
            return 0;
        }
        if (visitedStyles.Contains(target)) {
            return context.GetMappedStyleIndex(source.GetStyleIndex());
        }
        visitedStyles.Add(target);
        if (context.IsStyleMapped(source.GetStyleIndex())) {
            return context.GetMappedStyleIndex(source.GetStyleIndex());
        }
        if (source.GetBaseStyleIndex() != 12287 && source.GetBaseStyleIndex() != 10) {
            // The returned index is not used; the call only maps and compares the base pair.
            this.MapStyle(target.GetBaseStyle(), source.GetBaseStyle());
        }
        if (target.Type != StyleType.Table && target.StyleIdentifier != StyleIdentifier.DefaultParagraphFont) {
            DebugTrace.TraceLine(string.Format(StringTable.GetString(1247274534), DescribeStyle(source)));
            CellComparer.CompareStyles(target, source, context);
        }
        context.MapStyleIndex(source.GetStyleIndex(), target.GetStyleIndex());
        return target.GetStyleIndex();
    }
    /// <summary>
    /// Built-in styles are looked up by identifier and custom ones by name. A candidate of a
    /// different type, or with a mismatched base, is rejected as null.
    /// </summary>
    private Style FindMatchingStyle(Style source) {
        Style candidate = source.BuiltIn ? context.GetTargetDocument().Styles.FindStyle(source.StyleIdentifier, false) : context.GetTargetDocument().Styles.FindStyle(source.Name, false);
        if (candidate == null || !AreCompatible(candidate, source)) {
            return null;
        }
        return candidate;
    }
    /// <summary>
    /// Two styles are compatible when they share a type and both have, or both lack, an effective
    /// base, with 12287 counting as none. Two nulls count as compatible; exactly one null does not.
    /// </summary>
    private static bool AreCompatible(Style first, Style second) {
        if (first == null && second == null) {
            return true;
        }
        if (first != null && second == null) {
            return false;
        }
        if (first == null) {
            return false;
        }
        if (first.Type != second.Type) {
            return false;
        }
        int firstBase = GetEffectiveBaseIndex(first);
        int secondBase = GetEffectiveBaseIndex(second);
        if (firstBase == 12287 && secondBase != 12287) {
            return false;
        }
        if (firstBase != 12287 && secondBase == 12287) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// For character styles a base of 10 counts as no base and returns 12287. For example, a
    /// character style based on 10 and one with base 12287 both yield 12287, so they pass the base
    /// check in AreCompatible.
    /// </summary>
    private static int GetEffectiveBaseIndex(Style style) {
        if (style.Type == StyleType.Character) {
            if (style.GetBaseStyleIndex() != 10) {
                return style.GetBaseStyleIndex();
            }
            return 12287;
        }
        return style.GetBaseStyleIndex();
    }
    /// <summary>
    /// Trace text names custom styles by name and built-in ones by identifier.
    /// </summary>
    private static string DescribeStyle(Style style) {
        if (!style.BuiltIn) {
            return string.Format(StringTable.GetString(1247186458), style.Name);
        }
        return string.Format(StringTable.GetString(1247274507), style.StyleIdentifier);
    }
}

/// <summary>
/// A named format built with a fixed name string, a true flag, a real value of 1, and three flag
/// checkers combined in the order third, first, second.
/// </summary>
internal sealed class DefaultPropertyGroup : NamedFormat {
    internal DefaultPropertyGroup() : base(StringTable.GetString(1247207918), true, new RealNumberToken(1d), ArrayBuilder.Combine(new IFlagChecker[] { ArrayBuilder.ThirdChecker, ArrayBuilder.FirstChecker, ArrayBuilder.SecondChecker })) {
    }
}

/// <summary>
/// Base for layout elements that write themselves as one element. The element holds a type, kind,
/// bounds, an optional caption and an optional index, followed by subclass-specific details.
/// </summary>
internal abstract class LayoutElement2 : ElementBase3, IDrawable {
    private readonly string caption;
    internal abstract void Layout(RenderContext3 renderContext, StringKeyedDictionary<RevisionAuthor> firstAuthors, StringKeyedDictionary<RevisionAuthor> secondAuthors);
    protected abstract void DescribeDetails(ElementWriter2 writer);
    internal abstract string Kind();
    /// <summary>
    /// -1 marks an unset index; WriteProperties writes the index only when it is 0 or more.
    /// </summary>
    private int index = -1;
    private RectangleF bounds = RectangleF.Empty;
    protected LayoutElement2(ExportContext6 exportContext, RectangleF bounds, string caption) : base(exportContext) {
        this.bounds = bounds;
        this.caption = caption;
    }
    /// <summary>
    /// StartElement opens the element and the fixed attributes follow. DescribeDetails lets the
    /// subclass add its content last, and EndElement closes the element. The caption is written
    /// only when it has characters.
    /// </summary>
    protected override void WriteProperties(ElementWriter2 writer) {
        writer.StartElement();
        writer.WriteAttribute(StringTable.GetString(1247094334), StringTable.GetString(1247088911));
        writer.WriteAttribute(StringTable.GetString(1247093850), Kind());
        writer.WriteAttribute(StringTable.GetString(1247087513), Bounds());
        if (StringHelper.HasChars(caption)) {
            writer.WriteElementString(StringTable.GetString(1247087481), caption);
        }
        if (Index >= 0) {
            writer.WriteAttribute(StringTable.GetString(1247087465), Index);
        }
        DescribeDetails(writer);
        writer.EndElement();
    }
    internal RectangleF Bounds() {
        return bounds;
    }
    internal void Bounds(RectangleF value) {
        bounds = value;
    }
    public int Index {
        get {
            return index;
        }
        set {
            index = value;
        }
    }
}

internal sealed class Placeholder2 {
    public Placeholder2() {
    }
}

/// <summary>
/// Presents one in-memory byte sequence as a read source: reads hand back whatever is still
/// buffered, and releases trim the front of it.
/// </summary>
internal sealed class ObservableBuffer : AsyncStreamSource {
    private ByteSequence2<byte> buffer;
    private bool failed;
    /// <summary>
    /// Completion flag held as an int so Interlocked can set and clear it atomically; 1 means
    /// Complete was called and has not yet been reported.
    /// </summary>
    private int completed;
    public ObservableBuffer(ByteSequence2<byte> buffer) {
        this.buffer = buffer;
    }
    public override void ReleaseBuffer(ReleaseToken consumed) {
        ReleaseBuffers(consumed, consumed);
    }
    /// <summary>
    /// The examined position is not used. Consuming up to the end empties the buffer; otherwise the
    /// buffer becomes the slice starting at the consumed position.
    /// </summary>
    public override void ReleaseBuffers(ReleaseToken consumed, ReleaseToken examined) {
        ThrowIfFailed();
        if (consumed.Equals(buffer.End())) {
            buffer = ByteSequence2<byte>.Empty;
            return;
        }
        buffer = buffer.Slice(consumed);
    }
    public override void Complete() {
        Interlocked.Exchange(ref completed, 1);
    }
    /// <summary>
    /// Only the first call has an effect: it marks the source failed and drops the buffer. After
    /// that, reads and releases throw. The exception argument is not stored.
    /// </summary>
    public override void Fail(Exception exception = null) {
        if (failed) {
            return;
        }
        failed = true;
        buffer = ByteSequence2<byte>.Empty;
    }
    /// <summary>
    /// Never waits. It returns the TryReadItem chunk when one is available, or else an already
    /// finished result holding an empty chunk that is not marked completed.
    /// </summary>
    public override TaskResult<ReadChunk> ReadItemAsync(CancellationToken cancellationToken = default(CancellationToken)) {
        ReadChunk chunk;
        if (TryReadItem(out chunk)) {
            return new TaskResult<ReadChunk>(chunk);
        }
        chunk = new ReadChunk(ByteSequence2<byte>.Empty, false, true);
        return new TaskResult<ReadChunk>(chunk);
    }
    /// <summary>
    /// The completion flag is swapped back to 0 as it is read, so one read reports a Complete call.
    /// For example, after Complete with an empty buffer, the first call returns an empty chunk
    /// marked completed and the next call returns false. Reading does not shrink the buffer; only
    /// the release methods do, so repeated reads return the same bytes.
    /// </summary>
    public override bool TryReadItem(out ReadChunk chunk) {
        ThrowIfFailed();
        bool isCompleted = Interlocked.Exchange(ref completed, 0) == 1;
        if (isCompleted || buffer.Length() > 0L) {
            chunk = new ReadChunk(buffer, isCompleted, true);
            return true;
        }
        chunk = default(ReadChunk);
        return false;
    }
    private void ThrowIfFailed() {
        if (failed) {
            ArgumentGuard2.ThrowInvalidOperation();
        }
    }
}

internal class MarginedFrame : LayoutBase5 {
    private readonly IFontMetrics fontMetrics;
    private float originX;
    private float originY;
    private float leftMargin;
    private float topMargin;
    internal MarginedFrame(Collection2 items, DocumentContext5 documentContext, LayoutMetrics metrics, IFontMetrics fontMetrics) : base(items, documentContext, metrics) {
        this.fontMetrics = fontMetrics;
    }
    protected float LeftMargin() {
        return leftMargin;
    }
    protected void LeftMargin(float value) {
        leftMargin = value;
    }
    protected float TopMargin() {
        return topMargin;
    }
    protected void TopMargin(float value) {
        topMargin = value;
    }
    /// <summary>
    /// Sets the origin from the options through ScaleWidth; without options the origin keeps its
    /// current value.
    /// </summary>
    internal MarginedFrame ResolveOrigin() {
        if (GetOptions() != null) {
            originX = ScaleWidth(GetOptions().GetRightMargin());
            originY = ScaleWidth(GetOptions().GetTopMargin());
        }
        return this;
    }
    /// <summary>
    /// The Resolve methods return this so calls can be chained. Options take precedence over font
    /// metrics here; with neither, the margin keeps its current value.
    /// </summary>
    internal virtual MarginedFrame ResolveLeftMargin() {
        if (GetOptions() != null) {
            LeftMargin(ScaleWidth(GetOptions().GetBottomMargin()));
        } else if (fontMetrics != null) {
            LeftMargin(fontMetrics.LineSpacing());
        }
        return this;
    }
    /// <summary>
    /// Follows the same order as ResolveLeftMargin: options first, then the font metrics' kerning
    /// value, otherwise unchanged.
    /// </summary>
    internal MarginedFrame ResolveTopMargin() {
        if (GetOptions() != null) {
            TopMargin(ScaleWidth(GetOptions().GetGutterWidth()));
        } else if (fontMetrics != null) {
            TopMargin(fontMetrics.Kerning());
        }
        return this;
    }
    /// <summary>
    /// Packs the current left and top margins into a vector; the Resolve methods must run first for
    /// it to reflect them.
    /// </summary>
    internal IRatioMetric ToPadding() {
        return new PlanarVector(LeftMargin(), TopMargin());
    }
}

/// <summary>
/// Plain holder for a product name and two flags, with no validation.
/// </summary>
internal sealed class LicenseInfo {
    private string productName;
    private bool isFreeType;
    private bool isPluginProduct;
    public LicenseInfo() {
    }
    public string ProductName {
        get {
            return productName;
        }
        set {
            productName = value;
        }
    }
    public bool IsFreeType {
        get {
            return isFreeType;
        }
        set {
            isFreeType = value;
        }
    }
    public bool IsPluginProduct {
        get {
            return isPluginProduct;
        }
        set {
            isPluginProduct = value;
        }
    }
}

/// <summary>
/// Reads mail-merge settings from RTF into the document's MailMergeSettings, fetched once at
/// construction. Anything it does not recognise goes to the base handler.
/// </summary>
internal sealed class MailMergeDataHandler : FieldHandlerBase {
    private readonly MailMergeSettings settings;
    internal MailMergeDataHandler(RtfReaderState state) : base(state) {
        settings = GetDocument().GetSettings().MailMergeSettings;
    }
    /// <summary>
    /// Each key group lists alternative names for one setting, and the same string is then parsed
    /// into that setting's value. Single names either set a flag to true or parse an integer. A
    /// name that matches nothing falls through to the base implementation.
    /// </summary>
    internal override void ApplyMailMergeProperty(ValueBuffer value) {
        string name = value.GetAsString();
        if (MatchesAny(name, 1247296655, 1247296697, 1247296672, 1247296628, 1247296580, 1247296534)) {
            settings.MainDocumentType = DocumentFormatConverter.ParseMailMergeMainType(value.GetAsString());
        } else if (MatchesAny(name, 1247296604, 1247296557, 1247294423, 1247294343, 1247294313, 1247294291)) {
            settings.DataType = DocumentFormatConverter.ParseMailMergeDataType(value.GetAsString());
        } else if (MatchesAny(name, 1247294277, 1247294250, 1247294457, 1247294395)) {
            settings.Destination = DocumentFormatConverter.ParseMailMergeDestination(value.GetAsString());
        } else if (name == StringTable.GetString(1247294444)) {
            settings.LinkToQuery = true;
        } else if (name == StringTable.GetString(1247294383)) {
            // Recognised but not stored.
        } else if (name == StringTable.GetString(1247294355)) {
            settings.DoNotSupressBlankLines = true;
        } else if (name == StringTable.GetString(1247294233)) {
            settings.ActiveRecord = value.ParseInt();
        } else if (name == StringTable.GetString(1247294217)) {
            settings.CheckErrors = (MailMergeCheckErrors)value.ParseInt();
        } else if (name == StringTable.GetString(1247294201)) {
            settings.MailAsAttachment = true;
        } else if (name == StringTable.GetString(1247294185)) {
            settings.ViewMergedData = true;
        } else {
            base.ApplyMailMergeProperty(value);
        }
    }
    /// <summary>
    /// Returns true if the name equals the string stored under any of the given keys, checking in
    /// order and stopping at the first match.
    /// </summary>
    private static bool MatchesAny(string name, params int[] keys) {
        foreach (int key in keys) {
            if (name == StringTable.GetString(key)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Dispatches on the control word currently being read. The data form of the connect string is
    /// decoded from raw bytes as UTF-16 little-endian and always overwrites the setting. The plain
    /// form only fills an empty connect string. A plain value that arrives after one is set is
    /// dropped without reaching the base handler.
    /// </summary>
    internal override void ApplyConnectionProperty(ValueBuffer value) {
        switch (GetCurrentControlWord()) {
        case CompatMode.MailMergeConnectStringData:
            settings.ConnectString = Encoding.Unicode.GetString(value.GetTextBytes());
            return;
        case CompatMode.MailMergeConnectString:
            if (settings.ConnectString == string.Empty) {
                settings.ConnectString = value.GetText();
                return;
            }
            break;
        case CompatMode.MailMergeDataSource:
            settings.DataSource = value.GetText();
            return;
        case CompatMode.MailMergeQuery:
            settings.Query = value.GetText();
            return;
        case CompatMode.MailMergeHeaderSource:
            settings.HeaderSource = value.GetText();
            return;
        case CompatMode.MailMergeAddressFieldName:
            settings.AddressFieldName = value.GetText();
            return;
        case CompatMode.MailMergeMailSubject:
            settings.MailSubject = value.GetText();
            return;
        default:
            base.ApplyConnectionProperty(value);
            break;
        }
    }
    /// <summary>
    /// Control words from MailMergeConnectStringData to MailMergeMailSubject are handled by this
    /// same object, which relies on those enum values being contiguous. The ODSO group gets its own
    /// reader.
    /// </summary>
    internal override ChildHandler CreateRecordHandler(ChildContext context) {
        CompatMode controlWord = context.GetControlWord();
        if (controlWord >= CompatMode.MailMergeConnectStringData && controlWord <= CompatMode.MailMergeMailSubject) {
            return this;
        }
        if (controlWord == CompatMode.MailMergeOdso) {
            return new OdsoSettingsReader(ReaderState);
        }
        return base.CreateRecordHandler(context);
    }
    private CompatMode GetCurrentControlWord() {
        return ReaderState.GetControlWordTable().GetCurrent().GetContext().GetControlWord();
    }
}

/// <summary>
/// Derives key bytes from a shared secret by hashing it block by block with an encoded info
/// structure and a 32-bit counter that starts at 1. Bind must be called before ReadBuffer to supply
/// the algorithm, key size, secret and optional extra info.
/// </summary>
internal sealed class KeyStreamWriter : IBufferReader {
    private readonly ByteWriter3 digest;
    private ItemKey2 algorithm;
    private int keySize;
    private byte[] sharedSecret;
    private byte[] extraInfo;
    public KeyStreamWriter(ByteWriter3 digest) {
        this.digest = digest;
    }
    /// <summary>
    /// The parameters must be a KeyInfoReader, or the cast throws.
    /// </summary>
    public void Bind(CipherParameters4 parameters) {
        KeyInfoReader keyInfo = (KeyInfoReader)parameters;
        algorithm = keyInfo.GetAlgorithm();
        keySize = keyInfo.GetKeySize();
        sharedSecret = keyInfo.GetSharedSecret();
        extraInfo = keyInfo.GetExtraInfo();
    }
    public ByteWriter3 GetBufferRef {
        get {
            return digest;
        }
    }
    /// <summary>
    /// Fills length bytes at offset and returns length, using digest.Offset() as the block size.
    /// The block count rounds up: 40 bytes with a 32-byte block gives (40 + 31) / 32 = 2 blocks,
    /// the first copied whole and the second contributing its first 8 bytes. Each block hashes the
    /// secret, then an encoding of the algorithm with the big-endian counter, the extra info under
    /// explicit tag 0 when present, and the key size under tag 2. The digest is closed at the end.
    /// </summary>
    public int ReadBuffer(byte[] output, int offset, int length) {
        ArgumentChecker.CheckRange(output, offset, length, StringTable.GetString(1247080644));
        long outputLength = length;
        int digestSize = digest.Offset();
        if (outputLength > 8589934591L) {
            throw new ArgumentException(StringTable.GetString(1246045234));
        }
        int blockCount = (int)((outputLength + digestSize - 1L) / digestSize);
        byte[] block = new byte[digestSize];
        uint counter = 1u;
        for (int i = 0; i < blockCount; i++) {
            // The info list is rebuilt each round because the counter inside it changes.
            ItemList info = new ItemList(new ItemList2(algorithm, new BinaryValue(ByteWordConverter.ToBigEndian(counter))));
            if (extraInfo != null) {
                info.Add(new ExplicitTag(true, 0, new BinaryValue(extraInfo)));
            }
            info.Add(new ExplicitTag(true, 2, new BinaryValue(ByteWordConverter.ToBigEndian((uint)keySize))));
            byte[] encodedInfo = new ItemList2(info).TryToByteArray();
            digest.Write(sharedSecret, 0, sharedSecret.Length);
            digest.Write(encodedInfo, 0, encodedInfo.Length);
            digest.ReadBlock(block, 0);
            // While more than one block's worth remains, whole blocks are copied and offset and
            // length advance; the final block copies only the remainder.
            if (length > digestSize) {
                Array.Copy(block, 0, output, offset, digestSize);
                offset += digestSize;
                length -= digestSize;
            } else {
                Array.Copy(block, 0, output, offset, length);
            }
            counter++;
        }
        digest.Close();
        return (int)outputLength;
    }
}
