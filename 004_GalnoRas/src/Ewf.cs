/// <summary>
/// Holds several unrelated pieces that share one source file: a plain property bag for a change
/// element, a wrapper that stores a number as raw bytes, an image saver, a registry that maps
/// document formats to split handlers, a base class that splits a styled shape into separate fill
/// and outline shapes, and a processor that forwards some web conversions. The shape splitter does
/// the most work: SplitShape separates the fill, SplitOutline adds line ends and then the
/// subclass's splits, and then either reorders those parts or merges them into one shape through
/// GroupPaths and BuildShape. The other classes keep only the state they are given or build in
/// their constructors, and share no state with each other. Several accessors in the property bag
/// read fields whose names differ from theirs: GetLayout reads shapeStyle and GetTags reads
/// changeTags, apart from the layout and tags fields behind Layout() and Tags().
/// </summary>
internal abstract class ComparisonOptionsBase : ChangeElement {
    private string title;
    private System.Collections.Generic.List<string> tags;
    private IDocumentMetrics layout;
    private GalnoRas.Comparison.Options.ChangeType changeType;
    private ShapeStyleBase shapeStyle;
    private double tolerance;
    private int depth;
    private GalnoRas.Comparison.Result.StyleChangeInfo[] styleChanges;
    private string caption;
    private System.Collections.Generic.List<string> changeTags;
    private double threshold;
    private ITextRunFormat renderer;
    private ComparisonStateBase formatting;

    internal string Title() {
        return title;
    }

    internal void Title(string value) {
        title = value;
    }

    internal System.Collections.Generic.List<string> Tags() {
        return tags;
    }

    internal void Tags(System.Collections.Generic.List<string> value) {
        tags = value;
    }

    internal IDocumentMetrics Layout() {
        return layout;
    }

    internal void Layout(IDocumentMetrics value) {
        layout = value;
    }

    public string GetElementKind() {
        return "Watermark";
    }

    public GalnoRas.Comparison.Options.ChangeType GetChangeType() {
        return changeType;
    }

    public void SetChangeType(GalnoRas.Comparison.Options.ChangeType value) {
        changeType = value;
    }

    public ShapeStyleBase GetLayout() {
        return shapeStyle;
    }

    public void SetLayout(ShapeStyleBase value) {
        shapeStyle = value;
    }

    internal double Tolerance() {
        return tolerance;
    }

    internal void Tolerance(double value) {
        tolerance = value;
    }

    public int GetDepth() {
        return depth;
    }

    public void SetDepth(int value) {
        depth = value;
    }

    public GalnoRas.Comparison.Result.StyleChangeInfo[] GetStyleChanges() {
        return styleChanges;
    }

    public void SetStyleChanges(GalnoRas.Comparison.Result.StyleChangeInfo[] value) {
        styleChanges = value;
    }

    public string GetCaption() {
        return caption;
    }

    public void SetCaption(string value) {
        caption = value;
    }

    public System.Collections.Generic.List<string> GetTags() {
        return changeTags;
    }

    public void SetTags(System.Collections.Generic.List<string> value) {
        changeTags = value;
    }

    internal double Threshold() {
        return threshold;
    }

    internal void Threshold(double value) {
        threshold = value;
    }

    internal ITextRunFormat Renderer() {
        return renderer;
    }

    internal void Renderer(ITextRunFormat value) {
        renderer = value;
    }

    public ComparisonStateBase GetFormatting() {
        return formatting;
    }

    public void SetFormatting(ComparisonStateBase value) {
        formatting = value;
    }
}

/// <summary>
/// Keeps a number as a byte array; the int and BigNumber constructors take the bytes from
/// BigNumber's ahav(), and the byte[] constructor keeps the given array as it is.
/// </summary>
internal class OctetStringWrapper : PdfObject {
    private readonly byte[] bytes;

    public OctetStringWrapper(int value) {
        bytes = BigNumber.ahah((long)value).ahav();
    }

    public OctetStringWrapper(BigNumber value) {
        if (value == null) {
            throw new System.ArgumentNullException("value");
        }

        bytes = value.ahav();
    }

    public OctetStringWrapper(byte[] value) {
        bytes = value;
    }

    /// <summary>
    /// Passes null through as null, returns an existing wrapper as it is, and throws
    /// ArgumentException for any other type.
    /// </summary>
    public static OctetStringWrapper FromObject(object obj) {
        if (obj == null || obj is OctetStringWrapper) {
            return (OctetStringWrapper)obj;
        }

        throw new System.ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    /// <summary>
    /// When the tag is explicit, or the tagged content already is a wrapper, the content is
    /// returned as it is; otherwise the content is read through DerOctets2 and its encoded bytes
    /// become a new wrapper.
    /// </summary>
    public static OctetStringWrapper GetInstance(Asn1TaggedObject obj, bool isExplicit) {
        if (obj == null) {
            throw new System.ArgumentNullException("obj");
        }

        PdfObject baseObject = obj.GetBaseObject();
        if (isExplicit || baseObject is OctetStringWrapper) {
            return FromObject(baseObject);
        }

        return new OctetStringWrapper(DerOctets2.GetInstance((object)baseObject).GetEncoded());
    }

    public BigNumber ToBigInteger() {
        return new BigNumber(bytes);
    }

    /// <summary>
    /// The sign argument of 1 reads the bytes as a non-negative magnitude, whereas ToBigInteger
    /// passes the bytes alone to the BigNumber constructor.
    /// </summary>
    public BigNumber ToPositiveBigInteger() {
        return new BigNumber(1, bytes);
    }

    internal override void WriteTo(Asn1OutputStream output) {
        output.agfu(2, bytes);
    }

    /// <summary>
    /// Hash and equality both depend only on the byte contents, so two wrappers built from equal
    /// bytes compare equal and hash alike.
    /// </summary>
    protected override int ComputeHashCode() {
        return ArrayUtilities.ComputeHash(bytes);
    }

    protected override bool IsEqualTo(PdfObject other) {
        OctetStringWrapper wrapper = other as OctetStringWrapper;
        if (wrapper == null) {
            return false;
        }

        return ArrayUtilities.ByteArraysEqual(bytes, wrapper.bytes);
    }

    public override string ToString() {
        return ToBigInteger().ToString();
    }
}

internal sealed partial class ImageDocumentSaver : ConversionJob {
    /// <summary>
    /// Pairs each type that ProjectFileConverter can load with each listed image type, giving the
    /// conversions this saver offers.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(ProjectFileConverter.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[] {
                GalnoRas.Conversion.FileTypes.ImageFileType.Tiff,
                GalnoRas.Conversion.FileTypes.ImageFileType.Tif,
                GalnoRas.Conversion.FileTypes.ImageFileType.Jpeg,
                GalnoRas.Conversion.FileTypes.ImageFileType.Jpg,
                GalnoRas.Conversion.FileTypes.ImageFileType.Png,
                GalnoRas.Conversion.FileTypes.ImageFileType.Gif,
                GalnoRas.Conversion.FileTypes.ImageFileType.Bmp,
                GalnoRas.Conversion.FileTypes.ImageFileType.Ico,
                GalnoRas.Conversion.FileTypes.ImageFileType.Psd,
                GalnoRas.Conversion.FileTypes.ImageFileType.Webp,
                GalnoRas.Conversion.FileTypes.ImageFileType.Jp2,
                GalnoRas.Conversion.FileTypes.ImageFileType.Emf,
                GalnoRas.Conversion.FileTypes.ImageFileType.Wmf,
                GalnoRas.Conversion.FileTypes.ImageFileType.Jfif,
                GalnoRas.Conversion.FileTypes.ImageFileType.J2k,
            });

    /// <summary>
    /// Whole-document output is allowed only for Tif or Tiff; any other target format throws
    /// NotSupportedException before the collector is created.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default) {
        ImageDocumentSaver.SaveContext2 context = new ImageDocumentSaver.SaveContext2();
        context.source = document;
        if (GetQuavaLioptions().Format != GalnoRas.Conversion.FileTypes.ImageFileType.Tif) {
            if (GetQuavaLioptions().Format != GalnoRas.Conversion.FileTypes.ImageFileType.Tiff) {
                throw new System.NotSupportedException("Saving complete document is only supported when converting to tiff");
            }
        }

        // The collector is created only after the format check, and the finally block disposes it
        // even when the TIFF conversion throws.
        context.engine = new MemoryPageCollector();
        try {
            GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions options = (GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions)GetQuavaLioptions();
            ImageConverter.ConvertFramesToTiff(context.source, output, options, context.acra);
        } finally {
            context.engine.Dispose();
        }
    }

    private sealed partial class SaveContext2 {
        /// <summary>
        /// Carries the source document and the page collector for the length of one WriteOutput
        /// call.
        /// </summary>
        public IConvertibleDocument source;
        public MemoryPageCollector engine;
    }

    /// <summary>
    /// Throws InvalidCastException unless the document is a ProjectDocumentInfoProvider.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default) {
        ProjectDocumentInfoProvider provider = (ProjectDocumentInfoProvider)document;
        PribeVik.Saving.ImageSaveOptions saveOptions = acqx(provider.brsy());
        // Restricts the save to the single requested page; the page is written into output first
        // and ConvertImage then processes that same stream with the image options.
        saveOptions.Pages.Add(pageNumber);
        provider.brsy().Save(output, (PribeVik.Saving.SimpleSaveOptions)saveOptions);
        ImageConverter.ConvertImage(output, (GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions)GetQuavaLioptions());
    }
}

internal sealed class SplitHandlerRegistry : ResetBase {
    /// <summary>
    /// Each Add call creates its own handler, so no two formats share a handler instance.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<DocumentFormat, IImageLoader> handlers = new System.Collections.Generic.Dictionary<DocumentFormat, IImageLoader>();

    public SplitHandlerRegistry() {
        OnReset();
    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so this fills an empty map; a second
    /// call needs the map emptied first.
    /// </summary>
    protected override void OnReset() {
        handlers.Add(DocumentFormat.Pdf, CreatePdfSplitter());
        handlers.Add(DocumentFormat.Xps, CreatePdfSplitter());
        handlers.Add(DocumentFormat.Epub, CreatePdfSplitter());
        // Tex is the only format mapped to PageSplitOperation.
        handlers.Add(DocumentFormat.Tex, CreatePageSplitOperation());
        handlers.Add(DocumentFormat.Ps, CreatePdfSplitter());
        handlers.Add(DocumentFormat.Doc, CreateWordSplitter());
        handlers.Add(DocumentFormat.Docm, CreateWordSplitter());
        handlers.Add(DocumentFormat.Docx, CreateWordSplitter());
        handlers.Add(DocumentFormat.Dot, CreateWordSplitter());
        handlers.Add(DocumentFormat.Dotm, CreateWordSplitter());
        handlers.Add(DocumentFormat.Dotx, CreateWordSplitter());
        handlers.Add(DocumentFormat.Rtf, CreateWordSplitter());
        handlers.Add(DocumentFormat.Odt, CreateWordSplitter());
        handlers.Add(DocumentFormat.Ott, CreateWordSplitter());
        handlers.Add(DocumentFormat.Html, CreateWordSplitter());
        handlers.Add(DocumentFormat.Mht, CreateWordSplitter());
        handlers.Add(DocumentFormat.Txt, CreateTextSplitter());
        handlers.Add(DocumentFormat.Garvira, CreateTextSplitter());
        handlers.Add(DocumentFormat.Csv, CreateTextSplitter());
        handlers.Add(DocumentFormat.Xls, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xlsx, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xlsm, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xlsb, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Ods, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xltm, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xltx, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xlt, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Xlam, CreateWorkbookSplitter());
        handlers.Add(DocumentFormat.Ppt, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Pptx, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Pps, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Ppsx, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Odp, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Otp, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Pptm, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Ppsm, CreatePresentationSplitter());
        handlers.Add(DocumentFormat.Vsd, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vsdx, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vsdm, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vssx, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vssm, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vtx, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vstm, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vdx, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vstx, CreateDiagramMerger());
        handlers.Add(DocumentFormat.Vsx, CreateDiagramMerger());
        handlers.Add(DocumentFormat.One, CreateNoteSplitter());
        handlers.Add(DocumentFormat.Tif, CreateTiffSplitter());
        handlers.Add(DocumentFormat.Tiff, CreateTiffSplitter());
    }

    /// <summary>
    /// Unregistered formats throw FileTypeNotSupportedException; repeated calls for one format
    /// return the same handler instance.
    /// </summary>
    public IImageLoader GetHandler(DocumentFormat format) {
        if (!handlers.ContainsKey(format)) {
            throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Requested split operation for '{0}' document type is not supported", format));
        }

        return handlers[format];
    }

    private IImageLoader CreatePdfSplitter() {
        return new PdfSplitter();
    }

    private IImageLoader CreateWordSplitter() {
        return new WordPageSplitter();
    }

    private IImageLoader CreateTextSplitter() {
        return new DocumentSplitter3();
    }

    private IImageLoader CreatePresentationSplitter() {
        return new PresentationSplitter();
    }

    private IImageLoader CreateWorkbookSplitter() {
        return new WorkbookSplitter();
    }

    private IImageLoader CreatePageSplitOperation() {
        return new PageSplitOperation();
    }

    private static IImageLoader CreateDiagramMerger() {
        return new VisioPageMerger();
    }

    private static IImageLoader CreateNoteSplitter() {
        return new NoteSplitter();
    }

    private static IImageLoader CreateTiffSplitter() {
        return new axi();
    }
}

internal abstract class ShapeSplitterBase {
    /// <summary>
    /// groupResult is kept between calls and is rewritten only when SplitOutline's grouping
    /// condition holds.
    /// </summary>
    protected OptionFlags options;
    protected bool groupResult;
    private readonly AnnotationShape shape;
    private readonly bool isTranslucent;

    /// <summary>
    /// Subclasses append their split pieces of source to parts; by then parts already holds the
    /// line-end shapes at its front.
    /// </summary>
    [MarkerAttribute2(true)]
    protected abstract void CollectSplits(System.Collections.Generic.List<AnnotationShape> parts, AnnotationShape source);

    protected ShapeSplitterBase(AnnotationShape shape, OptionFlags options) {
        this.shape = shape;
        this.options = options;
        // The shape counts as translucent only when its style brush is a TargetHolder whose target
        // alpha lies strictly between 0 and 255, for example 128; an alpha of 0 or 255 leaves the
        // flag false.
        TargetHolder holder = this.shape.GetStyle() != null && this.shape.GetStyle().Brush() != null ? this.shape.GetStyle().Brush() as TargetHolder : null;
        isTranslucent = holder != null && holder.GetTarget().Alpha() < 255 && holder.GetTarget().Alpha() > 0;
    }

    public System.Collections.Generic.List<AnnotationShape> SplitShape() {
        // The fill is kept apart from the outline only when the options are not signed, and either
        // not encrypted or the style's compound array passes the validity check.
        bool separateFill = !options.IsSigned() && (!options.IsEncrypted() || shape.GetStyle() != null && GeometryHelpers.IsValidParameters(shape.GetStyle().CompoundArray()));
        System.Collections.Generic.List<AnnotationShape> result;
        // A shape with neither style nor fill is returned unsplit as the original instance, not as
        // a clone.
        if (shape.GetStyle() == null && shape.GetFill() == null) {
            result = new System.Collections.Generic.List<AnnotationShape>(1);
            result.Add(shape);
            return result;
        }

        AnnotationShape outline = (AnnotationShape)shape.Clone();
        if (separateFill) {
            outline.SetFill(null);
        }

        AnnotationShape fill = null;
        if (separateFill && shape.GetFill() != null) {
            // A fill that is a TargetHolder targeting ArgbColor3.Empty produces no separate fill
            // shape.
            if (!(shape.GetFill() is TargetHolder) || ((TargetHolder)shape.GetFill()).GetTarget() != ArgbColor3.Empty) {
                fill = (AnnotationShape)shape.Clone();
                fill.SetStyle(null);
                fill.SetFill(shape.GetFill());
            }
        }

        // SplitOutline returns null when the outline has neither style nor fill; for example, a
        // shape with only a fill whose fill was moved out leaves the result as [fill].
        result = SplitOutline(outline);
        if (fill != null) {
            if (result == null) {
                result = new System.Collections.Generic.List<AnnotationShape>(1);
            }

            // The fill goes to index 0 so it comes before every outline piece in the result.
            result.Insert(0, fill);
        }

        return result;
    }

    /// <summary>
    /// After this call source is empty, because all of its paths have moved to target.
    /// </summary>
    protected virtual void MoveSegments(System.Collections.Generic.List<PointPath> target, System.Collections.Generic.List<PointPath> source) {
        ListHelpers.AppendList(target, source);
        source.Clear();
    }

    protected virtual AnnotationShape TransformShape(AnnotationShape source) {
        return CurveSimplifier.CopyPath(source, options.IsCompressed());
    }

    /// <summary>
    /// The result is null when there is no style and no fill; otherwise it holds the line ends
    /// first, then the splits that CollectSplits adds.
    /// </summary>
    private System.Collections.Generic.List<AnnotationShape> SplitOutline(AnnotationShape source) {
        if (source.GetStyle() == null && source.GetFill() == null) {
            return null;
        }

        bool hasLineEnds = options.HasLargeValues() && LineEndRenderer.HasLineEnd(options.Source());
        bool needsTransform = options.IsSigned() || options.IsEncrypted();
        System.Collections.Generic.List<AnnotationShape> parts = new System.Collections.Generic.List<AnnotationShape>();
        if (hasLineEnds | needsTransform) {
            // Line ends or signed or encrypted options need a copied path, which CurveSimplifier
            // makes using the compressed flag.
            source = TransformShape(source);
        }

        LineEndRenderer.AddLineEnds(parts, source, options.Source());
        // Everything in parts up to this count is a line end, and GroupPaths, IsInsideAny and the
        // reordering below rely on that split.
        int lineEndCount = parts.Count;
        if (options.IsSigned() || lineEndCount != 0 && (options.IsEncrypted() || isTranslucent)) {
            groupResult = RequiresGrouping(source);
        }

        CollectSplits(parts, source);
        if (lineEndCount != 0) {
            int splitCount;
            if (groupResult) {
                AnnotationShape merged = MergeOutlines(parts, lineEndCount);
                parts = new System.Collections.Generic.List<AnnotationShape>(1);
                parts.Add(merged);
            } else {
                // Moves the splits ahead of the line ends while keeping each block in its order;
                // for example [L1,L2,S1,S2,S3] with two line ends becomes [S3,S2,S1,L2,L1], then
                // [S1,S2,S3,L2,L1], then [S1,S2,S3,L1,L2].
                splitCount = parts.Count - lineEndCount;
                parts.Reverse();
                parts.Reverse(0, splitCount);
                parts.Reverse(splitCount, lineEndCount);
            }
        }

        return parts;
    }

    /// <summary>
    /// Registers each part's geometry with MergeTracker before grouping, then fills the merged
    /// shape with the original style's brush, so the original shape must have a style at this
    /// point.
    /// </summary>
    private AnnotationShape MergeOutlines(System.Collections.Generic.IList<AnnotationShape> parts, int lineEndCount) {
        foreach (AnnotationShape part in parts) {
            PathBuilder geometry = part.GetGeometry();
            MergeTracker.Register(geometry);
        }

        AnnotationShape merged = BuildShape(GroupPaths(parts, lineEndCount));
        merged.SetFill(shape.GetStyle().Brush());
        return merged;
    }

    /// <summary>
    /// The paths gathered so far in result join the new group and are merged together with it, so
    /// result ends holding the merge of everything up to now; if the merger returns null, result
    /// stays empty.
    /// </summary>
    private void MergeInto(System.Collections.Generic.List<PointPath> group, System.Collections.Generic.List<PointPath> result) {
        MoveSegments(group, result);
        System.Collections.Generic.IList<PointPath> merged = PolygonMerger.MergePolygons(group);
        if (merged != null) {
            result.AddRange(merged);
        }
    }

    /// <summary>
    /// Treats each path as a closed polygon whose last edge wraps to point 0, and tests every edge
    /// of second against every edge of first; a path whose bssh() is below 2 never intersects.
    /// </summary>
    private static bool Intersects(PointPath first, PointPath second) {
        if (first.GetPoints().bssh() < 2 || second.GetPoints().bssh() < 2) {
            return false;
        }

        int i, j, k;
        LineSegment[] edges = new LineSegment[first.GetPoints().bssh()];
        for (i = 0; i < first.GetPoints().bssh(); i++) {
            System.Drawing.PointF start = first.GetPoints()[i];
            System.Drawing.PointF end = i == first.GetPoints().bssh() - 1 ? first.GetPoints()[0] : first.GetPoints()[i + 1];
            edges[i] = new LineSegment(start, end);
        }

        for (j = 0; j < second.GetPoints().bssh(); j++) {
            System.Drawing.PointF start = second.GetPoints()[j];
            System.Drawing.PointF end = j == second.GetPoints().bssh() - 1 ? second.GetPoints()[0] : second.GetPoints()[j + 1];
            LineSegment edge = new LineSegment(start, end);
            for (k = 0; k < first.GetPoints().bssh(); k++) {
                // A one-element array is handed over for the intersection point, which is not used
                // afterwards.
                if (LineSegment.IntersectsWithOutputFlag(edges[k], edge, new System.Drawing.PointF[] { new System.Drawing.PointF() }, true)) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only inner's first point is tested against outer, so the answer holds for the whole path
    /// only when the two outlines do not cross; every caller in this class passes false.
    /// </summary>
    private static bool Contains(PointPath inner, PointPath outer, bool checkIntersection) {
        if (inner.GetPoints().bssh() == 0 || outer.GetPoints().bssh() == 0) {
            return false;
        }

        if (checkIntersection && Intersects(inner, outer)) {
            return false;
        }

        return outer.ContainsPoint(inner.GetPoints()[0]);
    }

    /// <summary>
    /// A shape without a style, with zero line width or with a fill is never grouped; otherwise any
    /// figure for which bbvu() is true stops grouping unless the options are signed and the
    /// original shape has no fill.
    /// </summary>
    protected virtual bool RequiresGrouping(AnnotationShape source) {
        if (source.GetStyle() == null || source.GetStyle().Width() == 0f || source.GetFill() != null) {
            return false;
        }

        bool result = true;
        foreach (PathFigure figure in source.GetGeometry().Segments()) {
            if (figure.bbvu()) {
                if (!options.IsSigned() || shape.GetFill() != null) {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Takes the first path of each split part after the line ends and gathers the line ends that
    /// cross it or contain it; the used list lets each line end join at most one group.
    /// </summary>
    private System.Collections.Generic.List<PointPath> GroupPaths(System.Collections.Generic.IList<AnnotationShape> parts, int lineEndCount) {
        int i, j, k;
        PointPath path;
        System.Collections.Generic.List<PointPath> result = new System.Collections.Generic.List<PointPath>();
        IndexList used = new IndexList();
        for (k = lineEndCount; k < parts.Count; k++) {
            path = GetFirstPath(parts, k);
            System.Collections.Generic.List<PointPath> group = new System.Collections.Generic.List<PointPath>();
            PointPath lineEnd;
            bool inside = IsInsideAny(parts, lineEndCount, path);
            for (i = 0; i < lineEndCount; i++) {
                lineEnd = GetFirstPath(parts, i);
                if (Intersects(path, lineEnd) || Contains(path, lineEnd, false)) {
                    if (!used.vjs(i)) {
                        group.Add(lineEnd);
                        used.vjo(i);
                    }
                }
            }

            // A split path that lies wholly inside a line end is left out of its group, and only
            // the line ends that hold it are merged.
            if (!inside) {
                group.Insert(0, path);
            }

            MergeInto(group, result);
        }

        // Line ends that met no split are added unchanged after all the merged groups.
        for (j = 0; j < lineEndCount; j++) {
            if (!used.vjs(j)) {
                result.Add(GetFirstPath(parts, j));
            }
        }

        return result;
    }

    /// <summary>
    /// Consumes the given list; each pass removes the first path and at most one other path, so the
    /// loop ends once the list is empty.
    /// </summary>
    private static AnnotationShape BuildShape(System.Collections.Generic.IList<PointPath> paths) {
        int i;
        System.Collections.Generic.IList<PointPath> merged;
        PointPath first, other;
        int k;
        PathFigure figure;
        PathBuilder builder = new PathBuilder();
        while (paths.Count > 0) {
            first = paths[0];
            other = null;
            for (i = 1; i < paths.Count; i++) {
                // Only the first later path that crosses it is merged with it, and the merged
                // result is not tested again against the paths still in the list.
                if (Intersects(first, paths[i])) {
                    other = paths[i];
                    break;
                }
            }

            if (other != null) {
                merged = PolygonMerger.MergePolygons(new System.Collections.Generic.List<PointPath>(2) { first, other });
                paths.Remove(other);
            } else {
                merged = new System.Collections.Generic.List<PointPath>(1);
                merged.Add(first);
            }

            paths.Remove(first);
            // Each resulting polygon becomes a figure of its own, with bbvq set to true; a null
            // merge drops both paths.
            if (merged != null) {
                for (k = 0; k < merged.Count; k++) {
                    figure = new PathFigure();
                    figure.bbvq(true);
                    figure.bbvt().Add((DrawingElement)merged[k]);
                    builder.Segments().Add(figure);
                }
            }
        }

        return new AnnotationShape(builder);
    }

    /// <summary>
    /// A path counts as inside a line end when it does not cross that line end's outline and its
    /// first point lies within it.
    /// </summary>
    private static bool IsInsideAny(System.Collections.Generic.IList<AnnotationShape> parts, int count, PointPath path) {
        for (int i = 0; i < count; i++) {
            PointPath other = GetFirstPath(parts, i);
            if (!Intersects(path, other)) {
                if (Contains(path, other, false)) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the first element of the first figure of the part's geometry, and throws
    /// InvalidCastException if that element is not a PointPath.
    /// </summary>
    private static PointPath GetFirstPath(System.Collections.Generic.IList<AnnotationShape> parts, int index) {
        return (PointPath)parts[index].GetGeometry().Segments()[0].bbvt()[0];
    }
}

internal sealed class WebConversionProcessor : IConvertProcessor {
    private readonly GalnoRas.Conversion.ConverterSettings settings;

    public WebConversionProcessor(GalnoRas.Conversion.ConverterSettings settings) {
        this.settings = settings;
    }

    /// <summary>
    /// Non-web options and SVG sources come back unchanged; the SVG check comes first, so UsePdf
    /// does not route an SVG source onward.
    /// </summary>
    public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, System.Threading.CancellationToken cancellationToken = default) {
        GalnoRas.Conversion.Options.Convert.WebQuavaLioptions webOptions = options as GalnoRas.Conversion.Options.Convert.WebQuavaLioptions;
        if (webOptions == null) {
            return document;
        }

        if (document.FileType() == GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg) {
            return document;
        }

        // XPS or DjVu sources, or any source when UsePdf is set, are handed to
        // ConverterSettingsHolder4 built from the stored settings and false; all other documents
        // are returned as they are.
        if (document.FileType() == GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps || document.FileType() == GalnoRas.Conversion.FileTypes.ImageFileType.DjVu || webOptions.UsePdf) {
            ConverterSettingsHolder4 processor = new ConverterSettingsHolder4(settings, false);
            return processor.Process(document, options, cancellationToken);
        }

        return document;
    }
}
