/// <summary>
/// Several small, independent types with no shared state. SequenceWriter pops four operands
/// (initial, step, limit, procedure), writes one formatted line per loop value into a memory stream
/// and hands that stream back to the reader to load. ThresholdFilter4 turns ARGB colours into pure
/// black or white by luminance, and GraphicsState2 keeps brush, pen, opacity and other drawing
/// settings in stores keyed by NativeLayer. PltPlotWindowReader reads six numeric operands into
/// three integer points for a line window, while PairRecord2 and BoundsRecord4 read fixed-layout
/// records from a BinaryReader; the rest are lookup, naming and wrapper types.
/// </summary>
internal sealed class SequenceWriter : NamedReference {
    internal override void Accept(DocumentReader3 reader) {
        if (reader == null) {
            return;
        }
        // Fewer than four operands is a silent no-op: the check runs before anything is popped, so
        // the reader's item stack is left unchanged.
        if (reader.GetItemCount() < 4) {
            return;
        }
        // The top of the stack is the procedure, so a caller pushes initial, step, limit and then
        // the procedure.
        TypedValue procedureItem = reader.PopItem();
        TypedValue limitItem = reader.PopItem();
        TypedValue stepItem = reader.PopItem();
        TypedValue initialItem = reader.PopItem();
        StringKey procedure = procedureItem as StringKey;
        if (procedure == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923435606));
        }
        // The procedure is marked executable before it is written into the generated text.
        procedure.SetTypeInfo(BlockFlags.Executable);
        double limit;
        if (limitItem is NumericValue2) {
            limit = ((NumericValue2)limitItem).GetValue();
        } else if (limitItem is DoubleValue) {
            limit = ((DoubleValue)limitItem).Magnitude();
        } else {
            throw new System.Exception(ResourceStrings2.GetString(-923435673));
        }
        double step;
        if (stepItem is NumericValue2) {
            step = ((NumericValue2)stepItem).GetValue();
        } else if (stepItem is DoubleValue) {
            step = ((DoubleValue)stepItem).Magnitude();
        } else {
            throw new System.Exception(ResourceStrings2.GetString(-923435693));
        }
        // A zero step would never reach the limit and the loop below would not end, so it is
        // rejected with the same message as a non-numeric step.
        if (System.Math.Abs(step) <= double.Epsilon) {
            throw new System.Exception(ResourceStrings2.GetString(-923435693));
        }
        double current;
        if (initialItem is NumericValue2) {
            current = ((NumericValue2)initialItem).GetValue();
        } else if (initialItem is DoubleValue) {
            current = ((DoubleValue)initialItem).Magnitude();
        } else {
            throw new System.Exception(ResourceStrings2.GetString(-923435765));
        }
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
        while (true) {
            // A positive step stops once current exceeds the limit, and a negative step stops once
            // it falls below it; the limit itself is included. For initial 1, step 2 and limit 6,
            // the values 1, 3 and 5 are written, then 7 > 6 ends the loop.
            if (step > 0d ? current > limit : current < limit) {
                break;
            }
            // Numbers are formatted with the invariant culture, so a decimal separator from the
            // user's locale never reaches the generated text. The current value and the procedure
            // are the two format arguments.
            writer.Write(ResourceStrings2.GetString(-923440227), (object)current.ToString(System.Globalization.CultureInfo.InvariantCulture), (object)procedure);
            // Repeated double addition can drift, so a fractional step may land just past the
            // limit and drop the last expected value.
            current += step;
        }
        writer.Write(ResourceStrings2.GetString(-923334665));
        // The StreamWriter buffers its output, so Flush is required before the stream holds the
        // text, and the rewind to the start lets LoadStream read it from the beginning.
        writer.Flush();
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        reader.LoadStream(stream);
    }
}
internal sealed class PointAppender : NamedReference {
    internal override void Accept(DocumentReader3 reader) {
        if (reader == null) {
            return;
        }
        // Pushes a new dictionary built on the scope at depth 0 onto the reader's item stack; a
        // null reader does nothing.
        reader.PushItem(new PropertyDictionary(reader.GetScopeAtDepth(0)));
    }
}
internal sealed class TitleProvider : ObjectNameSource {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetName() {
        return ResourceStrings2.GetString(-923447511);
    }
}
/// <summary>
/// Replaces every colour in a changed region or palette with black or white, keeping each colour's
/// alpha byte.
/// </summary>
internal class ThresholdFilter4 : RasterChangeTracker {
    private byte threshold;
    public ThresholdFilter4(RasterCanvas canvas, ZenviNor.Rectangle area, byte thresholdValue) : base(canvas, area) {
        SetThreshold(thresholdValue);
    }
    protected byte GetThreshold() {
        return threshold;
    }
    protected void SetThreshold(byte value) {
        threshold = value;
    }
    protected override void AdjustEntries(ResultFactory2<System.Collections.Generic.IEnumerable<PolygonOutline>> factory) {
        // The factory is invoked once, and each outline's Points array is thresholded with the
        // current threshold, its values treated as ARGB colours.
        foreach (PolygonOutline outline in factory.Invoke()) {
            int[] points = outline.Points();
            byte currentThreshold = GetThreshold();
            ApplyThreshold(points, currentThreshold);
        }
    }
    protected override void AdjustPalette() {
        // With no palette nothing happens. Otherwise the entry array is thresholded and then
        // applied to the canvas as a new palette.
        ZenviNor.IColorPalette palette = GetCanvas().GetPalette2();
        if (palette != null) {
            int[] entries = palette.Argb32Entries;
            ApplyThreshold(entries, GetThreshold());
            GetCanvas().ApplyPalette(new ZenviNor.ColorPalette(entries));
        }
    }
    private static void ApplyThreshold(int[] colors, byte limit) {
        int count = colors.Length;
        for (int index = 0; index < count; index++) {
            int color = colors[index];
            // Luminance uses the 0.2126, 0.7152 and 0.0722 weights on red, green and blue; these
            // sum to 1, so the result stays within 0 to 255 before the byte cast. For 0xFF808080
            // the luminance is 128, so with a limit of 127 the colour becomes white.
            if ((byte)(0.2126 * (color >> 16 & 255) + 0.7152 * (color >> 8 & 255) + 0.0722 * (color & 255)) > limit) {
                // OR with 0xFFFFFF sets red, green and blue to 255 and keeps alpha; the AND below
                // with 0xFF000000 clears them to black.
                colors[index] = color | 16777215;
            } else {
                colors[index] = color & -16777216;
            }
        }
    }
}
internal abstract class ScaledFilterBase : IDrawOptions {
    private double scale;
    private int depth;
    /// <summary>
    /// Starts with a scale of 1 and a depth of 0.
    /// </summary>
    public ScaledFilterBase() {
        SetScale(1d);
        SetDepth(0);
    }
    public double GetScale() {
        return scale;
    }
    public void SetScale(double value) {
        scale = value;
    }
    public int GetDepth() {
        return depth;
    }
    public void SetDepth(int value) {
        depth = value;
    }
}
internal sealed class ItemDescriptor : RegisteredEntity {
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetOrder() {
        // Fixed order value for this entry.
        return 84d;
    }
    internal override string GetLabel() {
        return ResourceStrings2.GetString(-923452072);
    }
}
internal sealed partial class RankValue : Transformer {
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetLevel() {
        return -3;
    }
    /// <summary>
    /// Copies the weight and count from another RankValue; any other source type gives false with a
    /// null result.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result) {
        result = null;
        RankValue other = source as RankValue;
        if (other == null) {
            return false;
        }
        result = new RankValue(other.GetWeight(), other.GetCount());
        return true;
    }
    /// <summary>
    /// Builds a new RankValue only when the requested level matches this type's level of -3.
    /// </summary>
    protected override bool TryCreate(int level, double weight, int count, out Transformer result) {
        result = null;
        if (level != GetLevel()) {
            return false;
        }
        result = new RankValue(weight, count);
        return true;
    }
}
internal sealed class PltPlotWindowReader : KindBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind() {
        return OperationCode.Cr;
    }
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923462469));
        }
        plotObject = null;
        // When scale settings are already set, the window is left untouched and no plot object is
        // produced.
        if (properties.GetScaleSettings().IsSet()) {
            return;
        }
        // No operands sets an empty window.
        if (GetObjectCount() == 0) {
            properties.GetLineProperties().SetWindow(new TripleHolder());
            return;
        }
        int index;
        int firstX = 0;
        int firstY = 0;
        int secondX = 0;
        int secondY = 0;
        int thirdX = 0;
        int thirdY = 0;
        index = 0;
        // Only the first six operands are checked and read, in the order x1, y1, x2, y2, x3, y3,
        // and each is truncated to int. Operands past the sixth still advance index but are
        // otherwise ignored.
        foreach (CacheDescriptorBase item in GetObjects()) {
            index++;
            if (index == 1) {
                NumericValue value1 = item as NumericValue;
                if (value1 == null) {
                    // A non-numeric operand reports its position and the item through ApplyTitle
                    // and returns without setting a window.
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)index, (object)item));
                    return;
                }
                firstX = (int)value1.GetValue();
            }
            if (index == 2) {
                NumericValue value2 = item as NumericValue;
                if (value2 == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)index, (object)item));
                    return;
                }
                firstY = (int)value2.GetValue();
            }
            if (index == 3) {
                NumericValue value3 = item as NumericValue;
                if (value3 == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)index, (object)item));
                    return;
                }
                secondX = (int)value3.GetValue();
            }
            if (index == 4) {
                NumericValue value4 = item as NumericValue;
                if (value4 == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)index, (object)item));
                    return;
                }
                secondY = (int)value4.GetValue();
            }
            if (index == 5) {
                NumericValue value5 = item as NumericValue;
                if (value5 == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)index, (object)item));
                    return;
                }
                thirdX = (int)value5.GetValue();
            }
            if (index == 6) {
                NumericValue value6 = item as NumericValue;
                if (value6 == null) {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)index, (object)item));
                    return;
                }
                thirdY = (int)value6.GetValue();
            }
        }
        // A count other than six is reported, yet the window is still set: coordinates that were
        // never read stay 0. With four operands, the third point becomes (0, 0).
        if (index != 6) {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object)index));
        }
        properties.GetLineProperties().SetWindow(new TripleHolder(new CadHandle(firstX, firstY), new CadHandle(secondX, secondY), new CadHandle(thirdX, thirdY)));
    }
}
/// <summary>
/// Drawing settings held per NativeLayer, one KeyedStore per setting. The overloads without a layer
/// target NativeLayer.Current.
/// </summary>
internal sealed class GraphicsState2 : System.IDisposable {
    private KeyedStore<System.Nullable<float>> opacity;
    private KeyedStore<ValuePair6> position;
    private KeyedStore<Matrix5> brush;
    private KeyedStore<Matrix5> pen;
    private KeyedStore<BlendMode2> blendMode;
    private KeyedStore<ItemPair3[]> stops;
    private KeyedStore<System.Nullable<float>> width;
    private KeyedStore<System.Nullable<FontSize>> size;
    private KeyedStore<bool> flag;
    public GraphicsState2() {
        opacity = new KeyedStore<System.Nullable<float>>();
        position = new KeyedStore<ValuePair6>();
        brush = new KeyedStore<Matrix5>();
        pen = new KeyedStore<Matrix5>();
        blendMode = new KeyedStore<BlendMode2>();
        stops = new KeyedStore<ItemPair3[]>();
        width = new KeyedStore<System.Nullable<float>>();
        size = new KeyedStore<System.Nullable<FontSize>>();
        flag = new KeyedStore<bool>();
    }
    public void Dispose() {
    }
    /// <summary>
    /// Builds a fresh instance and replaces each of its stores with a clone of this instance's
    /// matching store.
    /// </summary>
    public object Clone() {
        GraphicsState2 copy = new GraphicsState2();
        copy.opacity = opacity.Clone();
        copy.position = position.Clone();
        copy.brush = brush.Clone();
        copy.pen = pen.Clone();
        copy.blendMode = blendMode.Clone();
        copy.stops = stops.Clone();
        copy.width = width.Clone();
        copy.size = size.Clone();
        copy.flag = flag.Clone();
        return copy;
    }
    public void SetBrush(Matrix5 matrix) {
        SetBrush(matrix, BlendMode2.Default, NativeLayer.Current);
    }
    public void SetBrush(Matrix5 matrix, BlendMode2 mode) {
        SetBrush(matrix, mode, NativeLayer.Current);
    }
    /// <summary>
    /// Only the brush matrix is stored for the layer.
    /// </summary>
    public void SetBrush(Matrix5 matrix, BlendMode2 mode, NativeLayer layer) {
        brush.Set(layer, matrix);
    }
    public void ResetBrush() {
        ResetBrush(NativeLayer.Current);
    }
    public void ResetBrush(NativeLayer layer) {
        brush.Reset(layer);
    }
    public void SetPen(Matrix5 brushMatrix, Matrix5 penMatrix) {
        SetPen(brushMatrix, penMatrix, BlendMode2.Default, NativeLayer.Current);
    }
    public void SetPen(Matrix5 brushMatrix, Matrix5 penMatrix, BlendMode2 mode) {
        SetPen(brushMatrix, penMatrix, mode, NativeLayer.Current);
    }
    /// <summary>
    /// The brush matrix is always required. The pen matrix may be null except with the Combined
    /// mode, and all three values are stored under the same layer.
    /// </summary>
    public void SetPen(Matrix5 brushMatrix, Matrix5 penMatrix, BlendMode2 mode, NativeLayer layer) {
        if (brushMatrix == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923562603));
        }
        if (penMatrix == null && mode == BlendMode2.Combined) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923562598));
        }
        brush.Set(layer, brushMatrix);
        pen.Set(layer, penMatrix);
        blendMode.Set(layer, mode);
    }
    public void SetOpacity(float value) {
        SetOpacity(value, NativeLayer.Current);
    }
    public void SetOpacity(float value, NativeLayer layer) {
        opacity.Set(layer, new System.Nullable<float>(value));
    }
    public void ResetOpacity() {
        ResetOpacity(NativeLayer.Current);
    }
    public void ResetOpacity(NativeLayer layer) {
        opacity.Reset(layer);
    }
    public void SetWidth(float value) {
        SetWidth(value, NativeLayer.Current);
    }
    public void SetWidth(float value, NativeLayer layer) {
        width.Set(layer, new System.Nullable<float>(value));
    }
    public void ResetWidth() {
        ResetWidth(NativeLayer.Current);
    }
    public void ResetWidth(NativeLayer layer) {
        width.Reset(layer);
    }
    public void SetFlag() {
        SetFlag(NativeLayer.Current);
    }
    public void SetFlag(NativeLayer layer) {
        flag.Set(layer, true);
    }
    public void ResetFlag() {
        ResetFlag(NativeLayer.Current);
    }
    public void ResetFlag(NativeLayer layer) {
        flag.Reset(layer);
    }
    public void SetPosition(Color2 start, Color2 end) {
        SetPosition(start, end, NativeLayer.Current);
    }
    /// <summary>
    /// Each colour is converted through ShapeRenderMapper.CreateBuffer, and the two results are
    /// stored together as one pair for the layer.
    /// </summary>
    public void SetPosition(Color2 start, Color2 end, NativeLayer layer) {
        ValuePair6 pair = new ValuePair6();
        pair.SetFirst(ShapeRenderMapper.CreateBuffer(start));
        pair.SetSecond(ShapeRenderMapper.CreateBuffer(end));
        position.Set(layer, pair);
    }
    public void ResetPosition() {
        ResetPosition(NativeLayer.Current);
    }
    public void ResetPosition(NativeLayer layer) {
        position.Reset(layer);
    }
    public void SetSize(FontSize value) {
        SetSize(value, NativeLayer.Current);
    }
    public void SetSize(FontSize value, NativeLayer layer) {
        size.Set(layer, new System.Nullable<FontSize>(value));
    }
    public void ResetSize() {
        ResetSize(NativeLayer.Current);
    }
    public void ResetSize(NativeLayer layer) {
        size.Reset(layer);
    }
    public void SetName(string name) {
        SetName(name, NativeLayer.Current);
    }
    /// <summary>
    /// Only reports through ErrorReporter; nothing is stored, and ResetName below behaves the same
    /// way.
    /// </summary>
    public void SetName(string name, NativeLayer layer) {
        ErrorReporter.Report(ResourceStrings2.GetString(-923562641));
    }
    public void ResetName() {
        ResetName(NativeLayer.Current);
    }
    public void ResetName(NativeLayer layer) {
        ErrorReporter.Report(ResourceStrings2.GetString(-923562660));
    }
    public void SetStops(ItemPair3[] values) {
        SetStops(values, NativeLayer.Current);
    }
    public void SetStops(ItemPair3[] values, NativeLayer layer) {
        stops.Set(layer, values);
    }
    public void ResetStops() {
        ResetStops(NativeLayer.Current);
    }
    public void ResetStops(NativeLayer layer) {
        stops.Reset(layer);
    }
    /// <summary>
    /// Unlike SetStops, these target NativeLayer.Default rather than NativeLayer.Current.
    /// </summary>
    public void SetDefaultStops(ItemPair3[] values) {
        SetStops(values, NativeLayer.Default);
    }
    public void ResetDefaultStops() {
        ResetStops(NativeLayer.Default);
    }
    public void SetData(WrapMode2 mode) {
        SetData(mode, default(Color2), false);
    }
    public void SetData(WrapMode2 mode, Color2 color) {
        SetData(mode, color, false);
    }
    /// <summary>
    /// Stores nothing. With the feature flag enabled it reports an error, otherwise it only warns,
    /// using the same message either way.
    /// </summary>
    public void SetData(WrapMode2 mode, Color2 color, bool enabled) {
        if (FeatureFlags4.IsEnabled()) {
            ErrorReporter.Report(ResourceStrings2.GetString(-923562729));
            return;
        }
        ErrorReporter.Warn(ResourceStrings2.GetString(-923562729));
    }
    /// <summary>
    /// Only reports through ErrorReporter; the items and layer are not stored.
    /// </summary>
    public void SetTransform(BufferedItems items, NativeLayer layer) {
        ErrorReporter.Report(ResourceStrings2.GetString(-923562251));
    }
    /// <summary>
    /// The getters read the given layer's store directly; what an unset layer yields is decided by
    /// KeyedStore.Get.
    /// </summary>
    internal System.Nullable<float> GetOpacity(NativeLayer layer) {
        System.Nullable<float> result = opacity.Get(layer);
        return result;
    }
    internal ValuePair6 GetPosition(NativeLayer layer) {
        ValuePair6 result = position.Get(layer);
        return result;
    }
    internal Matrix5 GetBrush(NativeLayer layer) {
        Matrix5 result = brush.Get(layer);
        return result;
    }
    internal Matrix5 GetPen(NativeLayer layer) {
        Matrix5 result = pen.Get(layer);
        return result;
    }
    internal BlendMode2 GetBlendMode(NativeLayer layer) {
        BlendMode2 result = blendMode.Get(layer);
        return result;
    }
    internal ItemPair3[] GetStops(NativeLayer layer) {
        ItemPair3[] result = stops.Get(layer);
        return result;
    }
    internal System.Nullable<float> GetWidth(NativeLayer layer) {
        System.Nullable<float> result = width.Get(layer);
        return result;
    }
    internal System.Nullable<FontSize> GetSize(NativeLayer layer) {
        System.Nullable<FontSize> result = size.Get(layer);
        return result;
    }
    internal bool GetFlag(NativeLayer layer) {
        bool result = flag.Get(layer);
        return result;
    }
}
internal sealed class LayoutOption : NamedValueReader2 {
    /// <summary>
    /// Shared by every instance and filled once by the static constructor, mapping four keyword
    /// strings to coded values.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;
    static LayoutOption() {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923520612), StyleCatalog.Primitives2.Keyword1);
        lookupTable.Add(ResourceStrings2.GetString(-923520629), StyleCatalog.Primitives2.Keyword2);
        lookupTable.Add(ResourceStrings2.GetString(-923520582), StyleCatalog.Primitives2.Keyword3);
        lookupTable.Add(ResourceStrings2.GetString(-923362927), StyleCatalog.Primitives2.SharedKeyword);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() {
        return ResourceStrings2.GetString(-923513336);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() {
        return CssProperty.Position;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() {
        return false;
    }
    /// <summary>
    /// The default is Keyword1, the same value the first table entry maps to.
    /// </summary>
    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.Keyword1;
    }
    public override Registry2<CodedValue> GetLookupTable() {
        return lookupTable;
    }
}
internal static class WrapExtensions {
    /// <summary>
    /// Each overload wraps its argument in a different adapter and returns it as an
    /// IAsyncOperation.
    /// </summary>
    public static IAsyncOperation Wrap(ItemHandler handler) {
        EventForwarder forwarder = new EventForwarder(handler);
        return forwarder;
    }
    public static IAsyncOperation Wrap(DataConverter converter) {
        ResultHolder holder = new ResultHolder(converter);
        return holder;
    }
}
internal struct PairRecord2 {
    public Point3D4 First;
    public Point3D4 Second;
    /// <summary>
    /// Reads First and then Second back to back from the stream. Because this is a struct, the
    /// fields of the value Read is called on are set, and a copy of it is returned.
    /// </summary>
    public PairRecord2 Read(System.IO.BinaryReader reader) {
        First = new Point3D4().ReadFrom(reader);
        Second = new Point3D4().ReadFrom(reader);
        return this;
    }
}
internal sealed class TextFormat : AttributeResolver {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName() {
        return ResourceStrings2.GetString(-923394867);
    }
    /// <summary>
    /// A PointParser is created and returned as the validator only if it accepts the value as a
    /// valid name; otherwise the validator is null and the result is false.
    /// </summary>
    internal override bool TryResolve(string value, out NameValidator validator) {
        validator = null;
        PointParser parser = new PointParser();
        if (parser.IsValidName(value)) {
            validator = parser;
            return true;
        }
        return false;
    }
}
internal struct BoundsRecord4 {
    public uint type;
    public uint flags;
    public uint reserved1;
    public uint reserved2;
    public uint size;
    public uint reserved3;
    public double minX;
    public double minY;
    public double maxX;
    public double maxY;
    /// <summary>
    /// The field order matches the on-disk layout: six UInt32 values (24 bytes) followed by four
    /// doubles (32 bytes), 56 bytes in all, read little-endian by BinaryReader. Reordering these
    /// reads would misread every field after the change.
    /// </summary>
    public BoundsRecord4 Read(System.IO.BinaryReader reader) {
        type = reader.ReadUInt32();
        flags = reader.ReadUInt32();
        reserved1 = reader.ReadUInt32();
        reserved2 = reader.ReadUInt32();
        size = reader.ReadUInt32();
        reserved3 = reader.ReadUInt32();
        minX = reader.ReadDouble();
        minY = reader.ReadDouble();
        maxX = reader.ReadDouble();
        maxY = reader.ReadDouble();
        return this;
    }
}
