/// <summary>
///     <see langword="class"/> represent CSS corner radius accessor
/// </summary>
internal sealed class BorderRadiusAccessor : StyleResolverBase
{
    #region Constructors
    /// <summary>
    /// Private so that instances are created only through Create.
    /// </summary>
    private BorderRadiusAccessor(CssPropertyRules owner) : base(owner)
    {
    }

    /// <summary>
    /// Factory for a resolver bound to the given owner's property rules.
    /// </summary>
    internal static BorderRadiusAccessor Create(CssPropertyRules owner)
    {
        return new BorderRadiusAccessor(owner);
    }
    #endregion

    /// <summary>
    ///     <see langword="property"/> return CSS 'border-top-left-radius'
    /// </summary>
    public BoundsPair TopLeftRadius()
    {
        // Each corner reads its own longhand property, so shorthand expansion is assumed to have
        // already happened in the owner's rules.
        return BoundsPair.Create(this.GetPropertyValue(CssProperty2.BorderTopLeftRadius));
    }

    /// <summary>
    ///     <see langword="property"/> return CSS 'border-top-right-radius'
    /// </summary>
    public BoundsPair TopRightRadius()
    {
        return BoundsPair.Create(this.GetPropertyValue(CssProperty2.BorderTopRightRadius));
    }

    /// <summary>
    ///     <see langword="property"/> return CSS 'border-bottom-right-radius'
    /// </summary>
    public BoundsPair BottomRightRadius()
    {
        return BoundsPair.Create(this.GetPropertyValue(CssProperty2.BorderBottomRightRadius));
    }

    /// <summary>
    ///     <see langword="property"/> return CSS 'border-bottom-left-radius'
    /// </summary>
    public BoundsPair BottomLeftRadius()
    {
        return BoundsPair.Create(this.GetPropertyValue(CssProperty2.BorderBottomLeftRadius));
    }
}
