/// <summary>
/// Represents the opacity property.
/// </summary>
internal sealed class OpacityAnimation : NullAwareKindResolver
{
    #region properties
    /// <summary>Gets the property name 'Opacity'</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName()
    {
        return "Opacity";
    }

    /// <summary>Gets the property type [Opacity]</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetTargetProperty()
    {
        return CssProperty.Opacity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsStatic()
    {
        return false;
    }
    #endregion

    #region init-value

    /// <summary>
    /// The initial value is the catalog's shared One value.
    /// </summary>
    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.One;
    }

    #endregion

    /// <summary>
    /// Token type 12 yields the shared Inherit value, 14 reads a number and 13 a percentage, each
    /// wrapped in a LengthValue with 1 as the second argument; any other token type throws an error
    /// built from that type.
    /// </summary>
    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        switch (context.GetTokenType())
        {
            case 12:
                return ValueCatalog.StandardProperties.Inherit;
            case 14:
                return new LengthValue(context.GetNumber(), 1);
            case 13:
                return new LengthValue(context.GetPercentage(), 1);
        }

        throw ErrorFactory.CreateShortError(context.GetTokenType());
    }

    public override ValueBase ClampResult(IDocumentContainer container, ParseContext parseContext, string propertyName, ItemTable items, ValueBase value, int index)
    {
        // The base result is cast to LengthValue, so it must be one; any other value type throws
        // InvalidCastException.
        LengthValue resolved = (LengthValue)base.ClampResult(container, parseContext, propertyName, items, value, index);

        float opacity = resolved.GetFloatValue(resolved.GetCode2());

        // Out-of-range results are replaced by the shared catalog values: 1.5 becomes One and -0.2
        // becomes Zero, while 0.4 is returned unchanged.
        if (opacity < 0f)
            return ValueCatalog.StandardProperties.Zero;
        if (opacity > 1f)
            return ValueCatalog.StandardProperties.One;
        return resolved;
    }
}
