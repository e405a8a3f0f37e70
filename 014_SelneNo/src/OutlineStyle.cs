/// <summary>
/// Outline style values read from a style source.
/// </summary>
internal sealed partial class OutlineStyle : StyleSourceBase
{
    /// <summary>
    /// Factory that wraps the given style source in a new instance.
    /// </summary>
    internal static OutlineStyle Create(StyleSource source)
    {
        return new OutlineStyle(source);
    }

    public CssColor GetOutlineColor()
    {
        return CssColor.FromValue(this.GetValue(CssProperty.OutlineColor));
    }

    /// <summary>
    /// Width goes through ExecutionState rather than the length conversion the offset uses below.
    /// </summary>
    public ExecutionState GetOutlineWidth()
    {
        return ExecutionState.Create(this.GetValue(CssProperty.OutlineWidth));
    }

    public CssLength GetOutlineOffset()
    {
        return this.GetMetric(CssProperty.OutlineOffset);
    }
}
