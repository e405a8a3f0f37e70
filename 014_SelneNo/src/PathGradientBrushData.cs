using Newtonsoft.Json;

/// <summary>
/// Gradient brush that paints gradients like it was a path
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class PathGradientBrushData : Brush2
{
    private System.Drawing.PointF centerPoint;

    private CompositeShape path;

    /// <summary>
    /// Stays (0, 0) until set, since only Path and CenterPoint come through the constructor.
    /// </summary>
    private System.Drawing.PointF focusScales;

    private ArgbColor centerColor;

    /// <summary>
    /// The array is stored and returned by reference, so changes made through either side show in
    /// the brush.
    /// </summary>
    private ArgbColor[] surroundColors;

    /// <summary>
    /// Json.NET builds the brush through this constructor, matching parameters by name to Path and
    /// CenterPoint; the other marked properties are then set through their setters.
    /// </summary>
    [JsonConstructor]
    public PathGradientBrushData(CompositeShape path, System.Drawing.PointF centerPoint) : base(
        FillType.PathGradient)
    {
        this.path = path;
        this.centerPoint = centerPoint;
    }

    
    /// <summary>
    /// Gets or sets the path.
    /// </summary>
    [JsonProperty]
    public CompositeShape Path
    {
        get
        {
            return path;
        }
        set
        {
            path = value;
        }
    }

    
    /// <summary>
    /// Gets or sets the center color.
    /// </summary>
    [JsonProperty]
    public ArgbColor CenterColor
    {
        get
        {
            return centerColor;
        }
        set
        {
            centerColor = value;
        }
    }

    
    /// <summary>
    /// Gets or sets the center point.
    /// </summary>
    [JsonProperty]
    public System.Drawing.PointF CenterPoint
    {
        get
        {
            return centerPoint;
        }
        set
        {
            centerPoint = value;
        }
    }

    
    /// <summary>
    /// Gets the focus scales.
    /// </summary>
    [JsonProperty]
    public System.Drawing.PointF FocusScales
    {
        get
        {
            return focusScales;
        }
        set
        {
            focusScales = value;
        }
    }

    
    /// <summary>
    /// Gets the surround colors.
    /// </summary>
    [JsonProperty]
    public ArgbColor[] SurroundColors
    {
        get
        {
            return surroundColors;
        }
        set
        {
            surroundColors = value;
        }
    }
}
