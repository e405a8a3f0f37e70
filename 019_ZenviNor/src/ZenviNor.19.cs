internal sealed class DocumentBinaryLoader : StreamHeaderCodec {
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream) {
        // Reads the fields in a fixed order: a 32-bit attribute word, a 32-bit unit code, the
        // target rectangle, a 32-bit point count, then the points. The point encoding is chosen
        // from the attribute flags, so the flags must be set before the size check and the array
        // read below.
        ImagePointsRecord record = new ImagePointsRecord(header);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        record.SetAttributes(reader.ReadUInt32());
        record.SetSource((MeasurementUnit)reader.ReadInt32());
        record.SetTarget((FloatRect3)new Vector3Reader().ReadPayload(reader));
        record.SetExtent(reader.ReadUInt32());
        // Each point is two coordinates. The clipped form, unless rotated, packs them as two
        // 16-bit values (4 bytes); the rotated form uses two 32-bit integers and the default form
        // uses two floats (8 bytes each). Rotated wins over clipped, matching the branch order
        // below.
        long pointSize = !record.IsRotated() && record.IsClipped() ? 4L : 8L;
        // Rejects a count the stream cannot hold before any array is allocated. For example, 1000
        // clipped points need 4000 bytes, so a seekable stream with 3000 bytes left throws. The
        // product is taken in long, so even the largest 32-bit count times 8 cannot overflow.
        // Non-seekable streams skip this check and fail only during the read.
        if (stream.CanSeek && (long)record.GetExtent() * pointSize > stream.Length - stream.Position) {
            throw new System.IO.EndOfStreamException();
        }
        if (record.IsRotated()) {
            record.SetPoints(RecordArrayReaders.ReadInt32PairArray(record.GetExtent(), reader));
        } else if (record.IsClipped()) {
            record.SetPoints(RecordArrayReaders.ReadInt16PairArray(record.GetExtent(), reader));
        } else {
            record.SetPoints(RecordArrayReaders.ReadSinglePairArray(record.GetExtent(), reader));
        }
        // The caller's header reference is replaced with the filled record, which is why the
        // parameter is passed by ref.
        header = record;
        return true;
    }
}
internal sealed class IndexedItemResolver2 : RectangleUnionBase {
    /// <summary>
    /// Looks up the object whose index the record carries in the context's handle table and returns
    /// its anchor as a point.
    /// </summary>
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        UShortPair2 pair = (UShortPair2)record;
        // An index at or past the table length yields an empty result instead of an index
        // exception. The index is an unsigned field, so no negative check is needed.
        if (pair.GetFirst() >= context.GetHandleTable().Length) {
            return RenderResult2.Empty();
        }
        // A slot holding an object of another type, or nothing, also yields an empty result
        // through the as-cast.
        ShapeLayout layout = context.GetHandleTable()[(int)pair.GetFirst()] as ShapeLayout;
        if (layout == null) {
            return RenderResult2.Empty();
        }
        return new RenderResult2(layout.GetAnchor().ToPoint());
    }
}
internal sealed class ValueEmitter : RectangleUnionBase {
    /// <summary>
    /// Adds the record's object to the context's handle table. The output stays empty because the
    /// record only changes state for later records that index into that table.
    /// </summary>
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        ContextHolder11 holder = (ContextHolder11)record;
        context.RegisterHandle(holder.GetContext());
        return RenderResult2.Empty();
    }
}
internal sealed class MeshDataWriter : EntityWriter4 {
    /// <summary>
    /// Writes the index first and then the item array, so a reader must consume them in the same
    /// order.
    /// </summary>
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream) {
        IndexedRecord6 indexed = (IndexedRecord6)record;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(indexed.GetIndex());
        ArrayWriters.WriteGgoArray(writer, indexed.GetItems());
        return true;
    }
}
internal sealed class ScalarWriter : EntityWriter4 {
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream) {
        // Writes only the held value. The stream position moves by the value's size and no header
        // is added.
        ShortHolder holder = (ShortHolder)record;
        new System.IO.BinaryWriter(stream).Write(holder.GetValue());
        return true;
    }
}
internal sealed class PrimitiveWriter2 : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer) {
        // The shared header is written before the four fields, so the field layout follows it
        // directly. The fields are written first to fourth, and that order defines the byte
        // layout.
        BinaryPayloadWriter.WriteHeader(key, writer);
        QuadKey quad = (QuadKey)key;
        writer.Write(quad.GetFirst());
        writer.Write(quad.GetSecond());
        writer.Write(quad.GetThird());
        writer.Write(quad.GetFourth());
        return true;
    }
}
internal sealed class ReferenceWriter2 : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer) {
        // After the shared header, the body is just the object index that the record selects.
        BinaryPayloadWriter.WriteHeader(key, writer);
        EmfSelectObjectRecord record = (EmfSelectObjectRecord)key;
        writer.Write(record.GetObjectIndex());
        return true;
    }
}
/// <summary>
/// Holds two unsigned and two signed 16-bit values with no range checks. Each getter returns
/// exactly what its setter stored.
/// </summary>
internal sealed class PackedBounds2 : ShapeRecord5 {
    private ushort firstValue;
    private ushort secondValue;
    private short thirdValue;
    private short fourthValue;
    internal ushort GetFirstValue() {
        return firstValue;
    }
    internal void SetFirstValue(ushort value) {
        firstValue = value;
    }
    internal ushort GetSecondValue() {
        return secondValue;
    }
    internal void SetSecondValue(ushort value) {
        secondValue = value;
    }
    internal short GetThirdValue() {
        return thirdValue;
    }
    internal void SetThirdValue(short value) {
        thirdValue = value;
    }
    internal short GetFourthValue() {
        return fourthValue;
    }
    internal void SetFourthValue(short value) {
        fourthValue = value;
    }
}
/// <summary>
/// Two color keys and a pattern value define equality and hashing, and the kind code is fixed at 12
/// for every instance.
/// </summary>
internal sealed class ChannelBinding : BrushBase {
    private CmykColor3 firstKey;
    private CmykColor3 secondKey;
    private HatchPattern thirdValue;
    public CmykColor3 GetFirstKey() {
        return firstKey;
    }
    public void SetFirstKey(CmykColor3 value) {
        firstKey = value;
    }
    public CmykColor3 GetSecondKey() {
        return secondKey;
    }
    public void SetSecondKey(CmykColor3 value) {
        secondKey = value;
    }
    public HatchPattern GetThirdValue() {
        return thirdValue;
    }
    public void SetThirdValue(HatchPattern value) {
        thirdValue = value;
    }
    public override string ToString() {
        // The format string comes from a resource lookup and receives the three fields as
        // arguments 0 to 2. Null keys format as empty text.
        return string.Format(ResourceStrings2.GetString(-923730580), firstKey, secondKey, thirdValue);
    }
    private bool IsEqualTo(ChannelBinding other) {
        // object.Equals treats two null keys as equal, which matches GetHashCode mapping a null
        // key to 0.
        if (!object.Equals(firstKey, other.firstKey)) {
            return false;
        }
        if (!object.Equals(secondKey, other.secondKey)) {
            return false;
        }
        return thirdValue == other.thirdValue;
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        return obj is ChannelBinding && IsEqualTo((ChannelBinding)obj);
    }
    public override int GetHashCode() {
        int firstHash = firstKey != null ? firstKey.GetHashCode() : 0;
        int secondHash = secondKey != null ? secondKey.GetHashCode() : 0;
        // Combines the three hashes with multiplier 397. For example, hashes 1 and 2 with pattern
        // 3 give (1*397 ^ 2)*397 ^ 3. The arithmetic is unchecked by default, so overflow wraps
        // instead of throwing.
        return (firstHash * 397 ^ secondHash) * 397 ^ (int)thirdValue;
    }
    internal override int GetKindCode() {
        return 12;
    }
}
internal sealed partial class PerspectiveCamera : ZenviNor.FileFormats.GLB.ExtraProperties, ZenviNor.FileFormats.GLB.ICamera {
    private double? aspectRatio;
    private double yFov;
    private double? zFar;
    private double zNear;
    /// <summary>
    /// Validation runs before any field is set, so an invalid argument leaves no partly built
    /// camera. Values are kept as doubles and narrowed back to float by the getters.
    /// </summary>
    internal PerspectiveCamera(float? aspectRatio, float yFov, float zNear, float zFar) : base(null) {
        ValidateParameters(aspectRatio, yFov, zNear, zFar);
        this.aspectRatio = aspectRatio.HasValue ? (double?)aspectRatio.Value : null;
        this.yFov = yFov;
        this.zNear = zNear;
        // An infinite far plane is stored as null. GetFarPlane turns null back into positive
        // infinity, so a round trip returns the same value.
        this.zFar = float.IsPositiveInfinity(zFar) ? null : (double?)zFar;
    }
    internal override void SerializeJson(ValueWriter5 writer) {
        base.SerializeJson(writer);
        // Each of the four properties is written under a name from the resource table with a null
        // default. aspectRatio and zFar go through as they are stored, so an unset aspect ratio or
        // an infinite far plane is passed as null.
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923356479), aspectRatio, default(double?));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923356449), new double?(yFov), default(double?));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923356440), zFar, default(double?));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923356419), new double?(zNear), default(double?));
    }
    /// <summary>
    /// Both flags are fixed: this type always reports perspective and never orthographic.
    /// </summary>
    public bool IsOrthographic {
        get {
            return false;
        }
    }
    public bool IsPerspective {
        get {
            return true;
        }
    }
    public float? GetAspectRatio() {
        if (!aspectRatio.HasValue) {
            return null;
        }
        return (float)aspectRatio.Value;
    }
    public float GetYFov() {
        return (float)yFov;
    }
    public float GetNearPlane() {
        return (float)zNear;
    }
    public float GetFarPlane() {
        if (!zFar.HasValue) {
            return float.PositiveInfinity;
        }
        return (float)zFar.Value;
    }
    protected override void OnValidateContent(ZenviNor.FileFormats.GLB.Validation.ValidationContext context) {
        // Registers a check that re-runs the constructor's validation on the current values, read
        // back through the getters, before the base validation runs.
        context.That(new System.Action(ValidateCurrentValues));
        base.OnValidateContent(context);
    }
    private void ValidateCurrentValues() {
        ValidateParameters(GetAspectRatio(), GetYFov(), GetNearPlane(), GetFarPlane());
    }
}
/// <summary>
/// Samples a curve from keyframes that each carry three values of T0, using the supplied
/// interpolator. As a readonly struct it is copied by value, while the keyframe collection it
/// refers to is shared.
/// </summary>
internal readonly struct CurveSampler2<T0> : ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0>, ICurveSegments<T0> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IInterpolator<T0> interpolator;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
    private readonly System.Collections.Generic.ICollection<KeyFrame<Triple3<T0>>> keyframes;
    public CurveSampler2(System.Collections.Generic.ICollection<KeyFrame<Triple3<T0>>> keyframes, IInterpolator<T0> interpolator) {
        this.keyframes = keyframes;
        this.interpolator = interpolator;
    }
    /// <summary>
    /// Reports degree 3 for these three-value keyframes.
    /// </summary>
    public int MaxDegree {
        get {
            return 3;
        }
    }
    /// <summary>
    /// Coefficient and derivative tables are not available from this form, so both explicit
    /// interface members throw NotSupportedException with a message from the resource table.
    /// </summary>
    System.Collections.Generic.IReadOnlyDictionary<float, T0> ICurveSegments<T0>.GetCoefficients() {
        throw new System.NotSupportedException(ResourceStrings2.GetString(-923354007));
    }
    System.Collections.Generic.IReadOnlyDictionary<float, T0> ICurveSegments<T0>.GetDerivatives() {
        throw new System.NotSupportedException(ResourceStrings2.GetString(-923354007));
    }
    public ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0> CreateSampler() {
        // The interpolator is copied into a local because a lambda in a struct cannot capture
        // this. The factory then builds a new sampler from each keyframe segment with that same
        // interpolator.
        IInterpolator<T0> segmentInterpolator = interpolator;
        return CurveSamplerSet<T0>.CreateSampler<Triple3<T0>>(keyframes, new System.Func<KeyFrame<Triple3<T0>>[], ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0>>(segment => new CurveSampler2<T0>(segment, segmentInterpolator)));
    }
}
/// <summary>
/// Enumerates text as code points. Each item carries the code point as its width and the starting
/// char index as its height.
/// </summary>
internal sealed class CodePointSequence : System.Collections.Generic.IEnumerable<Extents2>, System.Collections.IEnumerable {
    private readonly CharSegment2 text;
    public CodePointSequence(CharSegment2 text) {
        this.text = text;
    }
    public System.Collections.Generic.IEnumerator<Extents2> GetEnumerator() {
        // Each call returns a new enumerator that starts at index 0, so several enumerations can
        // run at once.
        return new CodePointSequence.CodePointEnumerator(text);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    private sealed class CodePointEnumerator : System.Collections.Generic.IEnumerator<Extents2>, System.IDisposable, System.Collections.IEnumerator {
        private readonly CharSegment2 text;
        /// <summary>
        /// Index of the next char to read. It only moves forward until Reset sets it back to 0.
        /// </summary>
        private int position;
        private Extents2 current;
        /// <summary>
        /// elementIndex counts chars consumed and ordinal counts items produced. They differ by one
        /// for each surrogate pair.
        /// </summary>
        private int elementIndex;
        private int ordinal;
        public CodePointEnumerator(CharSegment2 text) {
            this.text = text;
        }
        public Extents2 Current {
            get {
                return current;
            }
        }
        private void SetCurrent(Extents2 value) {
            current = value;
        }
        public int GetElementIndex() {
            return elementIndex;
        }
        private void SetElementIndex(int value) {
            elementIndex = value;
        }
        public int GetOrdinal() {
            return ordinal;
        }
        private void SetOrdinal(int value) {
            ordinal = value;
        }
        object System.Collections.IEnumerator.Current {
            get {
                return Current;
            }
        }
        public void Dispose() {
        }
        public bool MoveNext() {
            // Current is cleared first, so after the end it reads null instead of the last item.
            SetCurrent(null);
            if (position >= text.GetLength()) {
                return false;
            }
            char ch = text[position];
            // An ordinary char, not part of a surrogate pair, is one item. For example, 'A' at
            // index 0 gives width 65 and height 0, and the position moves to 1.
            if (!char.IsHighSurrogate(ch)) {
                if (!char.IsLowSurrogate(ch)) {
                    position++;
                    SetElementIndex(GetElementIndex() + 1);
                    SetOrdinal(GetOrdinal() + 1);
                    Extents2 single = new Extents2();
                    single.SetWidth(ch);
                    single.SetHeight(position - 1);
                    SetCurrent(single);
                    return true;
                }
            }
            // A high surrogate followed by a low one is combined into one code point. For a pair
            // at index 3, the position becomes 5 and the height is 3.
            if (position + 1 < text.GetLength() && char.IsHighSurrogate(ch) && char.IsLowSurrogate(text[position + 1])) {
                char low = text[position + 1];
                position += 2;
                Extents2 pair = new Extents2();
                pair.SetWidth(char.ConvertToUtf32(ch, low));
                pair.SetHeight(position - 2);
                SetCurrent(pair);
                SetElementIndex(GetElementIndex() + 2);
                SetOrdinal(GetOrdinal() + 1);
                return true;
            }
            // A lone low surrogate, or a high surrogate at the end or without its partner, becomes
            // one item of width 0. Only that one char is consumed.
            position++;
            SetElementIndex(GetElementIndex() + 1);
            SetOrdinal(GetOrdinal() + 1);
            Extents2 invalid = new Extents2();
            invalid.SetWidth(0);
            invalid.SetHeight(position - 1);
            SetCurrent(invalid);
            return true;
        }
        public void Reset() {
            position = 0;
            SetCurrent(null);
            // After Reset both counters start at -1.
            SetElementIndex(-1);
            SetOrdinal(-1);
        }
    }
}
internal sealed class VerticalTextVariant : SymbolReferenceReader {
    /// <summary>
    /// Built once by the static constructor and shared by every instance. CreateLookup returns this
    /// same object each time, so a change made through it is visible to all users.
    /// </summary>
    private static Registry2<CodedValue> lookup;
    static VerticalTextVariant() {
        lookup = new Registry2<CodedValue>();
        // Two keyword entries are registered, one mapping to the default value and one to the
        // alternate value.
        lookup.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.DefaultValue);
        lookup.Add(ResourceStrings2.GetString(-923523906), StyleCatalog.Primitives2.AlternateValue);
    }
    public override string Keyword() {
        return ResourceStrings2.GetString(-923511163);
    }
    public override CssProperty GetValueType() {
        return CssProperty.TextCombineUpright;
    }
    /// <summary>
    /// Reports that the property accepts only keywords from the lookup table, with the default
    /// value as its fallback.
    /// </summary>
    public override bool IsConstant() {
        return true;
    }
    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.DefaultValue;
    }
    public override Registry2<CodedValue> CreateLookup() {
        return lookup;
    }
}
internal sealed class ColonScanner : CodecBase3 {
    internal override bool TryRead() {
        // This codec never reads through this path, so it always reports false.
        return false;
    }
    public override void Serialize(System.IO.BufferedStream stream) {
        // Reads bytes until a colon is found or ReadByte returns -1 at the end of the stream.
        // Bytes before the colon are discarded.
        int value = stream.ReadByte();
        bool found = false;
        for (; value != -1; value = stream.ReadByte()) {
            if (value == ':') {
                found = true;
                break;
            }
        }
        if (found) {
            // The byte after the colon becomes the next command's value. For input "ab:c" that is
            // 'c'. If the colon is the last byte, ReadByte returns -1 and that value is passed on.
            value = stream.ReadByte();
            GetHandle().SetNext(new CharacterCommand(GetHandle(), value));
            return;
        }
        // With no colon anywhere, the chain continues with a failure response and the stream is
        // left at its end.
        GetHandle().SetNext(new FailureResponse(GetHandle(), true));
    }
}
internal sealed class ValueWrapper2<T0> : ValueHolderBase {
    /// <summary>
    /// A public readonly field, so the value is fixed once constructed. If T0 is a reference type,
    /// the object it points to can still change.
    /// </summary>
    public readonly T0 Value;
    public ValueWrapper2(T0 value) {
        Value = value;
    }
}
/// <summary>
/// A mutable bag of drawing state. The setters replace references without copying, so a collection
/// that was handed in stays shared with the caller.
/// </summary>
internal sealed class GraphicsState3 {
    private StringCollection layout;
    private ParameterSet style;
    private string name;
    private OctalKeyedTable fontInfo;
    private int width;
    private int height;
    private ValueArray transform;
    private ValueBuffer bounds;
    private int flags;
    private ClipPath2 clip;
    private double opacity;
    private FontDescriptor3 paint;
    private EntryTable4 brush;
    private byte[] data;
    public GraphicsState3() {
        layout = new StringCollection();
        style = new ParameterSet();
        fontInfo = new OctalKeyedTable();
        transform = new ValueArray();
        bounds = new ValueBuffer();
        clip = new ClipPath2();
        paint = new FontDescriptor3();
        brush = new EntryTable4();
        // The six values 1,0,0,1,0,0 form the identity 2D affine matrix, so a new state starts
        // untransformed.
        transform.SetValues(new double[]{1d, 0d, 0d, 1d, 0d, 0d});
        // The bounds start as four zeros. Name and data stay null, and width, height, flags and
        // opacity stay 0 until they are set.
        bounds.SetValues(new double[4]);
    }
    public byte[] GetData() {
        return data;
    }
    public void SetData(byte[] value) {
        data = value;
    }
    public StringCollection GetLayout() {
        return layout;
    }
    public void SetLayout(StringCollection value) {
        layout = value;
    }
    public ParameterSet GetStyle() {
        return style;
    }
    public void SetStyle(ParameterSet value) {
        style = value;
    }
    public string GetName() {
        return name;
    }
    public void SetName(string value) {
        name = value;
    }
    internal OctalKeyedTable GetFontInfo() {
        return fontInfo;
    }
    internal void SetFontInfo(OctalKeyedTable value) {
        fontInfo = value;
    }
    public int GetWidth() {
        return width;
    }
    public void SetWidth(int value) {
        width = value;
    }
    public int GetHeight() {
        return height;
    }
    public void SetHeight(int value) {
        height = value;
    }
    public ValueArray GetTransform() {
        return transform;
    }
    public void SetTransform(ValueArray value) {
        transform = value;
    }
    public ValueBuffer GetBounds() {
        return bounds;
    }
    public void SetBounds(ValueBuffer value) {
        bounds = value;
    }
    public int GetFlags() {
        return flags;
    }
    public void SetFlags(int value) {
        flags = value;
    }
    public ClipPath2 GetClip() {
        return clip;
    }
    public void SetClip(ClipPath2 value) {
        clip = value;
    }
    public double GetOpacity() {
        return opacity;
    }
    public void SetOpacity(double value) {
        opacity = value;
    }
    public FontDescriptor3 GetPaint() {
        return paint;
    }
    public void SetPaint(FontDescriptor3 value) {
        paint = value;
    }
    public EntryTable4 GetBrush() {
        return brush;
    }
    public void SetBrush(EntryTable4 value) {
        brush = value;
    }
}
internal sealed class CharacterMapSubtable : GlyphCodeEntry {
    private ushort firstCode;
    private ushort entryCount;
    private ushort[] glyphIds;
    /// <summary>
    /// Skips two 16-bit fields, then reads the first code, the entry count and one 16-bit glyph id
    /// per entry, so the array length always equals the count. The base reader runs last, after
    /// this table's own fields.
    /// </summary>
    internal override void VisitBlock(EndianBinaryReader reader) {
        reader.ReadUInt16();
        reader.ReadUInt16();
        firstCode = reader.ReadUInt16();
        entryCount = reader.ReadUInt16();
        glyphIds = new ushort[(int)entryCount];
        for (int i = 0; i < entryCount; i++) {
            glyphIds[i] = reader.ReadUInt16();
        }
        base.VisitBlock(reader);
    }
    /// <summary>
    /// Maps codes in the range firstCode to firstCode+entryCount-1 to their stored glyph ids, and
    /// every other code to 0. For example, with firstCode 32 and three entries, code 33 gives
    /// glyphIds[1] and code 35 gives 0.
    /// </summary>
    public override int GetGlyphIndex(int code) {
        if (code < firstCode) {
            return 0;
        }
        if (code < firstCode + entryCount) {
            return glyphIds[code - firstCode];
        }
        return 0;
    }
    internal override EncodingTable ResolveReference(SparseTable table) {
        EncodingTable result = new EncodingTable(((ObjectRecordCollection)GetCodec()).HasRecords());
        // The last code in this loop, firstCode+entryCount, lies past the table, so GetGlyphIndex
        // returns 0 for it and it adds nothing.
        for (int code = firstCode; code <= firstCode + entryCount; code++) {
            int glyphIndex = GetGlyphIndex(code);
            // Codes that map to glyph 0 are left out of the result.
            if (glyphIndex != 0) {
                // Each mapped glyph is looked up in the supplied table. The result item pairs the
                // code with the glyph index and with the index and offset from that table entry.
                IndexedOffset2 entry = table.GetEntry(glyphIndex);
                IntValueQuad item = new IntValueQuad((char)code, glyphIndex, entry.index, entry.offset);
                result.Add(item);
                if (item.GetSecondValue() == 0) {
                    result.SetDefault(item);
                }
            }
        }
        return result;
    }
}
