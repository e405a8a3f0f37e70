internal sealed partial class ColumnRuleProperties : StyleBase
{
    /// <summary>
    /// Factory that only forwards the registry to the constructor.
    /// </summary>
    internal static ColumnRuleProperties Create(ComponentRegistry registry)
    {
        return new ColumnRuleProperties(registry);
    }

    /// <summary>
    /// Reads the color through dpqu, keyed by ColumnRuleColor.
    /// </summary>
    public Color2 GetColumnRuleColor()
    {
        return this.dpqu(CssProperty.ColumnRuleColor);
    }

    /// <summary>
    /// Wraps what dpqs returns for ColumnRuleWidth in a new OptionBinding on every call.
    /// </summary>
    public OptionBinding GetColumnRuleWidth()
    {
        return OptionBinding.Create(base.dpqs(CssProperty.ColumnRuleWidth));
    }
}
