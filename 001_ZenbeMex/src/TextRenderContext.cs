/*
 * Keeps the current drawing state for rendering text and shapes, and turns drawing calls into
 * geometry for a PathBuilder built from the bounds' rectangle. SaveState pushes a snapshot of
 * colours, modes, alignment, canvas, fill settings, brush and offset, and RestoreState pops back
 * to one. ApplyNode swaps in the fill settings, brush or canvas held at a source index.
 * BuildTransform and BuildGlyphTransform compose placement matrices from alignment, the viewport
 * transform, canvas rotation and aspect ratio, and vertical-text rules.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Shaping;

internal sealed class TextRenderContext : ITextMeasurer
{
    private readonly ViewportFitter mViewport;
    private Canvas2 mCanvas;
    private BrushInfo mBrushInfo;
    private ColorValue2 mAnchor;
    private Alignment mAlignment;
    private LineBreakMode mLineBreakMode;
    private GeometryKind mGeometryKind;
    private int mIndex;
    private readonly PathBuilder mPathBuilder;
    private readonly StateAccessor mStateAccessor;
    private FillSettings mFillSettings;
    private readonly GeometryBounds mBounds;
    private readonly LayoutContext4 mLayoutContext;
    private readonly IIndexedSource mSource;
    /// <summary>
    /// Passed to the default Canvas2 and FillSettings, and decides in GetBounds whether an arc
    /// direction is reported at all.
    /// </summary>
    private readonly bool mIsExtended;
    private ColorValue2 mColor;
    private FontBase mCachedFont;
    private BaseRuleHandler mBrush;
    private readonly Stack<SavedState> mStack = new Stack<SavedState>();
    private PointF mOffset = PointF.Empty;
    private Region3 mScaleMode = Region3.CounterClockwise;
    
    internal TextRenderContext(IIndexedSource source, GeometryBounds bounds, bool isExtended, LayoutContext4 layoutContext)
    {
        mSource = source;
        mBounds = bounds;
        mIsExtended = isExtended;
        mLayoutContext = layoutContext;
        mPathBuilder = new PathBuilder((RectangleF)bounds.GetRectangle());
        mViewport = bounds.GetViewportFitter();
        mStateAccessor = new StateAccessor(this);
        // Init comes last so its defaults go through the same setters that ApplyState uses.
        Init();
    }
    
    private void Init()
    {
        SetDirection(BrushInfo.Opaque);
        mColor = ColorValue2.White;
        SetAnchor(ColorValue2.Black);
        SetAlignment(Alignment.Left);
        SetIndex(0);
        SetLineBreak(LineBreakMode.Alternate);
        SetSpacing(GeometryKind.CopyPen);
        SetScaleMode(Region3.CounterClockwise);
        SetCanvas(new Canvas2(mIsExtended));
        SetFillSettings(new FillSettings(mIsExtended));
        // The brush is created here because GetBrush dereferences it without a null check.
        mBrush = new EmptyShape(ColorValue2.White);
    }
    
    public void SaveState()
    {
        SavedState entry = CaptureState();
        mStack.Push(entry);
    }
    
    public void RestoreState(int count)
    {
        if (mStack.Count == 0)
            return;
        // A negative count pops that many entries; otherwise it pops until count entries remain,
        // clamped to between 1 and the stack size. With five entries, count 2 pops three, count -1
        // pops one, count 0 pops all five and count 9 pops one.
        int num = count < 0 ? -count : mStack.Count - count;
        num = Math.Max(Math.Min(mStack.Count, num), 1);
        // Only the last snapshot popped is applied; those above it are discarded.
        SavedState snapshot = mStack.Pop();
        for (int i = 0; i < num - 1; i++)
            snapshot = mStack.Pop();
        ApplyState(snapshot);
    }
    
    private SavedState CaptureState()
    {
        SavedState snapshot = new SavedState();
        // Each value goes through a Set overload matching its type; the scale mode is not
        // captured, so RestoreState leaves it unchanged.
        snapshot.Set(GetDrawList().Snapshot());
        snapshot.Set(GetViewport().GetState());
        snapshot.Set(GetStyleSet().GetState());
        snapshot.Set(mColor);
        snapshot.Set(GetOrigin());
        snapshot.Set(GetRegion());
        snapshot.Set(GetCanvas());
        snapshot.Set(GetCount());
        snapshot.Set(GetTransform());
        snapshot.SetAnchor(GetClip());
        snapshot.Set(GetMatrix());
        snapshot.Set(mBrush);
        snapshot.Set(GetPen());
        snapshot.Set(mCachedFont);
        snapshot.Set(GetMetrics());
        return snapshot;
    }
    
    private void ApplyState(SavedState info)
    {
        GetDrawList().Restore(info.GetPathState());
        GetViewport().SetState(info.GetViewportState());
        GetStyleSet().SetState(info.GetStyleState());
        mColor = info.GetColor();
        SetOffset(info.GetOffset());
        SetDirection(info.GetBrushInfo());
        SetSpacing(info.GetGeometryKind());
        SetIndex(info.GetIndex());
        SetAlignment(info.GetAlignment());
        SetAnchor(info.GetAnchor());
        SetLineBreak(info.GetLineBreakMode());
        mBrush = info.GetBrush();
        SetCanvas(info.GetCanvas());
        mCachedFont = info.GetCachedFont();
        SetFillSettings(info.GetFillSettings());
    }
    
    internal void ApplyNode(int index)
    {
        // A missing entry is ignored; an entry of an unhandled kind throws
        // InvalidOperationException.
        IIndexedEntry entry = mSource.GetAt(index);
        if (entry == null)
            return;
        switch (entry.Value())
        {
            // Pen entries become the fill settings returned by GetMetrics, Brush entries the
            // brush, and Font entries the canvas returned by GetPen; palette, region and bitmap
            // entries change nothing.
            case IndexValue.Pen:
                SetFillSettings((FillSettings)entry);
                return;
            case IndexValue.Brush:
                mBrush = (BaseRuleHandler)entry;
                return;
            case IndexValue.Font:
                SetCanvas((Canvas2)entry);
                mCachedFont = null;
                return;
            case IndexValue.Palette:
            case IndexValue.Region:
            case IndexValue.Bitmap:
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076960923));
        }
    }
    
    public FillSource2 GetShapeAt(int index)
    {
        // The entry must be a BaseRuleHandler; any other kind throws InvalidCastException.
        return ((BaseRuleHandler)mSource.GetAt(index)).ApplyTo(this);
    }
    
    public TransformMatrix BuildTransform(PointF position, SizeF size, FontSpec2 spec, float rotation, float vrotation)
    {
        // Steps are appended in order: the alignment offset, the position, the viewport transform,
        // then a shift moving the transformed position to the origin, so rotation, flip and aspect
        // correction pivot on it before it is shifted back.
        SizeF imageMappingSize = GetAlignmentOffset(size);
        TransformMatrix ret = new TransformMatrix();
        ret.Translate(imageMappingSize.Width, imageMappingSize.Height, MatrixOrder.Append);
        ret.Translate(position.X, position.Y, MatrixOrder.Append);
        ret.Multiply(GetViewport().Transform(), MatrixOrder.Append);
        PointF pointF = GetViewport().Transform().TransformPoint(position);
        ret.Translate(-pointF.X, -pointF.Y, MatrixOrder.Append);
        ret.Rotate(-GetPen().GetRotation(), MatrixOrder.Append);
        if (spec == FontSpec2.Rotated)
            ApplyFlip(ret, rotation, vrotation);
        CorrectAspect(ret);
        ret.Translate(pointF.X, pointF.Y, MatrixOrder.Append);
        return ret;
    }
    
    private void CorrectAspect(TransformMatrix transform)
    {
        // Divides the vertical scale by the aspect ratio; a ratio of 2 halves heights and leaves
        // widths alone.
        transform.Scale(1f, 1f / GetPen().GetAspectRatio(GetRenderOptions(), GetSourceBox()), MatrixOrder.Append);
    }
    
    private SizeF GetAlignmentOffset(SizeF imageSize)
    {
        // The horizontal part is isolated by masking with Center: Right shifts by the full width
        // and Center by half, so a width of 40 gives -40 or -20, and any other value gives 0.
        Alignment alignment = Alignment.Center & GetTransform();
        float width;
        switch (alignment)
        {
            case Alignment.Right:
                width = -imageSize.Width;
                break;
            case Alignment.Center:
                width = -imageSize.Width / 2f;
                break;
            default:
                width = 0f;
                break;
        }
        // The vertical part is isolated by masking with Baseline: Top shifts by the ascent, Bottom
        // by minus the descent, and any other value by 0.
        alignment = Alignment.Baseline & GetTransform();
        float height;
        switch (alignment)
        {
            case Alignment.Top:
                height = Canvas2.GetAscent(GetMetrics2());
                break;
            case Alignment.Bottom:
                height = -Canvas2.GetDescent(GetMetrics2());
                break;
            default:
                height = 0f;
                break;
        }
        return new SizeF(width, height);
    }
    
    private void ApplyFlip(TransformMatrix imageTransform, float rotation, float vrotation)
    {
        if (IsMirrored())
            imageTransform.Scale(Math.Sign(rotation), Math.Sign(vrotation), MatrixOrder.Append);
    }
    
    public TransformMatrix BuildGlyphTransform(FontSpec2 spec, float rotation, float vrotation, Cluster cluster)
    {
        TransformMatrix textTransform = new TransformMatrix();
        textTransform.Scale(GetPen().GetWidthScale(GetMetrics2()), 1f, MatrixOrder.Append);
        if (spec == FontSpec2.Rotated)
        {
            // With rotation 2 and vrotation -4 the ratio is 2, and on an unmirrored viewport the
            // glyph is scaled by 2 and -1.
            float width = Math.Abs(vrotation / rotation);
            textTransform.Scale((!IsMirrored() ? Math.Sign(rotation) : 1f) * width, !IsMirrored() ? Math.Sign(vrotation) : 1f, MatrixOrder.Append);
        }
        // A null cluster, as passed by NeedsWrap, never takes the vertical rotation branch.
        bool flag = cluster != null && IsRotatedCharacter(cluster.Codepoints[0]);
        if (GetPen().IsVertical() && flag)
        {
            // Upright characters on a vertical canvas are turned a quarter turn, then shifted by a
            // font-dependent origin.
            textTransform.Rotate(-90f, MatrixOrder.Append);
            if (IsCJK(GetMetrics2().GetFontName(), cluster.Codepoints[0]))
            {
                int glyphIndex = cluster.Glyphs[0].GlyphIndex;
                GlyphMetrics3 glyphMetrics = new FontFaceLoader().MapGlyphs(GetMetrics2().GetFace(), new IntList(new int[] { glyphIndex }))[glyphIndex];
                // Converts font units to pixels: a 16-pixel size with 2048 units per em gives
                // 0.0078125, so a vertical origin of 1024 units becomes 8 pixels.
                float num = GetMetrics2().GetSizeInPixels() / glyphMetrics.GetUnitsPerEm();
                textTransform.Translate(glyphMetrics.GetVerticalOriginX() * num, glyphMetrics.GetVerticalOriginY() * num, MatrixOrder.Append);
            }
            else
                textTransform.Translate(GetMetrics2().GetEmHeight() - GetMetrics2().GetBaselineShift(), GetMetrics2().GetBaselineShift(), MatrixOrder.Append);
        }
        return textTransform;
    }
    
    private static bool IsRotatedCharacter(int codePoint)
    {
        // True for characters CharClassifier reports as CJK and for code points 8208 through 8214
        // inclusive.
        return CharClassifier.IsCjkCharCode(codePoint) || codePoint >= 8208 && codePoint <= 8214;
    }
    
    private static bool IsCJK(string fontName, int codePoint)
    {
        // Only one font name, fetched from the string table, qualifies; for it, code points 19968
        // through 40959 inclusive return true.
        if (fontName != StringTable2.Lookup(-2076960890))
            return false;
        return codePoint >= 19968 && codePoint <= 40959;
    }
    
    public bool NeedsWrap(FontSpec2 spec, float rotation, float vrotation)
    {
        // Vertical canvases always need it; otherwise only when the glyph matrix built without a
        // cluster is not the identity, such as a width scale other than 1.
        if (GetPen().IsVertical())
            return true;
        return !BuildGlyphTransform(spec, rotation, vrotation, null).IsIdentity();
    }
    
    private bool IsMirrored()
    {
        return GetViewport().Transform().GetScaleX() < 0f || GetViewport().Transform().GetScaleY() < 0f;
    }
    
    public TransformMatrix GetTransform2()
    {
        TransformMatrix m = GetViewport().Transform().Clone();
        // Prepending applies the source box scale to points before the viewport transform.
        m.Scale(GetSourceBox().GetScaleX(), GetSourceBox().GetScaleY(), MatrixOrder.Prepend);
        return m;
    }
    
    internal void DrawRect(RectangleF rect)
    {
        Geometry2 shape = new RectGeometry(rect);
        // Rectangles arrive in logical units and are mapped to device space here; DrawPath and
        // DrawGeometry pass their input on without this mapping.
        shape = shape.Transform(GetViewport().Transform());
        GetDrawList().ApplyOperation(shape, DrawMode.Stroke);
    }
    
    internal void FillRect(RectangleF rect)
    {
        Geometry2 shape = new RectGeometry(rect);
        shape = shape.Transform(GetViewport().Transform());
        GetDrawList().ApplyOperation(shape, DrawMode.Fill);
    }
    
    internal void DrawPath(PathData path, DrawMode mode)
    {
        StateWrapper wrapper = new StateWrapper(path);
        GetDrawList().ApplyOperation((Geometry2)wrapper, mode);
    }
    
    internal void DrawGeometry(Geometry2 geometry, DrawMode mode)
    {
        GetDrawList().ApplyOperation(geometry, mode);
    }
    
    internal void Flush()
    {
        GetDrawList().Commit();
    }
    
    internal void MoveTo(SizeF size)
    {
        // The size is treated as a point and mapped through the viewport transform before it is
        // added.
        PointF position = GetViewport().Transform().TransformPoint(new PointF(size.Width, size.Height));
        GetDrawList().AddPoint(position);
    }
    
    internal void ClosePath()
    {
        GetDrawList().Reset();
    }
    
    IRectangleLayout ITextMeasurer.GetLayoutTarget()
    {
        return GetViewport();
    }
    
    public ViewportFitter GetViewport()
    {
        return mViewport;
    }
    
    public float GetAscent()
    {
        // Returns the sign of the viewport's horizontal scale (1, -1 or 0), not a font
        // measurement.
        return Math.Sign(GetViewport().Transform().GetScaleX());
    }
    
    public float GetDescent()
    {
        return Math.Sign(GetViewport().Transform().GetScaleY());
    }
    
    public NodeWriter2 GetFont()
    {
        return GetMetrics().CreateWriter(this);
    }
    
    public FillSource2 GetBrush()
    {
        return mBrush.ApplyTo(this);
    }
    
    public Canvas2 GetPen()
    {
        return mCanvas;
    }
    
    private void SetCanvas(Canvas2 canvas)
    {
        mCanvas = canvas;
    }
    
    public FontBase GetMetrics2()
    {
        // Resolved by the canvas on each call from the render options and source box.
        return GetPen().ResolveFont(GetRenderOptions(), GetSourceBox());
    }
    
    public ColorValue2 GetPath()
    {
        // In Transparent mode the result is a ColorValue2 built from 0 and the stored colour; the
        // stored colour itself is left unchanged.
        if (GetRegion() == BrushInfo.Transparent)
            return new ColorValue2(0, mColor);
        return mColor;
    }
    
    public void SetPosition(ColorValue2 color)
    {
        mColor = color;
    }
    
    public BrushInfo GetRegion()
    {
        return mBrushInfo;
    }
    
    public void SetDirection(BrushInfo brushInfo)
    {
        mBrushInfo = brushInfo;
    }
    
    public ColorValue2 GetClip()
    {
        return mAnchor;
    }
    
    public void SetAnchor(ColorValue2 anchor)
    {
        mAnchor = anchor;
    }
    
    public Alignment GetTransform()
    {
        // Returns the alignment flags, which GetAlignmentOffset masks and IsEmpty tests for
        // UpdateCurrentPoint.
        return mAlignment;
    }
    
    public void SetAlignment(Alignment alignment)
    {
        mAlignment = alignment;
    }
    
    public bool IsEmpty()
    {
        return (GetTransform() & Alignment.UpdateCurrentPoint) != 0;
    }
    
    public LineBreakMode GetMatrix()
    {
        return mLineBreakMode;
    }
    
    public void SetLineBreak(LineBreakMode mode)
    {
        mLineBreakMode = mode;
    }
    
    public GeometryKind GetCanvas()
    {
        return mGeometryKind;
    }
    
    public void SetSpacing(GeometryKind kind)
    {
        mGeometryKind = kind;
    }
    
    public int GetCount()
    {
        return mIndex;
    }
    
    public void SetIndex(int index)
    {
        mIndex = index;
    }
    
    public PathBuilder GetDrawList()
    {
        return mPathBuilder;
    }
    
    IFontConsumer ITextMeasurer.GetEncoding()
    {
        return GetDrawList();
    }
    
    public PointF GetOrigin()
    {
        return mOffset;
    }
    
    public void SetOffset(PointF offset)
    {
        mOffset = offset;
    }
    
    public StateAccessor GetStyleSet()
    {
        return mStateAccessor;
    }
    
    public Region3 GetLayout()
    {
        return mScaleMode;
    }
    
    public void SetScaleMode(Region3 mode)
    {
        mScaleMode = mode;
    }
    
    public ArcDirection GetBounds()
    {
        // Non-extended contexts report no direction; in extended ones only Clockwise maps to
        // clockwise and every other scale mode to counter-clockwise.
        if (!mIsExtended)
            return ArcDirection.Unspecified;
        Region3 mode = GetLayout();
        if (mode == Region3.Clockwise)
            return ArcDirection.Clockwise;
        return ArcDirection.CounterClockwise;
    }
    
    public FillSettings GetMetrics()
    {
        return mFillSettings;
    }
    
    private void SetFillSettings(FillSettings settings)
    {
        mFillSettings = settings;
    }
    
    public GeometryBounds GetSourceBox()
    {
        return mBounds;
    }
    
    public LayoutContext4 GetRenderOptions()
    {
        return mLayoutContext;
    }
}
