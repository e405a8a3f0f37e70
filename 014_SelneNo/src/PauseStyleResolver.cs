/// <summary>
/// Reads the pause-after and pause-before values of a computed style through the base GetFont
/// lookup; instances come only from Create, since the constructor is private.
/// </summary>
internal sealed class PauseStyleResolver : StyleResolverBase
{
    private PauseStyleResolver(ComputedStyle style) : base(style)
    {
    }

    internal static PauseStyleResolver Create(ComputedStyle style)
    {
        return new PauseStyleResolver(style);
    }

    public CssMeasure GetPauseAfter()
    {
        return GetFont(CssProperty2.PauseAfter);
    }

    public CssMeasure GetPauseBefore()
    {
        return GetFont(CssProperty2.PauseBefore);
    }
}
