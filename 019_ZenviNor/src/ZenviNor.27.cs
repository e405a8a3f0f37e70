/// <summary>
/// Collects pieces of a drawing-format pipeline: readers and writers for binary records, an EMF
/// stream loader, value records with field-wise equality, a builder that turns an XPS linear
/// gradient into a cached brush, empty visitor bases, and containers that pass themselves to
/// visitors. The EMF loader checks the stream signature without moving the position, then reads a
/// header record and walks the records it counts, skipping each to its declared size. The gradient
/// builder parses its points, applies an optional transform, then picks the end colours from the
/// outermost gradient stops. The container classes send themselves to visitors through several
/// interfaces in a fixed order, then pass the visitor on to a source link and a package.
/// </summary>
internal sealed class ReadOnlyDeserializer : EntityReader {
    internal override ShallowCloneable ReadEntity(System.IO.BinaryReader reader) {
        RecordHeader11 header = new RecordHeader11();
        header.SetIndex(reader.ReadUInt16());
        header.SetFlags(reader.ReadUInt16());
        header.SetVersion(reader.ReadUInt16());
        // The entry count is half the value read first, using integer division: an index of 10
        // gives 5 entries and an index of 7 gives 3. The reads must stay in this order, because
        // the entries sit between the version and the trailing count in the stream.
        header.SetEntries(new DimensionsRecord[header.GetIndex() / 2]);
        for (int index = 0; index < header.GetIndex() / 2; index++) {
            header.GetEntries()[index] = (DimensionsRecord)new ShapeRecordReader().ReadEntity(reader);
        }
        header.SetCount(reader.ReadUInt16());
        return header;
    }
}
internal sealed class BinaryWriterSerializer : EntityWriter4 {
    /// <summary>
    /// Writes the six values back to back in getter order, each in the binary width of its getter's
    /// type, and returns true in every case; a reader must consume them in the same order.
    /// </summary>
    internal override bool WriteContent(ShapeRecord5 record, System.IO.Stream stream) {
        SixValueRecord values = (SixValueRecord)record;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        writer.Write(values.GetFirstValue());
        writer.Write(values.GetSecondValue());
        writer.Write(values.GetThirdValue());
        writer.Write(values.GetFourthValue());
        writer.Write(values.GetFifthValue());
        writer.Write(values.GetSixthValue());
        return true;
    }
}
internal sealed class FlagsHolder : ItemBase {
    private uint flags;
    internal FlagsHolder() {
        SetRecordType(EmfPlusRecordType.EmfPlusSave);
    }
    internal uint GetFlags() {
        return flags;
    }
    internal void SetFlags(uint value) {
        flags = value;
    }
    /// <summary>
    /// Both equality parts are needed: ItemEquals compares what the base class holds, and only then
    /// are the flags compared.
    /// </summary>
    protected bool EqualsCore(FlagsHolder other) {
        return ItemEquals(other) && GetFlags() == other.GetFlags();
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        // The exact runtime type must match, so a subclass instance never equals an instance of
        // this class.
        if (obj.GetType() != GetType()) {
            return false;
        }
        return EqualsCore((FlagsHolder)obj);
    }
    public override int GetHashCode() {
        // Multiplication binds tighter than XOR, so the base hash is scaled first and then mixed
        // with the flags; a base hash of 1 and flags of 2 give 397 ^ 2 = 399.
        return base.GetHashCode() * 397 ^ (int)GetFlags();
    }
    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-923732406), base.ToString(), GetFlags());
    }
    internal override int GetKindId() {
        return 4;
    }
}
internal sealed class ResourceKey5 : StyleBase2 {
    private GridBox target;
    private uint ordinal;
    private RegionData payload;
    internal GridBox GetTarget() {
        return target;
    }
    internal void SetTarget(GridBox value) {
        target = value;
    }
    internal uint GetOrdinal() {
        return ordinal;
    }
    internal void SetOrdinal(uint value) {
        ordinal = value;
    }
    internal RegionData GetPayload() {
        return payload;
    }
    internal void SetPayload(RegionData value) {
        payload = value;
    }
    /// <summary>
    /// Compares the base state through IsSameAs, then each field; object.Equals treats two null
    /// targets or two null payloads as equal.
    /// </summary>
    protected bool EqualsCore(ResourceKey5 other) {
        return IsSameAs(other)
            && object.Equals(target, other.target)
            && ordinal == other.ordinal
            && object.Equals(payload, other.payload);
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return EqualsCore((ResourceKey5)obj);
    }
    public override int GetHashCode() {
        int hash = base.GetHashCode() * 397;
        int targetHash = target != null ? target.GetHashCode() : 0;
        // Each step scales the running hash by 397 before mixing in the next field, with a null
        // field counting as 0, so fields that are equal give equal hashes.
        return ((hash ^ targetHash) * 397 ^ (int)ordinal) * 397 ^ (payload != null ? payload.GetHashCode() : 0);
    }
}
internal sealed class EmfRecordReader : StreamHolder2 {
    internal override DocumentFile CreateHandler() {
        EmfDocument document = new EmfDocument();
        // The state list is emptied so that it holds only the header and the records read below.
        document.GetState().Clear();
        document.SetDisplayContext(new DocumentObjectStore());
        FileCacheKey header = new FileCacheKey(document);
        MetafileRecordReader headerReader = new MetafileRecordReader();
        // The result of this header read is not checked; the metadata validity test further down
        // decides whether any records are loaded.
        FrameReader.TryReadHeader(header, GetStream());
        headerReader.TryReadFrame(ref header, GetStream());
        // When the header is invalid, the document comes back with an empty state and no metafile
        // set.
        if (((LabeledDataEntry)header).GetMetadata().IsValidHeader()) {
            document.GetState().Add(header);
            document.SetMetafile((LabeledDataEntry)header);
            // The header record is counted in the record count, so one is subtracted. A count of 0
            // is treated as 1, so no records follow the header.
            uint remainingRecords = System.Math.Max(document.GetMetafile().GetMetadata().GetRecordCount(), 1u) - 1u;
            for (long index = 0; index < remainingRecords; index++) {
                FileCacheKey record = new FileCacheKey(document);
                long start = GetStream().Position;
                // When a record header cannot be read, nothing is skipped and the next pass reads
                // again from wherever the stream now sits.
                if (FrameReader.TryReadHeader(record, GetStream())) {
                    // A record whose frame read fails is not added, but the stream is still moved
                    // to the end of its declared size below.
                    if (MetafileReaderFactory.GetReader(record.GetBounds()).TryReadFrame(ref record, GetStream())) {
                        document.GetState().Add(record);
                    }
                    int consumed = (int)(GetStream().Position - start);
                    // GetRevision is used as the record's declared byte size: a size of 24 with 16
                    // bytes consumed seeks 8 bytes forward, while 28 bytes consumed is a negative
                    // remainder and throws.
                    int remainder = record.GetRevision() - consumed;
                    if (remainder > 0) {
                        GetStream().Seek((long)remainder, System.IO.SeekOrigin.Current);
                    } else if (remainder < 0) {
                        throw new CorruptDataException(ResourceStrings2.GetString(-923691125));
                    }
                }
            }
        }
        return document;
    }
    internal override bool IsValid() {
        long position = GetStream().Position;
        // Reads up to 64 bytes and then restores the original position, so this check leaves the
        // stream where it was for CreateHandler.
        byte[] header = new System.IO.BinaryReader(GetStream()).ReadBytes(64);
        GetStream().Seek(position, System.IO.SeekOrigin.Begin);
        // At least 44 bytes are needed because a 32-bit value is read at offset 40.
        if (header.Length < 44) {
            return false;
        }
        // BitConverter reads in the machine's byte order; the first value must be 1 and the value
        // at offset 40 must equal the fixed constant.
        return System.BitConverter.ToUInt32(header, 0) == 1u && System.BitConverter.ToUInt32(header, 40) == 1179469088u;
    }
}
internal sealed class LinearGradientBrushBuilder : TreeNode8 {
    private Brush3 brush;
    private Transform2 transform;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LinearGradientBrush source;
    internal LinearGradientBrushBuilder(ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.LinearGradientBrush source, TreeNode8 parent) : base(parent) {
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923397974));
        }
        this.source = source;
    }
    /// <summary>
    /// A built brush is cached in the field; each early null return leaves the field empty, so
    /// later calls try again from the start.
    /// </summary>
    internal Brush3 CreateBrush() {
        if (brush == null) {
            Vector3D2 start, end;
            PointParser pointParser;
            ArgbColor3 startColor = null;
            ArgbColor3 endColor = null;
            double minOffset = double.MaxValue;
            double maxOffset = double.MinValue;
            pointParser = new PointParser();
            if (pointParser.IsValidName(source.StartPoint)) {
                start = pointParser.GetPoint();
            } else {
                return null;
            }
            if (pointParser.IsValidName(source.EndPoint)) {
                end = pointParser.GetPoint();
            } else {
                return null;
            }
            // The transform is applied to both end points before any validity check, so the check
            // below looks at the transformed positions.
            if (GetTransform() != null) {
                start = GetTransform().TransformPoint(start);
                end = GetTransform().TransformPoint(end);
            }
            // Gradients whose end points coincide after the transform are rejected, since they
            // have no direction. So are axis-aligned ones with an end point at the origin: the
            // brush is then built from the bounds, which have no area.
            if ((start.GetX() == end.GetX() || start.GetY() == end.GetY()) && (start.GetX() == end.GetX() && start.GetY() == end.GetY() || start.ToPointF().IsZero() || end.ToPointF().IsZero())) {
                return null;
            }
            // Only the stops with the smallest and the largest offset are kept and the stops
            // between them are dropped. The strict comparisons mean the first stop wins a tie.
            // With stops at 0.0, 0.5 and 1.0, the first and last colours are used. A single valid
            // stop supplies both colours.
            foreach (ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.GradientStop stop in source.LinearGradientBrushGradientStops) {
                if (!string.IsNullOrEmpty(stop.Color)) {
                    HexColorValue colorParser = new HexColorValue();
                    if (colorParser.IsValidName(stop.Color)) {
                        ArgbColor3 color = colorParser.GetTarget();
                        if (minOffset > stop.Offset) {
                            startColor = color;
                            minOffset = stop.Offset;
                        }
                        if (maxOffset < stop.Offset) {
                            endColor = color;
                            maxOffset = stop.Offset;
                        }
                    }
                }
            }
            // Both stay null when no stop has a colour that parses, and the brush is then not
            // built.
            if (startColor == null || endColor == null) {
                return null;
            }
            Offset2D startPoint = start.ToPointF();
            Offset2D endPoint = end.ToPointF();
            LinearGradientFill fill = new LinearGradientFill(startPoint, endPoint, startColor, endColor);
            // The bounds start at the start point and use the absolute differences as their second
            // argument: a start of (10,5) and an end of (2,9) give (10,5) with (8,4).
            fill.SetBounds(new FloatRect(startPoint, new FloatPoint(System.Math.Abs(startPoint.GetX() - endPoint.GetX()), System.Math.Abs(startPoint.GetY() - endPoint.GetY()))));
            brush = fill;
        }
        return brush;
    }
    private Transform2 GetTransform() {
        if (transform == null) {
            // The transform string takes precedence over the transform object. If the string is
            // present but does not parse, the object is not tried, and the field stays null so
            // parsing is repeated on the next call.
            if (!string.IsNullOrEmpty(source.Transform)) {
                TransformStringParser parser = new TransformStringParser();
                if (parser.IsValidName(source.Transform)) {
                    transform = parser.GetTransform();
                }
            } else if (source.LinearGradientBrushTransform != null) {
                GlyphsTransformConverter converter = new GlyphsTransformConverter(source.LinearGradientBrushTransform, this);
                transform = converter.GetMatrix();
            }
        }
        return transform;
    }
}
/// <summary>
/// Every hook is an empty virtual method, so a subclass overrides only the element types it handles
/// and ignores the rest.
/// </summary>
internal class ObjectVisitor {
    internal virtual void Visit(ReferenceElement2 element) {
    }
    internal virtual void Visit(AttributedNode element) {
    }
    internal virtual void Visit(XmlNamedItem element) {
    }
    internal virtual void Visit(DwfXmlElement element) {
    }
    internal virtual void Visit(CadXmlAttributes element) {
    }
    internal virtual void Visit(XmlNamedNode element) {
    }
    internal virtual void Visit(ObjMaterialLink element) {
    }
    internal virtual void Visit(NamedReferenceNode element) {
    }
}
internal sealed class DocumentContainer : IDrawingSurface2, INamed2, IStringProperty, ICaptioned3 {
    private IDocumentReader transform;
    private LayoutInfo5 layout;
    private string caption;
    private string name;
    private string value;
    private ISourceSink sourceSink;
    private IPackageReader package;
    /// <summary>
    /// Each instance begins with a fresh reference link and a folder node over the given store, so
    /// the getters return non-null objects until something replaces them.
    /// </summary>
    internal DocumentContainer(IStreamStore store) {
        SetSourceSink(new ReferenceLink());
        SetPackage(new FolderNode(store));
    }
    /// <summary>
    /// The checks run in order: an empty name returns true at once, then an available source link
    /// does, and only otherwise does the package content decide.
    /// </summary>
    public bool IsReadOnly() {
        if (string.IsNullOrEmpty(GetName())) {
            return true;
        }
        if (GetSourceSink().IsAvailable()) {
            return true;
        }
        return GetPackage().HasContent();
    }
    public IDocumentReader GetTransform() {
        return transform;
    }
    private void StoreTransform(IDocumentReader value) {
        transform = value;
    }
    public LayoutInfo5 GetLayout() {
        return layout;
    }
    private void StoreLayout(LayoutInfo5 value) {
        layout = value;
    }
    public string GetCaption() {
        return caption;
    }
    public void SetCaption(string value) {
        caption = value;
    }
    public string GetName() {
        return name;
    }
    public void SetName(string value) {
        name = value;
    }
    public string GetValue() {
        return value;
    }
    public void SetValue(string value) {
        this.value = value;
    }
    public ISourceSink GetSourceSink() {
        return sourceSink;
    }
    private void SetSourceSink(ISourceSink value) {
        sourceSink = value;
    }
    public IPackageReader GetPackage() {
        return package;
    }
    private void SetPackage(IPackageReader value) {
        package = value;
    }
    public string GetIdentifier() {
        // Returns the summary of the first container whose kind is Document and skips the others;
        // it returns an empty string when there is none.
        foreach (IDocumentContainer container in GetPackage().GetContainers()) {
            if (container.GetBlocks() != ContentKind.Document) {
                continue;
            }
            return container.GetSummary();
        }
        return string.Empty;
    }
    public void Add(IVisitor5 visitor) {
        if (visitor == null) {
            return;
        }
        // The visitor is handed this object first, then the three typed visits in fixed order,
        // then the source link and finally the package.
        visitor.Add((IDrawingSurface2)this);
        ((IEntityVisitor3)visitor).Visit31(this);
        ((IEntityVisitor3)visitor).Visit30(this);
        ((IEntityVisitor3)visitor).Visit22(this);
        GetSourceSink().SetSource(visitor);
        GetPackage().Apply(visitor);
    }
    public void Add(IEntityVisitor2 reader) {
        if (reader == null) {
            return;
        }
        // A false result from the name visit stops the walk, so the caption, the string value, the
        // source link and the package are not visited.
        if (!((IVisitor2)reader).Visit((INamed2)this)) {
            return;
        }
        ((IVisitor2)reader).Visit((ICaptioned3)this);
        ((IVisitor2)reader).Visit((IStringProperty)this);
        // A missing source link is rebuilt before use; when the link then reports it is available,
        // the package is not applied.
        if (GetSourceSink() == null) {
            SetSourceSink(new ReferenceLink());
        }
        GetSourceSink().SetSource(reader);
        if (GetSourceSink().IsAvailable()) {
            return;
        }
        GetPackage().Apply(reader);
    }
    public void SetTransform(IDocumentReader value) {
        // The value is stored before the checks, so null is stored too, and a non-null value is
        // kept even when no primary stream exists to load from.
        StoreTransform(value);
        if (value == null) {
            return;
        }
        if (GetPackage() == null) {
            return;
        }
        System.IO.Stream stream = GetPackage().GetPrimaryStream();
        if (stream == null) {
            return;
        }
        GetTransform().Load(stream);
    }
    public void SetLayout(LayoutInfo5 value) {
        if (value == null) {
            return;
        }
        if (GetPackage() == null) {
            return;
        }
        System.IO.Stream stream = GetPackage().GetSecondaryStream();
        if (stream == null) {
            return;
        }
        // The layout is stored only after it has been written to the secondary stream; null or a
        // missing stream leaves the earlier layout in place.
        value.Write(stream);
        StoreLayout(value);
    }
}
internal abstract class ColorSource : StyledElement {
    internal abstract DrawableKind CreateBrushSource();
    internal abstract DashStyle CreatePen();
    /// <summary>
    /// Subclasses can override this; the default is the ARGB value of ZenviNor.Color.Empty.
    /// </summary>
    internal virtual int GetEmptyArgb() {
        return ZenviNor.Color.Empty.ToArgb();
    }
}
/// <summary>
/// Each hook has an empty body, so subclasses override only the drawable kinds they need.
/// </summary>
internal class WhipVisitor {
    internal virtual void Visit(ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject item) {
    }
    internal virtual void Visit(ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text.DwfWhipText item) {
    }
    internal virtual void Visit(Polyline3 item) {
    }
    internal virtual void Visit(WhipDrawable item) {
    }
    internal virtual void Visit(DrawableGroup item) {
    }
}
internal abstract class WhipDrawableBase : ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable {
    private ElementBase2 drawableSource;
    protected WhipDrawableBase(ElementBase2 source) {
        // New drawables start visible.
        IsVisible = true;
        SetDrawableSource(source);
    }
    public override ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MinPoint {
        get {
            Vector3D2 point = GetDrawableSource().GetMinPoint();
            // A zero point is reported as null, not as a point at the origin. The Z coordinate is
            // dropped: only X and Y are passed on. MaxPoint below follows the same rules.
            if (point.IsZero()) {
                return null;
            }
            return new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(point.GetX(), point.GetY());
        }
    }
    public override ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MaxPoint {
        get {
            Vector3D2 point = GetDrawableSource().GetMaxPoint();
            if (point.IsZero()) {
                return null;
            }
            return new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(point.GetX(), point.GetY());
        }
    }
    internal ElementBase2 GetDrawableSource() {
        return drawableSource;
    }
    private void SetDrawableSource(ElementBase2 value) {
        drawableSource = value;
    }
}
internal sealed class ViewPortParser {
    private string path;
    public ViewPortParser(string path) {
        this.path = path;
    }
    public ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipViewPort ParseViewPort() {
        try {
            string[] lines = System.IO.File.ReadAllLines(path);
            System.Nullable<double> firstX = null;
            System.Nullable<double> firstY = null;
            System.Nullable<double> secondX = null;
            System.Nullable<double> secondY = null;
            // Each line sets at most one coordinate, the first marker it contains in this order. A
            // later line with the same marker overwrites the earlier value.
            foreach (string line in lines) {
                if (line.Contains(ResourceStrings2.GetString(-923400051))) {
                    firstX = ParseValue(line);
                } else if (line.Contains(ResourceStrings2.GetString(-923400045))) {
                    firstY = ParseValue(line);
                } else if (line.Contains(ResourceStrings2.GetString(-923400039))) {
                    secondX = ParseValue(line);
                } else if (line.Contains(ResourceStrings2.GetString(-923400081))) {
                    secondY = ParseValue(line);
                }
            }
            // The viewport is built only when all four coordinates were found; any one missing
            // gives null.
            if (!firstX.HasValue || !firstY.HasValue || !secondX.HasValue || !secondY.HasValue) {
                return null;
            }
            ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint first = new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint(firstX.Value, firstY.Value);
            ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint second = new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint(secondX.Value, secondY.Value);
            return new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipViewPort(new ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLogicalPoint[]{first, second});
        } catch {
            return null;
        }
    }
    private System.Nullable<double> ParseValue(string line) {
        // Takes the text after the first occurrence of the first delimiter and up to the next
        // occurrence of the second, then parses it with the invariant culture so the decimal
        // separator does not depend on locale. Index 1 throws when the first delimiter is missing,
        // and the caller's catch turns that into null.
        return System.Convert.ToDouble(line.Split(new string[]{ResourceStrings2.GetString(-923302744)}, System.StringSplitOptions.None)[1].Split(new string[]{ResourceStrings2.GetString(-923334665)}, System.StringSplitOptions.None)[0], System.Globalization.CultureInfo.InvariantCulture);
    }
}
internal sealed class NamedReference5 : ISourcedNode, ISummary, ITitleHolder, INamedElement {
    private string summary;
    private string title;
    private string name;
    public NamedReference5(string name, string title, string summary) {
        SetName(name);
        SetTitle(title);
        SetSummary(summary);
    }
    /// <summary>
    /// The result is true only when the summary is empty, the title is non-empty and the name is
    /// empty; every other combination gives false.
    /// </summary>
    public bool HasChanges() {
        if (!string.IsNullOrEmpty(GetSummary())) {
            return false;
        }
        if (string.IsNullOrEmpty(GetTitle())) {
            return false;
        }
        return string.IsNullOrEmpty(GetName());
    }
    public string GetSummary() {
        return summary;
    }
    public void SetSummary(string value) {
        summary = value;
    }
    public string GetTitle() {
        return title;
    }
    public void SetTitle(string value) {
        title = value;
    }
    public string GetName() {
        return name;
    }
    public void SetName(string value) {
        name = value;
    }
    public void AddSource(IVisitor5 visitor) {
        if (visitor == null) {
            return;
        }
        // The visitor receives this object first and then the three typed visits in fixed order;
        // the reader overload below visits summary, name and title with no early exit.
        visitor.Add((ISourcedNode)this);
        ((IEntityVisitor3)visitor).Visit11(this);
        ((IEntityVisitor3)visitor).Visit35(this);
        ((IEntityVisitor3)visitor).Visit3(this);
    }
    public void AddSource(IEntityVisitor2 reader) {
        if (reader == null) {
            return;
        }
        ((IVisitor2)reader).Visit((ISummary)this);
        ((IVisitor2)reader).Visit((INamedElement)this);
        ((IVisitor2)reader).Visit((ITitleHolder)this);
    }
}
