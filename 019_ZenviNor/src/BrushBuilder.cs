#pragma warning disable 1591

using System;

/// <summary>
/// Builds text shapes from a glyph source and layout settings.
/// </summary>
internal sealed class BrushBuilder
{
    /// <summary>
    /// The name string used for the shape.
    /// </summary>
    private string fontName;

    /// <summary>
    /// The glyph source.
    /// </summary>
    private FontGlyph source;

    /// <summary>
    /// The rotation.
    /// </summary>
    private float rotation;

    /// <summary>
    /// The mode.
    /// </summary>
    private FillMode4 mode;

    /// <summary>
    /// The state.
    /// </summary>
    private int state;

    /// <summary>
    /// The horizontal scale in percent.
    /// </summary>
    private float scale;

    /// <summary>
    /// These four stay at -1 unless set; the constructor's Initialize does not touch them, so
    /// CreateBrush translates by (-1, -1) scaled when no offset was given.
    /// </summary>
    private float offsetX = -1.0f;
    private float offsetY = -1.0f;
    private float blurRadius = -1.0f;
    private float spread = -1.0f;

    /// <summary>
    /// Initializes a new instance of the <see cref="BrushBuilder"/> class.
    /// </summary>
    public BrushBuilder()
    {
        // Sets mode, state and scale only; scale starts at 100 so an untouched builder applies no
        // horizontal stretch.
        this.Initialize();
    }

    /// <summary>
    /// Initializes members by default values.
    /// </summary>
    private void Initialize()
    {
        this.mode = default(FillMode4);
        this.state = 0;
        // Scale is in percent: 100 means a factor of 1, 150 means 1.5 in CreateBrush.
        this.scale = 100;
    }

    /// <summary>
    /// Creates the text shape.
    /// </summary>
    /// <param name="tool">The drawing tool.</param>
    /// <returns>The text shape.</returns>
    internal TextShape CreateBrush(ShapeDrawingTool tool)
    {
        return this.CreateBrush(tool, false);
    }

    /// <summary>
    /// Creates the text shape.
    /// </summary>
    /// <param name="tool">The drawing tool.</param>
    /// <param name="applyToolScale">if set to <c>true</c> the tool's scale is compensated.</param>
    /// <returns>The text shape.</returns>
    internal TextShape CreateBrush(ShapeDrawingTool tool, bool applyToolScale)
    {
        // Stay at 1 unless the tool's scale is compensated; a tool ScaleX of 0 would give an
        // infinite factor.
        float inverseScaleX = 1f;
        float inverseScaleY = 1f;
        if (applyToolScale)
        {
            // For a tool scale of 2, the factor is 0.5, so offsets and the final scale undo the
            // tool's own scaling.
            inverseScaleX = 1f / tool.ScaleX;
            inverseScaleY = 1f / tool.ScaleY;
        }

        TextFont2 font;
        // Both operands are evaluated here because the non-short-circuit & is used; the cached
        // lookup is taken only when both are true.
        if (this.source.IsFromGlyph() & applyToolScale)
        {
            font = ((ElementCache)tool.GetPathData()).Resolve(this.source);
        }
        else
        {
            // A negative glyph size is passed as its absolute value; the sign is applied later as
            // a vertical flip.
            font = tool.GetState().GetHeader().CreateStyle(this.source.FaceName(), Math.Abs(this.source.Size()), (FontStyle3)this.source.Flags());
        }

        Brush3 brush = null;
        // No fill brush is made in stroke-only or invisible mode, even when a fill is present.
        if (this.source.Fill() != null && this.source.Mode() != ActionCode.Stroke && this.source.Mode() != ActionCode.Invisible)
        {
            brush = BrushFactory.CreateBrush(this.source.Fill());
        }

        PenSettings pen = null;
        // A pen needs both a stroke and a positive tracking value, and is used only in stroke or
        // fill-and-stroke mode; the tracking becomes the pen width.
        if (this.source.Stroke() != null && this.source.Tracking() > 0f)
        {
            if (this.source.Mode() == ActionCode.Stroke || this.source.Mode() == ActionCode.FillStroke)
            {
                pen = tool.CreateStroke(this.source.Stroke());
                pen.SetWidth(this.source.Tracking());
            }
        }

        FloatPoint size = default(FloatPoint);
        // With no name, size stays at its default value and nothing is measured.
        if (this.fontName != null)
        {
            size = font.MeasureSize(this.fontName);
        }

        TextShape shape = new TextShape(font, brush, pen, new Vector3D2(), this.fontName, size, 0f);
        Transform2 transform = new Transform2();
        // Order matters: translate, then rotate, then scale, so the offset is not itself rotated
        // or stretched.
        transform.Translate(this.offsetX * inverseScaleX, this.offsetY * inverseScaleY);
        transform.Rotate(this.rotation);
        // A negative glyph size flips the text vertically.
        if (this.source.Size() < 0f)
        {
            inverseScaleY = -inverseScaleY;
        }

        if (applyToolScale)
        {
            // Without tool compensation the vertical factor is negated, so the two paths differ in
            // their y sign; with size 10 and no compensation, y scale is -1.
            transform.Scale(inverseScaleX * this.scale / 100f, inverseScaleY);
        }
        else
        {
            transform.Scale(inverseScaleX * this.scale / 100f, -inverseScaleY);
        }

        shape.SetCurrent(transform);
        return shape;
    }

    /// <summary>
    /// Returns a value indicating whether the state is 1 or 3.
    /// </summary>
    /// <returns>True if it is; otherwise - false.</returns>
    public bool IsAlternateState()
    {
        // Only states 1 and 3 count; 0 and 2 do not.
        return this.state == 3 || this.state == 1;
    }

    /// <summary>
    /// Gets the name string.
    /// </summary>
    /// <returns>The name string.</returns>
    public string FontName()
    {
        return this.fontName;
    }

    /// <summary>
    /// Sets the name string.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetFontName(string newValue)
    {
        this.fontName = newValue;
    }

    /// <summary>
    /// Gets the glyph source.
    /// </summary>
    /// <returns>The glyph source.</returns>
    public FontGlyph Source()
    {
        return this.source;
    }

    /// <summary>
    /// Sets the glyph source.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetSource(FontGlyph newValue)
    {
        this.source = newValue;
    }

    /// <summary>
    /// Gets the horizontal offset.
    /// </summary>
    /// <returns>The horizontal offset.</returns>
    public float OffsetX()
    {
        return this.offsetX;
    }

    /// <summary>
    /// Sets the horizontal offset.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetOffsetX(float newValue)
    {
        this.offsetX = newValue;
    }

    /// <summary>
    /// Gets the vertical offset.
    /// </summary>
    /// <returns>The vertical offset.</returns>
    public float OffsetY()
    {
        return this.offsetY;
    }

    /// <summary>
    /// Sets the vertical offset.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetOffsetY(float newValue)
    {
        this.offsetY = newValue;
    }

    /// <summary>
    /// Gets the blur radius.
    /// </summary>
    /// <returns>The blur radius.</returns>
    public float BlurRadius()
    {
        return this.blurRadius;
    }

    /// <summary>
    /// Sets the blur radius.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetBlurRadius(float newValue)
    {
        this.blurRadius = newValue;
    }

    /// <summary>
    /// Gets the spread.
    /// </summary>
    /// <returns>The spread.</returns>
    public float Spread()
    {
        return this.spread;
    }

    /// <summary>
    /// Sets the spread.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetSpread(float newValue)
    {
        this.spread = newValue;
    }

    /// <summary>
    /// Gets the rotation.
    /// </summary>
    /// <returns>The rotation.</returns>
    public float Rotation()
    {
        return this.rotation;
    }

    /// <summary>
    /// Sets the rotation.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetRotation(float newValue)
    {
        this.rotation = newValue;
    }

    /// <summary>
    /// Gets the mode.
    /// </summary>
    /// <returns>The mode.</returns>
    public FillMode4 Mode()
    {
        return this.mode;
    }

    /// <summary>
    /// Sets the mode.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetMode(FillMode4 newValue)
    {
        this.mode = newValue;
    }

    /// <summary>
    /// Gets the state.
    /// </summary>
    /// <returns>The state.</returns>
    public int State()
    {
        return this.state;
    }

    /// <summary>
    /// Sets the state.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetState(int newValue)
    {
        this.state = newValue;
    }

    /// <summary>
    /// Gets the horizontal scale in percent.
    /// </summary>
    /// <returns>The scale.</returns>
    public float Scale()
    {
        return this.scale;
    }

    /// <summary>
    /// Sets the horizontal scale in percent.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetScale(float newValue)
    {
        this.scale = newValue;
    }

    /// <summary>
    /// Clones the builder completely.
    /// </summary>
    /// <returns>A cloned object.</returns>
    internal object Clone()
    {
        // The new builder's constructor defaults are overwritten by every field below.
        BrushBuilder clone = new BrushBuilder();
        clone.SetOffsetX(this.offsetX);
        clone.SetOffsetY(this.offsetY);
        // Blur radius and spread are set directly on the fields instead of through the setters.
        clone.blurRadius = this.blurRadius;
        clone.spread = this.spread;
        clone.SetFontName(this.fontName);
        // The glyph source is cloned, not shared; a null source stays null.
        if (this.source != null)
        {
            clone.SetSource(this.source.Clone());
        }

        clone.SetRotation(this.rotation);
        clone.SetMode(this.mode);
        clone.SetState(this.state);
        clone.SetScale(this.scale);
        return clone;
    }
}
