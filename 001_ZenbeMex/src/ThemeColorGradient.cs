/*
 * A LineDefinition that also carries a double tint, which GetOffset returns. The shorter
 * constructors wrap a single theme color or a single IParagraphLayout in a one-element array and
 * default the tint to 0.0. Every constructor ends in the four-argument one, which passes the
 * arrays to the base.
 */
using ZenbeMex.Themes;

internal sealed class ThemeColorGradient : LineDefinition
{
    private readonly double tint;

    internal ThemeColorGradient(int shading, ThemeColor themeColor, IParagraphLayout calculateColor)
        : this(shading, new ThemeColor[1] { themeColor }, new IParagraphLayout[1] { calculateColor }, 0.0)
    {
    }

    /// <summary>
    /// Arrays given by the caller are passed to the base as they are; only single values get
    /// wrapped.
    /// </summary>
    internal ThemeColorGradient(int shading, ThemeColor[] themeColors, IParagraphLayout[] calculateColors)
        : this(shading, themeColors, calculateColors, 0.0)
    {
    }

    internal ThemeColorGradient(int shading, ThemeColor[] themeColors, IParagraphLayout calculateColor)
        : this(shading, themeColors, new IParagraphLayout[1] { calculateColor }, 0.0)
    {
    }

    internal ThemeColorGradient(int shading, ThemeColor themeColor, IParagraphLayout calculateColor, double tint)
        : this(shading, new ThemeColor[1] { themeColor }, new IParagraphLayout[1] { calculateColor }, tint)
    {
    }

    internal ThemeColorGradient(int shading, ThemeColor[] themeColors, IParagraphLayout calculateColor, double tint)
        : this(shading, themeColors, new IParagraphLayout[1] { calculateColor }, tint)
    {
    }

    internal ThemeColorGradient(int shading, ThemeColor[] themeColors, IParagraphLayout[] calculateColors, double tint)
        : base(shading, themeColors, calculateColors)
    {
        this.tint = tint;
    }

    internal double GetOffset()
    {
        return tint;
    }
}
