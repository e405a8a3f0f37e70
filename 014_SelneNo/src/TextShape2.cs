using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// A positioned run of text with a fill brush, an outline stroke, and an optional transform and
/// clip. origin is the baseline point, and Top and Bottom come from the font's ascent and descent
/// around it.
/// </summary>
[Serializable]
internal sealed class TextShape2 : SceneNode, IClipState
{
    private ShapeKind3 renderingMode = (ShapeKind3)1;

    private bool outlineUnderFill;

    private bool multiline;

    private object tag;

    private readonly FontSpec font;

    private ArgbColor color;

    private BrushDescriptor brush;

    private ArgbColor outlineColor;

    private StrokeStyle outline;

    private System.Drawing.PointF origin = System.Drawing.PointF.Empty;

    private string text;

    private System.Drawing.SizeF size = System.Drawing.SizeF.Empty;

    private TransformMatrix renderTransform;

    private CompositeShape clip;

    private Hyperlink2 hyperlink;

    private readonly float charSpace;

    private IndexList2 indices;

    private bool isRightToLeft;

    /// <summary>
    /// Both constructors overwrite this default.
    /// </summary>
    private float outlineWidth = 0.5f;

    /// <summary>
    /// font and text must not be null. brush and outline may be null, in which case the derived
    /// colour and outline colour become transparent.
    /// </summary>
    public TextShape2(FontSpec font, BrushDescriptor brush, StrokeStyle outline, float outlineWidth, System.Drawing.PointF origin, string text, System.Drawing.SizeF size, float charSpace)
    {
        if (font == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312832288));
        }

        if (text == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312832311));
        }

        this.font = font;
        // These go through the properties, not the fields, so color and outlineColor are derived
        // here. Writing the fields directly would leave both unset.
        this.Brush = brush;
        this.Outline = outline;

        this.outlineWidth = outlineWidth;
        this.origin = origin;
        this.text = text;
        this.size = size;
        this.charSpace = charSpace;
    }

    /// <summary>
    /// Wraps the colours in a solid fill and a stroke of outlineWidth. The rendering mode is set
    /// only after the main constructor has run.
    /// </summary>
    public TextShape2(FontSpec font, ArgbColor color, ArgbColor outlineColor, float outlineWidth, System.Drawing.PointF origin, string text, System.Drawing.SizeF size, float charSpace, ShapeKind3 renderingMode)
        : this(font, new SolidFill(color), new StrokeStyle(outlineColor, outlineWidth), outlineWidth, origin, text, size, charSpace)
    {
        this.renderingMode = renderingMode;
    }

    public override void Accept(ElementVisitor visitor)
    {
        // Hidden shapes are not passed to the visitor at all.
        if (this.IsDisplayed())
        {
            visitor.ApplyState(this);
        }
    }

    /// <summary>
    /// Extents use the measured string size, not Size, starting from the top-left of Bounds. For
    /// example, origin (10, 50) with ascent 12 and a measured size of 40×16 gives (10, 38) and (50,
    /// 54) before transforming.
    /// </summary>
    public override void GetExtents(ref System.Drawing.PointF topLeft, ref System.Drawing.PointF bottomRight, TransformMatrix transform)
    {
        // Works on a clone of transform, or on a new matrix when transform is null.
        TransformMatrix matrix = ((transform != null) ? transform.Clone() : new TransformMatrix());
        if (this.RenderTransform != null)
        {
            // The render transform is prepended to the caller's transform rather than appended.
            matrix.Multiply(this.RenderTransform, MatrixOrder.Prepend);
        }

        System.Drawing.SizeF sizeF = this.Font.MeasureString(this.Text);
        TransformMatrix matrix2 = matrix;
        System.Drawing.RectangleF bounds = this.Bounds;
        float x = bounds.Location.X;
        bounds = this.Bounds;
        topLeft = matrix2.TransformPoint(new PointF(x, bounds.Location.Y));
        PointF pointF = matrix.TransformPoint(new PointF(sizeF.Width + bounds.Location.X, sizeF.Height + bounds.Location.Y));
        bottomRight = pointF;
    }

    /// <summary>
    /// Gets the text rendering mode.
    /// </summary>
    public ShapeKind3 TextRenderingMode
    {
        get
        {
            return this.renderingMode;
        }

        set
        {
            this.renderingMode = value;
        }
    }

    /// <summary>
    /// Gets the font.
    /// </summary>
    public FontSpec Font => this.font;

    /// <summary>
    /// Gets the color.
    /// </summary>
    public ArgbColor Color => this.color;

    /// <summary>
    /// Gets or sets the brush.
    /// </summary>
    public BrushDescriptor Brush
    {
        get
        {
            return this.brush;
        }

        // Keeps color in step with the brush: a solid fill's colour when the brush type is 0,
        // otherwise transparent.
        set
        {
            this.brush = value;
            if (this.brush != null)
            {
                this.color = ((int)this.brush.GetBrushType() == 0) ? ((SolidFill)this.brush).GetColor() : ArgbColor.Transparent;
            }
            else
            {
                this.color = ArgbColor.Transparent;
            }
        }
    }

    /// <summary>
    /// Gets the outline color.
    /// </summary>
    public ArgbColor OutlineColor => this.outlineColor;

    /// <summary>
    /// Gets or sets the outline.
    /// </summary>
    public StrokeStyle Outline
    {
        get
        {
            return this.outline;
        }

        // A null outline clears outlineColor. An outline with no brush leaves the previous
        // outlineColor unchanged.
        set
        {
            this.outline = value;
            if (this.outline == null)
            {
                this.outlineColor = ArgbColor.Transparent;
            }
            else if (this.outline.GetBrush() != null)
            {
                this.outlineColor = (((int)this.outline.GetBrush().GetBrushType() == 0) ? ((SolidFill)this.outline.GetBrush()).GetColor() : ArgbColor.Transparent);
            }
        }
    }

    /// <summary>
    /// Gets the width of the outline.
    /// </summary>
    public float OutlineWidth => this.GetOutlineWidth();

    /// <summary>
    /// Gets the width of the outline.
    /// </summary>
    /// <returns>The width of the outline.</returns>
    internal float GetOutlineWidth()
    {
        return this.outlineWidth;
    }

    /// <summary>
    /// Sets the width of the outline.
    /// </summary>
    /// <param name="value">The width of the outline.</param>
    internal void SetOutlineWidth(float value)
    {
        // Zero is allowed; only negative widths are rejected.
        if (value < 0f)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312832202), string.Format(StringDecoder.DecodeString(312832193), value));
        }

        this.outlineWidth = value;
    }

    /// <summary>
    /// Gets or sets the origin.
    /// </summary>
    public PointF Origin
    {
        get
        {
            return this.origin;
        }

        set
        {
            this.origin = value;
        }
    }

    /// <summary>
    /// Gets the text contained in the instance.
    /// </summary>
    public string Text => this.text;

    /// <summary>
    /// Gets or sets the render transform.
    /// </summary>
    public TransformMatrix RenderTransform
    {
        get
        {
            return this.renderTransform;
        }

        set
        {
            this.renderTransform = value;
        }
    }

    /// <summary>
    /// Gets or sets the clip.
    /// </summary>
    public CompositeShape Clip
    {
        get
        {
            return this.clip;
        }

        set
        {
            this.clip = value;
        }
    }

    /// <summary>
    /// Gets the location.
    /// </summary>
    public PointF Location => new(this.Left, this.Top);

    /// <summary>
    /// Gets the size.
    /// </summary>
    public SizeF Size
    {
        get
        {
            return this.size;
        }

        set
        {
            this.size = value;
        }
    }

    /// <summary>
    /// Gets the top.
    /// </summary>
    public float Top => this.origin.Y - this.font.AscentPoints;

    /// <summary>
    /// Gets the bottom.
    /// </summary>
    public float Bottom => this.origin.Y + this.font.DescentPoints;

    /// <summary>
    /// Gets the left.
    /// </summary>
    public float Left => this.origin.X;

    /// <summary>
    /// Gets or sets the hyperlink.
    /// </summary>
    public Hyperlink2 Hyperlink
    {
        get
        {
            return this.hyperlink;
        }

        set
        {
            this.hyperlink = value;
        }
    }

    /// <summary>
    /// Gets the char space.
    /// </summary>
    public float CharSpace => this.charSpace;

    /// <summary>
    /// Gets or sets a value indicating whether [outline under fill].
    /// </summary>
    public bool OutlineUnderFill
    {
        get
        {
            return this.outlineUnderFill;
        }

        set
        {
            this.outlineUnderFill = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the text is multiline.
    /// </summary>
    /// <value>
    /// True if the text is multiline; otherwise, false.
    /// </value>
    public bool Multiline
    {
        get
        {
            return this.multiline;
        }

        set
        {
            this.multiline = value;
        }
    }

    /// <summary>
    /// Appends the specified text.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="width">The width.</param>
    public void AppendText(string text, float width)
    {
        // Width grows by the caller-supplied width. Height stays the same, and the text is not
        // remeasured.
        this.text += text;
        this.size = new SizeF(this.size.Width + width, this.size.Height);
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void ClearText()
    {
        // Resets size to empty along with the text; origin, brush and outline are kept.
        this.text = string.Empty;
        this.size = SizeF.Empty;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    public RectangleF Bounds
    {
        get
        {
            // Uses the stored Size, not a measured one. With origin (10, 50) and ascent 12, the
            // rectangle starts at (10, 38).
            return new RectangleF(this.Left, this.Top, this.Size.Width, this.Size.Height);
        }
    }

    /// <summary>
    /// Gets or sets the tag.
    /// </summary>
    public object Tag
    {
        get
        {
            return this.tag;
        }

        set
        {
            this.tag = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is r to l text.
    /// </summary>
    public bool IsRightToLeftText
    {
        get
        {
            return this.isRightToLeft;
        }

        set
        {
            this.isRightToLeft = value;
        }
    }

    /// <summary>
    /// Gets or sets the letter indices.
    /// </summary>
    public IndexList2 Indices
    {
        get
        {
            return this.indices;
        }

        set
        {
            this.indices = value;
        }
    }
}
