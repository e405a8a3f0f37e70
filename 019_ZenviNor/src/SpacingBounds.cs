internal sealed partial class SpacingBounds : StyleBase
{
    /// <summary>
    /// Returns a new instance built from the given style.
    /// </summary>
    internal static SpacingBounds Create(CssStyle style)
    {
        return new SpacingBounds(style);
    }

    /// <summary>
    /// Each call wraps the current dpqs result for RestAfter in a new ReferenceHolder3; nothing is
    /// cached.
    /// </summary>
    public ReferenceHolder3 GetRestAfter()
    {
        return ReferenceHolder3.Create(dpqs(CssProperty.RestAfter));
    }

    public ReferenceHolder3 GetRestBefore()
    {
        return ReferenceHolder3.Create(dpqs(CssProperty.RestBefore));
    }
}
