/// <summary>
/// Wraps a ComputedStyle through its base resolver and exposes the text decoration color, which it
/// reads with GetColor.
/// </summary>
internal sealed class DecorationStyle : StyleResolverBase
{
    private DecorationStyle(ComputedStyle style) : base(style)
    {
    }

    internal static DecorationStyle Create(ComputedStyle style)
    {
        return new DecorationStyle(style);
    }

    public System.Drawing.Color GetTextDecorationColor()
    {
        return this.GetColor(CssProperty2.TextDecorationColor);
    }
}
