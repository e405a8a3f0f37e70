internal sealed partial class BorderRadiusCorners : StyleSourceBase
{
    // Borders
    internal static BorderRadiusCorners Create(ColorResolverBase element)
    {
        return new BorderRadiusCorners(element);
    }

    /// <summary>
    /// Each corner reads its own border-radius property through the base GetValue and passes the
    /// raw value to ValuePair.Create, so each call builds a new pair.
    /// </summary>
    public ValuePair TopLeftRadius()
    {
        return ValuePair.Create(GetValue(CssProperty.BorderTopLeftRadius));
    }

    public ValuePair TopRightRadius()
    {
        return ValuePair.Create(GetValue(CssProperty.BorderTopRightRadius));
    }

    public ValuePair BottomRightRadius()
    {
        return ValuePair.Create(GetValue(CssProperty.BorderBottomRightRadius));
    }

    public ValuePair BottomLeftRadius()
    {
        return ValuePair.Create(GetValue(CssProperty.BorderBottomLeftRadius));
    }
}
