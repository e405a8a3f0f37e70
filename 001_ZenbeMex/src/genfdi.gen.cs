/// <summary>
/// Works out the bounding box of a page's drawn content. ComputeBounds builds a visitor that hands
/// itself to a SessionPair as its IAvailability callback, runs the session with eqam, and then
/// reads four running extremes. IsAvailable looks at the kind of the current record, casts its
/// section to the matching type, and widens the box through the Include overloads. Points go
/// through the context's glyph transform and are padded by half the current stroke width. A
/// page-size record replaces the box with the page rectangle and returns false; every other record
/// goes on to the walker, whose context later Include calls read.
/// </summary>
internal sealed class ContentBoundsVisitor : IAvailability {
    private readonly SessionPair session;
    private readonly ppp walker;
    /// <summary>
    /// The minimums start at float.MaxValue and the maximums at its negative, so the first point
    /// included sets all four. If nothing is included, FromLTRB gets left greater than right and
    /// returns a negative width and height.
    /// </summary>
    private float minX = 3.4028235e+38f;
    private float minY = 3.4028235e+38f;
    private float maxX = -3.4028235e+38f;
    private float maxY = -3.4028235e+38f;
    private ContentBoundsVisitor(RenderOptions options) {
        // The visitor passes itself as the IAvailability, so the session can call back into
        // IsAvailable.
        session = new SessionPair(options.acml(), (IAvailability)this);
        walker = new ppp(options);
    }
    public static System.Drawing.RectangleF ComputeBounds(PageImageInfo page, System.Drawing.Size size) {
        // The layout context is the member-less EmptyLayoutContext singleton.
        ContentBoundsVisitor visitor = new ContentBoundsVisitor(new RenderOptions(page, (ILayoutContext)ContentBoundsVisitor.EmptyLayoutContext.Instance, false, size));
        // The extremes are read only after eqam returns, so the rectangle covers whatever the
        // session reported through IsAvailable up to that point.
        visitor.session.eqam();
        return System.Drawing.RectangleF.FromLTRB(visitor.minX, visitor.minY, visitor.maxX, visitor.maxY);
    }
    bool IAvailability.IsAvailable() {
        // Each case casts the current section to the type its kind carries. Several cases pass a
        // value taken from that section, and the overload is picked by that value's compile-time
        // type.
        RecordKind2 kind = session.GetTransport().GetKind();
        switch (kind) {
        case (RecordKind2)1313:
            this.Include((acf)(object)GetReader().GetSection());
            break;
        case (RecordKind2)2610:
            this.Include((eru)(object)GetReader().GetSection());
            break;
        case (RecordKind2)1055:
            this.Include((ley)(object)GetReader().GetSection());
            break;
        case (RecordKind2)552:
            this.Include(((sxz)(object)GetReader().GetSection()).ecjp());
            break;
        case (RecordKind2)1065:
            this.Include(((wlq)(object)GetReader().GetSection()).euho());
            break;
        case (RecordKind2)298:
            this.Include(((ntu)(object)GetReader().GetSection()).GetValue());
            break;
        case (RecordKind2)299:
            this.Include(((qbb)(object)GetReader().GetSection()).dntg());
            break;
        case (RecordKind2)531:
            this.Include((PositionHolder2)(object)GetReader().GetSection());
            break;
        case (RecordKind2)1565:
            this.Include(((izj)(object)GetReader().GetSection()).cdut());
            break;
        case (RecordKind2)1051:
            this.Include(((cid)(object)GetReader().GetSection()).apuo());
            break;
        case (RecordKind2)1564:
            this.Include(((jfe)(object)GetReader().GetSection()).cffi());
            break;
        case (RecordKind2)1048:
            this.Include(((BoundsNode)(object)GetReader().GetSection()).GetBounds());
            break;
        case (RecordKind2)805:
            this.Include(((PolygonGeometry)(object)GetReader().GetSection()).GetVertices());
            break;
        case (RecordKind2)804:
            this.Include(((xib)(object)GetReader().GetSection()).ezkd());
            break;
        case (RecordKind2)1336:
            this.Include(((PathGeometry3)(object)GetReader().GetSection()).GetPaths());
            break;
        // These three kinds share one handler.
        case (RecordKind2)2071:
        case (RecordKind2)2074:
        case (RecordKind2)2096:
            this.Include(((GeometryValue)(object)GetReader().GetSection()).CreateContext());
            break;
        // These three kinds share one handler, which casts the result of cowv to RectangleF and
        // includes its two corners.
        case (RecordKind2)2368:
        case (RecordKind2)2881:
        case (RecordKind2)3907:
            this.Include((System.Drawing.RectangleF)((SecretSource)(object)GetReader().GetSection()).cowv());
            break;
        // A page-size record discards everything gathered so far and sets the box to
        // (0,0)–(|width|,|height|). Math.Abs keeps a negative size from inverting the box.
        // Returning false skips the walker. An empty size falls through and the record is walked
        // like any other.
        case (RecordKind2)524:
            PageSizeState e = (PageSizeState)(object)session.GetTransport().GetSection();
            if (!e.GetPageSize().IsEmpty) {
                minX = 0f;
                minY = 0f;
                maxX = System.Math.Abs(e.GetPageSize().Width);
                maxY = System.Math.Abs(e.GetPageSize().Height);
                return false;
            }
            break;
        }
        // Walk comes after Include. A record's own bounds are therefore measured with the context
        // as the walker left it after the earlier records.
        walker.Walk(session.GetTransport());
        return true;
    }
    /// <summary>
    /// Both the context origin and the new position are included, so the box spans the segment from
    /// one to the other.
    /// </summary>
    private void Include(PositionHolder2 d) {
        this.Include(GetContext().GetOrigin());
        this.Include(d.GetPosition());
    }
    /// <summary>
    /// The text position and shaped run go to the shared text overload with no brush and the flag
    /// false.
    /// </summary>
    private void Include(acf d) {
        this.Include(d.cqmx(), d.cqmx(GetContext().fkjo, GetContext().GetFontInfo().evpa(GetContext().fkjo), (float)GetContext().GetIndex(), GetLocator().Locate().acmn(), GetLocator().Locate().acmm().GetMetrics()), (Brush4)null, false);
    }
    private void Include(eru d) {
        Brush4 e = null;
        // A brush is built only when bawj is true. The last argument is true only when bawg is
        // non-null.
        if (d.bawj()) {
            e = Brush4.cmcr(d.bawd());
        }
        this.Include(d.cqmx(), d.cqmx(GetContext().fkjo, GetContext().GetFontInfo().evpa(GetContext().fkjo), (float)GetContext().GetIndex(), GetLocator().Locate().acmn(), GetLocator().Locate().acmm().GetMetrics()), e, d.bawg() != null);
    }
    /// <summary>
    /// While the context reports IsVisible, its origin replaces the given point. The layout's
    /// corners are added with a zero margin and without the glyph transform, because they are
    /// passed straight to the raw-point overload.
    /// </summary>
    private void Include(System.Drawing.PointF d, ShapedRun e, Brush4 x, bool y) {
        System.Drawing.PointF i = d;
        if (GetContext().IsVisible()) {
            i = GetContext().GetOrigin();
        }
        TextPortionLayout n = TextPortionLayout.Create(GetLocator(), e, i, y, x);
        this.Include(n.GetCorners(), 0f);
    }
    /// <summary>
    /// Adds points as given, with a fixed margin and no transform.
    /// </summary>
    private void Include(System.Drawing.PointF[] d, float e) {
        foreach (System.Drawing.PointF i in d) {
            this.Include(i, e);
        }
    }
    private void Include(ley d) {
        this.Include(d.cnsz());
    }
    private void Include(Brush4 d) {
        this.Include(BrushBounds.dwxl(d));
    }
    /// <summary>
    /// Looks up path data by index through the locator and includes its bounds.
    /// </summary>
    private void Include(int d) {
        PathData e = (PathData)(object)GetLocator().Open().bcsx(d);
        this.Include(e.GetBounds());
    }
    /// <summary>
    /// Only the top-left and bottom-right corners are built, and both go through the transformed
    /// array overload.
    /// </summary>
    private void Include(System.Drawing.RectangleF d) {
        this.Include(new System.Drawing.PointF[]{new System.Drawing.PointF(d.X, d.Y), new System.Drawing.PointF(d.X + d.Width, d.Y + d.Height)});
    }
    /// <summary>
    /// Half the stroke width pads each side, so the box grows by the full width in total. Example:
    /// width 4 turns point (10,10) into the range 8..12 on both axes. With no brush the padding is
    /// 0.
    /// </summary>
    private float GetHalfStrokeWidth() {
        StrokeStyle d = GetContext().GetBrush();
        if (d == null) {
            return 0f;
        }
        return d.eiai() / 2f;
    }
    /// <summary>
    /// A single point is wrapped in a one-element array because amiu takes an array. The
    /// transformed value is read back from e[0] before padding.
    /// </summary>
    private void Include(System.Drawing.PointF d) {
        System.Drawing.PointF[] e = new System.Drawing.PointF[1];
        e[0] = d;
        GetContext().GetGlyphs().amiu(e);
        d = e[0];
        this.Include(d, GetHalfStrokeWidth());
    }
    /// <summary>
    /// The padding is read before the transform. The caller's own array goes to amiu, so whatever
    /// amiu changes ends up in that array.
    /// </summary>
    private void Include(System.Drawing.PointF[] d) {
        float e = GetHalfStrokeWidth();
        GetContext().GetGlyphs().amiu(d);
        foreach (System.Drawing.PointF i in d) {
            this.Include(i, e);
        }
    }
    /// <summary>
    /// Each sub-array is transformed and padded on its own.
    /// </summary>
    private void Include(System.Drawing.PointF[][] d) {
        foreach (System.Drawing.PointF[] x in d) {
            this.Include(x);
        }
    }
    /// <summary>
    /// Every overload ends here. Example: a box of (0,0)–(5,5) with point (7,-1) and margin 1
    /// becomes (0,-2)–(8,5).
    /// </summary>
    private void Include(System.Drawing.PointF d, float e) {
        minX = System.Math.Min(minX, d.X - e);
        minY = System.Math.Min(minY, d.Y - e);
        maxX = System.Math.Max(maxX, d.X + e);
        maxY = System.Math.Max(maxY, d.Y + e);
    }
    /// <summary>
    /// The walker is both the resource locator and, through Load, the source of the current layout
    /// context.
    /// </summary>
    private IResourceLocator GetLocator() {
        return walker;
    }
    private LayoutContext6 GetContext() {
        return GetLocator().Load();
    }
    private RecordReader3 GetReader() {
        return session.GetTransport();
    }
    private sealed class EmptyLayoutContext : ILayoutContext {
        private EmptyLayoutContext() {
        }
        public static readonly ContentBoundsVisitor.EmptyLayoutContext Instance = new ContentBoundsVisitor.EmptyLayoutContext();
    }
}
/// <summary>
/// Wraps a fixed array of Vector3 values. Equality is handed to EquatableBase.
/// </summary>
internal sealed class Vector3Collection : EquatableBase, System.IEquatable<Vector3Collection> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Numerics.Vector3[] vectors;
    public Vector3Collection(System.Numerics.Vector3[] d) : this(d, (ValueFlags)0u) {
    }
    public Vector3Collection(System.Numerics.Vector3[] d, ValueFlags e) : base((ValueKind2)1482250784u, e) {
        // A null array throws ArgumentNullException. The array is stored without copying.
        vectors = d ?? throw new System.ArgumentNullException(StringTable.cgza(1246194458));
    }
    /// <summary>
    /// Returns the stored array itself, so a caller that writes to it changes this collection.
    /// </summary>
    public System.Numerics.Vector3[] GetVectors() {
        return vectors;
    }
    public bool Equals(Vector3Collection d) {
        return ((EquatableBase)this).Equals((EquatableBase)d);
    }
}
internal static class LayoutResolver {
    /// <summary>
    /// A CultureOption becomes a NameHolder carrying its enam text, and a NodeGroup is resolved to
    /// an indexed node. Any other item gives null.
    /// </summary>
    internal static OverlayLayer ConvertToNode(ByteItem d, EntryCollection e) {
        CultureOption x = (object)d as CultureOption;
        if (x != null) {
            NameHolder i = new NameHolder();
            i.Name(x.enam());
            return i;
        }
        NodeGroup n = (object)d as NodeGroup;
        if (n != null) {
            return ResolveLinkItem(n, e);
        }
        return null;
    }
    /// <summary>
    /// A NameHolder is looked up by name in the map. Anything else is returned if it is a Node3,
    /// otherwise null.
    /// </summary>
    internal static Node3 ResolveNode(OverlayLayer d, NamedResourceMap e) {
        NameHolder x = (object)d as NameHolder;
        if (x != null) {
            return e[x.Name()];
        }
        return (object)d as Node3;
    }
    /// <summary>
    /// A negative entry index means the group gives no target, so null is returned before any
    /// offset is read.
    /// </summary>
    internal static Node3 ResolveLinkItem(NodeGroup d, EntryCollection e) {
        int x = GetEntryIndex(d, e);
        if (x < 0) {
            return null;
        }
        System.Drawing.PointF i = GetOffset(d);
        return new Node3(x, i);
    }
    /// <summary>
    /// The first child must be a ContentPart, whose index comes from cmtz. A null group, no
    /// children or another type gives -1.
    /// </summary>
    private static int GetEntryIndex(NodeGroup d, EntryCollection e) {
        if (d != null) {
            if (d.GetChildrenView().GetLength() > 0) {
                ContentPart n = (object)d.GetChildrenView()[0] as ContentPart;
                if (n != null) {
                    return e.cmtz(n);
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Needs more than two children. Child 1 is a name that picks which later numeric children fill
    /// x and y, and each coordinate stays 0 when its child is missing or not an IMatrixElement. The
    /// first branch takes x from child 2 and y from child 3 if present; the second takes x from
    /// child 2 and y from child 5; the third sets only y and the fourth only x, both from child 2.
    /// </summary>
    private static System.Drawing.PointF GetOffset(NodeGroup d) {
        double x = 0d;
        double i = 0d;
        ReadOnlyBuffer<ByteItem> j = d.GetChildrenView();
        if (j.GetLength() > 2) {
            ErrorMessage n = (object)d.GetChildrenView()[1] as ErrorMessage;
            if (n != null) {
                string e = n.enam();
                if (e == StringTable.cgza(1246907488)) {
                    x = ((object)d.GetChildrenView()[2] as IMatrixElement)?.boys() ?? 0d;
                    if (d.GetChildrenView().GetLength() > 3) {
                        IMatrixElement y = (object)d.GetChildrenView()[3] as IMatrixElement;
                        if (y != null) {
                            i = y.boys();
                        }
                    }
                } else if (e == StringTable.cgza(1246907486)) {
                    x = ((object)d.GetChildrenView()[2] as IMatrixElement)?.boys() ?? 0d;
                    i = (d.GetChildrenView().GetLength() > 5 ? (object)d.GetChildrenView()[5] as IMatrixElement : null)?.boys() ?? 0d;
                } else if (e == StringTable.cgza(1246907467) || e == StringTable.cgza(1246907456)) {
                    if (d.GetChildrenView().GetLength() > 2) {
                        IMatrixElement o = (object)d.GetChildrenView()[2] as IMatrixElement;
                        if (o != null) {
                            i = o.boys();
                        }
                    }
                } else if (e == StringTable.cgza(1246907452) || e == StringTable.cgza(1246907433)) {
                    if (d.GetChildrenView().GetLength() > 2) {
                        IMatrixElement s = (object)d.GetChildrenView()[2] as IMatrixElement;
                        if (s != null) {
                            x = s.boys();
                        }
                    }
                }
            }
        }
        // The doubles are narrowed to float for PointF.
        return new System.Drawing.PointF(System.Convert.ToSingle(x), System.Convert.ToSingle(i));
    }
}
internal static class Logger2 {
    /// <summary>
    /// One writer is shared by the whole process. SetProvider stores any value, null included, with
    /// no check, and GetProvider returns it as is.
    /// </summary>
    private static ILogWriter provider;
    static Logger2() {
        provider = new dkk();
    }
    public static void SetProvider(ILogWriter d) {
        provider = d;
    }
    public static ILogWriter GetProvider() {
        return provider;
    }
}
internal sealed class MarkupWriter : ElementWriter4 {
    /// <summary>
    /// UTF8Encoding(false) writes no byte-order mark. The second constructor writes to the stream
    /// of the given part.
    /// </summary>
    internal MarkupWriter(System.IO.Stream d, bool e) : base(d, new System.Text.UTF8Encoding(false), e, false) {
    }
    internal MarkupWriter(EmbeddedPart d, bool e) : base(d.GetStream(), new System.Text.UTF8Encoding(false), e, false) {
    }
    /// <summary>
    /// Each root writer opens an element with brdm and then adds an attribute set. The extended set
    /// contains the common set, which in turn contains the base set.
    /// </summary>
    internal void WriteDocumentProperties(OdtWriter d) {
        brdm(StringTable.cgza(1247755575));
        WriteExtendedAttributes(d);
    }
    internal void WriteCoreDocument(OdtWriter d) {
        brdm(StringTable.cgza(1247330800));
        WriteExtendedAttributes(d);
    }
    internal void WriteSettingsPart(OdtWriter d) {
        brdm(StringTable.cgza(1247330771));
        WriteCommonAttributes(d);
    }
    /// <summary>
    /// Writes only the base attributes plus one fixed pair.
    /// </summary>
    internal void WriteFullSettings(OdtWriter d) {
        brdm(StringTable.cgza(1247330744));
        WriteBaseAttributes(d);
        brdp(StringTable.cgza(1247330713), StringTable.cgza(1247330702));
    }
    /// <summary>
    /// The third attribute is written only when the title is neither null nor empty.
    /// </summary>
    internal void WriteTitleElement(string d) {
        brdm(StringTable.cgza(1247330647));
        brdp(StringTable.cgza(1247330623), StringTable.cgza(1247330594));
        if (!string.IsNullOrEmpty(d)) {
            brdp(StringTable.cgza(1247330537), d);
        }
    }
    /// <summary>
    /// The last pair is written only when the OdtWriter asks for flat export.
    /// </summary>
    private void WriteExtendedAttributes(OdtWriter d) {
        WriteCommonAttributes(d);
        brdp(StringTable.cgza(1247330514), StringTable.cgza(1247330496));
        brdp(StringTable.cgza(1247330442), StringTable.cgza(1247330425));
        brdp(StringTable.cgza(1247330380), StringTable.cgza(1247330354));
        brdp(StringTable.cgza(1247330308), StringTable.cgza(1247332331));
        brdp(StringTable.cgza(1247332275), StringTable.cgza(1247332268));
        brdp(StringTable.cgza(1247332194), StringTable.cgza(1247332183));
        brdp(StringTable.cgza(1247332125), StringTable.cgza(1247332109));
        brdp(StringTable.cgza(1247332046), StringTable.cgza(1247332028));
        brdp(StringTable.cgza(1247331974), StringTable.cgza(1247331957));
        brdp(StringTable.cgza(1247331896), StringTable.cgza(1247685661));
        brdp(StringTable.cgza(1247331887), StringTable.cgza(1247331870));
        brdp(StringTable.cgza(1247331809), StringTable.cgza(1247331798));
        brdp(StringTable.cgza(1247331743), StringTable.cgza(1247331726));
        brdp(StringTable.cgza(1247331686), StringTable.cgza(1247331669));
        brdp(StringTable.cgza(1247331631), StringTable.cgza(1247331615));
        if (d.ShouldExportFlat()) {
            brdp(StringTable.cgza(1247331575), StringTable.cgza(1247331557));
        }
    }
    private void WriteCommonAttributes(OdtWriter d) {
        WriteBaseAttributes(d);
        brdp(StringTable.cgza(1247107723), StringTable.cgza(1247107716));
        brdp(StringTable.cgza(1247331474), StringTable.cgza(1247331457));
    }
    /// <summary>
    /// The first value comes from the writer's schema version; the other pairs are fixed.
    /// </summary>
    private void WriteBaseAttributes(OdtWriter d) {
        brdp(StringTable.cgza(1247331412), d.GetSchemaVersion());
        brdp(StringTable.cgza(1247331391), StringTable.cgza(1247331372));
        brdp(StringTable.cgza(1247210514), StringTable.cgza(1247210496));
        brdp(StringTable.cgza(1247329269), StringTable.cgza(1247329253));
    }
    internal void WriteTextRun(string d) {
        brdr(string.Format(StringTable.cgza(1247329213), (object)d));
    }
    internal void WriteEscapedText(string d) {
        brdr(string.Format(StringTable.cgza(1247790040), (object)d));
    }
    /// <summary>
    /// A null value writes nothing. Otherwise every occurrence of one fixed substring is removed
    /// from the value before it is formatted.
    /// </summary>
    internal void WriteNamedValue(string d, string e) {
        if (e != null) {
            brdt(string.Format(StringTable.cgza(1247329193), (object)d, (object)e.Replace(StringTable.cgza(1247037905), string.Empty)));
        }
    }
    /// <summary>
    /// The trailing text is written even when the value is null and the pair was skipped.
    /// </summary>
    internal void WriteNamedValueLine(string d, string e) {
        WriteNamedValue(d, e);
        brdr(StringTable.cgza(1247037665));
    }
    /// <summary>
    /// As with the line variant, the trailing text is written whether or not the pair was.
    /// </summary>
    internal void WriteNamedValueBreak(string d, string e) {
        WriteNamedValue(d, e);
        brdr(StringTable.cgza(1246938240));
    }
    /// <summary>
    /// The escaped name is always written. The decoded form is added as a second attribute only
    /// when it differs from the escaped one.
    /// </summary>
    internal void WriteLinkTarget(string d) {
        string e = WordValueConverter.EscapeInvalidNameChars(d);
        string x = WordValueConverter.DecodeEscapedChars(d);
        eycp(StringTable.cgza(1247329176), e);
        if (x != e) {
            eycp(StringTable.cgza(1247329167), x);
        }
    }
}
internal sealed class NullVisitor3 : ApplierBase {
    public NullVisitor3() {
    }
    public static readonly NullVisitor3 Instance = new NullVisitor3();
    /// <summary>
    /// Removes one value from the decode state and discards it. The shared Instance is used since
    /// the class holds no state.
    /// </summary>
    public override void Execute(DecodeState d) {
        d.PopValue();
    }
}
