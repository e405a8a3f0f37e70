/*
 * Holds the drawing state for metafile playback: modes, colors, text alignment, the selected pen,
 * brush and font, the window bounds, and the world and page transforms. Setters store values and
 * clear cached derived objects (stroke style, text brush and font metrics), which the getters then
 * rebuild lazily from the current descriptors. Pen, brush and font arrive from the context's
 * object table through ApplyStyleChunk. GetTransform combines the world transform with a page
 * transform that is built once on demand and replaced only by UpdateContentTransform, so callers
 * must call that after changing the map mode, bounds or content size.
 */
using System;
using System.Drawing;

internal sealed class ShapeRenderState
{
	/// <summary>
	/// The context supplies the object table, the metafile header and the output frame used by the
	/// lookups and transforms.
	/// </summary>
	private readonly MetafileRenderContext context;

	private BackgroundMode backgroundMode;

	private MapMode mapMode;

	/// <summary>
	/// The background color feeds GetFillStyle, the background of pen strokes and the back color of
	/// hatched brushes.
	/// </summary>
	private RgbColor backgroundColor;

	private RgbColor foregroundColor;

	private TextAlignment textAlignment;

	private int characterSpacing;

	private PolyFillMode polyFillMode;

	private StretchMode stretchMode;

	private RasterOperation rasterOperation;

	private GridMode gridMode;

	private LineMode lineMode;

	private DashMode dashMode;

	private CapMode capMode;

	private JoinMode joinMode;

	private BlendMode blendMode;

	private int margin;

	private int scale;

	/// <summary>
	/// The world transform is applied before the page transform in GetTransform, and
	/// ModifyWorldTransform changes it in place.
	/// </summary>
	private AffineMatrix2 worldTransform;

	/// <summary>
	/// Null until GetPageTransform first needs it, because Reset never sets it.
	/// </summary>
	private AffineMatrix2 pageTransform;

	/// <summary>
	/// Null means no clip is set, and GetClipRegion creates a region on demand.
	/// </summary>
	private Region clipRegion;

	private ChannelData3 penDescriptor;

	private FillDescriptor brushDescriptor;

	private FontDescriptor fontDescriptor;

	/// <summary>
	/// Cached stroke; null means GetStrokeBrush rebuilds it from penDescriptor.
	/// </summary>
	private StrokeStyle strokeStyle;

	/// <summary>
	/// Cached text brush; null means GetTextBrush rebuilds it from brushDescriptor.
	/// </summary>
	private BrushBase textBrush;

	/// <summary>
	/// Cached font; null means GetFontSpec recreates it from fontDescriptor.
	/// </summary>
	private TextFontMetrics fontMetrics;

	/// <summary>
	/// Set by SetSize and cleared by SetMapMode and Reset; Isotropic mapping uses bounds and
	/// contentSize only while this is true.
	/// </summary>
	private bool hasSize;

	/// <summary>
	/// Window origin and extent in logical units, which UpdateContentTransform maps onto the
	/// context frame; Reset overwrites this initial value.
	/// </summary>
	private RectangleF bounds = RectangleF.Empty;

	private SizeF contentSize = SizeF.Empty;

	/// <summary>
	/// Initializes a new instance of the <see cref="ShapeRenderState"/> class.
	/// </summary>
	/// <param name="context">The render context.</param>
	internal ShapeRenderState(MetafileRenderContext context)
	{
	    this.context = context;
	    // Reset gives every mode, color and descriptor its default before the state is used.
	    this.Reset();
	}

	/// <summary>
	/// Gets the string size.
	/// </summary>
	/// <param name="text">The text.</param>
	/// <returns>Size.</returns>
	public SizeF MeasureText(string text)
	{
	    SizeF size = this.GetFontSpec().MeasureString(text, false);
	    // Spacing is added once per character, e.g. a measured width of 50 for 5 characters with
	    // spacing 2 gives 60.
	    return new SizeF(size.Width + text.Length * this.characterSpacing, size.Height);
	}

	/// <summary>
	/// Selects the graphics object stored at the given index.
	/// </summary>
	/// <param name="index">The index.</param>
	internal void ApplyStyleChunk(int index)
	{
	    // A null table entry at the index throws instead of being skipped.
	    IPositionSetter graphicsObject = this.context.GetObjectTable()[index];
	    if (object.ReferenceEquals(graphicsObject, null))
	    {
	        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109724922), index, index));
	    }

	    switch (graphicsObject.GetKind())
	    {
	        case GraphicsObjectKind.Pen:
	            // A new pen leaves the cached stroke out of date, so it is cleared.
	            this.penDescriptor = (ChannelData3)graphicsObject;
	            this.strokeStyle = null;
	            break;
	        case GraphicsObjectKind.Brush:
	            this.brushDescriptor = (FillDescriptor)graphicsObject;
	            // A brush change updates the hatch back color and then clears the cached text
	            // brush.
	            this.InvalidateTextBrush();
	            break;
	        case GraphicsObjectKind.Font:
	            this.fontDescriptor = (FontDescriptor)graphicsObject;
	            // Clearing the metrics makes the next GetFontSpec build the newly selected font.
	            this.fontMetrics = null;
	            break;
	        case GraphicsObjectKind.Palette:
	        case GraphicsObjectKind.ColorSpace:
	        case GraphicsObjectKind.Region:
	            // These kinds are accepted but change no state, while any other kind throws.
	            break;
	        default:
	            throw new InvalidOperationException(StringTable.DecodeString(2109724678));
	    }
	}

	/// <summary>
	/// Sets the location.
	/// </summary>
	/// <param name="origin">The value.</param>
	internal void SetOrigin(PointF origin)
	{
	    // Only the origin moves; the current width and height are kept.
	    this.bounds = new RectangleF(origin.X, origin.Y, this.bounds.Width, this.bounds.Height);
	}

	/// <summary>
	/// Sets the size.
	/// </summary>
	/// <param name="size">The value.</param>
	internal void SetSize(SizeF size)
	{
	    this.bounds = new RectangleF(this.bounds.X, this.bounds.Y, size.Width, size.Height);
	    // Marks the extent as explicitly set, which Isotropic mapping requires.
	    this.hasSize = true;
	}

	/// <summary>
	/// Sets the proportionally scaled content size.
	/// </summary>
	/// <param name="size">The value.</param>
	internal void SetContentSize(SizeF size)
	{
	    // The size is stored already reduced by ScaleProportionally, so both axes share one
	    // magnitude.
	    this.contentSize = ScaleProportionally(size);
	}

	/// <summary>
	/// Creates a clone of the current instance.
	/// </summary>
	/// <returns>A clone of the current instance.</returns>
	internal ShapeRenderState Clone()
	{
	    // MemberwiseClone copies references, so the descriptors and the cached stroke, brush and
	    // font stay shared with the original.
	    ShapeRenderState clone = (ShapeRenderState)this.MemberwiseClone();
	    if (!object.ReferenceEquals(this.worldTransform, null))
	    {
	        // The matrices are copied because ModifyWorldTransform changes them in place, and
	        // sharing one would let either state alter the other.
	        clone.worldTransform = this.worldTransform.Clone();
	    }

	    if (!object.ReferenceEquals(this.pageTransform, null))
	    {
	        clone.pageTransform = this.pageTransform.Clone();
	    }

	    if (this.clipRegion != null)
	    {
	        clone.clipRegion = this.clipRegion.Clone();
	    }

	    return clone;
	}

	private float GetHorizontalOffset(SizeF size)
	{
	    // Masking with Center keeps only those bits, so Right and Center are told apart within
	    // them; any other result gives 0.
	    switch (TextAlignment.Center & this.textAlignment)
	    {
	        case TextAlignment.Right:
	            return size.Width;

	        case TextAlignment.Center:
	            return size.Width / 2.0f;

	        default:
	            return 0.0f;
	    }
	}

	private float GetVerticalOffset(TextFontMetrics metrics)
	{
	    // Masked the same way with Baseline: Top returns the ascent, Bottom returns the negated
	    // descent, and any other value gives 0.
	    switch (TextAlignment.Baseline & this.textAlignment)
	    {
	        case TextAlignment.Top:
	            return metrics.GetAscent();

	        case TextAlignment.Bottom:
	            return -metrics.GetDescent();

	        default:
	            return 0.0f;
	    }
	}

	internal AffineMatrix2 BuildTransform(PointF[] points, SizeF textSize, TextFontMetrics metrics)
	{
	    // Works on a clone so the stored transforms stay unchanged; the alignment shift is
	    // prepended, and its vertical part follows the sign of the y scale.
	    AffineMatrix2 transform = this.GetTransform().Clone();
	    transform.Translate(-this.GetHorizontalOffset(textSize), global::System.Math.Sign(transform.GetScaleY()) * this.GetVerticalOffset(metrics), global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	    float[] elements = transform.GetElements();
	    float[] signs = new float[4];
	    // These are the signs of elements 0, 3, 4 and 5 of the combined matrix.
	    signs[0] = global::System.Math.Sign(elements[0]);
	    signs[1] = global::System.Math.Sign(elements[3]);
	    signs[2] = global::System.Math.Sign(elements[4]);
	    signs[3] = global::System.Math.Sign(elements[5]);
	    float[] factors = signs;
	    // The signs of elements 4 and 5 are kept only where element 0 or element 3 is negative;
	    // otherwise the factor is 1.
	    factors[2] = factors[0] < 0.0f ? factors[2] : 1.0f;
	    factors[3] = factors[1] < 0.0f ? factors[3] : 1.0f;
	    // The caller's first point is mirrored in place by the signs of elements 0 and 3.
	    points[0] = new PointF(factors[0] * points[0].X, factors[1] * points[0].Y);
	    // Example: elements 0 = -2, 3 = 3 and 4 = -10 give factors -1, 1 and -1, so the new matrix
	    // holds 2, 3 and 10 there, element 5 is kept, and elements 1 and 2 are copied unchanged.
	    transform = new AffineMatrix2(factors[0] * elements[0], elements[1], elements[2], factors[1] * elements[3], factors[2] * elements[4], factors[3] * elements[5]);
	    // The rotation is prepended around the mirrored point, shifted by the vertical alignment
	    // offset.
	    transform.RotateAt(-this.fontDescriptor.GetSize() * global::System.Math.Sign(points[0].Y), new PointF(points[0].X, points[0].Y - this.GetVerticalOffset(metrics)), global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	    return transform;
	}

	private void Reset()
	{
	    // Bounds and content size start from the VectorDocument defaults, and hasSize stays false,
	    // so Isotropic mapping uses its fallback until SetSize is called.
	    this.bounds = VectorDocument.DefaultBounds;
	    this.backgroundMode = BackgroundMode.Opaque;
	    this.mapMode = MapMode.Anisotropic;
	    this.backgroundColor = RgbColor.White;
	    this.foregroundColor = RgbColor.Black;
	    this.textAlignment = TextAlignment.Top;
	    this.characterSpacing = 0;
	    this.polyFillMode = PolyFillMode.Alternate;
	    this.stretchMode = StretchMode.BlackOnWhite;
	    this.rasterOperation = RasterOperation.CopyPen;
	    this.gridMode = GridMode.Standard;
	    this.lineMode = LineMode.Solid;
	    this.dashMode = DashMode.Solid;
	    this.capMode = CapMode.Flat;
	    this.joinMode = JoinMode.Round;
	    this.blendMode = BlendMode.Normal;
	    this.margin = 4;
	    this.scale = 1;
	    this.worldTransform = new AffineMatrix2();
	    this.clipRegion = null;
	    this.penDescriptor = new ChannelData3();
	    this.brushDescriptor = new FillDescriptor();
	    this.fontDescriptor = new FontDescriptor();
	    // The default stroke is built from the foreground color with round caps and join, not from
	    // penDescriptor.
	    this.strokeStyle = new StrokeStyle(this.foregroundColor);
	    this.strokeStyle.StartCap(global::System.Drawing.Drawing2D.LineCap.Round);
	    this.strokeStyle.EndCap(global::System.Drawing.Drawing2D.LineCap.Round);
	    this.strokeStyle.LineJoin(global::System.Drawing.Drawing2D.LineJoin.Round);
	    // The default text brush is a solid brush in the background color.
	    this.textBrush = new SolidFillBrush(this.backgroundColor);
	    // The default font metrics come from the font manager at size 12, regular style, not from
	    // fontDescriptor.
	    this.fontMetrics = FontManager.GetDefault().CreateFont(StringTable.DecodeString(2109499012), 12f, FontStyle.Regular);
	    this.contentSize = VectorDocument.GetDefaultSize();
	    this.hasSize = false;
	}

	private void InvalidateTextBrush()
	{
	    // Only hatched brushes depend on the background: Opaque mode gives the hatch the
	    // background color as its back color, and any other mode makes it transparent.
	    if (!object.ReferenceEquals(this.brushDescriptor, null) && this.brushDescriptor.GetFillStyle() == BrushStyle.Hatched)
	    {
	        this.brushDescriptor.SetBackColor(this.GetAnchorMode() == BackgroundMode.Opaque ? this.backgroundColor : RgbColor.Transparent);
	    }

	    this.textBrush = null;
	}

	internal StrokeStyle GetStrokeBrush()
	{
	    // A Nop raster operation means nothing is stroked, so the method returns null and callers
	    // must allow for that.
	    if (this.rasterOperation == RasterOperation.Nop)
	    {
	        return null;
	    }

	    if (this.strokeStyle == null)
	    {
	        // The pen's stroke uses GetFillStyle as its background, which is why background color
	        // or mode changes clear this cache.
	        this.strokeStyle = this.penDescriptor.CreateStrokeStyle(this.GetFillStyle());
	    }

	    return this.strokeStyle;
	}

	internal BrushBase GetTextBrush()
	{
	    if (this.textBrush == null)
	    {
	        // The brush is built once per invalidation with the brush transform of that moment; a
	        // later transform change does not rebuild it.
	        this.textBrush = this.brushDescriptor.CreateBrush(this.CreateBrushTransform());
	    }

	    return this.textBrush;
	}

	internal BrushBase GetBrushForChunk(int index)
	{
	    // A new brush is built on every call without caching, and a table entry that is not a
	    // FillDescriptor makes the cast throw InvalidCastException.
	    FillDescriptor descriptor = (FillDescriptor)this.context.GetObjectTable()[index];
	    return descriptor.CreateBrush(this.CreateBrushTransform());
	}

	private AffineMatrix2 CreateBrushTransform()
	{
	    AffineMatrix2 transform = new AffineMatrix2();
	    MetafileKind kind = this.context.GetHeader().GetKind();
	    // EMF brushes are scaled by DPI over 96, e.g. 192 DPI gives 2, while other kinds undo the
	    // current transform's scale, e.g. a scale of 0.5 gives 2.
	    if (kind == MetafileKind.Emf)
	    {
	        float dpiScale = this.context.GetHeader().GetDpi() / 96.0f;
	        transform.Scale(dpiScale, dpiScale, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	    }
	    else
	    {
	        // A zero scale gives an infinite float factor here.
	        transform.Scale(1.0f / this.GetTransform().GetScaleX(), 1.0f / this.GetTransform().GetScaleY(), global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	    }

	    return transform;
	}

	internal FontDescriptor GetLineStyle()
	{
	    return this.fontDescriptor;
	}

	internal TextFontMetrics GetFontSpec()
	{
	    if (this.fontMetrics == null)
	    {
	        // The font is created from the current descriptor on first use after a font change.
	        this.fontMetrics = this.fontDescriptor.CreateFont();
	    }

	    return this.fontMetrics;
	}

	internal RectangleF GetBounds()
	{
	    return this.bounds;
	}

	internal RgbColor GetFillStyle()
	{
	    if (this.backgroundMode == BackgroundMode.Transparent)
	    {
	        // Transparent mode returns a new RgbColor built from 0 and the background color, while
	        // Opaque returns the color as it is.
	        return new RgbColor(0, this.backgroundColor);
	    }

	    return this.backgroundColor;
	}

	internal void SetBackgroundColor(RgbColor color)
	{
	    this.backgroundColor = color;
	    this.strokeStyle = null;
	    this.InvalidateTextBrush();
	}

	internal BackgroundMode GetAnchorMode()
	{
	    return this.backgroundMode;
	}

	internal void SetBackgroundMode(BackgroundMode mode)
	{
	    this.backgroundMode = mode;
	    this.strokeStyle = null;
	    this.InvalidateTextBrush();
	}

	internal RgbColor GetStrokeStyle()
	{
	    return this.foregroundColor;
	}

	internal void SetForegroundColor(RgbColor color)
	{
	    // The color is only stored, and no cached object is cleared.
	    this.foregroundColor = color;
	}

	internal TextAlignment GetAlignFlags()
	{
	    return this.textAlignment;
	}

	internal void SetTextAlignment(TextAlignment alignment)
	{
	    this.textAlignment = alignment;
	}

	internal MapMode GetSizeMode()
	{
	    return this.mapMode;
	}

	internal void SetMapMode(MapMode mode)
	{
	    this.mapMode = mode;
	    // A new map mode discards any extent set by SetSize, but pageTransform keeps its old value
	    // until UpdateContentTransform runs.
	    this.contentSize = VectorDocument.GetDefaultSize();
	    this.hasSize = false;
	}

	internal PolyFillMode GetPathMode()
	{
	    return this.polyFillMode;
	}

	internal void SetPolyFillMode(PolyFillMode mode)
	{
	    this.polyFillMode = mode;
	}

	internal StretchMode GetWrapMode()
	{
	    return this.stretchMode;
	}

	internal void SetStretchMode(StretchMode mode)
	{
	    this.stretchMode = mode;
	}

	internal RasterOperation GetLayoutMode()
	{
	    return this.rasterOperation;
	}

	internal void SetRasterOperation(RasterOperation operation)
	{
	    // Setting the same operation again keeps the cached stroke.
	    if (operation != this.rasterOperation)
	    {
	        this.rasterOperation = operation;
	        this.strokeStyle = null;
	    }
	}

	internal GridMode GetGridMode()
	{
	    return this.gridMode;
	}

	internal void SetGridMode(GridMode mode)
	{
	    this.gridMode = mode;
	}

	internal int GetSpacing()
	{
	    return this.characterSpacing;
	}

	internal void SetSpacing(int spacing)
	{
	    this.characterSpacing = spacing;
	}

	internal LineMode GetLineMode()
	{
	    return this.lineMode;
	}

	internal void SetLineMode(LineMode mode)
	{
	    this.lineMode = mode;
	}

	internal DashMode GetDashMode()
	{
	    return this.dashMode;
	}

	internal void SetDashMode(DashMode mode)
	{
	    this.dashMode = mode;
	}

	internal CapMode GetCapMode()
	{
	    return this.capMode;
	}

	internal void SetCapMode(CapMode mode)
	{
	    this.capMode = mode;
	}

	internal JoinMode GetJoinMode()
	{
	    return this.joinMode;
	}

	internal void SetJoinMode(JoinMode mode)
	{
	    this.joinMode = mode;
	}

	internal int GetMargin()
	{
	    return this.margin;
	}

	internal void SetMargin(int value)
	{
	    this.margin = value;
	}

	internal BlendMode GetBlendMode()
	{
	    return this.blendMode;
	}

	internal void SetBlendMode(BlendMode mode)
	{
	    this.blendMode = mode;
	}

	internal int GetScale()
	{
	    return this.scale;
	}

	internal void SetScale(int value)
	{
	    this.scale = value;
	}

	private AffineMatrix2 GetPageTransform()
	{
	    // The page transform is built on first request, and after that only UpdateContentTransform
	    // replaces it.
	    if (object.ReferenceEquals(this.pageTransform, null))
	    {
	        this.UpdateContentTransform();
	    }

	    return this.pageTransform;
	}

	/// <summary>
	/// Updates the normalized to page matrix.
	/// </summary>
	internal void UpdateContentTransform()
	{
	    // Each call starts from a new matrix, so the scales are rebuilt from scratch rather than
	    // stacking up.
	    this.pageTransform = new AffineMatrix2();
	    MapMode mode = this.mapMode;
	    switch (mode)
	    {
	        case MapMode.LoMetric:
	            // The fixed modes scale both axes and negate y to flip the vertical axis: the
	            // factor is 72/254 here, then 72/2540, 72/100, 72/1000 and 1/20 for the modes that
	            // follow.
	            this.pageTransform.Scale(0.28346458f, -0.28346458f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            break;
	        case MapMode.HiMetric:
	            this.pageTransform.Scale(0.028346457f, -0.028346457f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            break;
	        case MapMode.LoEnglish:
	            this.pageTransform.Scale(0.71999997f, -0.71999997f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            break;
	        case MapMode.HiEnglish:
	            this.pageTransform.Scale(0.072000004f, -0.072000004f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            break;
	        case MapMode.Twips:
	            this.pageTransform.Scale(0.05f, -0.05f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            break;
	        case MapMode.Isotropic:
	            this.ValidateFrame();
	            if (this.hasSize)
	            {
	                // Both extents are reduced to the smaller magnitude so x and y share one
	                // scale; e.g. bounds of 200 x 100 with a content size of 50 x 50 give 100 x
	                // 100 and a scale of 0.5 on both axes.
	                SizeF scaledSize = ScaleProportionally(this.bounds.Size);
	                // A zero extent gives a scale of 0 instead of dividing by zero.
	                float scaleX = scaledSize.Width == 0.0f ? 0.0f : this.contentSize.Width / scaledSize.Width;
	                float scaleY = scaledSize.Height == 0.0f ? 0.0f : this.contentSize.Height / scaledSize.Height;
	                // The scale is prepended after the translation, so points are scaled first and
	                // then shifted, and the bounds origin lands on the frame origin; e.g. bounds.X
	                // 10, scale 0.5 and frame.X 0 map 10 to 0.
	                this.pageTransform.Translate((float)(-this.GetBounds().X * scaleX) + this.context.GetFrame().X, (float)(-this.GetBounds().Y * scaleY) + this.context.GetFrame().Y, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	                this.pageTransform.Scale(scaleX, scaleY, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            }
	            else
	            {
	                // Without an explicit extent, Isotropic falls back to the LoMetric factor.
	                this.pageTransform.Scale(0.28346458f, -0.28346458f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            }

	            break;
	        case MapMode.Anisotropic:
	            this.ValidateFrame();
	            // Anisotropic scales each axis on its own: a frame width of 400 over a bounds
	            // width of 800 gives 0.5, and zero bounds give 0.
	            float widthRatio = this.bounds.Width != 0.0f ? this.context.GetFrame().Width / this.bounds.Width : 0.0f;
	            float horizontalScale = widthRatio;
	            float heightRatio = this.bounds.Height != 0.0f ? this.context.GetFrame().Height / this.bounds.Height : 0.0f;
	            float verticalScale = heightRatio;
	            this.pageTransform.Translate((float)(-this.GetBounds().X * horizontalScale) + this.context.GetFrame().X, (float)(-this.GetBounds().Y * verticalScale) + this.context.GetFrame().Y, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            this.pageTransform.Scale(horizontalScale, verticalScale, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            break;
	        default:
	            // Any map mode not handled by the cases above throws.
	            throw new InvalidOperationException(StringTable.DecodeString(2109724705));
	        // Text mode keeps the identity page transform.
	        case MapMode.Text:
	            break;
	    }
	}

	private void ValidateFrame()
	{
	    RectangleF frame = this.context.GetFrame();
	    // Both frame-based modes divide by the frame or map onto it, so a zero frame width or
	    // height is reported before any matrix is built.
	    if (frame.Width == 0.0f)
	    {
	        throw new InvalidOperationException(StringTable.DecodeString(2109724765));
	    }

	    if (this.context.GetFrame().Height == 0.0f)
	    {
	        throw new InvalidOperationException(StringTable.DecodeString(2109724770));
	    }
	}

	/// <summary>
	/// Gets the actual normalized to page matrix.
	/// </summary>
	/// <returns>The normalized to page matrix.</returns>
	internal AffineMatrix2 GetTransform()
	{
	    // The cached page transform is cloned so the world transform can be prepended without
	    // altering it, which means the world transform is applied to points first.
	    AffineMatrix2 transform = this.GetPageTransform().Clone();
	    transform.Multiply(this.worldTransform, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	    return transform;
	}

	internal void SetWorldTransform(AffineMatrix2 transform)
	{
	    // The caller's matrix is stored by reference, so later in-place changes made by either
	    // side are shared.
	    this.worldTransform = transform;
	}

	internal void ModifyWorldTransform(AffineMatrix2 transform, TransformModifyMode mode)
	{
	    TransformModifyMode modifyMode = mode;
	    switch (modifyMode)
	    {
	        case TransformModifyMode.Identity:
	            // Identity replaces the matrix, the multiply modes change the existing one in
	            // place, and any other mode leaves it as it is.
	            this.worldTransform = new AffineMatrix2();
	            break;
	        case TransformModifyMode.LeftMultiply:
	            this.worldTransform.Multiply(transform, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
	            return;
	        case TransformModifyMode.RightMultiply:
	            this.worldTransform.Multiply(transform, global::System.Drawing.Drawing2D.MatrixOrder.Append);
	            return;
	        case TransformModifyMode.Set:
	            this.SetWorldTransform(transform);
	            return;
	    }
	}

	/// <summary>
	/// Scales the size so that both dimensions take the smaller magnitude, keeping their signs.
	/// </summary>
	/// <param name="size">The size.</param>
	/// <returns>Proportional scaled size.</returns>
	private static SizeF ScaleProportionally(SizeF size)
	{
	    // Example: (-30, 20) gives magnitudes 30 and 20, the smaller is 20, and the result is
	    // (-20, 20); a zero dimension makes both results 0.
	    float width = global::System.Math.Abs(size.Width);
	    float height = global::System.Math.Abs(size.Height);
	    float smaller = width < height ? width : height;
	    width = global::System.Math.Sign(size.Width) * smaller;
	    height = global::System.Math.Sign(size.Height) * smaller;
	    return new SizeF(width, height);
	}

	internal Region GetClipRegion()
	{
	    if (this.clipRegion == null)
	    {
	        // The region is created on first request, so HasClipRegion returns true from then on
	        // even if no clip was ever set.
	        this.clipRegion = new Region();
	    }

	    return this.clipRegion;
	}

	internal void SetClipRegion(Region region)
	{
	    this.clipRegion = region;
	}

	internal bool HasClipRegion()
	{
	    // True once a region has been set or GetClipRegion has created one.
	    return !object.ReferenceEquals(this.clipRegion, null);
	}
}
