internal sealed partial class FloatArrayValue : KeyBase, System.IEquatable<FloatArrayValue> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly float[] values;
    public FloatArrayValue(float[] values) : this(values, ChunkTag.None) {
    }
    /// <summary>
    /// A null array throws ArgumentNullException here, so values is never null afterwards; the
    /// one-argument constructor routes through this one with ChunkTag.None.
    /// </summary>
    public FloatArrayValue(float[] values, ChunkTag tag) : base(KeyKind.Sf32, tag) {
        this.values = values ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077861196));
    }
    public float[] GetValues() {
        // The array is stored as passed, not copied, and this returns that same array, so changes
        // made through it show up in this key.
        return values;
    }
    /// <summary>
    /// Both untyped Equals overloads cast and hand off to the IEquatable&lt;FloatArrayValue&gt;
    /// overload; a null argument or any other type yields false without that call.
    /// </summary>
    public override bool Equals(KeyBase other) {
        FloatArrayValue value = other as FloatArrayValue;
        return value != null && Equals(value);
    }
    public override bool Equals(object other) {
        FloatArrayValue value = other as FloatArrayValue;
        return value != null && Equals(value);
    }
    /// <summary>
    /// The hash mixes the key kind with the array object that GetValues returns.
    /// </summary>
    public override int GetHashCode() {
        return HashCombiner3.Combine<KeyKind, float[]>(GetKeyKind(), GetValues());
    }
}
internal sealed class IntegerValueSetter : ParameterizedAction {
    public IntegerValueSetter(BlockSource source) : base(LayoutKind.ParagraphFlow, source) {
    }
    /// <summary>
    /// The float is truncated toward zero before the enum cast, so 2.9f selects the same
    /// ParagraphFlow member as 2f; an integer with no matching member is still cast without error.
    /// </summary>
    internal override void ApplyValue(float value) {
        GetSource().GetParagraphFormat().SetFlow((ParagraphFlow)(int)value);
    }
}
internal static class DocumentUpdater {
    internal static void Apply(DocumentContext9 context, RunSinkCollection target) {
        // The reset happens first; ReadCount is then evaluated as an argument, so attributes are
        // read against the reset context before any sink is added.
        context.ResetState((string)null);
        AddSinks(context, target, ReadCount(context));
    }
    /// <summary>
    /// Adds count sinks to target; a count of zero or below adds nothing, and a null target returns
    /// at once even though ReadCount has already consumed the attributes.
    /// </summary>
    private static void AddSinks(DocumentContext9 context, RunSinkCollection target, int count) {
        if (target == null) {
            return;
        }
        while (count-- > 0) {
            // Each pass asks the part cache for an entry keyed by the current part, a fixed name
            // and the part kind; anything that is not a RunSink, null included, is replaced by a
            // fresh RunSink, so exactly one item is added per pass.
            RunSink sink = context.GetPartCache()[context.GetCurrentPart(), StringTable2.Lookup(-2076434273), context.GetPartKind(), true] as RunSink;
            if (sink == null) {
                sink = new RunSink();
            }
            target.Add(sink);
        }
    }
    /// <summary>
    /// Walks every attribute of the current element and returns how many sinks to create,
    /// defaulting to 1 when the count attribute is absent.
    /// </summary>
    private static int ReadCount(DocumentContext9 context) {
        PathDataStream reader = context.GetReader();
        int count = 1;
        while (reader.HasAttributes()) {
            // Attributes shared by all elements are consumed by the context first; only the rest
            // are matched by name below.
            if (!context.TryReadCommonAttribute(reader)) {
                string name = reader.GetLocalName();
                if (name == StringTable2.Lookup(-2076589105)) {
                    // A repeated count attribute overwrites the earlier value, so the last one
                    // wins.
                    count = reader.ValueInt();
                } else if (name == StringTable2.Lookup(-2076589314) || name == StringTable2.Lookup(-2076324768) || name == StringTable2.Lookup(-2076903949)) {
                    // These three attributes are recognised but not applied; each occurrence
                    // records a major formatting-loss warning instead of failing.
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588776));
                } else {
                    context.WarnUnknownAttribute(StringTable2.Lookup(-2076308258), reader.GetLocalName());
                }
            }
        }
        return count;
    }
}
internal sealed class ColorSetting : CountedItem {
    /// <summary>
    /// Passes the random source and the fixed value 448 to CountedItem; the class adds no behaviour
    /// of its own.
    /// </summary>
    public ColorSetting(RandomSource3 random) : base(random, 448) {
    }
}
/// <summary>
/// Visitor that overwrites the stroke and fill of each DrawingShape it is given, keeping a shape's
/// existing value for whichever of the two was not supplied.
/// </summary>
internal sealed class RunFormatEffect : INodeVisitor2 {
    private readonly NodeWriter2 stroke;
    private readonly FillSource2 fill;
    private readonly bool hasStroke;
    private readonly bool hasFill;
    private RunFormatEffect(NodeWriter2 stroke, FillSource2 fill, bool hasStroke, bool hasFill) {
        this.stroke = stroke;
        this.fill = fill;
        this.hasStroke = hasStroke;
        this.hasFill = hasFill;
    }
    /// <summary>
    /// Builds text effects for the first Run under the frame's content node; with no Run the group
    /// comes back unchanged.
    /// </summary>
    internal static ShapeGroup CreateRunEffect(ShapeGroup group, BuildInput input, TextFrameShape frame) {
        ZenbeMex.Run run = (ZenbeMex.Run)frame.GetContentNode().GetChild(ZenbeMex.NodeType.Run, 0, true);
        if (run == null) {
            return group;
        }
        // The font carries the run's size and style plus the face the document's font provider
        // finds for them; the shadow, options and style attributes are scaled against it.
        FontBase font = new FontBase((float)run.Font.Size, run.Font.GetFontStyle(), run.Document.GetFontProvider().FindFont(run.Font.Name, run.Font.GetFontStyle()));
        LineFormat line = run.GetRunAttributes().GetAttribute(825) as LineFormat;
        FillStyle3 fillStyle = run.GetRunAttributes().GetAttribute(830) as FillStyle3;
        ShadowFormat shadow = run.GetRunAttributes().GetAttribute(815) as ShadowFormat;
        OptionNode options = run.GetRunAttributes().GetAttribute(810) as OptionNode;
        ShapeStyle style = run.GetRunAttributes().GetAttribute(820) as ShapeStyle;
        // Only shadow, options and style go into this container; line and fill are handled by
        // ApplyOutline, which changes the shapes inside group directly.
        ContainerNode effects = new ContainerNode();
        effects.Add(ScaleInfo.Scale(shadow, font, false));
        effects.Add((ChildShapeData)ScaleInfo.Scale(options, font, false));
        effects.Add((ChildShapeData)ScaleInfo.Scale(style, font, false));
        // The outline pass runs before Process, so the group handed to the layout processor
        // already carries the run's stroke and fill.
        ApplyOutline(group, input, line, fillStyle);
        return (ShapeGroup)(object)NodeLayoutProcessor.Process(effects, (DrawingBuilder)group, input.GetRenderSettings(), false);
    }
    private static void ApplyOutline(ShapeGroup group, BuildInput input, LineFormat line, FillStyle3 fillStyle) {
        // The render context gets a blank non-primitive TextFrameShape as its colour source and
        // the bounds of the whole group, so stroke and fill are resolved against the group's
        // extent in device space.
        RenderContext6 context = new RenderContext6((IColorSource)new TextFrameShape(ShapeType2.NotPrimitive), input.GetRenderSettings(), new ServiceContainer());
        BoundsCalculator calculator = new BoundsCalculator();
        context.SetBounds(calculator.Calculate((Drawable)group));
        context.SetTransform(DrawingShape.ToDeviceTransform(context.GetTransform()));
        // Presence is recorded before scaling, so the flags reflect whether the run itself had a
        // line or fill, whatever Scale returns.
        bool lineSet = line != null;
        bool fillSet = fillStyle != null;
        line = ScaleInfo.Scale(line, false);
        fillStyle = ScaleInfo.Scale(fillStyle);
        // Stroke and fill are only built when present; the flags then tell WriteFormat to leave a
        // shape's own value in place for a missing one.
        NodeWriter2 lineStroke = lineSet ? line.CreateStroke(context, true) : null;
        FillSource2 fillSource = fillSet ? fillStyle.ResolveFormat(context) : null;
        RunFormatEffect effect = new RunFormatEffect(lineStroke, fillSource, lineSet, fillSet);
        group.Accept(effect);
    }
    public override void WriteFormat(DrawingShape shape) {
        // Setting a shape's current value back onto it is how an absent fill or stroke is left
        // unchanged.
        shape.SetFill(hasFill ? fill : shape.GetFill());
        shape.SetStroke(hasStroke ? stroke : shape.GetStroke());
    }
}
/// <summary>
/// Immutable bundle of a page index with layout, font and style data, handed around together.
/// </summary>
internal sealed class RenderContext2 {
    private readonly int pageIndex;
    private readonly LayoutInfo layoutInfo;
    private readonly TransformPair fontInfo;
    private readonly TransformedPath styleInfo;
    public RenderContext2(int pageIndex, LayoutInfo layoutInfo, TransformPair fontInfo, TransformedPath styleInfo) {
        this.styleInfo = styleInfo;
        this.fontInfo = fontInfo;
        this.pageIndex = pageIndex;
        this.layoutInfo = layoutInfo;
    }
    public int GetPageIndex() {
        return pageIndex;
    }
    public LayoutInfo GetLayoutInfo() {
        return layoutInfo;
    }
    public TransformPair GetFontInfo() {
        return fontInfo;
    }
    public TransformedPath GetStyleInfo() {
        return styleInfo;
    }
}
internal sealed class MergeFieldImageInserter : FieldCommandBase {
    private readonly System.IO.Stream imageStream;
    private readonly ZenbeMex.Fields.MergeFieldImageDimension imageWidth;
    private readonly ZenbeMex.Fields.MergeFieldImageDimension imageHeight;
    internal MergeFieldImageInserter(ZenbeMex.Fields.Field field, System.IO.Stream imageStream, ZenbeMex.Fields.MergeFieldImageDimension imageWidth, ZenbeMex.Fields.MergeFieldImageDimension imageHeight) : base(field) {
        this.imageStream = imageStream;
        this.imageWidth = imageWidth;
        this.imageHeight = imageHeight;
    }
    /// <summary>
    /// Inserts the image at the field's end inside the field's update scope, then optionally
    /// resizes it; with a null stream the builder moves but nothing is inserted.
    /// </summary>
    internal override void Execute() {
        using (GetField().GetUpdateContext().BeginUpdate()) {
            ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(GetDocument());
            builder.MoveTo(GetField().End);
            if (imageStream != null) {
                ZenbeMex.Drawing.Shape shape;
                // The stream is closed in finally, so it is closed even when InsertImage throws;
                // the caller can't reuse it after Execute.
                try {
                    shape = builder.InsertImage(imageStream);
                } finally {
                    imageStream.Close();
                }
                // Resizing happens only when at least one dimension has a value; each side is
                // resolved against the inserted image's own size in points, so a side given no
                // value still receives a number.
                if (ZenbeMex.Fields.MergeFieldImageDimension.HasValue(imageWidth) || ZenbeMex.Fields.MergeFieldImageDimension.HasValue(imageHeight)) {
                    ZenbeMex.Drawing.ImageSize size = shape.ImageData.ImageSize;
                    double width = ZenbeMex.Fields.MergeFieldImageDimension.Resolve(imageWidth, size.WidthPoints);
                    double height = ZenbeMex.Fields.MergeFieldImageDimension.Resolve(imageHeight, size.HeightPoints);
                    shape.ResizeImage(width, height);
                }
            }
        }
    }
}
/// <summary>
/// An opacity in [0, 1] with a one-byte encoded form; 0 and 1 both encode as 0, and values strictly
/// between are encoded by FractionEncoder with the fixed argument 15.
/// </summary>
internal sealed class Opacity {
    private readonly float value;
    private readonly byte encodedValue;
    public Opacity(float value) {
        // NaN fails both comparisons, so it passes this check and then reaches the decimal cast
        // below, which throws OverflowException.
        if (value < 0f || value > 1f) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077003232), string.Format(StringTable2.Lookup(-2077003171), value));
        }
        this.value = value;
        // Exact equality is used, so 0.99f is not a boundary and gets encoded, while 1f gets code
        // 0.
        bool isBoundary = value == 0f || value == 1f;
        encodedValue = isBoundary ? (byte)0 : FractionEncoder.Encode((decimal)value, (byte)15);
    }
    /// <summary>
    /// Shared instances; the constructor reads no static field, so their declaration order does not
    /// matter.
    /// </summary>
    public static readonly Opacity Transparent = new Opacity(0f);
    private static readonly Opacity opaque = new Opacity(1f);
    private static readonly Opacity almostOpaque = new Opacity(0.99f);
    private static readonly Opacity mostly = new Opacity(0.9f);
    private static readonly Opacity strong = new Opacity(0.8f);
    private static readonly Opacity faint = new Opacity(0.1f);
    public static Opacity GetOpaque() {
        return opaque;
    }
    public static Opacity GetAlmostOpaque() {
        return almostOpaque;
    }
    public static Opacity GetMostly() {
        return mostly;
    }
    public static Opacity GetStrong() {
        return strong;
    }
    public static Opacity GetFaint() {
        return faint;
    }
    public float GetValue() {
        return value;
    }
    public byte GetEncodedValue() {
        return encodedValue;
    }
}
/// <summary>
/// Being an InvalidOperationException, it is also caught by handlers written for that base type.
/// </summary>
internal sealed class InvalidDocumentStateException : System.InvalidOperationException {
    public InvalidDocumentStateException() {
    }
    public InvalidDocumentStateException(string message) : base(message) {
    }
}
internal class AreaChartSeries : ChartAxisBase2 {
    public AreaChartSeries() {
    }
    internal override OpaqueKind GetSeriesKind() {
        return OpaqueKind.None;
    }
    /// <summary>
    /// Maps the grouping option: PercentStacked gives AreaPercentStacked, Stacked gives
    /// AreaStacked, and every other grouping gives plain Area.
    /// </summary>
    internal override ZenbeMex.Drawing.Charts.ChartSeriesType GetSeriesType() {
        Phase grouping = GetOptions().GetGrouping();
        if (grouping == Phase.PercentStacked) {
            return ZenbeMex.Drawing.Charts.ChartSeriesType.AreaPercentStacked;
        }
        if (grouping == Phase.Stacked) {
            return ZenbeMex.Drawing.Charts.ChartSeriesType.AreaStacked;
        }
        return ZenbeMex.Drawing.Charts.ChartSeriesType.Area;
    }
    internal AttributeValue GetSeriesFormat() {
        return (AttributeValue)GetOptions().GetAttribute(AttributeKind.SeriesFormat);
    }
    /// <summary>
    /// The stored attribute is unboxed directly, so a null value throws NullReferenceException and
    /// a non-bool value throws InvalidCastException.
    /// </summary>
    internal bool IsSeriesVisible() {
        return (bool)GetOptions().GetAttribute(AttributeKind.SeriesVisible);
    }
    /// <summary>
    /// Series mode and grouping are the same stored option, so SetSeriesMode also changes what
    /// GetSeriesType returns.
    /// </summary>
    internal Phase GetSeriesMode() {
        return GetOptions().GetGrouping();
    }
    internal void SetSeriesMode(Phase mode) {
        GetOptions().SetGrouping(mode);
    }
}
/// <summary>
/// Template for section layout: Apply checks the options, lets the subclass apply layout values,
/// sets margins, then lets the subclass add extras.
/// </summary>
internal abstract class SectionLayoutApplier {
    private readonly ZenbeMex.Document document;
    private readonly ConversionOptions2 options;
    internal abstract void ApplyLayout(ZenbeMex.Section section);
    protected abstract void ApplyLayoutWithValues(ZenbeMex.Section section, PropertyBag5 values);
    protected abstract void ApplyExtras(ZenbeMex.Section section);
    protected SectionLayoutApplier(ZenbeMex.Document document, ConversionOptions2 options) {
        this.document = document;
        this.options = options;
    }
    /// <summary>
    /// Nothing happens when the options are disabled; otherwise extras are always applied, while
    /// layout values and margins only when the named property is present.
    /// </summary>
    internal void Apply(ZenbeMex.Section section) {
        if (GetContext().IsDisabled()) {
            return;
        }
        if (GetContext().GetProperties()[StringTable2.Lookup(-2076800281)] != null) {
            PropertyBag5 values = GetContext().GetPropertyBag();
            // Layout values go first and margins second, because ApplyMargins reads page width and
            // height only when it runs, so percentages use the page size the layout step may have
            // set.
            ApplyLayoutWithValues(section, values);
            ApplyMargins(section, values);
        }
        ApplyExtras(section);
    }
    /// <summary>
    /// Top and bottom margins are relative to page height, left and right to page width; a side
    /// whose ReadLength result is negative keeps its current margin.
    /// </summary>
    private static void ApplyMargins(ZenbeMex.Section section, PropertyBag5 values) {
        SectionProperties properties = section.GetSectionProperties();
        int pageWidth = properties.GetPageWidth();
        int pageHeight = properties.GetPageHeight();
        int margin = ReadLength(values, StringTable2.Lookup(-2076441875), pageHeight);
        if (margin >= 0) {
            properties.SetTopMargin(margin);
        }
        margin = ReadLength(values, StringTable2.Lookup(-2076441900), pageWidth);
        if (margin >= 0) {
            properties.SetLeftMargin(margin);
        }
        margin = ReadLength(values, StringTable2.Lookup(-2076441316), pageHeight);
        if (margin >= 0) {
            properties.SetBottomMargin(margin);
        }
        margin = ReadLength(values, StringTable2.Lookup(-2076441935), pageWidth);
        if (margin >= 0) {
            properties.SetRightMargin(margin);
        }
    }
    /// <summary>
    /// Returns int.MinValue as "no value" when the property is missing, holds more than one value,
    /// or can't be converted to points.
    /// </summary>
    private static int ReadLength(PropertyBag5 values, string name, int reference) {
        int result = int.MinValue;
        PropertyItem2 item = values[name];
        if (item == null || item.GetValues().Count() > 1) {
            return result;
        }
        ValueKind3 value = item.GetValues().First();
        if (value.GetElementKind() == ElementKind.Percentage) {
            // Percentages are taken of the reference length: 10% with a page height of 15840 gives
            // 1584.
            result = NumberRounding.RoundToInt(((AbsoluteUnit)(object)value).GetValue() / 100d * reference);
        } else {
            double points = FontSizeCalculator.ToPoints(value);
            // double.MinValue from the point conversion marks a value that could not be converted.
            if (!MathUtil.AreEqual(points, double.MinValue)) {
                result = UnitConverter.ToTwips(points);
            }
        }
        return result;
    }
    protected ZenbeMex.Document GetDocument() {
        return document;
    }
    protected ConversionOptions2 GetContext() {
        return options;
    }
}
/// <summary>
/// Binary header: a kind byte and a payload-type byte, then a body whose layout depends on the
/// kind; the stream constructor reads it and WriteTo writes it in the same order.
/// </summary>
internal class EmbeddedObjectHeader : Asn1Object {
    internal int kind;
    internal BlockKind payloadType;
    internal byte[] data;
    /// <summary>
    /// Both stay -1 unless kind 3 fills sizeCode or kind 101 fills version.
    /// </summary>
    internal int sizeCode = -1;
    internal int version = -1;
    internal EmbeddedObjectHeader(System.IO.Stream stream) {
        kind = StreamLength.ReadByte(stream);
        payloadType = (BlockKind)StreamLength.ReadByte(stream);
        // Kind 101: four bytes follow and only the lowest byte of the 32-bit value is kept as
        // version. Kind 0: nothing follows. Other kinds: eight data bytes, plus one size byte for
        // kind 3.
        if (kind == 101) {
            uint marker = StreamLength.ReadUInt32(stream);
            version = (byte)marker;
        } else if (kind != 0) {
            data = new byte[8];
            StreamLength.ReadFully(stream, data);
            if (kind == 3) {
                // Stream.ReadByte returns -1 at end of stream, so a missing size byte leaves
                // sizeCode at -1 instead of throwing.
                sizeCode = stream.ReadByte();
            }
        }
    }
    /// <summary>
    /// These three constructors build kinds 0, 1 and 3; any data array given is stored without
    /// copying.
    /// </summary>
    public EmbeddedObjectHeader(BlockKind payloadType) {
        kind = 0;
        this.payloadType = payloadType;
    }
    public EmbeddedObjectHeader(BlockKind payloadType, byte[] data) {
        kind = 1;
        this.payloadType = payloadType;
        this.data = data;
    }
    public EmbeddedObjectHeader(BlockKind payloadType, byte[] data, int sizeCode) {
        kind = 3;
        this.payloadType = payloadType;
        this.data = data;
        this.sizeCode = sizeCode;
    }
    public virtual int GetKind() {
        return kind;
    }
    public virtual BlockKind GetPayloadType() {
        return payloadType;
    }
    /// <summary>
    /// Returns a copy, so callers can't change the stored bytes through it.
    /// </summary>
    public virtual byte[] GetData() {
        return ByteArrayHelper.Clone(data);
    }
    public virtual long GetSize() {
        // + binds tighter than <<, so this is (16 + low nibble) shifted left by (high nibble + 6):
        // sizeCode 0x21 gives 17 << 8 = 4352, and 0x00 gives 16 << 6 = 1024. The shift is done in
        // int and widened to long afterwards.
        return 16 + (sizeCode & 15) << (sizeCode >> 4) + 6;
    }
    public virtual int GetVersion() {
        return version;
    }
    public override void WriteTo(BinaryObjectWriter writer) {
        writer.WriteByte((byte)kind);
        writer.WriteByte((byte)payloadType);
        // These four bytes match the four read for kind 101, but the first three are written as
        // fixed values, not the ones that were read.
        if (kind == 101) {
            writer.WriteByte((byte)71);
            writer.WriteByte((byte)78);
            writer.WriteByte((byte)85);
            writer.WriteByte((byte)version);
        } else {
            if (kind != 0) {
                writer.Write(data);
            }
            if (kind == 3) {
                writer.WriteByte((byte)sizeCode);
            }
        }
    }
}
/// <summary>
/// Pairs a result with a flag, so a default result can be told apart from one that was actually
/// set.
/// </summary>
internal struct ResultWithFlag {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly MemberInvoker result;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly bool isSet;
    internal ResultWithFlag(MemberInvoker result, bool isSet) {
        this.result = result;
        this.isSet = isSet;
    }
}
/// <summary>
/// Writes the page layout as XML: one element per page, with child elements carrying each named
/// entity's bounds in points.
/// </summary>
internal sealed class DocumentOutlineWriter {
    private readonly Document4 document;
    private IndentedXmlWriter writer;
    internal DocumentOutlineWriter(Document4 document) {
        this.document = document;
    }
    /// <summary>
    /// A null stream writes nothing; pages are visited in layout order and numbered from 1.
    /// </summary>
    internal void WriteOutline(System.IO.Stream stream) {
        if (stream == null) {
            return;
        }
        writer = new IndentedXmlWriter(stream, false);
        writer.WriteStartDocument(StringTable2.Lookup(-2076982264));
        int pageNumber = 1;
        for (PageNode page = document.GetLayout().GetFirstPage(); page != null; page = page.NextNode()) {
            WritePage(page, pageNumber++);
        }
        writer.EndDocument();
    }
    /// <summary>
    /// Bounds are built in layout units, adjusted for rows, converted to points and written as one
    /// attribute holding X, Y, Width and Height in that order.
    /// </summary>
    private void WriteBounds(LayoutEntity2 entity) {
        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(entity.GetOffset(), entity.Size());
        bounds = AdjustBounds(entity, bounds);
        System.Drawing.RectangleF points = UnitConverter.ToPoints(bounds);
        writer.WriteAttribute(StringTable2.Lookup(-2076717074), string.Format(StringTable2.Lookup(-2076711664), new object[]{points.X, points.Y, points.Width, points.Height}));
    }
    /// <summary>
    /// Only TableRowLayout entities change; their container must be a PageNode or the cast throws.
    /// </summary>
    private static System.Drawing.Rectangle AdjustBounds(LayoutEntity2 entity, System.Drawing.Rectangle bounds) {
        TableRowLayout row = (object)entity as TableRowLayout;
        if (row == null) {
            return bounds;
        }
        PageNode page = (PageNode)(object)row.GetContainer();
        // In a table the height becomes the distance from the row's Y down to the top of the
        // container's start segment.
        if (row.IsInTable()) {
            return new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, ((PageNode)(object)row.GetContainer()).StartSegment().Top() - bounds.Y);
        }
        // Otherwise Y moves to the bottom of the page's last root segment and the height grows by
        // any gap down to the row top: bottom 100, row top 130, height 20 gives Y 100 and height
        // 50; a row top of 90 gives gap 0 and height 20.
        return new System.Drawing.Rectangle(bounds.X, page.LastRootSegment().Bottom(), bounds.Width, row.Height() + System.Math.Max(0, row.Top() - page.LastRootSegment().Bottom()));
    }
    /// <summary>
    /// Order within a page: start border, then each column followed by its header and descriptor,
    /// then end border.
    /// </summary>
    private void WritePage(PageNode page, int pageNumber) {
        writer.WriteStartElement(GetElementName(page));
        writer.WriteAttribute(StringTable2.Lookup(-2076872711), pageNumber.ToString());
        WriteEntity(page.StartBorder());
        for (LayoutColumn column = page.FirstSegment(); column != null; column = (LayoutColumn)(object)column.NextSibling()) {
            WriteEntity(column);
            WriteEntity(column.Header());
            WriteEntity(column.Descriptor());
        }
        WriteEntity(page.EndBorder());
        writer.EndElement();
    }
    /// <summary>
    /// Null entities are skipped; an entity with no element name writes nothing itself, but a
    /// CellItem's children are still visited recursively.
    /// </summary>
    private void WriteEntity(LayoutEntity2 entity) {
        if (entity == null) {
            return;
        }
        string name = GetElementName(entity);
        if (name != null) {
            writer.WriteStartElement(name);
            WriteBounds(entity);
            writer.EndElement();
        }
        CellItem cell = (object)entity as CellItem;
        if (cell != null) {
            for (LayoutEntity2 child = cell.FirstChild(); child != null; child = child.NextSibling()) {
                WriteEntity(child);
            }
        }
    }
    /// <summary>
    /// Returns null for kinds that are not written; header/footer entities are cast to
    /// TableRowLayout and named by whether they sit in a table, and span entities are named only
    /// when they are LinkedShape.
    /// </summary>
    private static string GetElementName(LayoutEntity2 entity) {
        switch (entity.Kind()) {
        case LayoutElementKinds.Page:
            return StringTable2.Lookup(-2076800281);
        case LayoutElementKinds.HeaderFooter:
            if (!((TableRowLayout)(object)entity).IsInTable()) {
                return StringTable2.Lookup(-2076982213);
            }
            return StringTable2.Lookup(-2076982218);
        case LayoutElementKinds.Row:
            return StringTable2.Lookup(-2076764489);
        case LayoutElementKinds.Span:
            if (!((object)entity is LinkedShape)) {
                return null;
            }
            return StringTable2.Lookup(-2076760236);
        default:
            return null;
        }
    }
}
/// <summary>
/// Writes a key/value sequence so that writing can stop and resume: the enumerator and per-entry
/// progress live in the write state between calls.
/// </summary>
internal abstract class KeyValueIterator<T0, T1, T2> : ConverterBase3<T0, T1, T2> where T0 : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<T1, T2>> {
    protected KeyValueIterator() {
    }
    internal override bool IsEnumerable() {
        return true;
    }
    /// <summary>
    /// Returns true when every entry has been written and false when writing paused; a later call
    /// with the same state continues from the stored enumerator.
    /// </summary>
    protected internal override bool Convert(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state) {
        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T1, T2>> enumerator;
        if (state.Current.Enumerator == null) {
            enumerator = value.GetEnumerator();
            state.Current.Enumerator = enumerator;
            // An empty sequence disposes the enumerator and completes at once.
            if (!enumerator.MoveNext()) {
                enumerator.Dispose();
                return true;
            }
        } else {
            enumerator = (System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T1, T2>>)state.Current.Enumerator;
        }
        CallState callState = state.Current.CallState;
        // Converters are looked up once and cached for later calls.
        if (keyConverter == null) {
            keyConverter = ConverterBase3<T0, T1, T2>.GetConverter<T1>(callState.GetKeyState());
        }
        if (valueConverter == null) {
            valueConverter = ConverterBase3<T0, T1, T2>.GetConverter<T2>(callState.GetValueState());
        }
        do {
            // When the writer needs flushing, this returns false before touching the current
            // entry, so that entry is written on resume.
            if (JsonConverter.ShouldFlush(ref state, writer)) {
                return false;
            }
            // The progress marker keeps the key from being written twice when a resume picks up an
            // entry whose value write had paused.
            if (state.Current.Progress < BindingState.KeyWritten) {
                state.Current.Progress = BindingState.KeyWritten;
                T1 key = enumerator.Current.Key;
                keyConverter.WriteKey(writer, key, context, state.Current.PropertyState);
            }
            T2 element = enumerator.Current.Value;
            // A paused value write leaves the enumerator on this entry; the value converter
            // continues from the shared state on the next call.
            if (!valueConverter.TryWrite(writer, in element, context, ref state)) {
                return false;
            }
            // Clears per-entry progress before advancing so the next entry's key is written.
            state.Current.EndEntry();
        } while (enumerator.MoveNext());
        enumerator.Dispose();
        return true;
    }
}
