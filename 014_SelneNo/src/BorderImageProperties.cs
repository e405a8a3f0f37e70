internal sealed class BorderImageProperties : StyleResolverBase
{
    private BorderImageProperties(CssPropertyRules rules) : base(rules)
    {
    }

    internal static BorderImageProperties Create(CssPropertyRules rules)
    {
        return new BorderImageProperties(rules);
    }


    /// <summary>
    /// Gets the CSS border-image-slice.
    /// </summary>
    public ChannelSet GetBorderImageSlice()
    {
        return ChannelSet.Create(GetPropertyValue(CssProperty2.BorderImageSlice));
    }


    /// <summary>
    /// Gets the CSS border-image-width.
    /// </summary>
    public miz GetBorderImageWidth()
    {
        return miz.Create(GetPropertyValue(CssProperty2.BorderImageWidth));
    }


    /// <summary>
    /// Gets the CSS border-image-source.
    /// </summary>
    public ehw GetBorderImageSource()
    {
        return ehw.aywl(GetPropertyValue(CssProperty2.BorderImageSource));
    }


    /// <summary>
    /// Gets the CSS border-image-repeat.
    /// </summary>
    public BorderImageRepeatPair GetBorderImageRepeat()
    {
        return BorderImageRepeatPair.Create(GetPropertyValue(CssProperty2.BorderImageRepeat));
    }


    /// <summary>
    /// Gets the CSS border-image-outset.
    /// </summary>
    public QuadStyleWrapper GetBorderImageOutset()
    {
        return QuadStyleWrapper.Create(GetPropertyValue(CssProperty2.BorderImageOutset));
    }
}
