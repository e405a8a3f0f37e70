/// <summary>
/// Reads marquee animation values from a computed style
/// </summary>
internal sealed class MarqueeAnimation : StyleResolverBase
{
    private MarqueeAnimation(ComputedStyle source) : base(source)
    {
    }

    internal static MarqueeAnimation Create(ComputedStyle source)
    {
        return new MarqueeAnimation(source);
    }

    /// <summary>
    /// Gets the marquee loop count
    /// </summary>
    /// <returns>The loop count</returns>
    public int GetLoopCount() {
        return (int)GetFont(CssProperty2.MarqueeLoop).AsFloat();
    }
    /// <summary>
    /// Gets the marquee play count
    /// </summary>
    /// <returns>The play count</returns>
    public float GetPlayCount()
    {
        return GetFont(CssProperty2.MarqueePlayCount).AsFloat();
    }
}
