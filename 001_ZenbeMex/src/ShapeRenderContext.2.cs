/// <summary>
/// Mutable settings bag for drawing shapes: a measure mode, a warning sink, formatting, an ry value
/// and a map from shapes to layout nodes. Each setter only stores its value, and the getters return
/// them unchanged except for the warning sink.
/// </summary>
internal sealed class ShapeRenderContext : IDrawingContext
{
    private MeasureMode measureMode;

    private IWarningSink warningSink;

    private IFormatting formatting;

    private ry palette;

    /// <summary>
    /// Created once and handed out as the live dictionary, so callers add entries to it directly.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<ZenbeMex.Drawing.ShapeBase, LayoutNode2> shapeMap = new System.Collections.Generic.Dictionary<ZenbeMex.Drawing.ShapeBase, LayoutNode2>();

    public ShapeRenderContext()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public MeasureMode GetCanvas()
    {
        return measureMode;
    }

    public void SetLayout(MeasureMode value)
    {
        measureMode = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IWarningSink GetFrame()
    {
        // With no sink set, or after SetTheme(null), the getter stores and returns
        // NullLogger2.Instance, so callers need no null check.
        if (warningSink == null)
        {
            warningSink = NullLogger2.Instance;
        }
        return warningSink;
    }

    public void SetTheme(IWarningSink value)
    {
        warningSink = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IFormatting GetMetrics()
    {
        return formatting;
    }

    public void SetStyleSheet(IFormatting value)
    {
        formatting = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, LayoutNode2> GetShapeMap()
    {
        return shapeMap;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ry GetBounds()
    {
        return palette;
    }

    public void SetPalette(ry value)
    {
        palette = value;
    }
}
