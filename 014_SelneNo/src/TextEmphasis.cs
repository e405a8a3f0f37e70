/*
 * Reads the emphasis color, position and style from a ComputedStyle through the base resolver,
 * wrapping the raw values in TextEmphasisPositions and TextEmphasisValue; instances come only from
 * Create because the constructor is private.
 */
using System.Drawing;

internal sealed class TextEmphasis : StyleResolverBase
{
    private TextEmphasis(ComputedStyle style) : base(style)
    {
    }

    internal static TextEmphasis Create(ComputedStyle style)
    {
        return new TextEmphasis(style);

    }

    public Color EmphasisColor()
    {
        return GetColor(CssProperty2.TextEmphasisColor);
    }

    public TextEmphasisPositions EmphasisPosition()
    {
        return TextEmphasisPositions.Create(
            GetPropertyValue(CssProperty2.TextEmphasisPosition));
    }

    public TextEmphasisValue EmphasisStyle()
    {
        return TextEmphasisValue.Create(GetPropertyValue(CssProperty2.TextEmphasisStyle));
    }
}
