/*
 * Holds the current drawing state for a renderer: colors, background and mapping modes, the active
 * pen, brush and font records, the window and viewport extents, and a base and a content
 * transform. Reset fills in defaults at construction. The pen, fill brush, font and content
 * transform are built only when first asked for and then cached; setters that change an input they
 * depend on null the cache so the next getter rebuilds it. LoadItem takes a command object from
 * the renderer's list by index and makes it the current brush, pen or font. The display transform
 * is the base transform followed by the content transform, and the glyph and brush transforms are
 * both derived from it.
 */
using System;

internal sealed class CanvasState
{
    /// <summary>
    /// Supplies the command list read by LoadItem and GetRunLayoutAt, the output bounds used by the
    /// mapping, and the context read by GetBrushTransform.
    /// </summary>
    private readonly ShapeRendererBase renderer;

    private BackgroundMode backgroundMode;

    private MappingMode mappingMode;

    private ArgbColor3 primaryColor;

    private ArgbColor3 secondaryColor;

    private TextAlignFlags snapFlags;

    /// <summary>
    /// Extra width added per character by MeasureText.
    /// </summary>
    private int offsetX;

    private PolyFillMode alignment;

    private StrokeStyle strokeStyle;

    private RasterOperation editMode;

    private RenderQuality renderQuality;

    private FillMode fillMode;

    private JoinStyle joinStyle;

    private CapStyle capStyle;

    private DashStyle dashStyle;

    private SelectionKind selectionKind;

    private int sizeLevel;

    private int rotationSteps;

    private Transform2 baseTransform;

    private Transform2 contentTransform;

    private StoreHandle clipGeometry;

    private PenDescriptor penDescriptor;

    private TileRecord tileRecord;

    private TextStyle2 textStyle;

    private PenSettings penSettings;

    private Brush3 fillBrush;

    private TextFont2 fontMetrics;

    /// <summary>
    /// Set by SetCustomExtent and cleared by Reset and SetZoomLevel; only the Isotropic mapping
    /// reads it.
    /// </summary>
    private bool hasCustomExtent;

    /// <summary>
    /// Window rectangle: SetAnchor changes only its origin and SetCustomExtent changes only its
    /// size.
    /// </summary>
    private FloatRect bounds = FloatRect.Empty;

    /// <summary>
    /// Viewport extent, stored already passed through NormalizeExtent by SetScale.
    /// </summary>
    private FloatPoint scale = FloatPoint.Empty;

    internal CanvasState(ShapeRendererBase renderer)
    {
        this.renderer = renderer;
        Reset();
    }

    public FloatPoint MeasureText(string text)
    {
        // Each character adds offsetX to the measured width, and the height is unchanged; for
        // example "abc" measured at 30 wide with offsetX 2 gives 36.
        FloatPoint size = GetFontMetrics().MeasureSize(text);
        return new FloatPoint(size.GetX() + text.Length * offsetX, size.GetY());
    }

    internal void LoadItem(int index)
    {
        IConfigurable item = renderer.GetCommands()[index];
        if (item == null) {
            // A null slot throws. A slot of any other unexpected type makes the cast in its case
            // throw.
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-922790103), index, index));
        }

        switch (item.GetConfig()) {
            case FontFamily.Brush:
            {
                tileRecord = (TileRecord)item;
                // Only the brush case needs UpdateFillBrush, because a hatched tile also depends
                // on the background mode and primary color; the pen and font cases simply drop
                // their caches.
                UpdateFillBrush();
                break;
            }
            case FontFamily.Pen:
            {
                penDescriptor = (PenDescriptor)item;
                penSettings = null;
                break;
            }
            case FontFamily.Font:
            {
                textStyle = (TextStyle2)item;
                fontMetrics = null;
                break;
            }
            case FontFamily.Palette:
            case FontFamily.ColorSpace:
            // These kinds are accepted but change no state.
            case FontFamily.Region:
            {
                break;
            }
            default:
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-922790115));
            }
        }
    }

    internal void SetAnchor(Offset2D anchor)
    {
        this.bounds = new FloatRect(anchor.GetX(), anchor.GetY(), this.bounds.GetWidth(), this.bounds.GetHeight());
    }

    internal void SetCustomExtent(FloatPoint extent)
    {
        this.bounds = new FloatRect(this.bounds.GetX(), this.bounds.GetY(), extent.GetX(), extent.GetY());
        this.hasCustomExtent = true;
    }

    internal void SetScale(FloatPoint value)
    {
        this.scale = NormalizeExtent(value);
    }

    internal CanvasState Clone()
    {
        // MemberwiseClone copies fields shallowly, so the transforms and clip geometry are cloned
        // here because ApplyTransform and clip callers change them in place; the pen, brush, font
        // and record objects stay shared with the source.
        CanvasState copy = (CanvasState)this.MemberwiseClone();

        if (this.baseTransform != null) {
            copy.baseTransform = this.baseTransform.Clone();
        }

        if (this.contentTransform != null) {
            copy.contentTransform = this.contentTransform.Clone();
        }

        if (this.clipGeometry != null) {
            copy.clipGeometry = this.clipGeometry.Clone();
        }

        return copy;
    }

    private float GetHorizontalOffset(FloatPoint size)
    {
        // The flags are masked with the Center value, and only Right or Center yields a shift; for
        // Center with a width of 40, the shift is 20.
        switch (this.snapFlags & TextAlignFlags.Center) {
            case TextAlignFlags.Right:
            {
                return size.GetX();
            }
            case TextAlignFlags.Center:
            {
                return size.GetX() / 2f;
            }
        }

        return 0f;
    }

    private float GetVerticalOffset(TextFont2 font)
    {
        // Top shifts by the ascent and Bottom by minus the descent; every other result of the mask
        // gives no shift.
        switch (this.snapFlags & TextAlignFlags.Baseline) {
            case TextAlignFlags.Top:
            {
                return font.GetAscent();
            }
            case TextAlignFlags.Bottom:
            {
                return -font.GetDescent();
            }
        }

        return 0f;
    }

    internal Transform2 ComputeGlyphTransform(Offset2D[] points, FloatPoint size, TextFont2 font)
    {
        Transform2 transform = GetDisplayTransform().Clone();

        // The alignment shift is prepended, so it moves the glyph before the display mapping. The
        // vertical part is multiplied by the sign of the Y scale so that it follows a flipped
        // axis.
        transform.Translate(-GetHorizontalOffset(size), Math.Sign(transform.GetScaleY()) * GetVerticalOffset(font), MatrixOrder.Prepend);

        double[] elements = transform.GetElements();

        float[] signs = new float[4] { Math.Sign(elements[0]), Math.Sign(elements[3]), Math.Sign(elements[4]), Math.Sign(elements[5]) };

        // A translation sign is kept only when its matching scale is negative, so the rebuilt
        // matrix below makes both scales positive. For example, elements[0] = -2 and elements[4] =
        // 50 become 2 and -50, while elements[0] = 2 keeps 50.
        signs[2] = (signs[0] < 0f) ? signs[2] : 1f;
        signs[3] = (signs[1] < 0f) ? signs[3] : 1f;
        // This changes the caller's array: points[0] is mirrored by the same signs as the scales.
        points[0] = new Offset2D(signs[0] * points[0].GetX(), signs[1] * points[0].GetY());
        transform = new Transform2(signs[0] * elements[0], elements[1], elements[2], signs[1] * elements[3], signs[2] * elements[4], signs[3] * elements[5]);
        // Rotates about the mirrored point, raised by the vertical offset, by minus the style's
        // width scale; the direction follows the sign of the point's Y.
        transform.RotateAt(-textStyle.GetWidthScale() * Math.Sign(points[0].GetY()), new Vector3D2(points[0].GetX(), points[0].GetY() - GetVerticalOffset(font)), MatrixOrder.Prepend);

        return transform;
    }

    /// <summary>
    /// Only the constructor calls this. The pen, brush and font are built here directly from the
    /// default colors rather than left null, and contentTransform is left untouched.
    /// </summary>
    private void Reset()
    {
        this.bounds = CadFileReader.DefaultBounds;
        this.backgroundMode = BackgroundMode.Opaque;
        this.mappingMode = MappingMode.Anisotropic;
        this.primaryColor = ArgbColor3.White;
        this.secondaryColor = ArgbColor3.Black;
        this.snapFlags = TextAlignFlags.None;
        this.offsetX = 0;
        this.alignment = PolyFillMode.Alternate;
        this.strokeStyle = StrokeStyle.Default;
        this.editMode = RasterOperation.CopyPen;
        this.renderQuality = RenderQuality.Standard;
        this.fillMode = FillMode.Default;
        this.joinStyle = JoinStyle.Default;
        this.capStyle = CapStyle.Default;
        this.dashStyle = DashStyle.Solid;
        this.selectionKind = SelectionKind.None;
        this.sizeLevel = 4;
        this.rotationSteps = 1;
        this.baseTransform = new Transform2();
        this.clipGeometry = null;
        this.penDescriptor = new PenDescriptor();
        this.tileRecord = new TileRecord();
        this.textStyle = new TextStyle2();
        this.penSettings = new PenSettings(this.secondaryColor);
        this.penSettings.SetStartCap(LineCap3.Round);
        this.penSettings.SetEndCap(LineCap3.Round);
        this.penSettings.SetCustomEndCap(LineJoinStyle.Round);
        this.fillBrush = new SolidFill(this.primaryColor);
        this.fontMetrics = FontRegistry2.GetInstance().CreateFont(ResourceStrings2.GetString(-923530629), 12f, FontStyle3.Regular);
        this.scale = CadFileReader.GetDefaultExtent();
        this.hasCustomExtent = false;
    }

    private void UpdateFillBrush()
    {
        // A hatched tile's background becomes the primary color when the mode is Opaque and
        // transparent otherwise; clearing fillBrush makes GetRunLayout rebuild it with that
        // change.
        if (this.tileRecord != null && this.tileRecord.GetKind() == EntryFlags.Hatched) {
            this.tileRecord.SetAltLayout(GetMode() == BackgroundMode.Opaque ? this.primaryColor : ArgbColor3.Transparent);
        }

        this.fillBrush = null;
    }

    internal PenSettings GetLayout()
    {
        // With the Nop raster operation no pen is returned, so callers must accept null.
        if (this.editMode == RasterOperation.Nop) {
            return null;
        }

        if (this.penSettings == null) {
            // The pen is built from GetFillBrush, so its color follows both the primary color and
            // the background mode.
            this.penSettings = this.penDescriptor.CreatePen(GetFillBrush());
        }

        return this.penSettings;
    }

    internal Brush3 GetRunLayout()
    {
        if (this.fillBrush == null) {
            this.fillBrush = this.tileRecord.CreateHandler(GetBrushTransform());
        }

        return this.fillBrush;
    }

    /// <summary>
    /// Builds a fresh brush from the record at index without caching it or changing the current
    /// tile; a slot that is not a TileRecord makes the cast throw.
    /// </summary>
    internal Brush3 GetRunLayoutAt(int index)
    {
        return ((TileRecord)this.renderer.GetCommands()[index]).CreateHandler(GetBrushTransform());
    }

    private Transform2 GetBrushTransform()
    {
        Transform2 transform = new Transform2();

        if (this.renderer.GetContext().GetFormat() == CadFormat.Raster) {
            // For raster output the brush scales with resolution relative to 96, for example 192
            // gives a factor of 2.
            float dpiScale = this.renderer.GetContext().GetResolution() / 96f;

            transform.Scale(dpiScale, dpiScale, MatrixOrder.Prepend);
        } else {
            // For other output the brush undoes the display scale, so a display scale of 4 gives
            // 0.25 and the pattern keeps its device size.
            transform.Scale(1d / GetDisplayTransform().GetScaleX(), 1d / GetDisplayTransform().GetScaleY(), MatrixOrder.Prepend);
        }

        return transform;
    }

    internal TextStyle2 GetToolSettings()
    {
        return this.textStyle;
    }

    internal TextFont2 GetFontMetrics()
    {
        if (this.fontMetrics == null) {
            this.fontMetrics = this.textStyle.CreateFont();
        }

        return this.fontMetrics;
    }

    internal FloatRect GetBounds()
    {
        return this.bounds;
    }

    internal ArgbColor3 GetFillBrush()
    {
        // In Transparent mode the result is built from 0 and the primary color.
        if (this.backgroundMode == BackgroundMode.Transparent) {
            return new ArgbColor3(0, this.primaryColor);
        }

        return this.primaryColor;
    }

    internal void SetPrimaryColor(ArgbColor3 color)
    {
        this.primaryColor = color;
        // Both the pen and the fill brush derive from the primary color, so both caches are
        // dropped.
        this.penSettings = null;

        UpdateFillBrush();
    }

    internal BackgroundMode GetMode()
    {
        return this.backgroundMode;
    }

    internal void SetMode(BackgroundMode mode)
    {
        this.backgroundMode = mode;
        this.penSettings = null;

        UpdateFillBrush();
    }

    internal ArgbColor3 GetSecondaryColor()
    {
        return this.secondaryColor;
    }

    internal void SetSecondaryColor(ArgbColor3 color)
    {
        // Only Reset reads this for the initial pen; changing it later rebuilds nothing.
        this.secondaryColor = color;
    }

    internal TextAlignFlags GetSnapFlags()
    {
        return this.snapFlags;
    }

    internal void SetSnapFlags(TextAlignFlags flags)
    {
        this.snapFlags = flags;
    }

    internal MappingMode GetZoomLevel()
    {
        return this.mappingMode;
    }

    internal void SetZoomLevel(MappingMode mode)
    {
        this.mappingMode = mode;
        // A new mapping mode drops the viewport scale and the custom extent flag, but the cached
        // content transform keeps its old value until RebuildContentTransform runs.
        this.scale = CadFileReader.GetDefaultExtent();
        this.hasCustomExtent = false;
    }

    internal PolyFillMode GetAlignment()
    {
        return this.alignment;
    }

    internal void SetAlignment(PolyFillMode value)
    {
        this.alignment = value;
    }

    internal StrokeStyle GetStrokeStyle()
    {
        return this.strokeStyle;
    }

    internal void SetStrokeStyle(StrokeStyle value)
    {
        this.strokeStyle = value;
    }

    internal RasterOperation GetEditMode()
    {
        return this.editMode;
    }

    internal void SetEditMode(RasterOperation value)
    {
        // The pen cache is dropped only on a real change, because GetLayout returns null for Nop.
        if (value != this.editMode) {
            this.editMode = value;
            this.penSettings = null;
        }
    }

    internal RenderQuality GetRenderQuality()
    {
        return this.renderQuality;
    }

    internal void SetRenderQuality(RenderQuality value)
    {
        this.renderQuality = value;
    }

    internal int GetOffsetX()
    {
        return this.offsetX;
    }

    internal void SetOffsetX(int value)
    {
        this.offsetX = value;
    }

    internal FillMode GetFillMode()
    {
        return this.fillMode;
    }

    internal void SetFillMode(FillMode value)
    {
        this.fillMode = value;
    }

    internal JoinStyle GetJoinStyle()
    {
        return this.joinStyle;
    }

    internal void SetJoinStyle(JoinStyle value)
    {
        this.joinStyle = value;
    }

    internal CapStyle GetCapStyle()
    {
        return this.capStyle;
    }

    internal void SetCapStyle(CapStyle value)
    {
        this.capStyle = value;
    }

    internal DashStyle GetDashStyle()
    {
        return this.dashStyle;
    }

    internal void SetDashStyle(DashStyle value)
    {
        this.dashStyle = value;
    }

    internal int GetSizeLevel()
    {
        return this.sizeLevel;
    }

    internal void SetSizeLevel(int value)
    {
        this.sizeLevel = value;
    }

    internal SelectionKind GetSelectionKind()
    {
        return this.selectionKind;
    }

    internal void SetSelectionKind(SelectionKind value)
    {
        this.selectionKind = value;
    }

    internal int GetRotationSteps()
    {
        return this.rotationSteps;
    }

    internal void SetRotationSteps(int value)
    {
        this.rotationSteps = value;
    }

    private Transform2 GetContentTransform()
    {
        // Built once and reused; none of the setters clears it, so changes to the mapping, bounds
        // or scale take effect only through RebuildContentTransform.
        if (this.contentTransform == null) {
            RebuildContentTransform();
        }

        return this.contentTransform;
    }

    internal void RebuildContentTransform()
    {
        FloatRect rect = default(FloatRect);

        this.contentTransform = new Transform2();

        float scaleX;

        float scaleY;

        switch (this.mappingMode) {
            // Text keeps the identity matrix. Each fixed unit mode below uses one uniform factor
            // with Y negated and adds no translation.
            case MappingMode.Text: {
                return;
            }

            case MappingMode.LowMetric: {
                this.contentTransform.Scale(0.28346458077430725, -0.28346458077430725, MatrixOrder.Prepend);

                return;
            }

            case MappingMode.HighMetric: {
                this.contentTransform.Scale(0.028346456587314606, -0.028346456587314606, MatrixOrder.Prepend);

                return;
            }

            case MappingMode.LowEnglish: {
                this.contentTransform.Scale(0.7199999690055847, -0.7199999690055847, MatrixOrder.Prepend);

                return;
            }

            case MappingMode.HighEnglish: {
                this.contentTransform.Scale(0.07200000435113907, -0.07200000435113907, MatrixOrder.Prepend);

                return;
            }

            case MappingMode.Twips: {
                this.contentTransform.Scale(0.05000000074505806, -0.05000000074505806, MatrixOrder.Prepend);

                return;
            }

            case MappingMode.Isotropic: {
                // The renderer's bounds are checked even when the fixed fallback below is used.
                EnsureValidBounds();
                if (this.hasCustomExtent) {
                    // The window size is made square by NormalizeExtent. For example, a size of
                    // (200, 100) becomes (100, 100), and a scale of (50, -50) then gives 0.5 and
                    // -0.5.
                    FloatPoint extent = NormalizeExtent(this.bounds.GetSize());

                    scaleX = (extent.GetX() == 0f) ? 0f : (this.scale.GetX() / extent.GetX());

                    float ratioY = (extent.GetY() == 0f) ? 0f : (this.scale.GetY() / extent.GetY());

                    scaleY = ratioY;
                    break;
                }

                this.contentTransform.Scale(0.28346458077430725, -0.28346458077430725, MatrixOrder.Prepend);

                return;
            }

            case MappingMode.Anisotropic: {
                EnsureValidBounds();

                // A zero window width or height gives a zero scale instead of dividing by zero.
                if (this.bounds.GetWidth() != 0f) {
                    rect = this.renderer.GetBounds();

                    scaleX = rect.GetWidth() / this.bounds.GetWidth();
                } else {
                    scaleX = 0f;
                }

                if (this.bounds.GetHeight() != 0f) {
                    rect = this.renderer.GetBounds();

                    scaleY = rect.GetHeight() / this.bounds.GetHeight();
                } else {
                    scaleY = 0f;
                }

                break;
            }

            default: {
                throw new InvalidOperationException(ResourceStrings2.GetString(-922785538));
            }
        }

        // Both are prepended, so points are scaled first and then shifted, which maps the window
        // origin onto the renderer's origin. For example, with window x 100 and width 200, and
        // renderer x 10 and width 400, scaleX is 2 and translateX is -190, so x = 100 maps to 10.
        rect = GetBounds();
        float translateX = -rect.GetX() * scaleX;
        rect = this.renderer.GetBounds();
        translateX += rect.GetX();
        rect = GetBounds();
        float translateY = -rect.GetY() * scaleY;
        rect = this.renderer.GetBounds();
        translateY += rect.GetY();
        this.contentTransform.Translate(translateX, translateY, MatrixOrder.Prepend);
        this.contentTransform.Scale(scaleX, scaleY, MatrixOrder.Prepend);
    }

    private void EnsureValidBounds()
    {
        // Both checks throw InvalidOperationException when the renderer has no area.
        if (this.renderer.GetBounds().GetWidth() == 0f) {
            throw new InvalidOperationException(ResourceStrings2.GetString(-922785582));
        }

        if (this.renderer.GetBounds().GetHeight() == 0f) {
            throw new InvalidOperationException(ResourceStrings2.GetString(-922785615));
        }
    }

    internal Transform2 GetDisplayTransform()
    {
        // Works on a clone so that the cached content transform is never changed. Prepending the
        // base transform applies it to points before the content mapping.
        Transform2 transform = GetContentTransform().Clone();

        transform.Multiply(this.baseTransform, MatrixOrder.Prepend);

        return transform;
    }

    internal void SetBaseTransform(Transform2 transform)
    {
        this.baseTransform = transform;
    }

    internal void ApplyTransform(Transform2 transform, TransformMode mode)
    {
        switch (mode) {
            case TransformMode.Identity:
            {
                this.baseTransform = new Transform2();

                break;
            }

            case TransformMode.LeftMultiply:
            {
                // LeftMultiply and RightMultiply change the current base matrix in place; Clone
                // deep-copies it for this reason.
                this.baseTransform.Multiply(transform, MatrixOrder.Prepend);

                break;
            }

            case TransformMode.RightMultiply:
            {
                this.baseTransform.Multiply(transform, MatrixOrder.Append);

                break;
            }

            case TransformMode.Set:
            {
                // Stores the caller's object itself, so later changes to it, or in-place
                // multiplies here, affect both.
                SetBaseTransform(transform);

                break;
            }

            default:
            {
                // Unknown modes leave the base transform unchanged.
                break;
            }
        }
    }

    private static FloatPoint NormalizeExtent(FloatPoint extent)
    {
        float width = Math.Abs(extent.GetX());

        float height = Math.Abs(extent.GetY());

        // Keeps the smaller magnitude on both axes and restores each original sign; for example,
        // (6, -3) gives (3, -3), and a zero component stays 0 because its sign is 0.
        float side = (!(width < height)) ? height : width;

        width = Math.Sign(extent.GetX()) * side;

        height = Math.Sign(extent.GetY()) * side;

        return new FloatPoint(width, height);
    }

    internal StoreHandle GetClipGeometry()
    {
        if (this.clipGeometry == null) {
            // Creates an empty geometry on first request, so after any call here HasClipGeometry
            // reports true.
            this.clipGeometry = new StoreHandle();
        }

        return this.clipGeometry;
    }

    internal void SetClipGeometry(StoreHandle geometry)
    {
        this.clipGeometry = geometry;
    }

    internal bool HasClipGeometry()
    {
        return this.clipGeometry != null;
    }
}
