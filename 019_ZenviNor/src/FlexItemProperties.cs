internal sealed partial class FlexItemProperties : StyleBase
{
    internal static FlexItemProperties Create(CssStyle style)
    {
        return new FlexItemProperties(style);
    }

    /// <summary>
    /// Returns the basis length exactly as dpqv reads it.
    /// </summary>
    public CssLength GetFlexBasis()
    {
        return this.dpqv(CssProperty.FlexBasis);
    }

    /// <summary>
    /// Grow and shrink both read a CssLength through dpqv and reduce it to a float with Weight.
    /// </summary>
    public float GetFlexGrow()
    {
        return this.dpqv(CssProperty.FlexGrow).Weight();
    }

    public float GetFlexShrink()
    {
        return this.dpqv(CssProperty.FlexShrink).Weight();
    }
}
