/// <summary>
/// Holds the settings used to stroke a line, and Json.NET writes only the fields marked with
/// JsonProperty. The private constructor serves deserialization, and the public constructors
/// require a brush and start with the solid preset for both patterns. Dash style and dash pattern
/// are kept in step: a preset style swaps in its shared pattern array, and setting a pattern marks
/// the style Custom.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class StrokeStyle
{
    /// <summary>
    /// SetDashStyle assigns these shared preset arrays, and GetDashPattern returns them as they
    /// are.
    /// </summary>
    private static readonly float[] DashArray;

    private static readonly float[] DashDotArray;

    private static readonly float[] DashDotDotArray;

    private static readonly float[] DotArray;

    private static readonly float[] SolidArray;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private AnchorPosition alignment;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private BrushDescriptor brush;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Drawing.Drawing2D.DashCap dashCap;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private float dashOffset;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Drawing.Drawing2D.DashStyle dashStyle;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Drawing.Drawing2D.LineCap endCap;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Drawing.Drawing2D.LineJoin lineJoin;

    /// <summary>
    /// The miter limit starts at 10 and the width at 1 until a constructor or setter changes them.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private float miterLimit = 10f;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Drawing.Drawing2D.LineCap startCap;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private float width = 1f;

    /// <summary>
    /// Both arrays start as the solid preset, and their setters reject null.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private float[] compoundArray = SolidArray;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private float[] dashPattern = SolidArray;

    /// <summary>
    /// This value is separate from width; setting one does not change the other.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private float nominalWidth;

    /// <summary>
    /// The transform has no JsonProperty, so it is not written to JSON.
    /// </summary>
    private TransformMatrix transform;

    /// <summary>
    /// Used only by Json.NET, and it sets no brush itself.
    /// </summary>
    [Newtonsoft.Json.JsonConstructorAttribute]
    private StrokeStyle()
    {
    }

    /// <summary>
    /// The color overloads wrap the color in a SolidFill and chain to the brush-and-width
    /// constructor. Caps or join that are not passed keep their zero defaults, which are Flat caps
    /// and Miter join.
    /// </summary>
    public StrokeStyle(ArgbColor knownColor, float width, System.Drawing.Drawing2D.LineJoin lineJoin)
        : this(new SolidFill(knownColor), width)
    {
        this.lineJoin = lineJoin;
    }

    public StrokeStyle(ArgbColor knownColor, float width, System.Drawing.Drawing2D.LineCap startCap, System.Drawing.Drawing2D.LineCap endCap)
        : this(new SolidFill(knownColor), width)
    {
        this.startCap = startCap;
        this.endCap = endCap;
    }

    public StrokeStyle(ArgbColor knownColor, float width, System.Drawing.Drawing2D.LineCap startCap, System.Drawing.Drawing2D.LineCap endCap, System.Drawing.Drawing2D.LineJoin lineJoin)
        : this(new SolidFill(knownColor), width)
    {
        this.startCap = startCap;
        this.endCap = endCap;
        this.lineJoin = lineJoin;
    }

    /// <summary>
    /// This overload uses a width of 1.
    /// </summary>
    public StrokeStyle(BrushDescriptor brush, System.Drawing.Drawing2D.LineCap startCap, System.Drawing.Drawing2D.LineCap endCap)
        : this(brush, 1f)
    {
        this.startCap = startCap;
        this.endCap = endCap;
    }

    public StrokeStyle(BrushDescriptor brush, float width)
    {
        // Only this constructor checks for a null brush; SetBrush does not check.
        if (brush == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312607503));
        }

        this.brush = brush;
        this.width = width;
    }

    /// <summary>
    /// MemberwiseClone copies references, so changing an element of a pattern array in the clone
    /// also changes it in the original. Replacing a whole array through a setter affects only the
    /// clone.
    /// </summary>
    public StrokeStyle Clone()
    {
        return (StrokeStyle)MemberwiseClone();
    }

    public TransformMatrix GetTransform()
    {
        return transform;
    }

    public void SetTransform(TransformMatrix RenderTransform)
    {
        transform = RenderTransform;
    }

    public AnchorPosition GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(AnchorPosition alignment)
    {
        this.alignment = alignment;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float width)
    {
        this.width = width;
    }

    public float GetNominalWidth()
    {
        return nominalWidth;
    }

    public void SetNominalWidth(float nominalWidth)
    {
        this.nominalWidth = nominalWidth;
    }

    public System.Drawing.Drawing2D.LineCap GetStartCap()
    {
        return startCap;
    }

    public void SetStartCap(System.Drawing.Drawing2D.LineCap startCap)
    {
        this.startCap = startCap;
    }

    public System.Drawing.Drawing2D.LineCap GetEndCap()
    {
        return endCap;
    }

    public void SetEndCap(System.Drawing.Drawing2D.LineCap endCap)
    {
        this.endCap = endCap;
    }

    public System.Drawing.Drawing2D.LineJoin GetLineJoin()
    {
        return lineJoin;
    }

    public void SetLineJoin(System.Drawing.Drawing2D.LineJoin lineJoin)
    {
        this.lineJoin = lineJoin;
    }

    public BrushDescriptor GetBrush()
    {
        return brush;
    }

    public void SetBrush(BrushDescriptor brush)
    {
        this.brush = brush;
    }

    public float GetMiterLimit()
    {
        return miterLimit;
    }

    public void SetMiterLimit(float miterLimit)
    {
        this.miterLimit = miterLimit;
    }

    public float GetDashOffset()
    {
        return dashOffset;
    }

    public void SetDashOffset(float dashOffset)
    {
        this.dashOffset = dashOffset;
    }

    public System.Drawing.Drawing2D.DashCap GetDashCap()
    {
        return dashCap;
    }

    public void SetDashCap(System.Drawing.Drawing2D.DashCap dashCap)
    {
        this.dashCap = dashCap;
    }

    public System.Drawing.Drawing2D.DashStyle GetDashStyle()
    {
        return dashStyle;
    }

    public void SetDashStyle(System.Drawing.Drawing2D.DashStyle dashStyle)
    {
        this.dashStyle = dashStyle;
        // Each preset points dashPattern at its shared array, and Custom keeps the current
        // pattern. Any other value throws after dashStyle has already been assigned.
        switch (dashStyle)
        {
            case System.Drawing.Drawing2D.DashStyle.Dash:
                {
                    dashPattern = DashArray;
                    return;
                }

            case System.Drawing.Drawing2D.DashStyle.Dot:
                {
                    dashPattern = DotArray;
                    return;
                }

            case System.Drawing.Drawing2D.DashStyle.DashDot:
                {
                    dashPattern = DashDotArray;
                    return;
                }

            case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                {
                    dashPattern = DashDotDotArray;
                    return;
                }

            case System.Drawing.Drawing2D.DashStyle.Solid:
                {
                    dashPattern = SolidArray;
                    return;
                }

            case System.Drawing.Drawing2D.DashStyle.Custom:
                {
                    return;
                }
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312607490));
    }

    public float[] GetDashPattern()
    {
        return dashPattern;
    }

    public void SetDashPattern(float[] dashPattern)
    {
        // A null pattern throws before any field changes. Any non-null array is accepted,
        // including an empty one, and it switches the style to Custom.
        if (dashPattern == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312607528));
        }

        this.dashPattern = dashPattern;
        dashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
    }

    public float[] GetCompoundArray()
    {
        return compoundArray;
    }

    public void SetCompoundArray(float[] compoundArray)
    {
        // A null array throws and leaves the current one in place. An empty array is accepted.
        if (compoundArray == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312607551));
        }

        this.compoundArray = compoundArray;
    }

    public override string ToString()
    {
        // The text shows only the brush and the width.
        return string.Format(StringDecoder.DecodeString(312607538), GetBrush(), GetWidth());
    }
}
