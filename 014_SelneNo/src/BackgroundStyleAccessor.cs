/*
 * Exposes four background properties from a CssPropertyRules set. Each getter passes its
 * CssProperty2 key to a base-class lookup: colour goes through GetColor, and image, position and
 * size wrap the raw value with ehw.aywl, ShorthandPair.Create and PositionNode.Create.
 */
using System.Drawing;

internal sealed class BackgroundStyleAccessor : StyleResolverBase
{
    private BackgroundStyleAccessor(CssPropertyRules rules)
      : base(rules)
    {
    }

    internal static BackgroundStyleAccessor Create(CssPropertyRules rules) => new BackgroundStyleAccessor(rules);

    public Color GetBackgroundColor() => GetColor(CssProperty2.BackgroundColor);

    public ehw GetBackgroundImage() => ehw.aywl(GetPropertyValue(CssProperty2.BackgroundImage));

    public ShorthandPair GetBackgroundPosition() => ShorthandPair.Create(GetPropertyValue(CssProperty2.BackgroundPosition));

    public PositionNode GetBackgroundSize() => PositionNode.Create(GetPropertyValue(CssProperty2.BackgroundSize));
}
