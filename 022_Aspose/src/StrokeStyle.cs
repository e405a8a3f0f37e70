using System;

using System.Drawing.Drawing2D;

/// <summary>
/// Stroke style attributes object.
/// </summary>
internal sealed class StrokeStyle
{
    /// <summary>
    /// Dash pattern of the dash style.
    /// </summary>
    static readonly float[] DashPatternDash = new[] { 3F, 1F };

    /// <summary>
    /// Dash pattern of the dash dot style.
    /// </summary>
    static readonly float[] DashPatternDashDot = new[] { 3F, 1F, 1F, 1F };

    /// <summary>
    /// Dash pattern of the dash dot dot style.
    /// </summary>
    static readonly float[] DashPatternDashDotDot = new[] { 3F, 1F, 1F, 1F, 1F, 1F };

    /// <summary>
    /// Dash pattern of the dot style.
    /// </summary>
    static readonly float[] DashPatternDot = new[] { 1F, 1F };

    /// <summary>
    /// Empty pattern.
    /// </summary>
    static readonly float[] Empty = new float[0];

    /// <summary>
    /// Stroke style Alignment.
    /// </summary>
    private Aspose.Drawing.DrPenAlignment alignment;

    /// <summary>
    /// Stroke brush object
    /// </summary>
    private BrushBase brush;

    /// <summary>
    /// Stroke DashCap object
    /// </summary>
    private DashCap dashCap;

    /// <summary>
    /// Stroke DashOffset value
    /// </summary>
    private float dashOffset;

    /// <summary>
    /// Stroke DashStyle object
    /// </summary>
    private DashStyle dashStyle;

    /// <summary>
    /// Stroke EndCap object
    /// </summary>
    private LineCap endCap;

    /// <summary>
    /// Stroke LineJoin object
    /// </summary>
    private LineJoin lineJoin;

    /// <summary>
    /// Stroke StartCap object
    /// </summary>
    private LineCap startCap;

    /// <summary>
    /// Stroke scale value
    /// </summary>
    private float scale;

    /// <summary>
    /// Stroke Width value
    /// </summary>
    private float width = 1f;

    /// <summary>
    /// Stroke miterLimit value
    /// </summary>
    private float miterLimit = 10f;

    /// <summary>
    /// Stroke dash pattern
    /// </summary>
    private float[] dashPattern = Empty;

    /// <summary>
    /// Stroke compound pattern
    /// </summary>
    private float[] compoundPattern = Empty;

    /// <summary>
    /// Intialize a new instance of the <see cref="StrokeStyle"/> class with specified borderFill object.
    /// </summary>
    /// <param name="borderFill">Border layer color.</param>
    public StrokeStyle(RgbColor borderFill) : this(borderFill, 1f)
    {
    }

    /// <summary>
    /// Intialize a new instance of the <see cref="StrokeStyle"/> class with specified borderFill and borderWidth values.
    /// </summary>
    /// <param name="borderFill">Border layer color.</param>
    /// <param name="borderWidth">Border layer width value.</param>
    public StrokeStyle(RgbColor borderFill, float borderWidth) : this(new SolidFillBrush(borderFill), borderWidth)
    {
    }

    /// <summary>
    /// Intialize a new instance of <see cref="StrokeStyle"/> class with specified
    /// borderFill and borderWidth and lineJoin values.
    /// </summary>
    /// <param name="borderFill">Border layer color.</param>
    /// <param name="borderWidth">Border layer width value.</param>
    /// <param name="lineJoin">Border layer <see cref="LineJoin"/> value.</param>
    public StrokeStyle(RgbColor borderFill, float borderWidth, LineJoin lineJoin) : this(new SolidFillBrush(borderFill), borderWidth)
    {
        // The chained constructor has already checked the brush and set the width, and only the
        // join is changed here.
        this.lineJoin = lineJoin;
    }

    /// <summary>
    /// Intialize a new instance of <see cref="StrokeStyle"/> class with specified
    /// borderFill and borderWidth and startCap and endCap values.
    /// </summary>
    /// <param name="borderFill">Border layer color.</param>
    /// <param name="borderWidth">Border layer width value.</param>
    /// <param name="startCap">Border layer <see cref="LineCap"/> value.</param>
    /// <param name="endCap">Border layer <see cref="LineCap"/> value.</param>
    public StrokeStyle(RgbColor borderFill, float borderWidth, LineCap startCap, LineCap endCap) : this(new SolidFillBrush(borderFill), borderWidth)
    {
        // The caps are set after the chained constructor; the line join keeps its default value.
        this.startCap = startCap;
        this.endCap = endCap;
    }

    /// <summary>
    /// Intialize a new instance of <see cref="StrokeStyle"/> class with specified
    /// borderFill and borderWidth and startCap and endCap and lineJoin values.
    /// </summary>
    /// <param name="borderFill">Border layer color.</param>
    /// <param name="borderWidth">Border layer width value.</param>
    /// <param name="startCap">Border layer <see cref="LineCap"/> value.</param>
    /// <param name="endCap">Border layer <see cref="LineCap"/> value.</param>
    /// <param name="lineJoin">Border layer <see cref="LineJoin"/> value.</param>
    public StrokeStyle(RgbColor borderFill, float borderWidth, LineCap startCap, LineCap endCap, LineJoin lineJoin) : this(new SolidFillBrush(borderFill), borderWidth)
    {
        this.startCap = startCap;
        this.endCap = endCap;
        this.lineJoin = lineJoin;
    }

    /// <summary>
    /// Intialize a new instance of the <see cref="StrokeStyle"/> class with specified brush object.
    /// </summary>
    /// <param name="brush">Stroke brush.</param>
    public StrokeStyle(BrushBase brush) : this(brush, 1f)
    {
    }

    /// <summary>
    /// Intialize a new instance of <see cref="StrokeStyle"/> class with specified
    /// brush and startCap and endCap values.
    /// </summary>
    /// <param name="brush">Stroke brush.</param>
    /// <param name="startCap">Stroke <see cref="LineCap"/> value.</param>
    /// <param name="endCap">Stroke <see cref="LineCap"/> value.</param>
    public StrokeStyle(BrushBase brush, LineCap startCap, LineCap endCap) : this(brush, 1f)
    {
        this.startCap = startCap;
        this.endCap = endCap;
    }

    /// <summary>
    /// Intialize a new instance of the <see cref="StrokeStyle"/> class with specified brush and width values.
    /// </summary>
    /// <param name="brush">Stroke brush.</param>
    /// <param name="strokeWidth">Stroke width</param>
    public StrokeStyle(BrushBase brush, float strokeWidth)
    {
        // A brush is required at construction. Width defaults to 1 and the miter limit to 10 for
        // the other constructors.
        if (brush == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109498819));
        }

        this.brush = brush;
        width = strokeWidth;
    }

    /// <summary>
    /// Gets or sets the compound pattern. The value cannot be null.
    /// </summary>
    public float[] CompoundPattern
    {
        get
        {
            return compoundPattern;
        }

        set
        {
            // Null is rejected, so readers can use Length without a check. The default is an empty
            // array.
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109498643));
            }

            compoundPattern = value;
        }
    }

    /// <summary>
    /// Gets or sets the stroke alignment.
    /// </summary>
    public Aspose.Drawing.DrPenAlignment Alignment
    {
        get
        {
            return alignment;
        }

        set
        {
            alignment = value;
        }
    }

    /// <summary>
    /// Gets or sets the width of the stroke.
    /// </summary>
    public float Width
    {
        get { return width; }
        set
        {
            width = value;
        }
    }

    /// <summary>
    /// Gets or sets the scale of the stroke.
    /// </summary>
    public float Scale
    {
        get { return scale; }
        set
        {
            scale = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="LineCap"/> used at the start of lines.
    /// </summary>
    public LineCap StartCap
    {
        get { return startCap; }
        set
        {
            startCap = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="LineCap"/> used at the end of lines.
    /// </summary>
    public LineCap EndCap
    {
        get { return endCap; }
        set
        {
            endCap = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="LineJoin"/> that specifies how joins between lines are drawn.
    /// </summary>
    public LineJoin LineJoin
    {
        get { return lineJoin; }
        set
        {
            lineJoin = value;
        }
    }

    /// <summary>
    /// Gets or sets the brush used to paint the stroke.
    /// </summary>
    public BrushBase Brush
    {
        get { return brush; }
        set
        {
            // This setter stores any value as given.
            brush = value;
        }
    }

    /// <summary>
    /// Gets or sets the max limit for the line join joining
    /// two lines with a miter.
    /// </summary>
    public float MiterLimit
    {
        get
        {
            return miterLimit;
        }

        set
        {
            miterLimit = value;
        }
    }

    /// <summary>
    /// Gets or sets the distance from the starting point of a line to
    /// the beginning of the dash pattern.
    /// </summary>
    public float DashOffset
    {
        get
        {
            return dashOffset;
        }

        set
        {
            dashOffset = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="DashCap"/> enumeration value indicating how
    /// dashes are ended.
    /// </summary>
    public DashCap CapStyle
    {
        get
        {
            return dashCap;
        }

        set
        {
            dashCap = value;
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="DashStyle"/> enum value indicating the pattern
    /// the dashes follow. Setting a predefined style replaces the dash pattern.
    /// </summary>
    public DashStyle DashStyle
    {
        get { return dashStyle; }
        set
        {
            // The style is stored before the switch, so an unknown value stays stored even though
            // an exception is thrown.
            dashStyle = value;
            // Predefined styles replace the pattern with shared static arrays; the lengths are in
            // multiples of the stroke width, as with GDI+ pens. Custom keeps whatever pattern is
            // current.
            switch (dashStyle)
            {
                case DashStyle.Solid:
                    dashPattern = Empty;
                    break;
                case DashStyle.Dash:
                    dashPattern = DashPatternDash;
                    break;
                case DashStyle.DashDot:
                    dashPattern = DashPatternDashDot;
                    break;
                case DashStyle.DashDotDot:
                    dashPattern = DashPatternDashDotDot;
                    break;
                case DashStyle.Dot:
                    dashPattern = DashPatternDot;
                    break;
                case DashStyle.Custom:
                    break;
                default:
                    throw new ArgumentException(StringTable.DecodeString(2109498830));
            }
        }
    }

    /// <summary>
    /// Sets and gets an array of type float that specifies a custom dash pattern.
    /// Setting it switches the dash style to Custom. The value cannot be null.
    /// </summary>
    public float[] DashPattern
    {
        get
        {
            return dashPattern;
        }

        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109498852));
            }

            dashPattern = value;
            // Setting a pattern switches the style to Custom. Choosing a predefined style
            // afterwards discards the pattern.
            dashStyle = DashStyle.Custom;
        }
    }

    /// <summary>
    /// Overrided to string method which returns
    /// stroke brush and stroke width view.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        // Formats the brush and width using a format string from the string table.
        return string.Format(StringTable.DecodeString(2109498654), Brush, Width);
    }

    /// <summary>
    /// Returns a clone of a StrokeStyle.
    /// </summary>
    /// <returns> A clone of the StrokeStyle.</returns>
    public StrokeStyle Clone()
    {
        // This is a shallow copy: the brush and pattern arrays are shared with the clone. The
        // predefined pattern arrays are also shared by every instance using that style.
        return (StrokeStyle)MemberwiseClone();
    }
}
