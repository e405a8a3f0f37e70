/*
 * Several unrelated helpers for writing and exporting documents. A part writer emits its opening
 * tokens, prepares a shared context, then flushes and disposes each child writer before closing. A
 * shape exporter sends each shape down one of three routes: a linked image path, SVG rendering, or
 * raster export through an image exporter. Around these sit a segment comparer, a
 * node-kind-to-applier factory, an argument-list builder, a wrapper over an Asn1Collection, and
 * several small value holders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

/// <summary>
/// Writes one document part. WriteOpening emits a keyword and a token. WriteContent prepares the
/// shared context, writes a token, flushes every child writer and then writes closing tokens.
/// CreateChild makes the children that GetChildWriters yields.
/// </summary>
internal sealed class DocumentPartWriter : DocumentPartWriterBase
{
    /// <summary>
    /// Kept alongside the base copy so that WriteContent can call Prepare on it and CreateChild can
    /// hand the same instance to every child.
    /// </summary>
    private readonly PartWriterContext context;

    public DocumentPartWriter(PartWriterContext context) : base(context)
    {
        this.context = context;
    }

    internal override void WriteOpening()
    {
        GetStyle().WriteKeyword(StringTable2.Lookup(-2076940271));
        GetStyle().WriteToken(StringTable2.Lookup(-2076875024));
    }

    internal override void WriteContent()
    {
        // Prepare runs before any content token or child output is written, so the children
        // flushed below see the prepared context.
        this.context.Prepare();

        GetStyle().WriteToken(StringTable2.Lookup(-2076873809));
        foreach (MarkupWriterBase block in GetChildWriters())
        {
            // The using block disposes each child right after it flushes, and still disposes it if
            // FlushToDestination throws.
            using (block)
                block.FlushToDestination();
        }

        // The two parameterless closing tokens come only after every child has been flushed, and
        // Finish is called last.
        GetStyle().WriteToken();
        GetStyle().WriteToken();
        GetStyle().Finish();
    }

    protected override MarkupWriterBase CreateChild()
    {
        // Every child shares this writer's context instance rather than getting its own.
        return new ChildPartWriter(this.context);
    }
}

internal sealed class NodeMergeCombiner : BinaryOperatorBase
{
    public NodeMergeCombiner()
    {
    }

    /// <summary>
    /// The merged node takes the larger of the two last indexes and the sum of the two counts. For
    /// example, last indexes 3 and 5 with counts 2 and 4 give a merge with count 6 and max index 5.
    /// </summary>
    protected override FieldResult MergeNodes(MeasureContext first, MeasureContext second)
    {
        int maxIndex = Math.Max(first.GetLastIndex(), second.GetLastIndex());
        return MeasureContext.Merge(first, second, first.GetCount() + second.GetCount(), maxIndex);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetOrder() { return 4; }
}

/// <summary>
/// Pairs an integer id with a byte array. The array is stored and returned by reference, so a
/// caller that changes it changes the cached data.
/// </summary>
internal sealed class CachedImage
{
    private readonly int id;
    private readonly byte[] data;

    public CachedImage(int id, byte[] data)
    {
        this.id = id;
        this.data = data;
    }

    public int GetId()
    {
        return this.id;
    }

    public byte[] GetData()
    {
        return this.data;
    }
}

/// <summary>
/// Orders segments with nulls first, then by kind, start, end, offset and finally length. Each key
/// falls through to the next when the two values tie.
/// </summary>
internal sealed class ItemOrderComparer : IComparer<Segment3>
{
    public ItemOrderComparer()
    {
    }

    public int Compare(Segment3 first, Segment3 second)
    {
        if (first == null && second == null)
        {
            return 0;
        }
        if (first == null)
        {
            // A null segment sorts before any non-null one. Two nulls compare equal.
            return -1;
        }
        if (second == null)
        {
            return 1;
        }
        if (first.GetKind() != second.GetKind())
        {
            // Kinds are compared by their numeric enum values, so a lower kind value sorts first.
            return (int)first.GetKind() - (int)second.GetKind();
        }
        // Starts that FloatComparer.AreClose treats as close within tolerance 1 count as a tie and
        // move on to the end comparison. Otherwise Math.Sign reduces the difference to -1 or 1.
        if (!FloatComparer.AreClose((double)first.GetStart(), (double)second.GetStart(), 1d))
        {
            return Math.Sign(first.GetStart() - second.GetStart());
        }
        if (!FloatComparer.AreClose((double)first.GetEnd(), (double)second.GetEnd(), 1d))
        {
            return Math.Sign(first.GetEnd() - second.GetEnd());
        }
        // Offsets use a finer tolerance of 0.1, so small offset differences still decide the order
        // once kind, start and end tie.
        if (!FloatComparer.AreClose((double)first.GetOffset(), (double)second.GetOffset(), 0.1F))
        {
            return Math.Sign(first.GetOffset() - second.GetOffset());
        }
        // Length is compared without tolerance as the last tie breaker. Zero is returned only when
        // all earlier keys tie and the lengths are equal.
        return Math.Sign(first.GetLength() - second.GetLength());
    }
}

/// <summary>
/// Abstract base with an abstract Run and two public, assignable delegate fields. Both fields are
/// null until a caller sets them.
/// </summary>
internal abstract class BlockVisitorBase
{
    public FilterDelegate FilterHandler;
    public CompletionDelegate CompletionHandler;

    public abstract void Run();

    protected BlockVisitorBase()
    {
    }

    /// <summary>
    /// A filter receives an array of ShortBuffer values and returns a bool.
    /// </summary>
    public delegate bool FilterDelegate(ShortBuffer[] buffers);

    public delegate void CompletionDelegate();
}

/// <summary>
/// Exports drawing shapes through a visitor. ExportShape picks a linked-image, SVG or raster route.
/// ExportScaled and ExportImageFill produce image text through the same image exporter.
/// </summary>
internal sealed class ShapeExporter
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly DocumentVisitorBase visitor;
    private readonly ScopedState scopedState;
    private readonly bool exportLinkedImages;
    private readonly ShapeRenderOptions options;
    /// <summary>
    /// Created lazily by ExportScaled and reused across calls. Only its Scale changes between
    /// calls.
    /// </summary>
    private ShapeRenderOptions scaledOptions;
    private readonly ImageStorageOptions imageStorage;
    private readonly ItemStore2 itemStore;
    private Paragraph lastParagraph;
    private readonly ShapeImageExporter imageExporter;
    private readonly SvgShapeRenderer svgRenderer;
    private readonly System.Text.Encoding encoding;
    private readonly SequenceNameGenerator nameGenerator;

    /// <summary>
    /// The image storage, linked-image flag and name generator feed the image exporter. The render
    /// flag, chain and text layout are passed only to the SVG renderer.
    /// </summary>
    internal ShapeExporter(DocumentVisitorBase visitor, ScopedState scopedState, ShapeRenderOptions options, ImageStorageOptions imageStorage, ItemStore2 itemStore, IChainable chain, ITextLayout textLayout, bool exportLinkedImages, bool renderFlag, System.Text.Encoding encoding, SequenceNameGenerator nameGenerator)
    {
        this.visitor = visitor;
        this.scopedState = scopedState;
        this.options = options;
        this.imageStorage = imageStorage;
        this.itemStore = itemStore;
        this.exportLinkedImages = exportLinkedImages;
        this.imageExporter = new ShapeImageExporter(this.imageStorage, this.exportLinkedImages, nameGenerator);
        this.svgRenderer = new SvgShapeRenderer(renderFlag, chain, textLayout);
        this.encoding = encoding;
        this.nameGenerator = nameGenerator;
    }

    internal void ExportShape(ShapeBase d)
    {
        // Records whether Begin opened a hyperlink scope, so that End is called only for a scope
        // this call started.
        bool flag = false;
        if (d.HasHyperlink())
        {
            flag = this.scopedState.Begin(new PathName(d.HRef), d.Target, d.ScreenTip, false, false);
        }

        // For a shape with no wrapping that is positioned relative to a character, the anchor must
        // be a Paragraph, because the direct cast throws otherwise. When that paragraph has no
        // runs, its style font is visited.
        if (FloatingShapeVisitor.IsWrappedNone(d) && d.RelativeHorizontalPosition == RelativeHorizontalPosition.Character)
        {
            var paragraph = (Paragraph)d.GetAnchorNode();
            if (paragraph.Runs.Count == 0)
            {
                // lastParagraph stops the same empty paragraph's font from being visited again for
                // the next shape anchored there.
                if (this.lastParagraph == null || this.lastParagraph != paragraph)
                {
                    this.visitor.VisitFont(paragraph.ParagraphFormat.Style.Font);
                    this.lastParagraph = paragraph;
                }
            }
        }

        Shape shape = d as Shape;
        bool useLinkedImage = false;
        // The linked route applies only when linked images are not exported, the shape is a Shape
        // with link-only image data, and its source name carries a URI scheme.
        if (!this.exportLinkedImages && shape != null && shape.ImageData.IsLinkOnly)
        {
            if (UriPathHelper.HasUriScheme(shape.ImageData.SourceFullName))
            {
                useLinkedImage = true;
            }
        }

        if (useLinkedImage)
        {
            var shapeRenderer = d.GetShapeRenderer();
            // Passes the resolved link path, the image data's format, and the renderer's bounds in
            // points and shape group.
            this.visitor.VisitShapeDetailed(d, true, flag, this.imageStorage.ResolveLinkPath(shape.ImageData.SourceFullName), shape.ImageData.GetImageFormat(), shapeRenderer.BoundsInPoints, shapeRenderer.GetShapeGroup());
        }
        else if (this.IsRenderedAsSvg(d))
        {
            var renderResult = this.svgRenderer.Render(d);

            // For Azw3 output, the SVG bytes are decoded with the configured encoding and stored
            // as a text item under the SVG display name. The shape is then visited with an empty
            // path and its own Bounds. Every other format receives the raw bytes and the
            // renderer's bounds.
            if (this.nameGenerator != null && this.nameGenerator.GetFormat() == SaveFormat.Azw3)
            {
                var imageName = ControlKindTable.GetDisplayName(ImageFormat3.Svg);
                this.itemStore.AddItem(new TextStreamSource(this.encoding, imageName, null, this.encoding.GetString(renderResult.GetData())));
                this.visitor.VisitShapeDetailed(d, false, flag, String.Empty, ImageFormat3.Svg, d.Bounds, null);
            }
            else
            {
                this.visitor.VisitShapeImage(d, renderResult.GetData(), renderResult.GetBounds(), renderResult.GetFlag());
            }
        }
        else
        {
            var result = this.imageExporter.ExportShape(d, this.options);

            // When the exporter returns null, the shape is not visited at all, but the hyperlink
            // scope opened above is still closed.
            if (result != null)
            {
                this.visitor.VisitShapeDetailed(d, false, flag, result.GetText(), result.GetFont(), result.GetBounds(), result.GetStyle());
            }
        }

        if (flag)
        {
            // This runs after whichever of the three routes was taken, pairing the earlier Begin.
            this.scopedState.End();
        }
    }

    /// <summary>
    /// Determines whether the drawing should be rendered as SVG.
    /// </summary>
    private bool IsRenderedAsSvg(ShapeBase d)
    {
        // Mobi output never uses SVG, and this check comes before the forced vector rendering
        // check.
        if (this.nameGenerator != null && this.nameGenerator.GetFormat() == SaveFormat.Mobi)
        {
            return false;
        }

        // Forced vector rendering overrides both the shape-type rules and the options below.
        if (d.ForceVectorRendering())
        {
            return true;
        }

        switch (d.ShapeType)
        {
            case ShapeType.OleObject:
            case ShapeType.Image:
            case ShapeType.OleControl:
                // Image-like shapes become SVG only when the metafile format is SVG and the shape
                // holds metafile data; other shapes follow the vector-rendering option.
                return this.options.MetafileFormat == HtmlMetafileFormat.Svg
                    && (d is Shape)
                    && ImageCodecHelper.IsJpegFormat(((Shape)d).ImageData.GetImageFormat());
            default:
                return this.options.RenderVectorShapes;
        }
    }

    /// <summary>
    /// Renders the shape scaled to the given height.
    /// </summary>
    internal string ExportScaled(Shape d, double e)
    {
        if (this.scaledOptions == null)
        {
            // The clone always forces raster output at resolution 96, whatever the base options
            // say.
            this.scaledOptions = this.options.Clone();
            this.scaledOptions.ForceRaster = true;
            this.scaledOptions.Resolution = 96;
        }

        float height = (float)e;
        SizeF shapeSizeInPoints = d.SizeInPoints;
        // The scale maps the shape's height in points to the requested height. For example, a
        // requested height of 48 for a shape 24 points tall gives a scale of 2.
        this.scaledOptions.Scale = height / shapeSizeInPoints.Height;

        var result = this.imageExporter.ExportShape(d, this.scaledOptions);
        // Null is returned when the exporter produces nothing; otherwise the result's text is
        // returned.
        if (result == null)
        {
            return null;
        }

        return result.GetText();
    }

    internal string ExportImageFill(Shape d)
    {
        // Null is returned when there are no fill image bytes, when the format kind is not
        // metafile, PNG or JPEG, or when the byte format cannot be detected.
        if (d.Fill.ImageBytes == null)
        {
            return null;
        }

        switch (d.GetImageInfo().GetFormatKind())
        {
            case ChoiceSetFourteen.Metafile:
                // The copy from Clone(false) receives the scale of 24 on both axes, so the
                // caller's shape keeps its own scale.
                Shape tempCopy = (Shape)d.Clone(false);

                tempCopy.SetScaleX(24);
                tempCopy.SetScaleY(24);

                var result = this.imageExporter.ExportShape(tempCopy, this.options);
                if (result == null)
                {
                    return null;
                }

                return result.GetText();
            case ChoiceSetFourteen.Png:
            case ChoiceSetFourteen.Jpeg:
                // PNG and JPEG fills take their format from the bytes themselves, and a detected
                // value of zero returns null.
                ImageFormat3 imageFormat = ImageCodecHelper.DetectFormat(d.Fill.ImageBytes);
                if ((imageFormat) == 0)
                {
                    return null;
                }

                // The KeepOriginalFormat option is forwarded to the exporter unchanged.
                return this.imageExporter.ExportImageBytes(d.Fill.ImageBytes, d, imageFormat, this.options.KeepOriginalFormat);
            default:
                return null;
        }
    }
}

/// <summary>
/// Holds a ModeDescriptor, given either directly or looked up by key in ModeDescriptor.Registry.
/// The base is always constructed with the source and 0.
/// </summary>
internal sealed class StyleReference2 : CountedItem
{
    private readonly ModeDescriptor mode;

    public StyleReference2(RandomSource3 source, ModeDescriptor descriptor) : base(source, 0)
    {
        if (descriptor == null)
        {
            // Any instance built through this constructor has a non-null descriptor.
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077779844));
        }
        this.mode = descriptor;
    }

    public StyleReference2(RandomSource3 source, ResourceKey2 key) : base(source, 0)
    {
        if (key == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077779863));
        }
        // TryGetValue writes straight into the readonly field, which is allowed inside a
        // constructor. A key missing from the registry throws ArgumentException instead of leaving
        // the field unset.
        if (!ModeDescriptor.Registry.TryGetValue(key, out this.mode))
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077779866), StringTable2.Lookup(-2077779779));
        }
    }

    public ModeDescriptor GetStyle()
    {
        return this.mode;
    }
}

/// <summary>
/// Maps an element node's Kind to an applier and casts the node to the matching type. That cast
/// throws if Kind disagrees with the node's runtime type.
/// </summary>
internal static class NodeFactory
{
    internal static ShapeApplierBase Create(ElementNode3 type, IThemeResolver bag)
    {
        switch (type.Kind())
        {
            case NodeKind3.Measurement:
                return new ThresholdEffect((Measurement)type, bag);
            case NodeKind3.LineStyle:
                return new LineStyleApplier((LineStyle3)type, bag);
            case NodeKind3.LineOutline:
                return new LineOutlineApplier((LineOutline)type, bag);
            case NodeKind3.ClipRange:
                return new ClipRangeApplier((ClipRangeNode)type, bag);
            case NodeKind3.Empty:
                return new EmptyApplier(bag);
            case NodeKind3.ShapeLayout:
                return new ShapeLayoutApplier((ShapeLayout)type, bag);
            case NodeKind3.Width:
            // All six edge and size kinds share ScaleTransform4, each built from the node as a
            // MeasureValue2.
            case NodeKind3.Height:
            case NodeKind3.Left:
            case NodeKind3.Top:
            case NodeKind3.Right:
            case NodeKind3.Bottom:
                return new ScaleTransform4((MeasureValue2)type, bag);
            default:
                // Unlisted kinds yield null, so callers must check the result.
                return null;
        }
    }
}

/// <summary>
/// An evaluation result whose arguments come either from up to four values plus an optional value
/// table, or from a given list wrapped in a FieldContext2 with a fixed name.
/// </summary>
internal sealed class CompositeBorderSet : EvalResult
{
    internal CompositeBorderSet(ValueKind3 first, ValueKind3 second, ValueKind3 third, ValueKind3 fourth, ValueTableSource valueTable)
        : base(BuildArgumentList(first, second, third, fourth, valueTable))
    {
    }

    internal CompositeBorderSet(ArgumentList3 arguments)
        : base(new FieldContext2(StringTable2.Lookup(-2076439260), arguments))
    {
    }

    /// <summary>
    /// Null values are skipped while the order is kept, and a value table adds two entries at the
    /// end. For example, with first and third present and a table, the list holds first, third, the
    /// first values and the second values, four entries in all. When every input is null, the list
    /// is empty.
    /// </summary>
    private static ArgumentList3 BuildArgumentList(ValueKind3 first, ValueKind3 second, ValueKind3 third, ValueKind3 fourth, ValueTableSource valueTable)
    {
        var result = new ArgumentList3();
        if (first != null)
        {
            result.Add(first);
        }
        if (second != null)
        {
            result.Add(second);
        }
        if (third != null)
        {
            result.Add(third);
        }
        if (fourth != null)
        {
            result.Add(fourth);
        }
        if (valueTable != null)
        {
            result.Add(valueTable.GetFirstValues());
            result.Add(valueTable.GetSecondValues());
        }
        return result;
    }
}

/// <summary>
/// Wraps an Asn1Collection. The factory methods return an existing CompositeValue unchanged and
/// wrap anything else through Asn1Collection.GetInstance or GetInstanceCopy.
/// </summary>
internal sealed class CompositeValue : NodeBase2
{
    private readonly Asn1Collection inner;

    private CompositeValue(Asn1Collection seq)
    {
        this.inner = seq;
    }

    public CompositeValue(ItemList5 collection)
    {
        this.inner = FugSequence.FromSource(collection);
    }

    public CompositeValue(System.Collections.Generic.IReadOnlyCollection<FontSetting> values)
    {
        this.inner = FugSequence.FromCollection((System.Collections.Generic.IReadOnlyCollection<NodeBase2>)values);
    }

    public static CompositeValue FromObject(object obj)
    {
        // A null input yields null here, while FromNode throws on null.
        if (obj == null)
        {
            return null;
        }

        if (obj is CompositeValue)
        {
            return (CompositeValue)obj;
        }

        return new CompositeValue(Asn1Collection.GetInstance(obj));
    }

    public static CompositeValue FromCollection(SourceStream obj, bool isExplicit)
    {
        return new CompositeValue(Asn1Collection.GetInstance(obj, isExplicit));
    }

    public static CompositeValue FromCollectionCopy(SourceStream obj, bool isExplicit)
    {
        return new CompositeValue(Asn1Collection.GetInstanceCopy(obj, isExplicit));
    }

    /// <summary>
    /// Throws on null input, and returns null when GetInstance yields no collection for the node.
    /// </summary>
    public static CompositeValue FromNode(NodeBase2 encodable)
    {
        if (encodable == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077926103));
        }

        if (encodable is CompositeValue)
        {
            return (CompositeValue)encodable;
        }

        var obj = Asn1Collection.GetInstance(encodable);
        if (obj != null)
        {
            return new CompositeValue(obj);
        }

        return null;
    }

    public Asn1Collection GetInner()
    {
        return inner;
    }

    /// <summary>
    /// Returns the same wrapped collection that GetInner returns.
    /// </summary>
    public override AsnObject ToCollection()
    {
        return inner;
    }
}

/// <summary>
/// Reads an Int32 from its parameters in OnCreated and stores it as an Alignment with no range
/// check. GetKind returns the enum's default until OnCreated has run.
/// </summary>
internal sealed class KindReader2 : RecordParser4
{
    private Alignment kind;

    public KindReader2() : base()
    {
    }

    protected override void OnCreated()
    {
        SetKind((Alignment)this.GetParameters().ReadInt32());
    }

    public Alignment GetKind()
    {
        return kind;
    }
    private void SetKind(Alignment value)
    {
        kind = value;
    }
}

internal sealed class CustomField : Field
{
    public CustomField() : base()
    {
    }
}

/// <summary>
/// An immutable pair of an index and a point offset. Both fields are hidden from debugger variable
/// views.
/// </summary>
internal readonly struct IndexedPoint
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public readonly int Index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public readonly System.Drawing.PointF Offset;

    public IndexedPoint(int index, System.Drawing.PointF offset)
    {
        this.Index = index;
        this.Offset = offset;
    }
}

/// <summary>
/// A field descriptor built from three index tables and three fixed records, reporting variant 1.
/// </summary>
internal sealed class BorderSpec3 : FieldDescriptorBase
{
    protected internal BorderSpec3(IndexTable pageBorders, IndexTable dirTop, IndexTable dirBottom, FixedValueRecord dirLeft, FixedValueRecord dirRight, FixedValueRecord dirFront)
        : base(pageBorders, dirTop, dirBottom, dirLeft, dirRight, dirFront)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVariant()
    { return 1; }

    public static FieldDescriptorBase Create(IndexTable pageBorders, IndexTable dirTop, IndexTable dirBottom, FixedValueRecord dirLeft, FixedValueRecord dirRight, FixedValueRecord dirFront)
    {
        return new BorderSpec3(pageBorders, dirTop, dirBottom, dirLeft, dirRight, dirFront);
    }

    public override System.String ToString()
    {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(StringTable2.Lookup(-2076476261))
            .Append(FieldDescriptorBase.Separator);
        // Only the tables and records at FirstIndex, SecondIndex and ThirdIndex appear in the
        // text. Each is preceded by a looked-up label and followed by the separator, and the text
        // closes with a bracket.
        strBuilder.Append(StringTable2.Lookup(-2076476246)).Append(FieldDescriptorBase.Separator).Append(Tables[FieldDescriptorBase.FirstIndex]).Append(FieldDescriptorBase.Separator);
        strBuilder.Append(StringTable2.Lookup(-2076476246)).Append(FieldDescriptorBase.Separator).Append(Tables[FieldDescriptorBase.SecondIndex]).Append(FieldDescriptorBase.Separator);
        strBuilder.Append(StringTable2.Lookup(-2076476246)).Append(FieldDescriptorBase.Separator).Append(Tables[FieldDescriptorBase.ThirdIndex]).Append(FieldDescriptorBase.Separator);
        strBuilder.Append(StringTable2.Lookup(-2076476198)).Append(Records[FieldDescriptorBase.FirstIndex]).Append(FieldDescriptorBase.Separator);
        strBuilder.Append(StringTable2.Lookup(-2076476198)).Append(Records[FieldDescriptorBase.SecondIndex]).Append(FieldDescriptorBase.Separator);
        strBuilder.Append(StringTable2.Lookup(-2076476198)).Append(Records[FieldDescriptorBase.ThirdIndex]).Append(FieldDescriptorBase.Separator);
        return strBuilder.Append(']').ToString();
    }
}

/// <summary>
/// A mutable label and value pair. Both strings stay null until their setters are called.
/// </summary>
internal class LabelValuePair
{
    private string label;
    private string value;

    public LabelValuePair()
    {
    }

    internal string GetLabel()
    {
        return this.label;
    }
    internal void SetLabel(string value)
    {
        this.label = value;
    }

    internal string GetValue()
    {
        return this.value;
    }
    internal void SetValue(string value)
    {
        this.value = value;
    }
}
