internal sealed partial class TextDecorationColorProvider : StyleBase
{
    /// <summary>
    /// Returns a new provider over the given style on every call.
    /// </summary>
    internal static TextDecorationColorProvider Create(CssStyle a)
    {
        return new TextDecorationColorProvider(a);
    }
    public Color2 GetTextDecorationColor()
    {
        // The color comes from dpqu for CssProperty.TextDecorationColor.
        return this.dpqu(CssProperty.TextDecorationColor);
    }
}
