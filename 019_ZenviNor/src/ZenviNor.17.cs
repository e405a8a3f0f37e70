/// <summary>
/// A mixed set of graphics record types, binary readers and writers, and playback handlers. Readers
/// build typed records from a stream, and writers send each record back out field by field. The
/// playback handlers read fields from those records to update a DeviceContext: its host bounds or
/// its object table. Binary layouts are set purely by the order of the Read and Write calls, so a
/// reader and its matching writer must keep the same field order. Small value holders, a
/// render-settings struct, a whole-word search filter and a font-building extension complete the
/// set.
/// </summary>
[System.Serializable]
internal sealed class PolygonShape : PointCurveBase {

    /// <summary>
    /// Every constructor sets this to BrushConverter3.CreateDefaultBlend(), so it starts with that
    /// value until SetStroke replaces it.
    /// </summary>
    private FloatArrayPair stroke;
    /// <summary>
    /// Every constructor seeds this list with one White entry, but SetColors can later leave it
    /// empty. It is kept apart from the single color field below.
    /// </summary>
    private readonly System.Collections.Generic.List<ZenviNor.Color> colors = new System.Collections.Generic.List<ZenviNor.Color>();
    /// <summary>
    /// Основной цвет.
    /// </summary>
    private ZenviNor.Color color = ZenviNor.Color.White;

    public PolygonShape(ZenviNor.PointF[] points) : base(points) {
        stroke = BrushConverter3.CreateDefaultBlend();
        colors.Add(ZenviNor.Color.White);
    }

    public PolygonShape(ZenviNor.PointF[] points, WrapMode wrapMode) : base(points, wrapMode) {
        stroke = BrushConverter3.CreateDefaultBlend();
        colors.Add(ZenviNor.Color.White);
    }

    public PolygonShape(ZenviNor.Point[] points) : base(points) {
        stroke = BrushConverter3.CreateDefaultBlend();
        colors.Add(ZenviNor.Color.White);
    }

    public PolygonShape(ZenviNor.Point[] points, WrapMode wrapMode) : base(points, wrapMode) {
        stroke = BrushConverter3.CreateDefaultBlend();
        colors.Add(ZenviNor.Color.White);
    }

    [StringValue]
    public PolygonShape(GraphicGroup group) : base(group) {
        stroke = BrushConverter3.CreateDefaultBlend();
        colors.Add(ZenviNor.Color.White);
    }

    public ZenviNor.Color GetColor() {
        return color;
    }

    public void SetColor(ZenviNor.Color value) {
        color = value;
    }

    public ZenviNor.Color[] GetColors() {
        return colors.ToArray();
    }

    /// <summary>
    /// A null array throws before anything changes. Otherwise the list is cleared and refilled from
    /// the array, so an empty array leaves no colors. The list holds its own entries, so later
    /// changes to the caller's array do not reach it.
    /// </summary>
    public void SetColors(ZenviNor.Color[] value) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923698322));
        }

        colors.Clear();
        colors.AddRange(value);
    }

    public FloatArrayPair GetStroke() {
        return stroke;
    }

    public void SetStroke(FloatArrayPair value) {
        // Validation runs before the assignment, so the stroke field changes only after
        // ValidateBlend returns.
        BrushConverter3.ValidateBlend(value, ResourceStrings2.GetString(-923334613));
        stroke = value;
    }
}

internal sealed class RegionData : RecordBase7 {
    private IndexedHeader regionHandle;
    private GridBox[] rectangles;

    internal IndexedHeader GetRegionHandle() {
        return regionHandle;
    }

    internal void SetRegionHandle(IndexedHeader value) {
        regionHandle = value;
    }

    internal GridBox[] GetRectangles() {
        return rectangles;
    }

    internal void SetRectangles(GridBox[] value) {
        rectangles = value;
    }

    /// <summary>
    /// Builds a StoreHandle by calling Commit on a new one, then calling Remove once per stored
    /// rectangle in array order. With null rectangles the result is the handle as it stands after
    /// Commit.
    /// </summary>
    public StoreHandle ToRegion() {
        StoreHandle region = new StoreHandle();
        region.Commit();

        if (GetRectangles() != null) {
            foreach (GridBox rectangle in GetRectangles()) {
                region.Remove(rectangle.ToRectangle());
            }
        }

        return region;
    }

    /// <summary>
    /// Handles are compared with object.Equals, so two null handles count as equal. Rectangles are
    /// compared with TextLayout2.ArraysEqual only when the handles match. Equals passes only
    /// non-null objects of the exact same type.
    /// </summary>
    protected bool IsSameAs(RegionData other) {
        if (object.Equals(regionHandle, other.regionHandle)) {
            return TextLayout2.ArraysEqual(rectangles, other.rectangles);
        }

        return false;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if ((object)this == obj) {
            return true;
        }

        // Requires the exact runtime type, not just assignability, so a RegionData is never equal
        // to an object of any other type.
        if (obj.GetType() != GetType()) {
            return false;
        }

        return IsSameAs((RegionData)obj);
    }

    public override int GetHashCode() {
        // Uses the same two fields as IsSameAs, so equal objects hash alike. A null handle adds 0.
        // Example: handle hash 1 and array hash 5 give (1*397)^5 = 392.
        return (((regionHandle == null ? 0 : regionHandle.GetHashCode()) * 397) ^ ArrayHelper.GetArrayHashCode(rectangles));
    }
}

internal sealed class BitmapRecordReader2 : FrameReader {

    internal override bool TryReadFrame(ref FileCacheKey record, System.IO.Stream stream) {
        // The reader is not disposed, because disposing a BinaryReader by default closes the
        // stream it wraps, which belongs to the caller.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        StyleKey result = new StyleKey(record);
        result.SetBrush((GridBox)(object)new QuadIntReader().ReadEntity(reader));
        // The flags must be read before the pen array, because ReadPenArray takes them to drive
        // how it reads the items that follow.
        result.SetFlags(reader.ReadUInt32());
        result.SetItems(RecordArrayReader.ReadPenArray(result.GetFlags(), reader));
        // The caller's record is replaced with the new StyleKey, which was built from the original
        // record.
        record = result;
        return true;
    }
}

internal sealed class SkipPayloadWriter : SizedRecordWriter3 {
    protected override bool WriteRecord(RecordBase3 record, System.IO.BinaryWriter writer) {
        // Writes no bytes here. The stream position is only moved forward by GetFlags5() from the
        // current spot, and a value of zero leaves it where it is.
        if (record.GetFlags5() != 0) {
            writer.BaseStream.Seek((long)record.GetFlags5(), System.IO.SeekOrigin.Current);
        }

        return true;
    }
}

internal sealed class TextRecordWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(record, writer);
        MetadataHolder holder = (MetadataHolder)(object)record;
        new PairSerializer4().WriteTo(writer, holder.GetMetadata());
        return true;
    }
}

internal sealed class DataBlockRecordWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(record, writer);
        EquatableGroup group = (EquatableGroup)(object)record;
        new BrushWriter2().WriteTo(writer, group.GetTemplate());
        // Items and values are written only when flags is greater than zero, so a reader must
        // check the same flags value before trying to read them.
        writer.Write(group.GetFlags());

        if (group.GetFlags() > 0) {
            ArrayWriters.WriteJsiArray(writer, group.GetItems());

            foreach (FlagKind value in group.GetValues()) {
                // Each value is cast to a byte, so only its low 8 bits reach the stream.
                writer.Write((byte)value);
            }
        }

        return true;
    }
}

internal sealed class ObjectRecordWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(record, writer);
        PenStyleRecord penStyle = (PenStyleRecord)(object)record;
        writer.Write(penStyle.GetMode());
        new TamWriter().WriteTo(writer, penStyle.GetFont());
        return true;
    }
}

internal sealed class RendererHost2 : TypedProcessor {
    private readonly RecordHandlerBase3 handler;

    public RendererHost2() {
        // The handler is created once with this host, and GetTarget hands back that same instance
        // on every call.
        handler = new RecordHandlerBase3(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementVisitor5 GetTarget() {
        return handler;
    }
}

internal sealed class RegionCombineHandler : ElementOperation {
    protected override void ApplyTo(FileCacheKey record, DeviceContext context) {
        CompositeKey3 key = (CompositeKey3)(object)record;

        if (key.GetTag() != null) {
            StoreHandle region = key.GetTag().ToRegion();
            // The region is mapped through the current world transform before it is combined with
            // the host bounds.
            AffineMatrix8 transform = context.GetWorldTransform();
            region.Apply(transform);

            // Each combine mode calls a different StoreHandle method on the existing host bounds.
            // Only RGN_COPY swaps in the transformed region as the new bounds object.
            switch (key.GetSource()) {
                case RegionCombineMode.RGN_AND:
                    context.GetHostBounds().Add(region);
                    break;
                case RegionCombineMode.Or:
                    context.GetHostBounds().Remove(region);
                    break;
                case RegionCombineMode.RGN_XOR:
                    context.GetHostBounds().Insert(region);
                    break;
                case RegionCombineMode.RGN_DIFF:
                    context.GetHostBounds().Set(region);
                    break;
                case RegionCombineMode.RGN_COPY:
                    context.SetHostBounds(region);
                    break;
            }
        }
        else if (key.GetSource() == RegionCombineMode.RGN_COPY) {
            context.SetHostBounds(new StoreHandle());
        }
    }
}

internal sealed class CoordinateRecordHandler : SealedPipelineStage {
    internal override void Apply(FileCacheKey record, DeviceContext context) {
        CreatePenRecord pen = (CreatePenRecord)(object)record;
        // Hands the record's GetPenColor() and GetBrush() values to the context's object table, in
        // that order.
        context.GetObjectTable().Store(pen.GetPenColor(), pen.GetBrush());
    }
}

internal struct StyleState : IRenderSettings {
    public IVectorTransform Primary;
    public IVertexBuffer Secondary;
    public ISkinWeights Tertiary;

    /// <summary>
    /// A struct constructor must assign every field, so camera and lighting are set to null here.
    /// </summary>
    public StyleState(IVectorTransform viewTransform) {
        Primary = viewTransform;
        Secondary = null;
        Tertiary = null;
    }

    public StyleState(IVectorTransform viewTransform, IVertexBuffer camera, ISkinWeights lighting) {
        Primary = viewTransform;
        Secondary = camera;
        Tertiary = lighting;
    }

    /// <summary>
    /// Возвращает хэш-код
    /// </summary>
    public override int GetHashCode() {
        // The hash comes from Primary alone, so it throws NullReferenceException when no view
        // transform is set. The default struct Equals compares all fields, so equal values still
        // give equal hashes.
        return Primary.GetHashCode();
    }

    public IVectorTransform GetViewTransform() {
        return Primary;
    }

    public IVertexBuffer GetCamera() {
        return Secondary;
    }

    public ISkinWeights GetLighting() {
        return Tertiary;
    }

    /// <summary>
    /// Because this is a struct, the setters change only the copy they are called on. A copy held
    /// elsewhere, or a boxed one, is not updated.
    /// </summary>
    public void SetViewTransform(IVectorTransform value) {
        Primary = value;
    }

    public void SetCamera(IVertexBuffer value) {
        Secondary = value;
    }

    public void SetLighting(ISkinWeights value) {
        Tertiary = value;
    }

    /// <summary>
    /// The type must implement IRenderSettings and have a public parameterless constructor, or
    /// Activator.CreateInstance or the cast fails. The three references are copied into the new
    /// instance as they are, not cloned.
    /// </summary>
    public IRenderSettings CloneAs(System.Type type) {
        // Создаем новый экземпляр конкретного типа и копируем значения
        IRenderSettings result = (IRenderSettings)System.Activator.CreateInstance(type);
        result.SetViewTransform(this.Primary);
        result.SetCamera(this.Secondary);
        result.SetLighting(this.Tertiary);

        return result;
    }
}

internal sealed class WholeWordFilter : QualifiedTypeReference {
    private bool isSimplePattern;

    public WholeWordFilter(string name, string sourceId) : base(name, ResourceStrings2.GetString(-923506511), sourceId) {
        // Computed once, from the source id given at construction. Matches always returns false
        // while this flag is false.
        isSimplePattern = GetSourceId().IndexOf(ResourceStrings2.GetString(-923334665)) == -1;
    }

    public override bool Matches(IDrawingDocument document, string value) {

        if (!isSimplePattern) {
            return false;
        }

        if (!HasQualifiedMatch(document)) {
            return false;
        }

        // Case sensitivity is read from the owner document's search options on every call, so a
        // change to that option affects the next match.
        var comparison = GetOwner().GetDocument().GetOptions().GetSearch().GetMatching().IsCaseSensitive() ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;
        string text = ResolveQualifiedName(document);
        string word = GetSourceId();
        int textLength = text.Length;
        int wordLength = word.Length;
        int index = text.IndexOf(word, comparison);

        while (index != -1) {
            // A hit counts only if the characters on both sides of it are either the string's ends
            // or char.IsSeparator characters. That covers Unicode space, line and paragraph
            // separators, but not a tab. Example: in "cats cat", the hit at 0 fails on 's', and
            // the hit at 5 passes.
            if ((index == 0 || char.IsSeparator(text[index - 1])) &&
                (index + wordLength == textLength || char.IsSeparator(text[index + wordLength]))) {
                return true;
            }

            // The search resumes one character after the hit, so overlapping occurrences are also
            // tried.
            index = text.IndexOf(word, index + 1, comparison);
        }

        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPattern() {
        return ResourceStrings2.GetString(-923333581) + GetSourceId();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override short GetKind() {
        return 9;
    }
}

internal sealed class PictureRecordSerializer : RecordSerializer4 {
    public override bool Read(ref ImageWrapper2 image, System.IO.BinaryReader reader, DecoderTables3 tables) {
        // The record start is placed 8 bytes before the current position. It goes to BlockRecord2
        // along with the four offset and size values read below.
        long recordStart = reader.BaseStream.Position - 8;
        RenderSettings settings = new RenderSettings(image);

        settings.SetBounds(RectangleIO.ReadRect(reader));
        settings.SetDepth(reader.ReadInt32());
        settings.SetWidth(reader.ReadInt32());
        settings.SetHeight(reader.ReadInt32());
        settings.SetQuality(reader.ReadInt32());
        settings.SetThreshold(reader.ReadInt32());
        settings.SetOffset(reader.ReadInt32());

        int headerOffset = reader.ReadInt32();
        int headerSize = reader.ReadInt32();
        int bitsOffset = reader.ReadInt32();
        int bitsSize = reader.ReadInt32();

        settings.SetPalette((Brush2)reader.ReadInt32());
        settings.SetLayer((ColorIndex)reader.ReadInt32());
        settings.SetFlags(reader.ReadInt32());
        settings.SetIndex(reader.ReadInt32());

        // The block is read only after every fixed field, and the constructor needs the count and
        // palette already set on settings.
        BlockRecord2 block = new BlockRecord2(recordStart, settings.GetCount(), headerOffset, headerSize, bitsOffset, bitsSize, (ChunkFlags)settings.Palette());
        settings.SetSource(block.ReadBlock(reader));

        image = settings;
        return true;
    }

    public override void Write(ImageWrapper2 image, System.IO.BinaryWriter writer, ResourceHolder7 resources) {
        RenderSettings settings = image as RenderSettings;

        RectangleIO.WriteRect(writer, settings.Bounds());
        writer.Write(settings.Depth());
        writer.Write(settings.Width());
        writer.Write(settings.Height());
        writer.Write(settings.Quality());
        writer.Write(settings.Threshold());
        writer.Write(settings.Offset());

        // The 32 bytes cover the eight Int32 fields still to be written before the block, and the
        // 8 matches the bytes Read steps back over. Example: at position 100 the layout starts
        // from 140.
        BlockRecord2.ComputeLayout((int)(writer.BaseStream.Position + 32 + 8), settings.Source(), out int headerOffset, out int headerSize, out int bitsOffset, out int bitsSize);
        writer.Write(headerOffset);
        writer.Write(headerSize);
        writer.Write(bitsOffset);
        writer.Write(bitsSize);

        // This is the same field order Read uses, so the two methods must change together.
        writer.Write((int)settings.Palette());
        writer.Write((int)settings.Layer());
        writer.Write(settings.Flags());
        writer.Write(settings.Index());

        BlockRecord2.WriteBlock(writer, settings.Source(), headerOffset, bitsOffset);
    }
}

internal sealed class ModeByteField : ByteValueBase {

    public Layer GetMode() {
        // The mode lives in the low flag byte, and SetMode casts to byte, so any bits of the Layer
        // value above 8 are dropped.
        return (Layer)GetLowFlagByte();
    }

    public void SetMode(Layer value) {
        SetLowFlagByte((byte)value);
    }
}

internal sealed class PointScale : StyledFlagsBase {
    private float width;
    private float height;

    public float GetWidth() {
        return width;
    }

    public void SetWidth(float value) {
        width = value;
    }

    public float GetHeight() {
        return height;
    }

    public void SetHeight(float value) {
        height = value;
    }
}

internal static class FontExtensions2 {

    public static TextFont2 ToFont(this LabelSettings2 settings) {
        string name = settings.GetText().Trim();
        FontStyle3 style = FontStyle3.Regular;
        settings.GetFill();

        // The absolute value is taken, so a thickness of -12 gives a size of 12.
        float size = System.Math.Abs(settings.GetThickness());

        // Each flag is tested against its full mask, and matches are OR-ed together. For example,
        // Bold plus Italic gives Regular|Bold|Italic.
        if ((settings.GetBrush() & BrushSettings.Bold) == BrushSettings.Bold) {
            style |= FontStyle3.Bold;
        }

        if ((settings.GetBrush() & BrushSettings.Italic) == BrushSettings.Italic) {
            style |= FontStyle3.Italic;
        }

        if ((settings.GetBrush() & BrushSettings.Strikeout) == BrushSettings.Strikeout) {
            style |= FontStyle3.Strikeout;
        }

        if ((settings.GetBrush() & BrushSettings.Underline) == BrushSettings.Underline) {
            style |= FontStyle3.Underline;
        }

        return FontRegistry2.GetInstance().CreateFont(name, size, style);
    }
}

/// <summary>
/// Stops and positions are stored as separate arrays, and nothing here checks that their lengths
/// agree.
/// </summary>
internal sealed class GradientData : ArrayHolderBase {
    private IndexRange3[] stops;
    private float[] positions;

    public float[] GetPositions() {
        return positions;
    }

    public void SetPositions(float[] value) {
        positions = value;
    }

    public IndexRange3[] GetStops() {
        return stops;
    }

    public void SetStops(IndexRange3[] value) {
        stops = value;
    }
}
