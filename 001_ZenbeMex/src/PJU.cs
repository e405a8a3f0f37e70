/// <summary>
/// Tracks the drawing state used while laying out text and shapes on a page, and builds the
/// matrices that place text runs and single glyphs. TextLayoutContext holds the current pen, brush,
/// font metrics, colors, alignment flags, clip path and document transform. Objects picked by index
/// from the spacing table replace parts of that state, and Push and Pop save and restore all of it
/// as snapshots on a stack. Text placement happens in two steps: CreateTextTransform positions a
/// run around its reference point in device space, and CreateGlyphTransform applies per-glyph
/// scaling and vertical-text rotation. The smaller types are a visitor that filters nodes and
/// flattens whitespace, an enumerator that walks items across a sequence of chunks, a lazily built
/// tab-stop state, and a binary record whose byte layout depends on a leading type byte.
/// </summary>
internal sealed class TextLayoutContext : LayoutContext6
{
    private readonly DocumentLayout documentLayout;
    private LayoutMetrics layoutMetrics;
    private BackgroundMode flowMode;
    private ColorValue paragraphPosition;
    private TextAlignFlags textFlags;
    private PolyFillMode borderStyle;
    private ItemKind3 shadingStyle;
    private int pageNumber;
    private readonly PathBuilder3 regionPath;
    private readonly FontCache fontCache;
    private RenderSettings shapeState;
    private readonly PageImageInfo renderSettings;
    private readonly RenderOptions fontProvider;
    private readonly IParagraphSpacing spacing;
    private readonly bool isEnabled;
    private ColorValue effectivePosition;
    private FontRun fontRun;
    private ValueNodeBase currentRenderer;
    /// <summary>
    /// Saved states for Push and Pop, newest on top; each entry is a full snapshot taken by Save.
    /// </summary>
    private readonly System.Collections.Generic.Stack<LayoutStateSnapshot> stateStack = new System.Collections.Generic.Stack<LayoutStateSnapshot>();
    private System.Drawing.PointF cursorPosition = System.Drawing.PointF.Empty;
    private GraphicsMode direction = GraphicsMode.Compatible;
    /// <summary>
    /// Builds the clip path from the page bounds and the document layout from the page info before
    /// Init runs, because Init and later calls read both through their getters.
    /// </summary>
    internal TextLayoutContext(IParagraphSpacing d, PageImageInfo e, bool x, RenderOptions y)
    {
        spacing = d;
        renderSettings = e;
        isEnabled = x;
        fontProvider = y;
        regionPath = new PathBuilder3(e.GetBounds());
        documentLayout = e.CreateMetrics();
        fontCache = new FontCache(this);
        Init();
    }
    
    /// <summary>
    /// Sets every state field to its starting value, so a new context behaves the same as one whose
    /// state stack was restored to its bottom entry.
    /// </summary>
    private void Init()
    {
        this.SetFlowMode(BackgroundMode.Opaque);
        effectivePosition = ColorValue.White;
        this.SetParagraphPosition(ColorValue.Black);
        this.SetTextFlags(TextAlignFlags.Left);
        SetPageNumber(0);
        this.SetBorderStyle(PolyFillMode.Alternate);
        this.SetShadingStyle(ItemKind3.CopyPen);
        this.SetDirection(GraphicsMode.Compatible);
        this.SetLayoutMetrics(new LayoutMetrics(isEnabled));
        this.SetShapeState(new RenderSettings(isEnabled));
        // The brush starts as a solid white fill, so GetCurrentRenderer works before any brush is
        // selected.
        currentRenderer = new SolidBrushValue(ColorValue.White);
    }
    
    /// <summary>
    /// Captures the whole current state, not a diff, so any later Pop can return exactly to this
    /// point.
    /// </summary>
    public void Push()
    {
        var d = this.Save();
        this.stateStack.Push(d);
    }
    
    /// <summary>
    /// Pops one or more snapshots and restores the last one popped. With an empty stack the call
    /// does nothing.
    /// </summary>
    public void Pop(int d)
    {
        if (this.stateStack.Count == 0)
        {
            return;
        }
        
        // A negative argument counts back from the top, and a non-negative one is an absolute
        // depth. With 5 entries, -2 pops 2, 3 pops 5 - 3 = 2, and 0 pops all 5.
        int x = d < 0 ? -d : this.stateStack.Count - d;
        // Clamps the count to between 1 and the stack size, so an out-of-range argument still pops
        // at least one entry and never more than exist.
        x = System.Math.Max(System.Math.Min(this.stateStack.Count, x), 1);
        var y = this.stateStack.Pop();
        for (int i = 0; i < x - 1; i++)
        {
            y = this.stateStack.Pop();
        }
        
        this.Restore(y);
    }
    
    /// <summary>
    /// Every value stored here must also be read back in Restore, so a new state field needs a line
    /// in both methods.
    /// </summary>
    private LayoutStateSnapshot Save()
    {
        var state = new LayoutStateSnapshot();
        state.Add(this.GetRegionPath().Snapshot());
        state.Add(this.GetDocumentLayout().SaveState());
        state.Add(this.GetFontCache().GetState());
        state.Add(this.effectivePosition);
        state.Add(this.GetCursorPosition());
        state.Add(this.GetFlowMode());
        state.Add(this.GetShadingStyle());
        state.Add(this.GetPageNumber());
        state.Add(this.GetTextFlags());
        state.AddParagraphPosition(this.GetParagraphPosition());
        state.Add(this.GetBorderStyle());
        state.Add(this.currentRenderer);
        state.Add(this.GetLayoutMetrics());
        state.Add(this.fontRun);
        state.Add(this.GetShapeState());
        return state;
    }
    
    private void Restore(LayoutStateSnapshot d)
    {
        this.GetRegionPath().Restore(d.GetPathSnapshot());
        this.GetDocumentLayout().RestoreState(d.GetLayoutState());
        this.GetFontCache().SetState(d.GetFontCacheState());
        this.effectivePosition = d.GetEffectivePosition();
        this.SetCursorPosition(d.GetCursorPosition());
        this.SetFlowMode(d.GetFlowMode());
        this.SetShadingStyle(d.GetShadingStyle());
        SetPageNumber(d.GetPageNumber());
        this.SetTextFlags(d.GetTextFlags());
        this.SetParagraphPosition(d.GetParagraphPosition());
        this.SetBorderStyle(d.GetBorderStyle());
        this.currentRenderer = d.GetRenderer();
        this.SetLayoutMetrics(d.GetLayoutMetrics());
        this.fontRun = d.GetFontRun();
        this.SetShapeState(d.GetShapeState());
    }
    
    /// <summary>
    /// Looks up an object by index and replaces the matching part of the state; a missing object
    /// leaves the state unchanged.
    /// </summary>
    internal void SelectObject(int d)
    {
        var sp = this.spacing.GetSpacing(d);
        if (sp == null)
        {
            return;
        }
        
        switch (sp.Kind())
        {
            case KindValue.Pen:
                this.SetShapeState((RenderSettings)sp);
                break;
            case KindValue.Brush:
                this.currentRenderer = (ValueNodeBase)sp;
                break;
            case KindValue.Font:
                this.SetLayoutMetrics((LayoutMetrics)sp);
                // The cached font run belongs to the previous font metrics, so it is cleared when
                // a new font is selected.
                this.fontRun = null;
                break;
            // Any kind not listed here throws; palette and color-space kinds are accepted but have
            // no effect on the state.
            default:
                throw new System.InvalidOperationException("Unknown package type");
            case KindValue.Palette:
            case KindValue.ColorSpace:
            case KindValue.ColorTransform:
                return;
        }
    }
    
    /// <summary>
    /// Unlike SelectObject, this evaluates the object against the current state without storing it,
    /// and casts it to a brush-like node with no kind check.
    /// </summary>
    public AnchorResult EvaluateObject(int d)
    {
        return ((ValueNodeBase)this.spacing.GetSpacing(d)).Evaluate(this);
    }
    
    /// <summary>
    /// Matrix steps are appended in order: the alignment offset, the move to the text origin and
    /// the document transform come first. The text is then rotated, mirrored and scaled around the
    /// transformed origin by moving that origin to zero, applying the changes and moving it back.
    /// </summary>
    public AffineMatrix CreateTextTransform(System.Drawing.PointF d, System.Drawing.SizeF e, Glyph2 x, float y,
                     float z)
    {
        var o = this.GetAlignmentOffset(e);
        var p = new AffineMatrix();
        p.Translate(o.Width, o.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
        p.Translate(d.X, d.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        p.Multiply(this.GetDocumentLayout().GetPath(), System.Drawing.Drawing2D.MatrixOrder.Append);
        // The reference point for rotation is the origin mapped into device space, so rotation and
        // scaling do not shift where the text starts.
        System.Drawing.PointF a0 = this.GetDocumentLayout().GetPath().TransformPoint(d);
        p.Translate(-a0.X, -a0.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        p.Rotate(-this.GetLayoutMetrics().GetRotation(), System.Drawing.Drawing2D.MatrixOrder.Append);
        // Only horizontal text gets mirror correction; vertical glyphs get their orientation in
        // CreateGlyphTransform.
        if (x == Glyph2.Horizontal)
        {
            this.ApplyMirroring(p, y, z);
        }
        
        this.ApplyVerticalScale(p);
        p.Translate(a0.X, a0.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        return p;
    }
    
    /// <summary>
    /// Divides the vertical axis by the font's aspect ratio. A ratio of 2 halves the height.
    /// </summary>
    private void ApplyVerticalScale(AffineMatrix d)
    {
        d.Scale(1f, 1f / this.GetLayoutMetrics().GetAspectRatio(this.GetFontProvider(), this.GetRenderSettings()), System.Drawing.Drawing2D.MatrixOrder.Append);
    }
    
    /// <summary>
    /// Returns the shift that moves the alignment point to the text origin, from the horizontal and
    /// vertical alignment bits of the text flags.
    /// </summary>
    private System.Drawing.SizeF GetAlignmentOffset(System.Drawing.SizeF d)
    {
        // Masking with Center keeps only the horizontal alignment bits. Right shifts by the full
        // width, and Center by half, so a 40-wide run shifts by -40 or -20.
        var k = TextAlignFlags.Center & this.GetTextFlags();
        float x;
        switch (k)
        {
            case TextAlignFlags.Right:
                x = -d.Width;
                break;
            case TextAlignFlags.Center:
                x = -d.Width / 2f;
                break;
            case TextAlignFlags.Left:
            default:
                x = 0f;
                break;
        }
        
        // Masking with Baseline keeps the vertical alignment bits. Top moves down by the ascent,
        // Bottom moves up by the descent, and Baseline or any other value gives no shift.
        k = TextAlignFlags.Baseline & this.GetTextFlags();
        float y;
        switch (k)
        {
            case TextAlignFlags.Top:
                y = LayoutMetrics.GetAscent(this.GetGlyphMetrics());
                break;
            case TextAlignFlags.Bottom:
                y = -LayoutMetrics.GetDescent(this.GetGlyphMetrics());
                break;
            case TextAlignFlags.Baseline:
            default:
                y = 0f;
                break;
        }
        
        return new System.Drawing.SizeF(x, y);
    }
    
    /// <summary>
    /// Used only when the document transform flips an axis. It then scales by the signs of the two
    /// extents, and a zero extent gives a zero scale on that axis.
    /// </summary>
    private void ApplyMirroring(AffineMatrix d, float e, float x)
    {
        if (IsMirrored())
        {
            d.Scale((float)System.Math.Sign(e), (float)System.Math.Sign(x), System.Drawing.Drawing2D.MatrixOrder.Append);
        }
    }
    
    /// <summary>
    /// Builds the per-glyph matrix: horizontal font scale, then for horizontal text a stretch by
    /// the ratio of the two extents, then for upright vertical characters a -90 degree turn and a
    /// shift.
    /// </summary>
    public AffineMatrix CreateGlyphTransform(Glyph2 d, float e, float x, ZenbeMex.Shaping.Cluster y)
    {
        AffineMatrix a0 = new AffineMatrix();
        a0.Scale(this.GetLayoutMetrics().GetHorizontalScale(this.GetGlyphMetrics()), 1f, System.Drawing.Drawing2D.MatrixOrder.Append);
        if (d == Glyph2.Horizontal)
        {
            // Example: extents 10 and -20 give a ratio of 2. Without mirroring the scale is (1 *
            // 2, -1); with mirroring the signs are left to ApplyMirroring and it is (2, 1).
            float q = System.Math.Abs(x / e);
            a0.Scale((!IsMirrored() ? System.Math.Sign(e) : 1f) * q, !IsMirrored() ? System.Math.Sign(x) : 1f, System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        
        // Only the cluster's first codepoint decides whether it is turned; a null cluster, as
        // passed by RequiresGlyphTransform, never is.
        bool isVerticalText = y != null && IsVerticalCharacter(y.Codepoints[0]);
        if (this.GetLayoutMetrics().IsVertical() && isVerticalText)
        {
            a0.Rotate(-90f, System.Drawing.Drawing2D.MatrixOrder.Append);
            if (IsSongtiCjk(this.GetGlyphMetrics().GetFontName(), y.Codepoints[0]))
            {
                int b = y.Glyphs[0].GlyphIndex;
                GlyphInfo a1 = new FontMerger().GetGlyphInfos(this.GetGlyphMetrics().GetFont(), new IndexList(new int[] { b }))[b];
                // Converts the glyph's offsets from font units to the current size. Size 12 with
                // 1000 units per em gives a factor of 0.012, so an offset of 500 becomes 6.
                float a2 = this.GetGlyphMetrics().GetSize() / a1.GetUnitsPerEm();
                a0.Translate(a1.GetOffsetX() * a2, a1.GetOffsetY() * a2, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
            else
            {
                // Other fonts are shifted by line height minus descent across and by the descent
                // down after the turn.
                a0.Translate(this.GetGlyphMetrics().GetLineHeight() - this.GetGlyphMetrics().GetDescent(), this.GetGlyphMetrics().GetDescent(), System.Drawing.Drawing2D.MatrixOrder.Append);
            }
        }
        
        return a0;
    }
    
    private static bool IsVerticalCharacter(int d)
    {
        // A character counts as vertical if the classifier says so or if its codepoint is from
        // 8208 to 8214 inclusive.
        return CharClassifier2.IsVerticalForm(d) || d >= 8208 && !(d > 8214);
    }
    
    /// <summary>
    /// Applies only to the font named exactly "Songti SC" and codepoints 19968 to 40959 inclusive;
    /// the name comparison is case-sensitive.
    /// </summary>
    private static bool IsSongtiCjk(string d, int e)
    {
        if (d != "Songti SC")
        {
            return false;
        }
        
        return e >= 19968 && !(e > 40959);
    }
    
    /// <summary>
    /// Vertical layout always needs a glyph matrix; otherwise the matrix is built without a cluster
    /// and checked for identity.
    /// </summary>
    public bool RequiresGlyphTransform(Glyph2 d, float e, float x)
    {
        if (this.GetLayoutMetrics().IsVertical())
        {
            return true;
        }
        
        return !this.CreateGlyphTransform(d, e, x, null).IsIdentity();
    }
    
    /// <summary>
    /// Treats the document transform as mirrored when either diagonal entry is negative;
    /// rotation-only matrices with negative entries also count.
    /// </summary>
    private bool IsMirrored()
    {
        return this.GetDocumentLayout().GetPath().GetM11() < 0f || this.GetDocumentLayout().GetPath().GetM22() < 0f;
    }
    
    /// <summary>
    /// The page-size scale is prepended, so input points are scaled by page width and height in
    /// inches before the inverted document transform maps them.
    /// </summary>
    public AffineMatrix GetInverseTransform()
    {
        var d = this.GetDocumentLayout().GetPath().Invert();
        d.Scale(this.GetRenderSettings().GetWidthInches(), this.GetRenderSettings().GetHeightInches(), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return d;
    }
    
    /// <summary>
    /// The rectangle is given in logical units and mapped through the document transform before it
    /// is combined with the clip path, so clipping follows scaling and rotation.
    /// </summary>
    internal void IntersectClip(System.Drawing.RectangleF d)
    {
        Region3 e = new RectRegion(d);
        e = e.Visit(this.GetDocumentLayout().GetPath());
        this.GetRegionPath().Apply(e, PathOperation.And);
    }
    
    internal void ExcludeClip(System.Drawing.RectangleF d)
    {
        Region3 e = new RectRegion(d);
        e = e.Visit(this.GetDocumentLayout().GetPath());
        this.GetRegionPath().Apply(e, PathOperation.Exclude);
    }
    
    /// <summary>
    /// Wraps the node in a copy visitor before combining, so the path builder gets a region-like
    /// object rather than the node itself.
    /// </summary>
    internal void CombineClip(Brush4 residual, PathOperation d)
    {
        var x = new NodeCopyVisitor(residual);
        this.GetRegionPath().Apply(x, d);
    }
    
    internal void CombineClip(Region3 d, PathOperation e)
    {
        this.GetRegionPath().Apply(d, e);
    }
    
    internal void CommitPath()
    {
        this.GetRegionPath().Commit();
    }
    
    /// <summary>
    /// The size is treated as a point and mapped to device space before it is added to the path.
    /// </summary>
    internal void AddPoint(System.Drawing.SizeF d)
    {
        var e = this.GetDocumentLayout().GetPath().TransformPoint(new System.Drawing.PointF(d.Width, d.Height));
        this.GetRegionPath().AddPoint(e);
    }
    
    internal void ResetPath()
    {
        this.GetRegionPath().Reset();
    }
    IGeometry LayoutContext6.GetGeometry()
    {
        return this.GetDocumentLayout();
    }
    public DocumentLayout GetDocumentLayout()
    {
        return this.documentLayout;
    }
    
    /// <summary>
    /// Returns only the sign of the horizontal matrix entry (-1, 0 or 1), not its magnitude;
    /// GetVerticalScale does the same for the vertical entry.
    /// </summary>
    public float GetHorizontalScale()
    {
        return System.Math.Sign(this.GetDocumentLayout().GetPath().GetM11());
    }
    
    public float GetVerticalScale()
    {
        return System.Math.Sign(this.GetDocumentLayout().GetPath().GetM22());
    }
    
    public StrokeStyle GetPaintResult()
    {
        return this.GetShapeState().CreateStroke(this);
    }
    
    public AnchorResult GetCurrentRenderer()
    {
        return this.currentRenderer.Evaluate(this);
    }
    
    public LayoutMetrics GetLayoutMetrics()
    {
        return this.layoutMetrics;
    }
    
    private void SetLayoutMetrics(LayoutMetrics d)
    {
        this.layoutMetrics = d;
    }
    
    /// <summary>
    /// Resolves the font run from the current metrics each time, using the font provider and page
    /// info.
    /// </summary>
    public FontRun GetGlyphMetrics()
    {
        return this.GetLayoutMetrics().GetFontRun(this.GetFontProvider(), this.GetRenderSettings());
    }
    
    /// <summary>
    /// In transparent mode the stored color is returned with a zero first component; the stored
    /// value itself is left unchanged.
    /// </summary>
    public ColorValue GetEffectivePosition()
    {
        if (this.GetFlowMode() == BackgroundMode.Transparent)
        {
            return new ColorValue(0, this.effectivePosition);
        }
        
        return this.effectivePosition;
    }
    
    public void SetEffectivePosition(ColorValue d)
    {
        this.effectivePosition = d;
    }
    
    public BackgroundMode GetFlowMode()
    {
        return this.flowMode;
    }
    
    public void SetFlowMode(BackgroundMode d)
    {
        this.flowMode = d;
    }
    
    public ColorValue GetParagraphPosition()
    {
        return this.paragraphPosition;
    }
    
    public void SetParagraphPosition(ColorValue d)
    {
        this.paragraphPosition = d;
    }
    
    public TextAlignFlags GetTextFlags()
    {
        return this.textFlags;
    }
    
    public void SetTextFlags(TextAlignFlags d)
    {
        this.textFlags = d;
    }
    
    /// <summary>
    /// Tests the UpdateCurrentPosition bit of the text flags.
    /// </summary>
    public bool IsHighlighted()
    {
        return (this.GetTextFlags() & TextAlignFlags.UpdateCurrentPosition) != 0;
    }
    
    public PolyFillMode GetBorderStyle()
    {
        return this.borderStyle;
    }
    
    public void SetBorderStyle(PolyFillMode d)
    {
        this.borderStyle = d;
    }
    
    public ItemKind3 GetShadingStyle()
    {
        return this.shadingStyle;
    }
    
    public void SetShadingStyle(ItemKind3 d)
    {
        this.shadingStyle = d;
    }
    
    public int GetPageNumber()
    {
        return this.pageNumber;
    }
    
    public void SetPageNumber(int d)
    {
        this.pageNumber = d;
    }
    
    public PathBuilder3 GetRegionPath()
    {
        return this.regionPath;
    }
    
    ISuspendListener LayoutContext6.GetSuspendListener()
    {
        return this.GetRegionPath();
    }
    
    public System.Drawing.PointF GetCursorPosition()
    {
        return this.cursorPosition;
    }
    
    public void SetCursorPosition(System.Drawing.PointF d)
    {
        this.cursorPosition = d;
    }
    
    public FontCache GetFontCache()
    {
        return this.fontCache;
    }
    
    public GraphicsMode GetDirection()
    {
        return this.direction;
    }
    
    public void SetDirection(GraphicsMode d)
    {
        this.direction = d;
    }
    
    /// <summary>
    /// A context built with the flag off always reports Disabled. Otherwise only Advanced maps to
    /// Advanced, and every other mode maps to Compatible.
    /// </summary>
    public TextDirectionMode GetTextDirectionMode()
    {
        if (!this.isEnabled)
        {
            return TextDirectionMode.Disabled;
        }
        
        GraphicsMode x = this.GetDirection();
        if (x != GraphicsMode.Compatible && x == GraphicsMode.Advanced)
        {
            return TextDirectionMode.Advanced;
        }
        
        return TextDirectionMode.Compatible;
    }
    
    public RenderSettings GetShapeState()
    {
        return this.shapeState;
    }
    
    private void SetShapeState(RenderSettings d)
    {
        this.shapeState = d;
    }
    
    public PageImageInfo GetRenderSettings()
    {
        return this.renderSettings;
    }
    
    public RenderOptions GetFontProvider()
    {
        return this.fontProvider;
    }
}
internal class NodeFilterVisitor : RangeVisitorAdapter
{
    /// <summary>
    /// Passes EscapeOptions.All to the base visitor and changes only which nodes are included and
    /// how single characters are appended.
    /// </summary>
    internal NodeFilterVisitor(NodeRange d) : base(d, EscapeOptions.All) { }
    
    /// <summary>
    /// Rejects nodes the shared filter excludes and any inline story node; the first argument is
    /// not used.
    /// </summary>
    protected override bool IsNodeIncluded(ZenbeMex.Node d, ZenbeMex.Node e)
    {
        if (NodeFilter2.IsExcluded(e) || e is ZenbeMex.InlineStory)
        {
            return false;
        }
        
        return true;
    }
    
    protected override System.Text.StringBuilder Append(System.Text.StringBuilder d, char e, int x)
    {
        // Every whitespace character, including tabs and line breaks, becomes a plain space.
        char v = char.IsWhiteSpace(e) ? ' ' : e;
        return base.Append(d, v, x);
    }
    
    protected override TextSequenceBuilder Append(TextSequenceBuilder d, ElementCharacter e, int x)
    {
        return base.Append(d, e, x);
    }
}
/// <summary>
/// Walks a sequence of chunks one item at a time, pulling the next chunk only when the current one
/// is used up.
/// </summary>
internal struct ChunkEnumerator<T>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ByteSequence2<T>.Enumerator source;
    
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ArraySpan<T> chunk;
    
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int index;
    
    public ChunkEnumerator(ByteSequence2<T>.Enumerator d)
    {
        this.chunk = ArraySpan<T>.CreateEmpty();
        this.source = d;
        // Starting at int.MaxValue makes the first MoveNext fail the in-chunk test and load the
        // first chunk.
        this.index = int.MaxValue;
    }
    
    public T Current()
    {
        return this.chunk.GetItems()[this.index];
    }
    
    public bool MoveNext()
    {
        // Moves within the current chunk while at least one item remains after the current index.
        if (this.index < this.chunk.GetCount() - 1)
        {
            this.index++;
            return true;
        }
        else if (!this.source.MoveNext())
        {
            return false;
        }
        else
        {
            this.index = 0;
            this.chunk = this.source.GetCurrent();
            // An empty chunk ends the walk at once, even if later chunks hold items.
            return this.chunk.GetCount() > 0;
        }
    }
}
internal sealed class InvalidLayoutException : System.InvalidOperationException
{
    public InvalidLayoutException() { }
    
    public InvalidLayoutException(string d) : base(d) { }
}
internal sealed class FontDescriptor3
{
    private string familyName;
    private string styleName;
    private FontData fontData;
    
    public FontDescriptor3() { }
    
    internal string GetFamilyName()
    {
        return this.familyName;
    }
    internal void SetFamilyName(string d)
    {
        this.familyName = d;
    }
    internal string GetStyleName()
    {
        return this.styleName;
    }
    internal void SetStyleName(string d)
    {
        this.styleName = d;
    }
    internal FontData GetFontData()
    {
        return this.fontData;
    }
    internal void SetFontData(FontData d)
    {
        this.fontData = d;
    }
}
internal abstract class LayoutOptionsBase : AsymmetricKey
{
    private readonly PayloadTarget layoutOptions;
    
    internal LayoutOptionsBase(bool d, PayloadTarget e) : base(d)
    {
        this.layoutOptions = e;
    }
    
    public PayloadTarget GetLayoutOptions()
    {
        return this.layoutOptions;
    }
}
internal sealed class ParagraphFormatState
{
    private ChartSeriesHolder holder;
    private TabStopResolver resolver;
    
    internal ParagraphFormatState(ChartSeriesHolder d)
    {
        this.holder = d;
    }
    
    /// <summary>
    /// Without a resolver, which happens only when there is no collection, a default point is
    /// returned for the index.
    /// </summary>
    internal DataPoint GetDataPoint(int d)
    {
        if (this.GetResolver() == null)
        {
            return TabStopResolver.GetDefaultPoint(null, d);
        }
        
        return this.GetResolver().GetPoint(d);
    }
    
    /// <summary>
    /// The holder is cloned deeply, and the resolver is rebuilt for the clone's own collection so
    /// it does not point at the original's data.
    /// </summary>
    internal ParagraphFormatState Clone()
    {
        var d = (ParagraphFormatState)this.MemberwiseClone();
        d.holder = this.holder.Clone();
        if (this.resolver != null)
        {
            d.resolver = this.resolver.CloneFor(d.GetCollection());
        }
        
        return d;
    }
    
    /// <summary>
    /// Takes only the source's resolver, cloned, and only when the source has a collection;
    /// otherwise this state is left as it is.
    /// </summary>
    internal void CopyFrom(ParagraphFormatState d)
    {
        if (d.IsTabStopEmpty())
        {
            return;
        }
        
        this.resolver = d.GetResolver().Clone();
    }
    
    /// <summary>
    /// Creates a state whose collection has b sequential segments aligned right.
    /// </summary>
    internal static ParagraphFormatState Create(int b)
    {
        ChartSeriesHolder d = new ChartSeriesHolder();
        d.SetCollection(CreateCollection(b, AxisKind2.Right));
        return new ParagraphFormatState(d);
    }
    
    private static NodeCollection2 CreateCollection(int b, AxisKind2 d)
    {
        NodeCollection2 x = new NodeCollection2(d);
        x.SetSegmentCount(b);
        x.PopulateSequential();
        return x;
    }
    
    /// <summary>
    /// Builds the resolver on first use and caches it; it stays null while there is no collection.
    /// </summary>
    internal TabStopResolver GetResolver()
    {
        if (this.resolver == null)
        {
            if (this.GetCollection() == null)
            {
                return null;
            }
            
            this.resolver = new TabStopResolver(this.GetCollection());
        }
        
        return this.resolver;
    }
    
    internal NodeCollection2 GetCollection()
    {
        if (this.holder == null)
        {
            return null;
        }
        
        return this.holder.GetCollection();
    }
    
    internal void SetCollection(NodeCollection2 d)
    {
        this.holder.SetCollection(d);
        // Dropping the cached resolver makes the next GetResolver call rebuild it from the new
        // collection.
        this.resolver = null;
    }
    
    internal bool HasTabStops()
    {
        return this.GetResolver() != null && this.GetResolver().HasTabStops();
    }
    
    /// <summary>
    /// Left is the fallback alignment when no resolver can be built.
    /// </summary>
    internal AxisKind2 GetTabAlignment()
    {
        if (this.GetResolver() == null)
        {
            return AxisKind2.Left;
        }
        
        return this.GetResolver().GetAlignment();
    }
    
    internal bool IsTabStopEmpty()
    {
        return this.GetCollection() == null;
    }
    
    internal ChartSeriesFlags GetTabLeader()
    {
        return this.holder.GetProperties().GetFlags();
    }
    
    internal void SetTabLeader(ChartSeriesFlags d)
    {
        this.holder.GetProperties().SetFlags(d);
    }
    
    internal ChartSeriesHolder GetTabStopHolder()
    {
        return this.holder;
    }
}
internal class EmbeddedImageData : BinarySerializable
{
    /// <summary>
    /// Type 0 has no data, types 1 and 3 carry 8 data bytes when read from a stream, type 3 adds a
    /// parameter byte, and type 101 has a four-byte trailer instead.
    /// </summary>
    internal int compressionType;
    internal ChunkKind format;
    internal byte[] data;
    /// <summary>
    /// Stays -1 unless the record is type 3; GetTrailingByte's field below is likewise -1 unless
    /// type 101.
    /// </summary>
    internal int parameter = -1;
    internal int trailingByte = -1;
    
    internal EmbeddedImageData(System.IO.Stream d)
    {
        this.compressionType = BinaryStreamUtil.ReadByte(d);
        this.format = (ChunkKind)BinaryStreamUtil.ReadByte(d);
        if (this.compressionType != 101)
        {
            if (this.compressionType != 0)
            {
                this.data = new byte[8];
                BinaryStreamUtil.ReadBytes(d, this.data);
                if (this.compressionType == 3)
                {
                    // Stream.ReadByte returns -1 at the end of the stream, so the parameter is -1
                    // if the stream ends here.
                    this.parameter = d.ReadByte();
                }
            }
        }
        else
        {
            // Reads four bytes and keeps only the low-order byte of the value.
            uint x = BinaryStreamUtil.ReadUInt32(d);
            this.trailingByte = (byte)x;
        }
    }
    
    public EmbeddedImageData(ChunkKind d)
    {
        this.compressionType = 0;
        this.format = d;
    }
    
    public EmbeddedImageData(ChunkKind d, byte[] e)
    {
        this.compressionType = 1;
        this.format = d;
        this.data = e;
    }
    
    public EmbeddedImageData(ChunkKind d, byte[] e, int x)
    {
        this.compressionType = 3;
        this.format = d;
        this.data = e;
        this.parameter = x;
    }
    
    public virtual int GetCompressionType()
    {
        return this.compressionType;
    }
    
    public virtual ChunkKind GetFormat()
    {
        return this.format;
    }
    
    public virtual byte[] GetData()
    {
        return ByteUtil.Clone(this.data);
    }
    
    public virtual long GetBlockSize()
    {
        // Addition binds tighter than shift, so this is (16 + low nibble) shifted left by (high
        // nibble + 6). A parameter of 35 gives (16 + 3) << (2 + 6) = 4864.
        return 16 + (this.parameter & 15) << (this.parameter >> 4) + 6;
    }
    
    public virtual int GetTrailingByte()
    {
        return this.trailingByte;
    }
    
    /// <summary>
    /// Writes the same layout the stream constructor reads: type and format bytes, then data and
    /// parameter by type.
    /// </summary>
    public override void WriteTo(BlockStreamWriter e)
    {
        e.WriteByte((byte)this.compressionType);
        e.WriteByte((byte)this.format);
        if (this.compressionType != 101)
        {
            if (this.compressionType != 0)
            {
                e.WriteBytes(this.data);
            }
            
            if (this.compressionType == 3)
            {
                e.WriteByte((byte)this.parameter);
            }
        }
        else
        {
            // Type 101 writes three fixed letter bytes and the stored byte, four bytes in total,
            // matching the four the stream constructor reads.
            e.WriteByte((byte)'G');
            e.WriteByte((byte)'N');
            e.WriteByte((byte)'U');
            e.WriteByte((byte)this.trailingByte);
        }
    }
}
