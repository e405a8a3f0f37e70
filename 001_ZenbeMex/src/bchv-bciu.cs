/// <summary>
/// Gathers several unrelated types. PathShape2 builds its fixed parameters from decoded table
/// strings, creates Gf2233Element handles and CurvePoint3 segments, and packs points into ulong
/// words. TextBoxLayout lays out text-box content: its private constructor runs Build, which stores
/// the content size in the shading options, renders a shape group, and gives it a rotation
/// transform and a clip rectangle derived from margins and stroke weight. The remaining types
/// convert pairs, choose content factories, look up named items, write signatures into a package,
/// concatenate tensors and scale values with clamping.
/// </summary>
internal sealed class PathShape2 : ShapeBase4 {
    protected readonly CurvePoint3 path;
    public PathShape2() : base(233, 74, 0, 0) {
        path = new CurvePoint3((ExpressionContext)this, (FieldElement)null, (FieldElement)null);
        ParamA = CreateHandle(BigNumber.One);
        ParamB = CreateHandle(new BigNumber(1, NumberParser2.Decode(StringTable2.Lookup(-2077938395))));
        Order = new BigNumber(1, NumberParser2.Decode(StringTable2.Lookup(-2077938278)));
        Cofactor = BigNumber.Two;
        CoordinateSystem = 6;
    }
    protected override ExpressionContext CreateInstance() {
        return new PathShape2();
    }
    public override bool SupportsKind(int kind) {
        if (kind == 6) {
            return true;
        }
        return false;
    }
    public override Expression3 Path() {
        return path;
    }
    public override int GetStyleId() {
        return 233;
    }
    public override FieldElement CreateHandle(BigNumber value) {
        return new Gf2233Element(value);
    }
    protected internal override Expression3 CreateSegment(FieldElement first, FieldElement second) {
        return new CurvePoint3((ExpressionContext)this, first, second);
    }
    protected internal override Expression3 CreateSegmentWithPoints(FieldElement first, FieldElement second, FieldElement[] points) {
        return new CurvePoint3((ExpressionContext)this, first, second, points);
    }
    public override bool IsFilled() {
        return false;
    }
    public int GetBaseWidth() {
        return 233;
    }
    public bool IsEnabled() {
        return true;
    }
    public int GetBaseHeight() {
        return 74;
    }
    public int GetOffsetX() {
        return 0;
    }
    public int GetOffsetY() {
        return 0;
    }
    /// <summary>
    /// Packs count points starting at offset, four words of X followed by four of Y, so point i
    /// fills values[8*i] through values[8*i+7]; for example count 3 gives 24 words. Each coordinate
    /// must be a Gf2233Element or the cast throws.
    /// </summary>
    public override BatchResult BuildPathData(Expression3[] points, int offset, int count) {
        ulong[] values = new ulong[count * 4 * 2];
        int position = 0;
        for (int i = 0; i < count; i++) {
            Expression3 point = points[offset + i];
            BigIntArithmetic.CopyWords(((Gf2233Element)point.GetRawX()).Words, 0, values, position);
            position += 4;
            BigIntArithmetic.CopyWords(((Gf2233Element)point.GetRawY()).Words, 0, values, position);
            position += 4;
        }
        return new PathShape2.PathData(this, values, count);
    }
    /// <summary>
    /// Holds the packed words, the point count and the owning shape.
    /// </summary>
    private sealed class PathData : ItemListBase {
        private readonly PathShape2 owner;
        private readonly ulong[] values;
        private readonly int count;
        internal PathData(PathShape2 owner, ulong[] values, int count) {
            this.owner = owner;
            this.values = values;
            this.count = count;
        }
    }
}
internal sealed class TextBoxLayout {
    private readonly IShadingOptions options;
    /// <summary>
    /// Set only when Build gets as far as a rendered group; Compute returns null otherwise.
    /// </summary>
    private ShapeGroup result;
    private readonly ShapeRenderer6 renderer;
    /// <summary>
    /// Construction runs the full Build, so MeasureSize also performs the content preparation and
    /// rendering even though it reads only the size.
    /// </summary>
    private TextBoxLayout(IShadingOptions options, ShapeRenderer6 renderer) {
        this.options = options;
        this.renderer = renderer;
        this.Build();
    }
    internal static ShapeGroup Compute(IShadingOptions options, ShapeRenderer6 renderer) {
        return new TextBoxLayout(options, renderer).result;
    }
    internal static System.Drawing.SizeF MeasureSize(IShadingOptions options, ShapeRenderer6 renderer) {
        TextBoxLayout layout = new TextBoxLayout(options, renderer);
        return layout.GetTextBoxSize();
    }
    /// <summary>
    /// True when the shape resizes to fit its text and the options are not blank; null options
    /// count as not blank.
    /// </summary>
    internal static bool HasWrapping(ZenbeMex.Drawing.Shape shape, IShadingOptions options) {
        return shape.FitsShapeToText() && !IsBlank(options);
    }
    /// <summary>
    /// True when the text box's wrap mode is None and the options are not blank.
    /// </summary>
    internal static bool IsTextBoxNoWrap(ZenbeMex.Drawing.Shape shape, IShadingOptions options) {
        return shape.TextBox.TextBoxWrapMode == ZenbeMex.Drawing.TextBoxWrapMode.None && !IsBlank(options);
    }
    /// <summary>
    /// Picks the two text-box margins along the flow: top and bottom for top-to-bottom flows,
    /// swapped for bottom-to-top, and left and right otherwise.
    /// </summary>
    internal static Offset2D ComputeTextMargins(ShapeRenderer6 renderer) {
        ZenbeMex.Drawing.TextBox textBox;
        float before, after;
        ZenbeMex.Drawing.Shape shape = renderer.GetShape();
        textBox = shape.TextBox;
        switch (textBox.LayoutFlow) {
        case ZenbeMex.Drawing.LayoutFlow.TopToBottomIdeographic:
        case ZenbeMex.Drawing.LayoutFlow.TopToBottom:
            before = (float)textBox.InternalMarginTop;
            after = (float)textBox.InternalMarginBottom;
            break;
        case ZenbeMex.Drawing.LayoutFlow.BottomToTop:
            before = (float)textBox.InternalMarginBottom;
            after = (float)textBox.InternalMarginTop;
            break;
        default:
            before = (float)textBox.InternalMarginLeft;
            after = (float)textBox.InternalMarginRight;
            break;
        }
        // Each side becomes the larger of its margin and a paragraph border's distance from text
        // plus line width. Left and right borders are used whatever the layout flow.
        foreach (ZenbeMex.Paragraph paragraph in shape.GetChildNodes(ZenbeMex.NodeType.Paragraph, false)) {
            float leftExtent = (float)paragraph.GetEffectiveFormat().GetLeftBorder().DistanceFromText + paragraph.GetEffectiveFormat().GetLeftBorder().GetLineWidth();
            if (leftExtent > before) {
                before = leftExtent;
            }
            float rightExtent = (float)paragraph.GetEffectiveFormat().GetRightBorder().DistanceFromText + paragraph.GetEffectiveFormat().GetRightBorder().GetLineWidth();
            if (rightExtent > after) {
                after = rightExtent;
            }
        }
        {
            // Both sides then get a further 5 plus the stroke weight. For example, left margin
            // 7.2, a left border 4 from text and 1 wide, and stroke 0.75 give max(7.2, 5) + 5.75 =
            // 12.95.
            float inset = (float)(5d + shape.StrokeWeight);
            return new Offset2D(before + inset, after + inset);
        }
    }
    /// <summary>
    /// Adds the painter's padding to its size. For shapes that are not top-level, each axis is
    /// rescaled by shape size over size in points; for example width 100, shape Width 2000 and
    /// SizeInPoints.Width 50 give 4000.
    /// </summary>
    private System.Drawing.SizeF GetTextBoxSize() {
        ZenbeMex.Drawing.Shape shape;
        PaddingValues padding;
        float width, height;
        System.Drawing.SizeF sizeInPoints;
        System.Drawing.SizeF size = renderer.GetPainter().GetSize(false);
        padding = renderer.GetPainter().GetPadding(false);
        width = (float)(size.Width + padding.Left + padding.Right);
        height = (float)(size.Height + padding.Top + padding.Bottom);
        shape = renderer.GetShape();
        if (!shape.IsTopLevel) {
            double scaledWidth = width;
            double shapeWidth = shape.Width;
            sizeInPoints = shape.SizeInPoints;
            width = (float)(scaledWidth * (shapeWidth / sizeInPoints.Width));
            double scaledHeight = height;
            double shapeHeight = shape.Height;
            sizeInPoints = shape.SizeInPoints;
            height = (float)(scaledHeight * (shapeHeight / sizeInPoints.Height));
        }
        return new System.Drawing.SizeF(width, height);
    }
    /// <summary>
    /// Stops, leaving result null, when options are missing or report no color for the shape.
    /// PrepareContent must run before RenderContent, because it stores the size in options that
    /// RenderContent reads back through GetBlur and GetOpacity.
    /// </summary>
    private void Build() {
        ShapeRenderer6 current = renderer;
        if (options == null || !options.HasColor((ITextBoxFormat)current.GetShape())) {
            return;
        }
        object content = this.PrepareContent(current);
        ShapeGroup group = this.RenderContent(current, content);
        if (group == null) {
            return;
        }
        group.SetTransform(GetTransform(current.GetPainter()));
        group.SetClip(PathData.FromRectangle(GetClipBounds(current)));
        result = group;
    }
    /// <summary>
    /// Starts left of the content by the first margin and spans both margins plus the content
    /// width. Half the stroke is added on every side only when the stroke is at most 1: a stroke of
    /// 0.5 widens each side by 0.25, while a stroke of 2 adds nothing.
    /// </summary>
    private static System.Drawing.RectangleF GetClipBounds(ShapeRenderer6 renderer) {
        Offset2D margins = ComputeTextMargins(renderer);
        ZenbeMex.Drawing.Shape shape = renderer.GetShape();
        float halfStroke = shape.StrokeWeight <= 1d ? (float)shape.StrokeWeight / 2f : 0f;
        System.Drawing.SizeF size = renderer.GetPainter().GetSize(true);
        return new System.Drawing.RectangleF(-margins.GetHorizontal() - halfStroke, 0f - halfStroke, margins.GetHorizontal() + margins.GetVertical() + size.Width + halfStroke * 2f, size.Height + halfStroke * 2f);
    }
    /// <summary>
    /// Returns null when options are missing or report no color.
    /// </summary>
    private object PrepareContent(ShapeRenderer6 renderer) {
        if (options == null || !options.HasColor((ITextBoxFormat)renderer.GetShape())) {
            return null;
        }
        ZenbeMex.Drawing.Shape shape = renderer.GetShape();
        bool noWrap;
        System.Drawing.RectangleF bounds;
        System.Drawing.PointF location;
        System.Drawing.SizeF contentSize = renderer.GetPainter().GetContentSize(true);
        // Width is kept at 1 or more and height at 0 or more before being handed to options.
        float width = System.Math.Max(1f, contentSize.Width);
        float height = System.Math.Max(0f, contentSize.Height);
        noWrap = this.IsNoWrap(shape);
        bool wrapping = this.IsWrapping(shape);
        // Width, height and the no-wrap flag go into options before ResolveColor is called.
        options.SetBlur(width);
        options.SetOpacity(height);
        options.SetVisible(noWrap);
        object content = options.ResolveColor((ITextBoxFormat)shape);
        bounds = renderer.GetPainter().GetContentBounds();
        location = bounds.Location;
        // Anchoring is skipped when the DoNotVertAlignInTxbx compatibility setting is on, leaving
        // the content at the painter's location.
        if (!renderer.GetShape().Document.GetSettings().Compatibility.DoNotVertAlignInTxbx) {
            ZenbeMex.Drawing.TextBoxAnchor anchor = renderer.GetShape().TextBox.GetEffectiveAnchor();
            bounds = renderer.GetPainter().GetContentBounds();
            bounds = this.AlignToAnchor(anchor, new System.Drawing.RectangleF(bounds.Location, contentSize));
            location = bounds.Location;
        }
        // With no wrapping, the width is read back from options; with fit-to-text, the height is;
        // otherwise the measured content size is kept.
        float finalWidth = noWrap ? options.GetBlur() : contentSize.Width;
        float finalHeight = wrapping ? options.GetOpacity() : contentSize.Height;
        renderer.GetPainter().SetContentArea(location, new System.Drawing.SizeF(finalWidth, finalHeight), true);
        return content;
    }
    private bool IsWrapping(ZenbeMex.Drawing.Shape shape) {
        return HasWrapping(shape, options);
    }
    private bool IsNoWrap(ZenbeMex.Drawing.Shape shape) {
        return IsTextBoxNoWrap(shape, options);
    }
    private static bool IsBlank(IShadingOptions options) {
        // Null options are treated as not blank.
        return options != null && options.IsEmpty();
    }
    /// <summary>
    /// Passes a vertical distance of size height minus the shape's Y plus the content's Y; for
    /// example height 200, shape Y 20 and content Y 35 give 215.
    /// </summary>
    private ShapeGroup RenderContent(ShapeRenderer6 renderer, object content) {
        ZenbeMex.Shading fill = GetFillShading(renderer.GetShape());
        System.Drawing.RectangleF bounds = renderer.GetPainter().GetContentBounds();
        System.Drawing.PointF contentLocation = bounds.Location;
        bounds = renderer.GetPainter().GetBounds();
        System.Drawing.PointF shapeLocation = bounds.Location;
        System.Drawing.SizeF size = renderer.GetPainter().GetSize(true);
        return options.Render(content, new System.Drawing.SizeF(options.GetBlur(), options.GetOpacity()), size.Height - shapeLocation.Y + contentLocation.Y, fill, false);
    }
    /// <summary>
    /// Unfilled shapes get no shading. An explicit fill or a non-automatic fill color is converted
    /// as is; otherwise a solid default fill is used.
    /// </summary>
    private static ZenbeMex.Shading GetFillShading(ZenbeMex.Drawing.Shape shape) {
        if (!shape.Filled) {
            return null;
        }
        if (shape.HasExplicitFill() || !shape.GetFill().GetColor().IsAuto()) {
            return shape.GetFill().ToShading((RenderContext6)null);
        }
        return ShadingFactory.CreateSolid(ColorValue2.DefaultFill);
    }
    private System.Drawing.RectangleF AlignToAnchor(ZenbeMex.Drawing.TextBoxAnchor anchor, System.Drawing.RectangleF bounds) {
        return new System.Drawing.RectangleF(GetAnchoredLocation(bounds, new System.Drawing.SizeF(options.GetBlur(), options.GetOpacity()), anchor, renderer.GetShape().TextBox.LayoutFlow), bounds.Size);
    }
    /// <summary>
    /// Leaves the location unchanged when the content height fits the available height. Otherwise
    /// Middle shifts by half the overflow and Bottom by all of it, so height 120 in 100 available
    /// gives 10 or 20. The top, centered and baseline anchors give no shift, and any other anchor
    /// value throws.
    /// </summary>
    private static System.Drawing.PointF GetAnchoredLocation(System.Drawing.RectangleF bounds, System.Drawing.SizeF available, ZenbeMex.Drawing.TextBoxAnchor anchor, ZenbeMex.Drawing.LayoutFlow flow) {
        System.Drawing.SizeF size = bounds.Size;
        System.Drawing.PointF location = bounds.Location;
        if (size.Height <= available.Height) {
            return location;
        }
        float offset = 0f;
        switch (anchor) {
        case ZenbeMex.Drawing.TextBoxAnchor.Middle:
            offset = (float)((size.Height - available.Height) * 0.5f);
            break;
        case ZenbeMex.Drawing.TextBoxAnchor.Bottom:
            offset = (float)(size.Height - available.Height);
            break;
        case ZenbeMex.Drawing.TextBoxAnchor.Top:
        case ZenbeMex.Drawing.TextBoxAnchor.TopCentered:
        case ZenbeMex.Drawing.TextBoxAnchor.MiddleCentered:
        case ZenbeMex.Drawing.TextBoxAnchor.BottomCentered:
        case ZenbeMex.Drawing.TextBoxAnchor.TopBaseline:
        case ZenbeMex.Drawing.TextBoxAnchor.BottomBaseline:
        case ZenbeMex.Drawing.TextBoxAnchor.TopCenteredBaseline:
        case ZenbeMex.Drawing.TextBoxAnchor.BottomCenteredBaseline:
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        // Vertical flows apply the shift along X (leftward, or rightward for bottom-to-top), and
        // horizontal text moves down along Y.
        switch (flow) {
        case ZenbeMex.Drawing.LayoutFlow.TopToBottomIdeographic:
        case ZenbeMex.Drawing.LayoutFlow.TopToBottom:
        case ZenbeMex.Drawing.LayoutFlow.Vertical:
            location = new System.Drawing.PointF(location.X - offset, location.Y);
            break;
        case ZenbeMex.Drawing.LayoutFlow.BottomToTop:
            location = new System.Drawing.PointF(location.X + offset, location.Y);
            break;
        default:
            location = new System.Drawing.PointF(location.X, location.Y + offset);
            break;
        }
        return location;
    }
    /// <summary>
    /// Rotates first. At 90 degrees it then shifts along X by the height, and at 270 along Y by the
    /// width. Finally it moves to the painter's location; other angles get only the rotation and
    /// that last move.
    /// </summary>
    private static TransformMatrix GetTransform(RotationCalculator painter) {
        int rotation = painter.GetRotation();
        TransformMatrix matrix = new TransformMatrix();
        matrix.Rotate((float)rotation, System.Drawing.Drawing2D.MatrixOrder.Append);
        System.Drawing.RectangleF bounds = painter.GetBounds();
        System.Drawing.PointF location = bounds.Location;
        System.Drawing.SizeF size = painter.GetSize(true);
        if (rotation == 90) {
            matrix.Translate(size.Height, 0f, System.Drawing.Drawing2D.MatrixOrder.Append);
        } else if (rotation == 270) {
            matrix.Translate(0f, size.Width, System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        matrix.Translate(location.X, location.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        return matrix;
    }
}
/// <summary>
/// Style node whose constructor passes five table strings to its base.
/// </summary>
internal sealed class StandardStyle : ExportableStyledNode {
    internal StandardStyle() : base(StringTable2.Lookup(-2076429229), StringTable2.Lookup(-2076439022), StringTable2.Lookup(-2076438870), StringTable2.Lookup(-2076442247), StringTable2.Lookup(-2076442613)) {
    }
}
internal sealed class CompoundPair : NodeBase2 {
    private readonly ResourceKey2 key;
    private readonly ByteSource2 source;
    /// <summary>
    /// Both parts are required; a null for either throws ArgumentNullException.
    /// </summary>
    public CompoundPair(ResourceKey2 key, ByteSource2 source) {
        this.key = key ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077945748));
        this.source = source ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077945703));
    }
    /// <summary>
    /// The parsed list must hold exactly two items, key then source. Any other count throws
    /// ArgumentException with the count appended to the message.
    /// </summary>
    private CompoundPair(ArgumentList items) {
        int count = items.Count;
        if (count != 2) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077945706));
        }
        key = ResourceKey2.FromObject((object)items[0]);
        source = ByteSource2.FromObject((object)items[1]);
    }
    /// <summary>
    /// Returns null for null, the same instance for an existing pair, and converts anything else
    /// through ArgumentList.
    /// </summary>
    public static CompoundPair FromObject(object value) {
        if (value == null) {
            return null;
        }
        CompoundPair pair = value as CompoundPair;
        if (pair != null) {
            return pair;
        }
        return new CompoundPair(ArgumentList.GetInstance(value));
    }
    public static CompoundPair FromSource(SourceStream stream, bool explicitTag) {
        return new CompoundPair(ArgumentList.FromSource(stream, explicitTag));
    }
    public static CompoundPair FromSourceFlagged(SourceStream stream, bool explicitTag) {
        return new CompoundPair(ArgumentList.FromSourceFlagged(stream, explicitTag));
    }
    public ResourceKey2 First() {
        return key;
    }
    public ByteSource2 Second() {
        return source;
    }
    /// <summary>
    /// Emits key then source, the order the list constructor reads them back.
    /// </summary>
    public override AsnObject ToCompound() {
        return new ValueCollection2((NodeBase2)key, (NodeBase2)source);
    }
}
internal abstract class ContentFactory {
    public abstract ImageHeaderWriter GetLayout(ElementContext context);
    public abstract IDataSource GetLayoutAt(int index, int count);
    protected ContentFactory() {
    }
    /// <summary>
    /// Sets the bits of -3904 and then clears the two lowest bits. For example priority 5 (0x5)
    /// becomes 0xFFFFF0C5, then 0xFFFFF0C4, which is -3900.
    /// </summary>
    public static ContentFactory Create(ElementContext context, IBinaryValue value) {
        NamedCountRecord record = context.GetHost().GetRecord();
        int priority = record.GetPriority();
        priority |= -3904;
        priority &= -4;
        string title = record.GetTitle();
        // An invalid description falls back to the title.
        string description = StringHelper.IsValid(record.GetDescription()) ? record.GetDescription() : record.GetTitle();
        // Hosts that are not standalone get a KeyDerivedCipher built from the value; standalone
        // hosts get a PlainContentFactory, which ignores the value.
        if (context.GetHostInfo().GetHostKind() != HostKind.Standalone) {
            return new KeyDerivedCipher(priority, title, description, value);
        }
        return new PlainContentFactory(priority, title, description);
    }
}
internal sealed class DeferredValueBase : ResultProvider {
    internal DeferredValueBase(ParagraphNode3 paragraph) : base(paragraph) {
    }
    /// <summary>
    /// Each call advances one step. The first call loads the paragraph's first item, and later
    /// calls move to the next item until a terminal cell is reached, after which the position stays
    /// put. Returns true while the current item is not terminal. If the paragraph has no first
    /// item, it returns true and retries on the next call.
    /// </summary>
    internal override bool IsEmpty() {
        if (!CanProvide()) {
            cachedResult = ((ParagraphNode3)context).GetFirstItem();
        } else if (!IsComplete()) {
            cachedResult = cachedResult.GetNext();
        }
        return !IsComplete();
    }
    protected override bool CanProvide() {
        return cachedResult != null;
    }
    protected override bool IsComplete() {
        return CanProvide() && ((CellNode)cachedResult).IsTerminal();
    }
}
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class IgnoreMarkerAttribute : System.Attribute {
    public IgnoreMarkerAttribute() {
    }
}
internal sealed partial class NamedItemCollection : BitmapSourceBase {
    /// <summary>
    /// A dictionary passed in is kept by reference; a new one is created only when null is given.
    /// </summary>
    private readonly DocumentLoader loader;
    private readonly System.Collections.Generic.Dictionary<string, BitmapSourceBase> items;
    internal NamedItemCollection(DocumentLoader loader, System.Collections.Generic.Dictionary<string, BitmapSourceBase> items = null) {
        this.loader = loader;
        this.items = items ?? new System.Collections.Generic.Dictionary<string, BitmapSourceBase>();
    }
    internal System.Collections.Generic.Dictionary<string, BitmapSourceBase> Items() {
        return items;
    }
    /// <summary>
    /// Adds only names not already present, so on a clash the existing entry wins.
    /// </summary>
    internal void MergeFrom(NamedItemCollection other) {
        foreach (System.Collections.Generic.KeyValuePair<string, BitmapSourceBase> entry in other.Items()) {
            if (!Items().ContainsKey(entry.Key)) {
                Items().Add(entry.Key, entry.Value);
            }
        }
    }
    /// <summary>
    /// A missing name throws KeyNotFoundException when required and returns default otherwise. The
    /// flag passed to the lookup is false only when T is Border2. A found item of the wrong type
    /// throws InvalidCastException when required and yields null otherwise.
    /// </summary>
    internal T GetItem<T>(string name, bool required) where T : BitmapSourceBase {
        BitmapSourceBase item;
        if (!this.TryGetItemCore<BitmapSourceBase>(name, out item, typeof(T) != typeof(Border2))) {
            if (required) {
                throw new System.Collections.Generic.KeyNotFoundException(StringTable2.Lookup(-2077006004) + name + StringTable2.Lookup(-2077005983));
            }
            return default(T);
        }
        T typed = item as T;
        if (typed == null && required) {
            throw new System.InvalidCastException(string.Format(StringTable2.Lookup(-2077005934), (object)item.GetType(), (object)typeof(T)));
        }
        return typed;
    }
    /// <summary>
    /// Always passes true as the lookup flag, whatever T is.
    /// </summary>
    internal bool TryGetItem<T>(string name, out T item) where T : BitmapSourceBase {
        return this.TryGetItemCore<T>(name, out item, true);
    }
}
internal abstract class DigitalSignatureWriter3 {
    private readonly PackageArchive package;
    private readonly bool omitCertificate;
    protected abstract string GetSignatureName();
    protected abstract string GetPartName(PackageArchive package);
    protected abstract System.IO.MemoryStream CreateSignatureStream(PackageWriter3 writer, ZenbeMex.DigitalSignatures.DigitalSignature signature);
    protected abstract string GetSupplementName(PackageArchive package);
    protected abstract bool ShouldSkip(ArchiveEntry entry);
    protected abstract void WriteEntry(PackageArchive package, ArchiveEntry entry, PackageWriter3 writer);
    protected DigitalSignatureWriter3(PackageArchive package, bool omitCertificate) {
        this.package = package;
        this.omitCertificate = omitCertificate;
    }
    /// <summary>
    /// Calls WriteEntry once with a null entry before the loop. It then handles every entry that is
    /// not skipped and does not have the one excluded name, writing only entries with content but
    /// adding a reference for each one, even when empty. The signature parts are created after the
    /// loop, so they are not among the referenced entries.
    /// </summary>
    internal void Save(ZenbeMex.DigitalSignatures.DigitalSignature signature) {
        PackageWriter3 writer = new PackageWriter3(new EntryStreamProvider(package));
        WriteEntry(package, (ArchiveEntry)null, writer);
        foreach (ArchiveEntry entry in package.GetEntries()) {
            if (!ShouldSkip(entry) && !(entry.GetName() == StringTable2.Lookup(-2076948572))) {
                if (entry.GetContent().GetLength() > 0) {
                    WriteEntry(package, entry, writer);
                }
                writer.AddReference(new EntryKey(entry.GetFolder(), entry.GetName()));
            }
        }
        System.IO.MemoryStream signatureStream;
        {
            ArchiveEntry signatureEntry;
            byte[] certificateBytes;
            string signatureName = GetSignatureName();
            {
                // Reuses a root folder of the given type if one exists, so a later save adds to
                // the same folder.
                ArchiveEntry folder = GetOrCreateFolder(package, signatureName, StringTable2.Lookup(-2076785079));
                {
                    string partName = GetPartName(package);
                    signatureEntry = package.CreateEntry(folder, partName, StringTable2.Lookup(-2076592686), StringTable2.Lookup(-2076593150));
                    signatureStream = CreateSignatureStream(writer, signature);
                    // Rewinds the stream, since copying starts from the current position.
                    signatureStream.Position = 0L;
                    StreamUtil.CopyStreamTo((System.IO.Stream)signatureStream, signatureEntry.GetStream());
                    // The certificate is encoded into a supplement part under the signature entry
                    // unless omitCertificate is set.
                    if (!omitCertificate) {
                        string supplementName = GetSupplementName(package);
                        ArchiveEntry supplementEntry = package.CreateEntry(signatureEntry, supplementName, StringTable2.Lookup(-2076948915), StringTable2.Lookup(-2076771998));
                        certificateBytes = CryptoFactory2.Encode(signature.GetCertificateHolder());
                        supplementEntry.GetStream().Write(certificateBytes, 0, certificateBytes.Length);
                    }
                    package.RemoveEmptyEntries();
                }
            }
        }
    }
    /// <summary>
    /// Looks up a root entry by type and creates one with the given name only when none exists.
    /// </summary>
    private static ArchiveEntry GetOrCreateFolder(PackageArchive package, string name, string type) {
        ArchiveEntry entry = ((ArchiveBase)package).FindEntry((ArchiveEntry)null, type);
        if (entry == null) {
            entry = package.CreateEntry((ArchiveEntry)null, name, StringTable2.Lookup(-2076948981), type);
        }
        return entry;
    }
}
internal sealed class ScalarInterpolator : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float> {
    private readonly int axis;
    private readonly Tensor<float> tensor;
    public ScalarInterpolator(Tensor<float> tensor, int axis) {
        this.axis = axis;
        this.tensor = tensor;
    }
    /// <summary>
    /// Concatenates the stored tensor before the input along the configured axis.
    /// </summary>
    internal override Tensor<float> CalculateSingle(IDimensionSource input) {
        return TensorOps.Concat(new System.Collections.Generic.List<IDimensionSource>(){(IDimensionSource)tensor, input}, axis);
    }
}
internal sealed class EasingCurve : BaseFormat {
    internal EasingCurve() {
    }
    internal EasingCurve(double factor) : base(factor, false) {
    }
    internal EasingCurve(double factor, bool flag) : base(factor, flag) {
    }
    /// <summary>
    /// Scales by the factor and clamps to the range 0 to 1; for example 0.6 with factor 2 gives 1.
    /// </summary>
    protected override double Ease(double value, int index) {
        return MathUtil.Clamp(value * GetFactor(), 0d, 1d);
    }
    public override BlendMode Kind() {
        return BlendMode.Scale;
    }
    protected override AdjusterBase CreateCopy() {
        return new EasingCurve();
    }
    /// <summary>
    /// Writes the factor under the given name as one value.
    /// </summary>
    public override void Emit(string name, IDocumentContext2 context) {
        AdjusterBase.WriteValue(StringTable2.Lookup(-2076800488), name, GetFactor(), context);
    }
}
