/// <summary>
/// Groups an alignment range, a layout matrix and render options for rendering. The constructor
/// gives each one a starting value, and plain setters replace them.
/// </summary>
internal sealed class RenderSettings
{
    /// <summary>
    /// The getters return these constructed defaults until a setter replaces them.
    /// </summary>
    public RenderSettings()
    {
        layout = new AffineMatrix3();
        alignment = DoubleRange.Empty;
        renderOptions = new RenderOptions4();
    }

    public DoubleRange GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(DoubleRange value)
    {
        alignment = value;
    }

    public AffineMatrix3 GetLayout()
    {
        return layout;
    }

    public void SetLayout(AffineMatrix3 value)
    {
        layout = value;
    }

    internal RenderOptions4 GetRenderOptions()
    {
        return renderOptions;
    }

    internal void SetRenderOptions(RenderOptions4 value)
    {
        renderOptions = value;
    }

    private DoubleRange alignment;

    private AffineMatrix3 layout;

    private RenderOptions4 renderOptions;
}
