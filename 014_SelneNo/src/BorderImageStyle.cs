internal sealed partial class BorderImageStyle : StyleSourceBase
{
    /// <summary>
    /// Factory that wraps the given resolver in a new instance; no other setup follows
    /// construction.
    /// </summary>
    internal static BorderImageStyle Create(ColorResolverBase owner)
    {
        var result = new BorderImageStyle(owner);

        return result;
    }

    /// <summary>
    /// Each getter reads one border-image property's raw value and hands it to the matching type's
    /// Parse or Create, so every call re-reads and re-parses.
    /// </summary>
    public ComplexSize GetBorderSlice() => ComplexSize.Parse(this.GetValue(CssProperty.BorderImageSlice));

    public ImageQuantity GetBorderWidth() => ImageQuantity.Parse(this.GetValue(CssProperty.BorderImageWidth));

    public ItemReference GetBorderSource() => ItemReference.Create(this.GetValue(CssProperty.BorderImageSource));

    public ResourceHolder GetBorderRepeat() => ResourceHolder.Create(this.GetValue(CssProperty.BorderImageRepeat));

    public EdgeValues GetBorderOutset() => EdgeValues.Create(this.GetValue(CssProperty.BorderImageOutset));
}
