/// <summary>
/// Wraps a color resolver and forwards value, color and length lookups for a CSS property to it.
/// The length lookup calls the resolver's GetBrush.
/// </summary>
internal class StyleSourceBase
{
    private readonly ColorResolverBase resolver;

    protected StyleSourceBase(ColorResolverBase resolver)
    {
        this.resolver = resolver;
    }

    protected ColorResolverBase GetSource()
    {
        return this.resolver;
    }

    internal ValueBase GetValue(CssProperty prop)
    {
        return this.resolver.GetValue(prop);
    }

    internal System.Drawing.Color GetColor(CssProperty prop)
    {
        return this.resolver.GetColor(prop);
    }

    internal CssLength GetMetric(CssProperty prop)
    {
        return this.resolver.GetBrush(prop);
    }
}
