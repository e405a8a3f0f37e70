/*
 * Wraps a CSS style and reads its three text-emphasis properties. Colour comes through GetColor;
 * position and style pass the raw values to their Create factories.
 */
#nullable enable
internal sealed partial class TextEmphasisProperties : StyleBase
{
  internal static TextEmphasisProperties Create(CssStyle aheader) => new TextEmphasisProperties(aheader);

  public Color2 GetEmphasisColor() => this.GetColor(CssProperty.TextEmphasisColor);

  public BoundsPair2 GetEmphasisPosition() => BoundsPair2.Create(this.GetValue(CssProperty.TextEmphasisPosition));

  public NamedReference2 GetEmphasisStyle() => NamedReference2.Create(this.GetValue(CssProperty.TextEmphasisStyle));
}
