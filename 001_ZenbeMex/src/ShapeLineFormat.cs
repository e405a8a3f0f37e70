/// <summary>
/// Keeps a shape's line settings as keyed entries in a layered attribute store and turns them into
/// a StrokeStyle. The settings are fill, width, compound style, caps, join, dash, arrows, alignment
/// and tag. Typed accessors read through GetValue, while Equals, GetHashCode and the own-value
/// checks use Peek and ContainsKey. A new instance is backed by the shared defaults, and
/// CreateStroke swaps that backing for the owner's effective line format through CopyFrom. Setters
/// that change part of a fill or an arrow first give this instance its own copy through
/// EnsureOwnFill or EnsureOwnArrow.
/// </summary>
internal sealed class ShapeLineFormat : BaseEntity, IFormatHolder, IShapeLine {
    /// <summary>
    /// Each attribute lives here, keyed by the int value of ShapeKind4. Clone replaces this store
    /// on the copy, and CopyFrom swaps its provider.
    /// </summary>
    private IAttributeStore2 store = new LayeredValueStore();
    internal ShapeLineFormat() {
        // The provider starts as the shared DefaultsChain, which wraps the DefaultsProvider store.
        store.SetProvider(DefaultsChain);
    }
    /// <summary>
    /// The compound arrays read as start and end pairs of offsets across the line width, from 0 to
    /// 1. Double draws the bands 0 to 1/3 and 2/3 to 1, ThickThin draws 0 to 0.6 and 0.8 to 1,
    /// ThinThick draws 0 to 0.2 and 0.4 to 1, Triple draws three bands and Single draws one full
    /// band.
    /// </summary>
    private static readonly float[] DoubleCompound = new float[]{0f, 0.33333334f, 0.6666667f, 1f};
    private static readonly float[] SingleCompound = new float[]{0f, 1f};
    private static readonly float[] ThickThinCompound = new float[]{0f, 0.6f, 0.8f, 1f};
    private static readonly float[] ThinThickCompound = new float[]{0f, 0.2f, 0.4f, 1f};
    private static readonly float[] TripleCompound = new float[]{0f, 0.16666667f, 0.33333334f, 0.6666667f, 0.8333333f, 1f};
    /// <summary>
    /// The floor that ResolveWidth applies when hairlines are not allowed; it is in the same raw
    /// units as RawWidth.
    /// </summary>
    private static readonly double MinWidth = UnitConverter4.PointsToEmu(0.14);
    private static readonly IBuilderChain DefaultsChain = new AttributeStoreWrapper((IAttributeStore2)DefaultsProvider.Instance());
    /// <summary>
    /// Asks the owner of bounds for its effective line format, gives that format's fill this fill's
    /// owner, and makes it this instance's provider layer. Returns null when the resolved brush is
    /// empty. Otherwise it applies width, compound style, caps, alignment, join, dash and arrows in
    /// that order, and sets the outline to the width in points.
    /// </summary>
    public StrokeStyle CreateStroke(IBoundsSource bounds, bool allowHairline) {
        ShapeLineFormat effective = bounds.GetOwner().GetLineFormat(bounds);
        effective.Format().Owner(Format().Owner());
        // CopyFrom has to run before ResolveBrush and ResolveWidth, which read this instance after
        // the new provider is in place.
        this.CopyFrom(effective);
        AnchorResult brush = this.ResolveBrush(bounds, effective);
        if (brush.IsEmpty()) {
            return null;
        }
        double width = this.ResolveWidth(effective, allowHairline);
        StrokeStyle stroke = new StrokeStyle(brush, (float)width);
        ApplyLineStyle(stroke);
        ApplyCaps(stroke);
        this.ApplyAlignment(stroke);
        ApplyJoin(stroke);
        DashFormat().ApplyTo(stroke);
        stroke.Outline().Set((float)UnitConverter4.EmuToPoints(width));
        if (StartArrow() != null) {
            StartArrow().ApplyTo(stroke);
        }
        if (EndArrow() != null) {
            EndArrow().ApplyTo(stroke);
        }
        return stroke;
    }
    /// <summary>
    /// The copy starts from a cloned store. Each of fill, dash, start arrow, end arrow and tag that
    /// is stored here is then set again from Copy, Clone or CloneTag, so the copy holds new objects
    /// for those entries.
    /// </summary>
    public ShapeLineFormat Clone() {
        ShapeLineFormat copy = new ShapeLineFormat();
        if (store != null) {
            copy.store = store.CloneScope();
        }
        if (HasProperty(ShapeKind4.Fill)) {
            copy.Format(Format().Copy());
        }
        if (HasProperty(ShapeKind4.DashFormat)) {
            copy.DashFormat(DashFormat().Clone());
        }
        if (HasProperty(ShapeKind4.StartArrow)) {
            copy.StartArrow((ArrowHead)StartArrow().Clone());
        }
        if (HasProperty(ShapeKind4.EndArrow)) {
            copy.EndArrow((ArrowTail)EndArrow().Clone());
        }
        if (HasProperty(ShapeKind4.Tag)) {
            copy.Tag(this.CloneTag());
        }
        return copy;
    }
    /// <summary>
    /// Two formats are equal only if they are the same type and the Peek values for every
    /// ShapeKind4 match by object.Equals. The loop stops at the first mismatch.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == this) {
            return true;
        }
        if (!ArgumentGuard.SameType(this, obj)) {
            return false;
        }
        bool equal;
        ShapeLineFormat other = (ShapeLineFormat)obj;
        equal = true;
        foreach (ShapeKind4 kind in (ShapeKind4[])System.Enum.GetValues(typeof(ShapeKind4))) {
            object mine = this.GetProperty(kind);
            object theirs = other.GetProperty(kind);
            equal &= object.Equals(mine, theirs);
            if (!equal) {
                break;
            }
        }
        return equal;
    }
    /// <summary>
    /// XORs the hash of each non-null Peek value. Equal formats have equal values for every kind,
    /// so they get equal hashes, and a missing value adds nothing.
    /// </summary>
    public override int GetHashCode() {
        int hash = 0;
        foreach (ShapeKind4 kind in (ShapeKind4[])System.Enum.GetValues(typeof(ShapeKind4))) {
            object value = this.GetProperty(kind);
            if (value != null) {
                hash ^= value.GetHashCode();
            }
        }
        return hash;
    }
    public void Accept(ColorSource source) {
        if (Format() != null) {
            Format().Accept(source);
        }
    }
    internal object GetProperty(ShapeKind4 kind) {
        return store.Peek((int)kind);
    }
    internal bool HasProperty(ShapeKind4 kind) {
        return store.ContainsKey((int)kind);
    }
    /// <summary>
    /// Clears the owner of the fill held by the old provider's store before the switch. Then
    /// source's store, wrapped, becomes the provider.
    /// </summary>
    internal void CopyFrom(ShapeLineFormat source) {
        IAttributeStore2 previous = store.GetProvider().Build();
        if (previous != null) {
            FillFormat2 fill = previous.GetValue((int)ShapeKind4.Fill) as FillFormat2;
            if (fill != null) {
                fill.Owner(null);
            }
        }
        store.SetProvider(new AttributeStoreWrapper(source.store));
    }
    private void SetAttribute(ShapeKind4 kind, object value) {
        store.SetValue((int)kind, value);
    }
    private object GetAttribute(ShapeKind4 kind) {
        return store.GetValue((int)kind);
    }
    internal void ClearProperty(ShapeKind4 kind) {
        store.Remove((int)kind);
    }
    /// <summary>
    /// Used only when no fill is stored here. It creates an empty fill of the same kind as the
    /// resolved one, and solid also covers unknown kinds. It reports the line growing from 0 to its
    /// current width, then gives the new fill the old fill's owner before storing it.
    /// </summary>
    private void EnsureOwnFill() {
        if (this.GetProperty(ShapeKind4.Fill) == null) {
            TextRunKind kind = Format().FillKind();
            FillFormat2 fill;
            switch (kind) {
            case TextRunKind.Solid:
                fill = new FormulaNode();
                break;
            case TextRunKind.Pattern:
                fill = new PatternShading();
                break;
            case TextRunKind.Image:
                fill = new ChildNode4();
                break;
            case TextRunKind.Gradient:
                fill = new TableNode2();
                break;
            default:
                fill = new FormulaNode();
                break;
            }
            // ResizeShape runs while no fill is stored here yet, and its image-shape condition
            // depends on that.
            this.ResizeShape(0d, UnitConverter4.EmuToPoints(RawWidth()));
            fill.Owner(Format().Owner());
            Format(fill);
        }
    }
    private void ApplyAlignment(StrokeStyle stroke) {
        stroke.SetAlignment(CenterAligned() ? System.Drawing.Drawing2D.PenAlignment.Inset : System.Drawing.Drawing2D.PenAlignment.Center);
    }
    private void ApplyJoin(StrokeStyle stroke) {
        stroke.SetLineJoin(LineJoinConverter.ToLineJoin(JoinStyle()));
        // The miter limit goes to the stroke only when it is stored on this instance; otherwise
        // the stroke is not given one.
        if (HasProperty(ShapeKind4.MiterLimit)) {
            stroke.SetMiterLimit((float)MiterLimit());
        }
    }
    /// <summary>
    /// The fill is looked up in this order: this instance's resolved fill, then fallback's, then a
    /// new DefaultListLevel. That fill's GetDefaultValue for bounds becomes the brush.
    /// </summary>
    private AnchorResult ResolveBrush(IBoundsSource bounds, ShapeLineFormat fallback) {
        FillFormat2 fill = Format();
        if (fill == null && fallback != null) {
            fill = fallback.Format();
        }
        if (fill == null) {
            fill = new DefaultListLevel();
        }
        return fill.GetDefaultValue(bounds);
    }
    /// <summary>
    /// With no width stored here, the width is fallback's own width if it has one, else 9525;
    /// otherwise it is this instance's width. Unless hairlines are allowed, anything below MinWidth
    /// is raised to it, so a stored 0 becomes MinWidth.
    /// </summary>
    private double ResolveWidth(ShapeLineFormat fallback, bool allowHairline) {
        double fallbackWidth = fallback.HasWidth() ? fallback.RawWidth() : 9525d;
        double width = fallback != null && !HasWidth() ? fallbackWidth : RawWidth();
        if (!allowHairline && width < MinWidth) {
            width = MinWidth;
        }
        return width;
    }
    /// <summary>
    /// Both line ends get the same cap. DashCap has no square value, so square caps get flat dash
    /// caps. Any other EndCap value throws before the outline is touched.
    /// </summary>
    private void ApplyCaps(StrokeStyle stroke) {
        switch (CapStyle()) {
        case ZenbeMex.Drawing.EndCap.Square:
            stroke.SetStartCap(System.Drawing.Drawing2D.LineCap.Square);
            stroke.SetEndCap(System.Drawing.Drawing2D.LineCap.Square);
            stroke.SetDashCap(System.Drawing.Drawing2D.DashCap.Flat);
            break;
        case ZenbeMex.Drawing.EndCap.Flat:
            stroke.SetStartCap(System.Drawing.Drawing2D.LineCap.Flat);
            stroke.SetEndCap(System.Drawing.Drawing2D.LineCap.Flat);
            stroke.SetDashCap(System.Drawing.Drawing2D.DashCap.Flat);
            break;
        case ZenbeMex.Drawing.EndCap.Round:
            stroke.SetStartCap(System.Drawing.Drawing2D.LineCap.Round);
            stroke.SetEndCap(System.Drawing.Drawing2D.LineCap.Round);
            stroke.SetDashCap(System.Drawing.Drawing2D.DashCap.Round);
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        // ToCapKind accepts the same three values that the switch above lets through.
        stroke.Outline().Set(ToCapKind(CapStyle()));
    }
    private static CapKind ToCapKind(ZenbeMex.Drawing.EndCap cap) {
        switch (cap) {
        case ZenbeMex.Drawing.EndCap.Flat:
            return CapKind.Flat;
        case ZenbeMex.Drawing.EndCap.Round:
            return CapKind.Round;
        case ZenbeMex.Drawing.EndCap.Square:
            return CapKind.Square;
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247248827));
        }
    }
    /// <summary>
    /// Any ShapeLineStyle outside the five handled values throws ArgumentOutOfRangeException.
    /// </summary>
    private void ApplyLineStyle(StrokeStyle stroke) {
        switch (RawLineStyle()) {
        case ZenbeMex.Drawing.ShapeLineStyle.Single:
            stroke.SetCompoundArray(SingleCompound);
            return;
        case ZenbeMex.Drawing.ShapeLineStyle.Double:
            stroke.SetCompoundArray(DoubleCompound);
            return;
        case ZenbeMex.Drawing.ShapeLineStyle.ThickThin:
            stroke.SetCompoundArray(ThickThinCompound);
            return;
        case ZenbeMex.Drawing.ShapeLineStyle.ThinThick:
            stroke.SetCompoundArray(ThinThickCompound);
            return;
        case ZenbeMex.Drawing.ShapeLineStyle.Triple:
            stroke.SetCompoundArray(TripleCompound);
            return;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
    }
    /// <summary>
    /// The line is invisible only when a fill exists and its kind is None; a null fill counts as
    /// visible.
    /// </summary>
    public bool Visible() {
        if (Format() != null && Format().FillKind() == TextRunKind.None) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The owner is captured first because both branches can change the fill. Showing removes a
    /// None fill stored here, so the resolved fill applies again and is given the owner; a line
    /// that is already visible is left alone. Hiding shrinks the geometry from the current width to
    /// 0 when a visible fill was in place, then stores a new DefaultListLevel with the old owner.
    /// </summary>
    public void Visible(bool value) {
        StrokeSource owner = Format() != null ? Format().Owner() : null;
        if (value) {
            if (Format() != null && Format().FillKind() == TextRunKind.None) {
                store.Remove((int)ShapeKind4.Fill);
                if (Format() != null) {
                    Format().Owner(owner);
                    return;
                }
            }
        } else {
            if (Format() != null && Format().FillKind() != TextRunKind.None) {
                this.ResizeShape(UnitConverter4.EmuToPoints(RawWidth()), 0d);
            }
            Format(new DefaultListLevel());
            Format().Owner(owner);
        }
    }
    public double Width() {
        return UnitConverter4.EmuToPoints(RawWidth());
    }
    /// <summary>
    /// A negative width throws. While the line is visible, the geometry is adjusted from the old
    /// width, read from RawWidth, to the new one before the new raw width is stored. For example,
    /// going from 1 to 3 points calls ResizeShape(1, 3).
    /// </summary>
    public void Width(double value) {
        if (value < 0d) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247248816));
        }
        if (Visible()) {
            this.ResizeShape(UnitConverter4.EmuToPoints(RawWidth()), value);
        }
        this.RawWidth(UnitConverter4.PointsToEmu(value));
    }
    /// <summary>
    /// Does nothing without a fill or when the fill's owner is not a Shape. Otherwise the geometry
    /// is adjusted unless all three of these hold: no fill is stored here, the resolved fill is not
    /// the exact object held by DefaultsProvider, and the shape is an image.
    /// </summary>
    internal void ResizeShape(double oldWidth, double newWidth) {
        if (Format() == null) {
            return;
        }
        ZenbeMex.Drawing.Shape shape = Format().Owner() as ZenbeMex.Drawing.Shape;
        if (shape == null) {
            return;
        }
        DefaultListLevel defaultFill = (DefaultListLevel)DefaultsProvider.Instance().Peek((int)ShapeKind4.Fill);
        if (!(this.GetProperty(ShapeKind4.Fill) == null && !ReferenceEquals(Format(), defaultFill)) || !shape.IsImage) {
            ShapeGeometry2.AdjustForLineWidth(shape, oldWidth, newWidth);
        }
    }
    public ColorValue Pattern() {
        return Format().ForeColor();
    }
    /// <summary>
    /// EnsureOwnFill runs first, so the color is written to a fill stored in this instance.
    /// </summary>
    public void Pattern(ColorValue color) {
        this.EnsureOwnFill();
        Format().ForeColor(color);
    }
    public ColorValue StartStyle() {
        return Format().BackColor();
    }
    public ColorValue EndStyle() {
        return Format().ShadingColor();
    }
    /// <summary>
    /// An own fill is created even when the color is then dropped, which happens for every kind
    /// other than pattern and gradient.
    /// </summary>
    public void StartStyle(ColorValue color) {
        this.EnsureOwnFill();
        if (Format().FillKind() == TextRunKind.Pattern || Format().FillKind() == TextRunKind.Gradient) {
            Format().BackColor(color);
        }
    }
    /// <summary>
    /// Only a dash format of kind Dash, cast to DashStyleStroke, carries a style; any other dash
    /// format reports Solid.
    /// </summary>
    public ZenbeMex.Drawing.DashStyle DashStyle() {
        if (DashFormat().GetKind() == FillType.Dash) {
            return ((DashStyleStroke)DashFormat()).GetDashStyle();
        }
        return ZenbeMex.Drawing.DashStyle.Solid;
    }
    /// <summary>
    /// Whatever the first branch does, the method ends by storing a new DashStyleStroke with the
    /// style as this instance's dash format.
    /// </summary>
    public void DashStyle(ZenbeMex.Drawing.DashStyle style) {
        if (HasProperty(ShapeKind4.DashFormat) && DashFormat().GetKind() == FillType.Dash) {
            ((DashStyleStroke)DashFormat()).SetDashStyle(style);
        }
        DashStyleStroke dash = new DashStyleStroke();
        dash.SetDashStyle(style);
        this.DashFormat(dash);
    }
    public ZenbeMex.Drawing.JoinStyle JoinStyle() {
        return RawJoinStyle();
    }
    public void JoinStyle(ZenbeMex.Drawing.JoinStyle style) {
        this.RawJoinStyle(style);
    }
    public ZenbeMex.Drawing.EndCap EndCap() {
        return CapStyle();
    }
    public void EndCap(ZenbeMex.Drawing.EndCap cap) {
        CapStyle(cap);
    }
    public ZenbeMex.Drawing.ShapeLineStyle LineStyle() {
        return RawLineStyle();
    }
    public void LineStyle(ZenbeMex.Drawing.ShapeLineStyle style) {
        this.RawLineStyle(style);
    }
    public ZenbeMex.Drawing.ArrowType StartArrowType() {
        return StartArrow().GetArrowType();
    }
    /// <summary>
    /// Each arrow setter calls EnsureOwnArrow first, so the change lands on an arrow stored here.
    /// The arrow getters need an arrow to resolve.
    /// </summary>
    public void StartArrowType(ZenbeMex.Drawing.ArrowType type) {
        EnsureOwnArrow(ShapeKind4.StartArrow);
        StartArrow().Set(type);
    }
    public ZenbeMex.Drawing.ArrowWidth StartArrowWidth() {
        return StartArrow().GetArrowWidth();
    }
    public void StartArrowWidth(ZenbeMex.Drawing.ArrowWidth width) {
        EnsureOwnArrow(ShapeKind4.StartArrow);
        StartArrow().Set(width);
    }
    public ZenbeMex.Drawing.ArrowLength StartArrowLength() {
        return StartArrow().GetArrowLength();
    }
    public void StartArrowLength(ZenbeMex.Drawing.ArrowLength length) {
        EnsureOwnArrow(ShapeKind4.StartArrow);
        StartArrow().Set(length);
    }
    public ZenbeMex.Drawing.ArrowType EndArrowType() {
        return EndArrow().GetArrowType();
    }
    public void EndArrowType(ZenbeMex.Drawing.ArrowType type) {
        EnsureOwnArrow(ShapeKind4.EndArrow);
        EndArrow().Set(type);
    }
    public ZenbeMex.Drawing.ArrowWidth EndArrowWidth() {
        return EndArrow().GetArrowWidth();
    }
    public void EndArrowWidth(ZenbeMex.Drawing.ArrowWidth width) {
        EnsureOwnArrow(ShapeKind4.EndArrow);
        EndArrow().Set(width);
    }
    public ZenbeMex.Drawing.ArrowLength EndArrowLength() {
        return EndArrow().GetArrowLength();
    }
    public void EndArrowLength(ZenbeMex.Drawing.ArrowLength length) {
        EnsureOwnArrow(ShapeKind4.EndArrow);
        EndArrow().Set(length);
    }
    /// <summary>
    /// Clones the resolved arrow into this store only when none is stored here yet. Any kind other
    /// than the two arrows is ignored.
    /// </summary>
    private void EnsureOwnArrow(ShapeKind4 kind) {
        if (!HasProperty(kind)) {
            switch (kind) {
            case ShapeKind4.StartArrow:
                this.StartArrow((ArrowHead)StartArrow().Clone());
                return;
            case ShapeKind4.EndArrow:
                this.EndArrow((ArrowTail)EndArrow().Clone());
                return;
            }
        }
    }
    public double Opacity() {
        return Format().Opacity();
    }
    /// <summary>
    /// Values outside 0 to 1 throw. With an empty fore color, the fill first takes the line color
    /// from the style reference of the parent sink's owner. The cast requires ParentSink to return
    /// a ChildSink.
    /// </summary>
    public void Opacity(double value) {
        if (value < 0d || value > 1d) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247248813));
        }
        this.EnsureOwnFill();
        if (Format().ForeColor() == ColorValue.Empty) {
            ZenbeMex.Drawing.Shape shape = Format().Owner() as ZenbeMex.Drawing.Shape;
            if (shape != null) {
                ChildSink sink = (ChildSink)shape.ParentSink();
                if (sink.Owner() != null) {
                    Format().ApplyForeFormat(sink.Owner().StyleReference().LineColor());
                }
            }
        }
        Format().Opacity(value);
    }
    public byte[] Data() {
        return Format().ImageData;
    }
    /// <summary>
    /// Pattern fills map to Pattern, and image fills map to Tiled or Custom by their builder type.
    /// Every other kind, gradient and none included, maps to Solid. The cast relies on image fills
    /// being ChildNode4, which is the type EnsureOwnFill and the Kind setter create.
    /// </summary>
    public CommentKind Kind() {
        switch (Format().FillKind()) {
        case TextRunKind.Pattern:
            return CommentKind.Pattern;
        case TextRunKind.Image:
            if (((ChildNode4)Format()).GetBuilder() is TiledImageFill) {
                return CommentKind.Tiled;
            }
            return CommentKind.Custom;
        }
        return CommentKind.Solid;
    }
    /// <summary>
    /// Always stores a new fill of the matching type. Custom and Tiled differ only in the builder
    /// set on the ChildNode4, and unknown kinds get a solid fill.
    /// </summary>
    public void Kind(CommentKind kind) {
        FillFormat2 fill;
        switch (kind) {
        case CommentKind.Pattern:
            fill = new PatternShading();
            break;
        case CommentKind.Custom:
            fill = new ChildNode4();
            ((ChildNode4)fill).SetBuilder(new CustomPattern());
            break;
        case CommentKind.Solid:
            fill = new FormulaNode();
            break;
        case CommentKind.Tiled:
            fill = new ChildNode4();
            ((ChildNode4)fill).SetBuilder(new TiledImageFill());
            break;
        default:
            fill = new FormulaNode();
            break;
        }
        Format(fill);
    }
    FillFormat2 IShapeLine.GetFormat() {
        return Format();
    }
    void IShapeLine.SetFormat(FillFormat2 fill) {
        Format(fill);
    }
    public override StringKeyedDictionary<DocumentEntry> Tag() {
        return (StringKeyedDictionary<DocumentEntry>)GetAttribute(ShapeKind4.Tag);
    }
    public override void Tag(StringKeyedDictionary<DocumentEntry> tag) {
        this.SetAttribute(ShapeKind4.Tag, tag);
    }
    internal FillFormat2 Format() {
        return (FillFormat2)GetAttribute(ShapeKind4.Fill);
    }
    internal void Format(FillFormat2 fill) {
        this.SetAttribute(ShapeKind4.Fill, fill);
    }
    /// <summary>
    /// The typed getters unbox what GetValue returns. If no layer holds a value for the key,
    /// unboxing null to a value type throws NullReferenceException.
    /// </summary>
    internal double RawWidth() {
        return (double)GetAttribute(ShapeKind4.Width);
    }
    internal void RawWidth(double value) {
        this.SetAttribute(ShapeKind4.Width, value);
    }
    internal double MiterLimit() {
        return (double)GetAttribute(ShapeKind4.MiterLimit);
    }
    internal void MiterLimit(double value) {
        this.SetAttribute(ShapeKind4.MiterLimit, value);
    }
    internal ZenbeMex.Drawing.ShapeLineStyle RawLineStyle() {
        return (ZenbeMex.Drawing.ShapeLineStyle)GetAttribute(ShapeKind4.LineStyle);
    }
    internal void RawLineStyle(ZenbeMex.Drawing.ShapeLineStyle style) {
        this.SetAttribute(ShapeKind4.LineStyle, style);
    }
    internal ZenbeMex.Drawing.EndCap CapStyle() {
        return (ZenbeMex.Drawing.EndCap)GetAttribute(ShapeKind4.EndCap);
    }
    internal void CapStyle(ZenbeMex.Drawing.EndCap cap) {
        this.SetAttribute(ShapeKind4.EndCap, cap);
    }
    internal bool CenterAligned() {
        return (bool)GetAttribute(ShapeKind4.CenterAligned);
    }
    internal void CenterAligned(bool value) {
        this.SetAttribute(ShapeKind4.CenterAligned, value);
    }
    internal DashFormat DashFormat() {
        return (DashFormat)GetAttribute(ShapeKind4.DashFormat);
    }
    internal void DashFormat(DashFormat dash) {
        this.SetAttribute(ShapeKind4.DashFormat, dash);
    }
    internal ZenbeMex.Drawing.JoinStyle RawJoinStyle() {
        return (ZenbeMex.Drawing.JoinStyle)GetAttribute(ShapeKind4.JoinStyle);
    }
    internal void RawJoinStyle(ZenbeMex.Drawing.JoinStyle style) {
        this.SetAttribute(ShapeKind4.JoinStyle, style);
    }
    internal ArrowHead StartArrow() {
        return (ArrowHead)GetAttribute(ShapeKind4.StartArrow);
    }
    internal void StartArrow(ArrowHead arrow) {
        this.SetAttribute(ShapeKind4.StartArrow, arrow);
    }
    internal ArrowTail EndArrow() {
        return (ArrowTail)GetAttribute(ShapeKind4.EndArrow);
    }
    internal void EndArrow(ArrowTail arrow) {
        this.SetAttribute(ShapeKind4.EndArrow, arrow);
    }
    internal int PropertyCount() {
        return store.Count();
    }
    internal bool HasWidth() {
        return HasProperty(ShapeKind4.Width);
    }
    internal bool HasJoinStyle() {
        return HasProperty(ShapeKind4.JoinStyle);
    }
    /// <summary>
    /// Sets a solid fill from the theme line color only when no fill is stored here, an overlay is
    /// given, and its style's line color is a ThemeColorReference. The color is resolved against
    /// context at call time.
    /// </summary>
    internal void ApplyStroke(ColorContext context, OverlayOptions overlay) {
        if (HasProperty(ShapeKind4.Fill)) {
            return;
        }
        if (overlay == null) {
            return;
        }
        ThemeColorReference themeColor = overlay.StyleReference().LineColor() as ThemeColorReference;
        if (themeColor == null) {
            return;
        }
        Format(new FormulaNode(themeColor.ResolveColor(context)));
    }
}
