/*
 * Tracks the mutable drawing state used while rendering records read through a MetafileReader:
 * colors, text alignment, fill mode, character spacing, and the pen, brush and font objects
 * selected from an object table. Clipping goes through a clip builder that starts as the reader's
 * bounds, and rectangles are mapped through the frame matrix before being combined. SaveState and
 * RestoreState copy every field except orientation to and from a DrawingContext3 snapshot,
 * delegating clip, frame and stroke tracker to their own save and restore. The pen and the sized
 * font are built lazily and cached, and any setter or selection that affects them nulls the cache.
 * Text placement combines alignment offset, page matrix, font angle, optional mirroring and, for
 * non-EMF input, a vertical height scale.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DrawingContext2
{
    /// <summary>
    /// Looked up by index in SelectGdiObject and GetRenderOutput; this class never adds to it.
    /// </summary>
    private readonly WmfObjectTable objectTable;
    private readonly MetafileReader reader;
    private readonly bool isEmf;
    private readonly LayoutContext2 layoutContext;
    /// <summary>
    /// Holds the current clip; every clip method edits it in place, and SaveState captures it.
    /// </summary>
    private readonly PathBuilder7 clipBuilder;
    private readonly FrameDescriptor frame;
    private ArgbColor3 fillBrush;
    private SamplingMode scaleMode;
    private BlendMode rotation;
    private int charSpacing;
    private PathFillMode fillMode;
    /// <summary>
    /// Metrics cache built by GetFontMetrics from the current font; null means "rebuild on next
    /// use".
    /// </summary>
    private SizedFont sizedFont;
    private PriorityItemBase drawingTool;
    private FontRecord font;
    private RenderOptions5 penFactory;
    /// <summary>
    /// Pen cache; null forces GetOrCreatePen to build a new pen from the pen factory and the active
    /// brush.
    /// </summary>
    private Pen2 pen;
    private TextAlign2 textAlign;
    private ArgbColor3 strokeBrush;
    private readonly InkStrokeTracker strokeTracker;
    private PointF origin = PointF.Empty;
    private FontStyle3 orientation = FontStyle3.Horizontal;

    internal DrawingContext2(WmfObjectTable objectTable, MetafileReader reader, bool isEmf, LayoutContext2 layoutContext)
    {
        this.objectTable = objectTable;
        this.reader = reader;
        this.isEmf = isEmf;
        this.layoutContext = layoutContext;
        // The clip starts as the whole reader bounds, so nothing is clipped until an operation
        // narrows it.
        this.clipBuilder = new PathBuilder7((RectangleF)reader.GetBounds());
        this.frame = reader.GetFrameData();
        this.strokeTracker = new InkStrokeTracker(this);
        // Defaults are applied last, after all readonly collaborators exist.
        this.Initialize();
    }

    /// <summary>
    /// Sets default state: white fill, black stroke, left alignment, alternate fill, zero spacing
    /// and a round-capped pen. The sized font is left null, so metrics are built lazily from the
    /// default font on first use.
    /// </summary>
    private void Initialize()
    {
        this.scaleMode = SamplingMode.Opaque;
        this.fillBrush = ArgbColor3.White;
        this.strokeBrush = ArgbColor3.Black;
        this.textAlign = TextAlign2.Left;
        this.charSpacing = 0;
        this.fillMode = PathFillMode.Alternate;
        this.rotation = BlendMode.CopyPen;
        this.font = new FontRecord(this.isEmf);
        this.penFactory = new RenderOptions5();
        // This first pen uses the stroke brush; a pen rebuilt by GetOrCreatePen uses the active
        // fill brush instead.
        this.pen = new Pen2(this.strokeBrush);
        this.pen.EndCap(LineCap.Round);
        this.pen.StartCap(LineCap.Round);
        this.pen.LineJoin(LineJoin.Round);
        this.drawingTool = new DefaultRecord(ArgbColor3.White);
    }

    public DrawingContext3 SaveState()
    {
        DrawingContext3 state = new DrawingContext3();
        state.Canvas(this.clipBuilder.Capture());
        state.Brush(this.frame.SaveState());
        state.Margin(this.strokeTracker.SaveState());
        state.Pen(this.fillBrush);
        state.Offset(this.origin);
        state.Transform(this.scaleMode);
        state.Clip(this.rotation);
        state.Depth(this.charSpacing);
        state.Style(this.textAlign);
        state.Outline(this.strokeBrush);
        state.Layer(this.fillMode);
        state.Font(this.drawingTool);
        state.Background(this.font);
        state.Border(this.sizedFont);
        state.Shadow(this.penFactory);
        state.Effect(this.pen);
        return state;
    }

    /// <summary>
    /// Mirrors SaveState field for field, restoring the cached pen and sized font together with
    /// their pen factory and font. Orientation is not part of the snapshot and keeps its current
    /// value.
    /// </summary>
    public void RestoreState(DrawingContext3 state)
    {
        this.clipBuilder.Restore(state.Canvas());
        this.frame.RestoreState(state.Brush());
        this.strokeTracker.RestoreState(state.Margin());
        this.fillBrush = state.Pen();
        this.origin = state.Offset();
        this.scaleMode = state.Transform();
        this.rotation = state.Clip();
        this.charSpacing = state.Depth();
        this.textAlign = state.Style();
        this.strokeBrush = state.Outline();
        this.fillMode = state.Layer();
        this.drawingTool = state.Font();
        this.font = state.Background();
        this.sizedFont = state.Border();
        this.penFactory = state.Shadow();
        this.pen = state.Effect();
    }

    /// <summary>
    /// Adds charSpacing once per code point to the measured width: "abc" measured at 30 with
    /// spacing 2 gives 30 + 3 * 2 = 36. Height is unchanged.
    /// </summary>
    public SizeF MeasureText(string text)
    {
        SizeF sizeF = this.GetFontMetrics().MeasureString(text);
        return new SizeF(sizeF.Width + CodePointEnumerator.CountCodePoints(text) * this.charSpacing, sizeF.Height);
    }

    internal void SelectGdiObject(int index)
    {
        // An empty slot is ignored and leaves the current selection as it was.
        IIndexedResource resource = this.objectTable[index];
        if (resource == null)
        {
            return;
        }
        switch (resource.Category())
        {
        case RecordKind.Pen:
            this.penFactory = (RenderOptions5)resource;
            // Selecting a pen factory drops the cached pen so the next GetOrCreatePen builds one
            // from it.
            this.pen = null;
            return;
        case RecordKind.Brush:
            this.drawingTool = (PriorityItemBase)resource;
            return;
        case RecordKind.Font:
            this.font = (FontRecord)resource;
            // The cached metrics belong to the previous font, so they are cleared and rebuilt on
            // demand.
            this.sizedFont = null;
            return;
        case RecordKind.ColorSpace:
        case RecordKind.Dib:
        case RecordKind.Bitmap:
            // These kinds are accepted but change nothing in this context.
            return;
        default:
            throw new InvalidOperationException("Unknown GDI object type.");
        }
    }

    internal Brush2 GetRenderOutput(int index)
    {
        // The entry must be a PriorityItemBase; any other kind makes the cast throw.
        return ((PriorityItemBase)this.objectTable[index]).BuildOutput(this);
    }

    /// <summary>
    /// Builds the text transform in appended order: alignment offset, then the text position, then
    /// the page matrix. It then rotates about the page-space position by moving that point to the
    /// origin, rotating by the negated font angle, optionally mirroring, scaling height for non-EMF
    /// input, and moving the point back.
    /// </summary>
    internal TransformMatrix BuildTransform(PointF position, SizeF size, TextEncoding2 encoding, float width, float height)
    {
        SizeF offset = this.GetAlignmentOffset(size);
        TransformMatrix matrix = new TransformMatrix();
        matrix.Translate(offset.Width, offset.Height, MatrixOrder.Append);
        matrix.Translate(position.X, position.Y, MatrixOrder.Append);
        matrix.Multiply(this.GetPageTransform().GetMatrix(), MatrixOrder.Append);
        // The page-space position is the pivot, so rotation and scaling do not move the text
        // anchor.
        PointF pointF = this.GetPageTransform().GetMatrix().TransformPoint(position);
        matrix.Translate(-pointF.X, -pointF.Y, MatrixOrder.Append);
        matrix.Rotate(-this.font.GetAngle(), MatrixOrder.Append);
        if (encoding == TextEncoding2.Scaled)
        {
            this.ApplyMirroring(matrix, width, height);
        }
        if (!this.isEmf)
        {
            this.ApplyHeightScale(matrix);
        }
        matrix.Translate(pointF.X, pointF.Y, MatrixOrder.Append);
        return matrix;
    }

    /// <summary>
    /// Divides the Y axis by the font's computed scale, so a scale of 2 halves glyph height.
    /// </summary>
    private void ApplyHeightScale(TransformMatrix matrix)
    {
        FontRecord fontRecord = this.GetFontObject();
        matrix.Scale(1f, 1f / fontRecord.ComputeScale(this.layoutContext, this.reader), MatrixOrder.Append);
    }

    /// <summary>
    /// Horizontal offset comes from the Center bits of textAlign: Right shifts by the full width,
    /// Center by half (width 100 gives -50), anything else by 0. Vertical offset comes from the
    /// Baseline bits: Top moves down by the ascent, Bottom up by the descent, baseline stays at 0.
    /// </summary>
    private SizeF GetAlignmentOffset(SizeF size)
    {
        TextAlign2 align = TextAlign2.Center & this.textAlign;
        float width;
        switch (align)
        {
        case TextAlign2.Right:
            width = -size.Width;
            break;
        case TextAlign2.Center:
            width = -size.Width / 2f;
            break;
        default:
            width = 0.0f;
            break;
        }
        align = TextAlign2.Baseline & this.textAlign;
        float height;
        switch (align)
        {
        case TextAlign2.Top:
            height = this.GetFontMetrics().GetCharOffset(this.GetFontMetrics().GetFontFile().GetMetrics().GetAscent());
            break;
        case TextAlign2.Bottom:
            height = -this.GetFontMetrics().GetCharOffset(this.GetFontMetrics().GetFontFile().GetMetrics().GetDescent());
            break;
        default:
            height = 0.0f;
            break;
        }
        return new SizeF(width, height);
    }

    /// <summary>
    /// Only a flipped page is mirrored, using the signs of width and height; a zero width or height
    /// gives sign 0 and collapses that axis.
    /// </summary>
    private void ApplyMirroring(TransformMatrix matrix, float width, float height)
    {
        if (this.IsFlipped())
        {
            matrix.Scale((float)Math.Sign(width), (float)Math.Sign(height), MatrixOrder.Append);
        }
    }

    /// <summary>
    /// Per-glyph transform: X is scaled by the font ratio. In Scaled encoding X is further scaled
    /// by |height / width| and both axes take the signs of width and height, unless the page is
    /// flipped, because ApplyMirroring handles signs in that case. With width 10, height -20 and no
    /// flip this gives X times 2 and Y times -1.
    /// </summary>
    internal TransformMatrix BuildRotationTransform(TextEncoding2 encoding, float width, float height, int codePoint)
    {
        TransformMatrix matrix = new TransformMatrix();
        matrix.Scale(this.font.ComputeRatio(this.sizedFont), 1f);
        if (encoding == TextEncoding2.Scaled)
        {
            float num = Math.Abs(height / width);
            matrix.Scale((this.IsFlipped() ? 1f : (float)Math.Sign(width)) * num, this.IsFlipped() ? 1f : (float)Math.Sign(height), MatrixOrder.Append);
        }
        // In a vertical font, only East Asian characters are turned -90 degrees and shifted by
        // line height minus descent and by the descent.
        if (this.GetFontObject().IsVertical() && CharacterClassifier.IsEastAsian((char)codePoint))
        {
            matrix.Rotate(-90f, MatrixOrder.Append);
            matrix.Translate(this.GetFontMetrics().GetLineHeight() - this.GetFontMetrics().GetDescent(), this.GetFontMetrics().GetDescent(), MatrixOrder.Append);
        }
        return matrix;
    }

    /// <summary>
    /// Tests the same conditions BuildRotationTransform reacts to, so callers can skip an identity
    /// transform. A vertical font always returns true, even though only East Asian characters are
    /// rotated.
    /// </summary>
    internal bool NeedsTransform(TextEncoding2 encoding, float width, float height)
    {
        if (!FloatComparer.AreEqual(this.font.ComputeRatio(this.sizedFont), 1f))
        {
            return true;
        }
        if (encoding == TextEncoding2.Scaled)
        {
            if (!FloatComparer.AreEqual(Math.Abs(height / width), 1f))
            {
                return true;
            }
            if (!this.IsFlipped() && (width < 0.0f || height < 0.0f))
            {
                return true;
            }
        }
        return this.GetFontObject().IsVertical();
    }

    /// <summary>
    /// A negative scale on either page axis counts as flipped.
    /// </summary>
    private bool IsFlipped()
    {
        if (this.GetPageTransform().GetMatrix().GetScaleX() < 0.0f)
        {
            return true;
        }
        return this.GetPageTransform().GetMatrix().GetScaleY() < 0.0f;
    }

    internal TransformMatrix GetPageMatrix()
    {
        // Cloned so the frame's own matrix is not changed by the scaling below.
        TransformMatrix matrix = this.GetPageTransform().GetMatrix().Clone();
        matrix.Scale(this.reader.GetWidthInches(), this.reader.GetHeightInches());
        return matrix;
    }

    internal void ClipToRectangle(RectangleF rect)
    {
        // Rectangles arrive in page units and are mapped through the frame matrix before being
        // intersected with the clip.
        Region2 region = new PositionedRectangle(rect);
        region = region.Transform(this.frame.GetMatrix());
        this.clipBuilder.AddSegment(region, ClipOperation.Intersect);
    }

    internal void ExcludeRectangle(RectangleF rect)
    {
        // Mapped the same way as ClipToRectangle but removed from the clip instead.
        Region2 region = new PositionedRectangle(rect);
        region = region.Transform(this.frame.GetMatrix());
        this.clipBuilder.AddSegment(region, ClipOperation.Exclude);
    }

    internal void ClipToPath(PathBuilder path, ClipOperation operation)
    {
        // Unlike rectangles, the path is wrapped without a frame-matrix transform.
        ContextWrapper wrapper = new ContextWrapper(path);
        this.clipBuilder.AddSegment(wrapper, operation);
    }

    internal void ClipToShape(Region2 region, ClipOperation operation)
    {
        this.clipBuilder.AddSegment(region, operation);
    }

    internal void ResetClip()
    {
        this.clipBuilder.MergeCurrentPath();
    }

    internal void SetClipExtent(SizeF size)
    {
        // The size is mapped as a point through the frame matrix, so any translation in the matrix
        // is applied too.
        PointF pointF = this.frame.GetMatrix().TransformPoint(new PointF(size.Width, size.Height));
        this.clipBuilder.AddPoint(pointF);
    }

    internal void ClearClip()
    {
        this.clipBuilder.Reset();
    }

    public FrameDescriptor GetPageTransform()
    {
        return this.frame;
    }

    public float GetHorizontalDirection()
    {
        return (float)Math.Sign(this.GetPageTransform().GetMatrix().GetScaleX());
    }

    public float GetVerticalDirection()
    {
        return (float)Math.Sign(this.GetPageTransform().GetMatrix().GetScaleY());
    }

    /// <summary>
    /// The pen takes the active brush at creation time. Changing the fill or the background mode
    /// clears the cache.
    /// </summary>
    internal Pen2 GetOrCreatePen()
    {
        // The built pen picks up transparency from GetActiveBrush; SetFillBrush, SetScaleMode and
        // pen selection clear the cache.
        if (this.pen != null)
        {
            return this.pen;
        }
        this.pen = this.penFactory.CreatePen(this.GetActiveBrush());
        return this.pen;
    }

    internal Brush2 GetDrawingToolOutput()
    {
        return this.drawingTool.BuildOutput(this);
    }

    internal FontRecord GetFontObject()
    {
        return this.font;
    }

    internal SizedFont GetFontMetrics()
    {
        // Created from the current font on first use; SelectGdiObject clears it when a font is
        // selected.
        if (this.sizedFont == null)
        {
            this.sizedFont = this.font.CreateFont(this.layoutContext, this.reader);
        }
        return this.sizedFont;
    }

    internal ArgbColor3 GetActiveBrush()
    {
        // In Transparent mode a color built from 0 and the fill brush is returned instead of the
        // fill brush itself.
        if (this.scaleMode == SamplingMode.Transparent)
        {
            return new ArgbColor3(0, this.fillBrush);
        }
        return this.fillBrush;
    }

    internal void SetFillBrush(ArgbColor3 brush)
    {
        this.fillBrush = brush;
        // The cached pen was built from the old fill brush, so it is dropped.
        this.pen = null;
    }

    internal SamplingMode GetScaleMode()
    {
        return this.scaleMode;
    }

    internal void SetScaleMode(SamplingMode mode)
    {
        this.scaleMode = mode;
        // The scale mode changes what GetActiveBrush returns, so the pen cache is dropped.
        this.pen = null;
    }

    internal ArgbColor3 GetStrokeBrush()
    {
        return this.strokeBrush;
    }

    internal void SetStrokeBrush(ArgbColor3 brush)
    {
        // Does not clear the pen cache, because cached pens are built from the fill brush.
        this.strokeBrush = brush;
    }

    internal TextAlign2 GetTextAlign()
    {
        return this.textAlign;
    }

    internal void SetTextAlign(TextAlign2 align)
    {
        this.textAlign = align;
    }

    internal PathFillMode GetFillMode()
    {
        return this.fillMode;
    }

    internal void SetFillMode(PathFillMode mode)
    {
        this.fillMode = mode;
    }

    internal BlendMode GetRotation()
    {
        return this.rotation;
    }

    internal void SetRotation(BlendMode mode)
    {
        this.rotation = mode;
    }

    internal int GetCharSpacing()
    {
        return this.charSpacing;
    }

    internal void SetCharSpacing(int spacing)
    {
        this.charSpacing = spacing;
    }

    /// <summary>
    /// Returns the live builder, so changes made through it alter this context's clip.
    /// </summary>
    internal PathBuilder7 GetClipRegion()
    {
        return this.clipBuilder;
    }

    internal PointF GetOrigin()
    {
        return this.origin;
    }

    internal void SetOrigin(PointF point)
    {
        this.origin = point;
    }

    public InkStrokeTracker GetViewport()
    {
        return this.strokeTracker;
    }

    public FontStyle3 GetOrientation()
    {
        return this.orientation;
    }

    public void SetOrientation(FontStyle3 value)
    {
        this.orientation = value;
    }

    /// <summary>
    /// Non-EMF input always reports Default; EMF reports Vertical or Horizontal from the
    /// orientation field.
    /// </summary>
    public PageDirection GetPageDirection()
    {
        if (!this.isEmf)
        {
            return PageDirection.Default;
        }
        if (this.orientation == FontStyle3.Vertical)
        {
            return PageDirection.Vertical;
        }
        return PageDirection.Horizontal;
    }

    public RenderOptions5 GetPenFactory()
    {
        return this.penFactory;
    }
}
