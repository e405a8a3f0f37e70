/*
 * Several unrelated types share this source. ShapeLayouter walks a node tree with a stack of
 * cumulative transforms, and when a shape's geometry paints itself back through the sink methods
 * it re-emits that geometry as new shapes. Each point of those shapes is pushed through a
 * centering, division and layout mapping, and each copy gets its own offset and item from the
 * measured element. The other types are smaller pieces: a conversion pipeline declaration, a
 * writer that fills a fixed array, and a spreadsheet annotator that loads, prepares, annotates and
 * saves a workbook with its version history. Last come a span element that checks its children, a
 * provider of two property descriptors, and a settings holder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Drawing works in this order. Visit(AnnotationShape) creates the builders, and Paint(this) then
/// calls the figure-start callback, the segment callbacks and RebuildAfterChange. Those callbacks
/// fill figures and move them into the builders with the same index. That index also picks the
/// offset and the item read from element.
/// </summary>
internal sealed class ShapeLayouter : NodeVisitor, IAnnotationSink {
    private readonly MeasuredElementBase element;

    /// <summary>
    /// One builder per output copy: a single one normally, and two when the element's anchor is the
    /// special AnchorPoint value.
    /// </summary>
    private List<PathBuilder> builders;

    /// <summary>
    /// Figures for the path currently being painted, one per copy. The list is replaced at each
    /// figure start, and while it is empty every segment callback is ignored.
    /// </summary>
    private List<PathFigure> figures;

    /// <summary>
    /// Moves content so that the point computed in PrepareTransforms sits at the origin before the
    /// division step in TransformPoint.
    /// </summary>
    private TransformMatrix centerTransform;

    /// <summary>
    /// Element matrix built from Width, Height, OffsetX and OffsetY with no translation, followed
    /// by the move back from the origin.
    /// </summary>
    private TransformMatrix layoutTransform;

    /// <summary>
    /// Final mapping applied last in TransformPoint. It is rebuilt for every shape by
    /// PrepareStrokeTransform.
    /// </summary>
    private TransformMatrix pointTransform;

    /// <summary>
    /// Only the four linear entries of the root node's format, with translation set to zero. It is
    /// not cleared between calls, so a value from an earlier CollectItems call stays when the new
    /// root has no format.
    /// </summary>
    private TransformMatrix baseTransform;

    private List<AnnotationShape> results;

    private bool hasFilledChild;

    private bool keepFill;

    /// <summary>
    /// Each entry is the product of all formats from the root down to the current node.
    /// CurrentTransform pushes an identity when the stack is empty, so the first push leaves that
    /// identity at the bottom.
    /// </summary>
    private readonly Stack<TransformMatrix> transforms = new Stack<TransformMatrix>();

    private readonly Stack<bool> filledChildStates = new Stack<bool>();

    public ShapeLayouter(MeasuredElementBase element) {
        this.element = element;
    }

    /// <summary>
    /// Returns a new list on every call. PrepareTransforms must run before Accept, because every
    /// point mapped during the walk uses centerTransform and layoutTransform.
    /// </summary>
    public ICollection<AnnotationShape> CollectItems(CloneableNode node, bool keepFill) {
        if (node.Format() != (TransformMatrix)null) {
            baseTransform = new TransformMatrix(node.Format().aqcq(), node.Format().aqcr(), node.Format().aqcs(), node.Format().aqct(), 0f, 0f);
        }

        this.keepFill = keepFill;
        results = new List<AnnotationShape>();
        PrepareTransforms(node);
        node.Accept(this);
        return results;
    }

    public override bool Continue(TaggedNode node) {
        // Nodes whose owner is that specific ParentNode value are not descended into; every other
        // node is left to the base visitor.
        if (node.GetOwner() == ParentNode.__nc7ff7c1ba8b438f9b29662ae0) {
            return false;
        }

        return base.Continue(node);
    }

    public override void Visit(CloneableNode node) {
        // The pushed transform and the saved flag must be matched by the pops in Leave, or deeper
        // nodes would see the wrong matrix and flag.
        PushTransform(node.Format());
        filledChildStates.Push(hasFilledChild);
        DetectFilledChild(node);
        base.Visit(node);
    }

    public override void Leave(CloneableNode node) {
        PopTransform();
        hasFilledChild = filledChildStates.Pop();
        base.Leave(node);
    }

    /// <summary>
    /// Set on every visited node and restored when that node is left, so the flag reflects the
    /// innermost node still being visited.
    /// Nodes with zero or one child never count as having a filled child.
    /// </summary>
    private void DetectFilledChild(CloneableNode node) {
        hasFilledChild = false;
        if (node.anbw() <= 1) {
            return;
        }

        // Only direct children are scanned, and the loop stops at the first AnnotationShape with a
        // non-null fill. For three children with only the second filled, the flag becomes true at
        // i = 1.
        for (int i = 0; i < node.anbw(); i++) {
            AnnotationShape child = node[i] as AnnotationShape;
            if (child != null && child.GetFill() != null) {
                hasFilledChild = true;
                break;
            }
        }
    }

    /// <summary>
    /// Example: bounds X = 10, Width = 100 and ScaleX = 0 give centerX = 50, so content moves by
    /// -60 and layoutTransform moves it back by +60 after the element matrix. With ScaleX = 0.1,
    /// centerX becomes 60 and the shift becomes -70.
    /// </summary>
    private void PrepareTransforms(CloneableNode node) {
        RectangleF bounds = GetContentBounds(node);
        centerTransform = new TransformMatrix();
        float centerX = bounds.Width * (0.5f + (float)element.ScaleX());
        float centerY = bounds.Height * (0.5f + (float)element.ScaleY());
        centerTransform.aqce(0f - centerX - bounds.X, 0f - centerY - bounds.Y, MatrixOrder.Append);
        layoutTransform = new TransformMatrix((float)element.Width(), (float)element.Height(), (float)element.OffsetX(), (float)element.OffsetY(), 0f, 0f);
        layoutTransform.aqce(centerX + bounds.X, centerY + bounds.Y, MatrixOrder.Append);
    }

    /// <summary>
    /// Shrinks the measured bounds by half the first child's stroke width on each side. Example:
    /// bounds (0, 0, 100, 50) with stroke 4 become (2, 2, 96, 46). When the first child is not an
    /// AnnotationShape or has no style, nothing is removed.
    /// </summary>
    private static RectangleF GetContentBounds(CloneableNode node) {
        RectangleF bounds = new BoundsCalculator2().Measure(node);
        AnnotationShape first = ((node.anbw() > 0) ? (node[0] as AnnotationShape) : null);
        float strokeWidth = ((first != null) ? ((first.GetStyle() == null) ? 0f : first.GetStyle().Width()) : 0f);
        RectangleF result = new RectangleF(bounds.X + strokeWidth / 2f, bounds.Y + strokeWidth / 2f, bounds.Width - strokeWidth, bounds.Height - strokeWidth);
        return result;
    }

    public override void Visit(AnnotationShape shape) {
        PushTransform(shape.Format());
        builders = new List<PathBuilder>();
        builders.Add(new PathBuilder());
        // A second builder is made only for the special anchor value. The figure callbacks add a
        // second figure in the same case, so builders[i] and figures[i] stay aligned.
        if (element.Anchor() == AnchorPoint.__nc78833d45ec4d56b4cb8bfd8) {
            builders.Add(new PathBuilder());
        }

        PrepareStrokeTransform(shape);
        shape.GetGeometry().Paint(this);
        PopTransform();
        if (builders.Count == 0) {
            return;
        }

        // In fixed layout, a shape with neither a non-empty fill nor a non-empty stroke brush adds
        // nothing.
        if (element.IsFixedLayout() && ((shape.GetFill() == null || shape.GetFill().IsEmpty()) && (shape.GetStyle() == null || shape.GetStyle().Brush() == null || shape.GetStyle().Brush().IsEmpty()))) {
            return;
        }

        // Builders are walked in reverse, so the offset copy (index 1) is added before the primary
        // one. A shape gets a fill when it has one and either keepFill is set or the fill is not
        // empty; otherwise it is stroked.
        for (int i = builders.Count - 1; i >= 0; i--) {
            if (builders[i].SegmentCount() != 0) {
                results.Add((shape.GetFill() != null && (keepFill || !shape.GetFill().IsEmpty())) ? CreateFilledShape(i) : CreateStrokedShape(i, shape.GetStyle()));
            }
        }
    }

    /// <summary>
    /// When a shape has a style, a fill and a stroke wider than 1, the outline is scaled about the
    /// center of its transformed bounds so that it grows by the stroke width. Example: width 100
    /// with stroke 10 gives scaleX = 1 + 10/90 ≈ 1.111, and a width at or below the stroke keeps
    /// the scale at 1. baseTransform is not used in this branch.
    /// </summary>
    private void PrepareStrokeTransform(AnnotationShape shape) {
        if (shape != null && shape.GetStyle() != null && shape.GetFill() != null && !(shape.GetStyle().Width() <= 1f)) {
            float strokeWidth = shape.GetStyle().Width();
            RectangleF bounds = GetTransformedBounds(shape);
            PointF center = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
            float scaleX = ((bounds.Width <= strokeWidth) ? 1f : (1f + strokeWidth / (bounds.Width - strokeWidth)));
            float scaleY = ((bounds.Height <= strokeWidth) ? 1f : (1f + strokeWidth / (bounds.Height - strokeWidth)));
            pointTransform = new TransformMatrix();
            pointTransform.aqce(0f - center.X, 0f - center.Y, MatrixOrder.Append);
            pointTransform.aqby(scaleX, scaleY, MatrixOrder.Append);
            pointTransform.aqce(center.X, center.Y, MatrixOrder.Append);
            pointTransform.aqby(layoutTransform, MatrixOrder.Prepend);
            return;
        }

        // Every other case, including DrawingShape with null, starts from layoutTransform and
        // appends baseTransform when one exists.
        pointTransform = layoutTransform.aqck();
        if (baseTransform != (TransformMatrix)null) {
            pointTransform.aqby(baseTransform, MatrixOrder.Append);
        }
    }

    private RectangleF GetTransformedBounds(AnnotationShape shape) {
        RectangleF bounds = new BoundsCalculator2().Measure(shape);
        return CurrentTransform().aqby(bounds);
    }

    /// <summary>
    /// Starts a new figure. While the innermost visited node has a filled child, only figures for
    /// which bbvu() is true are kept; otherwise figures stays empty and all following segments are
    /// dropped.
    /// </summary>
    void IAnnotationSink.__n9a3f056166da3caf2cefe346(PathFigure figure) {
        figures = new List<PathFigure>();
        if (!hasFilledChild || figure.bbvu()) {
            PathFigure copy = new PathFigure();
            copy.bbvq(figure.bbvu());
            figures.Add(copy);
        }

        if (element.Anchor() == AnchorPoint.__nc78833d45ec4d56b4cb8bfd8 && figures.Count > 0) {
            PathFigure shadow = figures[0].bbvr();
            figures.Add(shadow);
        }
    }

    /// <summary>
    /// Appends figure i to builder i. The builder count is never lower than the figure count,
    /// because both grow only for the special anchor value.
    /// </summary>
    void IAnnotationSink.RebuildAfterChange(PathFigure figure) {
        if (figures.Count == 0) {
            return;
        }

        for (int i = 0; i < figures.Count; i++) {
            builders[i].Segments().Add(figures[i]);
        }
    }

    void IAnnotationSink.__n9a3f056166da3caf2cefe346(BezierSegment segment) {
        if (figures.Count == 0) {
            return;
        }

        // Each of the four points is mapped once, and each copy then adds only its own offset.
        PointF start = TransformPoint(segment.StartPoint2());
        PointF end = TransformPoint(segment.EndPoint2());
        PointF control1 = TransformPoint(segment.Control1());
        PointF control2 = TransformPoint(segment.Control2());
        for (int i = 0; i < figures.Count; i++) {
            BezierSegment copy = new BezierSegment(OffsetPoint(start, i), OffsetPoint(control1, i), OffsetPoint(control2, i), OffsetPoint(end, i));
            figures[i].bbvt().Add(copy);
        }
    }

    /// <summary>
    /// Polyline points are mapped once each and copied into one new path per figure, shifted by
    /// that figure's offset.
    /// </summary>
    void IAnnotationSink.__n9a3f056166da3caf2cefe346(PointPath path) {
        if (figures.Count == 0) {
            return;
        }

        PointPath[] paths = new PointPath[figures.Count];
        for (int i = 0; i < figures.Count; i++) {
            paths[i] = new PointPath();
        }

        for (int j = 0; j < path.GetPoints().bssh(); j++) {
            PointF point = TransformPoint(path.GetPoints()[j]);
            for (int k = 0; k < figures.Count; k++) {
                paths[k].GetPoints().bssc(OffsetPoint(point, k));
            }
        }

        for (int l = 0; l < figures.Count; l++) {
            figures[l].bbvt().Add(paths[l]);
        }
    }

    /// <summary>
    /// Rectangle shapes use the stroke-free point mapping. Their four mapped corners become one
    /// figure per copy, and each copy is always emitted as a filled shape, added in reverse order
    /// like annotation shapes.
    /// </summary>
    public override void Visit(DrawingShape shape) {
        PrepareStrokeTransform(null);
        RectangleF bounds = shape.Bounds();
        if (shape.Style() != null) {
            // The style may replace the bounds before the corners are taken.
            bounds = shape.Style().accl(bounds);
        }

        PointF[] corners = new PointF[4]
        {
            TransformPoint(new PointF(bounds.Left, bounds.Top)),
            TransformPoint(new PointF(bounds.Right, bounds.Top)),
            TransformPoint(new PointF(bounds.Right, bounds.Bottom)),
            TransformPoint(new PointF(bounds.Left, bounds.Bottom))
        };
        builders = new List<PathBuilder>();
        int count = ((element.Anchor() != AnchorPoint.__nc78833d45ec4d56b4cb8bfd8) ? 1 : 2);
        for (int i = 0; i < count; i++) {
            PointPath path = new PointPath();
            for (int j = 0; j < corners.Length; j++) {
                path.GetPoints().bssc(OffsetPoint(corners[j], i));
            }

            PathFigure figure = new PathFigure();
            figure.bbvt().Add(path);
            figure.bbvq(true);
            PathBuilder builder = new PathBuilder();
            builder.Segments().Add(figure);
            builders.Add(builder);
        }

        for (int index = builders.Count - 1; index >= 0; index--) {
            if (builders[index].SegmentCount() != 0) {
                results.Add(CreateFilledShape(index));
            }
        }

        // Children are visited only after this rectangle's own shapes have been added.
        base.Visit(shape);
    }

    /// <summary>
    /// Points go through the cumulative node transform, then centerTransform, then a division, then
    /// pointTransform. The divisor is 10·x·Rotation + 10·y·Opacity + 1. Example: x = 5, y = 0 and
    /// Rotation = 0.02 give a divisor of 2, halving both coordinates, and zero Rotation and Opacity
    /// leave the point unchanged. A divisor of 0 makes the float division yield infinity or NaN.
    /// </summary>
    private PointF TransformPoint(PointF point) {
        point = CurrentTransform().aqby(point);
        point = centerTransform.aqby(point);
        float divisor = (float)(10f * point.X * element.Rotation() + 10f * point.Y * element.Opacity() + 1.0);
        point = new PointF(point.X / divisor, point.Y / divisor);
        point = pointTransform.aqby(point);
        return point;
    }

    /// <summary>
    /// The index selects the copy: index 0 uses the element's first value pair, and index 1 uses
    /// the second.
    /// </summary>
    private PointF OffsetPoint(PointF point, int index) {
        return new PointF(point.X + (float)element.ReadValue(index), point.Y + (float)element.ReadSecondaryValue(index));
    }

    /// <summary>
    /// The result has no stroke, and its fill is the element's item for this copy.
    /// </summary>
    private AnnotationShape CreateFilledShape(int index) {
        AnnotationShape shape = new AnnotationShape(builders[index].Clone().Clone());
        shape.SetStyle(null);
        shape.SetFill(new TargetHolder(element.GetItem(index)));
        return shape;
    }

    private AnnotationShape CreateStrokedShape(int index, Pen2 pen) {
        PathBuilder builder = builders[index];
        // Without a pen an empty AnnotationShape is returned, and it is still added to the
        // results.
        if (pen == null) {
            return new AnnotationShape();
        }

        AnnotationShape shape = new AnnotationShape(builder.Clone());
        shape.SetFill(null);
        // The brush is replaced on the object returned by ShallowCopy, not set on the source pen
        // reference.
        shape.SetStyle(pen.ShallowCopy());
        shape.GetStyle().Brush(new TargetHolder(element.GetItem(index)));
        return shape;
    }

    /// <summary>
    /// A null matrix counts as identity, so every Push can be matched by a Pop.
    /// </summary>
    private void PushTransform(TransformMatrix matrix) {
        TransformMatrix combined = CurrentTransform().aqck();
        combined.aqby((matrix != (TransformMatrix)null) ? matrix : new TransformMatrix(), MatrixOrder.Prepend);
        transforms.Push(combined);
    }

    private void PopTransform() {
        transforms.Pop();
    }

    private TransformMatrix CurrentTransform() {
        if (transforms.Count == 0) {
            transforms.Push(new TransformMatrix());
        }

        return transforms.Peek();
    }
}
internal sealed class ConversionFileTypes: ConversionPipeline3
{
    /// <summary>
    /// Pairs every NoteFileType source with each page-description target type except the listed
    /// exclusions and Svg, Ps and Pcl.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<NoteFileType>(), FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(PageDescriptionLanguageFileType.ExcludedTargetTypes.Concat(new FileType[3]
    {
        PageDescriptionLanguageFileType.Svg,
        PageDescriptionLanguageFileType.Ps,
        PageDescriptionLanguageFileType.Pcl
    }).ToArray()));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // This pipeline adds no target processors.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        // Trimming runs before the adapter, and each processor receives the result of its own
        // GetConverterSettings call.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
/// <summary>
/// Stores entries in the caller's array in write order. count is the next free slot, so writing
/// past the array's length throws IndexOutOfRangeException. GetEntries returns that same array, and
/// slots at or after count keep whatever they held before.
/// </summary>
internal sealed class FormatEntryBuffer : IDataWriter
{
    private readonly TextCount[] entries;

    private int count;

    public FormatEntryBuffer(TextCount[] entries)
    {
        this.entries = entries;
    }

    public TextCount[] GetEntries()
    {
        return entries;
    }

    public int GetCount()
    {
        return count;
    }

    public void WriteData(string text, int value)
    {
        entries[count] = new TextCount(text, value);
        count++;
    }
}
internal sealed class CellsAnnotator: IVersionStore
{
    private readonly CultureInfo culture;

    private readonly ICultureFormatter formatter;

    private readonly IVersionSaver versionSaver;

    private readonly AnnotationProcessor<Aspose.Cells.Workbook> processor;

    public CellsAnnotator(IVersionSaver versionSaver, AnnotationProcessor<Aspose.Cells.Workbook> processor, CultureInfo culture, ICultureFormatter formatter)
    {
        this.versionSaver = versionSaver;
        this.processor = processor;
        this.culture = culture;
        this.formatter = formatter;
    }

    /// <summary>
    /// The stream is rewound before loading, and any load failure becomes a localized
    /// CorruptedOrDamagedFileException. Failures in the preparation steps are not wrapped, while
    /// failures while processing, storing versions or saving are wrapped as AnnotatorException. The
    /// output is always written as Xlsx.
    /// </summary>
    public void SaveVersion(Stream output, GalnoRas.Annotation.Document document, GalnoRas.Annotation.Models.VersionsList versions, GalnoRas.Annotation.Options.SaveOptions options)
    {
        Aspose.Cells.Workbook workbook;
        try
        {
            document.Stream.Position = 0L;
            Aspose.Cells.Workbook loaded = WorkbookLoader2.LoadWorkbook(document.Stream, new Aspose.Cells.LoadOptions
            {
                Password = document.Password
            });
            workbook = loaded;
        }
        catch (Exception e)
        {
            throw new GalnoRas.Annotation.Exceptions.CorruptedOrDamagedFileException(formatter.LocalizeWithCulture("CANNOT.OPEN.CELLS", culture), e);
        }

        List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> list = versions.GetVersion(versions.Version);
        StyleMaps.agpi(nbf.btjn(workbook));
        // The page range applies only when both bounds are non-negative and in order. FirstPage =
        // 2 with LastPage = 1 skips this step, as do the defaults of -1.
        if (options.FirstPage > -1 && options.LastPage > -1 && options.FirstPage <= options.LastPage)
        {
            nbf.btjm(workbook, options, list);
        }

        // Limiting to annotated pages is skipped when the current version has no annotations.
        if (options.OnlyAnnotatedPages && list.Count > 0)
        {
            nbf.btjm(list, workbook);
        }

        StyleMaps.agpi(nbf.btjm(workbook));
        try
        {
            processor.Process(workbook, list);
            // The processed list replaces the last version before the whole history is stored in
            // the workbook.
            versions.ReplaceLastVersion(list);
            DocumentVersionStore.GetInstance().StoreVersions(workbook, versions);
            workbook.Save(output, Aspose.Cells.SaveFormat.Xlsx);
        }
        catch (Exception innerException)
        {
            throw new GalnoRas.Annotation.Exceptions.AnnotatorException(formatter.LocalizeWithCulture("CANNOT.ADD.ANNOTATIONS.TO.CELLS", culture), innerException);
        }
    }

    public void SaveVersion(Stream output, GalnoRas.Annotation.Document document, GalnoRas.Annotation.Models.VersionsList versions)
    {
        // Uses a fresh SaveOptions, so the page range and annotated-page filtering follow whatever
        // defaults that type sets.
        SaveVersion(output, document, versions, new GalnoRas.Annotation.Options.SaveOptions());
    }

    /// <summary>
    /// Opens the workbook the same way as SaveVersion and reads the stored version history from it.
    /// Errors while reading are wrapped as AnnotatorException.
    /// </summary>
    public GalnoRas.Annotation.Models.VersionsList LoadVersions(GalnoRas.Annotation.Document document)
    {
        Aspose.Cells.Workbook workbook;
        try
        {
            document.Stream.Position = 0L;
            Aspose.Cells.Workbook loaded = WorkbookLoader2.LoadWorkbook(document.Stream, new Aspose.Cells.LoadOptions
            {
                Password = document.Password
            });
            workbook = loaded;
        }
        catch (Exception e)
        {
            throw new GalnoRas.Annotation.Exceptions.CorruptedOrDamagedFileException(formatter.LocalizeWithCulture("CANNOT.OPEN.CELLS", culture), e);
        }

        try
        {
            GalnoRas.Annotation.Models.VersionsList result = DocumentVersionStore.GetInstance().bfkm(workbook);
            return result;
        }
        catch (Exception innerException)
        {
            throw new GalnoRas.Annotation.Exceptions.AnnotatorException(formatter.LocalizeWithCulture("FAILED.TO.EXTRACT.ANNOTATIONS.FROM.CELLS", culture), innerException);
        }
    }

    public void WriteVersions(Stream output, GalnoRas.Annotation.Document document, GalnoRas.Annotation.Models.VersionsList versions)
    {
        // Delegates to the injected saver with the document and stream in the other order.
        versionSaver.SaveVersion(document, output, versions);
    }
}
internal sealed class SpanElement2 : ElementNode4
{
    public const string TagName = "span";

    public override string GetName2()
    {
        return "span";
    }

    /// <summary>
    /// Reports that a span belongs to both Flow and Phrasing content.
    /// </summary>
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    /// <summary>
    /// A null child throws. A child whose categories include Phrasing is accepted, and a child
    /// named table is accepted whatever its categories. Anything else returns a failure message;
    /// for example, a Flow-only div reports DIV with category Flow.
    /// </summary>
    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
        {
            throw new ArgumentNullException("childElement");
        }

        if ((childElement.CreateWriter() & GetContentCategory()) == GetContentCategory())
        {
            return OperationResult.akad;
        }

        if (childElement.GetName2().Equals("table", StringComparison.OrdinalIgnoreCase))
        {
            return OperationResult.akad;
        }

        return new OperationResult(string.Format("Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'", "phrasing", "SPAN", childElement.GetName2().ToUpperInvariant(), childElement.CreateWriter()));
    }

    /// <summary>
    /// Attributes passed here are ignored.
    /// </summary>
    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    /// <summary>
    /// Returns a new span, and NamedItemCollection2.bebb is given both contexts and null.
    /// </summary>
    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        SpanElement2 copy = new SpanElement2();
        NamedItemCollection2.bebb(GetContext(), copy.GetContext(), null);
        return copy;
    }
}
internal sealed class DescriptorProvider : TagCollectionBase
{
    /// <summary>
    /// Yields two descriptors, both updatable and both using FitModeLookup: an interpreted tag with
    /// id 1 of type Unsigned16, and an integer property named FocalType.
    /// </summary>
    public override IEnumerator<GalnoRas.Metadata.Common.PropertyDescriptor> GetEnumerator()
    {
        yield return CreateInterpretedTag(1u, GalnoRas.Metadata.Formats.Raw.RawTagType.Unsigned16, GalnoRas.Metadata.Common.PropertyAccessLevels.Update, new FitModeLookup(), Array.Empty<GalnoRas.Metadata.Tagging.PropertyTag>());
        yield return new GalnoRas.Metadata.Common.PropertyDescriptor("FocalType", GalnoRas.Metadata.Common.MetadataPropertyType.Integer, GalnoRas.Metadata.Common.PropertyAccessLevels.Update, new FitModeLookup());
    }
}
/// <summary>
/// Plain holder in which encoding starts as null and the flags start as false. The image settings
/// and style palette are created once and the same instances are returned on every call, so callers
/// change them in place.
/// </summary>
internal sealed class ConverterSettings2
{
    private Encoding encoding;

    private bool useBom;

    private bool detectEncoding;

    private bool throwOnError;

    private bool keepOpen;

    private readonly ImageSettings2 options = new ImageSettings2();

    private readonly TextStylePalette records = new TextStylePalette();

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(Encoding value)
    {
        encoding = value;
    }

    public bool GetUseBom()
    {
        return useBom;
    }

    public void SetUseBom(bool value)
    {
        useBom = value;
    }

    public bool GetDetectEncoding()
    {
        return detectEncoding;
    }

    public void SetDetectEncoding(bool value)
    {
        detectEncoding = value;
    }

    public bool GetThrowOnError()
    {
        return throwOnError;
    }

    public void SetThrowOnError(bool value)
    {
        throwOnError = value;
    }

    public bool GetKeepOpen()
    {
        return keepOpen;
    }

    public void SetKeepOpen(bool value)
    {
        keepOpen = value;
    }

    public TextStylePalette GetRecords()
    {
        return records;
    }

    public ImageSettings2 GetOptions()
    {
        return options;
    }
}
