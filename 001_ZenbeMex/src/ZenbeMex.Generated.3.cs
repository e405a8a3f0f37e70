/// <summary>
/// Stores a color as three double components and converts it to ColorValue2 by scaling each by 255
/// and rounding, passing them in blue, green, red order; Clone copies the components and then lets
/// the base copy its own state through CopyTo. The other types are small and independent: a byte
/// comparison of exported data against stored signature bytes, a glyph with an extra advance, a
/// nullable byte-stream serializer, a paired start and end writer for shape elements, a kind-tagged
/// struct, a saver that attaches MathML to converted shapes, and a scan of raw bytes for a
/// fixed-point placement point.
/// </summary>
internal sealed class RgbColor : ColorConverter4 {
    private double red;
    private double green;
    private double blue;
    public RgbColor() {
    }
    protected override ColorValue2 ToDrawingColor(IThemeResolver resolver) {
        // Components are scaled without clamping, so values outside 0 to 1 give results outside 0
        // to 255; for example 0.5 becomes 127.5 before MathUtil.Round.
        int blueValue = MathUtil.Round(Blue() * 255d);
        int greenValue = MathUtil.Round(Green() * 255d);
        int redValue = MathUtil.Round(Red() * 255d);
        return new ColorValue2(blueValue, greenValue, redValue);
    }
    public override ColorConverter4 Clone() {
        RgbColor clone = new RgbColor();
        clone.SetBlue(Blue());
        clone.SetGreen(Green());
        clone.SetRed(Red());
        CopyTo(clone);
        return clone;
    }
    public override bool Equals(object obj) {
        // The cast below relies on base.Equals having returned true; components are compared with
        // MathUtil.AreEqual rather than with ==.
        if (!base.Equals(obj)) {
            return false;
        }
        RgbColor other = (RgbColor)obj;
        return MathUtil.AreEqual(other.Blue(), Blue()) && MathUtil.AreEqual(other.Green(), Green()) && MathUtil.AreEqual(other.Red(), Red());
    }
    public override int GetHashCode() {
        return base.GetHashCode() ^ Blue().GetHashCode() ^ Green().GetHashCode() ^ Red().GetHashCode();
    }
    public override ColorModel GetColorType() {
        return ColorModel.Rgb;
    }
    internal double Blue() {
        return blue;
    }
    internal void SetBlue(double value) {
        blue = value;
    }
    internal double Green() {
        return green;
    }
    internal void SetGreen(double value) {
        green = value;
    }
    internal double Red() {
        return red;
    }
    internal void SetRed(double value) {
        red = value;
    }
}
internal sealed class SignatureVerifier2 {
    private readonly IPathResolver pathResolver;
    private readonly SignerData signerData;
    [System.Obsolete("Use constructor taking 'IDigestAlgorithmFinder' instead")]
    public SignatureVerifier2(ResolverAdapter resolver, SignerData signerData) : this((IPathResolver)resolver, signerData) {
    }
    public SignatureVerifier2(IPathResolver pathResolver, SignerData signerData) {
        this.pathResolver = pathResolver;
        this.signerData = signerData;
    }
    public ContainerWrapper GetDigestAlgorithm() {
        return signerData.GetDigestAlgorithm();
    }
    public HeaderBlock GetPublicKey() {
        return signerData.GetPublicKey();
    }
    public BigNumber GetCertificate() {
        return signerData.GetPublicKey().GetCertificateValue();
    }
    public bool VerifySignature(ContentItem2 content) {
        // The content's tag is wrapped in OptionalTag and its certificates are passed on, so both
        // overloads end in the same byte comparison.
        return VerifySignatureData(new OptionalTag(content.GetTag()), content.GetCertificates());
    }
    public bool VerifySignatureData(OptionalTag tag, CertificateChain chain) {
        // Returns true only when the bytes exported from tag, chain and resolver equal the stored
        // signature bytes according to ByteArrayHelper.AreEqual.
        byte[] digest = PartBytesExporter.ExportPartBytes(tag, chain, pathResolver);
        return ByteArrayHelper.AreEqual(signerData.GetSignature().GetBytes(), digest);
    }
}
internal sealed class AdjustedGlyph : ZenbeMex.Shaping.Glyph {
    /// <summary>
    /// Extra advance in the same units as Advance, added on top of it by GetWidth.
    /// </summary>
    private readonly int additionalAdvance;
    public AdjustedGlyph(ZenbeMex.Shaping.Glyph glyph, int additionalAdvance) : base(glyph.GlyphIndex, glyph.Advance, glyph.AdvanceOffset, glyph.AscenderOffset) {
        this.additionalAdvance = additionalAdvance;
    }
    public int GetAdvanceOffset() {
        return additionalAdvance;
    }
    /// <summary>
    /// Narrowed to short, so stored values outside -32768 to 32767 wrap around.
    /// </summary>
    public override short AdditionalAdvance {
        [ZenbeMex.XAttr.DisplayName]
        get {
            return (short)GetAdvanceOffset();
        }
    }
    public override ZenbeMex.Shaping.Glyph Clone() {
        // The copy takes the base glyph data from this instance and keeps the same extra advance.
        return new AdjustedGlyph(this, additionalAdvance);
    }
    /// <summary>
    /// Font units are scaled to size by fontSize / unitsPerEm. Example: Advance 1000 and extra 24
    /// at fontSize 12 with unitsPerEm 2048 give 1024 * 12 / 2048 = 6.
    /// </summary>
    public override float GetWidth(int unitsPerEm, float fontSize) {
        return (Advance + AdditionalAdvance) * fontSize / unitsPerEm;
    }
}
internal sealed class ByteBufferSerializer : ElementReader2<IStream<byte>> {
    public ByteBufferSerializer() {
    }
    public override bool IsNullable() {
        return true;
    }
    public override IStream<byte> ReadBuffer(ref Reader2 reader, System.Type type, SerializationContext context) {
        // A null token yields null; any other token is read as bytes.
        return (IStream<byte>)(reader.GetTokenKind() == ValueKind2.Null ? null : reader.ReadBytes());
    }
    public override void WriteBuffer(ValueWriter writer, IStream<byte> value, SerializationContext context) {
        // ToItems is called on value directly, so a null value cannot be written here.
        writer.WriteItems((ItemList<byte>)value.ToItems());
    }
    internal override ConfigNode CreateSchema(SchemaContext context) {
        ConfigNode schema = new ConfigNode();
        schema.SetFlags(SchemaType.Object);
        return schema;
    }
}
internal static class ShapeMessageWriter {
    /// <summary>
    /// WriteShapeMessage and WriteShapeEnd must be called in pairs for the same shape: the first
    /// opens the element, the second closes it. Non-group shapes write their properties right after
    /// the id, while groups write them at the end, after whatever was written between the two
    /// calls.
    /// </summary>
    internal static void WriteShapeMessage(ZenbeMex.Drawing.ShapeBase shape, ChartContext3 context) {
        CloneableNode3 node = shape.GetShapeNode();
        string elementName = GetElementName(context, node);
        context.GetWriter().WriteStartElement(string.Format(StringTable2.Lookup(-2076338514), elementName));
        ShapeData data = (ShapeData)(object)node;
        ShapeIdHelper.WriteShapeId(elementName, (CloneableNode3)data, context);
        if (!data.IsGroup()) {
            ShapeSerializer.WriteNamedShape(string.Format(StringTable2.Lookup(-2076338473), elementName), data.GetProperties(), (IDocumentContext2)context);
        }
    }
    internal static void WriteShapeEnd(ChartContext3 context, ZenbeMex.Drawing.ShapeBase shape) {
        CloneableNode3 node = shape.GetShapeNode();
        ShapeData data = (ShapeData)(object)node;
        string elementName = GetElementName(context, node);
        if (data.IsGroup()) {
            ShapeSerializer.WriteNamedShape(string.Format(StringTable2.Lookup(-2076338473), elementName), data.GetProperties(), (IDocumentContext2)context);
        }
        ChartPartWriter.WriteEntries(((ShapeData)(object)shape.GetShapeNode()).GetEntries(), (IDocumentContext2)context);
        context.GetWriter().WriteEndElement();
    }
    private static string GetElementName(ChartContext3 context, CloneableNode3 node) {
        // Group shapes get one name in every mode; other shapes get one of two names depending on
        // whether the resolver reports strict mode.
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        if (!((ShapeData)(object)node).IsGroup()) {
            if (!isStrict) {
                return StringTable2.Lookup(-2076338496);
            }
            return StringTable2.Lookup(-2076319363);
        }
        return StringTable2.Lookup(-2076887082);
    }
}
/// <summary>
/// Only the fields that belong to the constructor's kind are set; the getters read Nullable.Value,
/// which throws InvalidOperationException for a field that was not set. Example: a value built from
/// SlotIndex throws on GetNkbValue.
/// </summary>
internal struct TaggedUnion {
    private UnionKind kind;
    private System.Nullable<SlotIndex> slotIndex;
    private System.Nullable<IndexKind> indexKind;
    private System.Nullable<ChannelId> channelId;
    private System.Nullable<FillKind2> fillKind;
    public TaggedUnion(IndexKind value) {
        this = default(TaggedUnion);
        SetKind(UnionKind.Index);
        SetIndexKind(value);
    }
    public TaggedUnion(SlotIndex value) {
        this = default(TaggedUnion);
        SetKind(UnionKind.Slot);
        SetSlotIndex(value);
    }
    /// <summary>
    /// The channel kind is the only one that sets two fields, channel and fill.
    /// </summary>
    public TaggedUnion(ChannelId channel, FillKind2 fill) {
        this = default(TaggedUnion);
        SetKind(UnionKind.Channel);
        SetChannelId(channel);
        fillKind = new System.Nullable<FillKind2>(fill);
    }
    public UnionKind GetKind() {
        return kind;
    }
    private void SetKind(UnionKind value) {
        kind = value;
    }
    public IndexKind GetNkbValue() {
        return indexKind.Value;
    }
    private void SetIndexKind(IndexKind value) {
        indexKind = new System.Nullable<IndexKind>(value);
    }
    public SlotIndex GetGitValue() {
        return slotIndex.Value;
    }
    private void SetSlotIndex(SlotIndex value) {
        slotIndex = new System.Nullable<SlotIndex>(value);
    }
    public ChannelId GetJufValue() {
        return channelId.Value;
    }
    private void SetChannelId(ChannelId value) {
        channelId = new System.Nullable<ChannelId>(value);
    }
    public FillKind2 GetUzjValue() {
        return fillKind.Value;
    }
}
internal sealed class DocMathShapeSaver : MathShapeConverter {
    internal DocMathShapeSaver(ZenbeMex.Document document) : base(document, ZenbeMex.SaveFormat.Doc) {
    }
    protected override void OnMathConverted(ZenbeMex.Math.OfficeMath math, ZenbeMex.Drawing.Shape shape) {
        // Stores the MathML export of the converted math in shape attribute 780.
        shape.SetShapeAttribute(780, MathMlExporter.ExportOfficeMath(math, false));
    }
}
internal static class MetafileCoordinateReader {
    /// <summary>
    /// Any failed step returns defaultPoint, and the reader is left wherever the scan stopped.
    /// </summary>
    internal static System.Drawing.PointF ReadPlacementPoint(EndianBinaryReader reader, System.Drawing.PointF defaultPoint) {
        if (!FindResourceSignature(reader)) {
            return defaultPoint;
        }
        // The value read right after the signature must be 1005, otherwise the point is not read.
        if (reader.ReadUInt16() != 1005) {
            return defaultPoint;
        }
        if (!SkipResourceName(reader)) {
            return defaultPoint;
        }
        // Four bytes are skipped, then each coordinate is a signed integer part and an unsigned
        // 16-bit fraction, each followed by two skipped 16-bit values.
        reader.ReadUInt32();
        short xInteger = reader.ReadInt16();
        int xFraction = reader.ReadUInt16();
        float x = ToFixedPoint(xInteger, xFraction);
        reader.ReadInt16();
        reader.ReadInt16();
        short yInteger = reader.ReadInt16();
        int yFraction = reader.ReadUInt16();
        float y = ToFixedPoint(yInteger, yFraction);
        reader.ReadInt16();
        reader.ReadInt16();
        return new System.Drawing.PointF(x, y);
    }
    private static float ToFixedPoint(int integerPart, int fraction) {
        // 16.16 fixed point: integer 72 with fraction 32768 gives 72.5, and integer -1 with
        // fraction 32768 gives -0.5.
        return integerPart + fraction / 65536f;
    }
    private static bool SkipResourceName(EndianBinaryReader reader) {
        // The first byte is skipped, then bytes are consumed through the first zero byte; false if
        // the stream ends first.
        reader.ReadUInt8();
        while (!reader.AtEnd()) {
            if (reader.ReadUInt8() == 0) {
                return true;
            }
        }
        return false;
    }
    private static bool FindResourceSignature(EndianBinaryReader reader) {
        ByteRingBuffer lastBytes = new ByteRingBuffer();
        bool found = false;
        while (!reader.AtEnd()) {
            byte value = reader.ReadUInt8();
            lastBytes.PushByte(value);
            // Only when the byte just read is 77 is the ring buffer's assembled value compared
            // with the constant; the scan stops right after the match.
            if (value == 77 && lastBytes.AssembleValue() == 943868237) {
                found = true;
                break;
            }
        }
        return found;
    }
}
